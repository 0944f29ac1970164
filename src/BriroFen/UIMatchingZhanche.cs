/*
 * Runs the race HUD for the Zhanche mode. On wake it finds its buttons, stamina bar, speed label
 * and distance bar, and routes taps to Controller. While shown, a per-frame loop copies oil, speed
 * and distance from GameAttribute into those widgets. Left and right repeat on a timer in Update
 * while held, and jump and pause act once per click. The starting oil read at the end of wake-up
 * is the divisor for the stamina bar.
 */
using UnityEngine;
using System.Collections;

namespace BriroFen
{
    /// <summary>
    /// 战车赛界面
    /// </summary>
    public class UIMatchingZhanche : UIBaseWindow
    {
        private GameObject btnRight;        //向右按钮
        private GameObject btnLeft;         //向左按钮
        private GameObject btnJump;         //跳跃按钮
        private GameObject btnPause;        //暂停按钮

        private UISlider lifePro;           //耐力条
        private UILabel lblSpeed;           //当前速度

        private UISlider distancePro;       //距离

        //代号：1左2右3跳跃4暂停
        //btn按钮按下状态
        private float left_btn_press_time;
        /// <summary>
        /// Time of the last repeated move for each side. Release sets it to 0, so the next press
        /// moves on its first Update.
        /// </summary>
        private float right_btn_press_time;
        private bool left_btn_press_state;
        private bool right_btn_press_state;
        /// <summary>
        /// Minimum seconds between repeated moves while held.
        /// </summary>
        public float multi_change_time = 0.35f;
        private float intialOil;         //自己同步的初始耐力用于进度条按比例读取

        public override void InitWindowOnAwake()
        {
            windowID = WindowID.WindowID_Matching_Zhanche;
            base.InitWindowOnAwake();

            btnRight = GameUtility.FindDeepChild(this.gameObject, "Bottom/btnRight").gameObject;
            btnLeft = GameUtility.FindDeepChild(this.gameObject, "Bottom/btnLeft").gameObject;
            btnJump = GameUtility.FindDeepChild(this.gameObject, "Center/btnJump").gameObject;
            btnPause = GameUtility.FindDeepChild(this.gameObject, "Top/BtnPause").gameObject;

            lifePro = GameUtility.FindDeepChild(this.gameObject, "Top/LifeBg").gameObject.GetComponent<UISlider>();
            lblSpeed = GameUtility.FindDeepChild(this.gameObject, "Top/Speed").gameObject.GetComponent<UILabel>();

            distancePro = GameUtility.FindDeepChild(this.gameObject, "Top/DistanceProBg").gameObject.GetComponent<UISlider>();

            // onPress gives both press and release, so held left and right can repeat. Jump fires
            // once per tap through onClick.
            UIEventListener.Get(btnRight).onPress = this.RightBtnPress;
            UIEventListener.Get(btnLeft).onPress = this.LeftBtnPress;
            UIEventListener.Get(btnJump).onClick = (GameObject a) => {
                Controller.instace.Jump();
            };
            UIEventListener.Get(btnPause).onClick = (GameObject a) =>
            {   //展示暂停界面
                // Taps in any state other than these two do nothing.
                if (GameAttribute.gameAttribute.gameState == GameState.GAMESTATE_GAME_PLAY || GameAttribute.gameAttribute.gameState == GameState.GAMESTATE_COUNTDOWN)   // 是否需要倒计时的状态
                    UIManager.GetInstance().ShowWindow(WindowID.WindowID_MatchPause);
            };
            // Called last, after all lookups, so the starting oil is read when the window wakes.
            InitWindowData();
        }

        /// <summary>
        /// 监测当前按下的按钮
        /// </summary>
        private void Update()
        {
            // Default 0.35: holding from t=10.0 moves at the first frames after 10.0, after 10.35
            // and after 10.70. Codes 1 and 2 mean left and right.
            if (left_btn_press_state && Time.time - left_btn_press_time > multi_change_time)
            {
                left_btn_press_time = Time.time;
                Controller.instace.UIBtnClick(1);
            }
            if (right_btn_press_state && Time.time - right_btn_press_time > multi_change_time)
            {
                right_btn_press_time = Time.time;
                Controller.instace.UIBtnClick(2);
            }
        }

        private void LeftBtnPress(GameObject btn, bool isPressed)
        {
            // This only records state. Update issues the moves.
            left_btn_press_state = isPressed;
            if (!isPressed)
            {
                left_btn_press_time = 0;
            }

        }
        private void RightBtnPress(GameObject btn, bool isPressed)
        {
            right_btn_press_state = isPressed;
            if (!isPressed)
            {
                right_btn_press_time = 0;
            }
        }

        public override void ShowWindow()
        {
            base.ShowWindow();
            // Shows the shared skill panel at a fixed local position. HideWindow and
            // BeforeDestroyWindow hide it again.
            UIMatchSkill.instance.ShowSkill(new Vector3(-294, -48, 0));
            StartCoroutine(this.SynGamedata());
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

        /// <summary>
        /// 同步游戏数据
        /// </summary>
        /// <returns></returns>
        private IEnumerator SynGamedata()
        {
            while (true)
            {
                // Runs once per frame. Oil 60 of a starting 80 shows 0.75.
                lifePro.value = GameAttribute.gameAttribute.oil / intialOil;
                // Speed is multiplied by 3.6 with one decimal, so 25 shows "90.0".
                lblSpeed.text = (GameAttribute.gameAttribute.speed * 3.6f).ToString("0.0");
                // Distance 300 of 1200 gives 0.25.
                distancePro.value = GameAttribute.gameAttribute.distance / GameAttribute.gameAttribute.totalDistance;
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
        }
    }
}
