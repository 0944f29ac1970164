/*
 * Nickname popup. It prefills the field from GameData.qqNickname when that is not empty. On
 * confirm it sends a name-change request, or shows a two-second message when the field is empty.
 */
using UnityEngine;

namespace BriroFen
{
	public class UISetNickname : UIBaseWindow
	{
		private GameObject confirmBtn;
		private UIInput nickname;
		public override void InitWindowOnAwake ()
		{
			this.windowID = WindowID.WindowID_SETNickname;
			this.InitWindowData ();
			base.InitWindowOnAwake ();
			confirmBtn = GameUtility.FindDeepChild (this.gameObject, "ConfirmBtn").gameObject;
			nickname = GameUtility.FindDeepChild<UIInput> (gameObject, "Nickname");
			if (GameData.qqNickname != string.Empty) {
				nickname.value = GameData.qqNickname;
			}
			UIEventListener.Get (confirmBtn).onClick = (GameObject go) => {
				// Only an empty field is rejected; " " has length 1 and is sent.
				if (nickname.value.Length <= 0) {
					UIManager.GetInstance ().ShowMessageBox (OTManager.Get ("nickname_not_null"), 2f);
					return;
				}
				Message.CG_CHANGE_NAME (nickname.value);
			};
		}

		public override void InitWindowData ()
		{
			base.InitWindowData ();
			this.windowData.windowType = UIWindowType.PopUp;
			this.windowData.showMode = UIWindowShowMode.DoNothing;
			this.windowData.colliderMode = UIWindowColliderMode.WithBg;
		}
	}
}
