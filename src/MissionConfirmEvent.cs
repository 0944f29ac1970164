/*
 * Guide step for the mission confirm window. Start clones the start button, gives the clone the
 * original's click handlers plus OnStartClick, and sends the guide event. While enabled it listens
 * on the UI root's UIModelEvent. On a "Guide" message, with the confirm window active, it reads
 * the current task name, and for the matching task it shows the mask and points the click prompt
 * at the clone.
 */
using UnityEngine;
using Protocol;
using BriroFen;


public class MissionConfirmEvent : GuideEvent {

	public UIModelEvent UIModel;
	public GameObject start;
	GameObject startClone;
	void Start () {
		GameModel.getInstance().ui_model.ConfirmWindow=true;	
		startClone = GuideManager.ObjClone (start);
		
		// The clone receives a copy of the original delegate first, so a click on it runs the
		// original start action and then advances the guide.
		UIEventListener.Get (startClone).onClick = UIEventListener.Get (start).onClick;
		UIEventListener.Get (startClone).onClick += OnStartClick;	
		GuideOrNot ();
	}

	void OnEnable(){
		UIModel = BriroFen.UIManager.GetInstance().UIRoot.GetComponent<UIModelEvent> ();
		
		AddListener (UIModel);
	}

	void OnDisable(){
		RemoveListener (UIModel);
	}
	
	//推送新手引导
	void GuideOrNot(){
		
		SendGuideEvent(UIModel);
		
	}
	
	public void OnStartClick(GameObject o){
		GuideManager.instance.DespawnMask(true);
		GuideManager.instance.HideFinger ();
		GuideManager.instance.CheckNextGuide ();	
	}
	
	public override void CallBack (params object[] args)
	{
		GuideProtocal em = args[0] as GuideProtocal;
		
		
		if(em.Agreement=="Guide"){
			Guide temp=em as Guide;
			
			OnGuide(temp);
		}
	}
	
	void OnGuide(Guide args){
		if(!(bool)UIManager.GetInstance().GetGameWindow(WindowID.WindowID_Mission_Confirm)||!UIManager.GetInstance().GetGameWindow(WindowID.WindowID_Mission_Confirm).isActiveAndEnabled)
			return;
		
		
		
		// Task is 1-based and indexes guideArray after subtracting 1; values below 1 are ignored.
		// NowTask then picks the step inside that task.
		if (args.Task < 1) {
			return;		
		}
		
		string[] arr = args.guideArray [args.Task - 1] as string[];
		
		string task = arr [GameModel.getInstance ().guide.NowTask];
		
		switch (task) {
		case "确认开始游戏":
			GuideManager.instance.SpwanMask (true);
			GuideManager.instance.AddObj (startClone);
			GuideManager.instance.ClickObj ();
			break;
		}
		
	}
		

		
		
}
