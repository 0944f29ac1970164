/*
 * Drives the chapter map screen: three chapters, each a Charpter_N subtree with eight regular
 * mission nodes, a boss node, three special-mode nodes and eight arrows. Any assignment to curMap
 * runs UpdateMapList, which recounts cleared normal levels for the star label, rebuilds the node
 * list through InitMission and places the friend-progress button. InitMission reads task configs
 * and saved records into a MissionStarItem on each node and picks which of its disable, able and
 * highlight children show. InitEvent then wires the clicks that OnMissionSelect checks against
 * lock state and car level. InitWindowOnAwake must run first, since the later methods use the
 * widget references it looks up.
 */
using System.Collections.Generic;

using UnityEngine;
namespace BriroFen
{
    public class UIRisk : UIBaseWindow
    {
        /// <summary>
        /// Number of chapters; CheckBtnStatus hides the right arrow on this chapter and InitMission
        /// toggles Charpter_1 through Charpter_MAP_COUNT.
        /// </summary>
        private const int MAP_COUNT = 3;
        /// <summary>
        /// Filled by InitMission in a fixed order, so a node's index is its levelID - 1:
        /// Mission_1..Mission_8 at 0..7, boss at 8, then Wuxian, Houzidao and Kapai at 9..11.
        /// </summary>
        List<GameObject> missionList = new List<GameObject>();
        /// <summary>
        /// The eight arrow sprites of the current chapter; index i holds line_(i + 1)/arrow.
        /// </summary>
        List<UISprite> lineList = new List<UISprite>();
        GameObject mission_1;
        GameObject mission_2;
        GameObject mission_3;
        GameObject mission_4;
        GameObject mission_5;
        GameObject mission_6;
        GameObject mission_7;
        GameObject mission_8;
        GameObject mission_Boss;
        GameObject mission_Houzidao;
        GameObject mission_Wuxian;
        GameObject mission_Kapai;

        GameObject btnLeft;
        GameObject btnRight;
        GameObject btnCoinAdd;
        GameObject btnDiamond;
        UILabel lblCoin;
        UILabel lblDiamond;
        GameObject btnBack;

        GameObject btnTmp;

        /// <summary>
        /// 1-based chapter index. The backing field is only written here and in the setter, so
        /// every assignment to curMap triggers a full UpdateMapList refresh.
        /// </summary>
        private int _curMap = 1;
        public int curMap
        {
            get { return _curMap; }
            set
            {
                _curMap = value;
                UpdateMapList();
            }
        }

        public GameObject gmWindow;
        UILabel starCnt;
        GameObject lblCharpterName;

        GameObject btnHeads;
        public override void ShowWindow()
        {
            base.ShowWindow();
            // The current task's mapId opens the screen on that chapter; assigning through the
            // property is what refreshes stars, nodes and the friend button, leaving only the
            // currency labels to update.
            curMap = ConfigData.instance.taskConfigs[GameData.GameTaskId].mapId;
            UpdateTopData();
        }
        /// <summary>
        /// Counts normal-type task configs in the given chapter whose saved record, looked up at id
        /// - 1, equals exactly 1; each config adds at most one. For example, three normal configs
        /// in map 2 with records 1, 0 and 1 give 2.
        /// </summary>
        public int GetStar(int mapID)
        {
            int cnt = 0;
            for (int i = 0; i < ConfigData.instance.taskConfigs.Count; i++)
            {
                if (ConfigData.instance.taskConfigs[i].type == ConfigData.LevelTypeEnum.LevelTypeNormal &&
                    ConfigData.instance.taskConfigs[i].mapId == mapID &&

                    GameData.GetMapLevelRecord(ConfigData.instance.taskConfigs[i].id - 1) == 1)
                {
                    cnt++;
                }
            }
            return cnt;
        }
        /// <summary>
        /// Copies the coin and diamond totals into the top bar; ShowWindow calls it each time the
        /// window opens.
        /// </summary>
        public void UpdateTopData()
        {
            lblCoin.text = GameData.coin.ToString();
            lblDiamond.text = GameData.diamond.ToString();
        }
        /// <summary>
        /// Looks up child widgets by path under this window and wires their click handlers;
        /// windowID is set before the base call runs.
        /// </summary>
        public override void InitWindowOnAwake()
        {
            windowID = WindowID.WindowID_Risk;

            base.InitWindowOnAwake();

            btnLeft = GameUtility.FindDeepChild(this.gameObject, "Center/btnLeft").gameObject;
            btnRight = GameUtility.FindDeepChild(this.gameObject, "Center/btnRight").gameObject;
            btnBack = GameUtility.FindDeepChild(this.gameObject, "btnBack").gameObject;
            lblCharpterName = GameUtility.FindDeepChild(this.gameObject, "Top/dikuang_chapter/Label").gameObject;

            btnTmp = GameUtility.FindDeepChild(this.gameObject, "Bottom/btnGetReward").gameObject;

            btnCoinAdd = GameUtility.FindDeepChild(this.gameObject, "Top/Coin/btnPlus").gameObject;
            btnDiamond = GameUtility.FindDeepChild(this.gameObject, "Top/Diamond/btnPlus").gameObject;

            lblCoin = GameUtility.FindDeepChild<UILabel>(this.gameObject, "Top/Coin/cnt");
            lblDiamond = GameUtility.FindDeepChild<UILabel>(this.gameObject, "Top/Diamond/cnt");
            
            btnHeads = GameUtility.FindDeepChild(this.gameObject, "btnHeads").gameObject;
            
            starCnt = GameUtility.FindDeepChild<UILabel>(this.gameObject, "Bottom/StarBg/Label");


            UIEventListener.Get(btnLeft).onClick = TurnLeft;
            UIEventListener.Get(btnRight).onClick = TurnRight;
            UIEventListener.Get(btnBack).onClick = (obj) => { UIManager.GetInstance().ReturnWindow(); };

            // The coin plus button only activates gmWindow and logs the current task id; it does
            // not change the coin total.
            UIEventListener.Get(btnCoinAdd).onClick = (obj) =>
            {
                NGUITools.SetActive(gmWindow, true);
                Debug.Log(GameData.GameTaskId);
            };
            // The friend button starts hidden; ShowHeadsBtn turns it on only when the friend
            // progress falls in the shown chapter.
            btnHeads.gameObject.SetActive(false);
            UIEventListener.Get(btnHeads).onClick = (obj) =>
            {
                UIManager.GetInstance().ShowWindow(WindowID.WindowID_FriendRisk);
            };
            // Activates the chapter for the value curMap currently holds, which starts at 1;
            // InitMission later hides every other chapter.
            GameObject showMissionList = GameUtility.FindDeepChild(this.gameObject, "Charpter_" + curMap).gameObject;
            NGUITools.SetActive(showMissionList, true);
            CheckBtnStatus();
            InitWindowData();
        }
        /// <summary>
        /// Both arrows are shown first, then the left one is hidden on chapter 1 and the right one
        /// on chapter MAP_COUNT; for example, curMap = 2 leaves both visible.
        /// </summary>
        private void CheckBtnStatus()
        {
            NGUITools.SetActive(btnLeft.gameObject, true);
            NGUITools.SetActive(btnRight.gameObject, true);
            if (curMap == 1)
            {
                NGUITools.SetActive(btnLeft.gameObject, false);
            }
            else if (curMap == MAP_COUNT)
            {
                NGUITools.SetActive(btnRight.gameObject, false);
            }
        }
        /// <summary>
        /// Decrementing curMap already runs UpdateMapList through the setter, before the chapter
        /// objects are swapped; the call at the end runs it again. There is no lower bound check
        /// here, the left button being hidden on chapter 1 by CheckBtnStatus.
        /// </summary>
        public void TurnLeft(GameObject o)
        {
            curMap--;
            GameObject nowMap = GameUtility.FindDeepChild(this.gameObject, "Charpter_" + curMap).gameObject;
            GameObject lastMap = GameUtility.FindDeepChild(this.gameObject, "Charpter_" + (curMap + 1)).gameObject;
            NGUITools.SetActive(nowMap, true);
            NGUITools.SetActive(lastMap, false);
            CheckBtnStatus();
            UpdateMapList();
        }
        public void TurnRight(GameObject o)
        {
            // Moving on requires the current chapter's GetStar count to reach
            // mapConfigs[curMap].needStar; e.g. with needStar 20 and 18 cleared, the message box
            // shows 20 and curMap stays unchanged.
            int starNumber = GetStar(curMap);
            if (starNumber >= ConfigData.instance.mapConfigs[curMap].needStar)
            {
                curMap++;
                GameObject lastMap = GameUtility.FindDeepChild(this.gameObject, "Charpter_" + (curMap - 1)).gameObject;
                GameObject nowMap = GameUtility.FindDeepChild(this.gameObject, "Charpter_" + curMap).gameObject;
                NGUITools.SetActive(lastMap, false);
                NGUITools.SetActive(nowMap, true);
            }
            else
            {
                UIManager.GetInstance().ShowMessageBox(OTManager.Get("need_star_enough", new string[] { ConfigData.instance.mapConfigs[curMap].needStar.ToString() }), string.Empty,
                    (obj) => { UIManager.GetInstance().CloseMessageBox(); }, string.Empty
                    , (obj) => { UIManager.GetInstance().CloseMessageBox(); }, new Vector3(0, 0, 0), 0, NGUIText.Alignment.Center);
            }
            // These run on both branches, so a refused move still refreshes the current chapter.
            CheckBtnStatus();
            UpdateMapList();
        }
        public void UpdateMapList()
        {
            // GameData.star is overwritten with this chapter's count, so it reflects whichever
            // chapter was last shown; the denominator is a fixed 27 for every chapter.
            GameData.star = GetStar(curMap);
            starCnt.text = GameData.star.ToString() + "/27";
            InitMission(curMap);
            ShowHeadsBtn();
        }
        public override void InitWindowData()
        {
            base.InitWindowData();
            preWindowID = WindowID.WindowID_MainMenu;
            windowData.windowType = UIWindowType.Normal;
            windowData.showMode = UIWindowShowMode.HideOther;
            InitMission(curMap);
        }
        /// <summary>
        /// Rebuilds node state for one chapter. Node lookups use the map argument, while config
        /// matching, mapID and chapter visibility below read curMap; the shown callers pass curMap.
        /// </summary>
        public void InitMission(int map)
        {
            // Keeps the arrows in step when this is reached from InitWindowData rather than
            // through a page turn.
            CheckBtnStatus();
            missionList.Clear();

            mission_1 = GameUtility.FindDeepChild(this.gameObject, "Charpter_" + map + "/Missions/Mission_1").gameObject;
            missionList.Add(mission_1);
            mission_2 = GameUtility.FindDeepChild(this.gameObject, "Charpter_" + map + "/Missions/Mission_2").gameObject;
            missionList.Add(mission_2);
            mission_3 = GameUtility.FindDeepChild(this.gameObject, "Charpter_" + map + "/Missions/Mission_3").gameObject;
            missionList.Add(mission_3);
            mission_4 = GameUtility.FindDeepChild(this.gameObject, "Charpter_" + map + "/Missions/Mission_4").gameObject;
            missionList.Add(mission_4);
            mission_5 = GameUtility.FindDeepChild(this.gameObject, "Charpter_" + map + "/Missions/Mission_5").gameObject;
            missionList.Add(mission_5);
            mission_6 = GameUtility.FindDeepChild(this.gameObject, "Charpter_" + map + "/Missions/Mission_6").gameObject;
            missionList.Add(mission_6);
            mission_7 = GameUtility.FindDeepChild(this.gameObject, "Charpter_" + map + "/Missions/Mission_7").gameObject;
            missionList.Add(mission_7);
            mission_8 = GameUtility.FindDeepChild(this.gameObject, "Charpter_" + map + "/Missions/Mission_8").gameObject;
            missionList.Add(mission_8);

            mission_Boss = GameUtility.FindDeepChild(this.gameObject, "Charpter_" + map + "/Missions/Mission_boss").gameObject;
            missionList.Add(mission_Boss);

            mission_Wuxian = GameUtility.FindDeepChild(this.gameObject, "Charpter_" + map + "/Missions/Mission_Wuxian").gameObject;
            missionList.Add(mission_Wuxian);
            mission_Houzidao = GameUtility.FindDeepChild(this.gameObject, "Charpter_" + map + "/Missions/Mission_Houzidao").gameObject;
            missionList.Add(mission_Houzidao);
            mission_Kapai = GameUtility.FindDeepChild(this.gameObject, "Charpter_" + map + "/Missions/Mission_Kapai").gameObject;
            missionList.Add(mission_Kapai);
            lineList.Clear();
            // Exactly eight arrows are collected, one per regular mission; the boss and special
            // nodes get none.
            for (int i = 0; i < 8; i++)
            {
                UISprite uiSprite = GameUtility.FindDeepChild<UISprite>(this.gameObject, "Charpter_" + map + "/Line/line_" + (i + 1) + "/arrow");
                lineList.Add(uiSprite);
            }
            int unlockedCnt = 0;

            for (int i = 0; i < missionList.Count; i++)
            {
                // A node keeps one MissionStarItem across rebuilds, the one GetComponent returns
                // elsewhere; isCanPlay and starLevel start again from their initial state.
                MissionStarItem star = missionList[i].GetComponent<MissionStarItem>();
                if (star == null)
                {
                    star = missionList[i].AddComponent<MissionStarItem>();
                }
                star.isCanPlay = false;
                star.starLevel = 0;
                // mapID and levelID (i + 1) are what InitEvent and OnMissionSelect later use to
                // find configs and the node; levelID 9 is the boss, 10 to 12 the special modes.
                star.mapID = curMap;
                star.levelID = i + 1;
                // A node can match several configs with the same levelId and mapId; each is
                // checked for unlock and each cleared one adds a star.
                for (int j = 0; j < ConfigData.instance.taskConfigs.Count; j++)
                {
                    // i <= 8 covers the eight regular nodes and the boss: these get unlock state,
                    // a highlight reset and stars.
                    if (i <= 8 && ConfigData.instance.taskConfigs[j].levelId == i + 1 && ConfigData.instance.taskConfigs[j].mapId == curMap)
                    {
                        // Once any matching config is playable, later ones no longer change the
                        // node's look; a locked config met earlier is overwritten when an unlocked
                        // one arrives.
                        if (!star.isCanPlay)
                        {
                            if (GameData.CanPlayThisLevel(ConfigData.instance.taskConfigs[j].id - 1))
                            {
                                star.isCanPlay = true;
                                // unlockedCnt counts unlocked regular/boss nodes. It is later used
                                // as the position of the newest unlocked node, which assumes
                                // unlocks are contiguous from Mission_1.
                                unlockedCnt++;
                                NGUITools.SetActive(GameUtility.FindDeepChild(missionList[i], "disable").gameObject, false);
                                NGUITools.SetActive(GameUtility.FindDeepChild(missionList[i], "able").gameObject, true);
                                NGUITools.SetActive(GameUtility.FindDeepChild(missionList[i], "highlight").gameObject, false);
                            }
                            else
                            {
                                NGUITools.SetActive(GameUtility.FindDeepChild(missionList[i], "disable").gameObject, true);
                                NGUITools.SetActive(GameUtility.FindDeepChild(missionList[i], "able").gameObject, false);
                                NGUITools.SetActive(GameUtility.FindDeepChild(missionList[i], "highlight").gameObject, false);
                            }
                        }
                        // Any nonzero record counts here, unlike GetStar which needs exactly 1;
                        // e.g. three matching configs with records 1, 2 and 0 give starLevel 2.
                        if (GameData.GetMapLevelRecord(ConfigData.instance.taskConfigs[j].id - 1) != 0)
                        {
                            star.starLevel++;
                        }
                        // Exactly one star child is shown: star_1, star_2 or star_3 by count, with
                        // 3 or more showing star_3. This runs after each matching config, so the
                        // last pass decides what stays visible.
                        if (missionList[i].gameObject.GetComponent<MissionStarItem>().starLevel == 0)
                        {
                            NGUITools.SetActive(GameUtility.FindDeepChild(missionList[i].gameObject, "star_1").gameObject, false);
                            NGUITools.SetActive(GameUtility.FindDeepChild(missionList[i].gameObject, "star_2").gameObject, false);
                            NGUITools.SetActive(GameUtility.FindDeepChild(missionList[i].gameObject, "star_3").gameObject, false);
                        }
                        else if (missionList[i].gameObject.GetComponent<MissionStarItem>().starLevel == 1)
                        {
                            NGUITools.SetActive(GameUtility.FindDeepChild(missionList[i].gameObject, "star_1").gameObject, true);
                            NGUITools.SetActive(GameUtility.FindDeepChild(missionList[i].gameObject, "star_2").gameObject, false);
                            NGUITools.SetActive(GameUtility.FindDeepChild(missionList[i].gameObject, "star_3").gameObject, false);
                        }
                        else if (missionList[i].gameObject.GetComponent<MissionStarItem>().starLevel == 2)
                        {
                            NGUITools.SetActive(GameUtility.FindDeepChild(missionList[i].gameObject, "star_1").gameObject, false);
                            NGUITools.SetActive(GameUtility.FindDeepChild(missionList[i].gameObject, "star_2").gameObject, true);
                            NGUITools.SetActive(GameUtility.FindDeepChild(missionList[i].gameObject, "star_3").gameObject, false);
                        }
                        else
                        {
                            NGUITools.SetActive(GameUtility.FindDeepChild(missionList[i].gameObject, "star_1").gameObject, false);
                            NGUITools.SetActive(GameUtility.FindDeepChild(missionList[i].gameObject, "star_2").gameObject, false);
                            NGUITools.SetActive(GameUtility.FindDeepChild(missionList[i].gameObject, "star_3").gameObject, true);
                        }
                    }
                    else if (i > 8 && ConfigData.instance.taskConfigs[j].levelId == i + 1 && ConfigData.instance.taskConfigs[j].mapId == curMap)
                    {
                        if (!star.isCanPlay)
                        {
                            if (GameData.CanPlayThisLevel(ConfigData.instance.taskConfigs[j].id - 1))
                            {
                                star.isCanPlay = true;
                                NGUITools.SetActive(GameUtility.FindDeepChild(missionList[i], "disable").gameObject, false);
                                NGUITools.SetActive(GameUtility.FindDeepChild(missionList[i], "able").gameObject, true);
                            }
                            else
                            {
                                NGUITools.SetActive(GameUtility.FindDeepChild(missionList[i], "disable").gameObject, true);
                                NGUITools.SetActive(GameUtility.FindDeepChild(missionList[i], "able").gameObject, false);
                            }
                        }
                    }
                }
            }
            // With nothing unlocked the first node is still highlighted, which also turns off its
            // disable child, so OnMissionSelect lets it be picked.
            if (unlockedCnt == 0)
            {
                unlockedCnt = 1;
            }

            // The highlight replaces both disable and able on the newest node. unlockedCnt is at
            // most 9 (eight regular plus boss), so the index stays inside missionList.
            NGUITools.SetActive(GameUtility.FindDeepChild(missionList[unlockedCnt - 1], "disable").gameObject, false);
            NGUITools.SetActive(GameUtility.FindDeepChild(missionList[unlockedCnt - 1], "able").gameObject, false);
            NGUITools.SetActive(GameUtility.FindDeepChild(missionList[unlockedCnt - 1], "highlight").gameObject, true);
            // Arrows before the highlighted node are shown, the rest are hidden. For example,
            // unlockedCnt = 3 shows line_1 and line_2 and hides line_3..line_8.
            for (int i = 0; i < unlockedCnt - 1; i++)
            {
                NGUITools.SetActive(lineList[i].gameObject, true);
            }
            // When unlockedCnt is 9 this loop does not run and all eight arrows stay shown.
            for (int i = unlockedCnt - 1; i < 8; i++)
            {
                NGUITools.SetActive(lineList[i].gameObject, false);
            }
            lblCharpterName.GetComponent<UILabel>().text = GetChapterName(curMap);
            // Only Charpter_curMap stays active; e.g. curMap = 2 hides Charpter_1 and Charpter_3.
            for (int i = 0; i < MAP_COUNT; i++)
            {
                if (i == curMap - 1)
                {
                    NGUITools.SetActive(GameUtility.FindDeepChild(this.gameObject, "Charpter_" + (i + 1)).gameObject, true);
                }
                else
                {
                    NGUITools.SetActive(GameUtility.FindDeepChild(this.gameObject, "Charpter_" + (i + 1)).gameObject, false);
                }
            }
            // Handlers are wired after every node has its MissionStarItem, which InitEvent reads
            // without a null check.
            InitEvent();
        }
        string chapterName;
        /// <summary>
        /// Values outside 1..3 fall through and return whatever chapterName held from the previous
        /// call, null before the first.
        /// </summary>
        public string GetChapterName(int mapID)
        {
            if (mapID == 1)
            {
                chapterName = OTManager.Get("kindom_of_rose");
            }
            else if (mapID == 2)
            {
                chapterName = OTManager.Get("kindom_of_buck");
            }
            else if (mapID == 3)
            {
                chapterName = OTManager.Get("kindom_of_yuri");
            }
            return chapterName;
        }
        WindowID matchingwindowID;
        /// <summary>
        /// Maps GameData.gameMode to its matching window id; an unrecognised mode returns the id
        /// from the previous call, or the enum's default value before any match.
        /// </summary>
        public WindowID GetMatchiWindow()
        {
            if (GameData.gameMode == GameDefine.GameModePutong)
            {
                matchingwindowID = WindowID.WindowID_Matching_Normal;
            }
            else if (GameData.gameMode == GameDefine.GameModeZhanche)
            {
                matchingwindowID = WindowID.WindowID_Matching_Zhanche;
            }
            else if (GameData.gameMode == GameDefine.GameModeZhancheBoss)
            {
                matchingwindowID = WindowID.WindowID_Matching_Zhanche_Boss;
            }
            else if (GameData.gameMode == GameDefine.GameModeWuxian)
            {
                matchingwindowID = WindowID.WindowID_Matching_Wuxian;
            }
            else if (GameData.gameMode == GameDefine.GameModeHouzidao)
            {
                matchingwindowID = WindowID.WindowID_Matching_Houzidao;
            }
            else if (GameData.gameMode == GameDefine.GameModeKapai)
            {
                matchingwindowID = WindowID.WindowID_Matching_Kapai;
            }
            return matchingwindowID;

        }
        /// <summary>
        /// Copies needLv from the first config matching each node's levelID and mapID; with no
        /// match the node keeps its old needLv. onClick is assigned rather than added, so repeated
        /// rebuilds leave one handler per node.
        /// </summary>
        public void InitEvent()
        {
            for (int i = 0; i < missionList.Count; i++)
            {
                MissionStarItem star = missionList[i].GetComponent<MissionStarItem>();
                for (int j = 0; j < ConfigData.instance.taskConfigs.Count; j++)
                {
                    if (ConfigData.instance.taskConfigs[j].levelId == star.levelID && ConfigData.instance.taskConfigs[j].mapId == star.mapID)
                    {
                        star.needLv = ConfigData.instance.taskConfigs[j].needLv;
                        break;
                    }
                }
                UIEventListener.Get(missionList[i]).onClick = OnMissionSelect;
            }
        }


        /// <summary>
        /// The node's disable child, set by InitMission, is the lock test. levelID below 10 covers
        /// the regular and boss nodes, which also need the car's level to reach needLv.
        /// </summary>
        private void OnMissionSelect(GameObject o)
        {
            MissionStarItem star = o.GetComponent<MissionStarItem>();
            if (star.levelID < 10)
            {
                // missionList[levelID - 1] is the clicked node itself, since InitMission set
                // levelID to its index plus one.
                if (GameUtility.FindDeepChild(missionList[star.levelID - 1], "disable").gameObject.activeSelf)
                {
                    UIManager.GetInstance().ShowMessageBox(OTManager.Get("complete_front_mission"), string.Empty,
                        (obj) => { UIManager.GetInstance().CloseMessageBox(); }, string.Empty
                        , (obj) => { UIManager.GetInstance().CloseMessageBox(); }, new Vector3(0, 0, 0), 0, NGUIText.Alignment.Center);
                }
                else if (GameData.myCar.lv >= star.needLv)
                {
                    // The confirm window is shown first, then its script receives the chosen map
                    // and level.
                    UIManager.GetInstance().ShowWindow(WindowID.WindowID_Mission_Confirm);
                    UIManager.GetInstance().GetGameWindowScript<UIMissionConfirm>(WindowID.WindowID_Mission_Confirm).SetMissionInf(star.mapID, star.levelID);
                }
                else
                {
                    // The second button closes the box and opens the car modification window.
                    UIManager.GetInstance().ShowMessageBox(OTManager.Get("car_need_enough_level", new string[] { star.needLv.ToString() }), "common_close_button",
                        (obj) => { UIManager.GetInstance().CloseMessageBox(); }, "common_update"
                        , (obj) => { UIManager.GetInstance().CloseMessageBox(); UIManager.GetInstance().ShowWindow(WindowID.WindowID_CarModify); }, new Vector3(0, 0, 0), 0, NGUIText.Alignment.Center);
                }
            }
            else
            {
                // A locked special node gets the car-level message rather than the front-mission
                // one, and an unlocked one skips the needLv check.
                if (GameUtility.FindDeepChild(missionList[star.levelID - 1], "disable").gameObject.activeSelf)
                {
                    UIManager.GetInstance().ShowMessageBox(OTManager.Get("car_need_enough_level", new string[] { star.needLv.ToString() }), "common_close_button",
                        (obj) => { UIManager.GetInstance().CloseMessageBox(); }, "common_update"
                        , (obj) => { UIManager.GetInstance().CloseMessageBox(); UIManager.GetInstance().ShowWindow(WindowID.WindowID_CarModify); }, new Vector3(0, 0, 0), 0, NGUIText.Alignment.Center);
                }
                else
                {
                    // Outside chapter 1 an unlocked special node only shows the coming_soon
                    // message.
                    if (star.mapID > 1)
                    {
                        UIManager.GetInstance().ShowMessageBox(OTManager.Get("coming_soon"), string.Empty,
                        (obj) => { UIManager.GetInstance().CloseMessageBox(); }, string.Empty
                         , (obj) => { UIManager.GetInstance().CloseMessageBox(); }, new Vector3(0, 0, 0), 0, NGUIText.Alignment.Center);
                    }
                    else
                    {
                        UIManager.GetInstance().ShowWindow(WindowID.WindowID_Mission_Confirm);
                        UIManager.GetInstance().GetGameWindowScript<UIMissionConfirm>(WindowID.WindowID_Mission_Confirm).SetMissionInf(star.mapID, star.levelID);
                    }
                }
            }
            Debug.Log("mapID:" + star.mapID + "levelID:" + star.levelID);
        }
        /// <summary>
        /// Needs a positive friendProgress taskId and at least one friend; the task config is read
        /// at taskId - 1 and the button shows only if that task's mapId is the shown chapter.
        /// </summary>
        void ShowHeadsBtn()
        {
            if(GameData.friendProgress.taskId > 0 && GameData.friendProgress.friends != null && GameData.friendProgress.friends.Count > 0)
            {
                int mapID = ConfigData.instance.taskConfigs[GameData.friendProgress.taskId-1].mapId;
                if(mapID == curMap)
                {
                    btnHeads.SetActive(true);
                    int levelID = ConfigData.instance.taskConfigs[GameData.friendProgress.taskId-1].levelId;
                    // Placed 60 right and 90 up from the node at levelID - 1 in local space; e.g.
                    // a node at (100, -40, 0) puts the button at (160, 50, 0).
                    btnHeads.transform.localPosition = new Vector3(missionList[levelID - 1].transform.localPosition.x + 60f,
                        missionList[levelID - 1].transform.localPosition.y + 90, missionList[levelID - 1].transform.localPosition.z);

                    UISpecialSprite headIcon = GameUtility.FindDeepChild<UISpecialSprite>(this.gameObject, "ImgHead");
                    UISpecialTexture headTextture = GameUtility.FindDeepChild<UISpecialTexture>(this.gameObject,"HeadTexture");

                    if (GameData.friendProgress.friends.Count > 0)
                    {
                        // More than one friend selects the multi background; the head image always
                        // comes from friends[0].
                        if (GameData.friendProgress.friends.Count > 1)
                        {
                            btnHeads.transform.GetComponent<UISprite>().spriteName = "risk_friend_multi";
                        }
                        else
                        {
                            btnHeads.transform.GetComponent<UISprite>().spriteName = "risk_friend_bg_single";
                        }

                        // Icons 1 and 2 use built-in sprites, 3 and 4 load iconUrl into the
                        // texture; any other value leaves both head objects as they were.
                        if (GameData.friendProgress.friends[0].icon == 1)
                        {
                            headIcon.spriteName = "image_female_s";
                            headIcon.gameObject.SetActive(true);
                            headTextture.gameObject.SetActive(false);
                        }
                            
                        else if (GameData.friendProgress.friends[0].icon == 2)
                        {
                            headIcon.spriteName = "image_male_s";
                            headIcon.gameObject.SetActive(true);
                            headTextture.gameObject.SetActive(false);
                        }
                            
                        else  if(GameData.friendProgress.friends[0].icon == 3 || GameData.friendProgress.friends[0].icon == 4)
                        {
                            headIcon.gameObject.SetActive(false);
                            headTextture.gameObject.SetActive(true);
                            AsyncImageDownload.Instance.SetAsyncImage(GameData.friendProgress.friends[0].iconUrl, headTextture);
                        }
                    }
                        
                }
                else
                {
                    btnHeads.SetActive(false);
                }
            }
            else
            {
                btnHeads.SetActive(false);
            }
        }
    }
}
