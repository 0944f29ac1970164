/*
 * Manages the login scene's windows. On Awake it registers four window IDs as controlled, binds
 * each ID to the window component on a named child, and publishes itself as the static instance.
 * ShowWindow and HideWindow keep the base manager's shownWindows, backSequence and current/last
 * window fields in step. The ShowMessageBox overloads all reuse the one login message box window.
 * StartChangeAccountChangeScene waits until both login and config reading report ready before
 * loading the UI scene.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace BriroFen
{
	public class UILoginManager : UIManagerBase
	{
		/// <summary>
		/// Stays null until Awake runs, so GetInstance called earlier returns null.
		/// </summary>
		private static UILoginManager instance = null;
		
		public static UILoginManager GetInstance ()
		{
			return instance;
		}
		
		protected override void Awake ()
		{
			base.Awake ();	

			this.InitWindowManager ();
			// Set only after InitWindowManager has finished, so setup code that calls GetInstance
			// during that call does not get this manager.
			instance = this;
		}
		
		public override void InitWindowManager ()
		{
			base.InitWindowManager ();	

			this.InitWindowControl ();
			
			this.isNeedWaitHideOver = true;
			
			{
				// Each block reuses the window component already on the named child, or adds one
				// if there is none, and stores it in allWindows under its ID.
				GameObject go = GameUtility.FindDeepChild (this.gameObject, "ManulInputWin").gameObject;
				UIManulInput win = go.GetComponent<UIManulInput> ();
				if (win == null) {
					win = go.AddComponent<UIManulInput> ();
				}
				this.allWindows [WindowID.WindowID_Manul_Input] = win;
			}
			
			{
				GameObject go = GameUtility.FindDeepChild (this.gameObject, "SignUpWin").gameObject;
				UISignUp win = go.GetComponent<UISignUp> ();
				if (win == null) {
					win = go.AddComponent<UISignUp> ();
				}
				this.allWindows [WindowID.WindowID_Sign_Up] = win;
			}

			{
				GameObject go = GameUtility.FindDeepChild (this.gameObject, "BtnWin").gameObject;
				UILoginBtn win = go.GetComponent<UILoginBtn> ();
				if (win == null) {
					win = go.AddComponent<UILoginBtn> ();
				}
				this.allWindows [WindowID.WindowID_Login_Btn] = win;
			}

			{
				GameObject go = GameUtility.FindDeepChild (this.gameObject, "UILoginMessageBox").gameObject;
				UILoginMessageBox win = go.GetComponent<UILoginMessageBox> ();
				if (win == null) {
					win = go.AddComponent<UILoginMessageBox> ();
				}
				this.allWindows [WindowID.WindowID_Login_MessageBox] = win;
			}
		}

		protected override void InitWindowControl ()
		{
			this.managedWindowId = 0;
			// ShowWindow refuses any ID for which IsWindowInControl is false, so a new login
			// window needs a call here as well as a block in InitWindowManager.
			this.AddWindowInControl (WindowID.WindowID_Manul_Input);
			this.AddWindowInControl (WindowID.WindowID_Sign_Up);
			this.AddWindowInControl (WindowID.WindowID_Login_Btn);
			this.AddWindowInControl (WindowID.WindowID_Login_MessageBox);
		}
		
		public override void ShowWindow (WindowID id, ShowWindowData data = null)
		{
			if (!this.IsWindowInControl (id)) {
				Debug.Log ("UIRankManager has no control power of " + id);
				return;
			}
			// Showing a window that is already shown is a no-op, so no second back-sequence entry
			// is pushed.
			if (this.shownWindows.ContainsKey (id)) {
				return;
			}
			if (this.allWindows.ContainsKey (id)) {
				UIBaseWindow window = this.allWindows [id];
				
				if (window.windowData.showMode == UIWindowShowMode.NeedBack) {
					BackWindowSequenceData sequenceData = new BackWindowSequenceData ();
					sequenceData.hideTargetWindow = window;
					
					this.backSequence.Push (sequenceData);
				}
				
				this.allWindows [id].ShowWindow ();
				this.shownWindows [id] = this.allWindows [id];
				
				// There is no window-type check, so showing a popup also makes it current. For
				// example, showing Manul_Input and then the message box through here leaves the
				// message box current and Manul_Input last.
				this.lastShownNormalWindow = this.curShownNormalWindow;
				this.curShownNormalWindow = window;
			}
		}
		
		public override void HideWindow (WindowID id, Action onComplete = null)
		{
			this.CheckDirectlyHide (id, onComplete);
		}
		
		public override void ResetAllInControlWindows ()
		{
			// Only resets each window and clears the shown record; HideWindow is not called for
			// any of them.
			foreach (KeyValuePair<WindowID, UIBaseWindow> pair in this.allWindows) {
				pair.Value.ResetWindow ();
			}
			
			this.shownWindows.Clear ();
		}
		
		public override bool ReturnWindow ()
		{
			return this.RealReturnWindow ();
		}
		
		public void ReturnToWindow (WindowID id)
		{
			// WindowID_None does nothing. Otherwise the current window is hidden first and the
			// target is shown in the hide callback. For example, returning from Sign_Up hides it
			// and then shows Manul_Input. curShownNormalWindow must already have been set by
			// ShowWindow.
			if (id != WindowID.WindowID_None) {
				//返回 先把自己关掉
				this.HideWindow (curShownNormalWindow.GetID, () => {
					this.ShowWindow (id, null);
				});
			}
		}
		
		public void ShowMessageBox (string msg)
		{
			UIBaseWindow messageBox = this.GetGameWindow (WindowID.WindowID_Login_MessageBox);
			NGUITools.SetActive (messageBox.gameObject, true);
			if (messageBox != null) {
				((UILoginMessageBox)messageBox).SetMsg (msg);
				((UILoginMessageBox)messageBox).ResetWindow ();
				// RealShowWindow is used instead of ShowWindow, so the control and already-shown
				// checks are skipped.
				this.RealShowWindow (messageBox, WindowID.WindowID_Login_MessageBox);
			}
			// CloseMessageBox is looked up by name, so renaming that method stops this two-second
			// auto close.
			this.Invoke ("CloseMessageBox", 2f);
		}

		public void ShowMessageBox (string msg, string centerStr, UIEventListener.VoidDelegate callBack, Vector3 pos, NGUIText.Alignment align = NGUIText.Alignment.Center)
		{
			UIBaseWindow messageBox = this.GetGameWindow (WindowID.WindowID_Login_MessageBox);
			NGUITools.SetActive (messageBox.gameObject, true);
			if (messageBox != null) {
				UILoginMessageBox lgMessageBox = ((UILoginMessageBox)messageBox);
				GetGameWindow (WindowID.WindowID_Login_MessageBox).gameObject.transform.localPosition = pos;
				((UILoginMessageBox)messageBox).ResetWindow ();
				lgMessageBox.SetMsg (msg, align);
				lgMessageBox.SetCenterBtnCallBack (centerStr, callBack);
				this.RealShowWindow (messageBox, WindowID.WindowID_Login_MessageBox);
			}
		}

		public void ShowMessageBox (string msg, string leftStr, UIEventListener.VoidDelegate leftCallBack, string rightStr, UIEventListener.VoidDelegate rightCallBack, Vector3 pos, NGUIText.Alignment align = NGUIText.Alignment.Center)
		{
			UIBaseWindow messageBox = this.GetGameWindow (WindowID.WindowID_Login_MessageBox);
			NGUITools.SetActive (messageBox.gameObject, true);
			if (messageBox != null) {
				UILoginMessageBox lgMessageBox = ((UILoginMessageBox)messageBox);
				GetGameWindow (WindowID.WindowID_Login_MessageBox).gameObject.transform.localPosition = pos;
				((UILoginMessageBox)messageBox).ResetWindow ();
				// Here the box is shown before its text and the left and right buttons are set.
				this.RealShowWindow (messageBox, WindowID.WindowID_Login_MessageBox);
				lgMessageBox.SetMsg (msg, align);
				lgMessageBox.SetRightBtnCallBack (rightStr, rightCallBack);
				lgMessageBox.SetLeftBtnCallBack (leftStr, leftCallBack);
			}
		}

		public void CloseLoginMessageBox (Action onClosed = null)
		{
			this.HideWindow (WindowID.WindowID_Login_MessageBox, null);
		}

		/// <summary>
		/// Target of the Invoke in the one-argument ShowMessageBox.
		/// </summary>
		private void CloseMessageBox ()
		{
			this.HideWindow (WindowID.WindowID_Login_MessageBox, null);
		}

		public void StartChangeAccountChangeScene ()
		{
			StartCoroutine (StartCheckChangeScene ());
		}
		
		private System.Collections.IEnumerator StartCheckChangeScene ()
		{
			bool isWaiting = true;
			// Polls once per frame with no time limit until login and config reading both report
			// ready.
			while (isWaiting) {
				if (GameData.isLoginOK && ConfigData.instance.isConfReadOK) {
					isWaiting = false;
				}
				yield return 0;
			}

			GameMonoHelper.GetInstance ().LoadGameScene (GameDefine.SceneNameUI, delegate {
				UIManager.GetInstance ().ClearAllWindow ();
				UIManager.GetInstance ().ShowWindow (WindowID.WindowID_MainMenu);
				// The nickname window is shown only on a first login, on top of the main menu.
				if (GameData.isFirstTimeLogin) {
					UIManager.GetInstance ().ShowWindow (WindowID.WindowID_SETNickname);
				}
				Message.CG_ASK_LOGIN_OK_LATER ();
			});
		}
	};
}
