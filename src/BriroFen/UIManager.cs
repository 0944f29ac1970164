/*
 * Manages the windows under one UI root. GetGameWindow finds a window's object lazily, by a name
 * built from its WindowID, attaches the window's script, wakes it and caches it in allWindows.
 * ShowWindow then pushes a back entry onto backSequence, depending on the window's show mode, for
 * ReturnWindow. Message boxes reuse the one UILoginMessageBox window and can close on a timer.
 * Tips are cloned from a "ShowTips" template, and reward tips are queued and shown one at a time.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace BriroFen
{
    /// <summary>
    /// Window manager of a scene's UI root. A window's object is found under the root by name the
    /// first time the window is asked for, and gets its script. The root also holds the
    /// message box (UILoginMessageBox) and the "ShowTips" tip template.
    /// </summary>
    public class UIManager : UIManagerBase
    {
        private static UIManager instance;
        /// <summary>
        /// Height scale from UIRoot: an activeHeight of 1080 over a manualHeight of 720 gives 1.5.
        /// The field is static, so the root woken last sets it, and it stays 1 when there is no
        /// UIRoot.
        /// </summary>
        public static float ratio = 1f;
        private const float RewardTipTime = 2f;
        private Queue<UIRewardData> rewardQueue = new Queue<UIRewardData>();
        /// <summary>
        /// The message box's pending auto-close timer. PrepareMessageBox stops it, so a timer left
        /// by an earlier box can't close a newer one.
        /// </summary>
        private Coroutine closeMessageBox;

        public static UIManager GetInstance()
        {
            return instance;
        }

        public Transform UIRoot
        {
            get { return transform; }
        }

        protected override void Awake()
        {
            instance = this;
            base.Awake();
            UIRoot root = GetComponent<UIRoot>();
            if (root != null)
                ratio = (float)root.activeHeight / root.manualHeight;
        }

        // A start window stands active in the scene; it is shown when the scene starts.
        void Start()
        {
            // GetComponentsInChildren without an argument skips inactive objects, which is why a
            // start window must stand active. Registering the window in allWindows first spares
            // GetGameWindow its name search.
            foreach (UIBaseWindow window in GetComponentsInChildren<UIBaseWindow>())
            {
                if (!window.windowData.isStartWindow)
                    continue;
                allWindows[window.windowID] = window;
                ShowWindow(window.windowID);
            }
        }

        protected override void InitWindowControl()
        {
            managedWindowId = -1L;
            isNeedWaitHideOver = true;
        }

        public override UIBaseWindow GetGameWindow(WindowID id)
        {
            UIBaseWindow window = base.GetGameWindow(id);
            if (window != null || id == WindowID.WindowID_None)
                return window;
            // For example, WindowID_SETNickname gives "UISETNickname". If a class
            // BriroFen.UISetNickname exists, the case-insensitive lookup finds it and its exact
            // name "UISetNickname" is searched. Otherwise the built name is searched as it is,
            // such as "UILoginMessageBox" for WindowID_Login_MessageBox.
            string name = "UI" + id.ToString().Substring("WindowID_".Length).Replace("_", "");
            Type type = Type.GetType("BriroFen." + name, false, true);
            Transform child = GameUtility.FindDeepChild(gameObject, type == null ? name : type.Name);
            // A missing object is not cached, so each later call searches again.
            if (child == null)
                return null;
            // With no matching class, a plain UIBaseWindow is added, and its windowID stays None
            // because the base InitWindowOnAwake sets nothing.
            type = type ?? typeof(UIBaseWindow);
            window = (UIBaseWindow)(child.GetComponent(type) ?? child.gameObject.AddComponent(type));
            // Awake runs only on an active object, so one toggle triggers InitWindowOnAwake. An
            // object that is already active has woken already, or wakes when AddComponent attaches
            // the script.
            if (!child.gameObject.activeSelf)
            {
                // Wakes the window as loading its prefab would, then keeps it hidden.
                child.gameObject.SetActive(true);
                child.gameObject.SetActive(false);
            }
            allWindows[id] = window;
            return window;
        }

        public T GetGameWindowScript<T>(WindowID id) where T : UIBaseWindow
        {
            return GetGameWindow(id) as T;
        }

        public override void ShowWindow(WindowID id, ShowWindowData data = null)
        {
            UIBaseWindow window = GetGameWindow(id);
            if (window == null)
            {
                Debug.Log("UIManager has no window " + id);
                return;
            }
            // Cleared before this window's own back entry is pushed, so that entry survives.
            if (data != null && data.forceClearBackSeqData)
                backSequence.Clear();
            // A window already shown is skipped unless forceResetWindow is set. In that case it is
            // reset and shown again, which pushes one more back entry.
            if (shownWindows.ContainsKey(id))
            {
                if (data == null || !data.forceResetWindow)
                    return;
                window.ResetWindow();
            }
            BackWindowSequenceData backData = new BackWindowSequenceData();
            backData.hideTargetWindow = window;
            backData.backShowTargets = new List<WindowID>();
            if (window.windowData.showMode == UIWindowShowMode.HideOther)
            {
                // Iterates a copy because entries are removed inside the loop. Only Normal windows
                // are recorded to show again, so a PopUp such as the top bar is hidden and not
                // recorded.
                foreach (KeyValuePair<WindowID, UIBaseWindow> pair in new List<KeyValuePair<WindowID, UIBaseWindow>>(shownWindows))
                {
                    if (pair.Key == id)
                        continue;
                    if (pair.Value.windowData.windowType == UIWindowType.Normal)
                        backData.backShowTargets.Add(pair.Key);
                    shownWindows.Remove(pair.Key);
                    pair.Value.HideWindowDirectly();
                }
            }
            if (window.windowData.showMode != UIWindowShowMode.DoNothing)
                backSequence.Push(backData);
            RealShowWindow(window, id);
        }

        public void ClearAllWindow()
        {
            // HideWindowDirectly bypasses HideWindow overrides, so UIShop's hiding of the top bar
            // does not run here.
            foreach (UIBaseWindow window in new List<UIBaseWindow>(shownWindows.Values))
                window.HideWindowDirectly();
            shownWindows.Clear();
            backSequence.Clear();
            curShownNormalWindow = null;
            lastShownNormalWindow = null;
        }

        public void ShowMessageBox(string msg, float time)
        {
            ShowMessageBox(msg, Vector3.zero, time);
        }

        public void ShowMessageBox(string msg, Vector3 pos, float time)
        {
            UILoginMessageBox box = PrepareMessageBox(pos);
            if (box == null)
                return;
            box.SetMsg(msg);
            RealShowWindow(box, WindowID.WindowID_Login_MessageBox);
            // The timer calls CloseMessageBox after the given seconds, unless another box is
            // prepared first and stops it.
            closeMessageBox = StartCoroutine(GameUtility.DelayToInvokeDo(() => { CloseMessageBox(); }, time));
        }

        public void ShowMessageBox(string msg, string centerStr, UIEventListener.VoidDelegate callBack, Vector3 pos, NGUIText.Alignment align = NGUIText.Alignment.Center)
        {
            UILoginMessageBox box = PrepareMessageBox(pos);
            if (box == null)
                return;
            box.SetMsg(msg, align);
            box.SetCenterBtnCallBack(centerStr, callBack);
            RealShowWindow(box, WindowID.WindowID_Login_MessageBox);
        }

        /// <summary>
        /// depthOrTime above zero closes the box after that many seconds.
        /// </summary>
        public void ShowMessageBox(string msg, string leftStr, UIEventListener.VoidDelegate leftCallBack, string rightStr, UIEventListener.VoidDelegate rightCallBack, Vector3 pos = default(Vector3), float depthOrTime = 0, NGUIText.Alignment align = NGUIText.Alignment.Center)
        {
            UILoginMessageBox box = PrepareMessageBox(pos);
            if (box == null)
                return;
            box.SetMsg(msg, align);
            box.SetLeftBtnCallBack(leftStr, leftCallBack);
            box.SetRightBtnCallBack(rightStr, rightCallBack);
            RealShowWindow(box, WindowID.WindowID_Login_MessageBox);
            // A value of zero or less leaves the box up until CloseMessageBox is called.
            if (depthOrTime > 0)
                closeMessageBox = StartCoroutine(GameUtility.DelayToInvokeDo(() => { CloseMessageBox(); }, depthOrTime));
        }

        private UILoginMessageBox PrepareMessageBox(Vector3 pos)
        {
            UILoginMessageBox box = GetGameWindowScript<UILoginMessageBox>(WindowID.WindowID_Login_MessageBox);
            if (box == null)
                return null;
            if (closeMessageBox != null)
                StopCoroutine(closeMessageBox);
            // A box that is already up is dropped from shownWindows and reset, so the new message
            // reuses the same object rather than opening a second one.
            shownWindows.Remove(WindowID.WindowID_Login_MessageBox);
            NGUITools.SetActive(box.gameObject, true);
            box.transform.localPosition = pos;
            box.ResetWindow();
            return box;
        }

        public void CloseMessageBox(Action onComplete = null)
        {
            HideWindow(WindowID.WindowID_Login_MessageBox, onComplete);
        }

        public void ShowTipsView(string msg, float time)
        {
            ShowTips tips = CreateTips();
            if (tips != null)
                tips.InitShowTips(msg, time);
        }

        public void AddShowRewardData(int itemId, int count)
        {
            UIRewardData data = new UIRewardData();
            data.itemId = itemId;
            data.count = count;
            rewardQueue.Enqueue(data);
            // Only the add that takes the queue from empty to one starts the coroutine. For
            // example, three rewards added at once show one after another, 2 seconds each, 6
            // seconds in all.
            if (rewardQueue.Count == 1)
                StartCoroutine(ShowRewardTips());
        }

        public void AddShowRewardData(UIRewardData.RewardType type, int count)
        {
            AddShowRewardData((int)type, count);
        }

        private IEnumerator ShowRewardTips()
        {
            while (rewardQueue.Count > 0)
            {
                // The item is peeked, not dequeued, so the shown item keeps Count at one or more
                // and no second coroutine starts while it is on screen.
                UIRewardData data = rewardQueue.Peek();
                ShowTips tips = CreateTips();
                if (tips != null)
                    tips.InitShowRewardTips(data.itemId, data.count, RewardTipTime);
                yield return new WaitForSeconds(RewardTipTime);
                if (tips != null)
                    Destroy(tips.gameObject);
                rewardQueue.Dequeue();
            }
        }

        private ShowTips CreateTips()
        {
            // The template is searched by name anywhere under the root, active or not. The clone
            // is activated because the template may be kept inactive.
            Transform template = GameUtility.FindDeepChild(gameObject, "ShowTips");
            if (template == null)
                return null;
            GameObject go = NGUITools.AddChild(gameObject, template.gameObject);
            ShowTips tips = go.GetComponent<ShowTips>() ?? go.AddComponent<ShowTips>();
            go.SetActive(true);
            return tips;
        }
    }
}
