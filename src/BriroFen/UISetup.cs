/*
 * Settings window with the player's head picture. Waking it caches the head texture and sprite and
 * wires the male, female and close buttons, and every show refreshes the head from GameData.
 */
using UnityEngine;

namespace BriroFen
{
    /// <summary>
    /// Settings: the head picture, changed to the male or female head through CG_CHANGE_ICON.
    /// </summary>
    public class UISetup : UIBaseWindow
    {
        private UITexture headTexture;
        private UISprite headSprite;

        public override void InitWindowOnAwake()
        {
            // windowID and windowData are set here because this runs during Awake, when UIManager
            // first wakes the window.
            windowID = WindowID.WindowID_Setup;
            InitWindowData();
            base.InitWindowOnAwake();
            headTexture = GameUtility.FindDeepChild<UITexture>(gameObject, "Head/Texture");
            headSprite = GameUtility.FindDeepChild<UISprite>(gameObject, "Head/Sprite");
            // Buttons are looked up by name anywhere under the window; a missing one throws at
            // wake.
            UIEventListener.Get(GameUtility.FindDeepChild(gameObject, "BtnMale").gameObject).onClick = delegate(GameObject go)
            {
                // Only the request is sent. The head shown here changes on the next ShowWindow or
                // ShowHeadImg call.
                Message.CG_CHANGE_ICON((int)HeadFlag.HeadFlag_NaN, string.Empty);
            };
            UIEventListener.Get(GameUtility.FindDeepChild(gameObject, "BtnFemale").gameObject).onClick = delegate(GameObject go)
            {
                Message.CG_CHANGE_ICON((int)HeadFlag.HeadFlag_Nv, string.Empty);
            };
            UIEventListener.Get(GameUtility.FindDeepChild(gameObject, "BtnClose").gameObject).onClick = delegate(GameObject go)
            {
                UIManager.GetInstance().ReturnWindow();
            };
        }

        public override void InitWindowData()
        {
            base.InitWindowData();
            windowData.windowType = UIWindowType.Normal;
            windowData.showMode = UIWindowShowMode.NeedBack;
        }

        public override void ShowWindow()
        {
            base.ShowWindow();
            ShowHeadImg();
        }

        /// <summary>
        /// As the main menu's head: 1 and 2 are the male and female sprites, any other icon loads
        /// GameData.iconUrl.
        /// </summary>
        public void ShowHeadImg()
        {
            // For example, icon 2 enables the sprite with "image_txk_female". Icon 5 hides the
            // sprite and passes iconUrl to AsyncImageDownload, which sets a blank placeholder
            // texture.
            bool isSprite = GameData.icon == (int)HeadFlag.HeadFlag_NaN || GameData.icon == (int)HeadFlag.HeadFlag_Nv;
            headTexture.enabled = !isSprite;
            headSprite.enabled = isSprite;
            if (isSprite)
                headSprite.spriteName = GameData.icon == (int)HeadFlag.HeadFlag_NaN ? "image_txk_male" : "image_txk_female";
            else
                AsyncImageDownload.Instance.SetAsyncImage(GameData.iconUrl, headTexture);
        }
    }
}
