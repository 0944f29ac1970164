/*
 * Login choice screen with manual account entry, QQ and Weixin buttons, laid out by language when
 * it wakes.
 */
using UnityEngine;

namespace BriroFen
{
	public class UILoginBtn : UIBaseWindow 
	{
		private GameObject btnManul;
		private GameObject btnQQ;
		private GameObject btnWeixin;
		private GameObject selectServer;
		
		public UILoginBtn()
		{
		}
		
		public override void InitWindowOnAwake()
		{
			base.windowID=WindowID.WindowID_Login_Btn;
			this.InitWindowData();
			base.InitWindowOnAwake();
			
			btnManul=GameUtility.FindDeepChild(this.gameObject,"InputAccBtn").gameObject;
			btnQQ=GameUtility.FindDeepChild(this.gameObject,"QQBtn").gameObject;
			btnWeixin=GameUtility.FindDeepChild(this.gameObject,"WeixinBtn").gameObject;
			selectServer=GameUtility.FindDeepChild(this.gameObject,"ServerSelect").gameObject;
			
			// English hides QQ and Weixin and centres the manual button; Chinese shows both and
			// moves it left beside them; any other language keeps the prefab layout.
			if (ConfigData.LANGUAGE == Language.EN_US)
			{
				btnQQ.SetActive(false); 
				btnWeixin.SetActive(false);
				btnManul.transform.localPosition=new Vector3(0,-342,0);
			}
			else if(ConfigData.LANGUAGE == Language.ZH_CN)
			{
				btnQQ.SetActive(true); 
				btnWeixin.SetActive(true);
				btnManul.transform.localPosition=new Vector3(-251,-342,0);
			}
			
			// The server selector is hidden at wake, and nothing here shows it again.
			NGUITools.SetActive(selectServer,false);
			
			//button event
			UIEventListener.Get(btnManul).onClick=(a)=>{
				UILoginManager.GetInstance().HideWindow(WindowID.WindowID_Login_Btn);
				UILoginManager.GetInstance().ShowWindow(WindowID.WindowID_Manul_Input);
			};
			
			UIEventListener.Get(btnQQ).onClick=(a)=>{
				// Outside iPhone builds the QQ and Weixin clicks do nothing; on iPhone, Weixin
				// only shows a localized coming-soon message.
				if(Application.platform==RuntimePlatform.IPhonePlayer)
				{
					PlatformTools.StartQQLogin();
				}
			};
			
			UIEventListener.Get(btnWeixin).onClick=(a)=>{
				if(Application.platform==RuntimePlatform.IPhonePlayer)
				{
					UILoginManager.GetInstance().ShowMessageBox(OTManager.Get("coming_soon"));
				}
			};
		}
		
		
		public override void InitWindowData()
		{
			base.InitWindowData();
			this.windowData.windowType=UIWindowType.Normal;
			this.windowData.showMode=UIWindowShowMode.HideOther;
		}
	}
}
