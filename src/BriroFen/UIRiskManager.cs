/*
 * Manages the window that holds the chapter screen. It keeps a static instance set in Awake,
 * registers WindowID_Risk as the window it controls, and attaches the two rank detail windows into
 * allWindows. ShowWindow shows a controlled window once, pushes a back entry for NeedBack windows
 * and tracks the current and last normal windows, while hiding, resetting and returning defer to
 * base-class helpers.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BriroFen
{
    public class UIRiskManager : UIManagerBase
    {
        /// <summary>
        /// Set in Awake; GetInstance returns null before that, and the last instance to wake
        /// replaces any earlier one.
        /// </summary>
        private static UIRiskManager instance;

        public static UIRiskManager GetInstance()
        {
            return instance;
        }

        public int curMap = 1;
        public int curMissionLevel = 1;

        protected override void Awake()
        {
            base.Awake();
            instance = this;
        }

        public override void InitWindowManager()
        {
            base.InitWindowManager();

            InitWindowControl();
            isNeedWaitHideOver = true;

            // Each container reuses an existing component or gets one added, and the window is
            // stored in allWindows under its id, replacing any earlier entry.
            GameObject detailContainer = GameUtility.FindDeepChild(this.gameObject, "DetailWindowContainer").gameObject;
            UIRankDetail detailWindow = detailContainer.GetComponent<UIRankDetail>();
            if (detailWindow == null)
            {
                detailWindow = detailContainer.AddComponent<UIRankDetail>();
            }
            allWindows[WindowID.WindowID_Rank_Detail] = detailWindow;

            GameObject ownDetailContainer = GameUtility.FindDeepChild(this.gameObject, "OwnDetailWindow").gameObject;
            UIRankOwnDetail ownDetailWindow = ownDetailContainer.GetComponent<UIRankOwnDetail>();
            if (ownDetailWindow == null)
            {
                ownDetailWindow = ownDetailContainer.AddComponent<UIRankOwnDetail>();
            }
            allWindows[WindowID.WindowID_Rank_OwnDetail] = ownDetailWindow;
        }

        protected override void InitWindowControl()
        {
            // managedWindowId is cleared before WindowID_Risk is added to it.
            managedWindowId = 0L;            
            AddWindowInControl(WindowID.WindowID_Risk);

        }

        public override void ShowWindow(WindowID id, ShowWindowData data = null)
        {
            // Ids outside control are logged and ignored, and a window already in shownWindows is
            // not shown a second time.
            if (!IsWindowInControl(id))
            {
                Debug.Log("UIRankManager has no control power of " + id.ToString());
                return;
            }
            if (shownWindows.ContainsKey(id))
            {
                return;
            }
            if (allWindows.ContainsKey(id))
            {
                UIBaseWindow tWindow = allWindows[id];

                if (tWindow.windowData.showMode == UIWindowShowMode.NeedBack)
                {                    
                    BackWindowSequenceData backData = new BackWindowSequenceData();
                    backData.hideTargetWindow = tWindow;
                    backSequence.Push(backData);
                }

                allWindows[id].ShowWindow();
                shownWindows[id] = allWindows[id];
                // The current normal window becomes the last one whatever the new window's type.
                lastShownNormalWindow = curShownNormalWindow;
                curShownNormalWindow = tWindow;
            }
        }

        public override void HideWindow(WindowID id, System.Action onComplete = null)
        {
            CheckDirectlyHide(id, onComplete);
        }

        /// <summary>
        /// Resets every window in allWindows, the rank windows included, then empties shownWindows;
        /// backSequence is left as it is.
        /// </summary>
        public override void ResetAllInControlWindows()
        {            
            foreach (KeyValuePair<WindowID, UIBaseWindow> kvp in allWindows)
            {
                kvp.Value.ResetWindow();
            }

            shownWindows.Clear();
        }

        public override bool ReturnWindow()
        {
            bool Success = RealReturnWindow();

            return Success;
        }
    }
}
