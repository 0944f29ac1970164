/*
 * Runs the race HUD for the Zhanche Boss mode. It has a stamina bar and speed label but no
 * distance bar. On wake it finds its controls, routes jump and pause taps to Controller and the UI
 * manager, and lets Update repeat held left and right moves on a timer. While shown, a per-frame
 * loop copies oil and speed from GameAttribute. The starting oil read at the end of wake-up is the
 * divisor for the stamina bar.
 */
using UnityEngine;
using System.Collections;

namespace BriroFen
{
    /// <summary>
    /// 战车赛界面-BOSS版
    /// </summary>
    public class UIMatchingZhancheBoss : UIBaseWindow
    {
        private GameObject btnRight;        //向右按钮
        private GameObject btnLeft;         //向左按钮
        private GameObject btnJump;         //跳跃按钮
        private GameObject btnPause;        //暂停按钮

        private UISlider lifePro;           //耐力条
        private UILabel lblSpeed;           //当前速度

        //代号：1左2右3跳跃4暂停
        //btn按钮按下状态
        private float left_btn_press_time;
        /// <summary>
        /// Time of the last repeated move for each side. Release sets it to 0, so a new press moves
        /// on its first Update.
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
            windowID = WindowID.WindowID_Matching_Zhanche_Boss;
            base.InitWindowOnAwake();

            btnRight = GameUtility.FindDeepChild(this.gameObject, "Bottom/btnRight").gameObject;
            btnLeft = GameUtility.FindDeepChild(this.gameObject, "Bottom/btnLeft").gameObject;
            btnJump = GameUtility.FindDeepChild(this.gameObject, "Center/btnJump").gameObject;
            btnPause = GameUtility.FindDeepChild(this.gameObject, "Top/BtnPause").gameObject;

            lifePro = GameUtility.FindDeepChild(this.gameObject, "Top/LifeBg").gameObject.GetComponent<UISlider>();
            lblSpeed = GameUtility.FindDeepChild(this.gameObject, "Top/Speed").gameObject.GetComponent<UILabel>();

            // onPress gives both press and release, which lets held left and right repeat. Jump
            // uses onClick and fires once per tap.
            UIEventListener.Get(btnRight).onPress = this.RightBtnPress;
            UIEventListener.Get(btnLeft).onPress = this.LeftBtnPress;
            UIEventListener.Get(btnJump).onClick = (GameObject a) => {
                Controller.instace.Jump();
            };
            UIEventListener.Get(btnPause).onClick = (GameObject a) =>
            {   //展示暂停界面
                // The shared pause window opens only during play or the countdown.
                if (GameAttribute.gameAttribute.gameState == GameState.GAMESTATE_GAME_PLAY || GameAttribute.gameAttribute.gameState == GameState.GAMESTATE_COUNTDOWN)
                    UIManager.GetInstance().ShowWindow(WindowID.WindowID_MatchPause);
            };
            // Runs after the lookups and wiring, so the starting oil is the value present when the
            // window wakes.
            InitWindowData();
        }

        /// <summary>
        /// 监测当前按下的按钮
        /// </summary>
        private void Update()
        {
            // With the default 0.35, a one-second hold gives about three moves: one on the first
            // frame, then one past each 0.35 s gap. Codes 1 and 2 mean left and right.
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
            // Shows the shared skill panel at a fixed local position. Hiding or destroying the
            // window hides it.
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
