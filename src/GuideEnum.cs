/// <summary>
/// String keys naming guide steps, which Guide's sequences hold in order, plus stage numbers 1 to 4
/// matching the order in which Guide.OnGuideArray adds those sequences, so a stage number minus one
/// indexes guideArray. The stage numbers are mutable static ints, not constants.
/// </summary>
public class GuideEnum
{
    //教程 枚举值
    public const string GUIDE_ACTIVATE = "激活";//第一次进入激活界面

    public const string GUIDE_ACTIVATE_SUCCESS = "激活成功";
    //主界面开始游戏
    public const string GUIDE_MAIN_START = "主界面开始游戏";

    public const string GUIDE_MAIN_MODIFY = "改装";

    public const string GUIDE_RISK_MISSION_1 = "第一关";

    public const string GUIDE_CONFIRM_START = "确认开始游戏";

    public const string GUIDE_RISK_BACK = "关卡返回";

    public const string GUIDE_MATCH_FOWARD = "直行";

    public const string GUIDE_MATCH_LEFT = "左变道";

    public const string GUIDE_MATCH_RIGHT = "右变道";

    public const string GUIDE_MATCH_JUMP = "跳跃";

    public const string GUIDE_CAR_START = "启动";

    public const string GUIDE_RESULT_BACK = "返回地图";

    public const string GUIDE_CAR_CONFIRM = "确认赛车";

    public const string GUIDE_MODIFY_UP_1 = "第一个升级";

    public const string GUIDE_MODIFY_UP_2 = "第二个升级";

    //新手引导 枚举表示
    public static int G_GUIDE_ACTIVATE = 1;
    public static int G_GUIDE_START_GAME = 2;
    public static int G_GUIDE_MATCH = 3;
    public static int G_GUIDE_CAR_UPGRADE = 4;

}
