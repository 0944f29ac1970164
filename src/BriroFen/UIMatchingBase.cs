/*
 * Window that turns holding the left or right bottom button into repeated clicks. Awake-time setup
 * finds both buttons and hooks their press events, which only record whether each button is held.
 * Update then polls that state every frame and calls Controller.instace.UIBtnClick with 1 for left
 * or 2 for right at most once per multi_change_time while a button stays down.
 */
using UnityEngine;

namespace BriroFen
{
    /// <summary>
    /// 功能性窗口,作用是完成源游戏匹配的按钮操作等功能.
    /// </summary>
    public class UIMatchingBase : UIBaseWindow
    {

        /// <summary>
        /// 按住按钮多久开始变换效果.
        /// </summary>
        public float multi_change_time = 0.35f;
        /// <summary>
        /// Time.time of the last repeat for each button; 0 means released or never pressed.
        /// </summary>
        private float left_btn_press_time;
        private float right_btn_press_time;

        private bool left_btn_press_state;
        private bool right_btn_press_state;
        protected GameObject btnRight;
        protected GameObject btnLeft;
        protected GameObject btnPause;
        #region 窗口接口


        public override void InitWindowOnAwake()
        {
            base.InitWindowOnAwake();
            // Paths are relative to this window's own GameObject.
            btnRight = GameUtility.FindDeepChild(gameObject, "Bottom/btnRight").gameObject;
            btnLeft = GameUtility.FindDeepChild(gameObject, "Bottom/btnLeft").gameObject;
            // Plain assignment, so any onPress handler set earlier on these buttons is replaced.
            UIEventListener.Get(btnRight).onPress = RightBtnPress;
            UIEventListener.Get(btnLeft).onPress = LeftBtnPress;
        }


         void Update()
         {

             float time = Time.time;
             //按住左按钮时重复触发.
             if (left_btn_press_state && time - left_btn_press_time > multi_change_time)
             {
                 this.left_btn_press_time = time;
                 Controller.instace.UIBtnClick(1);
             }
             //按住右按钮时重复触发.
             if (right_btn_press_state && time - right_btn_press_time > multi_change_time)
             {
                 this.right_btn_press_time = time;
                 Controller.instace.UIBtnClick(2);
             }

         }

        void LeftBtnPress(GameObject btn, bool isPressed)
        {
            left_btn_press_state = isPressed;
            // Resetting to 0 makes the next press fire immediately instead of waiting out the
            // interval.
            if (!isPressed)
                left_btn_press_time = 0;
        }
        void RightBtnPress(GameObject btn, bool isPressed)
        {
            right_btn_press_state = isPressed;
            if (!isPressed)
                right_btn_press_time = 0;
        }
        //协处理数据等.
        protected virtual void SynGameData()
        {
        }
        #endregion
    }
}
