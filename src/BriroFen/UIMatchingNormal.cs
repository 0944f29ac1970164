/*
 * Runs the race HUD for this window: on wake it finds its buttons, stamina bar, speed label and
 * distance bar by child path and wires them to Controller calls. While shown, a per-frame loop
 * copies values from GameAttribute into those widgets. Left and right act while held, and Update
 * repeats them on a timer, while jump and pause act once per click. The stamina bar is a ratio
 * against the oil value InitWindowData reads during wake-up, so that value must be read before the
 * first refresh.
 */
using UnityEngine;
using System.Collections;

namespace BriroFen
{
    /// <summary>
    /// 普通赛的赛车界面
    /// </summary>
    public class UIMatchingNormal : UIBaseWindow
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
        /// moves on its first Update, because Time.time minus 0 already exceeds the interval.
        /// </summary>
        private float right_btn_press_time;
        private bool left_btn_press_state;
        private bool right_btn_press_state;
        public float multi_change_time = 0.35f;
        private float intialOil;         //自己同步的初始耐力用于进度条按比例读取

        public override void InitWindowOnAwake()
        {
            windowID = WindowID.WindowID_Matching_Normal;
            base.InitWindowOnAwake();
            // Called after the base wake-up so the starting oil is read when the window wakes.
            // SynGamedata divides current oil by this value.
            InitWindowData();

            btnRight = GameUtility.FindDeepChild(this.gameObject, "Bottom/btnRight").gameObject;
            btnLeft = GameUtility.FindDeepChild(this.gameObject, "Bottom/btnLeft").gameObject;
            btnJump = GameUtility.FindDeepChild(this.gameObject, "Center/btnJump").gameObject;
            btnPause = GameUtility.FindDeepChild(this.gameObject, "Top/BtnPause").gameObject;

            lifePro = GameUtility.FindDeepChild(this.gameObject, "Top/LifeBg").gameObject.GetComponent<UISlider>();
            lblSpeed = GameUtility.FindDeepChild(this.gameObject, "Top/Speed").gameObject.GetComponent<UILabel>();

            distancePro = GameUtility.FindDeepChild(this.gameObject, "Top/DistanceProBg").gameObject.GetComponent<UISlider>();

            // Left and right use onPress, which reports both press and release, so a held button
            // can repeat the move. Jump uses onClick and fires once per tap.
            UIEventListener.Get(btnRight).onPress = this.RightBtnPress;
            UIEventListener.Get(btnLeft).onPress = this.LeftBtnPress;
            UIEventListener.Get(btnJump).onClick = (GameObject a) => {
                Controller.instace.Jump();
            };
            UIEventListener.Get(btnPause).onClick = (GameObject a) =>
            {
                // The shared pause window opens only during play or the countdown. A tap in any
                // other state does nothing.
                if (GameAttribute.gameAttribute.gameState == GameState.GAMESTATE_GAME_PLAY || GameAttribute.gameAttribute.gameState == GameState.GAMESTATE_COUNTDOWN)
                    UIManager.GetInstance().ShowWindow(WindowID.WindowID_MatchPause);   //展示暂停界面
            };
        }

        /// <summary>
        /// 监测当前按下的按钮
        /// </summary>
        private void Update()
        {
            // Held for one second with the default 0.35: one move on the first frame, then one at
            // the first frame more than 0.35 s after each previous move, so about three moves.
            // Each side keeps its own timer, so both sides can repeat in the same frame. Codes 1
            // and 2 mean left and right.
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
            // This only records state. The moves themselves are issued by Update.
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
            // Shows the shared skill panel at a fixed local position for this HUD. HideWindow and
            // BeforeDestroyWindow both hide it again.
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
                // Runs once per frame because of yield return 0. Oil 60 against a start of 80
                // shows 0.75.
                lifePro.value = GameAttribute.gameAttribute.oil / intialOil;
                // Speed is multiplied by 3.6 and shown with one decimal, so 25 shows "90.0".
                lblSpeed.text = (GameAttribute.gameAttribute.speed * 3.6f).ToString("0.0");
                // Distance 300 of a 1200 total fills the bar to 0.25.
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
