/*
 * Builds each scene's object tree from text specs. Build picks the login, UI or race scene by
 * name, and Children, Node and Add turn space-separated "path:Component,Component" entries into
 * nested GameObjects, with FindType resolving component names by reflection. Roots are made
 * inactive and queued until Activate switches them all on together, and windows, keyed into the
 * windows table, are built inactive. Prefabs come from Resources.Load and get the same spec
 * treatment. Find, Click, Press and Screen serve the command loop: they locate active objects by
 * path suffix, deliver clicks and presses through UIEventListener, and list the shown windows'
 * label text.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using BriroFen;
using UnityEngine;

namespace Start
{
    /// <summary>
    /// Builds the scenes' objects, as the engine would load them: each object with the named
    /// children its scripts look up and the components they get. Scenes and prefabs are not
    /// written; art is missing.
    /// </summary>
    public static class Scenes
    {
        // The named children of each window, as "path" or "path:Component,Component".
        static readonly Dictionary<string, string> windows = new Dictionary<string, string>
        {
            { "UILogin", "" },
            { "ManulInputWin:UIManulInput", "Account:UIInput Password:UIInput Flag:UIToggle SignUpBtn SignInBtn ReturnBtn" },
            { "SignUpWin:UISignUp", "Account:UIInput Password:UIInput ConfirmPassWord:UIInput SignUpBtn ReturnBtn" },
            { "BtnWin:UILoginBtn", "InputAccBtn QQBtn WeixinBtn ServerSelect" },
            { "UILoginMessageBox", "BG:TweenScale BG/Label:UILabel BG/BtnLeft BG/BtnRight BG/BtnCenter" },
            { "UISetNickname", "Nickname:UIInput ConfirmBtn" },
            { "UITopBar", "Coin/cnt:UILabel Diamond/cnt:UILabel Exp/cnt:UILabel Honor/cnt:UILabel" },
            { "UICarModify", "BG_carMod/CarMsg/AttrContent/BtnClose BG_carMod/title/viewName:UISprite " +
                "BG_carMod/CarMsg/Top/LevelBG/LevelImg:UISprite BG_carMod/CarMsg/Top/LevelScoreBG/carLevel:UILabel " +
                "BG_carMod/CarMsg/Top/LevelScoreBG/carScore:UILabel BG_carMod/CarMsg/UpgradeContent BG_carMod/CarMsg/TupoContent " +
                "BG_carMod/CarMsg/AttrContent/attr/life/lifePro:UIProgressBar,UISprite BG_carMod/CarMsg/AttrContent/attr/accSpeed/accSpeedPro:UIProgressBar,UISprite " +
                "BG_carMod/CarMsg/AttrContent/attr/highSpeed/hSpeedPro:UIProgressBar,UISprite BG_carMod/CarMsg/AttrContent/attr/maxSpeed/mSpeedPro:UIProgressBar,UISprite " +
                "BG_carMod/CarMsg/AttrContent/attr/life/LabelValue:UILabel BG_carMod/CarMsg/AttrContent/attr/accSpeed/LabelValue:UILabel " +
                "BG_carMod/CarMsg/AttrContent/attr/highSpeed/LabelValue:UILabel BG_carMod/CarMsg/AttrContent/attr/maxSpeed/LabelValue:UILabel " +
                "BG_carMod/CarMsg/AttrContent/btnToUpgrade BG_carMod/CarMsg/AttrContent/btnToTupo BG_carMod/CarMsg/UpgradeContent/Tips:UILabel " +
                "BG_carMod/CarMsg/UpgradeContent/needCoinValue:UILabel BG_carMod/CarMsg/UpgradeContent/proBg:UIProgressBar " +
                "BG_carMod/CarMsg/UpgradeContent/btnUpgrade:UIButton BG_carMod/CarMsg/UpgradeContent/btnCancel BG_carMod/CarMsg/UpgradeContent/lblExp:UILabel " +
                "BG_carMod/CarMsg/UpgradeContent/btnUpgrade/lbltime:UILabel BG_carMod/CarMsg/TupoContent/Tips:UILabel " +
                "BG_carMod/CarMsg/TupoContent/needCoinValue:UILabel BG_carMod/CarMsg/TupoContent/proBg:UIProgressBar " +
                "BG_carMod/CarMsg/TupoContent/btnTupo:UIButton BG_carMod/CarMsg/TupoContent/btnCancel BG_carMod/CarMsg/TupoContent/lblHonor:UILabel " +
                "BG_carMod/CarMsg/TupoContent/btnTupo/lbltime:UILabel BG_carMod/carPlace " + Slots() },
            { "UISkillInlay", "BtnClose BtnToUpgrade ItemScrollView/UIGrid:UIGrid" },
            { "UISkillUpgrade", "BtnClose ItemScrollView:UIScrollView ItemScrollView/UIGrid:UIGrid ItemScrollView/UIGrid/Title" },
            { "UIActivate", "btnActivate Mask InputField/Label:UILabel" },
            { "UIShop", "BtnClose Grid:UIGrid Grid/Item/cnt:UILabel Grid/Item/cost:UILabel Grid/Item/BtnBuy" },
            { "UISetup", "Head/Texture:UITexture Head/Sprite:UISprite BtnMale BtnFemale BtnClose" },
            { "UIRisk", "Center/btnLeft Center/btnRight btnBack Top/dikuang_chapter/Label:UILabel Bottom/btnGetReward Top/Coin/btnPlus " +
                "Top/Diamond/btnPlus Top/Coin/cnt:UILabel Top/Diamond/cnt:UILabel btnHeads:UISprite Bottom/StarBg/Label:UILabel " +
                "ImgHead:UISpecialSprite HeadTexture:UISpecialTexture" + Chapters() },
            { "UIMissionConfirm", "Content/btnClose Content/btnStart SpecialContent/btnClose SpecialContent/btnStart " +
                "Content/TiliBg/LeftCnt:UILabel SpecialContent/Record/number:UILabel Content/LabelBg/Label:UILabel " +
                "SpecialContent/MissionTask/taskTarget_1/Label:UILabel Content/RewardBg/RewardKuang/Table:UITable " +
                "SpecialContent/RewardBg/RewardKuang/Table:UITable" + Repeat("Content/Tab/StarTab{0}:UISprite Content/Tab/StarTab{0}/emptyStar " +
                "Content/Tab/StarTab{0}/fullStar Content/Tab/StarTab{0}/lock Content/MissionTask/taskTarget_{0}/Label:UILabel " +
                "Content/RewardBg/RewardKuang/Table/reward_{0}/firstDone Content/RewardBg/RewardKuang/Table/reward_{0}/multiDone " +
                "Content/RewardBg/RewardKuang/Table/reward_{0}/Icon:UISprite Content/RewardBg/RewardKuang/Table/reward_{0}/Cnt:UILabel " +
                "SpecialContent/RewardBg/RewardKuang/Table/reward_{0}/Icon:UISprite SpecialContent/RewardBg/RewardKuang/Table/reward_{0}/Cnt:UILabel", 3) },
            { "UIAchievement", "BtnClose DailyView/UIGrid:UIGrid AchivView/UIGrid:UIGrid tab1/Hot tab2/Hot" },
            { "UIFriend", "BtnClose BtnAdd " +
                "ItemScrollView:UIScrollView,UIPanel ItemScrollView/UIGrid:UIGrid lblNoFriend:UILabel" },
            { "UIFriendMsg", "btnReturn btnDelete PlayerMsg/headImg:UISprite PlayerMsg/HeadTexture:UISpecialTexture PlayerMsg/Name:UILabel " +
                "GlobalScore/Score:UILabel GlobalScore/levelValue:UILabel dikuang_name/carName:UILabel dikuang_name/quality:UISprite " +
                "btnRight:UIButton btnLeft:UIButton" },
            { "UIAddFriend", "SearchBg:UIInput " +
                "SearchBg/LblName:UILabel BtnSearch BtnClose BtnAddAll ItemScrollView:UIScrollView,UIPanel ItemScrollView/UIGrid:UIGrid " +
                "ItemScrollView/Tips:UILabel" },
            { "UIFriendRequest", "ScrollView:UIScrollView,UIPanel ScrollView/Grid:UIGrid BtnClose" },
            { "UIFriendRisk", "BtnClose ItemScrollView:UIScrollView,UIPanel ItemScrollView/UIGrid:UIGrid" },
            { "UIRank", "RankPanel/BtnClose RankPanel/Content/BtnRule RankPanel/Content/BtnGetReward:UISprite RankPanel/Content/lblMyRank:UILabel " +
                "RankPanel/Content/ItemScrollView:UIScrollView,UIPanel RankPanel/Content/ItemScrollView/UIGrid:UIGrid RulePanel RulePanel/BtnClose " +
                "RulePanel/TitleBG/TitleName:UISprite RulePanel/lblMsg:UILabel RulePanel/RewardContent/RewardScrollView:UIScrollView,UIPanel " +
                "RulePanel/RewardContent/RewardScrollView/Grid:UIGrid" + Repeat("RankPanel/BtnGrup/Btn{0}:UISprite RankPanel/BtnGrup/Btn{0}/Hot " +
                "RankPanel/BtnGrup/Btn{0}/btnName:UISprite", 4) },
            { "UIActivity", "BtnClose Content0 Content1/Tip1/lblTip1:UILabel Content1/ScrollView:UIScrollView,UIPanel Content1/ScrollView/Grid:UIGrid " +
                "Content2/ScrollView:UIScrollView,UIPanel Content2/ScrollView/Grid:UIGrid CommonContent/Title2/lblName:UILabel " +
                "CommonContent/BtnGetReward:UISprite BtnSelectGroup/SelectPanel/BtnGrid:UIGrid" + Repeat("BtnSelectGroup/SelectPanel/BtnGrid/BtnSelect{0}:UISprite " +
                "BtnSelectGroup/SelectPanel/BtnGrid/BtnSelect{0}/name1 BtnSelectGroup/SelectPanel/BtnGrid/BtnSelect{0}/name2 " +
                "BtnSelectGroup/SelectPanel/BtnGrid/BtnSelect{0}/hot", 2) },
            { "UICarPlace", "" },
            { "UITask", "Table/Task_Wuxian/LabelNow_1:UILabel Table/Task_Wuxian/LabelNow_2:UILabel Table/Task_Wuxian/LabelTarget:UILabel" +
                Repeat("Table/Task_{0}/LabelNow_1:UILabel Table/Task_{0}/LabelNow_2:UILabel Table/Task_{0}/LabelTarget:UILabel", 8) },
            { "UIMatchingNormal", Hud },
            { "UIMatchingZhanche", Hud },
            { "UIMatchingZhancheBoss", Hud },
            { "UIMatchingWuxian", Hud + " Top/InfCon/LabelInf:UILabel Top/InfCon/Label:UILabel" },
            { "UIMatchingHouzidao", Hud + " Top/InfCon/LabelInf:UILabel Top/InfCon/Label:UILabel" + Repeat("Top/GemContainer/gem_{0}:UISprite", 3) },
            { "UIMatchingKapai", Hud + " Center/KapaiBg:UISprite Top/InfCon/LabelKapai:UILabel Top/InfCon/LabelInf:UILabel Top/InfCon/Label:UILabel" },
            { "UIMatchPause", "Content/btnReplay Content/btnContinue Content/btnBack" },
            { "UIMatchResult", "WinContent/btnReplay WinContent/btnBack LoseContent/btnReplay LoseContent/btnBack SpecialContent/btnBack " +
                "SpecialContent/btnReplay PKLoseContent/btnBack PKWinContent/btnBack PKWinContent/pkScorePro:UISlider PKLoseContent/pkScorePro:UISlider " +
                "PKWinContent/pkScorePro/Label:UILabel PKLoseContent/pkScorePro/Label:UILabel PKWinContent/addScore:UILabel " +
                "PKLoseContent/minusScore:UILabel PKWinContent/pkName:UISprite PKLoseContent/pkName:UISprite WinContent/RewardBg/Table:UITable WinContent/TaskTable:MyTable " +
                "LoseContent/TaskTable:MyTable WinContent/FirstDone WinContent/imageWin SpecialContent/NewRecord SpecialContent/imageWin/MapNameImg:UISprite " +
                "SpecialContent/imageWin/MissionNameImg:UISprite" + Repeat("WinContent/Stars/star_{0}", 3) +
                Repeat("WinContent/RewardBg/Table/reward_{0}/Icon:UISprite WinContent/RewardBg/Table/reward_{0}/Cnt:UILabel", 3) +
                Repeat("WinContent/TaskTable/resultBg_{0}:TaskIndex WinContent/TaskTable/resultBg_{0}/LabelValue:UILabel " +
                    "LoseContent/TaskTable/resultBg_{0}:TaskIndex LoseContent/TaskTable/resultBg_{0}/Value1:UILabel " +
                    "LoseContent/TaskTable/resultBg_{0}/Value2:UILabel LoseContent/TaskTable/resultBg_{0}/Value3:UILabel", 8) +
                Special("Wuxian") + Special("Houzidao") + Special("Kapai") },
            { "UIPK", "BtnClose EnemyInf/btnStartMatch EnemyInf/matchingObj/loop1 EnemyInf/matchingObj/loop2" + Player("MyInf") + Player("EnemyInf") },
            { "UIMatchingPK", Hud + " Top/EnemyProBg:UISlider Top/EnemyProBg/Thumb/car:UISprite PauseContent/btnContinue PauseContent/btnBack " +
                "Center/bullet Center/btnFire" },
            { "UIMainMenu", "Bottom/btnSkill Bottom/btnSetup Bottom/btnPlay Bottom/btnFriend Bottom/btnPK Bottom/btnTask Bottom/btnTask/Hot " +
                "Bottom/btnCarModify Bottom/btnActivate Bottom/btnSet Top/Coin/btnPlus Top/Diamond/btnPlus Top/Coin/cnt:UILabel " +
                "Top/Diamond/cnt:UILabel Top/dikuang_name/Label:UILabel Top/dikuang_name/quality:UISprite " +
                "Top/Head/headTexture:UITexture Top/Head/headSprite:UISprite Top/GlobalScore/Score:UILabel " +
                "Top/GlobalScore/levelValue:UILabel Top/UnlockCost/Sprite:UISprite Top/UnlockCost/Label:UILabel " +
                "Center/lock Center/btnLeft:UIButton Center/btnRight:UIButton Center/Car:UITexture Icons/FriendIcon " +
                "Icons/FriendIcon/blinkSp Icons/RankIcon/Hot Icons/ActivityIcon/Hot Icons/JdIcon" },
        };

        /// <summary>Builds the named scene; the engine calls this on a scene load.</summary>
        public static void Build(string scene)
        {
            // The login scene: UIRoot carries the UI manager, the helper singletons sit on roots
            // of their own, and the GUI root holds the loading and waiting overlays.
            if (scene == GameDefine.SceneNameLogin)
            {
                // The first argument is the object's name and the rest are component type names;
                // bare names and "BriroFen." names both resolve through FindType.
                GameObject root = Root("UIRoot", "UIRoot", "UIModelEvent", "BriroFen.UIManager");
                Root("GlobalGenerator", "SimpleFramework.GlobalGenerator");
                GameObject helper = Root("GameMonoHelper", "BriroFen.GameMonoHelper");
                GameMonoHelper monoHelper = helper.GetComponent<GameMonoHelper>();
                // The field sinag_up is pointed at the child named signal_up; the field and child
                // names differ on purpose here.
                monoHelper.signal = Node(helper, "signal");
                monoHelper.sinag_up = Node(helper, "signal_up");
                Root("InternalMsgManager", "InternalMsgManager");
                Root("SoundManager", "SoundManager");
                GameObject gui = Root("GUI", "DontDel");
                Node(gui, "Loading", "UILoadingManager");
                // Loading already exists from the line above, so Node walks into it and these
                // children land under the object carrying UILoadingManager.
                Children(gui, "Loading/loadTexture:UISprite Loading/desc_1:UILabel Loading/desc_2:UILabel Loading/loadingPro:UIProgressBar");
                Node(gui, "Waiting", "WaitingManager");
                Node(gui, "Waiting/waitTexture");
                // Window leaves every window inactive, so UILogin is switched on by hand; the four
                // windows under UILoginManager stay inactive as built.
                Window(root, "UILogin").SetActive(true);
                GameObject login = Node(root, "UILoginManager", "BriroFen.UILoginManager");
                // A key with a colon names the object before it and the script after it, so
                // ManulInputWin gets BriroFen.UIManulInput and sits at
                // UIRoot/UILoginManager/ManulInputWin.
                foreach (string name in new[] { "ManulInputWin:UIManulInput", "SignUpWin:UISignUp", "BtnWin:UILoginBtn", "UILoginMessageBox" })
                    Window(login, name);
                // Only roots made by Root are in the building list, so nested windows keep their
                // own inactive state when the roots go live.
                Activate();
            }
            else if (scene == GameDefine.SceneNameUI)
            {
                GameObject pool = Root("CarPoolManager", "CarPoolManager");
                // The camera child gets a Camera component through Node, and the pool's uicam
                // field takes it.
                pool.GetComponent<CarPoolManager>().uicam = Node(pool, "UICamera", "Camera").GetComponent<Camera>();
                GameObject root = Root("UIRoot", "UIRoot", "UIModelEvent", "BriroFen.UIManager");
                foreach (string name in new[] { "UIMainMenu", "UITopBar", "UISetNickname", "UILoginMessageBox", "UIActivate", "UIShop", "UISetup", "UIPK" })
                    Window(root, name);
                GameObject carModify = Window(root, "UICarModify");
                // Window already made slot1 to slot3 with UISkillSlotItem from the Slots spec, so
                // Node finds them and only the slot number, 1 to 3, is set.
                for (int i = 1; i <= 3; i++)
                    Node(carModify, "BG_carMod/skillSlot/slot" + i).GetComponent<UISkillSlotItem>().slot = i;
                UISkillInlay inlay = Window(root, "UISkillInlay").GetComponent<UISkillInlay>();
                // Each template is a prefab outside the scene: Prefab loads it, adds the named
                // children, then adds the given BriroFen script.
                inlay.inlayTemplate = Prefab("InlayItem", "UIInlayItem", "name:UILabel desc:UILabel Icon:UISprite BtnInlayDone");
                inlay.bagSkillTemplate = Prefab("BagSkillItem", "UIBagSkillItem", "name:UILabel desc:UILabel Icon:UISprite BtnInlay");
                inlay.bagSkillPieceTemplate = Prefab("BagSkillPieceItem", "UIBagSkillPieceItem", "curCnt:UILabel curCntFull:UILabel " +
                    "needCnt:UILabel BtnCombine BtnNoCombine Icon:UISprite name:UILabel desc:UILabel Message/Upgrade Message/Tupo Message/Normal");
                // Builds " Level/Level_1/Sprite" through " Level/Level_10/Sprite", ten level marks
                // appended to the skill item's spec.
                string levels = "";
                for (int i = 1; i <= 10; i++) levels += " Level/Level_" + i + "/Sprite";
                GameObject skillItem = Prefab("SkillItem", "UISkillItem", "BtnUp BtnUp/LblCost:UILabel BtnMax name:UILabel Icon:UISprite " +
                    "max/desc_1/desc:UILabel max/desc_1/maxVal:UILabel max/desc_2/desc:UILabel max/desc_2/maxVal:UILabel " +
                    "notMax/desc:UILabel notMax/curVal:UILabel notMax/nextVal:UILabel UpEff" + levels);
                // UpEff was already made from the spec, so Node returns that child rather than a
                // new one.
                skillItem.GetComponent<UISkillItem>().UpEff = Node(skillItem, "UpEff");
                Window(root, "UISkillUpgrade").GetComponent<UISkillUpgrade>().skillTemplate = skillItem;
                GameObject risk = Window(root, "UIRisk");
                // The GM window is made and hidden before its script is added; AddComponent is
                // called directly here, so Add's UIInput and tweener handling doesn't apply to
                // GMWindow itself.
                GameObject gm = Node(risk, "GMWindow");
                gm.SetActive(false);
                GMWindow gmWindow = (GMWindow)gm.AddComponent(typeof(GMWindow));
                gmWindow.btnOK = Node(gm, "btnOK");
                gmWindow.btnCancel = Node(gm, "btnCancel");
                // Going through Node and Add, this UIInput also gets a Label child with a UILabel
                // as its label.
                gmWindow.input = Node(gm, "Input", "UIInput").GetComponent<UIInput>();
                risk.GetComponent<UIRisk>().gmWindow = gm;
                // A null script means Prefab adds no BriroFen script, only the listed children.
                Window(root, "UIMissionConfirm").GetComponent<UIMissionConfirm>().rewardTemplate =
                    Prefab("RewardItem", null, "firstDone firstDone/Label:UILabel multiDone multiDone/Label:UILabel Icon:UISprite");
                // The player row spec shared by the friend, add-friend and friend-risk item
                // prefabs.
                const string player = "Head:UISprite HeadTexture:UISpecialTexture Name:UILabel ScoreBg/Score:UILabel";
                Window(root, "UIFriend").GetComponent<UIFriend>().itemTemplate = Prefab("FriendItem", "FriendItem", player);
                Window(root, "UIFriendMsg");
                GameObject addFriend = Window(root, "UIAddFriend");
                addFriend.GetComponent<UIAddFriend>().itemTemplate = Prefab("AddFriendItem", "AddFriendItem", player + " BtnAdd Added");
                // Add already gave SearchBg's UIInput a child named Label; this repoints the
                // input's label at LblName, which the spec also built.
                Node(addFriend, "SearchBg").GetComponent<UIInput>().label = Node(addFriend, "SearchBg/LblName").GetComponent<UILabel>();
                Window(root, "UIFriendRequest").GetComponent<UIFriendRequest>().itemTemplate = Prefab("FriendRequestItem", "FriendRequestItem", "BtnRefuse BtnAccept lblMsg:UILabel");
                Window(root, "UIFriendRisk").GetComponent<UIFriendRisk>().itemTemplate = Prefab("FriendRiskItem", "FriendRiskItem", player);
                UIRank rank = Window(root, "UIRank").GetComponent<UIRank>();
                rank.itemTemplate = Prefab("RankItem", "UIRankItem", "RankSp:UISprite RankSp/lblRank:UILabel HeadImg:UISprite HeadTexture:UISpecialTexture PlayerName:UILabel Score:UILabel");
                rank.rewardItemTemplate = Prefab("RankRewardItem", "RankRewardItem", "rankValue:UILabel" + Repeat("reward/reward{0}/icon:UISprite reward/reward{0}/value:UILabel", 3));
                UIActivity activity = Window(root, "UIActivity").GetComponent<UIActivity>();
                activity.signRewardItemTemplate = Prefab("SignRewardItem", "SignRewardItem", "Icon:UISprite Cnt:UILabel SignState:UISprite Mask Light");
                activity.NewbieRewardItemTemplate = Prefab("NewbieRewardItem", "NewbieRewardItem", "Day/lblDay:UILabel BtnGet BtnState:UISprite" +
                    Repeat("Item{0}/Icon:UISprite Item{0}/Cnt:UILabel", 2));
                Window(root, "UIAchievement").GetComponent<UIAchievement>().taskTemplate = Prefab("TaskItem", "UITaskItem",
                    "BtnGo BtnGet BtnDone name:UILabel desc:UILabel Reward/Label:UILabel Reward/Sprite:UISprite ProgressBar:UIProgressBar ProgressBar/Label:UILabel");
                // The guide is built under the root before the listeners that point at the window
                // buttons.
                Guide(root);
                // The guide's listeners, each on the window whose buttons it clones.
                MainMenuEvent menuEvent = Listener<MainMenuEvent>(root, "UIMainMenu");
                // These buttons were built from the UIMainMenu spec; Node reaches them by their
                // full path from root and makes nothing new.
                menuEvent.activeBtn = Node(root, "UIMainMenu/Bottom/btnActivate");
                menuEvent.startBtn = Node(root, "UIMainMenu/Bottom/btnPlay");
                menuEvent.modifyBtn = Node(root, "UIMainMenu/Bottom/btnCarModify");
                RiskEvent riskEvent = Listener<RiskEvent>(root, "UIRisk");
                // Charpter_1/Missions/Mission_1 comes from the Chapters spec, spelled the same way
                // there.
                riskEvent.mission_1 = Node(root, "UIRisk/Charpter_1/Missions/Mission_1");
                riskEvent.back = Node(root, "UIRisk/btnBack");
                Listener<MissionConfirmEvent>(root, "UIMissionConfirm").start = Node(root, "UIMissionConfirm/Content/btnStart");
                ModifyEvent modifyEvent = Listener<ModifyEvent>(root, "UICarModify");
                // carPlace is the last fixed entry of the UICarModify spec, before the slot
                // entries.
                modifyEvent.dizuo = Node(root, "UICarModify/BG_carMod/carPlace");
                modifyEvent.up_1 = Node(root, "UICarModify/BG_carMod/CarMsg/AttrContent/btnToUpgrade");
                modifyEvent.up_2 = Node(root, "UICarModify/BG_carMod/CarMsg/UpgradeContent/btnUpgrade");
                // The race's card display, which the way back from a race closes.
                Children(Root("UICardObj", "UICardObj"), "bg:UISprite");
                GameObject tips = Node(root, "ShowTips");
                Children(tips, "BG1/Tips:UILabel BG2:TweenAlpha,TweenPosition BG2/Cnt:UILabel BG2/Icon:UISprite");
                // Switched off after its children are built; Activate turns on only the roots, so
                // ShowTips stays off.
                tips.SetActive(false);
                Activate();
            }
            else if (scene == GameDefine.SceneNameGamePlay)
                BuildRace();
        }

        // The race HUD's controls.
        const string Hud = "Bottom/btnRight Bottom/btnLeft Center/btnJump Top/BtnPause Top/LifeBg:UISlider Top/Speed:UILabel Top/DistanceProBg:UISlider";

        // A PK player's panel, with the three skill slots of the car.
        static string Player(string side)
        {
            // Starts with a space so it can be appended to another spec; Player("MyInf") yields
            // entries such as "MyInf/playerInf/headIcon:UISprite".
            string spec = " " + side + "/playerInf/headIcon:UISprite " + side + "/playerInf/pkName:UISprite " + side + "/playerInf/PKPro:UISlider " +
                side + "/playerInf/PKPro/Thumb/Label:UILabel " + side + "/playerInf/level:UILabel " + side + "/playerInf/name:UILabel " +
                side + "/playerInf/carQuality:UISprite " + side + "/playerInf/carImg:UITexture " + side + "/playerInf/carName:UILabel";
            // Five suffixes repeated for three slots give fifteen entries; the first,
            // ":UISkillSlotItem", puts the component on slot1 to slot3 themselves.
            foreach (string child in new[] { ":UISkillSlotItem", "/status_full", "/status_empty", "/status_lock", "/status_full/icon:UISprite" })
                spec += Repeat(side + "/playerInf/skillSlot/slot{0}" + child, 3);
            return spec;
        }

        /// <summary>
        /// The result window's record panel for one special mode: score, distance, value and a
        /// three-slot reward table under SpecialContent/Content_ plus the mode name.
        /// </summary>
        static string Special(string mode)
        {
            return " SpecialContent/Content_" + mode + "/HistoryBg/lblScore:UILabel SpecialContent/Content_" + mode + "/Distance:UISprite " +
                "SpecialContent/Content_" + mode + "/Value:UILabel SpecialContent/Content_" + mode + "/rewardBg/Table:UITable" +
                Repeat("SpecialContent/Content_" + mode + "/rewardBg/Table/reward_{0}/Icon:UISprite SpecialContent/Content_" + mode +
                    "/rewardBg/Table/reward_{0}/Cnt:UILabel", 3);
        }

        /// <summary>
        /// The race scene: the level data (per map and level: its mode and its platforms with
        /// coins, pickups, a traffic car and the mode's trigger), the player's car, the item
        /// prefabs and the race windows.
        /// </summary>
        static void BuildRace()
        {
            // An empty spec gives a prefab with no children and, with a null script, no script
            // either.
            Root("GameAttribute", "GameAttribute").GetComponent<GameAttribute>().countdownEff = Prefab("Countdown", null, "");
            GameObject root = Root("UIRoot", "UIRoot", "UIModelEvent", "BriroFen.UIManager");
            foreach (string name in new[] { "UIRisk", "UICarPlace", "UITask", "UIMatchingNormal", "UIMatchingZhanche", "UIMatchingZhancheBoss",
                "UIMatchingWuxian", "UIMatchingHouzidao", "UIMatchingKapai", "UIMatchingPK", "UILoginMessageBox", "UITopBar" })
                Window(root, name);
            // UIPanel is added on top of the window script that Window put there.
            Add(Window(root, "UIMatchPause"), "UIPanel");
            Guide(root);
            // MatchEvent goes on the normal race HUD and takes its three steering buttons.
            MatchEvent matchEvent = Listener<MatchEvent>(root, "UIMatchingNormal");
            matchEvent.leftBtn = Node(root, "UIMatchingNormal/Bottom/btnLeft");
            matchEvent.rightBtn = Node(root, "UIMatchingNormal/Bottom/btnRight");
            matchEvent.jumpBtn = Node(root, "UIMatchingNormal/Center/btnJump");
            // The hint nodes are made here, since the Hud spec has none, and start hidden.
            foreach (string hint in new[] { "GuideLeft", "GuideRight", "GuideJump" })
                Node(root, "UIMatchingNormal/" + hint).SetActive(false);
            // UIMatchResult isn't built yet: Node makes the bare object here, and the Window call
            // further down finds it by name, hides it and adds its children and script.
            Listener<ResultEvent>(root, "UIMatchResult").back = Node(root, "UIMatchResult/WinContent/btnBack");
            // UICarPlace's spec is empty, so btnStart is made by this Node call.
            Listener<CarPlaceEvent>(root, "UICarPlace").start = Node(root, "UICarPlace/btnStart");
            // Node finds the window built above; Window gave it BriroFen.UIMatchingKapai, which
            // GetComponent returns.
            UIMatchingKapai cards = Node(root, "UIMatchingKapai").GetComponent<UIMatchingKapai>();
            cards.rightEff = Prefab("RightEffect", null, "");
            cards.wrongEff = Prefab("WrongEffect", null, "");
            cards.bombEff = Prefab("BombEffect", null, "");
            cards.kaiPaiUIAtalas = Node(root, "CardAtlas", "UIAtlas").GetComponent<UIAtlas>();
            Node(root, "UIMatchingHouzidao").GetComponent<UIMatchingHouzidao>().comboEff = Prefab("GemComboEffect", null, "");
            Window(root, "UIMatchResult").GetComponent<UIMatchResult>().rewardTemplate = Prefab("ResultReward", null, "Icon:UISprite");
            Root("SpecialPlatformManager", "SpecialPlatformManager").GetComponent<SpecialPlatformManager>().SpResultEff = Prefab("BonusResult", null, "Label:UILabel");
            Root("ExtraItemManager", "ExtraItemManager");
            Root("EffectManager", "EffectManager");
            ZhancheAILogic chariot = Root("ZhancheAILogic", "ZhancheAILogic").GetComponent<ZhancheAILogic>();
            // Each shot prefab is tagged as a bullet and gets BulletItem, a collider and a rigid
            // body through Bullet.
            chariot.playerBulletPref = Bullet("PlayerBullet", BulletItem.BulletTypeEnum.BulletTypePlayer);
            chariot.playerMissilePref = Bullet("PlayerMissile", BulletItem.BulletTypeEnum.BulletTypePlayerMissile);
            chariot.bossBulletPref = Bullet("BossBullet", BulletItem.BulletTypeEnum.BulletTypeBoss);
            chariot.planePref = Prefab("Plane", null, "Body");
            // Add skips any type already present and adds only the missing ones.
            Add(chariot.planePref, "PlaneItem", "BoxCollider");
            chariot.planeAimPref = Prefab("PlaneAim", null, "");
            chariot.planeMissilePref = Bullet("PlaneMissile", BulletItem.BulletTypeEnum.BulletTypePlane);
            chariot.bossPref = Prefab("Boss", null, "");
            chariot.bossPref.tag = GameDefine.ItemTagBoss;
            Add(chariot.bossPref, "BossItem", "BoxCollider", "Rigidbody");
            // The boss takes three hits of the bullets' hurtHP of 1.
            chariot.bossPref.GetComponent<BossItem>().maxHP = 3;
            chariot.bossPref.GetComponent<BoxCollider>().size = new Vector3(3, 2, 2);
            // The same card display root as in the UI scene; this scene builds its own.
            Children(Root("UICardObj", "UICardObj"), "bg:UISprite");
            GameObject skill = Root("UIMatchSkill", "UIMatchSkill");
            // Yields "slot_1:BoxCollider slot_1:TweenScale slot_1/mask:UISprite ..." up to
            // slot_3/skill_3; slot_1 gets both a collider and a TweenScale, and every tweener is
            // left disabled by Add.
            Children(skill, "slot_1:BoxCollider" + Repeat("slot_{0}:TweenScale slot_{0}/mask:UISprite slot_{0}/Label:UILabel slot_{0}/skill_{0}:UISprite,TweenScale", 3));

            PatternSystem pattern = Root("PatternSystem", "PatternSystem").GetComponent<PatternSystem>();
            // A single platform prefab, at index 0, which the next line gives its Platform script.
            pattern.platform_Pref.Add(Prefab("Platform", null, "Tx_suduxian"));
            Add(pattern.platform_Pref[0], "Platform");
            pattern.spawnObj_Pref = Prefab("SpawnCheck", null, "Check:ColliderSpawnCheck,BoxCollider");
            pattern.gameOverObj_Pref = Prefab("GameOverCheck", null, "");
            Add(pattern.gameOverObj_Pref, "GameOverCheck", "BoxCollider");
            pattern.rewardSpawnObj_Pref = Prefab("RewardSpawnCheck", null, "Check:RewardColliderSpawnCheck,BoxCollider");
            pattern.rewardOutObj_Pref = Prefab("RewardOutCheck", null, "");
            Add(pattern.rewardOutObj_Pref, "RewardOutCheck", "BoxCollider");
            pattern.pool_Pref = Prefab("Pool", null, "");
            // The itemID is the list's count at the time of adding, so Coin is 0, Car 1,
            // CardTrigger 2, Card1 to Card3 are 3 to 5, BossTrigger 6, BonusTrigger 7,
            // PlaneTrigger 8, Diamond 9, OilTank 10, PropBox 11 and Gem 12. The level cells below
            // hold these numbers plus one, so coins are 1 and cars 2.
            foreach (string[] item in new[] { new[] { "Coin", "CoinItem", GameDefine.ItemTagCoin }, new[] { "Car", "CarItem", GameDefine.ItemTagCar },
                new[] { "CardTrigger", "CardTriggerItem", GameDefine.ItemTagCardTrigger }, new[] { "Card1", "CardItem", GameDefine.ItemTagCard },
                new[] { "Card2", "CardItem", GameDefine.ItemTagCard }, new[] { "Card3", "CardItem", GameDefine.ItemTagCard },
                new[] { "BossTrigger", "BossTriggerItem", GameDefine.ItemTagBossTrigger }, new[] { "BonusTrigger", "SpPlatformTriggerItem", "Untagged" },
                new[] { "PlaneTrigger", "PlaneTriggerItem", GameDefine.ItemTagPlaneTrigger }, new[] { "Diamond", "DiamondItem", GameDefine.ItemTagDiamond },
                new[] { "OilTank", "OilTankItem", "OilTankItem" }, new[] { "PropBox", "PropBoxItem", GameDefine.ItemTagPrpBox },
                new[] { "Gem", "GemItem", GameDefine.ItemTagGem } })
                pattern.item_Pref.Add(Item(item[0], item[1], item[2], pattern.item_Pref.Count));
            // CardTrigger draws the three card prefabs by their ids 3, 4 and 5.
            pattern.item_Pref[2].GetComponent<CardTriggerItem>().cardItemIDs.AddRange(new[] { 3, 4, 5 });
            // Index 6 is BossTrigger; indexes 7, 9, 10, 11 and 12 below follow the same order.
            BossTriggerItem bossTrigger = pattern.item_Pref[6].GetComponent<BossTriggerItem>();
            bossTrigger.bossAIId = 1;
            bossTrigger.JingbaoEff = Prefab("Alarm", null, "");
            SpPlatformTriggerItem bonus = pattern.item_Pref[7].GetComponent<SpPlatformTriggerItem>();
            bonus.type = SpecialPlatformManager.SpecialPlatformType.REWARD_COIN;
            bonus.useSpScore = true;
            bonus.originalScore = 100;
            pattern.item_Pref[9].GetComponent<DiamondItem>().diamondAdd = 1;
            pattern.item_Pref[10].GetComponent<OilTankItem>().addOil = 20;
            pattern.item_Pref[11].GetComponent<PropBoxItem>().propType = PropBoxItem.EPropType.EpropTypeRandom;
            GemItem gem = pattern.item_Pref[12].GetComponent<GemItem>();
            gem.gemType = GemItem.GemTypeEnum.GemType1;
            gem.gemAdd = 10;
            gem.labelEff = Prefab("GemLabel", null, "Label:UILabel");
            // Four maps of thirteen levels each; map index 3 is the bonus map.
            for (int map = 0; map < 4; map++)
            {
                PatternSystem.MapItem mapItem = new PatternSystem.MapItem();
                // Emptied so levels 1 to 13 sit at indexes 0 to 12.
                mapItem.levels.Clear();
                for (int level = 1; level <= 13; level++)
                {
                    PatternSystem.LevelItem levelItem = new PatternSystem.LevelItem();
                    // Levels 1 to 6 are GameModePutong, 7 and 8 GameModeZhanche, and 9 to 13 take
                    // mode level - 6, so level 10 gets mode 4 as GameDefine numbers its modes.
                    levelItem.mode = level <= 6 ? GameDefine.GameModePutong : level <= 8 ? GameDefine.GameModeZhanche : level - 6;
                    levelItem.rewardType = 1;
                    levelItem.rewardTime = 5000;
                    // A card level keeps drawing from its last six platforms.
                    int platforms = levelItem.mode == GameDefine.GameModeKapai ? 8 : 4;
                    // Starting at 1 makes one fewer platform than the count: a card level gets 7,
                    // every other level 3.
                    for (int platform = 1; platform < platforms; platform++) levelItem.platforms.Add(new PatternSystem.PlatformItem());
                    mapItem.levels.Add(levelItem);
                    if (map == 3)
                    {
                        // The bonus stretch (map 4): coins in every lane.
                        PatternSystem.PlatformItem stretch = levelItem.platforms[0];
                        // Cells 20, 30, 40, 50 and 60 of the first platform, each in all four
                        // lanes: twenty coins.
                        for (int cell = 20; cell <= 60; cell += 10)
                            stretch.leftItems[cell] = stretch.subleftItems[cell] = stretch.subrightItems[cell] = stretch.rightItems[cell] = 1;
                        // The bonus map's levels end here, with no cars, pickups or triggers.
                        continue;
                    }
                    // Platform p holds z -20 + 124 p to 104 + 124 p, its cell c at z 103 + 124 p - c; the finish is at 248.
                    for (int cell = 20; cell < 25; cell++) levelItem.platforms[1].leftItems[cell] = 1;
                    // Cars where the tutorial steers the player from the second lane (z 60, 100, 140), and seven more in
                    // the third lane past them (z 156 to 216): a sprint along that path destroys the third star's ten.
                    levelItem.platforms[0].subleftItems[43] = 2;
                    // By the platform rule: platform 0 cell 43 is z 103 - 43 = 60 and cell 3 is z
                    // 100; platform 1 cell 87 is z 227 - 87 = 140.
                    levelItem.platforms[0].leftItems[3] = 2;
                    levelItem.platforms[1].subleftItems[87] = 2;
                    // z 156 to 216 in steps of 10 maps to cells 71 down to 11 on platform 1, seven
                    // cars.
                    for (int z = 156; z <= 216; z += 10) levelItem.platforms[1].subrightItems[227 - z] = 2;
                    // Only normal levels get value 8, the BonusTrigger, at cell 67, z 160, in the
                    // right lane.
                    if (levelItem.mode == GameDefine.GameModePutong) levelItem.platforms[1].rightItems[67] = 8;
                    // Values 10, 11 and 12, Diamond, OilTank and PropBox, at cells 40 to 42, z 187
                    // to 185.
                    for (int item = 10; item <= 12; item++) levelItem.platforms[1].rightItems[30 + item] = item;
                    // Each mode's trigger at cell 30, z 197: 3 is CardTrigger, 7 BossTrigger and 9
                    // PlaneTrigger; a level gets at most one, since its mode is a single value.
                    if (levelItem.mode == GameDefine.GameModeKapai) levelItem.platforms[1].subleftItems[30] = 3;
                    if (levelItem.mode == GameDefine.GameModeZhancheBoss) levelItem.platforms[1].subleftItems[30] = 7;
                    if (levelItem.mode == GameDefine.GameModeZhanche) levelItem.platforms[1].subleftItems[30] = 9;
                    // The gem level's gems, which make its record, in the second lane (z 118 to 137).
                    if (levelItem.mode == GameDefine.GameModeHouzidao)
                        for (int cell = 90; cell < 110; cell++) levelItem.platforms[1].subleftItems[cell] = 13;
                }
                // Every map holds the same layout except the bonus map.
                pattern.maps.Add(mapItem);
            }

            // The player prefab's children with their collision scripts; the fields below point at
            // them by name.
            GameObject player = Prefab("Player", null, "magnet:Magnet magnetGem:MagnetGem changeGem:ChangeGem springShiledOver:SpringShieldOver " +
                "rewardOut:RewardOut guidedMissileCollision:GuidedMissileCollision combo:Combo sprint comboEffect defenseEffect windEffect " +
                "Front:FrontColliderCheck,BoxCollider Side:SideColliderCheck,BoxCollider GuideCheck:GuideCheckCollision,BoxCollider");
            // The Controller and the car's own box go on the prefab root, not a child.
            Add(player, "Controller", "BoxCollider");
            Controller controller = player.GetComponent<Controller>();
            // Each field is set to the child of the same name made by the spec; Node returns it
            // and makes nothing new.
            controller.magnet = Node(player, "magnet");
            controller.magnetGem = Node(player, "magnetGem");
            controller.changeGem = Node(player, "changeGem");
            controller.springShiledOver = Node(player, "springShiledOver");
            controller.rewardOut = Node(player, "rewardOut");
            controller.guidedMissileCollision = Node(player, "guidedMissileCollision");
            controller.combo = Node(player, "combo");
            controller.sprintEffectObj = Node(player, "sprint");
            controller.comboEffectObj = Node(player, "comboEffect");
            controller.defenseEffectObj = Node(player, "defenseEffect");
            controller.windEffectObj = Node(player, "windEffect");
            // The trigger of each node: the car's length and its flanks, the guide's look ahead, and the reach of
            // the magnets, the shields and the missiles; the combo takes a car passing in the next lane.
            Box(player, "Front", 0, new Vector3(0.8f, 1, 3));
            // The side box is wider than the front one (1.4 against 0.8) and shorter (1 against
            // 3).
            Box(player, "Side", 0, new Vector3(1.4f, 1, 1));
            // Centred 6 ahead and 6 long, the guide box covers z 3 to 9 ahead of the car.
            Box(player, "GuideCheck", 6f, new Vector3(0.8f, 1, 6));
            foreach (string node in new[] { "magnet", "magnetGem", "changeGem", "springShiledOver", "rewardOut" })
                Box(player, node, 0, new Vector3(6, 2, 16));
            // Centred 20 ahead and 40 long, so it covers z 0 to 40 ahead of the car.
            Box(player, "guidedMissileCollision", 20f, new Vector3(6, 2, 40));
            Box(player, "combo", 0, new Vector3(2.4f, 1, 2));
            // The Combo component came from the spec entry "combo:Combo".
            Combo combo = Node(player, "combo").GetComponent<Combo>();
            combo.comboEff = Prefab("ComboEffect", null, "Sprite/Label:UILabel");
            combo.sparkEff = Prefab("Spark", null, "");
            combo.comboWindEff = Prefab("ComboWind", null, "");

            GameController game = Root("GameController", "GameController").GetComponent<GameController>();
            game.patSysm = pattern;
            // The player prefab is the single entry of playerPref.
            game.playerPref = new[] { player };
            // Two camera roots, each with a Camera and a CameraFollow, one for normal races and
            // one for PK.
            game.cameraFol = Root("MainCamera", "Camera", "CameraFollow").GetComponent<CameraFollow>();
            game.pk_cameraFol = Root("PKCamera", "Camera", "CameraFollow").GetComponent<CameraFollow>();
            game.posStart = new Vector3(0, 0.55f, 0);
            game.pk_enemyPref = Prefab("PKEnemy", null, "Car");
            // Entered into Resources.prefabs under Effect/ keys rather than set on a field.
            Resources.prefabs["Effect/PKMissile"] = Prefab("PKMissile", null, "");
            Add((GameObject)Resources.prefabs["Effect/PKMissile"], "PKMissileItem", "BoxCollider");
            GameObject enemyMissile = Prefab("PKEnemyMissile", null, "");
            Add(enemyMissile, "PKEnemyMissileItem", "BoxCollider");
            // The enemy missile's hit effect is set before the prefab is entered.
            enemyMissile.GetComponent<PKEnemyMissileItem>().effectHit = Prefab("Explosion", null, "");
            Resources.prefabs["Effect/PKEnemyMissile"] = enemyMissile;
            Resources.prefabs["Effect/Aim"] = Prefab("Aim", null, "");
            Resources.prefabs["Effect/Effect_Lightning"] = Prefab("Effect_Lightning", null, "");
            Add((GameObject)Resources.prefabs["Effect/Effect_Lightning"], "DestroyEffect");

            // Switches on every root this race build queued, all at once.
            Activate();
        }

        static GameObject Bullet(string name, BulletItem.BulletTypeEnum type)
        {
            GameObject go = Prefab(name, null, "");
            go.tag = GameDefine.ItemTagBullet;
            // Tag first, then the components; Add skips any already present.
            Add(go, "BulletItem", "BoxCollider", "Rigidbody");
            go.GetComponent<BulletItem>().bulletType = type;
            go.GetComponent<BulletItem>().hurtHP = 1;
            // The player's bullets and missiles outrun the car to the boss or car ahead of it.
            go.GetComponent<BulletItem>().flySpeed = type <= BulletItem.BulletTypeEnum.BulletTypePlayerMissile ? 100 : 30;
            return go;
        }

        /// <summary>A trigger box under the parent, its centre z ahead of it.</summary>
        static void Box(GameObject parent, string path, float z, Vector3 size)
        {
            // The node gets a BoxCollider through Node; an existing child of that name is reused
            // and resized.
            GameObject go = Node(parent, path, "BoxCollider");
            go.transform.localPosition = new Vector3(0, 0, z);
            go.GetComponent<BoxCollider>().size = size;
        }

        /// <summary>A pickup, traffic or card prefab: its item script, a trigger collider, a rigid body and its animation.</summary>
        static GameObject Item(string name, string script, string tag, int itemID)
        {
            GameObject go = Prefab(name, null, "");
            go.tag = tag;
            // The script name is bare here and resolved by FindType.
            Add(go, script, "BoxCollider", "Rigidbody", "Animation");
            // Each script given to Item derives from Item, so the base fields are set the same way
            // for all of them.
            Item item = go.GetComponent<Item>();
            item.itemID = itemID;
            // Every item gets an appear_rate of 100.
            item.appear_rate = 100;
            item.m_rigid = go.GetComponent<Rigidbody>();
            // Only coins take the Animation reference and a coinAdd of 1.
            if (item is CoinItem)
            {
                ((CoinItem)item).m_anim = go.GetComponent<Animation>();
                ((CoinItem)item).coinAdd = 1;
            }
            return go;
        }

        /// <summary>
        /// Roots queued since the last Activate; every root made in one Build call goes live in
        /// that call's Activate.
        /// </summary>
        static readonly List<GameObject> building = new List<GameObject>();

        /// <summary>A scene root, kept inactive until the whole scene is built.</summary>
        static GameObject Root(string name, params string[] components)
        {
            GameObject go = new GameObject(name);
            // Switched off before any component is added, so nothing on the root runs until
            // Activate.
            go.SetActive(false);
            building.Add(go);
            Add(go, components);
            return go;
        }

        static void Activate()
        {
            foreach (GameObject go in building) go.SetActive(true);
            building.Clear();
        }

        /// <summary>A window object, inactive, with its named children and its script, named after the object unless the key names it after a colon.</summary>
        static GameObject Window(GameObject parent, string key)
        {
            // "ManulInputWin:UIManulInput" gives object ManulInputWin and script
            // BriroFen.UIManulInput; "UIRisk" gives object and script both UIRisk.
            string[] parts = key.Split(':');
            GameObject go = Node(parent, parts[0]);
            go.SetActive(false);
            // The full key, colon included, looks up the spec; a key missing from the table throws
            // KeyNotFoundException.
            Children(go, windows[key]);
            // The script is added after the children exist.
            Add(go, "BriroFen." + parts[parts.Length - 1]);
            return go;
        }

        /// <summary>The tutorial's mask, finger and tips under the UI root.</summary>
        static void Guide(GameObject root)
        {
            GameObject guide = Node(root, "GuideManager");
            guide.SetActive(false);
            // The guide's parts; tips and tipsWithBtn each get a label.
            Children(guide, "mask maskWithBg finger message tips/Label:UILabel tipsWithBtn/Label:UILabel buttonOK");
            GuideManager guideManager = (GuideManager)guide.AddComponent(typeof(GuideManager));
            foreach (string part in new[] { "mask", "maskWithBg", "finger", "message", "tips", "tipsWithBtn", "buttonOK" })
            {
                // Each part name must match a public field on GuideManager, which is set to that
                // child by reflection.
                typeof(GuideManager).GetField(part).SetValue(guideManager, Node(guide, part));
                // Of the seven parts, only message and buttonOK start active.
                Node(guide, part).SetActive(part == "message" || part == "buttonOK");
            }
            // The guide is active, but it stays off until Activate turns its root on.
            guide.SetActive(true);
        }

        static T Listener<T>(GameObject root, string window) where T : Component
        {
            // Node makes the window object if it doesn't exist yet; AddComponent adds a new
            // listener on every call.
            return (T)Node(root, window).AddComponent(typeof(T));
        }

        /// <summary>A prefab: an object outside the scene, with its script and named children.</summary>
        static GameObject Prefab(string name, string script, string spec)
        {
            // Loaded from UIResourceDefine.UIPrefabPath plus the name, so each prefab is found by
            // that name alone.
            GameObject go = Resources.Load<GameObject>(UIResourceDefine.UIPrefabPath + name);
            Children(go, spec);
            if (script != null) Add(go, "BriroFen." + script);
            return go;
        }

        static string Repeat(string format, int count)
        {
            // Each copy is preceded by a space: Repeat("a{0}", 3) gives " a1 a2 a3", ready to
            // append to a spec.
            string spec = "";
            for (int i = 1; i <= count; i++) spec += " " + string.Format(format, i);
            return spec;
        }

        // The map's three chapters with their mission nodes and the path between them.
        static string Chapters()
        {
            // Three chapters of 8 arrows plus 12 missions with 6 children each, 80 entries a
            // chapter and 240 in all; the result starts with a space, so it joins the spec it
            // follows.
            string spec = "";
            for (int map = 1; map <= 3; map++)
            {
                spec += Repeat("Charpter_" + map + "/Line/line_{0}/arrow:UISprite", 8);
                foreach (string mission in new[] { "1", "2", "3", "4", "5", "6", "7", "8", "boss", "Wuxian", "Houzidao", "Kapai" })
                    foreach (string child in new[] { "disable", "able", "highlight", "star_1", "star_2", "star_3" })
                        spec += " Charpter_" + map + "/Missions/Mission_" + mission + "/" + child;
            }
            return spec;
        }

        // The car's three skill slots.
        static string Slots()
        {
            // Three slots of five entries; the first entry gives each slot its UISkillSlotItem
            // under its full BriroFen name.
            string spec = "";
            for (int i = 1; i <= 3; i++)
                foreach (string child in new[] { ":BriroFen.UISkillSlotItem", "/status_full", "/status_empty", "/status_lock", "/status_full/icon:UISprite" })
                    spec += " BG_carMod/skillSlot/slot" + i + child;
            return spec;
        }

        static void Children(GameObject parent, string spec)
        {
            // Empty entries are dropped, so an empty spec or a leading space adds nothing.
            foreach (string item in spec.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // "Icon:UISprite" gives path Icon with one component; "a:B,C" gives two; an entry
                // without a colon makes only the node.
                string[] parts = item.Split(':');
                Node(parent, parts[0], parts.Length > 1 ? parts[1].Split(',') : new string[0]);
            }
        }

        /// <summary>The object at path under parent, made where missing, with the given components.</summary>
        public static GameObject Node(GameObject parent, string path, params string[] components)
        {
            Transform t = parent.transform;
            foreach (string name in path.Split('/'))
            {
                // Find looks up one segment among direct children at a time, so "BG/Label" walks
                // BG, then Label.
                Transform child = t.Find(name);
                if (child == null)
                {
                    // Missing segments are made in order, so one call can create a whole chain.
                    child = new GameObject(name).transform;
                    child.parent = t;
                }
                t = child;
            }
            // Components go on the last node only; an existing node with an existing component is
            // returned unchanged.
            Add(t.gameObject, components);
            return t.gameObject;
        }

        static void Add(GameObject go, params string[] components)
        {
            foreach (string name in components)
            {
                Type type = FindType(name);
                // A type already present is reused, so adding the same name twice leaves one
                // component.
                Component c = go.GetComponent(type) ?? go.AddComponent(type);
                // Every UIInput gets a child named Label with a UILabel as its label, made if
                // missing.
                if (c is UIInput) ((UIInput)c).label = Node(go, "Label", "UILabel").GetComponent<UILabel>();
                // Tweeners are left disabled when added.
                if (c is UITweener) ((UITweener)c).enabled = false;
            }
        }

        static Type FindType(string name)
        {
            // Assemblies are tried in this order, and in each one the bare name, then "BriroFen."
            // and then "UnityEngine." prefixed; "Camera" resolves to UnityEngine.Camera unless an
            // earlier assembly holds a match.
            foreach (Assembly assembly in new[] { typeof(UIManager).Assembly, typeof(UILabel).Assembly, typeof(Camera).Assembly })
            {
                Type type = assembly.GetType(name) ?? assembly.GetType("BriroFen." + name) ?? assembly.GetType("UnityEngine." + name);
                if (type != null) return type;
            }
            // An unknown name stops the build with this exception.
            throw new ArgumentException("no component type " + name);
        }

        /// <summary>An active object whose path ends with the given name or path; "path#N" is the Nth such object.</summary>
        public static GameObject Find(string path)
        {
            int hash = path.LastIndexOf('#'), n;
            // "btnBack#2" gives path btnBack and n = 2; with no "#", or a non-number after it, the
            // whole string is the path and n = 1.
            if (hash < 0 || !int.TryParse(path.Substring(hash + 1), out n)) n = 1;
            else path = path.Substring(0, hash);
            foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
            {
                // The leading "/" makes the suffix match only at a segment boundary:
                // "Risk/btnBack" doesn't match "/UIRoot/UIRisk/btnBack".
                string full = "/" + PathOf(go.transform);
                // n counts down only for matches that are active, since the decrement runs after
                // both other checks pass.
                if (full.EndsWith("/" + path) && go.activeInHierarchy && --n == 0) return go;
            }
            return null;
        }

        static string PathOf(Transform t)
        {
            // Builds the path from the top root down, such as "UIRoot/UIRisk/btnBack".
            return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
        }

        /// <summary>A click as NGUI delivers it: only to an active object whose collider and button are enabled.</summary>
        public static bool Click(GameObject go)
        {
            UIEventListener listener = Listener(go);
            // An object with no usable listener, or one with no click handler, reports false and
            // nothing is called.
            if (listener == null || listener.onClick == null) return false;
            Input.Touch();
            listener.onClick(go);
            return true;
        }

        /// <summary>A tap on a button that acts while held: pressed for one frame, then released.</summary>
        public static bool Press(GameObject go)
        {
            UIEventListener listener = Listener(go);
            if (listener == null || listener.onPress == null) return false;
            Input.Touch();
            // Down, one engine step at 30 frames a second, then up, so a held-button handler sees
            // exactly one frame of holding.
            listener.onPress(go, true);
            Engine.Step(1f / 30);
            listener.onPress(go, false);
            return true;
        }

        static UIEventListener Listener(GameObject go)
        {
            // An object that is inactive, has a disabled collider or has a button that isn't
            // enabled gets no listener.
            if (go == null || !go.activeInHierarchy) return null;
            Collider collider = go.GetComponent<Collider>();
            UIButton button = go.GetComponent<UIButton>();
            if ((collider != null && !collider.enabled) || (button != null && !button.isEnabled)) return null;
            return go.GetComponent<UIEventListener>();
        }

        /// <summary>The shown windows and the text of their active labels, and the guide's tips.</summary>
        public static string Screen()
        {
            // Windows first, then the guide managers, in the order each search returns them.
            List<MonoBehaviour> shown = new List<MonoBehaviour>(UnityEngine.Object.FindObjectsOfType<UIBaseWindow>());
            shown.AddRange(UnityEngine.Object.FindObjectsOfType<GuideManager>());
            List<string> lines = new List<string>();
            foreach (MonoBehaviour window in shown)
            {
                List<string> texts = new List<string>();
                foreach (UILabel label in window.GetComponentsInChildren<UILabel>())
                    if (!string.IsNullOrEmpty(label.text)) texts.Add(label.name + "=" + label.text);
                // A window is listed even with no text; a guide manager only when it has some.
                if (window is UIBaseWindow || texts.Count > 0) lines.Add(window.GetType().Name + ": " + string.Join(", ", texts));
            }
            // One line per entry, such as "UITopBar: cnt=100, cnt=5".
            return string.Join("\n", lines);
        }
    }
}
