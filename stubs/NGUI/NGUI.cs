// Small working replacement of the NGUI members the game calls, over the engine stand-in:
// widgets keep their values, UIEventListener keeps its delegates for the host to fire,
// grids and tables lay their children out, tweens reach their end value and call onFinished.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    public class Parameter
    {
        public object value;
        public Parameter() { }
        public Parameter(object value) { this.value = value; }
    }

    readonly MonoBehaviour target;
    readonly string methodName;
    readonly Callback callback;
    public Parameter[] parameters { get; private set; }

    public EventDelegate(Callback call) { callback = call; parameters = new Parameter[0]; }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        this.methodName = methodName;
        MethodInfo m = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        parameters = new Parameter[m == null ? 0 : m.GetParameters().Length];
    }

    public void Execute()
    {
        if (callback != null) { callback(); return; }
        if (!target) return;
        MethodInfo m = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        object[] args = Array.ConvertAll(parameters, p => p == null ? null : p.value);
        m.Invoke(target, args);
    }

    public static void Set(List<EventDelegate> list, Callback callback)
    {
        list.Clear();
        if (callback != null) list.Add(new EventDelegate(callback));
    }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate d in list.ToArray()) d.Execute();
    }
}

public static class NGUIText
{
    public enum Alignment { Automatic, Left, Center, Right, Justified }
}

public static class NGUITools
{
    public static void SetActive(GameObject go, bool state) { if (go) go.SetActive(state); }

    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab);
        if (parent != null)
        {
            go.transform.parent = parent.transform;
            go.layer = parent.layer;
        }
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        return go;
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);

    public VoidDelegate onClick;
    public BoolDelegate onPress;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        return listener != null ? listener : go.AddComponent<UIEventListener>();
    }
}

public class UIAtlas : MonoBehaviour { }

public class UIButton : MonoBehaviour
{
    public bool isEnabled { get; set; } = true;
}

public class UILabel : MonoBehaviour
{
    public string text { get; set; } = "";
    public NGUIText.Alignment alignment { get; set; }
}

public class UIInput : MonoBehaviour
{
    string current = "";
    public UILabel label;
    public string defaultText { get; set; } = "";

    public string value
    {
        get { return current; }
        set
        {
            current = value ?? "";
            if (label != null) label.text = current.Length > 0 ? current : defaultText;
        }
    }
}

public class UISprite : MonoBehaviour
{
    public string spriteName { get; set; }
    public UIAtlas atlas { get; set; }
    public int depth { get; set; }
    public int width { get; set; } = 100;
    public int height { get; set; } = 100;
    public float fillAmount { get; set; } = 1f;
    /// <summary>
    /// Empty in this stub. NGUI resizes the sprite to its pixel size in the atlas, but here width
    /// and height stay as they are.
    /// </summary>
    public void MakePixelPerfect() { }
}

public class UITexture : MonoBehaviour
{
    public Texture mainTexture { get; set; }
    public void MakePixelPerfect() { }
}

public class UIPanel : MonoBehaviour
{
    public Vector2 clipOffset { get; set; }
    public int depth { get; set; }
}

public class UIProgressBar : MonoBehaviour
{
    float current;
    public float value { get { return current; } set { current = Mathf.Clamp01(value); } }
}

public class UISlider : UIProgressBar { }

public class UIToggle : MonoBehaviour
{
    public bool value { get; set; }
}

public class UIRoot : MonoBehaviour
{
    public int manualHeight = 720;
    /// <summary>
    /// This is always manualHeight. NGUI derives the active height from the root's scaling style
    /// and the screen size.
    /// </summary>
    public int activeHeight { get { return manualHeight; } }
}

public class UIScrollView : MonoBehaviour
{
    /// <summary>
    /// Empty in this stub. NGUI moves the view's content back to its start position.
    /// </summary>
    public void ResetPosition() { }
}

public class UITooltip : MonoBehaviour
{
    public static string shown;
    public static void Show(string text) { shown = text; }
    public static void Hide() { shown = null; }
}

public class UIGrid : MonoBehaviour
{
    public float cellHeight = 100f;

    public void Reposition()
    {
        int row = 0;
        foreach (Transform child in transform)
            if (child.gameObject.activeSelf) child.localPosition = new Vector3(0, -cellHeight * row++, 0);
    }
}

public class UITable : MonoBehaviour
{
    public enum Sorting { None, Alphabetic, Index }

    public Sorting sorting = Sorting.None;
    public float rowHeight = 100f;

    public void Reposition()
    {
        List<Transform> list = new List<Transform>();
        foreach (Transform child in transform) if (child.gameObject.activeSelf) list.Add(child);
        Sort(list);
        for (int i = 0; i < list.Count; i++) list[i].localPosition = new Vector3(0, -rowHeight * i, 0);
    }

    protected virtual void Sort(List<Transform> list)
    {
        if (sorting == Sorting.Alphabetic) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
    }
}

public abstract class UITweener : MonoBehaviour
{
    public float delay;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    float factor;
    float waited;
    bool forward = true;

    public void PlayForward() { Play(true); }
    public void PlayReverse() { Play(false); }

    void Play(bool forward)
    {
        this.forward = forward;
        waited = 0;
        enabled = true;
    }

    public void ResetToBeginning()
    {
        factor = forward ? 0f : 1f;
        waited = 0;
        Sample(factor);
    }

    void Update()
    {
        float dt = Time.unscaledDeltaTime;
        if (waited < delay) { waited += dt; return; }
        factor += (forward ? 1 : -1) * (duration > 0 ? dt / duration : 1f);
        factor = Mathf.Clamp01(factor);
        Sample(factor);
        if (forward ? factor >= 1f : factor <= 0f)
        {
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
    }

    protected abstract void Sample(float f);
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;
    protected override void Sample(float f) { transform.localScale = Vector3.Lerp(from, to, f); }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale tw = go.GetComponent<TweenScale>() ?? go.AddComponent<TweenScale>();
        tw.from = go.transform.localScale;
        tw.to = scale;
        tw.duration = duration;
        tw.ResetToBeginning();
        tw.PlayForward();
        return tw;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    protected override void Sample(float f) { transform.localPosition = Vector3.Lerp(from, to, f); }
}

public class TweenRotation : UITweener
{
    public Vector3 from, to;
    protected override void Sample(float f) { transform.localEulerAngles = Vector3.Lerp(from, to, f); }
}

public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f, value = 1f;
    /// <summary>
    /// Only the value field is set here. NGUI's TweenAlpha applies the alpha to the widget or panel
    /// it sits on.
    /// </summary>
    protected override void Sample(float f) { value = Mathf.Lerp(from, to, f); }
}
