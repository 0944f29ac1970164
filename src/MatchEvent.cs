/*
 * A tutorial handler for the race controls. It clones the left, right and jump buttons for the
 * guide overlay, and listens for "Guide" messages while the normal matching window is active. For
 * each message it reads the step label at guideArray[Task-1][NowTask]. For a lane-change or jump
 * label it freezes time, shows a hint, a mask and a tip, and highlights the matching clone.
 * Pressing that clone restores time, clears the overlay and advances the guide; the lane clones
 * also forward the input to Controller.
 */
using UnityEngine;
using System.Collections;
using BriroFen;

public class MatchEvent : GuideEvent
{
	public UIModelEvent UIModel;
	
	public GameObject leftBtn;
	private GameObject leftBtn_clone;
	
	public GameObject rightBtn;
	private GameObject rightBtn_clone;
	
	public GameObject jumpBtn;
	private GameObject jumpBtn_clone;
	

	void Start()
	{
		
		leftBtn_clone = GuideManager.ObjClone(leftBtn);
		UIEventListener.Get(leftBtn_clone).onPress += OnLeftPress;

		rightBtn_clone = GuideManager.ObjClone(rightBtn);
		UIEventListener.Get(rightBtn_clone).onPress += OnRightPress;
		
		jumpBtn_clone = GuideManager.ObjClone(jumpBtn);
		// The original jump handler is copied first, so a click on the clone still performs the
		// real jump before OnJumpClick clears the guide.
		UIEventListener.Get(jumpBtn_clone).onClick = UIEventListener.Get(jumpBtn).onClick;
		UIEventListener.Get(jumpBtn_clone).onClick += OnJumpClick;
		
		
	}
	
	void OnEnable()
	{
		// The listener is fetched and added on every enable and removed on disable, so
		// registration follows the object's active state.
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
		//newbe
		GameModel.getInstance().guide.TaskBool = true;
		UIModel.callbackEvent(guide);
	}
	
	
	public void OnLeftPress(GameObject o, bool isPressed){
		if(isPressed){
			// This undoes the Time.timeScale of 0 that OnGuide set when it showed this step.
			Time.timeScale=1.0f;
			GameUtility.FindDeepChild(gameObject,"GuideLeft").gameObject.SetActive(false);			
			// Because the original button is not clicked, the clone forwards the lane change
			// itself: 1 for left here, 2 for right below.
			Controller.instace.UIBtnClick(1);
			GuideManager.instance.DespawnMask (true);
			GuideManager.instance.HideFinger();
			GuideManager.instance.DespawnTips();
			GuideManager.instance.CheckNextGuide();
			
			// The model listener is notified only after CheckNextGuide has moved the guide on.
			SendGuideEvent(UIModel);
			isPressed = false;
		}

	}
	
	public void OnRightPress(GameObject o, bool isPressed){
		if(isPressed){
			Time.timeScale=1.0f;
			GameUtility.FindDeepChild(gameObject,"GuideRight").gameObject.SetActive(false);			
			Controller.instace.UIBtnClick(2);
			GuideManager.instance.DespawnMask ( true );
			GuideManager.instance.HideFinger();
			GuideManager.instance.DespawnTips();
			GuideManager.instance.CheckNextGuide();
			
			SendGuideEvent(UIModel);
		}
	}
	
	
	public void OnJumpClick(GameObject o){
		Time.timeScale=1.0f;
		GameUtility.FindDeepChild(gameObject,"GuideJump").gameObject.SetActive(false);			
		GuideManager.instance.DespawnMask (true);
		// Both mask variants are removed for the jump step. Removing the listener afterwards stops
		// this object from reacting to further guide messages until it is enabled again.
		GuideManager.instance.DespawnMask (false);
		GuideManager.instance.HideFinger();
		GuideManager.instance.DespawnTips();
		GuideManager.instance.CheckNextGuide();
		RemoveListener(UIModel);
	}

	IEnumerator Pop_ConfirmWindow()
	{
		while(GameModel.getInstance().ui_model.ConfirmWindow){
			yield return new WaitForSeconds(0.1f);
		}
		SendGuideEvent(UIModel);
	}
	
	
	public override void CallBack ( params object[] args )
	{
		// args[0] must be a Protocol.GuideProtocal, since the cast result is read straight away.
		Protocol.GuideProtocal guide = args[0] as Protocol.GuideProtocal;
		if(guide.Agreement=="Guide")
		{
			//newbe
			Guide guideData = guide as Guide;
			OnGuide(guideData);
		}
	}

	void OnGuide (Guide args)
	{
		// Guide messages are ignored unless the normal matching window exists and is active.
		if(UIManager.GetInstance().GetGameWindow(WindowID.WindowID_Matching_Normal)==null || !UIManager.GetInstance().GetGameWindow(WindowID.WindowID_Matching_Normal).isActiveAndEnabled)
			return;
		
		// Task is 1-based and 0 means no step, so Task 2 reads guideArray[1].
		if(args.Task<1)
			return;
		string[] guide = args.guideArray[args.Task-1] as string[];
		if(guide[GameModel.getInstance().guide.NowTask]=="直行")
		{
			// The straight-ahead step only spawns the non-blocking mask and does not freeze time.
			GuideManager.instance.SpwanMask (false);
		}
		else if(guide[GameModel.getInstance().guide.NowTask]=="左变道")
		{
			GameUtility.FindDeepChild(gameObject,"GuideLeft").gameObject.SetActive(true);			
			// A timeScale of 0 freezes the race until the highlighted clone is pressed.
			Time.timeScale=0.0f;
			GuideManager.instance.SpwanMask (true);
			GuideManager.instance.AddObj ( leftBtn_clone );
			GuideManager.instance.ClickObj ();
			// The tip text comes from the OTManager key and is placed 220 units up.
			GuideManager.instance.SpwanTips ( OTManager.Get("guide_match_left"),new Vector3(0,220,0),false );

		}
		else if(guide[GameModel.getInstance().guide.NowTask]=="右变道")
		{
			GameUtility.FindDeepChild(gameObject,"GuideRight").gameObject.SetActive(true);
			Time.timeScale=0.0f;
			GuideManager.instance.SpwanMask (true);
			GuideManager.instance.AddObj ( rightBtn_clone );
			GuideManager.instance.ClickObj ();
			GuideManager.instance.SpwanTips ( OTManager.Get("guide_match_right"),new Vector3(0,220,0),false );

		}
		else if(guide[GameModel.getInstance().guide.NowTask]=="跳跃")
		{
			GameUtility.FindDeepChild(gameObject,"GuideJump").gameObject.SetActive(true);
			Time.timeScale=0.0f;
			GuideManager.instance.SpwanMask (true);
			GuideManager.instance.AddObj ( jumpBtn_clone );
			GuideManager.instance.ClickObj ();
			GuideManager.instance.SpwanTips ( OTManager.Get("guide_match_jump"),new Vector3(0,220,0),false );
		}

	}
	
	
}
