/*
 * Lists incoming friend requests from GameData.beAddedList as copies of itemTemplate in a
 * scrollable grid, each filled by FriendRequestItem.InitItem. It opens as a popup over the current
 * screen with a background collider, rebuilds its rows on every show and destroys them on hide.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace BriroFen
{
	public class UIFriendRequest : UIBaseWindow 
	{
		private UIScrollView scrollView;
		private Transform grid;
		private GameObject btnClose;
		public GameObject itemTemplate;

		public UIFriendRequest()
		{
			
		}
		
		public override void InitWindowOnAwake()
		{
			windowID = WindowID.WindowID_FriendRequest;
			base.InitWindowOnAwake();
			InitWindowData();
			scrollView = GameUtility.FindDeepChild<UIScrollView>(this.gameObject,"ScrollView");
			grid = GameUtility.FindDeepChild(this.gameObject,"ScrollView/Grid");
			btnClose=GameUtility.FindDeepChild(this.gameObject, "BtnClose").gameObject;
			// Hides only this popup rather than returning to a previous window.
			UIEventListener.Get(btnClose).onClick=(a)=>{
				UIManager.GetInstance().HideWindow(WindowID.WindowID_FriendRequest,null);
			};
		}
		
		public override void InitWindowData()
		{
			base.InitWindowData();
			this.windowData.windowType=UIWindowType.PopUp;
			this.windowData.showMode=UIWindowShowMode.DoNothing;
			this.windowData.colliderMode=UIWindowColliderMode.WithBg;
		}	

		public override void ShowWindow ()
		{
			base.ShowWindow ();

			UpdateView();
		}
		
		public void UpdateView()
		{
			StartCoroutine(FillRankItem());
		}
		
		public override void HideWindow (System.Action onComplete)
		{
			base.HideWindow (onComplete);
			for(int i=0;i<grid.childCount;i++){
				Destroy(grid.GetChild(i).gameObject);
			}
			grid.GetComponent<UIGrid>().Reposition();
		}
		
		IEnumerator FillRankItem()
		{
			for(int i=0;i<grid.childCount;i++){
				Destroy(grid.GetChild(i).gameObject);
			}
			// Destroy takes effect at the end of the frame, so the wait lets the first Reposition
			// lay out the grid without the old rows.
			yield return new WaitForEndOfFrame();
			grid.GetComponent<UIGrid>().Reposition();

			for(int i=0;i<GameData.beAddedList.Count;i++){
				GameObject item =NGUITools.AddChild(grid.gameObject,itemTemplate);
				item.SetActive(true);
				FriendRequestItem itemScript=item.GetComponent<FriendRequestItem>();
				itemScript.InitItem(GameData.beAddedList[i]);
			}
			grid.GetComponent<UIGrid>().Reposition();
			// Once the rows are added, the grid is laid out again and the scroll view jumps back
			// to its start.
			scrollView.ResetPosition();
		}
	}
}
