/*
 * A guide handler for the match-result screen. Start clones the back button, keeping its original
 * click, and then starts the guide only if steps remain, the match was won and there are enough
 * coins for the car's level-up. OnGuide masks the screen, highlights the clone and shows the
 * upgrade tip when the current step label matches. Clicking the clone clears the overlay and
 * advances the guide.
 */
using UnityEngine;
using BriroFen;

public class ResultEvent : GuideEvent
{
	public UIModelEvent UIModel;
	
	public GameObject back;
	private GameObject back_clone;
	
	void Start()
	{
		
		back_clone = GuideManager.ObjClone(back);
		// The original handler is copied first, so the clone still performs the normal back
		// action.
		UIEventListener.Get(back_clone).onClick = UIEventListener.Get(back).onClick;
		UIEventListener.Get(back_clone).onClick += OnBackClick;

		// Unity runs OnEnable before Start, so UIModel is already set when GuideOrNot uses it.
		GuideOrNot();

	}
	
	void OnEnable()
	{
		UIModel = UIManager.GetInstance().UIRoot.GetComponent<UIModelEvent>();
		AddListener(UIModel);
	}
	
	void OnDisable()
	{
		RemoveListener(UIModel);
	}
	
	void GuideOrNot()
	{
		Guide guide=GameModel.getInstance().guide;
		guide.Agreement = "Guide";
		if(GameData.guideStep> guide.guideArray.Count)
			return;
		
		if(!GameAttribute.gameAttribute.isSuccess)
			return;
		
		// With lvUpNeedCoin 500 and coin 300 the guide is skipped.
		if(GameData.myCar.lvUpNeedCoin > GameData.coin)//金币不足跳过
			return;

		if(guide.Task<GameData.guideStep)
		{
			guide.Task=GameData.guideStep;
		}
		
		//newbe
		GameModel.getInstance().guide.TaskBool = true;
		UIModel.callbackEvent(guide);
	}
	
	public void OnBackClick(GameObject o){
		GuideManager.instance.DespawnMask ( true );
		GuideManager.instance.DespawnTips ( );
		GuideManager.instance.HideFinger ();
		GuideManager.instance.CheckNextGuide();
	}

	public override void CallBack ( params object[] args )
	{
		Protocol.GuideProtocal guide = args[0] as Protocol.GuideProtocal;
		if(guide.Agreement=="Guide"){
			//newbe
			Guide guideData = guide as Guide;
			OnGuide(guideData);
		}
	}

	void OnGuide (Guide args)
	{
		if(UIManager.GetInstance().GetGameWindow(WindowID.WindowID_MatchResult)==null || !UIManager.GetInstance().GetGameWindow(WindowID.WindowID_MatchResult).isActiveAndEnabled)
			return;
		
		if(args.Task<1)
			return;
		// Task is 1-based, so the step array sits at Task-1.
		string[] guide = args.guideArray[args.Task-1] as string[];
		
		// Only the return-to-map label acts here; any other label falls through to default and
		// does nothing.
		switch(guide[GameModel.getInstance().guide.NowTask]){
		case "返回地图":

			GuideManager.instance.SpwanMask ( true );
			GuideManager.instance.SpwanTips ( OTManager.Get("guide_upgrade"),new Vector3(0,220,0),false );
			GuideManager.instance.AddObj ( back_clone );
			GuideManager.instance.ClickObj ();
			break;

		default:
			break;
		}
		
	}
	
}
