/*
 * Drives one row of the task window. Awake caches the labels, sprite, progress bar and three
 * buttons and hooks the go and claim buttons. InitItem then fills the row from a task config found
 * by type and id, and at most one button shows, chosen by status. Claiming adds the reward to
 * GameData, marks the task done locally, sends the claim message, saves progress, and refreshes
 * the task window and top bar when they are active.
 */
using UnityEngine;
namespace BriroFen
{
    public class UITaskItem : MonoBehaviour
    {

        private GameObject btnGo;
        private GameObject btnGet;
        private GameObject btnDone;
        private UILabel taskName;
        private UILabel taskDesc;
        private UILabel rewardCnt;
        private UISprite rewardIcon;
        private UIProgressBar taskPro;
        private UILabel taskProValue;
        private int _status;
        private int _taskID = 1;
        private int _type = 1;
        private int _taskValue = 1;
        /// <summary>
        /// The row's task is cached here so the button handlers know which task to act on; _action
        /// starts at 1, the same value as TaskDefine.ACTION_GOTO_RISK, and keeps its old value if
        /// InitItem finds no config.
        /// </summary>
        private int _action = 1;
        private void Awake()
        {
            this.btnGo = GameUtility.FindDeepChild(this.gameObject, "BtnGo").gameObject;
            this.btnGet = GameUtility.FindDeepChild(this.gameObject, "BtnGet").gameObject;
            this.btnDone = GameUtility.FindDeepChild(this.gameObject, "BtnDone").gameObject;
            this.taskName = GameUtility.FindDeepChild<UILabel>(this.gameObject, "name");
            this.taskDesc = GameUtility.FindDeepChild<UILabel>(this.gameObject, "desc");
            this.rewardCnt = GameUtility.FindDeepChild<UILabel>(this.gameObject, "Reward/Label");
            this.rewardIcon = GameUtility.FindDeepChild<UISprite>(this.gameObject, "Reward/Sprite");
            this.taskPro = GameUtility.FindDeepChild<UIProgressBar>(this.gameObject, "ProgressBar");
            this.taskProValue = GameUtility.FindDeepChild<UILabel>(this.gameObject, "ProgressBar/Label");
            UIEventListener.Get(this.btnGo).onClick = GoMethod;
            UIEventListener.Get(this.btnGet).onClick = GetMethod;
        }
        public void InitItem(int taskID, int type, int value, int status)
        {
            // All three buttons are hidden first; if no config is found, the row returns with no
            // button shown and its labels unchanged.
            NGUITools.SetActive(this.btnGo, false);
            NGUITools.SetActive(this.btnGet, false);
            NGUITools.SetActive(this.btnDone, false);

            _taskID = taskID;
            _type = type;
            _taskValue = value;
            _status = status;

            ConfigData.TaskStruct t = null;
            // Any type other than 1 or 2 leaves t null.
            if (type == 1)
                t = ConfigData.instance.GetDailyTask(taskID);
            else if (type == 2)
                t = ConfigData.instance.GetAchivTask(taskID);

            if (t == null)
                return;
            // Cached for GoMethod.
            _action = t.action;
            this.taskName.text = t.name;
            this.taskDesc.text = t.desc;
            // Only the first positive reward is shown, checked in the order GetMethod grants it:
            // coin, diamond, exp, honor, item. Example: a task with 50 coin and 10 diamond shows
            // only the coin.
            if (t.rewardCoin > 0)
            {
                this.rewardIcon.spriteName = "item_" + GameDefine.ItemIdCoin;
                this.rewardCnt.text = t.rewardCoin.ToString();
            }
            else if (t.rewardDiamond > 0)
            {
                this.rewardIcon.spriteName = "item_" + GameDefine.ItemIdDiamond;
                this.rewardCnt.text = t.rewardDiamond.ToString();
            }
            else if (t.rewardExp > 0)
            {
                this.rewardIcon.spriteName = "item_" + GameDefine.ItemIdExp;
                this.rewardCnt.text = t.rewardExp.ToString();
            }
            else if (t.rewardHonor > 0)
            {
                this.rewardIcon.spriteName = "item_" + GameDefine.ItemIdHonor;
                this.rewardCnt.text = t.rewardHonor.ToString();
            }
            else if (t.rewardItemID > 0)
            {
                // Item rewards use the item's own id for the sprite and rewardItemCnt for the
                // count; when no reward is positive, the icon and count keep their earlier
                // contents.
                this.rewardIcon.spriteName = "item_" + t.rewardItemID;
                this.rewardCnt.text = t.rewardItemCnt.ToString();
            }
            // The ratio uses the unclamped value, and the clamp below changes only the text: value
            // 12 with target 10 gives 1.2 and the text 10/10. A target of 0 gives infinity or NaN
            // from float division instead of throwing.
            this.taskPro.value = (float)value / (float)t.taskValue;
            if (value > t.taskValue)
            {
                value = t.taskValue;
            }
            this.taskProValue.text = value.ToString() + "/" + t.taskValue.ToString();
            //status
            if (status == TaskDefine.STATUS_UNDONE)
            {
                // Unfinished shows Go, claimable shows Get, done shows Done; any other status
                // shows no button.
                NGUITools.SetActive(this.btnGo, true);
            }
            else if (status == TaskDefine.STATUS_GETABLE)
            {
                NGUITools.SetActive(this.btnGet, true);
            }
            else if (status == TaskDefine.STATUS_DONE)
            {
                NGUITools.SetActive(this.btnDone, true);
            }
        }

        /// <summary>
        /// Only the go-to-risk action does anything; without a current car a message is shown
        /// instead of opening the risk window.
        /// </summary>
        private void GoMethod(GameObject o)
        {
            if (_action == TaskDefine.ACTION_GOTO_RISK)
            {
                if (GameData.myCar == null)
                {
                    UIManager.GetInstance().ShowMessageBox(OTManager.Get("unlock_current_car"), 2f);
                    return;
                }
                ShowWindowData data = new ShowWindowData();
                data.forceClearBackSeqData = true;
                UIManager.GetInstance().ShowWindow(WindowID.WindowID_Risk, data);
            }
        }

        /// <summary>
        /// The config is looked up again from the cached type and id, but here any type other than
        /// 1 reads the achievement config. Only the first positive reward is granted, in the same
        /// order InitItem shows it, and only coin and diamond are queued for the reward popup.
        /// </summary>
        private void GetMethod(GameObject o)
        {
            ConfigData.TaskStruct t;
            if (_type == 1)
                t = ConfigData.instance.GetDailyTask(_taskID);
            else
                t = ConfigData.instance.GetAchivTask(_taskID);
            if (t.rewardCoin > 0)
            {
                GameData.coin += t.rewardCoin;
                UIManager.GetInstance().AddShowRewardData(UIRewardData.RewardType.Coin, t.rewardCoin);
            }
            else if (t.rewardDiamond > 0)
            {
                GameData.diamond += t.rewardDiamond;
                UIManager.GetInstance().AddShowRewardData(UIRewardData.RewardType.Diamond, t.rewardDiamond);
            }
            else if (t.rewardExp > 0)
            {
                GameData.exp += t.rewardExp;
            }
            else if (t.rewardHonor > 0)
            {
                GameData.honor += t.rewardHonor;
            }
            else if (t.rewardItemID > 0)
            {
                GameData.AddBagItem(t.rewardItemID, t.rewardItemCnt);
            }
            // Order after granting: mark done, send the claim to the server, update the local list
            // (which refreshes the markers), then save progress.
            _status = TaskDefine.STATUS_DONE;
            Message.CG_GET_TASK_REWARD(_type, _taskID);
            TaskModuleData.UpdateTaskList(_type, _taskID, _status);
            ConfigData.instance.SaveTaskProcess();
            // UpdateTask rebuilds every row, so this row itself is destroyed and replaced.
            if (UIManager.GetInstance().GetGameWindow(WindowID.WindowID_Achievement) != null && UIManager.GetInstance().GetGameWindow(WindowID.WindowID_Achievement).isActiveAndEnabled)
            {
                UIManager.GetInstance().GetGameWindowScript<UIAchievement>(WindowID.WindowID_Achievement).UpdateTask();
            }
            // The top bar is refreshed so it shows the new totals.
            if (UIManager.GetInstance().GetGameWindow(WindowID.WindowID_TopBar) != null && UIManager.GetInstance().GetGameWindow(WindowID.WindowID_TopBar).isActiveAndEnabled)
            {
                UIManager.GetInstance().GetGameWindowScript<UITopBar>(WindowID.WindowID_TopBar).UpdateWindow();
            }
        }
    }
}
