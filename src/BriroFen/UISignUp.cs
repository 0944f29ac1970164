/*
 * Registration window. On confirm it checks in turn that the password and confirmation match, that
 * the account is at least 6 characters, and that the password is at least 6 characters, then sends
 * a register request. Each failed check shows the login message box with a closing button and
 * stops there. Return goes back to the manual sign-in window.
 */
using UnityEngine;

namespace BriroFen
{
	public class UISignUp : UIBaseWindow
	{
		private GameObject enterBtn, returnBtn;
		private UIInput account, password, confirm;
		
		public override void InitWindowOnAwake ()
		{
			this.windowID = WindowID.WindowID_Sign_Up;
			this.InitWindowData ();
			base.InitWindowOnAwake ();

			// The confirm button's child is named SignUpBtn.
			this.enterBtn = GameUtility.FindDeepChild (this.gameObject, "SignUpBtn").gameObject;
			this.returnBtn = GameUtility.FindDeepChild (this.gameObject, "ReturnBtn").gameObject;

			this.account = GameUtility.FindDeepChild<UIInput> (this.gameObject, "Account");
			account.defaultText = OTManager.Get ("please_enter_account");
			this.password = GameUtility.FindDeepChild<UIInput> (this.gameObject, "Password");
			password.defaultText = OTManager.Get ("please_enter_password");
			this.confirm = GameUtility.FindDeepChild<UIInput> (this.gameObject, "ConfirmPassWord");
			confirm.defaultText = OTManager.Get ("please_confirm_password");

			UIEventListener.Get (this.enterBtn).onClick = (GameObject a) => {
				// The match is checked before the lengths: "abc" against "abd" reports a mismatch,
				// while "abc" twice reaches the password-length check if the account passes.
				if (this.password.value != this.confirm.value) {
					UILoginManager.GetInstance ().ShowMessageBox (OTManager.Get ("password_not_same"), string.Empty, delegate(GameObject b) {
						UILoginManager.GetInstance ().CloseLoginMessageBox ();
					}, Vector3.zero);
					return;
				}
				if (this.account.value.Length < 6) {
					UILoginManager.GetInstance ().ShowMessageBox (OTManager.Get ("account_at_least_6"), string.Empty, delegate(GameObject c) {
						UILoginManager.GetInstance ().CloseLoginMessageBox ();
					}, Vector3.zero);
					return;
				}
				if (this.password.value.Length < 6) {
					UILoginManager.GetInstance ().ShowMessageBox (OTManager.Get ("password_at_least_6"), string.Empty, delegate(GameObject d) {
						UILoginManager.GetInstance ().CloseLoginMessageBox ();
					}, Vector3.zero);
					return;
				}
				Message.CG_ASK_REGISTER (this.account.value, this.password.value);
			};

			UIEventListener.Get (this.returnBtn).onClick = this.OnClickReturn;
		}

		public override void InitWindowData ()
		{
			base.InitWindowData ();
			this.windowData.windowType = UIWindowType.Normal;
			// HideOther, the same as the manual sign-in window.
			this.windowData.showMode = UIWindowShowMode.HideOther;
			this.windowData.colliderMode = UIWindowColliderMode.WithBg;
		}
		
		public void OnClickReturn (GameObject go)
		{
			UILoginManager.GetInstance ().ReturnToWindow (WindowID.WindowID_Manul_Input);
		}
	}
}
