/*
 * Drives the main-menu tutorial. Start clones the activate, start and modify buttons through
 * GuideManager and gives each clone the original's click handler plus a guide-advancing one, then
 * decides whether to begin guiding. While enabled it listens on the UI root's UIModelEvent.
 * CallBack passes Guide messages to OnGuide, which reads the current step's text and masks and
 * highlights the matching clone.
 */
using UnityEngine;
using System;
using BriroFen;


public class MainMenuEvent : GuideEvent 
{
	public UIModelEvent UIModel;
	public GameObject activeBtn;
	private GameObject activeBtnClone;
	public GameObject startBtn;
	private GameObject startBtnClone;
	public GameObject modifyBtn;
	private GameObject modifyBtn_clone;

	void Start () 
	{
		
		activeBtnClone = GuideManager.ObjClone(activeBtn);
		// Copying the original delegate first and then adding with += makes the original click run
		// before the guide handler.
		UIEventListener.Get(activeBtnClone).onClick = UIEventListener.Get(activeBtn).onClick;
		UIEventListener.Get(activeBtnClone).onClick += OnAcitiveBtnClick;
		startBtnClone = GuideManager.ObjClone(startBtn);
		UIEventListener.Get(startBtnClone).onClick = UIEventListener.Get(startBtn).onClick;
		UIEventListener.Get(startBtnClone).onClick += OnStartBtnClick;	
		modifyBtn_clone = GuideManager.ObjClone(modifyBtn);
		UIEventListener.Get(modifyBtn_clone).onClick = UIEventListener.Get(modifyBtn).onClick;
		UIEventListener.Get(modifyBtn_clone).onClick += OnModifyClick;
		GuideOrNot();		
	}
		

	void OnEnable()
	{
		// OnEnable runs before Start, so UIModel is already set when GuideOrNot uses it.
		UIModel = BriroFen.UIManager.GetInstance().UIRoot.GetComponent<UIModelEvent>();		
		AddListener(UIModel);
	}

	void OnDisable()
	{
		RemoveListener(UIModel);
	}
		
	void GuideOrNot()
	{
		// Resumes from GameData.guideStep, which can raise guide.Task but never lower it. For
		// example, Task 2 with guideStep 4 becomes 4, and Task 5 stays 5. A step beyond
		// guideArray.Count stops here.
		if (GameData.isFirstTimeLogin == false) {//服务器数据判断
			Guide guide=GameModel.getInstance().guide;  
			guide.Agreement="Guide";
			if (GameData.guideStep > guide.guideArray.Count)
				return;
			if (guide.Task < GameData.guideStep) {
				guide.Task = GameData.guideStep;
			}	 
			GameModel.getInstance().guide.TaskBool = true;
			UIModel.callbackEvent(guide);				
		}else if(GameModel.getInstance().guide.Task > (int)GuideEnum.G_GUIDE_ACTIVATE){
			SendGuideEvent(UIModel);
		}
	}
	public void OnAcitiveBtnClick(GameObject o){
		GuideManager.instance.DespawnMask(true);
		GuideManager.instance.DespawnTips();
		GuideManager.instance.HideFinger();
		GuideManager.instance.CheckNextGuide();
		GuideManager.instance.SendGuideEvent(BriroFen.UIManager.GetInstance().UIRoot.GetComponent<UIModelEvent>());
	}

	public void OnModifyClick(GameObject o){
		GuideManager.instance.DespawnMask(true);
		GuideManager.instance.HideFinger();
		GuideManager.instance.CheckNextGuide();
	}
	public void OnStartBtnClick(GameObject o){
		GuideManager.instance.DespawnMask(true);
		GuideManager.instance.HideFinger();
		GuideManager.instance.DespawnTips();
		GuideManager.instance.CheckNextGuide();
		// After the start button is clicked, this component stops receiving guide events.
		RemoveListener(UIModel);
	}


	public override void CallBack (params object[] args)
	{
		Protocol.GuideProtocal protocal = args[0] as Protocol.GuideProtocal;
		// Only messages whose Agreement is "Guide" are handled.
		if (protocal.Agreement == "Guide") {
			Guide newguide = protocal as Guide;
			OnGuide (newguide);
		}
	}

	void OnGuide (Guide args)
	{
		if (args.Task < 1)
			return;
		// Task is 1-based: Task 1 reads guideArray[0], and NowTask picks the step text inside that
		// entry.
		string[] task = args.guideArray[args.Task - 1] as string[];
		string taskClip = task [GameModel.getInstance ().guide.NowTask];
		switch (taskClip)
		{
		case "激活":
			GuideManager.instance.SpwanTips(OTManager.Get("guide_activate_car"),new Vector3(0,220,0),false);
			GuideManager.instance.SpwanMask(true);
			GuideManager.instance.AddObj(activeBtnClone);
			GuideManager.instance.ClickObj();
			break;
		case "激活成功":
			// The step after activation repeats GuideOrNot's resume logic and sends the guide to
			// the UI root's UIModelEvent.
			GuideManager.instance.CheckNextGuide();
			Guide guide=GameModel.getInstance().guide;  
			guide.Agreement="Guide";
			if (GameData.guideStep > guide.guideArray.Count)
				return;
			if (guide.Task < GameData.guideStep) {
				guide.Task = GameData.guideStep;
			}	 
			GameModel.getInstance().guide.TaskBool = true;
			BriroFen.UIManager.GetInstance().UIRoot.GetComponent<UIModelEvent>().callbackEvent(guide);
			break;

		case "主界面开始游戏":
			GuideManager.instance.SpwanTips(OTManager.Get("guide_start_game"),new Vector3(0,220,0),false);
			GuideManager.instance.SpwanMask(true);
			GuideManager.instance.AddObj(startBtnClone);
			GuideManager.instance.ClickObj();	
			break;
		case "改装":
			GuideManager.instance.SpwanMask(true);
			GuideManager.instance.AddObj(modifyBtn_clone);
			GuideManager.instance.ClickObj();	
			break;
		// Step text with no matching case does nothing.
		default:
			break;
		}
	}
}
