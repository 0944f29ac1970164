/*
 * Holds shared game constants: server reply and disconnect codes, account and socket states, scene
 * names, game modes, lane x positions, collider tags, item and resource ids, saved-data keys, and
 * sound and music lookup tables. GameState holds the integer states compared against
 * GameAttribute's gameState. Every member is a static field, not const or readonly, so any code
 * can reassign it, and a number or string that has to match the server or the Unity project must
 * be kept in step with it here.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 游戏数据定义
/// </summary>
public class GameDefine
{
    /// <summary>
    /// Reply codes are only unique within one request kind: 1 means success for register, login,
    /// rename, activation and game start alike. A code is therefore read together with the request
    /// it answers, as the ERROR field of the JSON reply shown in the trailing comments.
    /// </summary>
    public static int ASK_REGISTER_OK = 1;// {"ERROR":1, "INFO":"注册成功"}
    public static int ASK_REGISTER_FAIL_ACCOUNT_EXIST = 2;

    public static int ASK_LOGIN_OK = 1;// {"ERROR":1, "INFO":"LOGIN"}
    public static int ASK_LOGIN_FAIL_NO_ROLE = 2;	// {"ERROR":2, "INFO":"XXX账号没有创建角色"}
    public static int ASK_LOGIN_FAIL_PWD_WRONG = 3; // {"ERROR":3, "INFO":"账号不存在或密码错误"}
    public static int ASK_LOGIN_FAIL_SERVER_FULL = 4;	//{"ERROR":4, "INFO":"服务器已满员，请登入其他服务器！"}
    /// <summary>
    /// Code 5 is a second success value for login, separate from 1, used for a first-time login.
    /// </summary>
    public static int ASK_LOGIN_OK_FIRSTTIME = 5; // {"ERROR":5, "INFO":"LOGIN"}
    public static int ASK_CHANGE_NAME_OK = 1;// {"ERROR":1, "INFO":"change ok"}
    public static int ASK_CHANGE_NAME_FAIL_EXIST = 2;// {"ERROR":2, "INFO":"名字已经被占用"}

    /// <summary>
    /// Activation failures run from 2 to 5, and a handler has to tell them apart by value.
    /// </summary>
    public static int ASK_ACTIVE_OK = 1;// {"ERROR":1, "INFO":"资源激活成功"}
    public static int ASK_ACTIVE_FAIL_WRONG_QRCODE = 2;// {"ERROR":2, "INFO":"二维码错误"}
    public static int ASK_ACTIVE_FAIL_ALREADY_USE = 3;// {"ERROR":3, "INFO":"激活码已经被使用"}
    public static int ASK_ACTIVE_FAIL_ACTIVED_TYPE = 4;// {"ERROR":4, "INFO":"该类型已经领过"}
    public static int ASK_ACTIVE_FAIL_WRONG_CAR_TYPE = 5;// {"ERROR":5, "INFO":"类型不匹配"}

    /// <summary>
    /// Game start can fail for level, an unfinished earlier task or no remaining play count, codes
    /// 2 to 4.
    /// </summary>
    public static int ASK_PLAY_GAME_OK = 1;// {"ERROR":1, "INFO":"开局ok"}
    public static int ASK_PLAY_GAME_FAIL_LV = 2;// {"ERROR":2, "INFO":"等级不足"}
    public static int ASK_PLAY_GAME_FAIL_FRONT_TASK = 3;// {"ERROR":3, "INFO":"前置任务没有完成"}
    public static int ASK_PLAY_GAME_FAIL_CAN_PLAY_CNT = 4;// {"ERROR":4, "INFO":"没有开局次数了"}

    /// <summary>
    /// Disconnect reasons form one range, 1 to 9, with no shared values.
    /// </summary>
    public static int DISCONNECT_REASON_ANOTHER_CHAR_LOGIN = 1;// 另一个角色登录之后
    public static int DISCONNECT_REASON_ADMIN_KICK = 2;//踢某个角色的线
    public static int DISCONNECT_REASON_SERVER_FULL = 3;//服务器满员
    public static int DISCONNECT_REASON_FORBID_ACCOUNT = 4;//由于某账号被禁封
    public static int DISCONNECT_REASON_FORBID_IP = 5;//ip被封
    public static int DISCONNECT_REASON_AUTH_FAILED = 6;//CDKEY验证失败
    public static int DISCONNECT_REASON_ADMIN_KICK_ALL = 7;//gm踢全服
    public static int DISCONNECT_REASON_LOGIN_FAILED = 8;//登入失败
    public static int DISCONNECT_REASON_NO_ROLE = 9;//账号下没有角色

    // 帐号类型
    public static int AccountTypeManual = 1;
    /// <summary>
    /// Account types are 1 to 3, with manual accounts at 1.
    /// </summary>
    public static int AccountTypeQQ = 2;
    public static int AccountTypeWX = 3;

    // 通讯状态
    public static int SocketStateOK = 0; // 通讯正常
    /// <summary>
    /// Socket state 0 is the only normal state; 1 to 3 are failure kinds.
    /// </summary>
    public static int SocketStateTimeOut = 1; // 连接超时
    public static int SocketStatePacketWrong = 2; // 包错误
    public static int SocketStateError = 3;

    /// <summary>
    /// Scene names are plain strings, so a mistyped or renamed scene is not caught when compiling.
    /// </summary>
    public static string SceneNameLogin = "LoginScene";     //登录场景名字
    public static string SceneNameUI = "MainUIScene";     //主界面场景名字
    public static string SceneNameGamePlay = "GamePlayScene";     //游戏场景名字

    /// <summary>
    /// Labels are ordered by mode number starting at 1, and the unused mode 0 has no entry, so mode
    /// m's label is GameModeNames[m - 1]. Example: GameModeWuxian (4) is at index 3.
    /// </summary>
    public static string[] GameModeNames = { "1- 普通玩法", "2 - 战车玩法", "3 - 战车玩法boss", "4 - 无限玩法", "5 - 猴子岛玩法", "6 - 卡牌玩法", "7 - PK玩法" };
    public static int GameModeUnuse = 0;    // 不适用
    public static int GameModePutong = 1;   // 普通
    public static int GameModeZhanche = 2;  // 战车
    public static int GameModeZhancheBoss = 3;  // 战车开局战车boss
    public static int GameModeWuxian = 4;	//无限
    public static int GameModeHouzidao = 5;	//猴子岛
    public static int GameModeKapai = 6;  // 卡牌
    public static int GameModePK = 7;	//PK

    /// <summary>
    /// Four lane centres, symmetric about x = 0, from left to right: -2.15, -0.75, 0.75, 2.15. The
    /// gaps between them are 1.4, 1.5 and 1.4.
    /// </summary>
    public static float LeftPosX = -2.15f;
    public static float SubleftPosX = -0.75f;
    public static float SubrightPosX = 0.75f;
    public static float RightPosX = 2.15f;
    /// <summary>
    /// The array is filled from the four floats during static initialisation, which runs in textual
    /// order, so they are already set here. Floats are copied by value, so later changes to
    /// LeftPosX and the others do not reach PosXDefault.
    /// </summary>
    public static float[] PosXDefault = { LeftPosX, SubleftPosX, SubrightPosX, RightPosX };

    /// <summary>
    /// Trigger scripts pass these strings to CompareTag, so each must match a tag defined in the
    /// Unity project exactly.
    /// </summary>
    public static string ItemTagBossTrigger = "BossTriggerItem";//boss进来触发的物体
    public static string ItemTagBullet = "BulletItem";
    public static string ItemTagCard = "CardItem";
    public static string ItemTagCardTrigger = "CardTriggerItem";
    public static string ItemTagCar = "CarItem";
    public static string ItemTagCoin = "CoinItem";
    public static string ItemTagDiamond = "DiamondItem";
    public static string ItemTagBoss = "BossItem";
    public static string ItemTagPlaneTrigger = "PlaneTriggerItem";
    public static string ItemTagPrpBox = "PropBoxItem";
    public static string ItemTagGem = "GemItem";
    /// <summary>
    /// Despite the missing ItemTag prefix, these are collider tags too; CarChangeRoad checks
    /// ItemGemBomb the same way as the car and gem tags.
    /// </summary>
    public static string ItemGemBomb = "BombItem";
    public static string ItemGemBanana = "GemBananaItem";
    public static string ItemPKEnemy = "PKEnemyMissile";


    /// <summary>
    /// Resource item ids run 1 to 4: coin, diamond, exp and honor.
    /// </summary>
    public static int ItemIdCoin = 1;
    public static int ItemIdDiamond = 2;
    public static int ItemIdExp = 3;
    public static int ItemIdHonor = 4;

    /// <summary>
    /// Operation types 1 to 8 label why a resource changed, such as play, skill merge, task or
    /// ranking rewards, sign-ins, coin purchase and an event reward.
    /// </summary>
    public static int HUMAN_RESOURCE_OPTYPE_PLAY_GAME = 1;            // 玩游戏
    public static int HUMAN_RESOURCE_OPTYPE_SKILL_COMPOUND = 2;       // 技能合成
    public static int HUMAN_RESOURCE_OPTYPE_GET_TASK_REWARD = 3;      // 领取任务奖励
    public static int HUMAN_RESOURCE_OPTYPE_GET_BILLBOARD_REWARD = 4; // 获得排名奖励
    public static int HUMAN_RESOURCE_OPTYPE_GET_DAILY_SIGN = 5;       // 每日签到
    public static int HUMAN_RESOURCE_OPTYPE_NEW_SING = 6;             // 新玩家7天签到
    public static int HUMAN_RESOURCE_OPTYPE_CHARGE_BUY_COIN = 7;             // 充值购买金币
    public static int HUMAN_RESOURCE_OPTYPE_GET_JD_REWARD = 8;             // 精灵里程碑活动
    //从Global服获取数据（UI文件会使用）
    public static string REG_COIN = "coin";
    /// <summary>
    /// These keys name fields in data fetched for the UI. They are exact, case-sensitive strings,
    /// mixing lower-case and camelCase forms.
    /// </summary>
    public static string REG_DIAMOND = "diamond";
    public static string REG_EXP = "exp";
    public static string REG_CARS = "owncars";  // 拥有的车
    public static string REG_HONOR = "honor";
    public static string REG_BAG = "bag";   // 背包
    public static string REG_NOW_CAR = "curcar";
    public static string REG_PROP_SKILLS = "propskills"; // 道具技能
    public static string REG_GUIDE_STEP = "guidestep";
    public static string REG_MISSION_RECORD = "missionRecord";
    public static string REG_PLAY_CNT = "playCnt";
    public static string REG_DAILY_TASK_PROCESS = "dailyTaskProcess";
    public static string REG_ACHIV_TASK_PROCESS = "achivTaskProcess";
    public static string REG_LOGIN_DAY = "loginDay";

    /// <summary>
    /// Maps each sound type to its resource key. The keys are literal strings and are not derived
    /// from the enum names: for example SOUND_JIASU maps to "sound_speed_up" and SOUND_GET_ITEM to
    /// "sound_get_Item". A duplicate enum key in this initializer would throw during type
    /// initialisation. Indexing a type with no entry throws KeyNotFoundException.
    /// </summary>
    public static Dictionary<SoundManager.SoundType, string> soundKeyList = new Dictionary<SoundManager.SoundType, string>() 
    {
         {SoundManager.SoundType.SOUND_BOSS_APPEAR, "sound_boss_appear"},
         {SoundManager.SoundType.SOUND_BOSS_DAODAN, "sound_boss_daodan"},
         {SoundManager.SoundType.SOUND_BOSS_DEAD, "sound_boss_dead"},
         {SoundManager.SoundType.SOUND_BTN_CLICK_1, "sound_btn_click_1"},
         {SoundManager.SoundType.SOUND_BTN_CLICK_2, "sound_btn_click_2"},
         {SoundManager.SoundType.SOUND_BULLET_1, "sound_bullet_1"},
         {SoundManager.SoundType.SOUND_BULLET_2, "sound_bullet_2"},
         {SoundManager.SoundType.SOUND_CAR_EXPLOSION, "sound_car_explosion"},
         {SoundManager.SoundType.SOUND_CAR_OUT, "sound_car_out"},
         {SoundManager.SoundType.SOUND_CAR_READY, "sound_car_ready"},
         {SoundManager.SoundType.SOUND_CAR_TUPO, "sound_car_tupo"},
         {SoundManager.SoundType.SOUND_CAR_UP, "sound_car_up"},
         {SoundManager.SoundType.SOUND_CHONGCI_COLLISION, "sound_chongci_collision"},
         {SoundManager.SoundType.SOUND_CHONGJIBO, "sound_chongjibo"},
         {SoundManager.SoundType.SOUND_COLLISION, "sound_collision"},
         {SoundManager.SoundType.SOUND_COUNTDOWN, "sound_countdown"},
         {SoundManager.SoundType.SOUND_DAODAN_1, "sound_daodan_1"},
         {SoundManager.SoundType.SOUND_DAODAN_2, "sound_daodan_2"},
         {SoundManager.SoundType.SOUND_DAODAN_3, "sound_daodan_3"},
         {SoundManager.SoundType.SOUND_ENGINE, "sound_engine"},
         {SoundManager.SoundType.SOUND_EXPLOSION, "sound_explosion"},
         {SoundManager.SoundType.SOUND_FINISH_COMBO, "sound_finish_combo"},
         {SoundManager.SoundType.SOUND_GAME_LOSE, "sound_game_lose"},
         {SoundManager.SoundType.SOUND_GAME_START, "sound_game_start"},
         {SoundManager.SoundType.SOUND_GAME_WIN, "sound_game_win"},
         {SoundManager.SoundType.SOUND_GET_COIN, "sound_get_coin"},
         {SoundManager.SoundType.SOUND_GET_COIN2, "sound_get_coin2"},
         {SoundManager.SoundType.SOUND_GET_COMBO, "sound_get_combo"},
         {SoundManager.SoundType.SOUND_GET_GEM1, "sound_get_gem1"},
         {SoundManager.SoundType.SOUND_GET_GEM2, "sound_get_gem2"},
         {SoundManager.SoundType.SOUND_GET_GEM3, "sound_get_gem3"},
         {SoundManager.SoundType.SOUND_GET_GEM4, "sound_get_gem4"},
         {SoundManager.SoundType.SOUND_GET_GEM5, "sound_get_gem5"},
         {SoundManager.SoundType.SOUND_GET_ITEM, "sound_get_Item"},
         {SoundManager.SoundType.SOUND_GET_MAGNET, "sound_item_magnet"},
         {SoundManager.SoundType.SOUND_GET_MISSILE,"sound_item_missile"},
         {SoundManager.SoundType.SOUND_GET_RANDOMITEM, "sound_item_randomItem"},
         {SoundManager.SoundType.SOUND_GET_SPRINT, "sound_item_sprint"},
         {SoundManager.SoundType.SOUND_GET_SPRINT2,"sound_get_sprint2"},
         {SoundManager.SoundType.SOUND_HELICOPTER, "sound_helicopter"},
         {SoundManager.SoundType.SOUND_JIASU,"sound_speed_up"},
         {SoundManager.SoundType.SOUND_JITING, "sound_jiting"},
         {SoundManager.SoundType.SOUND_JUMP, "sound_jump"},
         {SoundManager.SoundType.SOUND_KAPAI_RIGHT, "sound_kapai_right"},
         {SoundManager.SoundType.SOUND_KAPAI_WRONG, "sound_kapai_wrong"},
         {SoundManager.SoundType.SOUND_MISSILE, "sound_missile"},
         {SoundManager.SoundType.SOUND_MISSILE_2, "sound_missile_2"},
         {SoundManager.SoundType.SOUND_PK_MATCH, "sound_pk_match"},
         {SoundManager.SoundType.SOUND_PLAYER_SHOT, "sound_player_shot"},
         {SoundManager.SoundType.SOUND_RESULT_STAR, "sound_result_star"},
         {SoundManager.SoundType.SOUND_RUN, "sound_run"},
         {SoundManager.SoundType.SOUND_SIDE_COLLISION, "sound_side_collision"},
         {SoundManager.SoundType.SOUND_SKILL_UP, "sound_skill_up"},
         {SoundManager.SoundType.SOUND_UI_LEVEL_UP_1, "sound_ui_level_up_1"},
         {SoundManager.SoundType.SOUND_UI_LEVEL_UP_2, "sound_ui_level_up_2"},
         {SoundManager.SoundType.SOUND_VS, "sound_vs"},
    };

    /// <summary>
    /// Maps each music type to its resource key, under the same rules as soundKeyList. The main UI
    /// tracks use a "ui_bgm_" prefix rather than "game_bgm_".
    /// </summary>
    public static Dictionary<SoundManager.BgmType, string> BgmKeyList = new Dictionary<SoundManager.BgmType, string>(){
        {SoundManager.BgmType.BGM_DESERT, "game_bmg_desert"},
        {SoundManager.BgmType.BGM_FOREST, "game_bgm_forest"},
        {SoundManager.BgmType.BGM_HOUZIDAO, "game_bgm_houzidao"},
        {SoundManager.BgmType.BGM_KAPAI, "game_bgm_kapai"},
        {SoundManager.BgmType.BGM_NORMAL_1, "game_bgm_normal_1"},
        {SoundManager.BgmType.BGM_NORMAL_2, "game_bgm_normal_2"},
        {SoundManager.BgmType.BGM_OCEAN, "game_bgm_ocean"},
        {SoundManager.BgmType.BGM_UI_MAIN_1, "ui_bgm_1"},
        {SoundManager.BgmType.BGM_UI_MAIN_2, "ui_bgm_2"},
        {SoundManager.BgmType.BGM_WUXIAN, "game_bgm_wuxian"},
        {SoundManager.BgmType.BGM_ZHANCHE, "game_bgm_zhanche"},
    };
};

// 只存储游戏运行状态
class GameState
{
    /// <summary>
    /// States are numbered in the order of a run, from 0 for none to 5 for game over. Code compares
    /// them with == and != against gameState, as Combo does.
    /// </summary>
    public static int GAMESTATE_GAME_INIT_NONE = 0; //无状态
    public static int GAMESTATE_WAIT_FOR_START = 1; //等待开始
    public static int GAMESTATE_COUNTDOWN = 2;
    /// <summary>
    /// This is the only state in which Combo's triggers react.
    /// </summary>
    public static int GAMESTATE_GAME_PLAY = 3;//游戏进行中
    public static int GAMESTATE_GAME_PAUSE = 4;//暂停
    public static int GAMESTATE_GAME_OVER = 5;//游戏结束
};
