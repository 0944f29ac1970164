/*
 * Lists each entry of GameData.friendProgress.friends as a FriendRiskItem row in a scrolling grid,
 * rebuilt on each show and destroyed on hide. The rows are also kept in friendRiskItemList so that
 * Update can, every frame, ask only the rows near the visible part of the scroll view to load
 * their head images.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace BriroFen
{
	public class UIFriendRisk : UIBaseWindow 
	{
		private GameObject btnClose;
	
		private UIScrollView friendScorll;
		private Transform friendGrid;
		public GameObject itemTemplate;
		
		//判断每100像素，更新显示图片
		private float itemHeight=100f;
		/// <summary>
		/// Rows handled per frame, counted from the first row at the current scroll offset.
		/// </summary>
		private int showItemCount=9;
		private List<FriendRiskItem> friendRiskItemList=new List<FriendRiskItem>();

		public UIFriendRisk()
		{
			
		}
		
		public override void InitWindowOnAwake()
		{
			windowID = WindowID.WindowID_FriendRisk;
			base.InitWindowOnAwake();
			InitWindowData();
			btnClose=GameUtility.FindDeepChild(this.gameObject, "BtnClose").gameObject;
			friendScorll=GameUtility.FindDeepChild<UIScrollView>(this.gameObject,"ItemScrollView");
			friendGrid=GameUtility.FindDeepChild<Transform>(this.gameObject,"ItemScrollView/UIGrid");
			
			UIEventListener.Get(btnClose).onClick=(a)=>{
				UIManager.GetInstance().ReturnWindow();
			};	
		}
		
		public override void InitWindowData()
		{

			base.InitWindowData();
			this.windowData.windowType=UIWindowType.Normal;
			this.windowData.showMode=UIWindowShowMode.HideOther;
		}	

		public override void ShowWindow ()
		{
			base.ShowWindow ();

			UpdateView();
		}

		public override void HideWindow (System.Action onComplete)
		{
			base.HideWindow (onComplete);
			for(int i=0;i<friendGrid.childCount;i++){
				Destroy(friendGrid.GetChild(i).gameObject);
			}
			friendGrid.GetComponent<UIGrid>().Reposition();
		}
		
		public void UpdateView()
		{
			
		
			StartCoroutine(FillRankItem());
		}
		
		IEnumerator FillRankItem()
		{
			for(int i=0;i<friendGrid.childCount;i++){
				Destroy(friendGrid.GetChild(i).gameObject);
			}
			// The wait lets the destroyed rows leave the grid before it is laid out, and the list
			// is cleared alongside so that it holds only the new rows.
			yield return new WaitForEndOfFrame();
			friendGrid.GetComponent<UIGrid>().Reposition();
			friendRiskItemList.Clear();
			
			for(int i=0;i<GameData.friendProgress.friends.Count;i++){
				GameObject item =NGUITools.AddChild(friendGrid.gameObject,itemTemplate);
				item.SetActive(true);
				FriendRiskItem itemScript=item.GetComponent<FriendRiskItem>();
				itemScript.InitItem(GameData.friendProgress.friends[i]);
				friendRiskItemList.Add(itemScript);
			}
			friendGrid.GetComponent<UIGrid>().Reposition();
			friendScorll.ResetPosition();
		}

		void Update()
		{
			float clipOffsetY=friendScorll.GetComponent<UIPanel>().clipOffset.y;
			if(clipOffsetY<0){
				clipOffsetY=-clipOffsetY;
				
			}
			// The scroll offset counts as a distance whatever its sign, divided by the row height:
			// an offset of -250 gives start 2, so rows 2 to 10 load, fewer if the list is shorter.
			int startItemIndex=(int)(clipOffsetY/itemHeight);
			int endItemIndex=startItemIndex+showItemCount;
			if(endItemIndex>friendRiskItemList.Count){
				endItemIndex=friendRiskItemList.Count;
			}
			for(int i=startItemIndex;i<endItemIndex;i++){
				friendRiskItemList[i].LoadHeadImg();
			}
		}
	}
}
