/*
 * Drives the tutorial steps of the car modify screen. On Start it clones the car base and the two
 * upgrade buttons through GuideManager, copies each original's onClick to its clone, adds the
 * guide handlers, and then sends a guide event. Guide data arrives through CallBack. OnGuide then
 * picks the current task string, shows the mask and makes the matching clone the click target. The
 * listener on the UI root's UIModelEvent is added in OnEnable and removed in OnDisable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BriroFen;
using UnityEngine;

public class ModifyEvent : GuideEvent {

    public UIModelEvent UIModel;

    public GameObject dizuo;
    GameObject dizuo_clone;

    public GameObject up_1;
    GameObject up_1_clone;

    public GameObject up_2;
    GameObject up_2_clone;
    UILabel lblUpgradeCountdown;

    void Start()
    {
        dizuo_clone = GuideManager.ObjClone(dizuo);

        up_1_clone = GuideManager.ObjClone(up_1);
        // Assigning the original's delegate first and then adding OnUP_1Click means a click on the
        // clone runs the original click action and then advances the guide.
        UIEventListener.Get(up_1_clone).onClick = UIEventListener.Get(up_1).onClick;
        UIEventListener.Get(up_1_clone).onClick += OnUP_1Click;

        up_2_clone = GuideManager.ObjClone(up_2);
        lblUpgradeCountdown = BriroFen.GameUtility.FindDeepChild<UILabel>(up_2_clone.gameObject, "lbltime");
        UIEventListener.Get(up_2_clone).onClick = UIEventListener.Get(up_2).onClick;
        UIEventListener.Get(up_2_clone).onClick += OnUP_2Click;

        GuideOrNot();
    }

    void OnEnable()
    {
        // UIModel is set here before Start uses it in GuideOrNot, because Unity calls OnEnable
        // before Start.
        UIModel = UIManager.GetInstance().UIRoot.GetComponent<UIModelEvent>();
        AddListener(UIModel);
    }
    void OnDisable()
    {
        RemoveListener(UIModel);
    }   
    
    void GuideOrNot()
    {
        SendGuideEvent(UIModel);
    }

    //第一项的升级按钮
    public void OnUP_1Click(GameObject o)
    {
        GuideManager.instance.DespawnMask(true);
        GuideManager.instance.HideFinger();
        GuideManager.instance.CheckNextGuide();

        // Unlike the second button, the first upgrade also sends a new guide event, so the next
        // step is requested right away.
        SendGuideEvent(UIModel);
    }

    //第二项的升级按钮点击时
    public void OnUP_2Click(GameObject o)
    {
        GuideManager.instance.DespawnMask(true);
        GuideManager.instance.HideFinger();
        GuideManager.instance.CheckNextGuide();
    }

    //协议数据在这里呢
    public override void CallBack(params System.Object[] args)
    {
        // args[0] must be a GuideProtocal. Only one whose Agreement is Guide is cast to Guide and
        // handled.
        Protocol.GuideProtocal guide = args[0] as Protocol.GuideProtocal;

        if (guide.Agreement == "Guide")
        {
            Guide guideData = guide as Guide;
            OnGuide(guideData);
        }
    }

    //引导事件
    void OnGuide(Guide args)
    {
        // Guide steps are ignored unless the car modify window exists and is active.
        if (UIManager.GetInstance().GetGameWindow(WindowID.WindowID_CarModify) == null || 
            !UIManager.GetInstance().GetGameWindow(WindowID.WindowID_CarModify).isActiveAndEnabled)
            return;

        if (args.Task < 1)
            return;
        // Task is a 1-based index into guideArray, and NowTask indexes the step within that task.
        // Step names not listed below do nothing.
        var task = args.guideArray[args.Task - 1] as string[];
        string taskStr = task[GameModel.getInstance().guide.NowTask];
        switch (taskStr)
        {
            case "确认赛车":
                GuideManager.instance.SpwanTips(OTManager.Get("guide_car_place"), new Vector3(0, -10, 0), true);
                GuideManager.instance.SpwanMask(true);
                GuideManager.instance.AddObj(dizuo_clone);
                GuideManager.instance.ClickObj();
                break;
            case "第一个升级":
                GuideManager.instance.SpwanMask(true);
                GuideManager.instance.AddObj(up_1_clone);
                GuideManager.instance.ClickObj();
                break;
            case "第二个升级":
                GuideManager.instance.SpwanMask(true);
                GuideManager.instance.AddObj(up_2_clone);
                GuideManager.instance.ClickObj();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Shows a 3, 2, 1 countdown on the second button clone, one second per number, with the button
    /// disabled. It then re-enables the button and makes it the click target.
    /// </summary>
    IEnumerator CountDown()
    {
        lblUpgradeCountdown.gameObject.SetActive(true);
        GuideManager.instance.AddObj(up_2_clone);
        up_2_clone.GetComponent<UIButton>().isEnabled = false;
        int countdown = 3;
        while(countdown > 0)
        {
            lblUpgradeCountdown.text = countdown.ToString();
            countdown--;

            yield return new WaitForSeconds(1.0f);
        }

        lblUpgradeCountdown.gameObject.SetActive(false);
        up_2_clone.GetComponent<UIButton>().isEnabled = true;
        GuideManager.instance.ClickObj();
    }
}
