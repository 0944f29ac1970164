/*
 * Runs the main menu window. It finds its NGUI widgets once on awake, binds their click handlers,
 * and then shows one car type at a time, either as an owned car with its stats or as a locked car
 * with its unlock price. ShowWindow spawns the pooled cars and redraws instantly. The left and
 * right arrows step through visibleList with wraparound, move the old car out on the chosen side
 * and show the new one. showcarType is the type being looked at, curRealShowCarType the type on
 * screen, and direction the last arrow pressed; UpdateWindow(false) uses these to finish a pending
 * change. Buying a car spends coins or diamonds, adds a car item, saves and redraws instantly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BriroFen
{
    public class UIMainMenu : UIBaseWindow
    {
        private UIModelEvent UIModel;
        
        private GameObject btnSkill;            //技能按钮
        private GameObject btnSetup;            //设置(兑换码)按钮
        private GameObject btnTask;             //任务按钮
        private GameObject btnRisk;             //赛车开始按钮
        private GameObject btnFriend;           //好友
        private GameObject btnPK;
        private GameObject btnCarModify;        //改装按钮
        private GameObject btnActivate;         //激活按钮
        private UILabel lblCoin;                //金币
        private UILabel lblDiamond;             //钻石
        private GameObject btnCoinAdd;          //添加金币按钮
        private GameObject btnDiamond;          //添加钻石按钮
        private UILabel lblCarName;             //车辆名字
        private UISprite carQualityImg;         //车辆品质   
        private GameObject btnHead;             //头像按钮
        private UITexture headTexture;          //头像贴图
        private UISprite headSprite;            //默认头像
        private UILabel lblCarScore;            //车辆性能所对应的级别
        private UILabel lblLevelValue;          // 全局赛车等级
        private GameObject GlobalScore;         // 全局赛车等级
        /// <summary>
        /// While a locked car is shown, CloseLockBtn and OpenLockBtn toggle this overlay after 0.25
        /// s, or ShowCar toggles it at once when called with instantly.
        /// </summary>
        private GameObject lockSprite;          // 未解锁状态下挡住其他按钮
        private GameObject btnLeft;             // 左按钮
        private GameObject btnRight;            // 右按钮
        private GameObject friendIcon;          // 好友按钮
        private GameObject friendBlinkIcon;      // 会闪烁的好友图标
        private GameObject rankIcon;            // 排行榜按钮
        private GameObject activityIcon;        // 活动按钮
        /// <summary>
        /// Shown only when GameData.isJDBuy is 1; clicking it opens a reward message box.
        /// </summary>
        private GameObject jdIcon;

        private UISprite unlockCostSprite;      // 未解锁消耗图标
        private GameObject unlockCost;          // 解锁消耗
        private UILabel unlockCostNumber;       // 解锁消耗数量
        private GameObject showCar;             // 展示位置
        /// <summary>
        /// Set in InitWindowData as (nowCarType - 1) % 3, so type 5 gives slot 1; with nowCarType 0
        /// the C# remainder gives -1.
        /// </summary>
        private int curCarSlot;                 // 当前车位
        private int showcarType;                //当前看到的车辆类型（与已有车当前展示类型相关，esc不切换）
        /// <summary>
        /// Copied from curRealShowCarType just before MoveCarOut, so it names the car sent off
        /// screen.
        /// </summary>
        private int lastShowCarType;
        /// <summary>
        /// The type actually on screen; it is updated right after each ShowCar call that changes
        /// the displayed car.
        /// </summary>
        private int curRealShowCarType;
        /// <summary>
        /// TurnRight sets 1 and TurnLeft sets -1; UpdateWindow(false) animates only while this is
        /// nonzero and then resets it to 0.
        /// </summary>
        private int direction = 0;				//前一辆车切换方向 = 0则不能做动画
        /// <summary>
        /// Ordered car types the arrows cycle through. IsCarVisible checks this list, so a type
        /// outside it still updates the labels but places no car model.
        /// </summary>
        private List<int> visibleList = new List<int>() { 1, 2, 3, 4, 5, 6, 7, 8, 9 };


        public override void ShowWindow()
        {
            // InitCar runs before UpdateWindow(true), which reaches CarPoolManager.ShowCar for the
            // current type.
            base.ShowWindow();
            gameObject.SetActive(true);
            //生成车
            CarPoolManager.instance.InitCar();
            UpdateWindow(true);
            ShowJDIcon();
        }
        
        public override void HideWindow(System.Action onComplete)
        {
            // Both hide paths also hide the pooled car, so the car model does not stay in the
            // scene after the menu closes.
            base.HideWindow(onComplete);
            CarPoolManager.instance.HideCar();
        }
        
        public override void HideWindowDirectly() 
        {
            base.HideWindowDirectly();
            CarPoolManager.instance.HideCar();
        }
        
        /// <summary>
        /// Displays one car type and switches the UI between the owned layout (name, quality,
        /// score, level, modify button) and the locked layout (unlock price, activate button, lock
        /// overlay). With instantly the lock overlay changes on the same frame; otherwise it
        /// changes after 0.25 s through a coroutine.
        /// </summary>
        private void ShowCar(int carType, bool instantly) 
        {
            // StopAllCoroutines cancels any pending OpenLockBtn or CloseLockBtn, so a delayed
            // toggle cannot override this instant state. The friend icon's blink, stopped with
            // them, starts again while the icon shows.
            if (instantly) {
                this.StopAllCoroutines();
                lockSprite.transform.position = Vector3.zero;
                if (friendIcon.activeSelf) {
                    StartCoroutine("ShowBlinkIcon");
                }
            }

            // car_s stays null when the player owns no car of this type; if several entries match,
            // the last one wins.
            ConfigData.CarStruct car_s = null;
            ConfigData.CarQrcode car_q = ConfigData.instance.GetCarQrByID(carType);
            for (int i = 0; i < GameData.cars.Count; i++) {
                if (GameData.cars[i].carType == carType) {
                    car_s = ConfigData.instance.GetCarByID(GameData.cars[i].carId);
                }
            }
            if (IsCarVisible(carType)) {
                CarPoolManager.instance.ShowCar(carType, instantly);
            }

            //玩家已有的车，展示车辆的属性
            if (IsCarUsable(carType))
            {
                // Showing an owned car also makes it current, both through Message.CG_CAR_USE and
                // GameData.nowCarType.
                Message.CG_CAR_USE(carType);
                GameData.nowCarType = carType;
                NGUITools.SetActive(unlockCost, false);
                if (instantly) {
                    NGUITools.SetActive(lockSprite, false);
                }
                else {
                    StartCoroutine("CloseLockBtn");
                }
                NGUITools.SetActive(btnActivate.gameObject, false);
                NGUITools.SetActive(btnCarModify.gameObject, true);
                // When car_s is null, the name, quality and score labels keep whatever the
                // previous car left in them.
                if (car_s != null) {
                    lblCarName.text = car_s.name;
                    carQualityImg.spriteName = "icon_word_" + GameData.GetCarQuality(car_s.jieji);
                    //(车辆性能值)计算公式
                    int score = (int)(car_s.oil * 0.5f + car_s.aSpeed * 50f + car_s.highSpeed * 20f + car_s.limitSpeed * 20f);
                    lblCarScore.text = OTManager.instance.GetOT("car_score", score.ToString());
                    lblLevelValue.text = OTManager.instance.GetOT("car_level", car_s.lv.ToString());
                    GlobalScore.SetActive(true);
                }
            }
            else //玩家还未购买的车，展示车辆解锁信息
            {
                ConfigData.CarQrcode car = ConfigData.instance.GetCarQrByID(carType);
                // A nonzero coin price always wins; otherwise the diamond price is shown, even
                // when it is 0. btnActivate charges by the same rule.
                if (car.costCoin != 0)
                {
                    unlockCostSprite.spriteName = "item_1"; //如果使用金币解锁
                    unlockCostNumber.text = car.costCoin.ToString();           
                }
                else  {
                    unlockCostSprite.spriteName = "item_2";//如果使用钻石解锁
                    unlockCostNumber.text = car.costDiamond.ToString();           
                }
                NGUITools.SetActive(unlockCost, true);
                // The overlay appears only after 0.25 s, even for an instant call. The instant
                // path has already stopped all coroutines, so this is the only lock toggle
                // pending.
                StartCoroutine("OpenLockBtn");
                NGUITools.SetActive(btnActivate.gameObject, true);
                NGUITools.SetActive(btnCarModify.gameObject, false);                
                lblCarName.text = car_q.name;                
                // An unowned type has no entry in GameData.cars, so its quality comes from the car
                // config named by activeCarId.
                carQualityImg.spriteName = "icon_word_" + GameData.GetCarQuality(ConfigData.instance.GetCarByID(car_q.activeCarId).jieji);
                GlobalScore.SetActive(false);
            }
        }

        /// <summary>
        /// 更新场景界面
        /// </summary>
        public void UpdateWindow(bool instantly)
        {
            // Refreshes the currency labels and icons and reconciles the displayed car. With
            // instantly, it redraws showcarType without animation. Otherwise it either records an
            // owned, browsed car as nowCarType, or finishes an arrow change that is still pending.
            lblCoin.text = GameData.coin.ToString();                //赋值金币
            lblDiamond.text = GameData.diamond.ToString();          //赋值钻石

            if (instantly) {
                // A showcarType of 0 falls back to nowCarType and then to type 1, so a player with
                // no current car sees type 1.
                if (showcarType == 0) {
                    showcarType = GameData.nowCarType;
                    if (showcarType == 0) {
                        showcarType = 1;
                    }
                }
                ShowCar(showcarType, instantly);
                curRealShowCarType = showcarType;
            } else {
                //换车: 只有切换了车的车型，才会返回且刷新
                if (IsCarUsable(showcarType) && showcarType != GameData.nowCarType)
                {
                    // Only nowCarType changes on this branch; no car is moved or redrawn.
                    GameData.nowCarType = showcarType;
                } else {
                    // MoveCarOut needs a side, so a nonzero direction is required. Resetting it to
                    // 0 stops a later refresh from repeating the animation.
                    if (showcarType != curRealShowCarType && direction != 0) {
                        lastShowCarType = curRealShowCarType;
                        CarPoolManager.instance.MoveCarOut(lastShowCarType, direction);
                        ShowCar(showcarType, false);
                        curRealShowCarType = showcarType;
                        direction = 0;
                    }
                }
            }
            ShowHeadImg();
            UpdateActivityIconHot();
            UpdateTaskBtnHot();
            UpdateRankIconHot();
            ShowFriendIcon();
        }

        //[case : 使按钮预支在窗体创建的时候初始化]
        public override void InitWindowOnAwake()
        {
            // Runs once on awake. It loads window data, finds each widget by a fixed path that
            // must match the prefab hierarchy, hides the optional icons and binds every click
            // handler.
            windowID = WindowID.WindowID_MainMenu;
            base.InitWindowOnAwake();
            InitWindowData();
            UIModel = UIManager.GetInstance().UIRoot.GetComponent<UIModelEvent>();

            // 按钮初始化
            btnSkill = GameUtility.FindDeepChild(gameObject, "Bottom/btnSkill").gameObject;
            btnSetup = GameUtility.FindDeepChild(gameObject, "Bottom/btnSetup").gameObject;
            btnRisk = GameUtility.FindDeepChild(gameObject, "Bottom/btnPlay").gameObject;
            btnFriend = GameUtility.FindDeepChild(gameObject, "Bottom/btnFriend").gameObject;
            btnPK = GameUtility.FindDeepChild(gameObject, "Bottom/btnPK").gameObject;
            btnTask = GameUtility.FindDeepChild(gameObject, "Bottom/btnTask").gameObject;
            btnCarModify = GameUtility.FindDeepChild(gameObject, "Bottom/btnCarModify").gameObject;
            btnActivate = GameUtility.FindDeepChild(gameObject, "Bottom/btnActivate").gameObject;
            btnCoinAdd = GameUtility.FindDeepChild(gameObject, "Top/Coin/btnPlus").gameObject;
            btnDiamond = GameUtility.FindDeepChild(gameObject, "Top/Diamond/btnPlus").gameObject;
            lockSprite = GameUtility.FindDeepChild(gameObject, "Center/lock").gameObject;
            // 文本初始化
            lblCoin = GameUtility.FindDeepChild<UILabel>(gameObject, "Top/Coin/cnt");
            lblDiamond = GameUtility.FindDeepChild<UILabel>(gameObject, "Top/Diamond/cnt");
            lblCarName = GameUtility.FindDeepChild<UILabel>(gameObject, "Top/dikuang_name/Label");
            carQualityImg = GameUtility.FindDeepChild<UISprite>(gameObject, "Top/dikuang_name/quality");
            btnHead = GameUtility.FindDeepChild(gameObject, "Bottom/btnSet").gameObject;
            headTexture = GameUtility.FindDeepChild<UITexture>(gameObject, "Top/Head/headTexture");
            headSprite = GameUtility.FindDeepChild<UISprite>(gameObject, "Top/Head/headSprite");
            btnLeft = GameUtility.FindDeepChild(gameObject, "Center/btnLeft").gameObject;
            btnRight = GameUtility.FindDeepChild(gameObject, "Center/btnRight").gameObject;
            lblCarScore = GameUtility.FindDeepChild<UILabel>(gameObject, "Top/GlobalScore/Score");
            GlobalScore = GameUtility.FindDeepChild(gameObject, "Top/GlobalScore").gameObject;
            lblLevelValue = GameUtility.FindDeepChild<UILabel>(gameObject, "Top/GlobalScore/levelValue");
            friendIcon = GameUtility.FindDeepChild(gameObject, "Icons/FriendIcon").gameObject;
            friendBlinkIcon = GameUtility.FindDeepChild(gameObject, "Icons/FriendIcon/blinkSp").gameObject;
            // Both friend icons start hidden; ShowFriendIcon reveals the icon when friend requests
            // exist.
            friendIcon.SetActive(false);
            friendBlinkIcon.SetActive(false);
            rankIcon = GameUtility.FindDeepChild(gameObject, "Icons/RankIcon").gameObject;
            activityIcon = GameUtility.FindDeepChild(gameObject, "Icons/ActivityIcon").gameObject;
            jdIcon = GameUtility.FindDeepChild(gameObject, "Icons/JdIcon").gameObject;
            unlockCost = GameUtility.FindDeepChild(gameObject, "Top/UnlockCost").gameObject;
            unlockCostSprite = GameUtility.FindDeepChild<UISprite>(gameObject, "Top/UnlockCost/Sprite");
            unlockCostNumber = GameUtility.FindDeepChild<UILabel>(gameObject, "Top/UnlockCost/Label");
            showCar = GameUtility.FindDeepChild(gameObject, "Center/Car").gameObject;
            // 隐藏
            NGUITools.SetActive(unlockCost, false);
            rankIcon.SetActive(false);
            activityIcon.SetActive(false);

            // 注意事项: 绑定事件
            UIEventListener.Get(friendIcon).onClick = (delegate(GameObject go)
            {
                // Clearing the flag ends ShowBlinkIcon's loop on its next half-second tick.
                GameData.isFriendIconBlink = false;
                UIManager.GetInstance().ShowWindow(WindowID.WindowID_FriendRequest);
            });

            UIEventListener.Get(rankIcon).onClick = (delegate(GameObject go)
            {
                UIManager.GetInstance().ShowWindow(WindowID.WindowID_Rank);
            });

            UIEventListener.Get(activityIcon).onClick = (delegate(GameObject go)
            {
                UIManager.GetInstance().ShowWindow(WindowID.WindowID_Activity);
            });

            UIEventListener.Get(jdIcon).onClick = (delegate(GameObject go)
            {
                // The first button sends Message.CG_JD_REWARD and then closes the box; the second
                // button only closes it.
                UIManager.GetInstance().ShowMessageBox("感谢您在京东众筹上对《口袋飞车》的支持 赠送10000金币祝您游戏愉快！", string.Empty, delegate(GameObject button_go)
                {
                    Message.CG_JD_REWARD();
                    UIManager.GetInstance().CloseMessageBox();
                }, string.Empty, delegate(GameObject button_go)
                {
                    UIManager.GetInstance().CloseMessageBox();
                }, Vector3.zero, 0f, NGUIText.Alignment.Center);
            });

            UIEventListener.Get(btnLeft).onClick = TurnLeft;
            UIEventListener.Get(btnRight).onClick = TurnRight;
            UIEventListener.Get(btnHead).onClick = (delegate(GameObject go)
            {
                UIManager.GetInstance().ShowWindow(WindowID.WindowID_Setup);
            });

            //设置按钮
            UIEventListener.Get(btnSetup).onClick = (delegate(GameObject go)
            {
                UIManager.GetInstance().ShowMessageBox(OTManager.Get("coming_soon"),
                    string.Empty, delegate(GameObject button_go)
                    {
                        UIManager.GetInstance().CloseMessageBox();
                    }, string.Empty, delegate(GameObject button_go)
                    {
                        UIManager.GetInstance().CloseMessageBox();
                    }, new Vector3(0, 0, 0), 0f, NGUIText.Alignment.Center);
            });

            //任务按钮
            UIEventListener.Get(btnTask).onClick = (delegate(GameObject go)
            {
                // The task, play and skill buttons all refuse while the displayed car is not
                // owned, and show a 2-second message instead.
                if (!IsCarUsable(showcarType))
                {
                    UIManager.GetInstance().ShowMessageBox(OTManager.Get("unlock_current_car"), 2.0f);
                    return;
                }
                UIManager.GetInstance().ShowWindow(WindowID.WindowID_Achievement);
            });

            //添加金币按钮
            UIEventListener.Get(btnCoinAdd).onClick = (delegate(GameObject go)
            {
                UIManager.GetInstance().ShowWindow(WindowID.WindowID_Shop);
                // The shop opens first and is then set to view index 1 and refreshed, so the
                // window script exists before it is configured.
                UIManager.GetInstance().GetGameWindowScript<UIShop>(WindowID.WindowID_Shop).SetViewIndex(1);
                UIManager.GetInstance().GetGameWindowScript<UIShop>(WindowID.WindowID_Shop).UpdateWindow();
            });

            //冒险开始按钮
            UIEventListener.Get(btnRisk).onClick = (delegate(GameObject go)
            {
                if (!IsCarUsable(showcarType))
                {
                    UIManager.GetInstance().ShowMessageBox(OTManager.Get("unlock_current_car"), 2.0f);
                    return;
                }

                UIManager.GetInstance().ShowWindow(WindowID.WindowID_Risk);
                // Starting a race also hides the top bar window.
                UIManager.GetInstance().HideWindow(WindowID.WindowID_TopBar);
            });

            UIEventListener.Get(btnFriend).onClick = (delegate(GameObject go)
            {
                UIManager.GetInstance().ShowWindow(WindowID.WindowID_Friend);
            });

            UIEventListener.Get(btnPK).onClick = (delegate(GameObject go)
            {
                UIManager.GetInstance().ShowWindow(WindowID.WindowID_PK);
            });

            //技能按钮
            UIEventListener.Get(btnSkill).onClick = (delegate(GameObject go)
            {
                if (!IsCarUsable(showcarType))
                {
                    UIManager.GetInstance().ShowMessageBox(OTManager.Get("unlock_current_car"), 2.0f);
                    return;
                }

                UIManager.GetInstance().ShowWindow(WindowID.WindowID_SkillUpgrade);
                // The skill window is opened, set to view 1 and refreshed with -1, in that order.
                UIManager.GetInstance().GetGameWindowScript<UISkillUpgrade>(WindowID.WindowID_SkillUpgrade).SetViewIndex(1);
                UIManager.GetInstance().GetGameWindowScript<UISkillUpgrade>(WindowID.WindowID_SkillUpgrade).UpdateWindow(-1);
            });

            // 按钮添加事件处理
            // 改装按钮
            UIEventListener.Get(btnCarModify).onClick = (delegate(GameObject go)
            {
                UIManager.GetInstance().ShowWindow(WindowID.WindowID_CarModify);
            });

            UIEventListener.Get(btnActivate).onClick = (delegate(GameObject go)
            {
                // Buys the displayed car locally. If funds suffice, it debits them and builds a
                // car item with GetTypeID's id, the three configured skill slots and empty bag
                // skills. It then appends the item, makes it current and saves. For example, 500
                // coins and a costCoin of 300 leave 200.
                var car_q = ConfigData.instance.GetCarQrByID(showcarType);
                if (car_q.costCoin != 0)
                {
                    if (GameData.coin >= car_q.costCoin)
                    {
                        GameData.coin -= car_q.costCoin;
                        Protocol.PCarItem carItem = new Protocol.PCarItem();
                        carItem.carType = showcarType;
                        carItem.carId = GetTypeID(showcarType);
                        List<int> skillIds = new List<int>();
                        skillIds.Add(car_q.skillSlot_1);
                        skillIds.Add(car_q.skillSlot_2);
                        skillIds.Add(car_q.skillSlot_3);
                        carItem.skills = skillIds;
                        carItem.bagSkills = new List<int>();
                        GameData.cars.Add(carItem);
                        GameData.nowCarType = showcarType;
                        ConfigData.instance.SaveCars();

                        // IsCarUsable now returns true, so this instant redraw switches ShowCar to
                        // the owned layout and sends CG_CAR_USE.
                        UpdateWindow(true);
                    }
                    else
                    {
                        // When funds are short, nothing is debited; both buttons of the message
                        // box just close it.
                        UIManager.GetInstance().ShowMessageBox(OTManager.Get("coins_not_enough"),
                            string.Empty, delegate(GameObject button_go)
                            {
                                UIManager.GetInstance().CloseMessageBox();
                            }, string.Empty, delegate(GameObject button_go)
                            {
                                UIManager.GetInstance().CloseMessageBox();
                            }, new Vector3(0, 0, 0), 0f, NGUIText.Alignment.Center);
                    }
                }
                else
                {
                    if (GameData.diamond >= car_q.costDiamond)
                    {
                        GameData.diamond -= car_q.costDiamond;
                        Protocol.PCarItem carItem = new Protocol.PCarItem();
                        carItem.carType = showcarType;
                        carItem.carId = GetTypeID(showcarType);
                        List<int> skillIds = new List<int>();
                        skillIds.Add(car_q.skillSlot_1);
                        skillIds.Add(car_q.skillSlot_2);
                        skillIds.Add(car_q.skillSlot_3);
                        carItem.skills = skillIds;
                        carItem.bagSkills = new List<int>();
                        GameData.cars.Add(carItem);
                        GameData.nowCarType = showcarType;
                        ConfigData.instance.SaveCars();

                        UpdateWindow(true);
                    }
                    else
                    {
                        UIManager.GetInstance().ShowMessageBox(OTManager.Get("your_diamond_not_enough"),
                            string.Empty, delegate(GameObject button_go)
                            {
                                UIManager.GetInstance().CloseMessageBox();
                            }, string.Empty, delegate(GameObject button_go)
                            {
                                UIManager.GetInstance().CloseMessageBox();
                            }, new Vector3(0, 0, 0), 0f, NGUIText.Alignment.Center);
                    }
                }
            });
        }

        /// <summary>
        /// Hides lockSprite on the first frame where the summed deltaTime reaches 0.25 s. An
        /// instant ShowCar cancels it through StopAllCoroutines.
        /// </summary>
        private System.Collections.IEnumerator CloseLockBtn()
        {
            float countdown = 0;
            float time = 0.25f;
            while (true) {
                if (countdown >= time) {
                    NGUITools.SetActive(lockSprite, false);
                    break;
                }
                countdown += Time.deltaTime;
                yield return 0;
            }
        }

        /// <summary>
        /// Mirror of CloseLockBtn: it shows lockSprite once the summed deltaTime reaches 0.25 s,
        /// unless an instant ShowCar stops it first.
        /// </summary>
        private System.Collections.IEnumerator OpenLockBtn()
        {
            float countdown = 0;
            float time = 0.25f;
            while (true) {
                if (countdown >= time) {
                    NGUITools.SetActive(lockSprite, true);
                    break;
                }
                countdown += Time.deltaTime;
                yield return 0;
            }
        }
        
        /// <summary>
        /// Finds showcarType's index in visibleList, or 0 if it is absent, and steps forward with
        /// wraparound: type 9 at index 8 becomes index 0, type 1. The old car moves out to side 1
        /// and the new one is shown with animation.
        /// </summary>
        public void TurnRight(GameObject o) 
        {
            int curIndex = 0;
            for (int i = 0; i < visibleList.Count; i++) {
                if (visibleList[i] == showcarType) {
                    curIndex = i;
                }
            }

            direction = 1;
            CloseTurnBtn();
            // The arrows stay disabled for 1 second, so another turn cannot start until
            // OpenTurnBtn runs.
            Invoke("OpenTurnBtn", 1f);
            curIndex++;
            if (curIndex >= visibleList.Count) {
                curIndex = 0;
            }
            showcarType = visibleList[curIndex];
            lastShowCarType = curRealShowCarType;
            CarPoolManager.instance.MoveCarOut(lastShowCarType, 1);
            ShowCar(showcarType, false);
            curRealShowCarType = showcarType;
        }
        
        void OpenTurnBtn() 
        {
            btnLeft.GetComponent<UIButton>().isEnabled = true;
            btnRight.GetComponent<UIButton>().isEnabled = true;
        }
        
        void CloseTurnBtn() 
        {
            btnLeft.GetComponent<UIButton>().isEnabled = false;
            btnRight.GetComponent<UIButton>().isEnabled = false;
        }
        
        /// <summary>
        /// Mirror of TurnRight going backward: type 1 at index 0 becomes index -1, wraps to 8 and
        /// shows type 9. An unlisted type also starts from index 0, so it lands on type 9.
        /// </summary>
        public void TurnLeft(GameObject o) 
        {
            int curIndex = 0;
            for (int i = 0; i < visibleList.Count; i++) {
                if (visibleList[i] == showcarType) {
                    curIndex = i;
                }
            }

            direction = -1;
            CloseTurnBtn();
            Invoke("OpenTurnBtn", 1f);
            curIndex--;
            if (curIndex < 0) {
                curIndex = visibleList.Count - 1;
            }
            showcarType = visibleList[curIndex];
            lastShowCarType = curRealShowCarType;
            CarPoolManager.instance.MoveCarOut(lastShowCarType, -1);
            ShowCar(showcarType, false);
            curRealShowCarType = showcarType;
        }
        
        //刷新头像
        public void ShowHeadImg() 
        {
            // Icon 1 and icon 2 use the built-in male and female sprites; any other value loads
            // GameData.iconUrl into the texture asynchronously. Only one of the texture and the
            // sprite is enabled at a time.
            if (GameData.icon == 1) {
                headTexture.enabled = false;
                headSprite.enabled = true;
                headSprite.spriteName = "image_txk_male";
            }
            else if (GameData.icon == 2) {
                headTexture.enabled = false;
                headSprite.enabled = true;
                headSprite.spriteName = "image_txk_female";
            } else {
                headTexture.enabled = true;
                headSprite.enabled = false;
                AsyncImageDownload.Instance.SetAsyncImage(GameData.iconUrl, headTexture);
            }
        }


        //在界面被创建的时候就初始化数据
        public override void InitWindowData()
        {
            base.InitWindowData();
            // HideOther mode hides other windows when this one shows. Seeding showcarType from
            // nowCarType makes the first ShowWindow start on the current car.
            windowData.windowType = UIWindowType.Normal;
            windowData.showMode = UIWindowShowMode.HideOther;
            curCarSlot = (GameData.nowCarType - 1) % 3;
            showcarType = GameData.nowCarType;
        }

        public void ShowFriendIcon()
        {
            // The icon is shown and its blink started only when it changes from hidden, and hidden
            // and stopped only when it changes from shown. Repeated calls therefore never stack
            // blink coroutines.
            if (GameData.beAddedList.Count > 0)
            {
                if (!friendIcon.activeSelf)
                {
                    friendIcon.SetActive(true);
                    StartCoroutine("ShowBlinkIcon");
                }
            }
            else
            {
                if (friendIcon.activeSelf)
                {
                    friendIcon.SetActive(false);
                    StopCoroutine("ShowBlinkIcon");
                }
            }
        }

        IEnumerator ShowBlinkIcon()
        {
            // Toggles the blink sprite every 0.5 s while the flag is true; once the flag clears,
            // the sprite stays in its last state.
            while (GameData.isFriendIconBlink)
            {
                friendBlinkIcon.SetActive(!friendBlinkIcon.activeSelf);
                yield return new WaitForSeconds(0.5f);
            }
        }

        public void ShowJDIcon()
        {
            // Any value of isJDBuy other than exactly 1 hides the icon.
            jdIcon.SetActive(GameData.isJDBuy == 1? true : false);
        }

        public bool IsCarUsable(int type)
        {
            // A type counts as owned when any entry in GameData.cars has that carType; an empty
            // list means nothing is owned.
            for (int i = 0; i < GameData.cars.Count; i++)
            {
                if (GameData.cars[i].carType == type)
                {
                    return true;
                }
            }
            return false;
        }

        public bool IsCarVisible(int type) {
            for (int i = 0; i < visibleList.Count; i++) {
                if (visibleList[i] == type) {
                    return true;
                }
            }
            return false;
        }

        IEnumerator ChangeCar(int direction)
        {
            // Slides the showCar widget to x = direction * 610 over 0.25 s and jumps it to the
            // opposite side. It then swaps in the car_<showcarType> texture from Resources and
            // slides back to x = 0, keeping y at -125. For direction 1 the path is 0 to 610, then
            // -610 to 0.
            float countdown = 0f;
            float time = 0.25f;

            Vector3 targetPos = new Vector3(direction * 610, -125, 0);
            Vector3 lerpPos = new Vector3(0f, -125, 0);
            Vector3 startPos = showCar.transform.localPosition;
            while (true) {
                countdown += Time.deltaTime;
                if (countdown >= time) {
                    break;
                }
                lerpPos.x = Mathf.Lerp(startPos.x, targetPos.x, countdown / time);
                showCar.transform.localPosition = lerpPos;
                yield return 0;
            }

            countdown = 0f;
            showCar.transform.localPosition = new Vector3(-direction * 610, -125, 0);
            startPos = showCar.transform.localPosition;
            targetPos = new Vector3(0, -125, 0);

            showCar.GetComponent<UITexture>().mainTexture = Resources.Load<Texture>("UIResources/Textures/PlayerCar/car_" + showcarType);    
            while (true) {
                countdown += Time.deltaTime;
                if (countdown >= time) {
                    // The final frame snaps exactly to x = 0, because the lerp stops just short of
                    // its target.
                    showCar.transform.localPosition = new Vector3(0, -125, 0);
                    break;
                }
                lerpPos.x = Mathf.Lerp(startPos.x, targetPos.x, countdown / time);
                showCar.transform.localPosition = lerpPos;

                yield return 0;
            }
        }

        public void UpdateActivityIconHot()
        {
            // A closed activity hides the icon and returns before the Hot child is looked up.
            activityIcon.SetActive(GameData.IsActivityOpen());
            if (GameData.IsActivityOpen() == false)
            {
                return;
            }
            GameObject hotIcon = GameUtility.FindDeepChild(activityIcon, "Hot").gameObject;
            if (GameData.IsHasActivityReward() == true)
            {
                hotIcon.SetActive(true);
            }
            else
            {
                hotIcon.SetActive(false);
            }
        }

        public void UpdateTaskBtnHot()
        {
            // The Hot child is looked up by name on every call and follows TaskModuleData's reward
            // state.
            GameObject hotIcon = GameUtility.FindDeepChild(btnTask, "Hot").gameObject;
            if (TaskModuleData.IsHasTaskReward() == true)
            {
                hotIcon.SetActive(true);
            }
            else
            {
                hotIcon.SetActive(false);
            }
        }

        public void UpdateRankIconHot()
        {
            // Once this method runs, the rank icon is always shown; only its Hot marker depends on
            // pending rank rewards.
            rankIcon.SetActive(true);
            GameObject hotIcon = GameUtility.FindDeepChild(rankIcon, "Hot").gameObject;
            hotIcon.SetActive(GameData.IsHasRankRewards());
        }

        // 临时方案
        private int GetTypeID(int showCarType) 
        {
            // Maps a car type to an id in blocks of 32: type 1 gives 1, type 2 gives 33 and type 3
            // gives 65.
            return 1 + (showCarType - 1) * 32;
        }
    }
} // namespace BriroFen
