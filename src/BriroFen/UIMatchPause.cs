/*
 * A pause pop-up for a race: showing it pauses the game and lifts its panel to depth 160. Its
 * three buttons restart through the car placement window, resume and close, or load the UI scene.
 * In that scene it clears every window, reopens the risk window and points that window at the
 * current task's map.
 */
using UnityEngine;

namespace BriroFen
{
    public class UIMatchPause : UIBaseWindow
    {
        private GameObject btnReplay;
        private GameObject btnContinue;
        private GameObject btnBack;
        /// <summary>
        /// This is the window reopened after going back to the UI scene; it stays the risk window
        /// here.
        /// </summary>
        private WindowID targetBackWindowId = WindowID.WindowID_Risk;

        // Use this for initialization
        public override void InitWindowOnAwake()
        {
            windowID = WindowID.WindowID_MatchPause;
            InitWindowData();
            base.InitWindowOnAwake();

            // Each child path must exist under Content, because the found transform is used
            // directly.
            btnReplay = GameUtility.FindDeepChild(gameObject, "Content/btnReplay").gameObject;
            btnContinue = GameUtility.FindDeepChild(gameObject, "Content/btnContinue").gameObject;
            btnBack = GameUtility.FindDeepChild(gameObject, "Content/btnBack").gameObject;

            UIEventListener.Get(btnReplay).onClick = delegate(GameObject a)
            {
                UIManager.GetInstance().HideWindow(WindowID.WindowID_MatchPause);
                // Showing the car placement window runs its EnterGame coroutine, which starts the
                // match again once the race singletons exist.
                UIManager.GetInstance().ShowWindow(WindowID.WindowID_CarPlace);
                GameAttribute.gameAttribute.RestartGame();
            };

            UIEventListener.Get(btnContinue).onClick = delegate(GameObject a)
            {
                UIManager.GetInstance().HideWindow(WindowID.WindowID_MatchPause);
                GameAttribute.gameAttribute.Resume();
            };

            UIEventListener.Get(btnBack).onClick = delegate(GameObject a)
            {
                // The cleanup runs in the load callback, so it only happens once the UI scene is
                // loaded.
                GameMonoHelper.GetInstance().LoadGameScene(GameDefine.SceneNameUI, () =>
                {
                    //清理界面
                 
					//newbe
                        UIManager.GetInstance().ClearAllWindow();
                        // Windows are cleared before the target is shown, so no race windows
                        // survive into the UI scene.
                        UICardObj.instance.CloseCard();
                        GameData.sceneName = (GameDefine.SceneNameUI);
                        UIManager.GetInstance().ShowWindow(targetBackWindowId);
                        // GameData.GameTaskId must be a valid key in taskConfigs, otherwise this
                        // lookup fails after the scene change.
                        UIManager.GetInstance().GetGameWindowScript<UIRisk>(WindowID.WindowID_Risk).curMap = ConfigData.instance.taskConfigs[GameData.GameTaskId].mapId;
						GameMonoHelper.GetInstance().ShowSignal(false);

                        SoundManager.instance.OnChangeScene(false);
                    }
                );
            };

        }

        public override void ShowWindow()
        {
            base.ShowWindow();
            // The depth is set after base.ShowWindow, so it replaces whatever depth the base
            // applied.
            transform.GetComponent<UIPanel>().depth = 160;
            GameAttribute.gameAttribute.Pause();
        }

        public override void InitWindowData()
        {
            base.InitWindowData();
            // NeedBack plus a collider with background makes this a blocking pop-up over the race.
            windowData.showMode = UIWindowShowMode.NeedBack;
            windowData.windowType = UIWindowType.PopUp;
            windowData.colliderMode = UIWindowColliderMode.WithBg;
        }
    }
}
