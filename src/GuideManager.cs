/*
 * Draws the guide overlay and is reached through the static instance set in Awake: masks, a finger
 * over a highlighted object, and tips with or without an OK button. Pressing OK hides the tip,
 * background mask and finger, advances the step with CheckNextGuide, then sends the guide event
 * through the UIModelEvent on the UI root so listeners show the next step. When the step reaches
 * its stage's length, the stage rises, the step returns to 0, and the new stage is stored in
 * GameData and sent to the server.
 */
using UnityEngine;
using BriroFen;

//接受UI事件

public class GuideManager : GuideEvent {
    public GameObject mask;
    public GameObject maskWithBg;
    public GameObject finger;
    public GameObject message;
    public GameObject tips;
    public GameObject tipsWithBtn;
    public GameObject buttonOK;

    public static GuideManager instance = null;
    void Awake() {
        // The last GuideManager to wake becomes the instance.
        instance = this;

        UIEventListener.Get(buttonOK).onClick = delegate(GameObject go) {
            //清空提示框
            tipsWithBtn.SetActive(false);
            // The default argument hides only the background mask.
            DespawnMask();
            HideFinger();
            CheckNextGuide();
            SendGuideEvent(UIManager.GetInstance().UIRoot.GetComponent<UIModelEvent>());
        };
    }
    public static bool hasName = false;
    //克隆物体
    public static GameObject ObjClone(GameObject obj) {
        // The copy gets the original's parent, then its local position, rotation and scale,
        // because assigning transform.parent keeps the world transform; it starts inactive.
        GameObject go = (GameObject)Instantiate(obj);
        go.transform.parent = obj.transform.parent;
        go.transform.parent = obj.transform.parent;
        go.transform.localPosition = obj.transform.localPosition;
        go.transform.localRotation = obj.transform.localRotation;
        go.transform.localScale = obj.transform.localScale;
        go.SetActive(false);
        return go;
    }
    //显示提示框
    public void SpwanTips(string txt, Vector3 pos, bool withBtn = false) {
        // After this call only one tip box is visible, placed at pos in its parent's local space.
        UILabel lab = GameUtility.FindDeepChild<UILabel>(tips, "Label");
        //判断是否显示带按钮的提示框
        if (withBtn) {
            tipsWithBtn.SetActive(true);
            tips.SetActive(false);
            tipsWithBtn.transform.localPosition = pos;
            lab = GameUtility.FindDeepChild<UILabel>(tipsWithBtn, "Label");
        }
        else {
            tipsWithBtn.SetActive(false);
            tips.SetActive(true);
            tips.transform.localPosition = pos;
            lab = GameUtility.FindDeepChild<UILabel>(tips, "Label");
        }
        //显示内容
        lab.text = txt;
    }
    //隐藏提示框
    public void DespawnTips() {
        tips.SetActive(false);
        tipsWithBtn.SetActive(false);
    }
    //显示遮罩
    public void SpwanMask(bool withBg = true) {
        // DespawnMask must get the same flag to hide the same mask.
        if (withBg) {
            maskWithBg.SetActive(true);
        }
        else {
            mask.SetActive(true);
        }
    }
    //隐藏遮罩
    public void DespawnMask(bool withBg = true) {
        if (withBg) {
            maskWithBg.SetActive(false);
        }
        else {
            mask.SetActive(false);
        }
    }
    //显示手指
    GameObject highlightObj;
    public void ClickObj() {
        if (null != highlightObj) {
            // Copies a local position, so the finger lines up only when it shares parent space
            // with the highlight, which AddObj puts under this object.
            finger.transform.localPosition = highlightObj.transform.localPosition;
            finger.SetActive(true);
        }
    }
    //隐藏手指
    public void EndClick() {
        finger.SetActive(false);
    }
    //增加高亮按钮
    public void AddObj(GameObject obj) {
        // Turning the object off and on after the move runs its OnDisable and OnEnable again.
        obj.transform.parent = transform;
        obj.SetActive(false);
        obj.SetActive(true);
        highlightObj = obj;
    }
    //隐藏高亮按钮及手指
    public void HideFinger() {
        if (highlightObj) {
            // Destroys the highlighted object itself, so an original passed to AddObj leaves the
            // UI; ObjClone makes copies for this.
            Destroy(highlightObj);
        }
        highlightObj = null;
        finger.SetActive(false);
    }

    public void CheckNextGuide() {
        // Needs Task of at least 1, since it indexes Task - 1, and NowTask never passes the
        // sequence length. Example: stage 1 has 2 steps, so from NowTask 1 one press gives 2, and
        // TaskOrNext moves to stage 2, step 0.
        string[] TaskArray = GameModel.getInstance().guide.guideArray[GameModel.getInstance().guide.Task - 1] as string[];
        if (GameModel.getInstance().guide.NowTask != TaskArray.Length) {
            GameModel.getInstance().guide.NowTask ++;
        }
        TaskOrNext();
    }
    private void TaskOrNext() {
        if (GameModel.getInstance().guide.Task != 0) {
            string[] TaskArray = GameModel.getInstance().guide.guideArray[GameModel.getInstance().guide.Task - 1] as string[];
            if (GameModel.getInstance().guide.NowTask == TaskArray.Length) {
                GameModel.getInstance().guide.TaskBool = false;
                GameModel.getInstance().guide.Task++;
                GameModel.getInstance().guide.NowTask = 0;
                GameData.guideStep = GameModel.getInstance().guide.Task;
                // The new stage goes to the server as a CG_SET_GUIDSTEP message.
                Message.CG_SET_GUIDSTEP(GameData.guideStep);
            }
        }
    }

}
