/*
 * Manual account sign-in window. It fills account and password from the locally saved values on
 * wake and again on every show. It requires both to be at least 6 characters, then sends a login
 * request with the manual account type. A failed check shows the login message box with one button
 * that closes it. Sign-up swaps this window for the registration window, and return goes back to
 * the login button window.
 */
using UnityEngine;

namespace BriroFen
{
	public class UIManulInput : UIBaseWindow
	{
		private UIInput account;
		private UIInput password;
		private UIToggle checkBox;
		private GameObject signUpBtn;
		private GameObject signInBtn;
		private GameObject returnBtn;

		public override void InitWindowOnAwake ()
		{
			this.windowID = WindowID.WindowID_Manul_Input;
			this.InitWindowData ();
			base.InitWindowOnAwake ();

			this.account = GameUtility.FindDeepChild<UIInput> (this.gameObject, "Account");
			account.defaultText = OTManager.Get ("please_enter_account");
			account.value = GameData.localAccount;
			this.password = GameUtility.FindDeepChild<UIInput> (this.gameObject, "Password");
			password.defaultText = OTManager.Get ("please_enter_password");
			password.value = GameData.localPwd;
			this.checkBox = GameUtility.FindDeepChild<UIToggle> (this.gameObject, "Flag");
			this.signUpBtn = GameUtility.FindDeepChild (this.gameObject, "SignUpBtn").gameObject;
			this.signInBtn = GameUtility.FindDeepChild (this.gameObject, "SignInBtn").gameObject;
			this.returnBtn = GameUtility.FindDeepChild (this.gameObject, "ReturnBtn").gameObject;

			UIEventListener.Get (signUpBtn).onClick = (GameObject a) => {
				UILoginManager.GetInstance ().HideWindow (WindowID.WindowID_Manul_Input);
				UILoginManager.GetInstance ().ShowWindow (WindowID.WindowID_Sign_Up);
			};

			UIEventListener.Get (signInBtn).onClick = (GameObject a) => {
				// The check is on length only: "abc12" (5 chars) is rejected, and any 6 characters
				// pass.
				if (account.value.Length < 6) {
					UILoginManager.GetInstance ().ShowMessageBox (OTManager.Get ("account_at_least_6"), string.Empty, delegate(GameObject b) {
						UILoginManager.GetInstance ().CloseLoginMessageBox ();
					}, Vector3.zero);
					return;
				}
				if (password.value.Length < 6) {
					UILoginManager.GetInstance ().ShowMessageBox (OTManager.Get ("password_at_least_6"), string.Empty, delegate(GameObject c) {
						UILoginManager.GetInstance ().CloseLoginMessageBox ();
					}, Vector3.zero);
					return;
				}
				Message.CG_ASK_LOGIN (account.value, password.value, GameDefine.AccountTypeManual);
			};

			UIEventListener.Get (this.returnBtn).onClick = this.OnClickReturn;
		}

		public override void ResetWindow ()
		{
			base.ResetWindow ();
			// This clears the labels' text. ShowWindow then writes the saved values back after
			// base.ShowWindow, so the saved credentials reappear each time the window opens.
			this.account.label.text = string.Empty;
			this.password.label.text = string.Empty;
		}

		public override void InitWindowData ()
		{
			base.InitWindowData ();
			this.windowData.windowType = UIWindowType.Normal;
			// HideOther, like the sign-up window that replaces it.
			this.windowData.showMode = UIWindowShowMode.HideOther;
			this.windowData.colliderMode = UIWindowColliderMode.WithBg;
		}

		public override void ShowWindow ()
		{
			base.ShowWindow ();
			account.value = GameData.localAccount;
			password.value = GameData.localPwd;
		}

		public void OnClickReturn (GameObject go)
		{
			UILoginManager.GetInstance ().ReturnToWindow (WindowID.WindowID_Login_Btn);
		}
	}
}
