/*
 * Holds the single popup message box for the login scene: a label plus left, right and centre
 * buttons whose clicks are supplied by the caller. Showing and hiding play a scale tween on the BG
 * child, and IsLock stays true while the tween runs. ResetWindow hides all three buttons, so
 * callers reset first and then enable only the buttons they need.
 */
using UnityEngine;
using System;

namespace BriroFen
{
	public class UILoginMessageBox : UIBaseWindow, IWindowAnimation
	{
		private GameObject btnLeft, btnRight, btnCenter;
		private UILabel lbMsg;
		private GameObject objAnimation;
		private TweenScale twScale;
		
		public override void InitWindowOnAwake ()
		{
			windowID = WindowID.WindowID_Login_MessageBox;
			InitWindowData ();
			base.InitWindowOnAwake ();
			
			btnLeft = GameUtility.FindDeepChild (gameObject, "BG/BtnLeft").gameObject;
			btnRight = GameUtility.FindDeepChild (gameObject, "BG/BtnRight").gameObject;
			btnCenter = GameUtility.FindDeepChild (gameObject, "BG/BtnCenter").gameObject;
			lbMsg = GameUtility.FindDeepChild<UILabel> (gameObject, "BG/Label");
			// BG is also the object whose TweenScale drives the enter and quit animations.
			objAnimation = GameUtility.FindDeepChild (gameObject, "BG").gameObject;
		}

		public void SetMsg (string msg, NGUIText.Alignment align = NGUIText.Alignment.Center)
		{
			lbMsg.text = msg;
			lbMsg.alignment = align;
		}
		

		public void SetLeftBtnCallBack (string btnName, UIEventListener.VoidDelegate callBack)
		{
			NGUITools.SetActive (btnLeft, true);	
			// Assigning with = replaces any earlier handler, so a click from a previous message
			// does not stay attached.
			UIEventListener.Get (btnLeft).onClick = callBack;
			
		}
		
		public void SetRightBtnCallBack (string btnName, UIEventListener.VoidDelegate callBack)
		{
			NGUITools.SetActive (btnRight, true);	
			UIEventListener.Get (btnRight).onClick = callBack;
		}
		
		public void SetCenterBtnCallBack (string btnName, UIEventListener.VoidDelegate callBack)
		{
			NGUITools.SetActive (btnCenter, true);	
			UIEventListener.Get (btnCenter).onClick = callBack;
		}
		
		/// <summary>
		/// Colliders are enabled again because HideWindow turns them off, inactive ones included,
		/// since the box itself is still inactive here.
		/// </summary>
		public override void ShowWindow ()
		{
			Collider[] allCols = this.transform.GetComponentsInChildren<Collider>(true);
			for (int i = 0; i < allCols.Length; ++i)
			{
				allCols[i].enabled = true;
			}
			
			NGUITools.SetActive (gameObject, true);
			IsLock = true;
			
			EnterAnimation (delegate {
				IsLock = false;
			});
			
		}
		
		public override void HideWindow (Action onComplete)
		{	
			Collider[] allCols = this.transform.GetComponentsInChildren<Collider>();
			for (int i = 0; i < allCols.Length; ++i)
			{
				allCols[i].enabled = false;
			}
			IsLock = true;
			// Stops this component's coroutines before the reverse tween starts.
			StopAllCoroutines ();
			// The object is deactivated and onComplete runs only after the reverse tween finishes.
			QuitAnimation (delegate { 			
				IsLock = false;
				NGUITools.SetActive (gameObject, false);	
				if (onComplete != null) {
					onComplete ();
				}
			});
		}
		
		public void EnterAnimation(EventDelegate.Callback onComplete)
		{
			if(twScale == null)
			{
				// The tween is cached on first use.
				twScale = objAnimation.GetComponent<TweenScale> ();
			}	
			twScale.PlayForward();
			// EventDelegate.Set replaces the previous onFinished. If the box is hidden while the
			// enter tween is still running, only the quit callback fires.
			EventDelegate.Set (twScale.onFinished, onComplete);
		}
		
		public void QuitAnimation(EventDelegate.Callback onComplete)
		{
			if(twScale == null)
			{
				twScale = objAnimation.GetComponent<TweenScale> ();
			}
			twScale.PlayReverse();
			EventDelegate.Set (twScale.onFinished, onComplete);
		}
		
		public void ResetAnimation()
		{
			// Does nothing until one of the animations has cached the tween.
			if(twScale != null)
			{
				twScale.ResetToBeginning();
			}
		}
		
		public override void ResetWindow ()
		{
			base.ResetWindow ();
			NGUITools.SetActive (btnCenter, false);
			NGUITools.SetActive (btnLeft, false);
			NGUITools.SetActive (btnRight, false);
		}
		
		public override void InitWindowData ()
		{
			base.InitWindowData ();
			windowData.windowType = UIWindowType.PopUp;
			windowData.showMode = UIWindowShowMode.DoNothing;
			windowData.colliderMode = UIWindowColliderMode.WithBg;
		}

	}
}
