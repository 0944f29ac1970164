using UnityEngine;
//an UIEventListener class which support CallbackEvent
public class DelegateEvent : UIEventListener {
    /// <summary>
    /// Handlers of CallbackEvent receive untyped params and must cast each argument themselves.
    /// </summary>
    public DelegateEvent() {
    }
    //define a delegate CallbackEvent
    public delegate void CallbackEvent(params object[] args);
}
