/*
 * Runs the car modification window, which shows the current car's level, score and four attribute
 * bars and offers an upgrade panel and a breakthrough panel. InitWindowOnAwake caches widgets by
 * path and wires the buttons. ShowWindow moves a pooled car model into the UI and calls
 * UpdateWindow, whose coroutine FillSkillSlotItem sets _car from GameData.myCar and refills every
 * panel. The upgrade and breakthrough handlers read _car, check the player's resources, deduct
 * them, advance the carId of the current car type, save, notify the server with CG_CAR_UP and
 * refresh. HideWindow parks the model and stops all coroutines.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace BriroFen
{
    public class UICarModify : UIBaseWindow
    {
        // 关闭界面按钮
        private GameObject  btnClose;
        // 技能槽
        private GameObject  slotsObj;
        // 车辆品质图片
        private UISprite    carQualityImg;
        // 界面名称Sprite
        private UISprite    viewName;
        // 车辆等级
        private UILabel     carLv;
        // 车辆评分
        private UILabel     carScore;
        // 车辆属性Obj
        private GameObject  AttrContent;
        // 升级属性Obj
        private GameObject  UpgradeContent;
        // 突破属性Obj
        private GameObject  TupoContent;
        // 进度条ProBar
        private UIProgressBar lifePro;
        private UIProgressBar accPro;
        private UIProgressBar highSpeedPro;
        private UIProgressBar maxSpeedPro;
        // 实际属性值
        private UILabel life;
        private UILabel acc;
        private UILabel highSpeed;
        private UILabel maxSpeed;

//升级突破页面
        // 升级突破按钮
        private GameObject  btnToUpgrade;
        private GameObject  btnToTupo;
        // 状态描述文字 
        private UILabel     upContentTips;
        private UILabel     upCost;
        // 当前经验进度Pro
        private UIProgressBar carLevelPro;
        // 当前经验进度值
        private UILabel     lblCurExp;
        // 升级按钮
        private GameObject  btnUpgrade;
        // 升级取消按钮
        private GameObject  btnUpCancel;
        // 升级倒数Label
        private UILabel     lblUpgradeCountdown;
        // 突破描述文字
        private UILabel     tupoContentTips;
        private UILabel     tupoCost;
        // 当前荣誉进度Pro
        private UIProgressBar carQualityPro;
        // 当前荣誉进度值
        private UILabel     lblCurQuality;
        // 突破按钮
        private GameObject  btnTupo;
        // 取消突破
        private GameObject btnTupoCancel;
        // 突破倒数Label
        private UILabel     lblTupoCountdown;

        /// <summary>
        /// Click guard shared by OnUpgradeClick and OnTupoClick. Each successful click sets it
        /// false and schedules its reset through GameUtility.DelayToInvokeDo with a zero delay.
        /// </summary>
        private bool isCanClick = true;
        // 等待更新标志
        private bool isWaitUpdate = true;
        // 等待更新间隔时间
        private float timeSpace = 1f;
        // 银行主菜单中展示的车
        private GameObject showCar;
        /// <summary>
        /// Receives the pooled model's local Euler angles in BorrowCar before they are overwritten.
        /// </summary>
        private Vector3 rotation;

        private GameObject Dizuo;

        /// <summary>
        /// Selects which config field GetMaxCar scans. NONE makes it return 0.
        /// </summary>
        private enum AttrType
        {
            NONE,
            ATTR_OIL,
            ATTR_ACC_SPPED,
            ATTR_HIGH_SPPED,
            ATTR_MAX_SPEED
        }

        /// <summary>
        /// Sets windowID before base.InitWindowOnAwake runs, then applies the type and show mode
        /// from InitWindowData before caching widgets.
        /// </summary>
        public override void InitWindowOnAwake()
        {
            this.windowID = WindowID.WindowID_CarModify;
            base.InitWindowOnAwake();
            InitWindowData();

            // The close button sits under AttrContent, so it is hidden while the upgrade or
            // breakthrough panel is shown.
            this.btnClose = GameUtility.FindDeepChild(this.gameObject, "BG_carMod/CarMsg/AttrContent/BtnClose").gameObject;
            this.slotsObj = GameUtility.FindDeepChild(this.gameObject, "BG_carMod/skillSlot").gameObject;
            // Title
            this.viewName = GameUtility.FindDeepChild<UISprite>(this.gameObject, "BG_carMod/title/viewName");
            // 车辆等级品质信息
            this.carQualityImg = GameUtility.FindDeepChild<UISprite>(this.gameObject, "BG_carMod/CarMsg/Top/LevelBG/LevelImg");
            this.carLv = GameUtility.FindDeepChild<UILabel>(this.gameObject, "BG_carMod/CarMsg/Top/LevelScoreBG/carLevel");
            this.carScore = GameUtility.FindDeepChild<UILabel>(this.gameObject, "BG_carMod/CarMsg/Top/LevelScoreBG/carScore");
            // Content
            this.AttrContent = GameUtility.FindDeepChild(this.gameObject, "BG_carMod/CarMsg/AttrContent").gameObject;
            this.UpgradeContent = GameUtility.FindDeepChild(this.gameObject, "BG_carMod/CarMsg/UpgradeContent").gameObject;
            this.TupoContent = GameUtility.FindDeepChild(this.gameObject, "BG_carMod/CarMsg/TupoContent").gameObject;
            // 属性
            this.lifePro = GameUtility.FindDeepChild<UIProgressBar>(this.gameObject, "BG_carMod/CarMsg/AttrContent/attr/life/lifePro");
            this.accPro = GameUtility.FindDeepChild<UIProgressBar>(this.gameObject, "BG_carMod/CarMsg/AttrContent/attr/accSpeed/accSpeedPro");
            this.highSpeedPro = GameUtility.FindDeepChild<UIProgressBar>(this.gameObject, "BG_carMod/CarMsg/AttrContent/attr/highSpeed/hSpeedPro");
            this.maxSpeedPro = GameUtility.FindDeepChild<UIProgressBar>(this.gameObject, "BG_carMod/CarMsg/AttrContent/attr/maxSpeed/mSpeedPro");
            this.life = GameUtility.FindDeepChild<UILabel>(this.gameObject, "BG_carMod/CarMsg/AttrContent/attr/life/LabelValue");
            this.acc = GameUtility.FindDeepChild<UILabel>(this.gameObject, "BG_carMod/CarMsg/AttrContent/attr/accSpeed/LabelValue");
            this.highSpeed = GameUtility.FindDeepChild<UILabel>(this.gameObject, "BG_carMod/CarMsg/AttrContent/attr/highSpeed/LabelValue");
            this.maxSpeed = GameUtility.FindDeepChild<UILabel>(this.gameObject, "BG_carMod/CarMsg/AttrContent/attr/maxSpeed/LabelValue");
            // 属性栏按钮
            this.btnToUpgrade = GameUtility.FindDeepChild(this.gameObject, "BG_carMod/CarMsg/AttrContent/btnToUpgrade").gameObject;
            this.btnToTupo = GameUtility.FindDeepChild(this.gameObject, "BG_carMod/CarMsg/AttrContent/btnToTupo").gameObject;
            // 升级栏信息
            this.upContentTips = GameUtility.FindDeepChild<UILabel>(this.gameObject, "BG_carMod/CarMsg/UpgradeContent/Tips");
            this.upCost = GameUtility.FindDeepChild<UILabel>(this.gameObject, "BG_carMod/CarMsg/UpgradeContent/needCoinValue");
            this.carLevelPro = GameUtility.FindDeepChild<UIProgressBar>(this.gameObject, "BG_carMod/CarMsg/UpgradeContent/proBg");
            this.btnUpgrade = GameUtility.FindDeepChild(this.gameObject, "BG_carMod/CarMsg/UpgradeContent/btnUpgrade").gameObject;
            this.btnUpCancel = GameUtility.FindDeepChild(this.gameObject, "BG_carMod/CarMsg/UpgradeContent/btnCancel").gameObject;
            this.lblCurExp = GameUtility.FindDeepChild<UILabel>(this.gameObject, "BG_carMod/CarMsg/UpgradeContent/lblExp");
            this.lblUpgradeCountdown = GameUtility.FindDeepChild<UILabel>(this.gameObject, "BG_carMod/CarMsg/UpgradeContent/btnUpgrade/lbltime");
            // 突破栏信息
            this.tupoContentTips = GameUtility.FindDeepChild<UILabel>(this.gameObject, "BG_carMod/CarMsg/TupoContent/Tips");
            this.tupoCost = GameUtility.FindDeepChild<UILabel>(this.gameObject, "BG_carMod/CarMsg/TupoContent/needCoinValue");
            this.carQualityPro = GameUtility.FindDeepChild<UIProgressBar>(this.gameObject, "BG_carMod/CarMsg/TupoContent/proBg");
            this.btnTupo = GameUtility.FindDeepChild(this.gameObject, "BG_carMod/CarMsg/TupoContent/btnTupo").gameObject;
            this.btnTupoCancel = GameUtility.FindDeepChild(this.gameObject, "BG_carMod/CarMsg/TupoContent/btnCancel").gameObject;
            this.lblCurQuality = GameUtility.FindDeepChild<UILabel>(this.gameObject, "BG_carMod/CarMsg/TupoContent/lblHonor");
            this.lblTupoCountdown = GameUtility.FindDeepChild<UILabel>(this.gameObject, "BG_carMod/CarMsg/TupoContent/btnTupo/lbltime");

            this.Dizuo = GameUtility.FindDeepChild(this.gameObject, "BG_carMod/carPlace").gameObject;

            UIEventListener.Get(btnClose).onClick = obj => { UIManager.GetInstance().ReturnWindow(); };
            // Coroutines are started by name here because StopCoroutine with a string only stops
            // coroutines started with that same string, and the cancel handlers rely on this.
            UIEventListener.Get(btnToUpgrade).onClick = obj =>
            {
                viewName.spriteName = "word_title_scgzsj";
                AttrContent.SetActive(false);
                UpgradeContent.SetActive(true);
                TupoContent.SetActive(false);
                // WaitForUpdate, started just below, runs up to its first yield inside
                // StartCoroutine and sets isEnabled back to true on both action buttons.
                btnUpgrade.GetComponent<UIButton>().isEnabled = false;
                GameMonoHelper.GetInstance().ShowUpSignal(true);
                this.isWaitUpdate = true;
                StartCoroutine("WaitForUpdate");
                StartCoroutine("UpgradeCountDown");
            };
            // Same sequence as the upgrade entry, for the breakthrough panel and its countdown.
            UIEventListener.Get(btnToTupo).onClick = obj =>
            {
                viewName.spriteName = "word_title_sctc";
                AttrContent.SetActive(false);
                UpgradeContent.SetActive(false);
                TupoContent.SetActive(true);
                btnTupo.GetComponent<UIButton>().isEnabled = false;
                GameMonoHelper.GetInstance().ShowUpSignal(true);
                this.isWaitUpdate = true;
                StartCoroutine("WaitForUpdate");
                StartCoroutine("TupoCountDown");
            };
            // Clearing isWaitUpdate and stopping the named coroutines ends the wait and the
            // countdown. The countdown label is hidden here because a stopped coroutine never
            // reaches its own hide step.
            UIEventListener.Get(btnUpCancel).onClick = a =>
                {
                    viewName.spriteName = "word_title_scgz";
                    AttrContent.SetActive(true);
                    UpgradeContent.SetActive(false);
                    TupoContent.SetActive(false);
                    this.isWaitUpdate = false;
                    GameMonoHelper.GetInstance().ShowUpSignal(false);
                    StopCoroutine("UpgradeCountDown");
                    StopCoroutine("WaitForUpdate");
                    lblUpgradeCountdown.gameObject.SetActive(false);
                };
            // Mirror of the upgrade cancel, for the breakthrough panel.
            UIEventListener.Get(btnTupoCancel).onClick = a =>
                {
                    viewName.spriteName = "word_title_scgz";
                    AttrContent.SetActive(true);
                    UpgradeContent.SetActive(false);
                    TupoContent.SetActive(false);
                    this.isWaitUpdate = false;
                    GameMonoHelper.GetInstance().ShowUpSignal(false);
                    StopCoroutine("TupoCountDown");
                    StopCoroutine("WaitForUpdate");
                    lblTupoCountdown.gameObject.SetActive(false);
                };
            UIEventListener.Get(btnUpgrade).onClick = OnUpgradeClick;
            UIEventListener.Get(btnTupo).onClick = OnTupoClick;

            // Device-based scaling of the car base is applied once, when the window is created.
            SetDizuoSize(GameData.deviceName);
        }

        /// <summary>
        /// Shows 3, 2, 1 at one-second intervals, then hides the label until the panel reopens.
        /// </summary>
        private IEnumerator UpgradeCountDown()
        {
            int countdown = 3;
            this.lblUpgradeCountdown.gameObject.SetActive(true);
            while (countdown > 0)
            {
                this.lblUpgradeCountdown.text = countdown.ToString();
                countdown--;
                yield return new WaitForSeconds(1f);
            }
            this.lblUpgradeCountdown.gameObject.SetActive(false);
        }

        /// <summary>
        /// Same 3, 2, 1 countdown as UpgradeCountDown, driving the breakthrough label.
        /// </summary>
        private IEnumerator TupoCountDown()
        {
            int countdown = 3;
            this.lblTupoCountdown.gameObject.SetActive(true);
            while (countdown > 0)
            {
                this.lblTupoCountdown.text = countdown.ToString();
                countdown--;
                yield return new WaitForSeconds(1f);
            }
            this.lblTupoCountdown.gameObject.SetActive(false);
        }

        /// <summary>
        /// Scales the car base by device name prefix: "iPad mini" gives 1.23, "iPad Pro" gives 1 /
        /// 1.3 (about 0.77), and any other name gives 1. deviceName must not be null because
        /// StartsWith is called on it.
        /// </summary>
        public void SetDizuoSize(string deviceName)
        {
            if (deviceName.StartsWith("iPad mini"))
            {
                Dizuo.transform.localScale = Vector3.one * 1.23f;
            }
            else if (deviceName.StartsWith("iPad Pro"))
            {
                Dizuo.transform.localScale = Vector3.one / 1.3f;
            }
            else
            {
                Dizuo.transform.localScale = Vector3.one;
            }
        }

        /// <summary>
        /// 等待更新 
        /// </summary>
        private IEnumerator WaitForUpdate()
        {
            // These lines run synchronously inside the StartCoroutine call, before the first
            // yield, so the action buttons are enabled as soon as a panel opens.
            this.btnUpgrade.GetComponent<UIButton>().isEnabled = true;
            this.btnTupo.GetComponent<UIButton>().isEnabled = true;
            // Polls every timeSpace seconds until isWaitUpdate is cleared. The loop itself changes
            // no state.
            while (isWaitUpdate)
            {
                yield return new WaitForSeconds(timeSpace);
            }
        }

        /// <summary>
        /// Level-up is applied locally: coins and experience are deducted and the car id advanced,
        /// then reported to the server.
        /// </summary>
        private void OnUpgradeClick(GameObject o)
        {
            if (isCanClick)
            {
                // A nonzero lvUpNextId means another level exists. Coins are checked before
                // experience, so when both are short only the coin message appears.
                if (this._car.lvUpNextId != 0)
                {
                    if (this._car.lvUpNeedCoin > GameData.coin)
                    {
                        UIManager.GetInstance().ShowMessageBox(
                            OTManager.Get("coins_not_enough"),
                            new Vector3(0, -100, 0),
                            2f
                            );
                        return;
                    }
                    else if (this._car.lvUpNeedExp > GameData.exp)
                    {
                        UIManager.GetInstance().ShowMessageBox(
                            OTManager.Get("experiences_not_enough"),
                            new Vector3(0, -100, 0),
                            2f
                            );
                        return;
                    }

                    // Both costs come off the local totals only after both checks pass, and before
                    // the server is told.
                    GameData.coin -= this._car.lvUpNeedCoin;
                    GameData.exp -= this._car.lvUpNeedExp;


                    // Every entry whose carType matches nowCarType gets carId + 1 (for example 101
                    // becomes 102), and the car list is saved after each match.
                    List<Protocol.PCarItem> cars = GameData.cars;
                    for (int i = 0; i < cars.Count; i++)
                    {
                        if (cars[i].carType == GameData.nowCarType)
                        {
                            cars[i].carId += 1;
                            ConfigData.instance.SaveCars();
                        }
                    }
                    // The argument 1 is sent for a level-up; OnTupoClick sends 2.
                    Message.CG_CAR_UP(1);
                    isCanClick = false;
                    StartCoroutine(GameUtility.DelayToInvokeDo(() => { isCanClick = true; }, 0f));
                    UIManager.GetInstance().ShowMessageBox(
                       OTManager.Get("level_up"),
                       new Vector3(0, -100, 0),
                       2f
                       );
                    SoundManager.instance.PlayingSound(SoundManager.SoundType.SOUND_CAR_UP, 1f);
                    // Refreshes the CarModify window so that FillSkillSlotItem re-reads
                    // GameData.myCar and the panels show the new level.
                    UIManager.GetInstance().GetGameWindowScript<UICarModify>(WindowID.WindowID_CarModify).UpdateWindow();
                    
                    // The top bar is refreshed only when its window exists and is active and
                    // enabled.
                    if (UIManager.GetInstance().GetGameWindow(WindowID.WindowID_TopBar) && UIManager.GetInstance().GetGameWindow(WindowID.WindowID_TopBar).isActiveAndEnabled)
                    {
                        UIManager.GetInstance().GetGameWindowScript<UITopBar>(WindowID.WindowID_TopBar).UpdateWindow();
                    }
                }
                else if (this._car.jieji != 3)
                {
                    UIManager.GetInstance().ShowMessageBox(
                       OTManager.Get("car_top_level_to_evolve"),
                       new Vector3(0, -100, 0),
                       2f
                       );
                    return;
                }
                else
                {
                    UIManager.GetInstance().ShowMessageBox(
                       OTManager.Get("car_top_level"),
                       new Vector3(0, -100, 0),
                       2f
                       );
                    return;
                }
            }
        }

        /// <summary>
        /// Ends the WaitForUpdate loop on its next check.
        /// </summary>
        public void SignalUpdate()
        {
            this.isWaitUpdate = false;
        }

        private void OnTupoClick(GameObject o)
        {
            if (!isCanClick)
            {
                return;
            }
            // A jjUpNextId of 0 means no breakthrough is configured. The message then depends on
            // whether level-ups remain.
            if (this._car.jjUpNextId == 0)
            {
                if (this._car.lvUpNextId == 0)
                {
                    UIManager.GetInstance().ShowMessageBox(
                       OTManager.Get("car_best_class"),
                       new Vector3(0, -100, 0),
                       2f
                       );
                }
                else
                {
                    UIManager.GetInstance().ShowMessageBox(
                       OTManager.Get("car_not_top_level"),
                       new Vector3(0, -100, 0),
                       2f
                       );
                }
                return;
            }
            // Coins are checked before honor, so when both are short only the coin message shows.
            if (this._car.jjUpNeedCoin > GameData.coin)
            {
                UIManager.GetInstance().ShowMessageBox(
                    OTManager.Get("coins_not_enough"),
                    new Vector3(0, -100, 0),
                    2f
                    );
                return;
            }
            else if (this._car.jjUpNeedHonor > GameData.honor)
            {
                UIManager.GetInstance().ShowMessageBox(
                    OTManager.Get("honor_not_enough"),
                    new Vector3(0, -100, 0),
                    2f
                    );
                return;
            }

            // Deduction, carId advance and save follow the same pattern as OnUpgradeClick, using
            // honor instead of experience.
            GameData.coin -= this._car.jjUpNeedCoin;
            GameData.honor -= this._car.jjUpNeedHonor;

            List<Protocol.PCarItem> cars = GameData.cars;
            for (int i = 0; i < cars.Count; i++)
            {
                if (cars[i].carType == GameData.nowCarType)
                {
                    cars[i].carId += 1;
                    ConfigData.instance.SaveCars();
                }
            }
            Message.CG_CAR_UP(2);
            isCanClick = false;
            StartCoroutine(GameUtility.DelayToInvokeDo(() => { isCanClick = true; }, 0f));
            SoundManager.instance.PlayingSound(SoundManager.SoundType.SOUND_CAR_TUPO, 1f);
            UIManager.GetInstance().ShowMessageBox(
                    OTManager.Get("evolve_success"),
                    new Vector3(0, -100, 0),
                    2f
                    );
            UIManager.GetInstance().GetGameWindowScript<UICarModify>(WindowID.WindowID_CarModify).UpdateWindow();

            UIManager.GetInstance().GetGameWindowScript<UITopBar>(WindowID.WindowID_TopBar).UpdateWindow();
        }

        /// <summary>
        /// Stops every coroutine on CarPoolManager before borrowing one of its pooled models, then
        /// refreshes the panels.
        /// </summary>
        public override void ShowWindow()
        {
            base.ShowWindow();
            UIManager.GetInstance().ShowWindow(WindowID.WindowID_TopBar);

            CarPoolManager.instance.StopAllCoroutines();
            BorrowCar();
            UpdateWindow();
        }

        /// <summary>
        /// 初始化银行中展示的车
        /// </summary>
        public void BorrowCar()
        {
            // The pool index is the car type minus one, so type 1 maps to entry 0. The GameObject
            // is the pool's own instance, held by reference.
            showCar = CarPoolManager.instance.carListPool[GameData.myCar.type - 1];
            showCar.layer = LayerMask.NameToLayer("UI");
            showCar.SetActive(true);
            // Moves the whole hierarchy onto the UI layer, because setting the root's layer does
            // not change its children.
            foreach (Transform t in showCar.GetComponentsInChildren<Transform>())
            {
                t.gameObject.layer = LayerMask.NameToLayer("UI");
            }

            // The position is divided by UIManager.ratio, as it is in GiveBackCar.
            showCar.transform.position = new Vector3(-0.28f, 0.3f, 9.89f) / UIManager.ratio;
            rotation = showCar.transform.localEulerAngles;
            showCar.transform.localEulerAngles = new Vector3(11.6f, 129f, -14f);
            showCar.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
        }

        /// <summary>
        /// 归还银行中展示的车
        /// </summary>
        public void GiveBackCar()
        {
            // Parks the model at x = -1000 / ratio with a different rotation and scale; it stays
            // active rather than being deactivated.
            showCar.transform.localEulerAngles = new Vector3(6.1f, -136.9f, 3.6f);
            showCar.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            showCar.transform.position = new Vector3(-1000f, -0.334f, 9.68f) / UIManager.ratio;
        }

        /// <summary>
        /// GiveBackCar runs before base.HideWindow. StopAllCoroutines ends the countdowns,
        /// WaitForUpdate and any FillSkillSlotItem still waiting on its final yield.
        /// </summary>
        public override void HideWindow(System.Action action = null)
        {
            GiveBackCar();

            base.HideWindow(action);
            StopAllCoroutines();
            this.isWaitUpdate = false;
            UIManager.GetInstance().HideWindow(WindowID.WindowID_TopBar);
            GameMonoHelper.GetInstance().ShowUpSignal(false);

        }
        /// <summary>
        /// Also called after a level-up or breakthrough to repaint every panel with the new car
        /// data.
        /// </summary>
        public void UpdateWindow()
        {
            StartCoroutine(FillSkillSlotItem());
        }

        /// <summary>
        /// Shows current experience over the amount the next level needs, for example "150/300".
        /// _car must already be set.
        /// </summary>
        public void SetCurrentExpProgress()
        {
            this.lblCurExp.text = GameData.exp.ToString() + "/" + _car.lvUpNeedExp.ToString();
        }

        /// <summary>
        /// Same as SetCurrentExpProgress, for honor against the breakthrough requirement.
        /// </summary>
        public void SetCurrentHonorProgress()
        {
            this.lblCurQuality.text = GameData.honor.ToString() + "/" + _car.jjUpNeedHonor.ToString();
        }

        /// <summary>
        /// 获取所有车辆中最大的某个属性
        /// </summary>
        private float GetMaxCar(AttrType type)
        {
            // All four maxima start at 0, so a value of 0 or below is never picked. Only the
            // maximum matching type is updated in the loop, and the switch returns it.
            float maxOil = 0;
            float maxAcc = 0;
            float maxHighSpeed = 0;
            float maxLimitSpeed = 0;
            for (int i = 0; i < ConfigData.instance.carConfigs.Count; i++)
            {
                if (type == AttrType.ATTR_OIL)
                {
                    if (ConfigData.instance.carConfigs[i].oil > maxOil)
                    {
                        maxOil = ConfigData.instance.carConfigs[i].oil;
                    }
                }
                if (type == AttrType.ATTR_ACC_SPPED)
                {
                    if (ConfigData.instance.carConfigs[i].aSpeed > maxAcc)
                    {
                        maxAcc = ConfigData.instance.carConfigs[i].aSpeed;
                    }
                }
                if (type == AttrType.ATTR_HIGH_SPPED)
                {
                    if (ConfigData.instance.carConfigs[i].highSpeed > maxHighSpeed)
                    {
                        maxHighSpeed = ConfigData.instance.carConfigs[i].highSpeed;
                    }
                }
                if (type == AttrType.ATTR_MAX_SPEED)
                {
                    if (ConfigData.instance.carConfigs[i].limitSpeed > maxLimitSpeed)
                    {
                        maxLimitSpeed = ConfigData.instance.carConfigs[i].limitSpeed;
                    }
                }
            }

            // NONE falls through to return 0, and so does any type when carConfigs is empty.
            switch (type)
            {
                case AttrType.ATTR_OIL:
                    return maxOil;
                case AttrType.ATTR_ACC_SPPED:
                    return maxAcc;
                case AttrType.ATTR_HIGH_SPPED:
                    return maxHighSpeed;
                case AttrType.ATTR_MAX_SPEED:
                    return maxLimitSpeed;

            }
            return 0;
        }

        /// <summary>
        /// Among configs with the same name and jieji, returns the one with the highest lv. The
        /// search starts from the passed car and replaces it only on a strictly higher lv, so with
        /// no higher match the car itself comes back. Example: a lv 3 car whose tier runs from lv 1
        /// to lv 10 yields the lv 10 row.
        /// </summary>
        private ConfigData.CarStruct GetMaxQualityCar(ConfigData.CarStruct car)
        {
            ConfigData.CarStruct resCar = car;
            for (int i = 0; i < ConfigData.instance.carConfigs.Count; i++)
            {
                if (ConfigData.instance.carConfigs[i].name == car.name)
                {
                    if (ConfigData.instance.carConfigs[i].jieji == car.jieji)
                    {
                        if (ConfigData.instance.carConfigs[i].lv > resCar.lv)
                        {
                            resCar = ConfigData.instance.carConfigs[i];
                        }
                    }
                }
            }

            return resCar;
        }

        public IEnumerator FillSkillSlotItem()
        {
            AttrContent.SetActive(true);
            UpgradeContent.SetActive(false);
            TupoContent.SetActive(false);
            // 拿到需要显示的车
            ConfigData.CarStruct car = GameData.myCar;
            // _car is the car that the click handlers and the progress labels read.
            _car = car;
            if (car == null)
            {
                Debug.Log("找不到对应车");
            }
            // 改HUD上面的显示
            this.carLv.text = car.lv.ToString();
            // 计算车辆分数并刷新显示
            int scoreValue = (int)(car.oil * 0.5f + car.aSpeed * 50f + car.highSpeed * 20f + car.limitSpeed * 20f);
            this.carScore.text = scoreValue.ToString();
            // 车辆等级更换图片
            this.carQualityImg.spriteName = "icon_word_" + GameData.GetCarQuality(car.jieji);
            //能量
            this.lifePro.gameObject.GetComponent<UISprite>().width = Mathf.RoundToInt(397 * (GetMaxQualityCar(car).oil / GetMaxCar(AttrType.ATTR_OIL)));
            this.lifePro.value = car.oil / GetMaxQualityCar(car).oil;
            this.life.text = car.oil.ToString();
            //加速性
            this.accPro.gameObject.GetComponent<UISprite>().width = Mathf.RoundToInt(397 * (GetMaxQualityCar(car).aSpeed / GetMaxCar(AttrType.ATTR_ACC_SPPED)));
            this.accPro.value = car.aSpeed / GetMaxQualityCar(car).aSpeed;
            // Speed values are shown multiplied by 3.6 with one decimal, so 25 appears as "90.0".
            this.acc.text = (car.aSpeed * 3.6f).ToString("0.0");
            //初始速度
            this.highSpeedPro.gameObject.GetComponent<UISprite>().width = Mathf.RoundToInt(397 * (GetMaxQualityCar(car).highSpeed / GetMaxCar(AttrType.ATTR_HIGH_SPPED)));
            this.highSpeedPro.value = car.highSpeed / GetMaxQualityCar(car).highSpeed;
            this.highSpeed.text = (car.highSpeed * 3.6f).ToString("0.0");
            //极速
            this.maxSpeedPro.gameObject.GetComponent<UISprite>().width = Mathf.RoundToInt(397 * (GetMaxQualityCar(car).limitSpeed / GetMaxCar(AttrType.ATTR_MAX_SPEED)));
            this.maxSpeedPro.value = car.limitSpeed / GetMaxQualityCar(car).limitSpeed;
            this.maxSpeed.text = (car.limitSpeed * 3.6f).ToString("0.0");
            
            // 升级页面信息填充
            this.upContentTips.text = OTManager.Get("car_in_correct position", car.name);
            // The float casts avoid integer division: exp 150 with lvUpNeedExp 300 gives 0.5.
            this.carLevelPro.value = (float)GameData.exp / (float)car.lvUpNeedExp;
            this.upCost.text = car.lvUpNeedCoin.ToString();
            SetCurrentExpProgress();

            //突破页面信息填充
            this.tupoContentTips.text = OTManager.Get("car_in_correct position", car.name);
            this.carQualityPro.value = (float)GameData.honor / (float)car.jjUpNeedHonor;
                this.tupoCost.text = car.jjUpNeedCoin.ToString();
            SetCurrentHonorProgress();


            // 车辆已装备技能填充
            // 获取对应的车类型列表
            int curIndex = 0;
            // Finds the entry whose carId equals the car's id. The last match wins, and index 0 is
            // used when none match.
            for (int i = 0; i < GameData.cars.Count; i++)
            {
                if (GameData.cars[i].carId == car.id)
                {
                    curIndex = i;
                }
            }
            // 装备技能槽技能
            for (int i = 0; i < GameData.cars[curIndex].skills.Count; i++)
            {             
                UISkillSlotItem itemscript = (this.slotsObj.transform.GetChild(i)).gameObject.GetComponent<UISkillSlotItem>();
                itemscript.UpdateItem(GameData.cars[curIndex].skills[i]);
            }

            // This is the only yield, so all the filling above runs inside the StartCoroutine
            // call.
            yield return new WaitForEndOfFrame();
        }

        /// <summary>
        /// The window is a Normal window that hides other windows when shown. This is applied from
        /// InitWindowOnAwake.
        /// </summary>
        public override void InitWindowData()
        {
            base.InitWindowData();
            windowData.windowType = UIWindowType.Normal;
            windowData.showMode = UIWindowShowMode.HideOther;
        }

        /// <summary>
        /// Current car config. It stays null until FillSkillSlotItem first runs.
        /// </summary>
        private ConfigData.CarStruct _car;

    }
}
