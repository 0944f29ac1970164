/*
 * Activation popup: on wake it registers as a normal window with the DoNothing show mode, finds
 * its activate button, background mask and input label, and wires their clicks. The mask click
 * only closes the window.
 */
using UnityEngine;

namespace BriroFen
{
	public class UIActivate : UIBaseWindow
	{
		GameObject btnActivate;
		GameObject Mask;
		UILabel lblInput ;
		public override void InitWindowOnAwake()
		{
			windowID = WindowID.WindowID_Activate;
			base.InitWindowOnAwake();

			InitWindowData();

			btnActivate = GameUtility.FindDeepChild(gameObject,"btnActivate").gameObject;
			Mask = GameUtility.FindDeepChild(gameObject,"Mask").gameObject;
			lblInput = GameUtility.FindDeepChild<UILabel>(gameObject,"InputField/Label");

			UIEventListener.Get(btnActivate).onClick = OnClickActivate;
			UIEventListener.Get(Mask).onClick = OnClickMask;
		}

		public override void InitWindowData()
		{
			base.InitWindowData();
			windowData.windowType = UIWindowType.Normal;
			windowData.showMode = UIWindowShowMode.DoNothing;
		}

		public void OnClickActivate(GameObject go)
		{
			// The typed text is sent and the window closed only when running in the Windows or
			// macOS editor; on any other platform this click does nothing.
			if(Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
			{
				Message.CG_ASK_ACTIVE(lblInput.text);
				UIManager.GetInstance().HideWindow(WindowID.WindowID_Activate);
			}
		}

		public void OnClickMask(GameObject go)
		{
			UIManager.GetInstance().HideWindow(WindowID.WindowID_Activate);
		}

	}
}
