/*
 * Holds the client's player and session state as static members shared by the whole game: login
 * flags, currencies, bag items, cars and skills, friends, activities, rank rewards and task lists.
 * Some setters write each new value through to PlayerPrefs, and the per-level records and play
 * counts are saved through ConfigData after every change. Level lookups turn a zero-based task
 * index into the one-based id stored in each record. During a level, StartTaskSystem builds the
 * goals from config and UpdateMissionTaskValue advances them. CheckDayChange resets daily and
 * weekly state when the stored day of year differs from today.
 */
using UnityEngine;
using System.Collections.Generic;
using Protocol;
using BriroFen;
using System;
using static Protocol.RelationProtocol;

public class GameData
{
    private static bool _isLoginOK = false;
    public static bool isLoginOK
    {
        get { return _isLoginOK; }
        set { _isLoginOK = value; }
    }

    private static bool _isFirstTimeLogin = false;
    public static bool isFirstTimeLogin
    {
        get { return _isFirstTimeLogin; }
        set { _isFirstTimeLogin = value; }
    }

    /// <summary>
    /// Starts at the login scene name; DoNetTipMsg changes it to the UI scene name after it reloads
    /// that scene.
    /// </summary>
    private static string _sceneName = GameDefine.SceneNameLogin;
    public static string sceneName
    {
        get { return _sceneName; }
        set { _sceneName = value; }
    }

    public static int GameTaskId = 0;
    private static int _gameMode = GameDefine.GameModeUnuse;
    public static int gameMode
    {
        get { return _gameMode; }
        set { _gameMode = value; }
    }

    private static bool _isFriendIconBlink = true;
    public static bool isFriendIconBlink
    {
        get { return _isFriendIconBlink; }
        set { _isFriendIconBlink = value; }
    }
    public static float SpeedMax = 0;

#region 帐号--物品相关

    private static string _account = string.Empty;   

    private static string _deviceName = string.Empty;  

    private static string _name = string.Empty;  

    private static string _nickname = string.Empty;   

    private static int _diamond = 0;    

    private static int _coin = 0;     

    private static int _exp = 0;     

    private static int _honor = 0;     

    private static int _star = 0;

    /// <summary>
    /// Starts at 1, not 0; the guideStep setter persists it under REG_GUIDE_STEP.
    /// </summary>
    private static int _guideStep = 1;

    private static int _isJDBuy = 0;    //是否购买极道魔盒

    private static int _isPKRobot = 0;  // 当前对手是否是机器人
    private static int _pkScore = 0;    // 玩家PK分    

    public static int pkEnemyCarType = 0;
    public static bool pkEnemyReady = false;

    /// <summary>
    /// Holds a day-of-year value that CheckDayChange compares with today and writes to PlayerPrefs
    /// under REG_LOGIN_DAY.
    /// </summary>
    public static int loginDay = 0;
#endregion

#region 账号与登陆相关 -- MainMenu
    public static string localAccount
    {
        // Read from PlayerPrefs on every access rather than cached; an empty string means no saved
        // account, which CheckAutoLogin tests for.
        get { return PlayerPrefs.GetString("localAccount", string.Empty); }
        set { PlayerPrefs.SetString("localAccount", value); }
    }

    public static string localPwd
    {
        get { return PlayerPrefs.GetString("localPwd", string.Empty); }
        set { PlayerPrefs.SetString("localPwd", value); }
    }

    public static int localAccType
    {
        // Defaults to 1 when nothing has been stored yet.
        get { return PlayerPrefs.GetInt("localAccType", 1); }
        set { PlayerPrefs.SetInt("localAccType", value); }
    }

    /// <summary>
    /// Sends a login request built from the three saved values, but only when a saved account
    /// exists; otherwise nothing is sent.
    /// </summary>
    public static void CheckAutoLogin()
    {
        // 如果本地帐号不为空， 自动登录
        if (localAccount != string.Empty)
        {
            Message.CG_ASK_LOGIN(localAccount, localPwd, localAccType);
        }
    }

    /// <summary>
    /// Shows a network notice in a single OK message box. If isQuit is true, pressing OK reloads
    /// the UI scene and then retries auto-login; otherwise it retries auto-login in the current
    /// scene and closes the box.
    /// </summary>
    public static void DoNetTipMsg(string note, bool isQuit = false)
    {
        // The first operand checks that gameAttribute exists before its gameState is read; a level
        // in play gets the match-pause window behind the box.
        if(GameAttribute.gameAttribute && GameAttribute.gameAttribute.gameState == GameState.GAMESTATE_GAME_PLAY)
        {
            BriroFen.UIManager.GetInstance().ShowWindow(WindowID.WindowID_MatchPause);
        }
        // Any open message box and the waiting indicator are cleared first, so only this notice is
        // left on screen.
        BriroFen.UIManager.GetInstance().CloseMessageBox();
        WaitingManager.instance.StopWait();
        BriroFen.UIManager.GetInstance().ShowMessageBox(note, OTManager.Get("ok"), (a) =>
       {
           if (isQuit)
           {
              
               // Everything in the callback runs after the scene has loaded: sceneName is updated,
               // old windows are cleared, both signal displays are hidden, and only then are the
               // main menu and auto-login started.
               BriroFen.GameMonoHelper.GetInstance().LoadGameScene(GameDefine.SceneNameUI, () =>
               {
                   sceneName = GameDefine.SceneNameUI;
                   BriroFen.UIManager.GetInstance().ClearAllWindow();
                   BriroFen.GameMonoHelper.GetInstance().ShowSignal(false);
                   BriroFen.GameMonoHelper.GetInstance().ShowUpSignal(false);

                   BriroFen.UIManager.GetInstance().ShowWindow(WindowID.WindowID_MainMenu);
                   CheckAutoLogin();
               });                      
           }
           else
           {
               // Retries login without changing scene, so the player stays where they were.
               CheckAutoLogin();   
               BriroFen.UIManager.GetInstance().CloseMessageBox();      

           }
       }, Vector3.zero, NGUIText.Alignment.Center);
      

    }
#endregion
#region 本地存储

    /// <summary>
    /// Stored as an int because PlayerPrefs has no bool type; 1 (on) is the default when no value
    /// is saved.
    /// </summary>
    public static int isBgMusicOn
    {
        get { return PlayerPrefs.GetInt("isBgMusicOn", 1); }
        set { PlayerPrefs.SetInt("isBgMusicOn", value); }
    }

    public static int isSoundOn
    {
        get { return PlayerPrefs.GetInt("isSoundOn", 1); }
        set { PlayerPrefs.SetInt("isSoundOn", value); }
    }

#endregion
#region 数据同步

    
    /// <summary>
    /// account, name, deviceName and qqNickname live only in memory; unlike diamond or coin, their
    /// setters write nothing to PlayerPrefs.
    /// </summary>
    public static string account
    {
        get { return _account; }
        set { _account = value; }
    }

    public static string name
    {
        get { return _name; }
        set { _name = value; }
    }

    public static string deviceName
    {
        get { return _deviceName; }
        set { _deviceName = value; }
    }

    /// <summary>
    /// 昵称(QQ登录昵称) 
    /// </summary>
    public static string qqNickname
    {
        get { return _nickname; }
        set { _nickname = value; }
    }

    /// <summary>
    /// Each assignment also writes the value to PlayerPrefs under REG_DIAMOND, while the getter
    /// reads only the in-memory copy.
    /// </summary>
    public static int diamond
    {
        get { return _diamond; }
        set
        {
            _diamond = value;
            PlayerPrefs.SetInt(GameDefine.REG_DIAMOND, _diamond);
        }
    }

    /// <summary>
    /// Same write-through pattern as diamond, under REG_COIN.
    /// </summary>
    public static int coin
    {
        get { return _coin; }
        set
        {
            _coin = value;
            PlayerPrefs.SetInt(GameDefine.REG_COIN, _coin);
        }
    }

    /// <summary>
    /// Same write-through pattern as diamond, under REG_EXP.
    /// </summary>
    public static int exp
    {
        get { return _exp; }
        set
        {
            _exp = value;
            PlayerPrefs.SetInt(GameDefine.REG_EXP, _exp);
        }
    }

    /// <summary>
    /// Same write-through pattern as diamond, under REG_HONOR.
    /// </summary>
    public static int honor
    {
        get { return _honor; }
        set
        {
            _honor = value;
            PlayerPrefs.SetInt(GameDefine.REG_HONOR, _honor);
        }
    }

    /// <summary>
    /// Kept only in memory, unlike the currency values above it.
    /// </summary>
    public static int star
    {
        get { return _star; }
        set
        {
            _star = value;
        }
    }

    public static int guideStep
    {
        get { return _guideStep; }
        set
        {
            _guideStep = value;
            PlayerPrefs.SetInt(GameDefine.REG_GUIDE_STEP, _guideStep);
        }
    }

    /// <summary>
    /// An int flag kept only in memory.
    /// </summary>
    public static int isJDBuy
    {
        get { return _isJDBuy; }
        set
        {
            _isJDBuy = value;
        }
    }


    public static int isPKRobot
    {
        get { return _isPKRobot; }
        set
        {
            _isPKRobot = value;
        }
    }
#endregion

#region 关卡地图记录
    /// <summary>
    /// Each entry's id is the task index plus 1, and its value is that level's record;
    /// GetMapLevelRecord returns 0 for a level that has no entry.
    /// </summary>
    private static List<PRecordItem> _copyRecords = new List<PRecordItem>();
    public static List<PRecordItem> copyRecords
    {
        get { return _copyRecords; }
        set { _copyRecords = value; }
    }

    /// <summary>
    /// Updates the entry whose id equals taskId + 1, or appends a new one, then saves all records
    /// through ConfigData. Example: taskId 4 looks for id 5 and either overwrites its value or adds
    /// {id 5, value}.
    /// </summary>
    public static void SetMapLevelRecord(int taskId, int value)
    {
        bool has = false;
        for (int i = 0; i < _copyRecords.Count; i++)
        {
            if (_copyRecords[i].id == taskId + 1)
            {
                has = true;
                _copyRecords[i].value = value;
                break;
            }
        }
        if (!has)
        {
            var record = new PRecordItem();
            record.id = taskId + 1;
            record.value = value;
            _copyRecords.Add(record);
        }
        ConfigData.instance.SaveMissionRecord();
    }

    /// <summary>
    /// Returns 0 both for a level with no entry and for a stored 0; CanPlayThisLevel and
    /// StartTaskSystem treat either case as a level not yet recorded.
    /// </summary>
    public static int GetMapLevelRecord(int taskId)
    {
        for (int i = 0; i < _copyRecords.Count; i++)
        {
            if (_copyRecords[i].id == taskId + 1)
            {
                return _copyRecords[i].value;
            }
        }
        return 0;
    }

    /// <summary>
    /// Entries are keyed by the task config's canPlayId, not by the task index, so tasks that share
    /// a canPlayId also share a play count.
    /// </summary>
    private static List<PRecordItem> _copyPlayCnts = new List<PRecordItem>();
    public static List<PRecordItem> copyPlayCnts
    {
        get { return _copyPlayCnts; }
        set { _copyPlayCnts = value; }
    }

    /// <summary>
    /// Remaining plays are the configured count for the task's canPlayId minus the plays used.
    /// Example: canPlayId 3 reads canPlayCntConfigs[2]; with cnt 5 and 2 plays used, the result is
    /// 3. The result goes below zero if more plays are recorded than the config allows.
    /// </summary>
    public static int GetLevelCanPlayCnt(int taskId)
    {
        int id = ConfigData.instance.taskConfigs[taskId].canPlayId - 1;
        int count = ConfigData.instance.canPlayCntConfigs[id].cnt;
        return count - GetLevelPlayCnt(taskId);
    }

    public static int GetLevelPlayCnt(int taskId)
    {
        // id is canPlayId minus 1 so it can index the config list; the comparison below adds the 1
        // back.
        int id = ConfigData.instance.taskConfigs[taskId].canPlayId - 1;
        for (int i = 0; i < _copyPlayCnts.Count; i++)
        {
            if (_copyPlayCnts[i].id == id + 1)
            {
                return _copyPlayCnts[i].value;
            }
        }
        return 0;
    }

    /// <summary>
    /// Updates or appends the count for the task's canPlayId, then saves every count through
    /// ConfigData.
    /// </summary>
    public static void SetLevelPlayCnt(int taskId, int value)
    {
        int id = ConfigData.instance.taskConfigs[taskId].canPlayId - 1;
        bool has = false;
        for (int i = 0; i < _copyPlayCnts.Count; i++)
        {
            if (_copyPlayCnts[i].id == id + 1)
            {
                _copyPlayCnts[i].value = value;
                has = true;
                break;
            }
        }
        if (!has)
        {
            var record = new PRecordItem();
            record.id = id + 1;
            record.value = value;
            _copyPlayCnts.Add(record);
        }
        ConfigData.instance.SavePlayCnt();
    }
#endregion

#region 背包数据

    /// <summary>
    /// AddBagItem keeps at most one entry per item id, each holding a count.
    /// </summary>
    private static List<PBagItem> _bagDB = new List<PBagItem>();
    public static List<PBagItem> bagDB
    {
        get { return _bagDB; }
        set { _bagDB = value; }
    }

    /// <summary>
    /// Adds cnt to the existing entry for itemId, or appends a new entry with that count.
    /// </summary>
    public static void AddBagItem(int itemId, int cnt)
    {
        bool has = false;
        for (int i = 0; i < bagDB.Count; i++)
        {
            if (bagDB[i].itemId == itemId)
            {
                bagDB[i].cnt += cnt;
                has = true;
                break;
            }
        }
        if (!has)
        {
            var temp = new PBagItem();
            temp.itemId = itemId;
            temp.cnt = cnt;
            bagDB.Add(temp);
        }
    }

    /// <summary>
    /// Subtracts cnt from the entry for itemId and removes the entry once its count falls to 0 or
    /// below. An itemId that is not in the bag is ignored.
    /// </summary>
    public static void DelBagItem(int itemId, int cnt)
    {
        // The loop runs backwards so that RemoveAt does not shift entries that have not been
        // visited yet.
        for (int i = bagDB.Count - 1; i >= 0; i--)
        {
            if (bagDB[i].itemId == itemId)
            {
                bagDB[i].cnt -= cnt;
                if (bagDB[i].cnt <= 0)
                {
                    bagDB.RemoveAt(i);
                }
                break;
            }
        }
    }

    private static List<int> _propSkills = new List<int>();
    public static List<int> propSkills
    {
        get { return _propSkills; }
        set { _propSkills = value; }
    }
    //设置道具技能
    public static void SetPropSkill(int skillType, int skillId)
    {
        // skillType is one-based, so 2 writes index 1; the list must already hold at least
        // skillType entries, or the indexer throws.
        propSkills[skillType - 1] = skillId;
    }

    private static int _nowCarType = 0;
    public static int nowCarType
    {
        get { return _nowCarType; }
        // Each assignment is also persisted under REG_NOW_CAR.
        set { _nowCarType = value; PlayerPrefs.SetInt(GameDefine.REG_NOW_CAR, value); }
    }

    /// <summary>
    /// SetNowCar keeps at most one entry per carType.
    /// </summary>
    private static List<PCarItem> _cars = new List<PCarItem>();
    public static List<PCarItem> cars
    {
        get { return _cars; }
        set { _cars = value; }
    }


    public static int pkScore
    {
        get { return _pkScore; }
        set { _pkScore = value;}
    }
//设置当前使用的装备及技能
    public static void SetNowCar(List<PCarItem> tmpCars)
    {
        if (tmpCars.Count != 1)
            return;
        nowCarType = tmpCars[0].carType;
        bool has = false;
        for (int i = 0; i < cars.Count; i++)
        {
            if (cars[i].carType == tmpCars[0].carType)
            {
                has = true;
                cars[i] = tmpCars[0];
                break;
            }
        }
        if (!has)
            cars.Add(tmpCars[0]);
    }
    /// <summary>
    /// Assigns the list to the car whose carType equals nowCarType; nothing happens if no such car
    /// is owned.
    /// </summary>
    public static void SetNowCarSkills(List<int> skills)
    {
        for (int i = 0; i < cars.Count; i++)
        {
            if (cars[i].carType == nowCarType)
            {
                cars[i].skills = skills;
                break;
            }
        }
    }

    //设置上阵车技能
    public static void SetNowCarSkill(int index, int skillId)
    {
        for (int i = 0; i < cars.Count; i++)
        {
            if (cars[i].carType == nowCarType)
            {
                //这个地方，-1  是因为服务端skills index  为 1，2，3 客户端获得技能类型为0，1，2
                cars[i].skills[index - 1] = skillId;
                break;
            }
        }
    }
    //设置背包车  技能
    public static void SetNowCarBagSkill(int skillType, int skillId)
    {
        for (int i = 0; i < cars.Count; i++)
        {
            if (cars[i].carType == nowCarType)
            {
                for (int j = 0; j < cars[i].bagSkills.Count; j++)
                {
                    ConfigData.SkillItem temp = ConfigData.instance.GetSkillByID(cars[i].bagSkills[j]);
                    if ((int)temp.type == skillType)
                    {
                        cars[i].bagSkills[j] = skillId;
                        break;
                    }
                }

                break;
            }
        }
    }

    private static int _icon = 0;
    public static int icon  // 0为默认图标
    {
        get { return _icon; }
        set { _icon = value; }
    }

    private static string _iconUrl = string.Empty;
    public static string iconUrl
    {
        get { return _iconUrl; }
        set { _iconUrl = value; }
    }

    private static List<PFriendItem> _friends = new List<PFriendItem>();
    public static List<PFriendItem> friends  // 好友列表
    {
        get { return _friends; }
        set { _friends = value; }
    }

    /// <summary>
    /// Holds the whole server progress message as received; it stays null until it is assigned.
    /// </summary>
    private static GC_FRIEND_MAPLEVEL_PROGRESS_LIST _friendProgress ;
    public static GC_FRIEND_MAPLEVEL_PROGRESS_LIST friendProgress
    {
        get { return _friendProgress; }
        set { _friendProgress = value; }
    }
    public static void AddFriend(List<PFriendItem> tmpFriends)
    {
        for (int i = 0; i < tmpFriends.Count; i++ )
        {
        }
    }

    private static List<string> _beAddedList = new List<string>();
    public static List<string> beAddedList     // 被加为好友列表，用来判断是否新添加
    {
        get { return _beAddedList; }
        set { _beAddedList = value; }
    }

    private static List<PActivityType> _activityTypes = new List<PActivityType>();
    public static List<PActivityType> activityTypes   
    {
        get { return _activityTypes; }
        set { _activityTypes = value; }
    }

    //判断活动是否可开启
    public static bool IsActivityOpen()
    {
        for (int i = 0; i < cars.Count; i++)
        {
            if (ConfigData.instance.GetCarByID(cars[i].carId).lv >= 1)
                return true;
        }
        return false;
    }

    /// <summary>
    /// True when any activity entry has rewardStatus 1.
    /// </summary>
    public static bool IsHasActivityReward()
    {
        for (int i = 0; i < activityTypes.Count; i++)
        {
            if (activityTypes[i].rewardStatus == 1)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Unlike the other setters, this does not stop at the first match: every entry of the given
    /// type gets the status.
    /// </summary>
    public static void SetActivityStatus(int type, int status)
    {
        for (int i = 0; i < activityTypes.Count; i++)
        {
            if (activityTypes[i].type == type)
                activityTypes[i].rewardStatus = status;
        }
    }
    /// <summary>
    /// 排行奖励
    /// </summary>
    private static List<RankRewardStatus> _rankRewardStatus = new List<RankRewardStatus>();
    /// <summary>
    /// Here has is true while no entry of this type is found. A found entry gets only its status
    /// updated and keeps the myRank it was first added with; otherwise a new entry holding all
    /// three values is added. Afterwards the red-dot markers are refreshed on the rank window and
    /// the main menu, each only if it exists and is active.
    /// </summary>
    public static void SetRankRewardStatus(int type, int myRank, int status)
    {
        bool has = true;
        for (int i = 0; i < _rankRewardStatus.Count; i++)
        {
            if (_rankRewardStatus[i].type == type)
            {
                has = false;
                if (_rankRewardStatus[i].rewardStatus != status)
                {
                    _rankRewardStatus[i].rewardStatus = status;
                }
                break;
            }
        }
        if (has)
        {
            var item = new RankRewardStatus();
            item.type = type;
            item.myRank = myRank;
            item.rewardStatus = status;
            _rankRewardStatus.Add(item);
        }
        if (BriroFen.UIManager.GetInstance().GetGameWindow(WindowID.WindowID_Rank) && BriroFen.UIManager.GetInstance().GetGameWindow(WindowID.WindowID_Rank).isActiveAndEnabled)
        {
            BriroFen.UIManager.GetInstance().GetGameWindowScript<BriroFen.UIRank>(WindowID.WindowID_Rank).UpdateRedHots();
        }
        if(BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_MainMenu) && BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_MainMenu).isActiveAndEnabled)
        {
            BriroFen.UIManager.GetInstance().GetGameWindowScript<BriroFen.UIMainMenu>(BriroFen.WindowID.WindowID_MainMenu).UpdateRankIconHot();
        }
    }
    /// <summary>
    /// A reward is claimable when the player has a rank (myRank &gt; 0) and its status is still 0.
    /// </summary>
    public static bool IsHasRankRewards()
    {
        for (int i = 0; i < _rankRewardStatus.Count; i++)
        {
            if (_rankRewardStatus[i].myRank > 0 && _rankRewardStatus[i].rewardStatus == 0)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 某类型排行是否有奖励可领取
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static bool IsHasRankRewardByType(int type)
    {
        for (int i = 0; i < _rankRewardStatus.Count; i++)
        {
            if (_rankRewardStatus[i].type == type && _rankRewardStatus[i].myRank > 0 && _rankRewardStatus[i].rewardStatus == 0)
            {
                return true;
            }
        }
        return false;
    }
    private static List<PTaskItem> _dailyTasks = new List<PTaskItem>();
    public static List<PTaskItem> dailyTasks  // 每日任务列表
    {
        get { return _dailyTasks; }
        set { _dailyTasks = value; }
    }

    private static List<PTaskItem> _achivTasks = new List<PTaskItem>();
    public static List<PTaskItem> achivTasks  // 成就任务列表
    {
        get { return _achivTasks; }
        set { _achivTasks = value; }
    }
    /// <summary>
    /// type 1 means the daily list and 2 the achievement list; any other type changes nothing.
    /// Every entry with the matching taskID is updated, not only the first.
    /// </summary>
    public static void UpdateTask(int type, int taskID, int value, int status)
    {
        if (type == 1)
        {
            for (int i = 0; i < dailyTasks.Count; i++)
            {
                if (dailyTasks[i].taskID == taskID)
                {
                    dailyTasks[i].taskValue = value;
                    dailyTasks[i].status = status;
                }
            }
        }
        else if (type == 2)
        {
            for (int i = 0; i < achivTasks.Count; i++)
            {
                if (achivTasks[i].taskID == taskID)
                {
                    achivTasks[i].taskValue = value;
                    achivTasks[i].status = status;
                }
            }
        }
    }
    /// <summary>
    /// Same lookup as UpdateTask, but only the status changes.
    /// </summary>
    public static void UpdateTaskStatus(int type, int taskID, int status)
    {
        if (type == 1)
        {
            for (int i = 0; i < dailyTasks.Count; i++)
            {
                if (dailyTasks[i].taskID == taskID)
                {
                    dailyTasks[i].status = status;
                }
            }
        }
        else if (type == 2)
        {
            for (int i = 0; i < achivTasks.Count; i++)
            {
                if (achivTasks[i].taskID == taskID)
                {
                    achivTasks[i].status = status;
                }
            }
        }
    }

    /// <summary>
    /// Rescans cars and looks up the config on every access; returns null when no owned car matches
    /// nowCarType.
    /// </summary>
    public static ConfigData.CarStruct myCar
    {
        get
        {
            for (int i = 0; i < cars.Count; i++)
            {
                if (cars[i].carType == nowCarType)
                {
                    return ConfigData.instance.GetCarByID(cars[i].carId);
                }
            }
            return null;
        }
    }
    /// <summary>
    /// Returns 0 when there is no current car, so level checks in CanPlayThisLevel fail for any
    /// needLv above 0.
    /// </summary>
    public static int GetCarLV()
    {
        if (myCar != null)
        {
            return myCar.lv;
        }
        return 0;
    }
    public static int GetCarJJ()
    {
        if (myCar != null)
        {
            return myCar.jieji;
        }
        return 0;
    }
    /// <summary>
    /// Maps 1, 2 and 3 to B, A and S; any other value gives an empty string.
    /// </summary>
    public static string GetCarQuality(int quality)
    {
        if (quality == 1)
        {
            return "B";
        }
        else if (quality == 2)
        {
            return "A";
        }
        else if (quality == 3)
        {
            return "S";
        }
        return string.Empty;
    }
    /// <summary>
    /// A level is playable only if the current car's level reaches needLv and, when needFrontTaskId
    /// is above 0, that earlier level has a nonzero record. needFrontTaskId is one-based: 3 checks
    /// GetMapLevelRecord(2), which reads record id 3.
    /// </summary>
    public static bool CanPlayThisLevel(int taskId)
    {
        if (GetCarLV() < ConfigData.instance.taskConfigs[taskId].needLv)
        {
            return false;
        }
        int frontId = ConfigData.instance.taskConfigs[taskId].needFrontTaskId ;
            if(frontId>0 && GetMapLevelRecord(frontId - 1 )==0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Holds the goals of the level being played; StartTaskSystem rebuilds the list.
    /// </summary>
    public static List<TaskData> taskDatas = new List<TaskData>();
    public class TaskData
    {
        public ConfigData.TaskTypeEnum taskType;
        public float taskValue;
        public int taskNeedValue;
    }
    public static bool isFirstTimePlayTask = true;
    /// <summary>
    /// Clears the goals and adds one per configured task type, with progress 0 and the target from
    /// config. For a normal level, isFirstTimePlayTask becomes true when that level has no record
    /// yet. Because that check sits inside the loop, a level with no task types leaves the flag at
    /// its previous value.
    /// </summary>
    public static void StartTaskSystem(int taskID)
    {
        taskDatas.Clear();
        for (int i = 0; i < ConfigData.instance.taskConfigs[taskID].taskTypes.Count; i++)
        {
            TaskData taskData = new TaskData();
            taskData.taskType = ConfigData.instance.taskConfigs[taskID].taskTypes[i].taskType;
            taskData.taskValue = 0;
            taskData.taskNeedValue = ConfigData.instance.taskConfigs[taskID].taskTypes[i].taskValue;
            taskDatas.Add(taskData);

            if (ConfigData.instance.taskConfigs[taskID].type == ConfigData.LevelTypeEnum.LevelTypeNormal)
            {
                isFirstTimePlayTask = GetMapLevelRecord(taskID) == 0 ? true : false;
            }

        }
    }
    /// <summary>
    /// Only the first goal of the given type is advanced. TaskType8 adds value, TaskType2 counts 1
    /// per call and ends the game as a failure once the count exceeds its target, and every other
    /// type counts 1 per call and ignores value. Example: a TaskType2 target of 3 ends the game on
    /// the fourth call, when 4 &gt; 3.
    /// </summary>
    public static void UpdateMissionTaskValue(ConfigData.TaskTypeEnum taskType, float value = 0)
    {
        for (int i = 0; i < taskDatas.Count; i++)
        {
            if (taskType == taskDatas[i].taskType)
            {
                if (taskType == ConfigData.TaskTypeEnum.TaskType8)
                {
                    taskDatas[i].taskValue += value;
                }
                else if (taskType == ConfigData.TaskTypeEnum.TaskType2)
                {
                    taskDatas[i].taskValue++;
                    if (taskDatas[i].taskValue > taskDatas[i].taskNeedValue)
                    {
                        GameAttribute.gameAttribute.isOver = true;
                        GameAttribute.gameAttribute.JugeGameIsSuccess(false);
                    }
                }
                else
                {
                    taskDatas[i].taskValue++;
                }
                break;
            }
        }
    }
#endregion
    //daily  achivement
    public static void SendTaskMessage(ConfigData.TaskEnum type , int addValue)
    {
        for (int i = 0; i < TaskModuleData.dailyList.Count; i++)
        {
           if( ConfigData.instance.dailyTaskConfigs[i].taskType == type && TaskModuleData.dailyList[i].status==TaskDefine.STATUS_UNDONE)
           {
               PTaskItem task = TaskModuleData.dailyList[i];
               task.taskValue += addValue;
               if (task.taskValue >= ConfigData.instance.dailyTaskConfigs[i].taskValue)
               {
                   task.status = TaskDefine.STATUS_GETABLE;
               }
           }
            
        }
        for (int i = 0; i < ConfigData.instance.achivTaskConfigs.Count; i++)
        {
            if (ConfigData.instance.achivTaskConfigs[i].taskType == type && TaskModuleData.achivList[i].status==TaskDefine.STATUS_UNDONE)
            {
                PTaskItem task = TaskModuleData.achivList[i];
                task.taskValue += addValue;
                if (task.taskValue >= ConfigData.instance.achivTaskConfigs[i].taskValue)
                {
                    task.status = TaskDefine.STATUS_GETABLE;
                }
            }

        }

        ConfigData.instance.SaveTaskProcess();
    }

    public static void ClearAllData()
    {
        // Deletes every PlayerPrefs key, including the saved account and sound settings; the
        // in-memory static values are left unchanged.
        PlayerPrefs.DeleteAll();
    }



    public static List<int> CardItemIDs = new List<int>();
    public static List<int> GoalCardItemIDs = new List<int>();
    /// <summary>
    /// Scores a car as a weighted sum of its config stats, cast to int. Example: oil 100, aSpeed 2,
    /// highSpeed 3 and limitSpeed 4 give 50 + 100 + 60 + 80 = 290. An unknown car id gives 0.
    /// </summary>
    public static int GetCardScoreByID(int carID)
    {
        ConfigData.CarStruct car = ConfigData.instance.GetCarByID(carID);
        if(car!=null)
        {
            return (int)(car.oil * 0.5f + car.aSpeed * 50 + car.highSpeed * 20 + car.limitSpeed * 20);
        }
        return 0; 
    }

    /// <summary>
    /// 跨天数据处理
    /// </summary>
    public static void CheckDayChange() 
    {
        if (loginDay != DateTime.Now.DayOfYear)
        {
            // A Monday has passed when the days since the last login outnumber those since this
            // week's Monday.
            bool newWeek = (DateTime.Now.DayOfYear - loginDay + 365) % 365 > ((int)DateTime.Now.DayOfWeek + 6) % 7;
            loginDay = DateTime.Now.DayOfYear;
            PlayerPrefs.SetInt(GameDefine.REG_LOGIN_DAY, loginDay);
            if (newWeek)
            {
                List<int> ids = ConfigData.instance.GetSpecialTaskId();
                foreach (int pass in ids)
                {
                    // Each special id is one-based, so subtracting 1 gives the task index that
                    // SetMapLevelRecord expects before it adds the 1 back.
                    SetMapLevelRecord(pass - 1, 0);
                }
                ConfigData.instance.SaveMissionRecord();
            }
            // The counts are set to 0 in place and the entries are kept.
            for (int i = 0; i < _copyPlayCnts.Count;i++ )
            {
                _copyPlayCnts[i].value = 0;
            }
            ConfigData.instance.SavePlayCnt();
            
            TaskModuleData.ResetData(1);
            ConfigData.instance.SaveTaskProcess();

            
        }
    }
}
