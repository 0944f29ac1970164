/*
 * Loads every game configuration table from a Lua script into lists of nested record classes, then
 * restores the player's saved progress from PlayerPrefs into GameData, TaskModuleData and the
 * guide state. StartReadLuaConfig runs Main.lua and calls its GetConfig function once per table
 * name. It copies each 1-based Lua row into a record whose id is that row number, which is why
 * most lookup methods index with id - 1. Saved player state is stored as strings with '!' between
 * records and '@' between fields, with '#' inside car skill lists, and the Save methods write the
 * same formats the loader parses. The loader must finish before any lookup method is used, and
 * isConfReadOK turns true only after the last saved value has been read.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LuaInterface;
using Protocol;

/// <summary>
/// Holds each parsed table as a public list. Lookup methods return rows from the static instance's
/// lists, so the loader is expected to be run on that instance.
/// </summary>
public class ConfigData {
    // 配置表是否读取成功
    public bool isConfReadOK = false;
    // 配置表

    #region 配置表

    #region 各种类型的枚举
    public enum ChargeTypeEnum
    {
        /// <summary>
        /// Selects which shop table GetShopItemByIndex reads; only COIN maps to a table, and the
        /// other values make it return null.
        /// </summary>
        NONE,
        COIN,
        DIAMOND,
    }

    public enum ScoreTypeEnum
    {
        /// <summary>
        /// The numeric values double as 1-based row numbers in scoreConfigs through
        /// GetScoreItemByID, so NONE (0) has no row and yields null.
        /// </summary>
        NONE = 0,
        DESTROY_CAR = 1,        // 撞击赛欧
        GET_GEM = 2,            // 获得宝石
        GEM_COMBO = 3,          // 宝石连击
        GET_COIN = 4,           // 获得金币
        DESTROY_BOSS = 5,       // 撞击BOSS
        DESTROY_PLANE = 6,      // 撞击飞机
        PERFECT = 7,            // 完美
        PERFECT_COMBO = 8,      // 完美连击
    }

    public enum ItemStructTypeEnum
    {
        /// <summary>
        /// Values are cast directly from an item row's "type" number. Value 5 (skill piece) also
        /// puts the item into skillPiecesConfigs.
        /// </summary>
        EnumItemTypeInvalid = 0,

        EnumItemTypeCoin = 1,        ///< 金币
        EnumItemTypeDiamond = 2,     ///< 钻石
        EnumItemTypeExp = 3,         ///< 经验
        EnumItemTypeHonor = 4,       ///< 荣誉
        EnumItemTypeSkillPiece = 5,  ///< 技能碎片
    }

    public enum SkillItemTypeEnum
    {
        /// <summary>
        /// Values are cast from a skill row's "type" number. GetSkillIconName builds icon names
        /// from them, so EnumSkillTypeMagnet gives "skill_2".
        /// </summary>
        EnumSkillTypeInvalid = 0,

        EnumSkillTypeSprint = 1,
        EnumSkillTypeMagnet = 2,
        EnumSkillTypeDefense = 3,
        EnumSkillTypeMissile = 4,
        EnumSkillTypeCoinDouble = 5,
        EnumSkillTypeSaveOil = 6,
        EnumSkillTypeMuteCollide = 7,
        EnumSkillTypePerfectAddition = 8,
        EnumSkillTypeScoreAddition = 9,
        EnumSkillTypeDistanceAddition = 10,
        EnumSkillTypeDevelopOilBox = 11,
        EnumSkillTypeAccAddition = 12,
        EnumSkillTpyeCoinAddition = 13,
        EnumSkillTypeExpAddition = 14,
    };

    public enum LevelTypeEnum
    {
        /// <summary>
        /// Cast from the "type" column of each TaskConfig row into TaskItem.type.
        /// </summary>
        LevelTypeNormal = 0,    // 普通关卡
        LevelTypeWuxian = 1,
        LevelTypeBaoshi = 2,
        LevelTypeShenmi = 3,
    }

    // 取代老的宝石获得【宝石需求值】的类型
    // 类型【宝石需求值】
    // 目的，为宝石之外的其他任务都可以配置【目标需求值】。例如：消灭赛欧x辆
    public enum TaskEnum
    {
        /// <summary>
        /// Cast from the taskType column of daily and achievement rows, so each member's number
        /// must match the one used in the Lua tables.
        /// </summary>
        NONE = 0,
        TASK_DESTROY_CAR = 1,           // 破坏赛欧                       次数
        TASK_COMBO = 2,                 // 达到X连击                      次数   
        TASK_DESTROY_CAR_BULLET = 3,    // 发射子弹破坏赛欧               次数
        TASK_DESTROY_CAR_JUMP = 4,      // 撞击赛欧发生跳跃               次数
        TASK_PASS_NORMAL = 5,           // 通过普通关卡                   次数
        TASK_PASS_KAPAI = 6,            // 通过卡牌关卡                   次数
        TASK_PASS_WUXIAN = 7,           // 通过无限关卡                   次数
        TASK_PASS_GEM = 8,              // 通过宝石关卡(获取x颗宝石)      次数
        TASK_SPRINT = 9,                // 任意关卡发动x次加速眩光        次数
        TASK_DEFENCE = 10,              // 任意关卡发动x次防护眩光        次数
        TASK_MAGNET = 11,               // 任意关卡发动x次磁铁眩光        次数
        TASK_DOUBLE_COIN = 12,          // 任意关卡发动x次双倍金币眩光    次数
        TASK_MISSILE = 13,              // 任意关卡发动x次导弹眩光        次数
        TASK_FRIEND_ADD_OIL = 14,       // 好友助力                       次数
    }
    public enum TaskMainEnum
    {
        /// <summary>
        /// Cast from the "type" column of daily and achievement task rows into TaskStruct.type.
        /// </summary>
        NONE = 0,
        MATCH = 1,
        MISSION = 2,
        SKILL = 3,
        FRIEND = 4,
    }
    /// <summary>
    /// Targets of a level, read from the taskType array of each TaskConfig row and turned into
    /// display text by GetTaskInf. A value above 8 has no case there and yields an empty string.
    /// </summary>
    public enum TaskTypeEnum
    {
        TaskType0 = 0,
        TaskType1 = 1,
        TaskType2 = 2,
        TaskType3 = 3,
        TaskType4 = 4,
        TaskType5 = 5,
        TaskType6 = 6,
        TaskType7 = 7,
        TaskType8 = 8,
        /// <summary>
        /// TaskTypeNone and TaskCode are aliases of 0, so they compare equal to TaskType0 and
        /// GetTaskInf shows the HP condition for them.
        /// </summary>
        TaskTypeNone = TaskType0,
        TaskCode = TaskType0,
    }
    // 路线1：
    // 0:hp剩余XX以下
    // 1:时间小于X秒
    // 2:攻击次数小于X次
    // 3:其它赛欧破坏次数小于X
    // 4:金币收集数小于X
    // 5:获得宝石个数小于X
    // 6:连击达到X以上的次数不超过X次 (废弃)
    // 7:最大连击小于X
    // 8:xxx分
    // 
    // 路线2:
    // 9:达到或者小于X连击
    // 10:飞机子弹破坏小于X次
    // 11:赛欧碰撞发生跳跃小于X次
    // 12:通过普通关卡小于X次
    // 13:通过卡牌关卡小于X次
    // 14:通过无限关卡小于X次
    // 15:通过宝石碎片关卡小于X次
    // 16:加速玻璃小于X次
    // 17:防护玻璃小于X次
    // 18:磁铁玻璃小于X次
    // 19:双倍金币玻璃小于X次
    // 20:导弹玻璃小于X次

    #endregion

    public class CarStruct
    {
        // 赛车ID,索引为ID-1
        public int id;
        // 名称
        public string name;
        // 赛车类型【无碰撞，精确碰撞，AI】,索引为类型-1
        public int type;
        // 赛车的阶级ID，用于AI版本赛车的寻找
        public int jieji;
        // 赛车默认等级
        public int lv;
        // 赛车耗油速度，每秒
        public int expendOil;
        // 赛车默认油量
        public float oil;
        // 赛车加速度
        public float aSpeed;
        // 赛车加速到高速限制的速度
        public float highSpeed;
        // 赛车的最大速度
        public float limitSpeed;
        // 赛车的combo每次速度加成
        public int comboAddSpeed;
        // 赛车的combo每次减速时长配置
        public int speedDownTime;
        // 车车碰撞的时候的减速
        public int frontColliderSpeed;
        /// <summary>
        /// Side-hit counterpart of frontColliderSpeed, parsed from the column of the same name.
        /// </summary>
        public int sideColliderSpeed;
        // 车车碰撞的时候扣油
        public int frontColliderOil;
        /// <summary>
        /// Side-hit counterpart of frontColliderOil.
        /// </summary>
        public int sideColliderOil;
        // 技能栏数量
        public int skillSlotCnt;
        // 升级需要经验
        public int lvUpNeedExp;
        // 升级需要金币
        public int lvUpNeedCoin;
        // 升级后的赛车配置ID
        public int lvUpNextId;
        // 进级需要荣誉
        public int jjUpNeedHonor;
        // 进级需要金币
        public int jjUpNeedCoin;
        // 进级后的赛车配置ID
        public int jjUpNextId;
    }
    /// <summary>
    /// Filled from CarQrcodeConfig. activeCarId comes from the "carId" column and the three slots
    /// from defaultSkill1 to defaultSkill3. GetCarQrByID finds rows by id and falls back to the
    /// first row for id 0.
    /// </summary>
    public class CarQrcode
    {
        // 赛车ID,索引为ID-1
        public int id;
        // 名称
        public string name;
        // 激活后的赛车ID
        public int activeCarId;
        // 赛车的三个技能槽配置
        public int skillSlot_1;
        public int skillSlot_2;
        public int skillSlot_3;
        // 消耗的金币数
        public int costCoin;
        // 消耗的钻石数
        public int costDiamond;
    }
    /// <summary>
    /// id is the row number, which GetItemByID relies on when it indexes itemConfigs with id - 1.
    /// </summary>
    public class ItemStruct
    {
        // 赛车ID,索引为ID-1
        public int id;
        // 名称
        public string name;
        // 类型【金币，技能，其他道具】
        public ConfigData.ItemStructTypeEnum type;
        // 描述
        public string desc;
        // 参数1
        public int value1;
        // 参数2
        public int value2;
    }

    /// <summary>
    /// id is the row number used by GetSkillByID. GetSkillConfig instead finds a row by its type
    /// and lv pair, so one skill type can have one row per level.
    /// </summary>
    public class SkillItem
    {
        // 配置表ID,索引为ID-1
        public int id;
        // 技能类型【加速玻璃，防爆玻璃，磁铁玻璃，双倍金币玻璃，激光玻璃，加速器，节油器，油桶-补充加速器,，磁盘-碰撞无力，导弹范围增加，消除负面，火力武装，无限导弹,加速道具，磁铁道具，保护效果，油料提取器，油桶自动，金币获取率，钻石】
        public ConfigData.SkillItemTypeEnum type;
        // 名称
        public string name;
        // 是否为被动技能，1-是，0-不是
        public int isPassive;
        // 技能等级
        public int lv;
        // 技能持续时间/技能间隔时间/激光技能所达到的固定半径
        public int effectTime;
        // 技能效果
        public int value;
        // 学习等级
        public int lvUpNeedLv;
        // 学习金币需求
        public int lvUpNeedCoin;
        // 技能升级链ID
        public int lvUpNextId;
        // 备注信息
        public string desc;
    }

    /// <summary>
    /// Filled from MapConfig, with id set to the row number; only the localized name and needStar
    /// are read.
    /// </summary>
    public class MapItem
    {
        // 配置表ID
        public int id;
        // 名称
        public string name;
        // 需要的星星数
        public int needStar;
    }

    /// <summary>
    /// 关卡的可游戏次数配置
    /// 每日多少次，购买多少次，最多累计次数
    /// </summary>
    public class MapLevelCanPlayItem
    {
        // 配置表ID
        public int id;
        // canPlayEachDay
        public int cnt;
    }

    /// <summary>
    /// One target of a level. It pairs the taskType entry at position j with the taskValue entry at
    /// the same position.
    /// </summary>
    public class TaskTypeItem
    {
        public ConfigData.TaskTypeEnum taskType;
        public int taskValue;
    }

    public class TaskRewardItem
    {
        public int id;
        public int cnt;
        public int rate;
    }

    /// <summary>
    /// Filled from TaskConfig. useScore is read from the "isScore" column and useOil from
    /// "isUseOil". GetSpecialTaskId selects rows by levelId.
    /// </summary>
    public class TaskItem
    {
        // 配置表ID,索引为ID-1
        public int id;                              
        // 大关卡ID
        public int mapId;                           
        // 小关卡ID
        public int levelId;                         
        // 名称
        public string name;                         
        // 描述
        public string desc;                         
        // 类型【普通，无限，宝石，神秘】
        public ConfigData.LevelTypeEnum type;  
        // 挑战条件ID,配置于player_can_play_cnt的ID
        public int canPlayId;                       
        // 是否是得分相关关卡，1是，0否
        public int useScore;                        
        // 是否消耗油，1是，0否
        public int useOil;                          
        // 需要的玩家等级
        public int needLv;                          
        // 需要更前置关卡的ID
        public int needFrontTaskId;

        // 目标列表
        public List<TaskTypeItem> taskTypes = new List<TaskTypeItem>();

        // 首次关卡挑战的金币奖励
        public int firstCoin;
        // 首次关卡挑战的经验奖励
        public int firstExp;
        // 首次关卡挑战的荣誉奖励
        public int firstHonor;
        // 首次关卡挑战喷出宝箱的类型
        public int firstDropId;

        // 非首次关卡挑战的金币奖励
        public int againCoin;
        // 非首次关卡挑战的经验奖励
        public int againExp;
        // 非首次关卡挑战的荣誉奖励
        public int againHonor;
        // 非首次关卡挑战喷出宝箱的类型
        public int againDropId;
    }

    /// <summary>
    /// One ';'-separated segment of a boss stage string, holding its ':'-separated numbers in their
    /// original order.
    /// </summary>
    public class AIItem
    {
        public List<int> ai = new List<int>();
    }

    /// <summary>
    /// id is the BossAIConfig row number. Each stage list holds one AIItem per segment of that
    /// stage's string.
    /// </summary>
    public class BossAIItem
    {
        // 配置表ID
        public int id;
        // 阶段1 ai
        public List<AIItem> aiStage1 = new List<AIItem>();
        // 阶段2 ai
        public List<AIItem> aiStage2 = new List<AIItem>();
    }

    /// <summary>
    /// GetPKConfig scans these rows from the last one down, so it assumes the rows are in ascending
    /// needScore order.
    /// </summary>
    public class PKItem
    {
        // 配置表ID
        public int id;
        // 名称
        public string name;
        // 需要的PK得分
        public int needScore;
        // 每次破坏掉落
        public int canDown;
    }

    /// <summary>
    /// id is the DropConfig row number used by GetDropItemByID. showItems keeps the order of the
    /// Lua showIds array.
    /// </summary>
    public class DropItem
    {
        // 配置表ID
        public int id;
        // 展示的ID集合
        public List<int> showItems = new List<int>();
    }
    /// <summary>
    /// typeID is the row number, so row n must describe the ScoreTypeEnum member whose value is n.
    /// </summary>
    public class ScoreItem
    {
        // 类型ID
        public int typeID;
        // 可获得得分数
        public int addScore;
    }
    /// <summary>
    /// Shared by the four ranking tables. startRank and endRank come straight from the table and
    /// are not checked against each other.
    /// </summary>
    public class BillboardItem
    {
        // 配置表ID
        public int id;
        // 排名开始下标
        public int startRank;
        // 排名结束下标（包含）
        public int endRank;
        // 奖励钻石数
        public int rewardDiamond;
        // 奖励金币数
        public int rewardCoin;
        // 奖励经验数
        public int rewardExp;
        // 奖励荣誉数
        public int rewardHonor;
        // 奖励道具ID
        public int rewardItemId;
        // 奖励道具数
        public int rewardItemCnt;
    }
    /// <summary>
    /// Used for both daily and achievement tasks. taskID is the row number and also becomes the
    /// taskID of the matching PTaskItem built during loading.
    /// </summary>
    public class TaskStruct
    {
        // 任务ID
        public int taskID;
        // 主要模块
        public TaskMainEnum type;
        // 名称
        public string name;
        // 描述
        public string desc;
        // 任务类型
        public TaskEnum taskType;
        // 任务值
        public int taskValue;
        // 奖励钻石
        public int rewardDiamond;
        // 奖励金币
        public int rewardCoin;
        // 奖励经验
        public int rewardExp;
        // 奖励荣誉
        public int rewardHonor;
        // 奖励道具ID
        public int rewardItemID;
        // 奖励道具数量
        public int rewardItemCnt;
        // action【0客户端收集，2后台收集】
        public int action;
    }
    /// <summary>
    /// addItemID is read from the "itemId" column and taskID from "taskId". The five distance
    /// fields are copied without change.
    /// </summary>
    public class ItemAddStruct
    {
        // ID
        public int id;
        // 道具名称
        public int addItemID;
        // 关联任务ID
        public int taskID;
        // 随机距离值1
        public int dis_1;
        // 随机距离值2
        public int dis_2;
        // 随机距离值3
        public int dis_3;
        // 随机距离值4
        public int dis_4;
        // 随机距离值5
        public int dis_5;
    }
    /// <summary>
    /// The coin table fills only chargeNum (from "coinNum") and costNum (from "needDiamond"), so
    /// chargeExtra stays 0 for those rows.
    /// </summary>
    public class ShopItem
    {
        // 充值数量
        public int chargeNum;
        // 充值额外数量
        public int chargeExtra;
        // 消耗数量
        public int costNum;
    }
    /// <summary>
    /// smallID is the DropRateConfig row number, and GetRandomDropItem finds a pattern by comparing
    /// against it.
    /// </summary>
    public class DropPattern
    {
        // 小宝箱ID
        public int smallID;
        // 掉落概率列表
        public List<DropItemRate> dropRateList = new List<DropItemRate>();
    }
    /// <summary>
    /// rate is passed as the weight of id when GetRandomDropItem asks MyRandom for a key.
    /// </summary>
    public class DropItemRate
    {
        // 道具ID
        public int id;
        // 道具数量
        public int cnt;
        // 概率值
        public int rate;
    }
    #endregion

    // 赛车配置列表
    public List<CarStruct> carConfigs = new List<CarStruct>();
    // 道具配置列表
    public List<ItemStruct> itemConfigs = new List<ItemStruct>();
    // 植入技能的零件配置
    public List<ItemStruct> skillPiecesConfigs = new List<ItemStruct>();
    // 二维码赛车配置列表
    public List<CarQrcode> carQrcodeConfigs = new List<CarQrcode>();
    // 技能配置列表
    public List<SkillItem> skillConfigs = new List<SkillItem>();
    // 地图配置列表
    public List<MapItem> mapConfigs = new List<MapItem>();
    // 关卡每日可挑战次数配置
    public List<MapLevelCanPlayItem> canPlayCntConfigs = new List<MapLevelCanPlayItem>();
    // 小关卡配置列表
    public List<TaskItem> taskConfigs = new List<TaskItem>();
    // boss毁灭模式AI配置
    public List<BossAIItem> bossAIConfigs = new List<BossAIItem>();
    // PK头衔配置列表
    public List<PKItem> pkConfigs = new List<PKItem>();
    // 掉落表配置
    public List<DropItem> dropConfigs = new List<DropItem>();
    // 得分表配置
    public List<ScoreItem> scoreConfigs = new List<ScoreItem>();
    // 公告board配置
    public List<BillboardItem> bPKScoreConfigs = new List<BillboardItem>();
    // 无限极限排行榜board配置
    public List<BillboardItem> bEndlessScoreConfigs = new List<BillboardItem>();
    // 宝石大冲击排行榜board配置
    public List<BillboardItem> bGemScoreConfigs = new List<BillboardItem>();
    // 神秘商人排行榜board配置
    public List<BillboardItem> bSecretScoreConfigs = new List<BillboardItem>();
    // 每日任务配置表
    public List<TaskStruct> dailyTaskConfigs = new List<TaskStruct>();
    // 成就任务配置表
    public List<TaskStruct> achivTaskConfigs = new List<TaskStruct>();
    // 道具添加配置表
    public List<ItemAddStruct> itemAddConfigs = new List<ItemAddStruct>();
    // 金币购买配置表
    public List<ShopItem> coinChargeConfigs = new List<ShopItem>();
    // 掉落模式配置表
    public List<DropPattern> dropPatternConfigs = new List<DropPattern>();

    /// <summary>
    /// Created when the type is initialized. Lookup methods return rows from this instance's lists,
    /// and the loader clears taskConfigs through it.
    /// </summary>
    public static ConfigData instance = new ConfigData();

    public static string yb_server_ip = "192.168.1.100";
    public static string inner_server_ip = "192.168.1.188";
    public static string bj_server_ip = "203.0.113.10";
    public static string hk_server_ip = "203.0.113.20";

    /// <summary>
    /// Static field initializers run in textual order, so bj_server_ip already holds its value when
    /// server_ip copies it.
    /// </summary>
    public static string server_ip = bj_server_ip;
    public static int server_port = 5000;
    public static string auth_key = "YOUR_AUTH_KEY";

    // 语言
    public static Language LANGUAGE = LanguageConfig.LANGUAGE;

    // 从XML中加载
    public void XMLLoad() {
    }

    // 获取数据路径
    private string GetDataPath() {
        // On iPhone, the last five characters of dataPath and then its final path segment are
        // removed before "/Documents" is appended. For example, "/var/app/Game.app/Data" becomes
        // "/var/app/Game.app", then "/var/app", then "/var/app/Documents". Other platforms return
        // dataPath unchanged.
        if (Application.platform == RuntimePlatform.IPhonePlayer) {
            string path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
            path = path.Substring(0, path.LastIndexOf('/'));
            return path + "/Documents";
        }
        return Application.dataPath;
    }

    // 读取Lua配置
    public void StartReadLuaConfig(LuaScriptMgr luaMgr) {
        // Main.lua must define a global GetConfig that takes a table name and returns that table
        // as its first result; every read below takes returnVal[0].
        string luaPath = "MyLua/Main.lua";
        luaMgr.DoFile(luaPath);
        LuaFunction luaFunc = luaMgr.GetLuaFunction("GetConfig");

        // The column names are chosen once here. Any language other than EN_US reads the Chinese
        // name and description columns, whereas OT and load tips read no text for other languages.
        string diffNameLan = LANGUAGE == Language.EN_US ? "en_name" : "zh_name";
        string diffDescLan = LANGUAGE == Language.EN_US ? "en_desc" : "zh_desc";

        // 赛车配置
        carConfigs.Clear();
        // Every table is read as a Lua array from 1 to Count, with row i becoming id i. A missing
        // column or non-integer text throws, which stops the whole load and leaves isConfReadOK
        // false.
        object[] returnVal = luaFunc.Call("CarConfig");
        LuaTable rets = (LuaTable)returnVal[0];
        for (int i = 1; i <= rets.Count; i++) {
            CarStruct carConf = new CarStruct();
            carConf.id = i;
            LuaTable subItem = (LuaTable)rets[i];
            carConf.name = subItem[diffNameLan].ToString();
            carConf.type = int.Parse(subItem["type"].ToString());
            carConf.jieji = int.Parse(subItem["jieji"].ToString());
            carConf.lv = int.Parse(subItem["lv"].ToString());
            carConf.expendOil = int.Parse(subItem["expendOil"].ToString());
            // oil is parsed as an integer before being stored in a float, so a fractional value in
            // the table cannot be parsed.
            carConf.oil = int.Parse(subItem["oil"].ToString());
            // The three speed columns are stored in tenths; for example, aSpeed 25 in the table
            // becomes 2.5f here.
            carConf.aSpeed = int.Parse(subItem["aSpeed"].ToString()) / 10.0f;
            carConf.highSpeed = int.Parse(subItem["highSpeed"].ToString()) / 10.0f;
            carConf.limitSpeed = int.Parse(subItem["limitSpeed"].ToString()) / 10.0f;
            carConf.comboAddSpeed = int.Parse(subItem["comboAddSpeed"].ToString());
            carConf.speedDownTime = int.Parse(subItem["speedDownTime"].ToString());
            carConf.frontColliderSpeed = int.Parse(subItem["frontColliderSpeed"].ToString());
            carConf.sideColliderSpeed = int.Parse(subItem["sideColliderSpeed"].ToString());
            carConf.frontColliderOil = int.Parse(subItem["frontColliderOil"].ToString());
            carConf.sideColliderOil = int.Parse(subItem["sideColliderOil"].ToString());
            carConf.skillSlotCnt = int.Parse(subItem["skillSlotCnt"].ToString());
            carConf.lvUpNeedExp = int.Parse(subItem["lvUpNeedExp"].ToString());
            carConf.lvUpNeedCoin = int.Parse(subItem["lvUpNeedCoin"].ToString());
            carConf.lvUpNextId = int.Parse(subItem["lvUpNextId"].ToString());
            carConf.jjUpNeedHonor = int.Parse(subItem["jjUpNeedHonor"].ToString());
            carConf.jjUpNeedCoin = int.Parse(subItem["jjUpNeedCoin"].ToString());
            carConf.jjUpNextId = int.Parse(subItem["jjUpNextId"].ToString());
            carConfigs.Add(carConf);
        }

        // 二维码赛车配置
        carQrcodeConfigs.Clear();
        // Read the same way as cars, with id set to the row number. The Lua column names differ
        // from the field names.
        returnVal = luaFunc.Call("CarQrcodeConfig");
        rets = (LuaTable)returnVal[0];
        for (int i = 1; i <= rets.Count; i++) {
            CarQrcode carConf = new CarQrcode();
            carConf.id = i;
            LuaTable subItem = (LuaTable)rets[i];
            carConf.name = subItem[diffNameLan].ToString();
            carConf.activeCarId = int.Parse(subItem["carId"].ToString());
            carConf.skillSlot_1 = int.Parse(subItem["defaultSkill1"].ToString());
            carConf.skillSlot_2 = int.Parse(subItem["defaultSkill2"].ToString());
            carConf.skillSlot_3 = int.Parse(subItem["defaultSkill3"].ToString());
            carConf.costCoin = int.Parse(subItem["costCoin"].ToString());
            carConf.costDiamond = int.Parse(subItem["costDiamond"].ToString());
            carQrcodeConfigs.Add(carConf);
        }

        // 物品配置
        itemConfigs.Clear();
        // Both lists are cleared together because skill pieces are the same ItemStruct objects
        // that also sit in itemConfigs.
        skillPiecesConfigs.Clear();
        returnVal = luaFunc.Call("ItemConfig");
        rets = (LuaTable)returnVal[0];
        for (int i = 1; i <= rets.Count; i++) {
            ItemStruct itemConf = new ItemStruct();
            itemConf.id = i;
            LuaTable subItem = (LuaTable)rets[i];
            itemConf.type = (ItemStructTypeEnum)int.Parse(subItem["type"].ToString());
            itemConf.name = subItem[diffNameLan].ToString();
            itemConf.desc = subItem[diffDescLan].ToString();
            itemConf.value1 = int.Parse(subItem["value1"].ToString());
            itemConf.value2 = int.Parse(subItem["value2"].ToString());
            itemConfigs.Add(itemConf);
            // 如果是技能道具的话，自动记录到skillPiecesConfigs列表中
            if (itemConf.type == ItemStructTypeEnum.EnumItemTypeSkillPiece) {
                // The item is in both lists as one shared object, so a change to it through either
                // list shows in the other.
                skillPiecesConfigs.Add(itemConf);
            }
        }

        // 技能配置
        skillConfigs.Clear();
        // Skill rows are stored in table order. Nothing here links lvUpNextId to an existing row.
        returnVal = luaFunc.Call("SkillConfig");
        rets = (LuaTable)returnVal[0];
        for (int i = 1; i <= rets.Count; i++) {
            SkillItem skillConf = new SkillItem();
            skillConf.id = i;
            LuaTable subItem = (LuaTable)rets[i];
            skillConf.type = (SkillItemTypeEnum)int.Parse(subItem["type"].ToString());
            skillConf.name = subItem[diffNameLan].ToString();
            skillConf.isPassive = int.Parse(subItem["isPassive"].ToString());
            skillConf.lv = int.Parse(subItem["lv"].ToString());
            skillConf.effectTime = int.Parse(subItem["effectTime"].ToString());
            skillConf.value = int.Parse(subItem["value"].ToString());
            skillConf.lvUpNeedLv = int.Parse(subItem["lvUpNeedLv"].ToString());
            skillConf.lvUpNeedCoin = int.Parse(subItem["lvUpNeedCoin"].ToString());
            skillConf.lvUpNextId = int.Parse(subItem["lvUpNextId"].ToString());
            skillConf.desc = subItem[diffDescLan].ToString();
            skillConfigs.Add(skillConf);
        }

        // 地图配置
        mapConfigs.Clear();
        returnVal = luaFunc.Call("MapConfig");
        rets = (LuaTable)returnVal[0];
        for (int i = 1; i <= rets.Count; i++) {
            MapItem mapConf = new MapItem();
            mapConf.id = i;
            LuaTable subItem = (LuaTable)rets[i];
            mapConf.name = subItem[diffNameLan].ToString();
            mapConf.needStar = int.Parse(subItem["needStar"].ToString());
            mapConfigs.Add(mapConf);
        }

        // 关卡的每日可游戏次数配置
        canPlayCntConfigs.Clear();
        // Only the canPlayEachDay column is read; the row number becomes the id that
        // TaskItem.canPlayId refers to.
        returnVal = luaFunc.Call("MapLevelPlayCntConfig");
        rets = (LuaTable)returnVal[0];
        for (int i = 1; i <= rets.Count; i++) {
            MapLevelCanPlayItem canPlayCntConf = new MapLevelCanPlayItem();
            canPlayCntConf.id = i;
            LuaTable subItem = (LuaTable)rets[i];
            canPlayCntConf.cnt = int.Parse(subItem["canPlayEachDay"].ToString());
            canPlayCntConfigs.Add(canPlayCntConf);
        }

        // 关卡配置
        instance.taskConfigs.Clear();
        returnVal = luaFunc.Call("TaskConfig");
        rets = (LuaTable)returnVal[0];
        for (int i = 1; i <= rets.Count; i++) {
            TaskItem taskConf = new TaskItem();
            taskConf.id = i;
            LuaTable subItem = (LuaTable)rets[i];
            taskConf.mapId = int.Parse(subItem["mapId"].ToString());
            taskConf.levelId = int.Parse(subItem["levelId"].ToString());
            taskConf.name = subItem[diffNameLan].ToString();
            taskConf.desc = subItem[diffDescLan].ToString();
            taskConf.type = (LevelTypeEnum)int.Parse(subItem["type"].ToString());
            taskConf.canPlayId = int.Parse(subItem["canPlayId"].ToString());
            taskConf.useScore = int.Parse(subItem["isScore"].ToString());
            taskConf.useOil = int.Parse(subItem["isUseOil"].ToString());
            taskConf.needLv = int.Parse(subItem["needLv"].ToString());
            taskConf.needFrontTaskId = int.Parse(subItem["needFrontTaskId"].ToString());
            // taskType and taskValue are parallel Lua arrays, and the loop counts typesCfg, so
            // taskValue needs at least as many entries or the load fails.
            LuaTable typesCfg = (LuaTable)subItem["taskType"];
            LuaTable valuesCfg = (LuaTable)subItem["taskValue"];
            for (int j = 1; j <= typesCfg.Count; j++) {
                TaskTypeItem targetConf = new TaskTypeItem();
                targetConf.taskType = (TaskTypeEnum)int.Parse(typesCfg[j].ToString());
                // For example, taskType {1, 5} with taskValue {60000, 3} gives the targets
                // (TaskType1, 60000) and (TaskType5, 3).
                targetConf.taskValue = int.Parse(valuesCfg[j].ToString());
                taskConf.taskTypes.Add(targetConf);
            }
            taskConf.firstCoin = int.Parse(subItem["firstCoin"].ToString());
            taskConf.firstExp = int.Parse(subItem["firstExp"].ToString());
            taskConf.firstHonor = int.Parse(subItem["firstHonor"].ToString());
            taskConf.firstDropId = int.Parse(subItem["firstDropId"].ToString());
            taskConf.againCoin = int.Parse(subItem["againCoin"].ToString());
            taskConf.againExp = int.Parse(subItem["againExp"].ToString());
            taskConf.againHonor = int.Parse(subItem["againHonor"].ToString());
            taskConf.againDropId = int.Parse(subItem["againDropId"].ToString());
            taskConfigs.Add(taskConf);
        }

        // BOSS关卡配置
        bossAIConfigs.Clear();
        returnVal = luaFunc.Call("BossAIConfig");
        rets = (LuaTable)returnVal[0];
        for (int i = 1; i <= rets.Count; i++) {
            BossAIItem bossAIConf = new BossAIItem();
            bossAIConf.id = i;
            LuaTable subItem = (LuaTable)rets[i];
            // 阶段1配置
            string str = subItem["stage1AI"].ToString();
            // Each stage string has ';' between AI entries and ':' between numbers inside one
            // entry; for example, "1:2;3" gives [[1, 2], [3]]. An empty string yields one empty
            // segment, and parsing that segment throws.
            string[] subStr1 = str.Split(new char[] { ';' });
            for (int j = 0; j < subStr1.Length; j++) {
                // The AIItem is added before it is filled so that aiStage1[j] refers to it. j
                // lines up with the list index because every BossAIItem starts with an empty list.
                bossAIConf.aiStage1.Add(new AIItem());
                string[] subStr = subStr1[j].Split(new char[] { ':' });
                for (int k = 0; k < subStr.Length; k++) {
                    bossAIConf.aiStage1[j].ai.Add(int.Parse(subStr[k]));
                }
            }
            // 阶段2配置
            str = subItem["stage2AI"].ToString();
            subStr1 = str.Split(new char[] { ';' });
            for (int j = 0; j < subStr1.Length; j++) {
                // Same parsing as stage 1, applied to the stage2AI string and aiStage2.
                bossAIConf.aiStage2.Add(new AIItem());
                string[] subStr = subStr1[j].Split(new char[] { ':' });
                for (int k = 0; k < subStr.Length; k++) {
                    bossAIConf.aiStage2[j].ai.Add(int.Parse(subStr[k]));
                }
            }
            bossAIConfigs.Add(bossAIConf);
        }

        // PK头衔配置
        pkConfigs.Clear();
        returnVal = luaFunc.Call("PKTitleConfig");
        rets = (LuaTable)returnVal[0];
        for (int i = 1; i <= rets.Count; i++) {
            PKItem pkConf = new PKItem();
            pkConf.id = i;
            LuaTable subItem = (LuaTable)rets[i];
            pkConf.name = subItem[diffNameLan].ToString();
            pkConf.needScore = int.Parse(subItem["needScore"].ToString());
            pkConf.canDown = int.Parse(subItem["canDown"].ToString());
            pkConfigs.Add(pkConf);
        }

        // 掉落表配置
        dropConfigs.Clear();
        returnVal = luaFunc.Call("DropConfig");
        rets = (LuaTable)returnVal[0];
        for (int i = 1; i <= rets.Count; i++) {
            DropItem dropConf = new DropItem();
            dropConf.id = i;
            LuaTable subItem = (LuaTable)rets[i];
            string str = subItem["showIds"].ToString();
            string[] showIds = str.Split(new char[] { ',' });
            // showIds is read here as a Lua array, and its entries fill showItems in order.
            LuaTable showIdsCfg = (LuaTable)subItem["showIds"];
            for (int j = 1; j <= showIdsCfg.Count; j++) {
                dropConf.showItems.Add(int.Parse(showIdsCfg[j].ToString()));
            }
            dropConfigs.Add(dropConf);
        }

        // 得分表配置
        scoreConfigs.Clear();
        returnVal = luaFunc.Call("ScoreConfig");
        rets = (LuaTable)returnVal[0];
        for (int i = 1; i <= rets.Count; i++) {
            ScoreItem scoreConf = new ScoreItem();
            // typeID comes from the row position alone, so the ScoreConfig rows must follow the
            // ScoreTypeEnum order starting with DESTROY_CAR.
            scoreConf.typeID = i;
            LuaTable subItem = (LuaTable)rets[i];
            scoreConf.addScore = int.Parse(subItem["addScore"].ToString());
            scoreConfigs.Add(scoreConf);
        }

        // PK分排行榜配置
        bPKScoreConfigs.Clear();
        // The four ranking tables are parsed identically, differing only in the Lua table name and
        // the target list.
        returnVal = luaFunc.Call("BPKScoreConfig");
        rets = (LuaTable)returnVal[0];
        for (int i = 1; i <= rets.Count; i++) {
            BillboardItem conf = new BillboardItem();
            conf.id = i;
            LuaTable subItem = (LuaTable)rets[i];
            conf.startRank = int.Parse(subItem["startRank"].ToString());
            conf.endRank = int.Parse(subItem["endRank"].ToString());
            conf.rewardDiamond = int.Parse(subItem["rewardDiamond"].ToString());
            conf.rewardCoin = int.Parse(subItem["rewardCoin"].ToString());
            conf.rewardExp = int.Parse(subItem["rewardExp"].ToString());
            conf.rewardHonor = int.Parse(subItem["rewardHonor"].ToString());
            conf.rewardItemId = int.Parse(subItem["rewardItemId"].ToString());
            conf.rewardItemCnt = int.Parse(subItem["rewardItemCnt"].ToString());
            bPKScoreConfigs.Add(conf);
        }
        // 无限极限排行榜配置
        bEndlessScoreConfigs.Clear();
        returnVal = luaFunc.Call("BEndlessScoreConfig");
        rets = (LuaTable)returnVal[0];
        for (int i = 1; i <= rets.Count; i++) {
            BillboardItem conf = new BillboardItem();
            conf.id = i;
            LuaTable subItem = (LuaTable)rets[i];
            conf.startRank = int.Parse(subItem["startRank"].ToString());
            conf.endRank = int.Parse(subItem["endRank"].ToString());
            conf.rewardDiamond = int.Parse(subItem["rewardDiamond"].ToString());
            conf.rewardCoin = int.Parse(subItem["rewardCoin"].ToString());
            conf.rewardExp = int.Parse(subItem["rewardExp"].ToString());
            conf.rewardHonor = int.Parse(subItem["rewardHonor"].ToString());
            conf.rewardItemId = int.Parse(subItem["rewardItemId"].ToString());
            conf.rewardItemCnt = int.Parse(subItem["rewardItemCnt"].ToString());
            bEndlessScoreConfigs.Add(conf);
        }

        // 宝石大冲击排行榜配置
        bGemScoreConfigs.Clear();
        returnVal = luaFunc.Call("BGemScoreConfig");
        rets = (LuaTable)returnVal[0];
        for (int i = 1; i <= rets.Count; i++) {
            BillboardItem conf = new BillboardItem();
            conf.id = i;
            LuaTable subItem = (LuaTable)rets[i];
            conf.startRank = int.Parse(subItem["startRank"].ToString());
            conf.endRank = int.Parse(subItem["endRank"].ToString());
            conf.rewardDiamond = int.Parse(subItem["rewardDiamond"].ToString());
            conf.rewardCoin = int.Parse(subItem["rewardCoin"].ToString());
            conf.rewardExp = int.Parse(subItem["rewardExp"].ToString());
            conf.rewardHonor = int.Parse(subItem["rewardHonor"].ToString());
            conf.rewardItemId = int.Parse(subItem["rewardItemId"].ToString());
            conf.rewardItemCnt = int.Parse(subItem["rewardItemCnt"].ToString());
            bGemScoreConfigs.Add(conf);
        }

        // 神秘商人排行榜配置
        bSecretScoreConfigs.Clear();
        returnVal = luaFunc.Call("BSecretScoreConfig");
        rets = (LuaTable)returnVal[0];
        for (int i = 1; i <= rets.Count; i++) {
            BillboardItem conf = new BillboardItem();
            conf.id = i;
            LuaTable subItem = (LuaTable)rets[i];
            conf.startRank = int.Parse(subItem["startRank"].ToString());
            conf.endRank = int.Parse(subItem["endRank"].ToString());
            conf.rewardDiamond = int.Parse(subItem["rewardDiamond"].ToString());
            conf.rewardCoin = int.Parse(subItem["rewardCoin"].ToString());
            conf.rewardExp = int.Parse(subItem["rewardExp"].ToString());
            conf.rewardHonor = int.Parse(subItem["rewardHonor"].ToString());
            conf.rewardItemId = int.Parse(subItem["rewardItemId"].ToString());
            conf.rewardItemCnt = int.Parse(subItem["rewardItemCnt"].ToString());
            bSecretScoreConfigs.Add(conf);
        }

        // 每日任务配置
        dailyTaskConfigs.Clear();
        // The runtime list is rebuilt with the configs. Each row gets a PTaskItem with list type
        // 1, value 0 and status 0, whose taskID matches the config row, so saved progress can be
        // laid over it.
        TaskModuleData.dailyList.Clear();
        returnVal = luaFunc.Call("DailyTaskConfig");
        rets = (LuaTable)returnVal[0];
        for (int i = 1; i <= rets.Count; i++) {
            TaskStruct conf = new TaskStruct();
            conf.taskID = i;
            LuaTable subItem = (LuaTable)rets[i];
            conf.type = (TaskMainEnum)int.Parse(subItem["type"].ToString());
            conf.name = subItem[diffNameLan].ToString();
            conf.desc = subItem[diffDescLan].ToString();
            conf.taskType = (TaskEnum)int.Parse(subItem["taskType"].ToString());
            conf.taskValue = int.Parse(subItem["taskValue"].ToString());
            conf.rewardDiamond = int.Parse(subItem["rewardDiamond"].ToString());
            conf.rewardCoin = int.Parse(subItem["rewardCoin"].ToString());
            conf.rewardExp = int.Parse(subItem["rewardExp"].ToString());
            conf.rewardHonor = int.Parse(subItem["rewardHonor"].ToString());
            conf.rewardItemID = int.Parse(subItem["rewardItemId"].ToString());
            conf.rewardItemCnt = int.Parse(subItem["rewardItemCnt"].ToString());
            conf.action = int.Parse(subItem["action"].ToString());
            dailyTaskConfigs.Add(conf);

            PTaskItem task = new PTaskItem();
            task.taskID = conf.taskID;
            task.type = 1;
            task.taskValue = 0;
            task.status = 0;
            TaskModuleData.dailyList.Add(task);
        }
        // Saved progress has '!' between records and '@' between fields, as
        // type@taskID@taskValue@status written by SaveTaskProcess. The stored type is ignored and
        // 1 is passed instead. For example, "1@3@5@0!1@7@2@1" passes (3, 5, 0) and then (7, 2, 1)
        // to UpdateTaskList.
        string proStr = PlayerPrefs.GetString(GameDefine.REG_DAILY_TASK_PROCESS);
        // PlayerPrefs.GetString returns an empty string for a key that was never set, so nothing
        // is restored on a first run.
        if(proStr != string.Empty) {
            string[] proArr = proStr.Split('!');
            foreach(string item in proArr) {
                string[] subArr = item.Split('@');
                TaskModuleData.UpdateTaskList(1, int.Parse(subArr[1]), int.Parse(subArr[2]), int.Parse(subArr[3]));
            }
        }

        // 成就任务配置
        achivTaskConfigs.Clear();
        TaskModuleData.achivList.Clear();
        returnVal = luaFunc.Call("AchivTaskConfig");
        rets = (LuaTable)returnVal[0];
        for (int i = 1; i <= rets.Count; i++) {
            TaskStruct conf = new TaskStruct();
            conf.taskID = i;
            LuaTable subItem = (LuaTable)rets[i];
            conf.type = (TaskMainEnum)int.Parse(subItem["type"].ToString());
            conf.name = subItem[diffNameLan].ToString();
            conf.desc = subItem[diffDescLan].ToString();
            conf.taskType = (TaskEnum)int.Parse(subItem["taskType"].ToString());
            conf.taskValue = int.Parse(subItem["taskValue"].ToString());
            conf.rewardDiamond = int.Parse(subItem["rewardDiamond"].ToString());
            conf.rewardCoin = int.Parse(subItem["rewardCoin"].ToString());
            conf.rewardExp = int.Parse(subItem["rewardExp"].ToString());
            conf.rewardHonor = int.Parse(subItem["rewardHonor"].ToString());
            conf.rewardItemID = int.Parse(subItem["rewardItemId"].ToString());
            conf.rewardItemCnt = int.Parse(subItem["rewardItemCnt"].ToString());
            conf.action = int.Parse(subItem["action"].ToString());
            achivTaskConfigs.Add(conf);

            PTaskItem task = new PTaskItem();
            task.taskID = conf.taskID;
            // Achievement entries use list type 2, and the saved achievement progress below is
            // passed to UpdateTaskList with that type.
            task.type = 2;
            task.taskValue = 0;
            task.status = 0;
            TaskModuleData.achivList.Add(task);
        }
        proStr = PlayerPrefs.GetString(GameDefine.REG_ACHIV_TASK_PROCESS);
        if (proStr != string.Empty) {
            string[] proArr = proStr.Split('!');
            foreach (string item in proArr) {
                string[] subArr = item.Split('@');
                TaskModuleData.UpdateTaskList(2, int.Parse(subArr[1]), int.Parse(subArr[2]), int.Parse(subArr[3]));
            }
        }

        // OT配置
        OTManager.instance.ClearOT();
        // OT rows map a key to text in the current language. For a language other than ZH_CN and
        // EN_US, the key is added with empty content.
        returnVal = luaFunc.Call("OTConfig");
        rets = (LuaTable)returnVal[0];
        for (int i = 1; i <= rets.Count; i++) {
            LuaTable subItem = (LuaTable)rets[i];
            string key = subItem["key"].ToString();
            string content = string.Empty;
            if (LANGUAGE == Language.ZH_CN) {
                content = subItem["zh_cn"].ToString();
            } else if (LANGUAGE == Language.EN_US) {
                content = subItem["en_us"].ToString();
            }
            OTManager.instance.AddOT(key, content);
        }

        // 加载提示配置
        OTManager.instance.ClearLoadTips();
        // Load tips have no key and are added in row order, with the same language choice as OT.
        returnVal = luaFunc.Call("LoadTipsConfig");
        rets = (LuaTable)returnVal[0];
        for (int i = 1; i <= rets.Count; i++) {
            LuaTable subItem = (LuaTable)rets[i];
            string content = string.Empty;
            if (LANGUAGE == Language.ZH_CN) {
                content = subItem["zh_cn"].ToString();
            } else if (LANGUAGE == Language.EN_US) {
                content = subItem["en_us"].ToString();
            }
            OTManager.instance.AddLoadTips(content);
        }

        // 道具添加配置
        itemAddConfigs.Clear();
        // Read with id set to the row number; every column must hold an integer.
        returnVal = luaFunc.Call("ItemAddConfig");
        rets = (LuaTable)returnVal[0];
        for (int i = 1; i <= rets.Count; i++) {
            ItemAddStruct conf = new ItemAddStruct();
            conf.id = i;
            LuaTable subItem = (LuaTable)rets[i];
            conf.addItemID = int.Parse(subItem["itemId"].ToString());
            conf.taskID = int.Parse(subItem["taskId"].ToString());
            conf.dis_1 = int.Parse(subItem["dis_1"].ToString());
            conf.dis_2 = int.Parse(subItem["dis_2"].ToString());
            conf.dis_3 = int.Parse(subItem["dis_3"].ToString());
            conf.dis_4 = int.Parse(subItem["dis_4"].ToString());
            conf.dis_5 = int.Parse(subItem["dis_5"].ToString());
            itemAddConfigs.Add(conf);
        }

        // 金币购买配置
        coinChargeConfigs.Clear();
        // These rows get no id. GetShopItemByIndex reads them by 0-based list position, so the
        // first row is index 0, unlike the 1-based lookups.
        returnVal = luaFunc.Call("CoinBuyConfig");
        rets = (LuaTable)returnVal[0];
        for (int i = 1; i <= rets.Count; i++) {
            ShopItem conf = new ShopItem();
            LuaTable subItem = (LuaTable)rets[i];
            conf.chargeNum = int.Parse(subItem["coinNum"].ToString());
            conf.costNum = int.Parse(subItem["needDiamond"].ToString());
            coinChargeConfigs.Add(conf);
        }

        // 掉落模式配置
        dropPatternConfigs.Clear();
        // Each row's "items" field is an array of {id, cnt, rate} tables, kept in order in
        // dropRateList.
        returnVal = luaFunc.Call("DropRateConfig");
        rets = (LuaTable)returnVal[0];
        for (int i = 1; i <= rets.Count; i++) {
            DropPattern conf = new DropPattern();
            conf.smallID = i;
            LuaTable subItem = (LuaTable)rets[i];
            LuaTable dropRates = (LuaTable)subItem["items"];
            for (int j = 1; j <= dropRates.Count; j++) {
                LuaTable dropRate = (LuaTable)dropRates[j];
                DropItemRate subConf = new DropItemRate();
                subConf.id = int.Parse(dropRate["id"].ToString());
                subConf.cnt = int.Parse(dropRate["cnt"].ToString());
                subConf.rate = int.Parse(dropRate["rate"].ToString());
                conf.dropRateList.Add(subConf);
            }
            dropPatternConfigs.Add(conf);
        }

        // 通用数值
        GameData.diamond = PlayerPrefs.GetInt(GameDefine.REG_DIAMOND);
        // When no value is saved, coin starts at 10000 and exp at 2000, while diamond and honor
        // take GetInt's default of 0.
        GameData.coin = PlayerPrefs.GetInt(GameDefine.REG_COIN, 10000);
        GameData.exp = PlayerPrefs.GetInt(GameDefine.REG_EXP, 2000);
        GameData.honor = PlayerPrefs.GetInt(GameDefine.REG_HONOR);
        // 当前背包
        string bagStr = PlayerPrefs.GetString(GameDefine.REG_BAG);
        if(bagStr != string.Empty) {
            // Bag records are index@itemId@cnt separated by '!'. A record with an empty first
            // field is skipped, so "1@5@2!!2@6@1" gives two items. With nothing saved,
            // GameData.bagDB keeps its value.
            string[] _items = bagStr.Split('!');
            List<PBagItem> items = new List<PBagItem>();
            for(int i = 0; i < _items.Length; i++) {
                string[] subItems = _items[i].Split('@');
                if(subItems[0] == string.Empty) {
                    continue;
                }
                PBagItem item = new PBagItem();
                item.index = int.Parse(subItems[0]);
                item.itemId = int.Parse(subItems[1]);
                item.cnt = int.Parse(subItems[2]);
                items.Add(item);
            }
            GameData.bagDB = items;
        }
        // 当前装备技能列表
        bagStr = PlayerPrefs.GetString(GameDefine.REG_PROP_SKILLS);
        // Equipped skills are integers separated by '!'. With nothing saved, the first-play flag
        // is set and the default list is written back, so the next launch takes the saved branch.
        List<int> skills = new List<int>();
        if(bagStr != string.Empty) {
            string[] _items = bagStr.Split('!');
            for(int i = 0; i < _items.Length; i++) {
                skills.Add(int.Parse(_items[i]));
            }
            GameData.propSkills = skills;
        }
        else {
            GameData.isFirstTimePlayTask = true;
            skills = new List<int> { 1, 12, 23, 34, 45 };
            GameData.propSkills = skills;
            SavePropSkill();
        }

        // 赛车
        GameData.nowCarType = PlayerPrefs.GetInt(GameDefine.REG_NOW_CAR, 1);
        List<PCarItem> cars = new List<PCarItem>();
        // Each car record is carType@carId, optionally followed by @skills and @bagSkills, with
        // '#' between skill ids. Records are separated by '!'.
        bagStr = PlayerPrefs.GetString(GameDefine.REG_CARS);
        if(bagStr != string.Empty) {
            string[] _items = bagStr.Split('!');
            foreach(string str in _items) {
                string[] subItems = str.Split('@');
                PCarItem subItem = new PCarItem();
                subItem.carType = int.Parse(subItems[0]);
                subItem.carId = int.Parse(subItems[1]);
                List<int> skillList = new List<int>();
                // A third field holds the slot skills. For example, "1@1@-1#-1#-1" gives skills
                // [-1, -1, -1] and an empty bag list. Reading stops at the first empty entry.
                if(subItems.Length >= 3) {
                    string[] _skills = subItems[2].Split('#');
                    foreach(string skillStr in _skills) {
                        if(skillStr == string.Empty) {
                            break;
                        }
                        skillList.Add(int.Parse(skillStr));
                    }
                }
                subItem.skills = skillList;
                List<int> bagSkillList = new List<int>();
                // Bag skills are read only when the record has exactly four fields.
                if(subItems.Length == 4) {
                    string[] _bagSkills = subItems[3].Split('#');
                    foreach (string bagSkillStr in _bagSkills) {
                        if (bagSkillStr == string.Empty) {
                            break;
                        }
                        bagSkillList.Add(int.Parse(bagSkillStr));
                    }
                }
                subItem.bagSkills = bagSkillList;
                cars.Add(subItem);
            }
            GameData.cars = cars;
        }
        else { // 默认的话，给一台赛车[2015-10-4]
            // The default car gets three slot values of -1 and no bag skills. It is appended to
            // GameData.cars as it stands and saved at once, so the stored string is no longer
            // empty on the next load.
            PCarItem carItem = new PCarItem();
            carItem.carType = 1;
            carItem.carId = 1;
            carItem.skills = new List<int> { -1,-1,-1 };
            carItem.bagSkills = new List<int>();
            GameData.cars.Add(carItem);
            SaveCars();
        }

        // 副本记录
        bagStr = PlayerPrefs.GetString(GameDefine.REG_MISSION_RECORD);
        // Mission records are id@value pairs separated by '!'. Unlike the bag,
        // GameData.copyRecords is always replaced, with an empty list when nothing is saved.
        List<PRecordItem> records = new List<PRecordItem>();
        if (bagStr != string.Empty) {
            string[] _items = bagStr.Split('!');
            for (int i = 0; i < _items.Length; i++) {
                PRecordItem record = new PRecordItem();
                String[] subItems = _items[i].Split('@');
                record.id = int.Parse(subItems[0]);
                record.value = int.Parse(subItems[1]);
                records.Add(record);
            }
        }
        GameData.copyRecords = records;

        // 副本挑战数
        bagStr = PlayerPrefs.GetString(GameDefine.REG_PLAY_CNT);
        // Play counts use the same id@value format and are always assigned, even when empty.
        List<PRecordItem> cnts = new List<PRecordItem>();
        if (bagStr != string.Empty) {
            string[] _items = bagStr.Split('!');
            for (int i = 0; i < _items.Length; i++) {
                PRecordItem cnt = new PRecordItem();
                String[] subItems = _items[i].Split('@');
                cnt.id = int.Parse(subItems[0]);
                cnt.value = int.Parse(subItems[1]);
                cnts.Add(cnt);
            }
        }
        GameData.copyPlayCnts = cnts;

        // 新手引导
        GameData.guideStep = PlayerPrefs.GetInt(GameDefine.REG_GUIDE_STEP, 1);
        GameModel.getInstance().guide.NowTask = 0;
        GameModel.getInstance().guide.Task = GameData.guideStep;

        // 登录日期
        if(PlayerPrefs.HasKey(GameDefine.REG_LOGIN_DAY)) {
            // A saved day is loaded before GameData.CheckDayChange runs, so that call sees the
            // stored day rather than an unset one.
            GameData.loginDay = PlayerPrefs.GetInt(GameDefine.REG_LOGIN_DAY);
            GameData.CheckDayChange();
        }
        else {
            // DayOfYear restarts each year, so this value alone cannot tell two days a year apart.
            // The first day is today, so the first day check does not reset today's progress.
            GameData.loginDay = System.DateTime.Now.DayOfYear;
            PlayerPrefs.SetInt(GameDefine.REG_LOGIN_DAY, GameData.loginDay);
        }

        // Reached only when every table and saved value above was read without an exception.
        isConfReadOK = true;
    }

    /// <summary>
    /// Only tasks with a nonzero taskValue are written, since the loader's fresh list already holds
    /// 0 for the rest. f marks the first written record so '!' goes only between records. For
    /// example, tasks 1 to 4 with values 0, 5, 0, 2 and status 0 give "1@2@5@0!1@4@2@0".
    /// </summary>
    public void SaveTaskProcess() {
        List<PTaskItem> dailyList = TaskModuleData.dailyList;
        List<PTaskItem> achivList = TaskModuleData.achivList;
        PTaskItem item;
        string str = string.Empty;
        bool f = true;
        for (int i = 0; i < dailyList.Count; i++) {
            item = dailyList[i];
            if (item.taskValue != 0) {
                if (!f) {
                    str += "!";
                } else {
                    f = false;
                }
                str += item.type + "@" + item.taskID + "@" + item.taskValue + "@" + item.status;
            }
        }
        PlayerPrefs.SetString(GameDefine.REG_DAILY_TASK_PROCESS, str);

        str = string.Empty;
        f = true;
        // Same format for achievements; the first field holds item.type, which the loader skips.
        for (int i = 0; i < achivList.Count; i++) {
            item = achivList[i];
            if (item.taskValue != 0) {
                if (!f) {
                    str += "!";
                } else {
                    f = false;
                }
                str += item.type + "@" + item.taskID + "@" + item.taskValue + "@" + item.status;
            }
        }
        PlayerPrefs.SetString(GameDefine.REG_ACHIV_TASK_PROCESS, str);
    }

    /// <summary>
    /// For example, car 1@1 with skills [-1, -1, -1] and no bag skills gives "1@1@-1#-1#-1". An
    /// empty list leaves out its whole '@' segment, and '!' is written only between cars.
    /// </summary>
    public void SaveCars() {
        List<PCarItem> cars = GameData.cars;
        string str = string.Empty;
        string subStr = string.Empty;
        for (int i = 0; i < cars.Count; i++) {
            PCarItem item = cars[i];
            str = str + item.carType + "@"+ item.carId;
            subStr = "@";
            for (int j = 0; j < item.skills.Count; j++) {
                subStr += item.skills[j];
                if(j != item.skills.Count -1) {
                    subStr += "#";
                }
            }
            if(item.skills.Count != 0) {
                str += subStr;
            }
            subStr = "@";
            for(int j = 0; j < item.bagSkills.Count; j++) {
                subStr += item.bagSkills[j];
                if(j != item.bagSkills.Count -1) {
                    subStr += "#";
                }
            }
            if(item.bagSkills.Count != 0) {
                str += subStr;
            }
            if(i != cars.Count -1) {
                str += "!";
            }
        }
        PlayerPrefs.SetString(GameDefine.REG_CARS, str);
    }

    /// <summary>
    /// Writes index@itemId@cnt per bag entry with '!' between entries; an empty bag writes an empty
    /// string.
    /// </summary>
    public void SavePBItem() {
        List<PBagItem> list = GameData.bagDB;
        string str = string.Empty;
        for(int i = 0; i < list.Count; i++) {
            str += list[i].index + "@" + list[i].itemId + "@" + list[i].cnt;
            if(i != list.Count -1) {
                str += "!";
            }
        }
        PlayerPrefs.SetString(GameDefine.REG_BAG, str);
    }

    /// <summary>
    /// Writes the ids with '!' between them; for example, [1, 12] becomes "1!12".
    /// </summary>
    public void SavePropSkill() {
        string str = string.Empty;
        List<int> skills = GameData.propSkills;
        for(int i = 0; i < skills.Count; i++) {
            str += skills[i];
            if(i != skills.Count -1) {
                str += "!";
            }
        }
        PlayerPrefs.SetString(GameDefine.REG_PROP_SKILLS, str);
    }

    /// <summary>
    /// Writes id@value per record with '!' between records, the format the loader splits.
    /// </summary>
    public void SaveMissionRecord() {
        string str = string.Empty;
        List<PRecordItem> usrs = GameData.copyRecords;
        for (int i = 0; i < usrs.Count; i++) {
            str += usrs[i].id + "@" + usrs[i].value;
            if (i != usrs.Count - 1) {
                str += "!";
            }
        }
        PlayerPrefs.SetString(GameDefine.REG_MISSION_RECORD, str);
    }

    /// <summary>
    /// Same id@value format as mission records, read back into GameData.copyPlayCnts at load.
    /// </summary>
    public void SavePlayCnt() {
        string str = string.Empty;
        for (int i = 0; i < GameData.copyPlayCnts.Count; i++) {
            PRecordItem ust = GameData.copyPlayCnts[i];
            str += ust.id + "@" + ust.value;
            if (i != GameData.copyPlayCnts.Count - 1) {
                str += "!";
            }
        }
        PlayerPrefs.SetString(GameDefine.REG_PLAY_CNT, str);
    }

    /// <summary>
    /// itemId is a 0-based position in coinChargeConfigs, and a value outside the list throws.
    /// DIAMOND and NONE fall through to null.
    /// </summary>
    public ShopItem GetShopItemByIndex(ChargeTypeEnum type, int itemId) {
        switch(type) {
            case ChargeTypeEnum.COIN:
                return coinChargeConfigs[itemId];
            case ChargeTypeEnum.DIAMOND:
                break;
        }
        return null;
    }

	/// <summary>
	/// Collects, in table order, the ids of every task whose levelId is 9, 10 or 11, whatever its
	/// map.
	/// </summary>
	public List<int> GetSpecialTaskId() {
		List<int> list = new List<int>();
		for(int i = 0; i < taskConfigs.Count; i++){
			if (taskConfigs[i].levelId >= 9 && taskConfigs[i].levelId <= 11) {
				list.Add (taskConfigs[i].id);
			}
		}
		return list;
	}

    // 获取任务的显示描述
    public static string GetTaskInf(TaskTypeEnum type, int value) {
        // type0 剩余HP小于量
        // type1 时限外时间小于量
        // type2 攻击次数小于量
        // type3 消灭赛欧车辆小于量
        // type4 金币收集小于量
        //      value: value配置值*100
        // type5 宝石收集小于量
        //      value: value配置值
        // type6 xxxx连击以上的次数不超过量
        // type7 最大连击数小于量
        // type8 得分
        //      value: value配置值*1000	
        string str = string.Empty;
        // Looks up OT text by key, passing value as the argument. TaskType0 passes no value, and
        // TaskType1 uses integer division by 1000, so 65500 shows as "65". An unlisted type
        // returns an empty string.
        switch (type) {
            case TaskTypeEnum.TaskType0:
                str += OTManager.Get("condition_hp");
                break;
            case TaskTypeEnum.TaskType1:
                str += OTManager.Get("condition_time", ((value / 1000)).ToString());
                break;
            case TaskTypeEnum.TaskType2:
                str += OTManager.Get("condition_attack", value.ToString());
                break;
            case TaskTypeEnum.TaskType3:
                str += OTManager.Get("condition_destroy", value.ToString());
                break;
            case TaskTypeEnum.TaskType4:
                str += OTManager.Get("condition_coin", value.ToString());
                break;
            case TaskTypeEnum.TaskType5:
                str += OTManager.Get("condition_gem", value.ToString());
                break;
            case TaskTypeEnum.TaskType6:
                str += OTManager.Get("condition_all_combo", value.ToString());
                break;
            case TaskTypeEnum.TaskType7:
                str += OTManager.Get("condition_max_combo", value.ToString());
                break;
            case TaskTypeEnum.TaskType8:
                str += OTManager.Get("condition_score", value.ToString());
                break;
        }
        return str;
    }

    // 获取技能配置
    public SkillItem GetSkillConfig(SkillItemTypeEnum skillType, int lv) {
        // Linear search returning the first row with both the type and the level; null when there
        // is none.
        for (int i = 0; i < skillConfigs.Count; i++) {
            if (skillConfigs[i].type == skillType && skillConfigs[i].lv == lv) {
                return skillConfigs[i];
            }
        }
        return null;
    }

    // 获取关卡名称
    public string GetMapName(int mapID) {
        // Only ids 1 and 2 have their own keys; every other id, including 0 and negative ones,
        // gets the third name.
        string str = string.Empty;
        if (mapID == 1) {
            str += OTManager.Get("kindom_of_rose");
        } else if (mapID == 2) {
            str += OTManager.Get("kindom_of_buck");
        } else {
            str += OTManager.Get("kindom_of_yuri");
        }
        return str;
    }

    // 根据赛车ID获取赛车配置
    public CarStruct GetCarByID(int carID) {
        // Linear search by id that returns null when no car matches.
        for (int i = 0; i < carConfigs.Count; i++) {
            if (carConfigs[i].id == carID) {
                return carConfigs[i];
            }
        }
        return null;
    }
    // 根据二位码ID获取赛车配置
    public CarQrcode GetCarQrByID(int qrID) {
        // Ids start at 1, so qrID 0 never matches in the loop and falls through to the first row.
        // That fallback throws if the table is empty.
        for(int i = 0; i < carQrcodeConfigs.Count; i++) {
            if(carQrcodeConfigs[i].id == qrID) {
                return carQrcodeConfigs[i];
            }
        }
        if(qrID == 0) {
            return carQrcodeConfigs[0];
        }
        return null;
    }
    // 根据物品ID获取物品配置
    public ItemStruct GetItemByID(int itemID) {
        // Ids outside 1 to Count return null. Inside that range the id maps straight to index id -
        // 1 of the instance's list.
        if(itemID < 1 || itemID > itemConfigs.Count) {
            return null;
        }
        return ConfigData.instance.itemConfigs[itemID -1];
    }
    // 根据技能ID获取物品配置
    public SkillItem GetSkillByID(int skillID) {
        if(skillID < 1 || skillID > skillConfigs.Count) {
            return null;
        }
        return ConfigData.instance.skillConfigs[skillID - 1];
    }

    // 获取技能背景资源名
    public string GetSkillBgName(int type) {
        string str = string.Empty;
        // Types 0 and 1 share one resource name and type 2 has another; any other type returns an
        // empty string.
        switch(type) {
            case 0:
				str += "button_skill_x";
                break;
            case 1:
                str += "button_skill_x";
                break;
            case 2:
                str = "image_skill_bg";
                break;
        }
        return str;
    }

    // 获取技能Icon资源名
    public string GetSkillIconName(int skillID, bool isBig = true) {
        // The icon name is "skill_" followed by the number of the skill's type. A skillID outside
        // the table makes GetSkillByID return null, and this line then throws.
        int iconIndex = (int)ConfigData.instance.GetSkillByID(skillID).type;
        return "skill_" + iconIndex;
    }

    // 根据得分数，获取PK配置
    public ConfigData.PKItem GetPKConfig(float score) {
        // Scans from the last row down and returns the first row whose needScore is at most score.
        // For example, with needScores [0, 100, 300], a score of 150 returns the second row; a
        // score below every row returns null.
        for (int i = pkConfigs.Count - 1; i >= 0; i--) {
            if (score >= pkConfigs[i].needScore) {
                return pkConfigs[i];
            }
        }
        return null;
    }
    // 根据pk头衔Id，获取PK配置
    public ConfigData.PKItem GetPkItemByID(int pkID) {
        // Ids outside 1 to Count return null; otherwise the row at pkID - 1 is returned.
        if(pkID < 1 || pkID > pkConfigs.Count) {
            return null;
        }
        return ConfigData.instance.pkConfigs[pkID - 1];
    }
    // 根据掉落表id，获取掉落配置
    public ConfigData.DropItem GetDropItemByID(int dropID) {
        // Ids outside 1 to Count return null; otherwise the row at dropID - 1 is returned.
        if (dropID < 1 || dropID > dropConfigs.Count) {
            return null;
        }
        return ConfigData.instance.dropConfigs[dropID - 1];
    }
    // 根据得分类型，获取得分配置
    public ConfigData.ScoreItem GetScoreItemByID(ScoreTypeEnum typeID) {
        // The enum number is the 1-based row, so NONE (0) and any value beyond the table return
        // null.
        int type = (int)typeID;
        if (type < 1 || type > scoreConfigs.Count) {
            return null;
        }
        return ConfigData.instance.scoreConfigs[type - 1];
    }

    // 根据ID获取每日任务的配置
    public TaskStruct GetDailyTask(int taskID) {
        // Daily task ids are row numbers, so taskID - 1 is the list index; ids outside the range
        // return null.
        if(taskID < 1 || taskID > dailyTaskConfigs.Count) {
            return null;
        }
        return ConfigData.instance.dailyTaskConfigs[taskID - 1];
    }
    // 根据ID获取成就任务的配置
    public TaskStruct GetAchivTask(int taskID) {
        // Same 1-based mapping as daily tasks, over the achievement list.
        if (taskID < 1 || taskID > achivTaskConfigs.Count) {
            return null;
        }
        return ConfigData.instance.achivTaskConfigs[taskID - 1];
    }

    // 获取小宝箱掉落物品
    public int GetRandomDropItem(int smallID) {
        // Takes the first pattern whose smallID matches and returns 0 when none does. Otherwise
        // each entry's id and rate become a weighted model, and the key chosen by
        // MyRandom.GetRandomKeyByRate is returned.
        ConfigData.DropPattern item = null;
        for (int i = 0; i < dropPatternConfigs.Count; i++) {
            if (dropPatternConfigs[i].smallID == smallID) {
                item = dropPatternConfigs[i];
                break;
            }
        }
        if (item == null) {
            return 0;
        }
        List<MyRandom.RateModel> list = new List<MyRandom.RateModel>();
        for (int i = 0; i < item.dropRateList.Count; i++) {
            MyRandom.RateModel model = new MyRandom.RateModel();
            model.key = item.dropRateList[i].id;
            model.rate = item.dropRateList[i].rate;
            list.Add(model);
        }
        return MyRandom.GetRandomKeyByRate(list);
    }
}
