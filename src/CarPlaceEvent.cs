/*
 * Guides the player through the car place window. Start clones the start button, copies the
 * original click handler onto the clone, adds OnStartClick, and sends a guide event through
 * UIModel. CallBack reacts to "Guide" messages by showing a tip and mask, or by highlighting the
 * start clone, for the current stage.
 */
using Protocol;
using UnityEngine;
using BriroFen;

public class CarPlaceEvent : GuideEvent
{
    public UIModelEvent UIModel;
    public GameObject start;
    // -----------
    private GameObject start_clone;

    void Start()
    {
        start_clone = GuideManager.ObjClone(start);

        GameModel.getInstance().ui_model.RiskWindow = true;

        // Assigning the handler before += makes the clone run the original action first and then
        // advance the guide.
        UIEventListener.Get(start_clone).onClick = UIEventListener.Get(start).onClick;
        UIEventListener.Get(start_clone).onClick += OnStartClick;

        GuideOrNot();
    }

    void OnEnable()
    {
        // UI在EnterScene之后初始化
        if (UIManager.GetInstance().UIRoot != null)
        {
            UIModel = UIManager.GetInstance().UIRoot.GetComponent<UIModelEvent>();
            AddListener(UIModel);
        }
    }

    void OnDisable()
    {
        RemoveListener(UIModel);
    }

    void GuideOrNot()
    {
        SendGuideEvent(UIModel);
    }


    public void OnStartClick(GameObject o)
    {
        GuideManager.instance.DespawnMask(true);
        GuideManager.instance.HideFinger();
        GuideManager.instance.CheckNextGuide();
    }

    /// <summary>
    /// 指引系统引导点击事件后的回调
    /// </summary>
    /// <param name="args"></param>
    public override void CallBack(params object[] args)
    {
        Protocol.GuideProtocal data = args[0] as Protocol.GuideProtocal;
        // 根据事件内容判断分支情况
        if (data.Agreement == "Guide")
        {
            Guide m_data = data as Guide;
            OnGuide(m_data);
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// 由于消息队列需要调用此方法 所以当该时间被触发时，通知系统检查当前任务是否需要执行指引
    /// </summary>
    /// <param name="args"></param>
    private void OnGuide(Guide args)
    {
        //当界面未显示的时候，直接返回，不进行指引
        if (UIManager.GetInstance().GetGameWindow(WindowID.WindowID_CarPlace) == null || !UIManager.GetInstance().GetGameWindow(WindowID.WindowID_CarPlace).isActiveAndEnabled)
        {
            return;
        }
        //若当前步奏为0 则说明任务结束
        if (args.Task < 1)
        {
            return;
        }
        //获得当前步骤
        string[] current_step = args.guideArray[args.Task - 1] as string[];
        //获得当前阶段
        string current_process = current_step[GameModel.getInstance().guide.NowTask];
        switch (current_process)
        {
            // Stage names are matched exactly; any other stage does nothing.
            case "确认赛车":
                GuideManager.instance.SpwanTips(OTManager.Get("guide_car_place"), new Vector3(0, 284, 0), true);    // "点击您的赛车"
                GuideManager.instance.SpwanMask(true);
                break;
            case "启动":
                GuideManager.instance.SpwanMask(true);
                GuideManager.instance.AddObj(start_clone);
                GuideManager.instance.ClickObj();
                break;
            default:
                break;
        }
    }
}
