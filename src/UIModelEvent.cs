using UnityEngine;
//an UIEventListener class which support CallbackEvent
public class UIModelEvent : UIEventListener {
	/// <summary>
	/// Guide listeners attach here, and GuideEvent invokes it with the Guide object.
	/// </summary>
	public DelegateEvent.CallbackEvent callbackEvent;
}
