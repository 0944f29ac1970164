/*
 * Drives tutorial steps on the risk window. Start clones the mission and back buttons and sends a
 * guide event. CallBack then receives guide data, and OnGuide picks the current step to highlight
 * one clone. Clicking that clone clears the mask and finger and advances the guide.
 */
using UnityEngine;
using System.Collections.Generic;
using static GameData;
using BriroFen;
public class RiskEvent : GuideEvent
{
    public UIModelEvent UIModel;//客户端抛出引导事件
    public GameObject mission_1;
    private GameObject mission_1_clone;
    public GameObject back;
    private GameObject back_clone;
    private static Dictionary<string, int> vt;
    void Start()
    {
        mission_1_clone = GuideManager.ObjClone(mission_1);
        // The clone first takes the original button's click handler, so it still does the
        // original's job, and then gets the guide handler appended after it.
        UIEventListener.Get(mission_1_clone).onClick = UIEventListener.Get(mission_1).onClick;
        UIEventListener.Get(mission_1_clone).onClick += OnMissionClick;
        back_clone = GuideManager.ObjClone(back);
        UIEventListener.Get(back_clone).onClick = UIEventListener.Get(back).onClick;
        UIEventListener.Get(back_clone).onClick += OnBackClick;
        GuideOrNot();
    }
    void OnEnable()
    {
        // Unity runs OnEnable before Start, so UIModel is already set when GuideOrNot sends
        // through it.
        UIModel = UIManager.GetInstance().UIRoot.GetComponent<UIModelEvent>();
        AddListener(UIModel);
    }
    void OnDisable()
    {
        RemoveListener(UIModel);
    }
    void GuideOrNot()
    {//是否是新手引导
        SendGuideEvent(UIModel);
    }
    public void OnMissionClick(GameObject o)
    {
        GuideManager.instance.DespawnMask(true);
        GuideManager.instance.HideFinger();
        GuideManager.instance.CheckNextGuide();
    }
    public void OnBackClick(GameObject o)
    {
        GuideManager.instance.DespawnMask(true);
        GuideManager.instance.HideFinger();
        GuideManager.instance.CheckNextGuide();
    }
    public override void CallBack(params object[] args)
    {
        Protocol.GuideProtocal guide = args[0] as Protocol.GuideProtocal;
        if (guide.Agreement == "Guide")
        {
            Guide guideData = guide as Guide;
            OnGuide(guideData);
        }
    }
    void OnGuide(Guide args)
    {

        // Steps are ignored unless the risk window exists and is active and enabled.
        if (!UIManager.GetInstance().GetGameWindow(WindowID.WindowID_Risk)||!UIManager.GetInstance().GetGameWindow(WindowID.WindowID_Risk).isActiveAndEnabled)return;
        if (args.Task < 1)
        {
            return;
        }
        // Task is 1-based, so Task 1 reads guideArray[0]. NowTask then picks the step string
        // within that task.
        string[] tasks = args.guideArray[args.Task - 1] as string[];
        string s = tasks[GameModel.getInstance().guide.NowTask];
        switch (s)
        {
            case "第一关":
                // Both steps follow the same order: spawn the mask, register the clone, then point
                // at it.
                GuideManager.instance.SpwanMask(true);
                GuideManager.instance.AddObj(mission_1_clone);
                GuideManager.instance.ClickObj();
                break;
            case "关卡返回":

                GuideManager.instance.SpwanMask(true);
                GuideManager.instance.AddObj(back_clone);
                GuideManager.instance.ClickObj();
                break;
            default:
                break;
        }
    }
}
