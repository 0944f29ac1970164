/*
 * Start window of the login flow, shown in place of other windows. On show it either opens the
 * login-button window or, when a local account is stored, runs the automatic login, and in both
 * cases then calls StartChangeAccountChangeScene.
 */
using UnityEngine;

namespace BriroFen
{
	public class UILogin : UIBaseWindow 
	{
		public UILogin()
		{

		}

		public override void InitWindowOnAwake()
		{
			base.windowID=WindowID.WindowID_Login;
			this.InitWindowData();
			base.InitWindowOnAwake();
		}
		
		public override void InitWindowData()
		{
			base.InitWindowData();
			this.windowData.isStartWindow=true;
			this.windowData.showMode=UIWindowShowMode.HideOther;
			this.windowData.windowType=UIWindowType.Normal;
		}
		
		public override void ResetWindow ()
		{
			base.ResetWindow ();
			// Resetting closes the three login sub-windows: buttons, manual input and sign-up.
			UILoginManager.GetInstance().HideWindow(WindowID.WindowID_Login_Btn,null);
			UILoginManager.GetInstance().HideWindow(WindowID.WindowID_Manul_Input,null);
			UILoginManager.GetInstance().HideWindow(WindowID.WindowID_Sign_Up,null);
		}

		public override void ShowWindow ()
		{
			base.ShowWindow ();

			// The login choices appear only when no local account is stored; a stored account
			// logs in by itself.
			if(GameData.localAccount==string.Empty)
			{
				UILoginManager.GetInstance().ShowWindow(WindowID.WindowID_Login_Btn);
			}
			else
			{
				GameData.CheckAutoLogin();
			}
			UILoginManager.GetInstance().StartChangeAccountChangeScene();
		}
	}
}
