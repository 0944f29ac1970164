/*
 * Runs the head-to-head race HUD. It shows the player's and the rival's progress, stamina and
 * speed, reports the player's position to the server once a second, and plays missile and aim
 * effects for both sides. Each rival report arrives through UpdateEnemyDis, which restarts
 * SynEnemyDis to glide the shown rival distance toward the report and move the rival car along the
 * track by the same ratio. Until the first glide step, EnemyCarRun drives the rival forward on its
 * own. Missiles and aim markers are taken from and returned to objPool, one list per type number,
 * through GetObj and AddObj.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BriroFen
{
    /// <summary>
    /// PK赛车界面
    /// </summary>
    public class UIMatchingPK : UIMatchingBase
    {
        //************************敌人距离属性赋值比较特殊*************************
        private float _enemyDis;

        public float enemyDis
        {
            get { return _enemyDis; }
            set { _enemyDis = value; }
        }
        /// <summary>
        /// shownDis at the moment the newest report arrived. Each glide step in SynEnemyDis is
        /// sized from the gap between this value and the report.
        /// </summary>
        private float preDis;               //前一次同步的数值
        /// <summary>
        /// Rival distance currently drawn. It stays 0 until the first glide step, and leaving 0 is
        /// what ends EnemyCarRun.
        /// </summary>
        private float shownDis;               //临时数据    
        public Camera uicam;
        
        //代号：1导弹2护盾
        private bool isHitByEnemy;          //是否被敌人击中
        private bool isHitEnemy;            //是否击中敌人
        private float hitEnemyTime;         //击中敌人的时间
        private float hitMyCarTime;         //击中自己的时间

        private UISlider myDisPro;          //自己的进度条
        private UISlider enemyDisPro;       //敌人进度条
        private UISprite enemyCar;

        private UISlider lifePro;           //耐力条
        private UILabel lblSpeed;           //当前速度
        private GameObject bullet;          //子弹
        private GameObject btnFire;         //发射导弹按钮
        private GameObject pausePan;        //暂停界面
        private GameObject btnContinue;     //回归游戏
        private GameObject btnBack;         //回到主页


        private GameObject btnJump;         //跳跃按钮
        private float intialOil;            //自己同步的初始耐力用于进度条按比例读取
        /// <summary>
        /// One list per object type, indexed by the type number passed to GetObj and AddObj.
        /// InitWindowData adds five, so types 0 to 4 are valid indexes.
        /// </summary>
        private List<Pool> objPool = new List<Pool>();
        /// <summary>
        /// Parking position for pooled objects. New instances are created here, and returned ones
        /// are moved back here.
        /// </summary>
        private static Vector3 posStart = new Vector3(-1000, -1000, -1000);

        public override void InitWindowOnAwake()
        {
            //1.给私有变量UIWindowData赋值  2.进行注册
            windowID = WindowID.WindowID_Matching_PK;
            // Runs before base.InitWindowOnAwake, so windowData, the starting oil and the pools
            // are already set when the base wake-up runs.
            InitWindowData();
            base.InitWindowOnAwake();

            enemyCar = GameUtility.FindDeepChild<UISprite>(this.gameObject, "Top/EnemyProBg/Thumb/car");
            myDisPro = GameUtility.FindDeepChild<UISlider>(this.gameObject, "Top/DistanceProBg");
            enemyDisPro = GameUtility.FindDeepChild<UISlider>(this.gameObject, "Top/EnemyProBg");
            lifePro = GameUtility.FindDeepChild(this.gameObject, "Top/LifeBg").gameObject.GetComponent<UISlider>();
            lblSpeed = GameUtility.FindDeepChild(this.gameObject, "Top/Speed").gameObject.GetComponent<UILabel>();
            pausePan = GameUtility.FindDeepChild(this.gameObject, "PauseContent").gameObject;
            btnContinue = GameUtility.FindDeepChild(this.gameObject, "PauseContent/btnContinue").gameObject;
            btnBack = GameUtility.FindDeepChild(this.gameObject, "PauseContent/btnBack").gameObject;
            bullet = GameUtility.FindDeepChild(this.gameObject, "Center/bullet").gameObject;
            // The bullet object starts hidden.
            NGUITools.SetActive(bullet.gameObject, false);
            btnFire = GameUtility.FindDeepChild(this.gameObject, "Center/btnFire").gameObject;
            btnJump = GameUtility.FindDeepChild(this.gameObject, "Center/btnJump").gameObject;
            btnPause = GameUtility.FindDeepChild(this.gameObject, "Top/BtnPause").gameObject;
            UIEventListener.Get(btnPause).onClick = (GameObject a) =>
            {
                // Pause works only during play. The panel is a child of this window, and the
                // continue button hides it again.
                if (GameAttribute.gameAttribute.gameState != GameState.GAMESTATE_GAME_PLAY)
                    return;
                NGUITools.SetActive(this.pausePan, true);
            };
            UIEventListener.Get(btnFire).onClick = (GameObject a) =>
            {
                FireMissile();
            };
            UIEventListener.Get(btnJump).onClick = (GameObject a) =>
            {
                Controller.instace.Jump();
            };
            UIEventListener.Get(btnBack).onClick = (GameObject a) => {
                // The steps below are handed to LoadGameScene with the UI scene name. They clear
                // all windows, show the main menu and PK windows, tell the server the player quit,
                // hide the signal indicator and notify the sound manager.
                System.Action newaction = () =>
                {
                    UIManager.GetInstance().ClearAllWindow();
                    GameData.sceneName = GameDefine.SceneNameUI;
                    UIManager.GetInstance().ShowWindow(WindowID.WindowID_MainMenu);     //展示主界面
                    UIManager.GetInstance().ShowWindow(WindowID.WindowID_PK);           //展示PK界面
                    Message.CG_QUIT_PK();
                    GameMonoHelper.GetInstance().ShowSignal(false);
                    SoundManager.instance.OnChangeScene(false);
                };
                GameMonoHelper.GetInstance().LoadGameScene(GameDefine.SceneNameUI, newaction);
            };
            UIEventListener.Get(btnContinue).onClick = (GameObject a) =>
            {
                NGUITools.SetActive(this.pausePan, false);
            };
        }

        public override void ShowWindow()
        {
            base.ShowWindow();
            // Each show starts with the pause panel closed.
            NGUITools.SetActive(pausePan, false);

            UIMatchSkill.instance.ShowSkill(new Vector3(-294, -48, 0));

            StartCoroutine(this.SynGamedata());
            // Two loops start here: one refreshes the HUD every frame, and the other reports
            // position once a second.
            StartCoroutine(this.SendPos());
        }
        public IEnumerator SendPos()
        {
            while (true)
            {
                // Rounded distance and total are sent only during play, so 152.6 of 1200 goes out
                // as 153 and 1200. The one-second wait runs in every state, so reports begin
                // within a second after play starts.
                if (GameAttribute.gameAttribute.gameState == GameState.GAMESTATE_GAME_PLAY)
                    Message.CG_PK_SEND_POS(Mathf.RoundToInt(GameAttribute.gameAttribute.distance), Mathf.RoundToInt(GameAttribute.gameAttribute.totalDistance));
                yield return new WaitForSeconds(1.0f);
            }
        }
        /// <summary>
        /// Moves the shown rival distance (shownDis) from the previous snapshot to the newest report.
        /// Each frame adds (enemyDis - preDis) * deltaTime, so the gap closes in about one second.
        /// From 100 to 150: about +50 per second.
        /// </summary>
        public IEnumerator SynEnemyDis()
        {
            // Runs only while the newest report is ahead of the shown distance, which stops at the
            // report. A report that is not greater ends the loop at once and sets isNewReport again.
            while (enemyDis > shownDis)
            {
                // Leaving play ends the glide at once and leaves isNewReport unchanged.
                if (GameAttribute.gameAttribute.gameState != GameState.GAMESTATE_GAME_PLAY)
                    yield break;
                // On the first frame after a report, the glide restarts from whatever value is
                // shown now.
                if (isNewReport)//同步当前的距离
                {
                    preDis = shownDis;//同步当前的距离
                    isNewReport = false;
                }
                // With preDis 100, a report of 150 and a 0.02 s frame, each step adds 1. Min stops
                // the last step from passing the report.
                shownDis = Mathf.Min(shownDis + (enemyDis - preDis) * Time.deltaTime, enemyDis);
                // The bar value is the shown rival distance over the race length.
                enemyDisPro.value = shownDis / GameAttribute.gameAttribute.totalDistance;
                if (GameController.instace != null)
                {
                    Vector3 tmpVec = GameController.instace.PK_Eenmy.transform.position;
                    // The rival car's z moves from the start z to the z of pk_gameOverObj_Obj in
                    // proportion to progress, and x and y are kept. At 0.5 it sits halfway.
                    tmpVec.z = Mathf.Lerp(GameController.instace.posStart.z, PatternSystem.instance.pk_gameOverObj_Obj.transform.position.z, enemyDisPro.value);
                    GameController.instace.PK_Eenmy.transform.position = tmpVec;
                }
                yield return 0;
            }
            // Once the shown value has caught up, the next glide will take a fresh starting point.
            isNewReport = true;
        }

        /// <summary>
        /// True when a report has not yet been used as a glide starting point.
        /// </summary>
        bool isNewReport = true;
        public void UpdateEnemyDis(int dis)
        {
            // Any running glide is stopped before a fresh one starts, so only one loop moves
            // shownDis. The string form is used because a coroutine started by name can be stopped
            // only by name. A report at or below the shown value starts a loop that ends at once.
            StopCoroutine("SynEnemyDis");
            enemyDis = dis;
            isNewReport = true;
            StartCoroutine("SynEnemyDis");
        }

        public void HitByEnemy(int isHit)
        {

        }

        public void EnemyFire()
        {
            Debug.Log("EnmeyFire");
            // Takes an aim marker from pool slot 4 and places it ahead of the player's position:
            // forward by GetSecondDistance(1) minus 6, and 0.69 down.
            GameObject vAim = GetObj(4);
            vAim.transform.localPosition = Controller.instace.transform.position + (Controller.instace.GetSecondDistance(1) - 6) * Vector3.forward - 0.69f * Vector3.up;
            // Takes the missile from slot 3, marks it Enemy, re-enables its collider and launches
            // it. PKEnemyMissileItem carries out the flight.
            GameObject playerMissile = GetObj(3);
            PKEnemyMissileItem sc = playerMissile.GetComponent<PKEnemyMissileItem>();
            sc.mType = PKEnemyMissileItem.MissileType.Enemy;
            playerMissile.GetComponent<BoxCollider>().enabled = true;
            sc.MissileFlye();
            // CheckIsHit receives the marker as its argument and returns it to the pool after
            // three seconds.
            StartCoroutine("CheckIsHit", vAim);

        }

        private IEnumerator CheckIsHit(GameObject aim)
        {
            // Counts down three seconds of scaled frame time; at 0.02 s per frame this is about
            // 150 frames.
            float time = 3;
            while (time > 0)
            {
                time -= Time.deltaTime;
                yield return 0;
            }
            // AddObj moves the marker to the parking position; the marker stays active.
            AddObj(4, aim);
        }



        public void HitEnemy(int isHit)
        {
            // A value of 1 means a hit; any other value means a miss.
            isHitEnemy = isHit == 1 ? true : false;
            // Each call restarts the named coroutine, which launches one player missile from slot
            // 3.
            StopCoroutine("HitEnemyCar");
            hitEnemyTime = 0;
            StartCoroutine("HitEnemyCar");
        }

        /// <summary>
        /// 发出导弹玩家击中敌军
        /// </summary>
        /// <returns></returns>
        private IEnumerator HitEnemyCar()
        {
            GameObject playerMissile = GetObj(3);
            PKEnemyMissileItem sc = playerMissile.GetComponent<PKEnemyMissileItem>();
            sc.GetComponent<BoxCollider>().enabled = true;
            sc.mType = PKEnemyMissileItem.MissileType.Player;
            sc.MissileFlye();
            yield return 0;

        }

        public void StartEnmeyCarEngine()
        {
            StartCoroutine(EnemyCarRun());
        }

        private IEnumerator EnemyCarRun()
        {
            // Needs GameController.instace to be set when the engine starts. The car moves along
            // world +z.
            Transform enmeyCar = GameController.instace.PK_Eenmy.transform;
            // Rival advances 30 units per second until SynEnemyDis makes shownDis nonzero; later the
            // progress lerp places it.
            while (shownDis == 0)
            {
                enmeyCar.Translate(Vector3.forward * 30 * Time.deltaTime, Space.World);
                yield return 0;
            }
        }




        public override void HideWindow(System.Action action = null)
        {
            base.HideWindow(action);
            UIMatchSkill.instance.HideSkill();
        }

        protected override void BeforeDestroyWindow()
        {
            base.BeforeDestroyWindow();
            UIMatchSkill.instance.HideSkill();
        }
        public void FireMissile()
        {
            // The server is told of the shot only when isPKRobot is 0. The local missile from slot
            // 1 flies in either case.
            if (GameData.isPKRobot==0)
            {
                Message.CG_PK_FIRE_MISSILE();
            }
            GameObject mis = GetObj(1);
            PKMissileItem sc = mis.GetComponent<PKMissileItem>();
            sc.MissileFly();
        }
        /// <summary>
        /// 同步游戏数据
        /// </summary>
        /// <returns></returns>
        private IEnumerator SynGamedata()
        {
            while (true)
            {
                // Every frame this sets oil over starting oil, speed times 3.6 with one decimal
                // (25 shows "90.0"), and the player's distance over the race length.
                lifePro.value = GameAttribute.gameAttribute.oil / intialOil;
                lblSpeed.text = (GameAttribute.gameAttribute.speed * 3.6f).ToString("0.0");
                myDisPro.value = GameAttribute.gameAttribute.distance / GameAttribute.gameAttribute.totalDistance;
                yield return 0;
            }
        }

        /// <summary>
        /// 对window进行数据的初始化
        /// </summary>
        public override void InitWindowData()
        {
            base.InitWindowData();
            windowData.showMode = UIWindowShowMode.DoNothing;
            intialOil = GameAttribute.gameAttribute.oil;

            // Creates one empty pool for each type slot 0 to 4. Objects are created only when
            // GetObj finds a pool empty.
            for (int i = 0; i < 5; i++)
            {
                Pool tmp = new Pool();
                objPool.Add(tmp);
            }
        }
        /// <summary>
    /// 每个导弹的状态
    /// </summary>
    public class Pool
    {
        /// <summary>
        /// Free objects of one type waiting to be reused.
        /// </summary>
        public List<GameObject> pool = new List<GameObject>();
    }
    private GameObject GetPrefab(int type)
    {
        // Maps the type number to a Resources path. The prefab is loaded again each time a pool is
        // empty.
        PKObjEnum.PKObj vType = (PKObjEnum.PKObj)type;
        string strPath = string.Empty;
        if (vType == PKObjEnum.PKObj.MISSILE)
            strPath += "Effect/PKMissile";
        else if (vType == PKObjEnum.PKObj.SHIELD)
        {
            strPath += "";
        }
        else if (vType == PKObjEnum.PKObj.ENEMY_MISSILE)
        {
            strPath += "Effect/PKEnemyMissile";
        }
        else if (vType == PKObjEnum.PKObj.AIM)
        {
            strPath += "Effect/Aim";
        }
        GameObject primitive = Resources.Load(strPath) as GameObject;

        return primitive;
    }
    public GameObject GetObj(int type)
    {
        GameObject retObj;

        Pool tmpPool = objPool[type];
        // Reuses the oldest free object with its rotation reset; its position is left at the
        // parking spot. Otherwise it instantiates a new copy at the parking position.
        if (tmpPool.pool.Count > 0)
        {
            retObj = tmpPool.pool[0];
            retObj.transform.rotation = Quaternion.identity;
            tmpPool.pool.RemoveAt(0);
        }
        else
        {
            retObj = GameObject.Instantiate(GetPrefab(type), posStart, Quaternion.identity) as GameObject;
        }
        return retObj;
    }
    public void AddObj(int type, GameObject obj)
    {
        // Parks the object and queues it for reuse without deactivating it.
        obj.transform.position = posStart;
        objPool[type].pool.Add(obj);
    }
   
    }
}
