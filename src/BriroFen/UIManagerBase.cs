/*
 * Tracks a scene's windows by id. Awake clears the registries and the control mask. ShowWindow
 * looks up a known window and shows it unless it is already shown, while HideWindow drops it from
 * the shown set before hiding it. ReturnWindow pops the back sequence, hides that window and, once
 * the hide completes, shows the windows to restore. Showing a Normal-type window also updates the
 * current and last normal window pair.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace BriroFen
{
    /// <summary>
    /// Keeps a scene's windows: all that are known, those shown, the back sequence that
    /// ReturnWindow walks, and the set of ids the manager controls.
    /// </summary>
    public class UIManagerBase : MonoBehaviour
    {
        protected Dictionary<WindowID, UIBaseWindow> allWindows = new Dictionary<WindowID, UIBaseWindow>();
        protected Dictionary<WindowID, UIBaseWindow> shownWindows = new Dictionary<WindowID, UIBaseWindow>();
        protected Stack<BackWindowSequenceData> backSequence = new Stack<BackWindowSequenceData>();
        protected UIBaseWindow curShownNormalWindow;
        protected UIBaseWindow lastShownNormalWindow;
        // One bit for each controlled WindowID.
        protected long managedWindowId;
        // Hides go through the window's own HideWindow, which may finish later, instead of
        // HideWindowDirectly.
        protected bool isNeedWaitHideOver;

        protected virtual void Awake()
        {
            // InitWindowManager is virtual, so a derived manager's override runs here when the
            // object awakes.
            InitWindowManager();
        }

        public virtual void InitWindowManager()
        {
            allWindows.Clear();
            shownWindows.Clear();
            backSequence.Clear();
            InitWindowControl();
        }

        protected virtual void InitWindowControl()
        {
            // With the mask at zero, no id counts as controlled until AddWindowInControl sets its
            // bit.
            managedWindowId = 0;
        }

        public virtual void ShowWindow(WindowID id, ShowWindowData data = null)
        {
            UIBaseWindow window = GetGameWindow(id);
            // Unknown ids and windows already shown are ignored, so a repeated ShowWindow neither
            // shows the window again nor shifts the normal window pair.
            if (window == null || shownWindows.ContainsKey(id))
                return;
            RealShowWindow(window, id);
        }

        public virtual void HideWindow(WindowID id, Action onComplete = null)
        {
            CheckDirectlyHide(id, onComplete);
        }

        public virtual void ResetAllInControlWindows()
        {
        }

        public virtual bool ReturnWindow()
        {
            return RealReturnWindow();
        }

        public virtual UIBaseWindow GetGameWindow(WindowID id)
        {
            UIBaseWindow window;
            return allWindows.TryGetValue(id, out window) ? window : null;
        }

        /// <summary>
        /// Hides the window on top of the back sequence and shows again the windows it hid, or,
        /// when it hid none, the window it names as its previous one.
        /// </summary>
        protected bool RealReturnWindow()
        {
            if (backSequence.Count == 0)
                return false;
            BackWindowSequenceData data = backSequence.Pop();
            // The showing happens in the completion callback, so with a waited hide the earlier
            // windows come back only after the top window has finished hiding.
            HideWindow(data.hideTargetWindow.GetID, () =>
            {
                // With no recorded targets, preWindowID goes through ShowWindow, which skips a
                // shown window; recorded targets go straight to RealShowWindow, which does not
                // check shownWindows.
                if ((data.backShowTargets == null || data.backShowTargets.Count == 0) && data.hideTargetWindow.preWindowID != WindowID.WindowID_None)
                    ShowWindow(data.hideTargetWindow.preWindowID);
                else if (data.backShowTargets != null)
                    foreach (WindowID id in data.backShowTargets)
                        RealShowWindow(GetGameWindow(id), id);
            });
            return true;
        }

        protected void RealShowWindow(UIBaseWindow baseWindow, WindowID id)
        {
            baseWindow.ShowWindow();
            shownWindows[id] = baseWindow;
            // For example, showing Normal windows A then B leaves B as the current and A as the
            // last normal window; a PopUp changes neither.
            if (baseWindow.windowData.windowType == UIWindowType.Normal)
            {
                lastShownNormalWindow = curShownNormalWindow;
                curShownNormalWindow = baseWindow;
            }
        }

        protected void CheckDirectlyHide(WindowID id, Action onComplete)
        {
            UIBaseWindow window;
            if (!shownWindows.TryGetValue(id, out window))
                return;
            // The id is removed before hiding, so it counts as hidden at once, even during a
            // waited hide, and a second HideWindow returns early.
            shownWindows.Remove(id);
            if (isNeedWaitHideOver)
            {
                window.HideWindow(onComplete);
                return;
            }
            // On this path onComplete runs synchronously, before CheckDirectlyHide returns.
            window.HideWindowDirectly();
            if (onComplete != null)
                onComplete();
        }

        protected bool IsWindowInControl(WindowID id)
        {
            // WindowID_MainMenu is 6, so its bit is 1L << 6 = 64, and the test is true only once
            // AddWindowInControl has set that bit.
            return (managedWindowId & (1L << (int)id)) != 0;
        }

        protected void AddWindowInControl(WindowID id)
        {
            managedWindowId |= 1L << (int)id;
        }
    }
}
