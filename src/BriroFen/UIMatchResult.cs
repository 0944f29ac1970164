/*
 * Builds and plays the end-of-match result screen for four kinds of run: normal levels (win or
 * lose), three special level types that share one panel, and ranked PK matches. SetMatchResult or
 * SetPKResult chooses the panel and fills it from the values passed in and from global state
 * (GameData, ConfigData, GameAttribute). Coroutines then animate it: FillReward lays out the coin,
 * experience, honor and drop slots, ShowNormalWinView reveals a normal win step by step, and
 * AddScore or MinusScore move the PK progress bar. ShowWindow hides every panel, so it has to run
 * before the result is set. The back buttons load the UI scene and open a menu window, and the
 * replay button resets the task rows and restarts the game.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Collections;
using Protocol;

namespace BriroFen
{
    /// <summary>
    /// Holds component references that InitWindowOnAwake looks up once by hierarchy path. Every
    /// later method reads these references and does not search for them again.
    /// </summary>
    public class UIMatchResult : UIBaseWindow
    {
        /// <summary>
        /// Number of task rows in each task table. Row i (0-based) shows the task whose
        /// TaskTypeEnum value is i + 1, so a task type with a value above 8 has no matching row.
        /// </summary>
        private const int TASK_TYPE_COUNT = 8;

        //按钮
        private GameObject btnWinReplay;
        /// <summary>
        /// Back buttons for the normal win, normal lose and special panels all share BtnBack. The
        /// two PK back buttons use their own lambdas.
        /// </summary>
        private GameObject btnWinBack;
        private GameObject btnLoseReplay;
        private GameObject btnLoseBack;
        private GameObject btnSpBack;
        private GameObject btnSpReplay;
        private GameObject btnPKWinBack;
        private GameObject btnPKLoseBack;

        //文本
        private UILabel lbResultMsg;
        private UILabel lbResult;

        //游戏结果界面
        private GameObject gbLoseContent;
        private GameObject gbWinContent;
        private GameObject gbSpecialContent;
        private GameObject pkWinContent;
        private GameObject pkLoseContent;
        private UISlider pkWinScorePro;
        private UISlider pkLoseScorePro;
        private UILabel pkWinScore;
        private UILabel pkLoseScore;
        private UILabel pkAddScore;
        private UILabel pkMinusScore;
        private UISprite pkWinName;
        private UISprite pkLoseName;
        private UITable resultTable;
        private UITable failResultTable;
        /// <summary>
        /// Window to open after returning to the UI scene from BtnBack. SetMatchResult overwrites
        /// this on every call, so the Risk default applies only if that method was never called.
        /// </summary>
        private WindowID targetBackWindowId = WindowID.WindowID_Risk;
        /// <summary>
        /// Three star objects found as star_1..star_3 under WinContent/Stars. ShowNormalWinView
        /// animates them from their stored local positions.
        /// </summary>
        private List<GameObject> stars = new List<GameObject>();
        private UISprite MapNameImg;
        private UISprite MissionNameImg;
        /// <summary>
        /// "First clear" marker on the win panel. ShowNormalWinView turns it on near the end, and
        /// only when GameData.isFirstTimePlayTask is set.
        /// </summary>
        private GameObject firstDone;
        /// <summary>
        /// Badge on the special panel. It is shown when the current value is at least as high as
        /// the earlier best.
        /// </summary>
        private GameObject newRecord;
        /// <summary>
        /// Parent of the three stars. It is moved sideways as a whole so that two stars can be
        /// centred.
        /// </summary>
        private GameObject Stars;


        //普通关卡奖励界面
        private GameObject nor_reward_coin;
        private GameObject nor_reward_exp;
        private GameObject nor_reward_honor;
        private UITable nor_reward_table;

        //无限挑战界面
        private GameObject wuxian_reward_coin;
        private GameObject wuxian_reward_exp;
        private GameObject wuxian_reward_honor;
        private UITable wuxian_reward_table;
        //宝石界面
        private GameObject gem_reward_coin;
        private GameObject gem_reward_exp;
        private GameObject gem_reward_honor;
        private UITable gem_reward_table;
        //卡牌界面
        private GameObject kapai_reward_coin;
        private GameObject kapai_reward_exp;
        private GameObject kapai_reward_honor;
        private UITable kapai_reward_table;

        //任务图标
        private List<UILabel> resultValList = new List<UILabel>();
        /// <summary>
        /// Win-panel task rows, indexed by task type minus one. ShowNormalWinView hides and then
        /// re-shows the rows that SetMatchResult activated, and ResetData turns all of them off.
        /// </summary>
        private List<GameObject> resultList = new List<GameObject>();
        /// <summary>
        /// Lose-panel task rows, indexed in the same way as resultList. Their Value1/Value2/Value3
        /// child labels are looked up on each result.
        /// </summary>
        private List<GameObject> failResultList = new List<GameObject>();

        /// <summary>
        /// Prefab copied into the reward table once for each dropped item that has a config entry.
        /// It is public and is not assigned in this class.
        /// </summary>
        public GameObject rewardTemplate;

        //当前显示任务数量
        private int taskCnt = 0;

        /// <summary>
        /// Empty constructor. All setup happens in InitWindowOnAwake.
        /// </summary>
        public UIMatchResult() { }

        /// <summary>
        /// Runs once on awake. It registers the window id, applies window settings, caches every
        /// panel, button, label and table by its path in the hierarchy, and wires up the button
        /// handlers. A missing path fails at the .gameObject access, so the prefab hierarchy must
        /// match these strings.
        /// </summary>
        public override void InitWindowOnAwake()
        {
            // The id is assigned before the base initialization runs, so that the base call
            // already has this window's id.
            windowID = WindowID.WindowID_MatchResult;
            base.InitWindowOnAwake();

            // Fills windowData with the show, type and collider modes set in InitWindowData.
            InitWindowData();

            //获取组件
            gbWinContent = GameUtility.FindDeepChild(gameObject, "WinContent").gameObject;
            // Top-level result panels: normal win, normal lose, special level, PK win and PK lose.
            // At most one is turned on for any given result.
            gbLoseContent = GameUtility.FindDeepChild(gameObject, "LoseContent").gameObject;
            gbSpecialContent = GameUtility.FindDeepChild(gameObject, "SpecialContent").gameObject;
            pkLoseContent = GameUtility.FindDeepChild(gameObject, "PKLoseContent").gameObject;
            pkWinContent = GameUtility.FindDeepChild(gameObject, "PKWinContent").gameObject;

            //挑战成功界面
            btnWinReplay = GameUtility.FindDeepChild(gameObject, "WinContent/btnReplay").gameObject;
            // Each panel has its own copy of the buttons under the same names, so paths are
            // qualified by panel.
            btnWinBack = GameUtility.FindDeepChild(gameObject, "WinContent/btnBack").gameObject;

            //挑战失败界面
            btnLoseReplay = GameUtility.FindDeepChild(gameObject, "LoseContent/btnReplay").gameObject;
            btnLoseBack = GameUtility.FindDeepChild(gameObject, "LoseContent/btnBack").gameObject;

            btnSpBack = GameUtility.FindDeepChild(gameObject, "SpecialContent/btnBack").gameObject;
            btnSpReplay = GameUtility.FindDeepChild(gameObject, "SpecialContent/btnReplay").gameObject;

            btnPKLoseBack = GameUtility.FindDeepChild(gameObject, "PKLoseContent/btnBack").gameObject;
            btnPKWinBack = GameUtility.FindDeepChild(gameObject, "PKWinContent/btnBack").gameObject;

            pkWinScorePro = GameUtility.FindDeepChild<UISlider>(gameObject, "PKWinContent/pkScorePro");
            pkLoseScorePro = GameUtility.FindDeepChild<UISlider>(gameObject, "PKLoseContent/pkScorePro");
            pkWinScore = GameUtility.FindDeepChild<UILabel>(gameObject, "PKWinContent/pkScorePro/Label");
            pkLoseScore = GameUtility.FindDeepChild<UILabel>(gameObject, "PKLoseContent/pkScorePro/Label");
            pkAddScore = GameUtility.FindDeepChild<UILabel>(gameObject, "PKWinContent/addScore");
            pkMinusScore = GameUtility.FindDeepChild<UILabel>(gameObject, "PKLoseContent/minusScore");
            pkWinName = GameUtility.FindDeepChild<UISprite>(gameObject, "PKWinContent/pkName");
            pkLoseName = GameUtility.FindDeepChild<UISprite>(gameObject, "PKLoseContent/pkName");



            //普通奖励
            nor_reward_coin = GameUtility.FindDeepChild(gameObject, "WinContent/RewardBg/Table/reward_1").gameObject;
            // reward_1..reward_3 are the fixed coin, exp and honor slots of each reward table.
            // FillReward keeps the first three children of a table and deletes the rest.
            nor_reward_exp = GameUtility.FindDeepChild(gameObject, "WinContent/RewardBg/Table/reward_2").gameObject;
            nor_reward_honor = GameUtility.FindDeepChild(gameObject, "WinContent/RewardBg/Table/reward_3").gameObject;
            nor_reward_table = GameUtility.FindDeepChild<UITable>(gameObject, "WinContent/RewardBg/Table");

            //无限挑战奖励
            wuxian_reward_coin = GameUtility.FindDeepChild(gameObject, "SpecialContent/Content_Wuxian/rewardBg/Table/reward_1").gameObject;
            wuxian_reward_exp = GameUtility.FindDeepChild(gameObject, "SpecialContent/Content_Wuxian/rewardBg/Table/reward_2").gameObject;
            wuxian_reward_honor = GameUtility.FindDeepChild(gameObject, "SpecialContent/Content_Wuxian/rewardBg/Table/reward_3").gameObject;
            wuxian_reward_table = GameUtility.FindDeepChild<UITable>(gameObject, "SpecialContent/Content_Wuxian/rewardBg/Table");

            //宝石任务奖励
            gem_reward_coin = GameUtility.FindDeepChild(gameObject, "SpecialContent/Content_Houzidao/rewardBg/Table/reward_1").gameObject;
            gem_reward_exp = GameUtility.FindDeepChild(gameObject, "SpecialContent/Content_Houzidao/rewardBg/Table/reward_2").gameObject;
            gem_reward_honor = GameUtility.FindDeepChild(gameObject, "SpecialContent/Content_Houzidao/rewardBg/Table/reward_3").gameObject;
            gem_reward_table = GameUtility.FindDeepChild<UITable>(gameObject, "SpecialContent/Content_Houzidao/rewardBg/Table");

            //卡牌任务奖励
            kapai_reward_coin = GameUtility.FindDeepChild(gameObject, "SpecialContent/Content_Kapai/rewardBg/Table/reward_1").gameObject;
            kapai_reward_exp = GameUtility.FindDeepChild(gameObject, "SpecialContent/Content_Kapai/rewardBg/Table/reward_2").gameObject;
            kapai_reward_honor = GameUtility.FindDeepChild(gameObject, "SpecialContent/Content_Kapai/rewardBg/Table/reward_3").gameObject;
            kapai_reward_table = GameUtility.FindDeepChild<UITable>(gameObject, "SpecialContent/Content_Kapai/rewardBg/Table");

            //任务列表
            resultTable = GameUtility.FindDeepChild(gameObject, "WinContent/TaskTable").gameObject.GetComponent<UITable>();
            failResultTable = GameUtility.FindDeepChild(gameObject, "LoseContent/TaskTable").gameObject.GetComponent<UITable>();
            firstDone = GameUtility.FindDeepChild(gameObject, "WinContent/FirstDone").gameObject;

            newRecord = GameUtility.FindDeepChild(gameObject, "SpecialContent/NewRecord").gameObject;

            MapNameImg = GameUtility.FindDeepChild<UISprite>(gameObject, "SpecialContent/imageWin/MapNameImg");
            MissionNameImg = GameUtility.FindDeepChild<UISprite>(gameObject, "SpecialContent/imageWin/MissionNameImg");

            // Caches resultBg_1..resultBg_8 from both task tables. The list index i matches the
            // row named i + 1, so index (int)taskType - 1 reaches the row for a task type.
            for (int i = 0; i < TASK_TYPE_COUNT; i++)
            {
                resultList.Add(GameUtility.FindDeepChild(gameObject, "WinContent/TaskTable/resultBg_" + (i + 1)).gameObject);
                resultValList.Add(GameUtility.FindDeepChild(gameObject, "WinContent/TaskTable/resultBg_" + (i + 1) + "/LabelValue").gameObject.GetComponent<UILabel>());
                failResultList.Add(GameUtility.FindDeepChild(gameObject, "LoseContent/TaskTable/resultBg_" + (i + 1)).gameObject);
            }

            // Loop runs 1..3, so stars[0] is star_1 and stars[2] is star_3.
            for (int i = 1; i <= 3; i++)
            {
                stars.Add(GameUtility.FindDeepChild(gameObject, "WinContent/Stars/star_" + i).gameObject);
            }

            Stars = GameUtility.FindDeepChild(gameObject, "WinContent/Stars").gameObject;

            //相应按钮消息绑定
            UIEventListener.Get(btnWinReplay).onClick = OnReplayBtn;
            // All three replay buttons go to OnReplayBtn, which resets and restarts whichever
            // level is currently set.
            UIEventListener.Get(btnLoseReplay).onClick = OnReplayBtn;
            UIEventListener.Get(btnSpReplay).onClick = OnReplayBtn;

            UIEventListener.Get(btnWinBack).onClick = BtnBack;
            UIEventListener.Get(btnLoseBack).onClick = BtnBack;
            UIEventListener.Get(btnSpBack).onClick = BtnBack;

            // The PK back actions load the UI scene asynchronously. The window changes happen in
            // the completion callback, after the scene is loaded.
            UIEventListener.Get(btnPKLoseBack).onClick = (GameObject a) =>
            {
                GameMonoHelper.GetInstance().LoadGameScene(GameDefine.SceneNameUI, () =>
                {

                    // Old windows are cleared before GameData.sceneName is updated and before the
                    // main menu and PK windows are opened on top of each other.
                    UIManager.GetInstance().ClearAllWindow();
                    GameData.sceneName = GameDefine.SceneNameUI;
                    UIManager.GetInstance().ShowWindow(WindowID.WindowID_MainMenu);
                    UIManager.GetInstance().ShowWindow(WindowID.WindowID_PK);
                    GameMonoHelper.GetInstance().ShowSignal(false);

                    //播放主界面背景音乐
                    SoundManager.instance.OnChangeScene(false);
                });
            };
            // Same sequence as the PK lose button. The two lambdas are identical.
            UIEventListener.Get(btnPKWinBack).onClick = (GameObject a) =>
            {
                GameMonoHelper.GetInstance().LoadGameScene(GameDefine.SceneNameUI, () =>
                {

                    UIManager.GetInstance().ClearAllWindow();
                    GameData.sceneName = GameDefine.SceneNameUI;
                    UIManager.GetInstance().ShowWindow(WindowID.WindowID_MainMenu);
                    UIManager.GetInstance().ShowWindow(WindowID.WindowID_PK);
                    GameMonoHelper.GetInstance().ShowSignal(false);

                    //播放主界面背景音乐
                    SoundManager.instance.OnChangeScene(false);
                });
            };



        }

        /// <summary>
        /// Shared back handler for the normal and special panels. After loading the UI scene it
        /// opens targetBackWindowId instead of a fixed window.
        /// </summary>
        private void BtnBack(GameObject O)
        {
            GameMonoHelper.GetInstance().LoadGameScene(GameDefine.SceneNameUI, () =>
            {
                UIManager.GetInstance().ClearAllWindow();
                GameData.sceneName = GameDefine.SceneNameUI;
                UIManager.GetInstance().ShowWindow(targetBackWindowId);
                // This always writes the current task's map id into the Risk window script,
                // whatever targetBackWindowId holds. It also assumes GameData.GameTaskId is a
                // valid key in taskConfigs.
                UIManager.GetInstance().GetGameWindowScript<UIRisk>(WindowID.WindowID_Risk).curMap = ConfigData.instance.taskConfigs[GameData.GameTaskId].mapId;
                GameMonoHelper.GetInstance().ShowSignal(false);
                //播放主界面背景音乐
                SoundManager.instance.OnChangeScene(false);
            });
        }

        /// <summary>
        /// Hides all five result panels on every show. SetMatchResult or SetPKResult must be called
        /// after this, or the panel they turn on would be hidden again.
        /// </summary>
        public override void ShowWindow()
        {
            base.ShowWindow();
            NGUITools.SetActive(gbLoseContent, false);
            NGUITools.SetActive(gbWinContent, false);
            NGUITools.SetActive(gbSpecialContent, false);
            NGUITools.SetActive(pkWinContent, false);
            NGUITools.SetActive(pkLoseContent, false);

        }

        /// <summary>
        /// Configures how the window manager treats this window. The base defaults are applied
        /// first, then overridden.
        /// </summary>
        public override void InitWindowData()
        {
            base.InitWindowData();

            // DoNothing, Normal and WithBg are UIManager settings. Their effects live in the
            // manager, not here.
            windowData.showMode = UIWindowShowMode.DoNothing;
            windowData.windowType = UIWindowType.Normal;
            windowData.colliderMode = UIWindowColliderMode.WithBg;

        }

        //设置战斗结果
        public void SetMatchResult(bool isWin, ConfigData.LevelTypeEnum type, List<GameData.TaskData> taskDataList, int preVal, int curVal, int coin, int exp, int honor, List<PBagItem> items, WindowID backWindowId)
        {
            // SetMatchResult fills either the special-level panel or the normal win/lose panel
            // from the arguments, then starts FillReward when items is not null. The back-window
            // target is stored first so that a later back press returns to the caller.
            targetBackWindowId = backWindowId;//设置从哪个界面过来的

            //关卡类型
            if (type == ConfigData.LevelTypeEnum.LevelTypeWuxian || type == ConfigData.LevelTypeEnum.LevelTypeShenmi || type == ConfigData.LevelTypeEnum.LevelTypeBaoshi)
            {
                // Wuxian, Shenmi and Baoshi levels share the special panel and never show the
                // normal win or lose panels, whatever isWin is.
                NGUITools.SetActive(gbLoseContent, false);
                NGUITools.SetActive(gbWinContent, false);
                NGUITools.SetActive(gbSpecialContent, true);

                // Map id 1 and 2 each pick a title sprite. Every other value, including 0 or an
                // unknown id, falls through to "word_ylg".
                int mapId = ConfigData.instance.taskConfigs[GameData.GameTaskId].mapId;
                if (mapId == 1)
                {
                    MapNameImg.spriteName = "word_lsg";
                }
                else if (mapId == 2)
                {
                    MapNameImg.spriteName = "word_bkg";
                }
                else
                {
                    MapNameImg.spriteName = "word_ylg";
                }


                // Exactly one of the three sub-contents (Wuxian, Houzidao, Kapai) is activated,
                // based on type. Shenmi reaches the final else branch and uses Kapai.
                if (type == ConfigData.LevelTypeEnum.LevelTypeWuxian)
                { //无限挑战界面
                    MissionNameImg.spriteName = "word_wjxlc";
                    NGUITools.SetActive(GameUtility.FindDeepChild(gbSpecialContent, "Content_Wuxian").gameObject, true);
                    NGUITools.SetActive(GameUtility.FindDeepChild(gbSpecialContent, "Content_Houzidao").gameObject, false);
                    NGUITools.SetActive(GameUtility.FindDeepChild(gbSpecialContent, "Content_Kapai").gameObject, false);

                    // Shows the larger of the two values. A tie counts as a new record: preVal 500
                    // and curVal 500 shows 500 with the badge on, and preVal 501 with curVal 500
                    // shows 501 with it off.
                    if (preVal > curVal)
                    {
                        GameUtility.FindDeepChild(gbSpecialContent, "Content_Wuxian/HistoryBg/lblScore").gameObject.GetComponent<UILabel>().text = "" + preVal;
                        NGUITools.SetActive(newRecord, false);
                    }
                    else
                    {
                        GameUtility.FindDeepChild(gbSpecialContent, "Content_Wuxian/HistoryBg/lblScore").gameObject.GetComponent<UILabel>().text = "" + curVal;
                        NGUITools.SetActive(newRecord, true);
                    }

                    // useScore 1 shows the run's score rounded up (for example 123.2 shows 124)
                    // under the "word_jf" caption. Any other value shows
                    // GameAttribute.gameAttribute.record under a different caption.
                    if (ConfigData.instance.taskConfigs[GameData.GameTaskId].useScore == 1) {
                        GameUtility.FindDeepChild<UISprite>(gbSpecialContent, "Content_Wuxian/Distance").spriteName = "word_jf";
                        GameUtility.FindDeepChild<UISprite>(gbSpecialContent, "Content_Wuxian/Distance").MakePixelPerfect();
                        GameUtility.FindDeepChild(gbSpecialContent, "Content_Wuxian/Value").gameObject.GetComponent<UILabel>().text = "" + Mathf.CeilToInt(GameAttribute.gameAttribute.score);
                    }
                    else
                    {
                        GameUtility.FindDeepChild<UISprite>(gbSpecialContent, "Content_Wuxian/Distance").spriteName = "word_bczj";
                        GameUtility.FindDeepChild<UISprite>(gbSpecialContent, "Content_Wuxian/Distance").MakePixelPerfect();
                        GameUtility.FindDeepChild(gbSpecialContent, "Content_Wuxian/Value").gameObject.GetComponent<UILabel>().text = "" + GameAttribute.gameAttribute.record;
                    }
                    
                    
                }
                else if (type == ConfigData.LevelTypeEnum.LevelTypeBaoshi)
                { //宝石任务界面

                    MissionNameImg.spriteName = "word_bsxlc";
                    NGUITools.SetActive(GameUtility.FindDeepChild(gbSpecialContent, "Content_Wuxian").gameObject, false);
                    NGUITools.SetActive(GameUtility.FindDeepChild(gbSpecialContent, "Content_Houzidao").gameObject, true);
                    NGUITools.SetActive(GameUtility.FindDeepChild(gbSpecialContent, "Content_Kapai").gameObject, false);

                    if (preVal > curVal)
                    {
                        GameUtility.FindDeepChild(gbSpecialContent, "Content_Houzidao/HistoryBg/lblScore").gameObject.GetComponent<UILabel>().text = "" + preVal;
                        NGUITools.SetActive(newRecord, false);
                    }
                    else
                    {
                        GameUtility.FindDeepChild(gbSpecialContent, "Content_Houzidao/HistoryBg/lblScore").gameObject.GetComponent<UILabel>().text = "" + curVal;
                        NGUITools.SetActive(newRecord, true);
                    }

                    if (ConfigData.instance.taskConfigs[GameData.GameTaskId].useScore == 1)
                    {
                        GameUtility.FindDeepChild<UISprite>(gbSpecialContent, "Content_Houzidao/Distance").spriteName = "word_jf";
                        GameUtility.FindDeepChild<UISprite>(gbSpecialContent, "Content_Houzidao/Distance").MakePixelPerfect();
                        GameUtility.FindDeepChild(gbSpecialContent, "Content_Houzidao/Value").gameObject.GetComponent<UILabel>().text = "" + Mathf.CeilToInt(GameAttribute.gameAttribute.score);
                    }
                    else
                    {
                        GameUtility.FindDeepChild<UISprite>(gbSpecialContent, "Content_Houzidao/Distance").spriteName = "word_bczj";
                        GameUtility.FindDeepChild<UISprite>(gbSpecialContent, "Content_Houzidao/Distance").MakePixelPerfect();
                        GameUtility.FindDeepChild(gbSpecialContent, "Content_Houzidao/Value").gameObject.GetComponent<UILabel>().text = "" + GameAttribute.gameAttribute.record;
                    }
                    // Gem counts are written to reward_1, reward_2 and onward, one slot per
                    // gemList entry in order. The Houzidao table therefore needs at least as many
                    // slots as gemList has entries.
                    int gemCount = 1;
                    for (int i = 0; i < GameAttribute.gameAttribute.gemList.Count; i++) {
                        GameUtility.FindDeepChild(gbSpecialContent, "Content_Houzidao/rewardGemBg/Table/reward_" + gemCount + "/cnt").gameObject.GetComponent<UILabel>().text = "" + GameAttribute.gameAttribute.gemList[i];
                        gemCount++;
                    }
                }
                else
                { //卡牌任务界面
                    // Shenmi branch. It mirrors the other two, except that its non-score caption
                    // sprite is "word_wckp".
                    MissionNameImg.spriteName = "word_smxlc";
                    NGUITools.SetActive(GameUtility.FindDeepChild(gbSpecialContent, "Content_Wuxian").gameObject, false);
                    NGUITools.SetActive(GameUtility.FindDeepChild(gbSpecialContent, "Content_Houzidao").gameObject, false);
                    NGUITools.SetActive(GameUtility.FindDeepChild(gbSpecialContent, "Content_Kapai").gameObject, true);

                    if (preVal > curVal)
                    {
                        GameUtility.FindDeepChild(gbSpecialContent, "Content_Kapai/HistoryBg/lblScore").gameObject.GetComponent<UILabel>().text = "" + preVal;
                        NGUITools.SetActive(newRecord, false);
                    }
                    else
                    {
                        GameUtility.FindDeepChild(gbSpecialContent, "Content_Kapai/HistoryBg/lblScore").gameObject.GetComponent<UILabel>().text = "" + curVal;
                        NGUITools.SetActive(newRecord, true);
                    }
                    if (ConfigData.instance.taskConfigs[GameData.GameTaskId].useScore == 1)
                    {
                        GameUtility.FindDeepChild<UISprite>(gbSpecialContent, "Content_Kapai/Distance").spriteName = "word_jf";
                        GameUtility.FindDeepChild<UISprite>(gbSpecialContent, "Content_Kapai/Distance").MakePixelPerfect();
                        GameUtility.FindDeepChild(gbSpecialContent, "Content_Kapai/Value").gameObject.GetComponent<UILabel>().text = "" + Mathf.CeilToInt(GameAttribute.gameAttribute.score);
                    }
                    else
                    {
                        GameUtility.FindDeepChild<UISprite>(gbSpecialContent, "Content_Kapai/Distance").spriteName = "word_wckp";
                        GameUtility.FindDeepChild<UISprite>(gbSpecialContent, "Content_Kapai/Distance").MakePixelPerfect();
                        GameUtility.FindDeepChild(gbSpecialContent, "Content_Kapai/Value").gameObject.GetComponent<UILabel>().text = "" + GameAttribute.gameAttribute.record;
                    }
                }
            }
            else if (type == ConfigData.LevelTypeEnum.LevelTypeNormal)
            {

                //胜利
                if (isWin)
                {
                    // All panels stay hidden here. ShowNormalWinView turns the win panel on, so
                    // the rows can be filled before anything is visible.
                    NGUITools.SetActive(gbLoseContent, false);
                    NGUITools.SetActive(gbWinContent, false);
                    NGUITools.SetActive(gbSpecialContent, false);
                    // Counts stars spent, taken from the TaskType4 value.
                    int costStarCount = 0;
                    for (int i = 0; i < taskDataList.Count; i++)
                    {
                        ConfigData.TaskTypeEnum taskType = taskDataList[i].taskType;
                        // TaskTypeNone entries are skipped. Every other type turns on its own row
                        // at index type - 1, so two tasks of the same type would share one row.
                        if (taskDataList[i].taskType != ConfigData.TaskTypeEnum.TaskTypeNone)
                        {
                            NGUITools.SetActive(resultList[(int)taskDataList[i].taskType - 1].gameObject, true);

                            if (taskType == ConfigData.TaskTypeEnum.TaskType1)
                            {
                                // The time task shows UITask.costTime divided by 1000 with two
                                // decimals; for example, 12500 is shown as "12.50". Other task
                                // types show their value rounded up.
                                resultValList[(int)taskType - 1].text = (UIManager.GetInstance().GetGameWindowScript<UITask>(WindowID.WindowID_Task).costTime / 1000f).ToString("0.00");
                            }
                            else
                            {
                                resultValList[(int)taskType - 1].text = "" + Mathf.CeilToInt(taskDataList[i].taskValue);
                            }

                            if (taskType == ConfigData.TaskTypeEnum.TaskType4)
                            {//花费星星数量
                                costStarCount = (int)taskDataList[i].taskValue;
                            }
                            // taskCnt counts the shown rows and stamps each with its 1-based order
                            // in TaskIndex.index. Only ResetData sets it back to 0, so a second
                            // call without a reset keeps counting from the previous total.
                            taskCnt++;
                            resultList[(int)taskDataList[i].taskType - 1].gameObject.GetComponent<TaskIndex>().index = taskCnt;
                        }
                    }
                    // Re-lays out the table after rows were switched on. ShowNormalWinView
                    // repositions again as it hides and re-shows them.
                    resultTable.Reposition();

    

                    // The code before the coroutine's first yield runs right away. It captures the
                    // rows that were just activated, before it hides them.
                    StartCoroutine(ShowNormalWinView());

                }
                else
                {//失败
                    // A normal loss shows the lose panel at once, with no staged animation.
                    NGUITools.SetActive(gbLoseContent, true);
                    NGUITools.SetActive(gbWinContent, false);
                    NGUITools.SetActive(gbSpecialContent, false);

                    // Each failed task row has the labels Value1 and Value2 and, for most types,
                    // Value3. Which of them is shown depends on the task type and its numbers.
                    for (int i = 0; i < taskDataList.Count; i++)
                    {
                        ConfigData.TaskTypeEnum taskType = taskDataList[i].taskType;
                        if (taskType != ConfigData.TaskTypeEnum.TaskTypeNone)
                        {
                            NGUITools.SetActive(failResultList[(int)taskType - 1].gameObject, true);

                            if (taskType == ConfigData.TaskTypeEnum.TaskType1)
                            {
                                UILabel label1 = GameUtility.FindDeepChild<UILabel>(failResultList[(int)taskType - 1], "Value1");
                                UILabel label2 = GameUtility.FindDeepChild<UILabel>(failResultList[(int)taskType - 1], "Value2");
                                float tm = UIManager.GetInstance().GetGameWindowScript<UITask>(WindowID.WindowID_Task).costTime / 1000f;
                                // Time task: when UITask.countDown has reached 0 or below, the
                                // elapsed time goes into Value2. Otherwise it goes into Value1.
                                if (UIManager.GetInstance().GetGameWindowScript<UITask>(WindowID.WindowID_Task).countDown <= 0)
                                {
                                    label1.gameObject.SetActive(false);
                                    label2.gameObject.SetActive(true);
                                    label2.text = tm.ToString("0.00");
                                }
                                else
                                {
                                    label1.gameObject.SetActive(true);
                                    label2.gameObject.SetActive(false);
                                    label1.text = tm.ToString("0.00");
                                }
                            }
                            else if (taskType == ConfigData.TaskTypeEnum.TaskType2)
                            {
                                UILabel label1 = GameUtility.FindDeepChild<UILabel>(failResultList[(int)taskType - 1], "Value1");
                                UILabel label2 = GameUtility.FindDeepChild<UILabel>(failResultList[(int)taskType - 1], "Value2");
                                UILabel label3 = GameUtility.FindDeepChild<UILabel>(failResultList[(int)taskType - 1], "Value3");
                                // Task type 2 uses Value2 when taskValue is strictly greater than
                                // taskNeedValue, otherwise Value1. Value3 always shows "/need".
                                // Values are printed without rounding.
                                if (taskDataList[i].taskValue > taskDataList[i].taskNeedValue)
                                {
                                    label1.gameObject.SetActive(false);
                                    label2.gameObject.SetActive(true);
                                    label3.gameObject.SetActive(true);
                                    label2.text = "" + taskDataList[i].taskValue;
                                    label3.text = "/" + taskDataList[i].taskNeedValue;
                                }
                                else
                                {

                                    label1.gameObject.SetActive(true);
                                    label2.gameObject.SetActive(false);
                                    label3.gameObject.SetActive(true);
                                    label1.text = "" + taskDataList[i].taskValue;
                                    label3.text = "/" + taskDataList[i].taskNeedValue;
                                }

                            }
                            else
                            {
                                UILabel label1 = GameUtility.FindDeepChild<UILabel>(failResultList[(int)taskType - 1], "Value1");
                                UILabel label2 = GameUtility.FindDeepChild<UILabel>(failResultList[(int)taskType - 1], "Value2");
                                UILabel label3 = GameUtility.FindDeepChild<UILabel>(failResultList[(int)taskType - 1], "Value3");

                                // Every other type uses Value2 when taskValue is below
                                // taskNeedValue, otherwise Value1. Both numbers are rounded up;
                                // for example, 4.2 of 10 shows "5" and "/10".
                                if (taskDataList[i].taskValue < taskDataList[i].taskNeedValue)
                                {
                                    label1.gameObject.SetActive(false);
                                    label2.gameObject.SetActive(true);
                                    label3.gameObject.SetActive(true);
                                    label2.text = "" + Mathf.CeilToInt(taskDataList[i].taskValue);
                                    label3.text = "/" + Mathf.CeilToInt(taskDataList[i].taskNeedValue);
                                }
                                else
                                {

                                    label1.gameObject.SetActive(true);
                                    label2.gameObject.SetActive(false);
                                    label3.gameObject.SetActive(true);
                                    label1.text = "" + Mathf.CeilToInt(taskDataList[i].taskValue);
                                    label3.text = "/" + Mathf.CeilToInt(taskDataList[i].taskNeedValue);
                                }
                            }
                            // Like the win branch, this writes TaskIndex on the resultList row of
                            // the same type, not on the failResultList row.
                            taskCnt++;
                            resultList[(int)taskDataList[i].taskType - 1].gameObject.GetComponent<TaskIndex>().index = taskCnt;
                        }
                    }
                    // Re-lays out the lose table so that only the activated rows take up space.
                    failResultTable.Reposition();

           
                }

            }

            //奖励
            if (items != null)
            {
                // With items null, no reward slots are filled at all, including coin, exp and
                // honor. An empty list still fills the three fixed slots.
                StartCoroutine(FillReward(type, isWin, coin, exp, honor, items));
            }
        }

        //结果
        private IEnumerator FillReward(ConfigData.LevelTypeEnum type, bool isWin, int coin, int exp, int honor, List<PBagItem> items)
        {
            // A loss only waits one frame here and then fills rewards the same way as a win.
            if (!isWin)
                yield return 0;

            // The normal-level slots are the default. Any type not matched below, including a
            // special type, writes into the normal win panel's table.
            GameObject rewardCoin = nor_reward_coin;
            GameObject rewardExp = nor_reward_exp;
            GameObject rewardHonor = nor_reward_honor;
            UITable table = nor_reward_table;
            // The type selects which panel's reward table and three fixed slots are filled. Shenmi
            // maps to the Kapai slots, matching the sub-content that SetMatchResult shows for it.
            if (type == ConfigData.LevelTypeEnum.LevelTypeNormal)
            {
                rewardCoin = nor_reward_coin;
                rewardExp = nor_reward_exp;
                rewardHonor = nor_reward_honor;
                table = nor_reward_table;
            }
            else if (type == ConfigData.LevelTypeEnum.LevelTypeWuxian)
            {
                rewardCoin = wuxian_reward_coin;
                rewardExp = wuxian_reward_exp;
                rewardHonor = wuxian_reward_honor;
                table = wuxian_reward_table;
            }
            else if (type == ConfigData.LevelTypeEnum.LevelTypeBaoshi)
            {
                rewardCoin = gem_reward_coin;
                rewardExp = gem_reward_exp;
                rewardHonor = gem_reward_honor;
                table = gem_reward_table;
            }
            else if (type == ConfigData.LevelTypeEnum.LevelTypeShenmi)
            {
                rewardCoin = kapai_reward_coin;
                rewardExp = kapai_reward_exp;
                rewardHonor = kapai_reward_honor;
                table = kapai_reward_table;
            }

            // Children from index 3 upward are drop entries added by an earlier call. Destroying
            // them stops drops from piling up across results, while the three fixed slots are
            // kept.
            for (int i = 3; i < table.transform.childCount; i++)
            {//去掉第三个之后的物品
                Destroy(table.transform.GetChild(i).gameObject);
            }

            // Destroy takes effect only after the current frame's update. Waiting for the end of
            // the frame keeps the deleted entries out of the Reposition below.
            yield return new WaitForEndOfFrame();

            ConfigData.TaskItem item = ConfigData.instance.taskConfigs[GameData.GameTaskId];
            // A slot is shown only for an amount above zero; coin 0 hides the coin slot, but its
            // icon and count are still written below.
            NGUITools.SetActive(rewardCoin, coin > 0 ? true : false);
            NGUITools.SetActive(rewardExp, exp > 0 ? true : false);
            NGUITools.SetActive(rewardHonor, honor > 0 ? true : false);

            GameUtility.FindDeepChild<UISprite>(rewardCoin, "Icon").spriteName = "item_" + GameDefine.ItemIdCoin;
            GameUtility.FindDeepChild<UILabel>(rewardCoin, "Cnt").text = "" + coin;
            GameUtility.FindDeepChild<UISprite>(rewardExp, "Icon").spriteName = "item_" + GameDefine.ItemIdExp;
            GameUtility.FindDeepChild<UILabel>(rewardExp, "Cnt").text = "" + exp;
            GameUtility.FindDeepChild<UISprite>(rewardHonor, "Icon").spriteName = "item_" + GameDefine.ItemIdHonor;
            GameUtility.FindDeepChild<UILabel>(rewardHonor, "Cnt").text = "" + honor;


            //掉落
            for (int i = 0; i < items.Count; i++)
            {
                // Each drop is looked up in the item config. Ids with no config entry are skipped
                // silently, so the number of added entries can be lower than items.Count.
                int dropItemId = items[i].itemId;
                ConfigData.ItemStruct d_item = ConfigData.instance.GetItemByID(dropItemId);
                if (d_item != null)
                {
                    // AddChild parents a copy of rewardTemplate under the table, after the three
                    // fixed slots.
                    GameObject obj = NGUITools.AddChild(table.gameObject, rewardTemplate);
                    GameUtility.FindDeepChild<UISprite>(obj, "Icon").spriteName = "item_" + d_item.id;
                }
            }

            // Lays out the fixed slots and the new drops together, after all of them exist.
            table.Reposition();

            
        }

        //设置PK战斗结果
        public void SetPKResult(int isPKWin, int prePKScore)
        {
            // Only isPKWin == 1 counts as a win. Any other value, including 0 or 2, shows the lose
            // panel.
            if (isPKWin == 1)
            {
                NGUITools.SetActive(pkWinContent, true);
                // The coroutine is started by method name. Renaming AddScore or MinusScore means
                // updating these strings, or nothing will run.
                StartCoroutine("AddScore", prePKScore);
            }
            else
            {
                NGUITools.SetActive(pkLoseContent, true);
                StartCoroutine("MinusScore", prePKScore);
            }
        }
        /// <summary>
        /// Animated score shared by AddScore and MinusScore. Running both at once would make them
        /// overwrite each other's value.
        /// </summary>
        float tmpScore;
        /// <summary>
        /// AddScore animates the PK win bar from prePkScore up to GameData.pkScore. The bar shows
        /// progress inside the current tier, (score - tier.needScore) / width, and the tier is
        /// updated each time the animated score passes the next tier's threshold.
        /// </summary>
        private IEnumerator AddScore(int prePkScore)
        {
            // The gap is used as a rate per second, so the climb takes about one second whatever
            // its size. For example, 100 to 130 with a deltaTime of 0.02 adds 0.6 per frame, and
            // the label reads "+30".
            int addSpeed = GameData.pkScore - prePkScore;
            pkAddScore.text = "+" + (GameData.pkScore - prePkScore);
            
            ConfigData.PKItem item = ConfigData.instance.GetPKConfig(prePkScore);
            ConfigData.PKItem nextItem = ConfigData.instance.GetPkItemByID(item.id + 1);
            // Tier width is the gap to the next tier's needScore. In the top tier there is no next
            // tier, so the tier's own needScore is used instead.
            int upNeed = nextItem != null ? nextItem.needScore - item.needScore : item.needScore;
            tmpScore = prePkScore;
            // Each pass advances the score by one frame's worth, redraws the bar and tier name,
            // then yields one frame.
            while (GameData.pkScore > tmpScore)
            {
                if (nextItem != null)
                {
                    // When the next threshold is crossed, the score is clamped back to that
                    // threshold and the tier, next tier and width are reloaded. The bar then
                    // starts the new tier from 0 instead of carrying the overshoot.
                    if (tmpScore >= nextItem.needScore)
                    {
                        tmpScore = nextItem.needScore;
                        item = ConfigData.instance.GetPKConfig(tmpScore);
                        nextItem = ConfigData.instance.GetPkItemByID(item.id + 1);
                        if (nextItem != null)
                            Debug.Log("next" + nextItem.needScore);
                        upNeed = nextItem != null ? nextItem.needScore - item.needScore : item.needScore;

                    }
                    // The score is advanced after any tier change, so it can pass GameData.pkScore
                    // on the last frame. The code after the loop corrects this.
                    tmpScore += (addSpeed * Time.deltaTime);
                    if (nextItem != null)
                        Debug.Log(tmpScore + "nextitem" + nextItem.needScore);
                    // Example: tier needScore 100 and next needScore 200 give a width of 100, so
                    // an animated score of 150 sets the bar to 0.5.
                    pkWinScorePro.value = ((float)(tmpScore - item.needScore) / (float)upNeed);
                    

                   
                    
                }
                else
                {
                    // With no next tier, the bar is shown full and the coroutine ends at once. It
                    // skips the tier-name update and the final settle below.
                    pkWinScorePro.value = 1f;
                    yield break;
                }
                // The tier sprite is "word_" plus the tier id. It is refreshed every frame so that
                // it changes as soon as the tier does.
                pkWinName.spriteName = "word_" + item.id;
                pkWinName.MakePixelPerfect();
                yield return 0;
            }

            // After the loop, the bar is set from the exact final score, removing the overshoot
            // from the last frame step.
            tmpScore =  GameData.pkScore;
            item = ConfigData.instance.GetPKConfig((int)tmpScore);
            nextItem = ConfigData.instance.GetPkItemByID(item.id + 1);
            upNeed = nextItem != null ? nextItem.needScore - item.needScore : item.needScore;
            pkWinScorePro.value = ((tmpScore - item.needScore) / upNeed);

        }
       

        /// <summary>
        /// MinusScore mirrors AddScore for a loss. It moves the PK lose bar down from prePkScore to
        /// GameData.pkScore in about one second, at a per-second rate equal to the drop.
        /// </summary>
        private IEnumerator MinusScore(int prePkScore)
        {
            // For example, 130 down to 100 gives a rate of 30 per second, and the label reads
            // "-30".
            int minusSpeed = prePkScore - GameData.pkScore;
            pkMinusScore.text = "-" + (prePkScore - GameData.pkScore);
            ConfigData.PKItem item = ConfigData.instance.GetPKConfig(prePkScore);
            ConfigData.PKItem nextItem = ConfigData.instance.GetPkItemByID(item.id + 1);
            int upNeed = nextItem != null ? nextItem.needScore - item.needScore : item.needScore;
            tmpScore = prePkScore;
            // Runs while the animated score is still above the final score. Each pass yields one
            // frame.
            while (GameData.pkScore < tmpScore)
            {
                if (nextItem != null)
                {
                    // The tier is re-derived from the score only after the score has fallen below
                    // the tier's threshold, and only if that tier has canDown == 1. Otherwise the
                    // tier is kept and the bar keeps measuring against it.
                    if (tmpScore < item.needScore && item.canDown == 1)
                    {
                        item = ConfigData.instance.GetPKConfig(tmpScore);
                        nextItem = ConfigData.instance.GetPkItemByID(item.id + 1);
                        upNeed = nextItem != null ? nextItem.needScore - item.needScore : item.needScore;
                    }
                    // The decrement comes after the tier check, so the tier switch shows up one
                    // frame after the threshold is crossed.
                    tmpScore -= (minusSpeed * Time.deltaTime);
                    pkLoseScorePro.value = ((float)(tmpScore - item.needScore) / (float)upNeed);
                }
                else
                {
                    // With no next tier the bar is set full and the coroutine ends, as in
                    // AddScore.
                    pkLoseScorePro.value = 1f;
                    yield break;
                }
                pkLoseName.spriteName = "word_" + item.id;
                pkLoseName.MakePixelPerfect();
                yield return 0;
            }
            // Final settle from the exact score. The tier lookup result is stored in it, while
            // item and nextItem still describe the last tier from the loop.
            tmpScore = GameData.pkScore;
            ConfigData.PKItem it = ConfigData.instance.GetPKConfig(tmpScore);
            nextItem = ConfigData.instance.GetPkItemByID(item.id + 1);
            upNeed = nextItem != null ? nextItem.needScore - item.needScore : item.needScore;
            pkLoseScorePro.value = ((tmpScore - item.needScore) / upNeed);
            yield return 0;
        }

        /// <summary>
        /// Replay handler for the normal, lose and special panels. It clears task rows first, then
        /// either restarts the current level or refuses.
        /// </summary>
        void OnReplayBtn(GameObject obj)
        {
            // Resetting first clears taskCnt and hides all task rows, so the next result starts
            // from an empty table.
            ResetWindow();

            // Only normal levels have a play-count limit checked here. Other level types restart
            // without any check.
            if (ConfigData.instance.taskConfigs[GameData.GameTaskId].type == ConfigData.LevelTypeEnum.LevelTypeNormal)
            {

                // With one or more plays left, the CarPlace window opens and the game restarts.
                // Any count of 0 or less shows a message instead.
                if (GameData.GetLevelCanPlayCnt(GameData.GameTaskId) > 0)
                {
                    UIManager.GetInstance().ShowWindow(WindowID.WindowID_CarPlace);
                    GameAttribute.gameAttribute.RestartGame();
                }
                else
                {
                    // Shows the localized "time_not_enough" text through a message box. Neither
                    // the window nor the game changes.
                    UIManager.GetInstance().ShowMessageBox(OTManager.Get("time_not_enough"), 2f);

                }
            }
            else
            {
                // Special levels always restart, with no count check.
                UIManager.GetInstance().ShowWindow(WindowID.WindowID_CarPlace);
                GameAttribute.gameAttribute.RestartGame();
            }

        }

        /// <summary>
        /// The base reset runs first, then this window's own task-row state is cleared.
        /// </summary>
        public override void ResetWindow()
        {
            base.ResetWindow();
            ResetData();
        }

        /// <summary>
        /// Sets taskCnt back to 0 and hides all 8 rows in both task tables. Stars, rewards and the
        /// special panel are not touched here.
        /// </summary>
        void ResetData()
        {
            taskCnt = 0;
            // Uses TASK_TYPE_COUNT, not the list counts, so both lists must hold 8 rows, as
            // InitWindowOnAwake builds them.
            for (int i = 0; i < TASK_TYPE_COUNT; i++)
            {
                NGUITools.SetActive(resultList[i], false);
                NGUITools.SetActive(failResultList[i], false);
            }


        }

        // 依次显示奖励界面
        private IEnumerator ShowNormalWinView()
        {
            // ShowNormalWinView plays the normal-win reveal. The panel appears with everything
            // hidden, then the title, stars, each task row, the first-clear marker and the reward
            // panel appear in turn.
            NGUITools.SetActive(gbLoseContent, false);
            NGUITools.SetActive(gbWinContent, true);
            NGUITools.SetActive(gbSpecialContent, false);

            // imageWin, the stars, the active task rows, the reward panel and the first-clear
            // marker all start hidden.
            GameObject imageWin = GameUtility.FindDeepChild(gbWinContent, "imageWin").gameObject;
            imageWin.SetActive(false);
            Stars.SetActive(false);
            // Remembers which rows SetMatchResult activated, in table order, so that they can be
            // shown one by one later.
            List<GameObject> results = new List<GameObject>();
            for (int i = 0; i < resultList.Count; i++)
            {
                if (resultList[i].activeSelf)
                {
                    results.Add(resultList[i]);
                    resultList[i].SetActive(false);
                }
            }
            // Re-lays out with the rows hidden, so that each reveal below adds one row to the
            // layout.
            resultTable.Reposition();
            GameObject rewardBg = GameUtility.FindDeepChild(gbWinContent, "RewardBg").gameObject;
            rewardBg.SetActive(false);
            firstDone.SetActive(false);

            // Fixed delays: 0.2 s before the title, 0.4 s before the stars, and 0.4 s between
            // later steps. The clock is scaled game time, since WaitForSeconds is used.
            yield return new WaitForSeconds(0.2f);

            imageWin.SetActive(true);

            yield return new WaitForSeconds(0.4f);

            Stars.SetActive(true);
            //显示星星
            ConfigData.TaskItem currentTaskItem = ConfigData.instance.taskConfigs[GameData.GameTaskId];
            // The star count comes from the task's id, mapId and levelId. For example, id 32 with
            // mapId 2 and levelId 2 gives 32 - 27 - 3 = 2.
            int starNum = currentTaskItem.id - 27 * (currentTaskItem.mapId - 1) - 3 * (currentTaskItem.levelId - 1);
            // With 2 stars, the Stars group moves sideways by half the gap between star 0 and star
            // 1, so the pair is centred. Any other count resets the group's x to 0.
            if (starNum == 2)
            {
                Stars.transform.localPosition = new Vector3((stars[0].transform.localPosition.x - stars[1].transform.localPosition.x) / 2, Stars.transform.localPosition.y, Stars.transform.localPosition.z);
            }
            else
            {
                Stars.transform.localPosition = new Vector3(0, Stars.transform.localPosition.y, Stars.transform.localPosition.z);
            }

            // All three stars are hidden before the drop animation, whatever state they were left
            // in.
            for (int i = 0; i < stars.Count; i++)
            {
                stars[i].SetActive(false);
            }
            // A count of 1 animates only star 0. Any other value, including 0 or more than 3,
            // takes the else path and animates at least stars 1 and 0.
            if (starNum == 1)
            {
                stars[0].SetActive(true);

                Vector3 pos = stars[0].transform.localPosition;
                int offsetY = 300;
                float scale = 1.9f;
                // offsetY goes 300, 280, ..., 0, which is 16 frames. The scale goes from 1.9 down
                // to 1.0 on the last frame, so the star falls into place and shrinks to normal
                // size.
                while (offsetY >= 0)
                {   
                    stars[0].transform.localPosition = new Vector3(pos.x, pos.y - offsetY, pos.z);
                    stars[0].transform.localScale = new Vector3(scale, scale, 1f);
                    offsetY -= 20;
                    scale -= 0.06f;
                   

                    yield return 0;
                }
                // The star sound plays once per star, after its drop ends.
                SoundManager.instance.PlayingSound(SoundManager.SoundType.SOUND_RESULT_STAR);
            }
            else
            {
                // Two or more stars: star 1 drops first, then star 0, then star 2 when the count
                // is exactly 3.
                stars[1].SetActive(true);

                Vector3 pos = stars[1].transform.localPosition;
                int offsetY = 300;
                // Star 1 starts at star 0's x position, because pos.x + offsetX equals stars[0].x.
                float offsetX = stars[0].transform.localPosition.x - stars[1].transform.localPosition.x;
                // offsetX shrinks by one fifteenth per frame, so it reaches 0 on the 16th frame,
                // together with offsetY. The star then ends exactly at its stored position.
                float eachX = offsetX / 15;
                float scale = 1.9f;
                while (offsetY >= 0)
                {


                    // The star moves down and sideways together. Because it ends back at pos, its
                    // position does not drift across repeated results.
                    stars[1].transform.localPosition = new Vector3(pos.x + offsetX, pos.y - offsetY, pos.z);
                    stars[1].transform.localScale = new Vector3(scale, scale, 1f);
                    offsetY -= 20;
                    scale -= 0.06f;
                    offsetX -= eachX;


                    yield return 0;
                }
                SoundManager.instance.PlayingSound(SoundManager.SoundType.SOUND_RESULT_STAR);
                // Star 0 then falls straight down with the same 16-frame drop and shrink used in
                // the single-star case.
                stars[0].SetActive(true);

                pos = stars[0].transform.localPosition;
                offsetY = 300;
                scale = 1.9f;
                while (offsetY >= 0)
                {

                    stars[0].transform.localPosition = new Vector3(pos.x, pos.y - offsetY, pos.z);
                    stars[0].transform.localScale = new Vector3(scale, scale, 1f);
                    offsetY -= 20;
                    scale -= 0.06f;
                  

                    yield return 0;
                }
                SoundManager.instance.PlayingSound(SoundManager.SoundType.SOUND_RESULT_STAR);

                // Only exactly 3 shows the third star. A count of 2 stops after star 0.
                if (starNum == 3)
                {
                    stars[2].SetActive(true);

                    pos = stars[2].transform.localPosition;
                    offsetY = 300;
                    // Star 2 also starts at star 0's x, because pos.x - offsetX equals stars[0].x.
                    // It then slides to its own position over 16 frames.
                    offsetX = stars[2].transform.localPosition.x - stars[0].transform.localPosition.x;
                    eachX = offsetX / 15;
                    scale = 1.9f;
                    while (offsetY >= 0)
                    {


                        // Uses the same per-frame steps as star 1, with the sign reversed so that
                        // it moves the other way.
                        stars[2].transform.localPosition = new Vector3(pos.x - offsetX, pos.y - offsetY, pos.z);
                        stars[2].transform.localScale = new Vector3(scale, scale, 1f);
                        offsetY -= 20;
                        scale -= 0.06f;
                        offsetX -= eachX;


                        yield return 0;
                    }
                    SoundManager.instance.PlayingSound(SoundManager.SoundType.SOUND_RESULT_STAR);
                }
            }
            // Pause between the stars and the task rows.
            yield return new WaitForSeconds(0.4f);

            // Shows the saved task rows one at a time, re-laying out the table after each and
            // waiting 0.4 s between them. If no task was active, this step is skipped.
            for (int i = 0; i < results.Count; i++)
            {
                results[i].SetActive(true);
                resultTable.Reposition();
                yield return new WaitForSeconds(0.4f);
            }


            // The first-clear marker is shown only when GameData.isFirstTimePlayTask is true, and
            // it stays hidden otherwise.
            NGUITools.SetActive(firstDone, GameData.isFirstTimePlayTask?true:false);
            
            yield return new WaitForSeconds(0.4f);
            // The reward panel appears last. FillReward may already have filled it while it was
            // hidden.
            rewardBg.SetActive(true);


            yield return 0;


        }



	}
}
