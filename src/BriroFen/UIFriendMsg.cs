/*
 * Shows one friend's profile and that friend's cars, and lets the player delete the friend.
 * UpdateView fills the head image and name, then opens on the car with the highest card score. The
 * left and right arrows slide the current car out through CarPoolManager and step curShowIndex,
 * which ShowCar reads to draw the car and to hide any arrow that would leave carIds. After each
 * step both arrows stay disabled for half a second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace BriroFen
{
	public class UIFriendMsg : UIBaseWindow 
	{
		private GameObject btnReturn;
		private GameObject btnDelete;

		//friend's information
		private UISprite imgHead;
		private UISpecialTexture headTexture;
		private UILabel lblname;
		private UILabel lblScore;
		private UILabel lblLevel;
		private UILabel lblCarName;
		private UISprite imgQuality;
		private GameObject btnRight;
		private GameObject btnLeft;

		private Protocol.PFriendItem friendData;
		/// <summary>
		/// Index into friendData.carIds of the car on show; -1 means none, which hides both arrows
		/// and shows zero for score and level.
		/// </summary>
		private int curShowIndex = -1;

		public UIFriendMsg()
		{
			
		}

		public override void InitWindowOnAwake()
		{
			windowID = WindowID.WindowID_FriendMsg;
			base.InitWindowOnAwake();
			InitWindowData();
			//button
			btnReturn=GameUtility.FindDeepChild(this.gameObject, "btnReturn").gameObject;
			btnDelete=GameUtility.FindDeepChild(this.gameObject, "btnDelete").gameObject;

			//player's information
			imgHead=GameUtility.FindDeepChild<UISprite>(this.gameObject,"PlayerMsg/headImg");
			headTexture=GameUtility.FindDeepChild<UISpecialTexture>(this.gameObject,"PlayerMsg/HeadTexture");
			lblname=GameUtility.FindDeepChild<UILabel>(this.gameObject,"PlayerMsg/Name");
			lblScore=GameUtility.FindDeepChild<UILabel>(this.gameObject,"GlobalScore/Score");
			lblLevel=GameUtility.FindDeepChild<UILabel>(this.gameObject,"GlobalScore/levelValue");
			lblCarName=GameUtility.FindDeepChild<UILabel>(this.gameObject,"dikuang_name/carName");
			imgQuality=GameUtility.FindDeepChild<UISprite>(this.gameObject,"dikuang_name/quality");
			btnRight=GameUtility.FindDeepChild(this.gameObject,"btnRight").gameObject;
			btnLeft=GameUtility.FindDeepChild(this.gameObject,"btnLeft").gameObject;

			//btn event
			UIEventListener.Get(btnReturn).onClick=(a)=>{
				UIManager.GetInstance().ReturnWindow();
			};
			UIEventListener.Get(btnDelete).onClick=OnClickDelete;
			UIEventListener.Get(btnLeft).onClick=TurnLeft;
			UIEventListener.Get(btnRight).onClick=TurnRight;

			CarPoolManager.instance.InitCar();
		}
		public override void InitWindowData()
		{
			base.InitWindowData();
			this.windowData.windowType=UIWindowType.Normal;
			this.windowData.showMode=UIWindowShowMode.HideOther;
		}

		public override void ShowWindow()
		{
			base.ShowWindow();
			this.gameObject.SetActive(true);
			
			// Cancels a cooldown left running from an earlier visit and re-enables both arrows, so
			// reopening never leaves them disabled.
			StopAllCoroutines();
			OpenSelect();
			CarPoolManager.instance.InitCar();
		}

		public override void HideWindow (System.Action onComplete)
		{
			base.HideWindow (onComplete);
			CarPoolManager.instance.HideCar();
		}

		public void UpdateView(Protocol.PFriendItem _friendData)
		{
			friendData = _friendData; 
			// Icon 1 and 2 pick built-in male and female sprites; any other value hides the sprite
			// and downloads the picture from iconUrl into the texture.
			if(friendData.icon==1){
				headTexture.gameObject.SetActive(false);
				imgHead.gameObject.SetActive(true);
				imgHead.spriteName="image_txk_male";
			}else if(friendData.icon==2){
				headTexture.gameObject.SetActive(false);
				imgHead.gameObject.SetActive(true);
				imgHead.spriteName="image_txk_female";
			}else{
				headTexture.gameObject.SetActive(true);
				imgHead.gameObject.SetActive(false);
				AsyncImageDownload.Instance.SetAsyncImage(friendData.iconUrl,headTexture);
			}
			lblname.text=friendData.name;
			int score=0;
			curShowIndex=-1;
			// The strict comparison keeps the earliest of tied cars, so scores 30, 50, 50 give
			// index 1; with no cars, or no score above 0, the index stays -1.
			for(int i=0;i<friendData.carIds.Count;i++){
				int tempScore=GameData.GetCardScoreByID(friendData.carIds[i]);
				if(tempScore>score){
					score=tempScore;
					curShowIndex=i;
				}
			}
			ShowCar(curShowIndex,true);
		}

		//click event
		public void OnClickDelete(GameObject go)
		{
			string info=OTManager.Get("add_friend_tips_12",new string[1]{friendData.name});
			// Confirming sends the delete request by name, closes the box and leaves this window;
			// cancelling only closes the box.
			UIManager.GetInstance().ShowMessageBox(info,string.Empty,(a)=>{
				
				Message.CG_FRIEND_DELETE(friendData.name);
				UIManager.GetInstance().CloseMessageBox();
				UIManager.GetInstance().ReturnWindow();
			},string.Empty,(a)=>{
				UIManager.GetInstance().CloseMessageBox();
			});
		}

		public void TurnLeft(GameObject go){
			// Reachable only while curShowIndex is at least 1, since ShowCar hides the left arrow
			// at 0 or below; the current car leaves with direction -1 before the index moves.
			int carId=friendData.carIds[curShowIndex];
			ConfigData.CarStruct car=null;
			car=ConfigData.instance.GetCarByID(carId);
			CarPoolManager.instance.MoveCarOut(car.type,-1);
			
			curShowIndex--;
			ShowCar(curShowIndex);
			SelectCloseForSeconds(0.5f);
		}
		
		public void TurnRight(GameObject go){
			// Reachable only while curShowIndex is below carIds.Count - 1, since ShowCar hides the
			// right arrow otherwise; the current car leaves with direction 1.
			int carId=friendData.carIds[curShowIndex];
			ConfigData.CarStruct car=null;
			car=ConfigData.instance.GetCarByID(carId);
			CarPoolManager.instance.MoveCarOut(car.type,1);
			
			curShowIndex++;
			ShowCar(curShowIndex);
			SelectCloseForSeconds(0.5f);
		}

		private void SelectCloseForSeconds(float time)
		{
			StartCoroutine(CloseSelect(time));
		}
		
		/// <summary>
		/// Disables both arrows, counts the time down by each frame's deltaTime, then enables them
		/// again, so 0.5 keeps them off for about half a second of frames.
		/// </summary>
		IEnumerator CloseSelect(float time)
		{
			CloseSelect();
			while(time>0)
			{
				time-=Time.deltaTime;
				yield return 0;
			}
			OpenSelect();
		}
		
		private void CloseSelect()
		{
			btnLeft.GetComponent<UIButton>().isEnabled=false;
			btnRight.GetComponent<UIButton>().isEnabled=false;
		}

		private void OpenSelect()
		{
			btnLeft.GetComponent<UIButton>().isEnabled=true;
			btnRight.GetComponent<UIButton>().isEnabled=true;	
		}

		private void ShowCar(int index,bool instantly=false)
		{
			if(index<=0){
				btnLeft.gameObject.SetActive(false);
			}else{
				btnLeft.gameObject.SetActive(true);
			}
			if(index<0||index>=friendData.carIds.Count-1){
				btnRight.gameObject.SetActive(false);
			}else{
				btnRight.gameObject.SetActive(true);
			}

			// Out-of-range indexes, including the -1 left by a friend without cars, hide the car
			// name and quality and show 0 for score and level.
			if(index<0||index>friendData.carIds.Count-1){
				lblCarName.gameObject.SetActive(false);
				imgQuality.gameObject.SetActive(false);
				lblScore.text=OTManager.Get("car_score",new string[1]{"0"});
				lblLevel.text=OTManager.Get("car_level",new string[1]{"0"});
			}else{
				lblCarName.gameObject.SetActive(true);
				imgQuality.gameObject.SetActive(true);
				int carId=friendData.carIds[index];
				ConfigData.CarStruct car=null;
				car=ConfigData.instance.GetCarByID(carId);
		
				CarPoolManager.instance.ShowCar(car.type,instantly);
				
				lblCarName.text=car.name;
				imgQuality.spriteName="word_lv_"+GameData.GetCarQuality(car.jieji);
				// Weighted from the car's stats and truncated: oil 100, aSpeed 2, highSpeed 3 and
				// limitSpeed 4 give 50 + 100 + 60 + 80 = 290.
				int score=(int)(car.oil*0.5f+car.aSpeed*50f+car.highSpeed*20f+car.limitSpeed*20f);
				lblScore.text=OTManager.Get("car_score",new string[1]{score.ToString()});
				lblLevel.text=OTManager.Get("car_level",new string[1]{car.lv.ToString()});
			}
		}
	}
}
