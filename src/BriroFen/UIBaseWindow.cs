/*
 * Base class of every window. Awake calls the InitWindowOnAwake hook and OnDestroy calls
 * BeforeDestroyWindow, while showing or hiding only toggles the object's active state through
 * NGUITools. Subclasses set windowID and the windowData layout in InitWindowOnAwake, and UIManager
 * relies on these when it keys and stacks windows.
 */
using UnityEngine;
using System;

namespace BriroFen
{
    /// <summary>
    /// Base of every window. InitWindowOnAwake runs when the window's object first wakes; the
    /// manager wakes a window when it first looks it up.
    /// </summary>
    public class UIBaseWindow : MonoBehaviour
    {
        public WindowID windowID = WindowID.WindowID_None;
        public WindowID preWindowID = WindowID.WindowID_None;
        public WindowData windowData = new WindowData();
        protected bool IsLock;

        public WindowID GetID
        {
            get { return windowID; }
        }

        void Awake()
        {
            InitWindowOnAwake();
        }

        void OnDestroy()
        {
            BeforeDestroyWindow();
        }

        public virtual void InitWindowOnAwake()
        {
        }

        public virtual void InitWindowData()
        {
        }

        public virtual void ShowWindow()
        {
            NGUITools.SetActive(gameObject, true);
        }

        /// <summary>
        /// onComplete runs in the same call, right after the object is deactivated;
        /// HideWindowDirectly takes no callback.
        /// </summary>
        public virtual void HideWindow(Action onComplete = null)
        {
            NGUITools.SetActive(gameObject, false);
            if (onComplete != null)
                onComplete();
        }

        public virtual void HideWindowDirectly()
        {
            NGUITools.SetActive(gameObject, false);
        }

        public virtual void ResetWindow()
        {
        }

        protected virtual void BeforeDestroyWindow()
        {
        }
    }
}
