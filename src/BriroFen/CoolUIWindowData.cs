/*
 * Plain data holders with public fields and no behaviour: per-window settings, the window to hide
 * with the windows to show when going back, and options for showing a window.
 */
using UnityEngine;
using System.Collections.Generic;
namespace BriroFen
{
    /// <summary>
    /// No defaults are set, so unset bools are false and enum fields take their zero value.
    /// </summary>
    public class WindowData
    {
        public bool isStartWindow;
        public UIWindowType windowType;
        public UIWindowShowMode showMode;
        public UIWindowColliderMode colliderMode;
     }
    /// <summary>
    /// 窗口后退时的操作队列数据.
    /// </summary>
    public class BackWindowSequenceData
    {
        /// <summary>
        ///  目标窗口.
        /// </summary>
        public UIBaseWindow hideTargetWindow;
        /// <summary>
        /// 后退之后应该显示的窗口.
        /// </summary>
        public List<WindowID> backShowTargets;
    }
    /// <summary>
    /// 展示窗口附加数据.
    /// </summary>
    public class ShowWindowData
    {
        public bool forceResetWindow;
        /// <summary>
        /// 强制清除后退堆栈操作数据.
        /// </summary>
        public bool forceClearBackSeqData;
        /// <summary>
        /// Untyped payload, so any reader must cast it to the type it expects.
        /// </summary>
        public object data;
    }
}
