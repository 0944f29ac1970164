/*
 * Base component for guide listeners: it subscribes CallBack to a UIModelEvent's callbackEvent
 * and, while TaskBool is set, raises that event with the shared Guide after setting its Agreement
 * to "Guide". Subclasses override CallBack to react.
 */
using BriroFen;
using UnityEngine;

public class GuideEvent : MonoBehaviour {
    public void AddListener(UIModelEvent uimodel) {
        uimodel.callbackEvent += new DelegateEvent.CallbackEvent(CallBack);
    }
    public void RemoveListener(UIModelEvent uimodel) {
        if (uimodel != null) {
            // A new delegate for the same method and target compares equal, so this removes the
            // earlier subscription.
            uimodel.callbackEvent -= new DelegateEvent.CallbackEvent(CallBack);
        }
    }
    public void SendGuideEvent(UIModelEvent uimodel) {
        if ((null != uimodel.callbackEvent)
            && (GameModel.getInstance().guide.TaskBool))
        {
            Guide guide = GameModel.getInstance().guide;
            guide.Agreement = "Guide";
            uimodel.callbackEvent(guide);
        } 
    }
    /// <summary>
    /// Private, so GuideManager's own TaskOrNext is a separate method; this version only clears
    /// TaskBool when a stage's last step is reached.
    /// </summary>
    private void TaskOrNext() {
        if (GameModel.getInstance().guide.Task != 0) {
            string[] TaskArray = GameModel.getInstance().guide.guideArray[GameModel.getInstance().guide.Task - 1] as string[];
            if (GameModel.getInstance().guide.NowTask == TaskArray.Length) {
                GameModel.getInstance().guide.TaskBool = false;
            }
        }
    }
    public virtual void CallBack(params object[] args) {
        
    }
}
