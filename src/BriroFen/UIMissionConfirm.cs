/*
 * Shows a confirm window for one level of a map and starts the gameplay scene for the chosen task.
 * SetMissionInf stores the map and level, and ShowMissionData picks a view. Levels below 10 use
 * the normal view: SetTabInf works out lock and clear states for three star tabs, selects a tab
 * and derives a 0-based taskID. Levels from 10 up use the special view with a single taskID. After
 * taskID is set, the task targets, remaining play count and rewards are filled from it. Reward
 * slots are filled by coroutines that clear earlier item instances, wait one frame, then add new
 * ones. OnSelectStar repeats the normal path when the player switches tabs. InitWindowOnAwake must
 * run first, because every method relies on the child references it caches.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

namespace BriroFen
{
    public class UIMissionConfirm : UIBaseWindow
    {

        /// <summary>
        /// Selected star tab, from 1 to 3. Setting it also restyles the tabs: the tab at list
        /// position value - 1 gets the highlighted sprite and all others get the normal one. For
        /// example, setting 2 highlights tabList[1], which is StarTab2. A value outside 1 to 3
        /// leaves no tab highlighted.
        /// </summary>
        public int starSelectIndex
        {
            get
            {
                return _starSelectIndex;
            }
            set
            {
                _starSelectIndex = value;
                for (int i = 0; i < tabList.Count; i++)
                {
                    // This works because tabList is filled in StarTab1, StarTab2, StarTab3 order
                    // in InitWindowOnAwake, so list position i matches star value i + 1.
                    if (i == _starSelectIndex - 1)
                        tabList[i].GetComponent<UISprite>().spriteName = "common_tab_h";
                    else
                        tabList[i].GetComponent<UISprite>().spriteName = "common_tab_n";
                }
            }
        }
        #region 控件部分
        //关闭按钮
        GameObject normalBtnClose;
        //开始按钮
        GameObject normalBtnStart;
        //关闭按钮
        GameObject specialBtnClose;
        //开始按钮
        GameObject specialBtnStart;
        //普通关卡界面
        GameObject normalContent;
        //特殊关卡界面
        GameObject specialContent;
        //关卡页签-普通关卡难度模块
        GameObject emptyStar_1;
        /// <summary>
        /// Each star tab has three mutually exclusive markers: empty star, full star and lock.
        /// ShowTabInf switches them, and OnSelectStar reads the lock's activeSelf to decide whether
        /// a click is refused.
        /// </summary>
        GameObject fullStar_1;
        GameObject lock_1;
        GameObject emptyStar_2;
        GameObject fullStar_2;
        GameObject lock_2;
        GameObject emptyStar_3;
        GameObject fullStar_3;
        GameObject lock_3;
        /// <summary>
        /// Tab roots double as click targets. OnSelectStar tells them apart only by their
        /// GameObject names "StarTab1" to "StarTab3", so renaming them in the hierarchy stops tab
        /// switching.
        /// </summary>
        GameObject btnStar_1;
        GameObject btnStar_2;
        GameObject btnStar_3;
        //普通关卡页签合集
        List<GameObject> tabList = new List<GameObject>();

        //普通关卡任务条件
        List<GameObject> taskTargetList = new List<GameObject>();
        /// <summary>
        /// Kept parallel to taskTargetList: entry i is the Label child of row i. SetTargetInf
        /// writes and hides both lists with the same index.
        /// </summary>
        List<UILabel> targetLabelList = new List<UILabel>();

        //普通关卡奖励模块
        GameObject reward_coin;
        GameObject reward_exp;
        GameObject reward_honor;
        /// <summary>
        /// Prefab cloned for each drop item in both reward tables. It is not assigned anywhere in
        /// this class, so it must be set before a reward fill runs.
        /// </summary>
        public GameObject rewardTemplate;
        //特殊关卡奖励模块
        GameObject sp_reward_coin;
        GameObject sp_reward_exp;
        GameObject sp_reward_honor;
        /// <summary>
        /// Shows the stored record for the current special task, as returned by
        /// GameData.GetMapLevelRecord.
        /// </summary>
        UILabel specialRecord;
        //普通关卡奖励栏大
        List<GameObject> rewardList = new List<GameObject>();
        //特殊关卡奖励栏大
        List<GameObject> specialRewardList = new List<GameObject>();
        /// <summary>
        /// Each table keeps three fixed children (coin, exp, honor) at child positions 0 to 2. Drop
        /// item clones are appended after them and removed on the next fill.
        /// </summary>
        UITable normalRewardTable;
        UITable specialRewardTable;
        //剩余次数
        UILabel leftCanPlayTime;
        #endregion

        #region 数据部分
        /// <summary>
        /// 0-based index into ConfigData.instance.taskConfigs and into the GameData record and
        /// play-count lookups. It is recomputed on every show and on every tab switch.
        /// </summary>
        int _taskID;
        //大关卡ID
        int _mapID;
        //小关卡ID
        int _levelID;
        //1~3,用于记录当前选中的页签
        int _starSelectIndex = 1;
        //记录是否是首次通关
        bool isFirstTimePlay;
        #endregion
        /// <summary>
        /// Caches every child reference by hierarchy path and wires all button handlers. The window
        /// ID and window data are set before the base initialisation runs. The path strings must
        /// match the prefab exactly, because each lookup dereferences the result without a check.
        /// </summary>
        public override void InitWindowOnAwake()
        {
            windowID = WindowID.WindowID_Mission_Confirm;
            InitWindowData();
            base.InitWindowOnAwake();
            normalContent = GameUtility.FindDeepChild(gameObject, "Content").gameObject;
            specialContent = GameUtility.FindDeepChild(gameObject, "SpecialContent").gameObject;
            normalBtnClose = GameUtility.FindDeepChild(gameObject, "Content/btnClose").gameObject;
            normalBtnStart = GameUtility.FindDeepChild(gameObject, "Content/btnStart").gameObject;
            specialBtnClose = GameUtility.FindDeepChild(gameObject, "SpecialContent/btnClose").gameObject;
            specialBtnStart = GameUtility.FindDeepChild(gameObject, "SpecialContent/btnStart").gameObject;

            emptyStar_1 = GameUtility.FindDeepChild(gameObject, "Content/Tab/StarTab1/emptyStar").gameObject;
            fullStar_1 = GameUtility.FindDeepChild(gameObject, "Content/Tab/StarTab1/fullStar").gameObject;
            lock_1 = GameUtility.FindDeepChild(gameObject, "Content/Tab/StarTab1/lock").gameObject;

            emptyStar_2 = GameUtility.FindDeepChild(gameObject, "Content/Tab/StarTab2/emptyStar").gameObject;
            fullStar_2 = GameUtility.FindDeepChild(gameObject, "Content/Tab/StarTab2/fullStar").gameObject;
            lock_2 = GameUtility.FindDeepChild(gameObject, "Content/Tab/StarTab2/lock").gameObject;

            emptyStar_3 = GameUtility.FindDeepChild(gameObject, "Content/Tab/StarTab3/emptyStar").gameObject;
            fullStar_3 = GameUtility.FindDeepChild(gameObject, "Content/Tab/StarTab3/fullStar").gameObject;
            lock_3 = GameUtility.FindDeepChild(gameObject, "Content/Tab/StarTab3/lock").gameObject;

            btnStar_1 = GameUtility.FindDeepChild(gameObject, "Content/Tab/StarTab1").gameObject;
            tabList.Add(btnStar_1);
            btnStar_2 = GameUtility.FindDeepChild(gameObject, "Content/Tab/StarTab2").gameObject;
            tabList.Add(btnStar_2);
            btnStar_3 = GameUtility.FindDeepChild(gameObject, "Content/Tab/StarTab3").gameObject;
            tabList.Add(btnStar_3);

            taskTargetList.Add(GameUtility.FindDeepChild(gameObject, "Content/MissionTask/taskTarget_1").gameObject);
            taskTargetList.Add(GameUtility.FindDeepChild(gameObject, "Content/MissionTask/taskTarget_2").gameObject);
            taskTargetList.Add(GameUtility.FindDeepChild(gameObject, "Content/MissionTask/taskTarget_3").gameObject);

            targetLabelList.Add(GameUtility.FindDeepChild(gameObject, "Content/MissionTask/taskTarget_1/Label").gameObject.GetComponent<UILabel>());
            targetLabelList.Add(GameUtility.FindDeepChild(gameObject, "Content/MissionTask/taskTarget_2/Label").gameObject.GetComponent<UILabel>());
            targetLabelList.Add(GameUtility.FindDeepChild(gameObject, "Content/MissionTask/taskTarget_3/Label").gameObject.GetComponent<UILabel>());

            reward_coin = GameUtility.FindDeepChild(gameObject, "Content/RewardBg/RewardKuang/Table/reward_1").gameObject;
            reward_exp = GameUtility.FindDeepChild(gameObject, "Content/RewardBg/RewardKuang/Table/reward_2").gameObject;
            reward_honor = GameUtility.FindDeepChild(gameObject, "Content/RewardBg/RewardKuang/Table/reward_3").gameObject;
            sp_reward_coin = GameUtility.FindDeepChild(gameObject, "SpecialContent/RewardBg/RewardKuang/Table/reward_1").gameObject;
            sp_reward_exp = GameUtility.FindDeepChild(gameObject, "SpecialContent/RewardBg/RewardKuang/Table/reward_2").gameObject;
            sp_reward_honor = GameUtility.FindDeepChild(gameObject, "SpecialContent/RewardBg/RewardKuang/Table/reward_3").gameObject;

            normalRewardTable = GameUtility.FindDeepChild(gameObject, "Content/RewardBg/RewardKuang/Table").gameObject.GetComponent<UITable>();
            specialRewardTable = GameUtility.FindDeepChild(gameObject, "SpecialContent/RewardBg/RewardKuang/Table").gameObject.GetComponent<UITable>();

            leftCanPlayTime = GameUtility.FindDeepChild(gameObject, "Content/TiliBg/LeftCnt").gameObject.GetComponent<UILabel>();

            specialRecord = GameUtility.FindDeepChild(gameObject, "SpecialContent/Record/number").GetComponent<UILabel>();
            // All three tabs share one handler, which resolves the clicked tab from the sender's
            // name.
            UIEventListener.Get(btnStar_1).onClick = OnSelectStar;
            UIEventListener.Get(btnStar_2).onClick = OnSelectStar;
            UIEventListener.Get(btnStar_3).onClick = OnSelectStar;
            UIEventListener.Get(normalBtnClose).onClick = delegate (GameObject o)
            {
                UIManager.GetInstance().ReturnWindow();
            };
            UIEventListener.Get(specialBtnClose).onClick = delegate (GameObject o)
             {
                 UIManager.GetInstance().ReturnWindow();
             };
            // The normal start gate has two checks. The task must be playable, and
            // GetLevelCanPlayCnt must report at least one play left. Only then is
            // GameData.GameTaskId set for the gameplay scene, the scene loaded and this window
            // hidden. Each refusal shows a one-message box whose two buttons both just close it.
            UIEventListener.Get(normalBtnStart).onClick = delegate (GameObject o)
            {
                if (GameData.CanPlayThisLevel(taskID))
                {
                    if (GameData.GetLevelCanPlayCnt(taskID) > 0)
                    {

                        GameData.GameTaskId = taskID;
                        Debug.Log("taskID:" + GameData.GameTaskId);
                        GameMonoHelper.GetInstance().LoadGameScene(GameDefine.SceneNameGamePlay);
                        HideWindow();
                    }
                    else
                    {
                        UIManager.GetInstance().ShowMessageBox(OTManager.Get("time_not_enough"), string.Empty, delegate (GameObject obj) { UIManager.GetInstance().CloseMessageBox(); }, string.Empty, delegate (GameObject ojb) { UIManager.GetInstance().CloseMessageBox(); }, new Vector3(0, 0, 0), 0, NGUIText.Alignment.Center);
                    }
                }
                else
                {
                    UIManager.GetInstance().ShowMessageBox(OTManager.Get("complete_front_mission"), string.Empty, delegate (GameObject obj) { UIManager.GetInstance().CloseMessageBox(); }, string.Empty, delegate (GameObject ojb) { UIManager.GetInstance().CloseMessageBox(); }, new Vector3(0, 0, 0), 0, NGUIText.Alignment.Center);
                }
            };

            // The special start gate checks only CanPlayThisLevel. There is no remaining-count
            // check here, and the refusal uses the "level_not_enough" text instead of
            // "complete_front_mission".
            UIEventListener.Get(specialBtnStart).onClick = delegate (GameObject o)
            {
                if (GameData.CanPlayThisLevel(taskID))
                {
                    GameData.GameTaskId = taskID;
                    Debug.Log("taskID:" + GameData.GameTaskId);
                    GameMonoHelper.GetInstance().LoadGameScene(GameDefine.SceneNameGamePlay);
                    HideWindow();
                }
                else
                {
                    UIManager.GetInstance().ShowMessageBox(OTManager.Get("level_not_enough"), string.Empty, delegate (GameObject obj) { UIManager.GetInstance().CloseMessageBox(); }, string.Empty, delegate (GameObject ojb) { UIManager.GetInstance().CloseMessageBox(); }, new Vector3(0, 0, 0), 0, NGUIText.Alignment.Center);
                }
            };
        }

        //切换页签
        private void OnSelectStar(GameObject o)
        {
            // A locked tab only shows the message, and starSelectIndex keeps its previous value.
            // The recomputation below still runs in that case, so the current task is simply
            // refreshed.
            if (o.name.Equals("StarTab1"))
            {
                if (lock_1.activeSelf)
                {
                    UIManager.GetInstance().ShowMessageBox(OTManager.Get("complete_front_mission"), string.Empty, delegate (GameObject obj)
                    {
                        UIManager.GetInstance().CloseMessageBox();
                    }, string.Empty, delegate (GameObject ojb)
                    {
                        UIManager.GetInstance().CloseMessageBox();
                    }, new Vector3(0, 0, 0), 0, NGUIText.Alignment.Center);
                }
                else
                {
                    starSelectIndex = 1;
                }
            }

            else if (o.name.Equals("StarTab2"))
            {
                if (lock_2.activeSelf)
                {
                    UIManager.GetInstance().ShowMessageBox(OTManager.Get("complete_front_mission"), string.Empty, delegate (GameObject obj)
                    {
                        UIManager.GetInstance().CloseMessageBox();
                    }, string.Empty, delegate (GameObject ojb)
                    {
                        UIManager.GetInstance().CloseMessageBox();
                    }, new Vector3(0, 0, 0), 0, NGUIText.Alignment.Center);
                }
                else
                {
                    starSelectIndex = 2;
                }
            }

            else if (o.name.Equals("StarTab3"))
            {
                if (lock_3.activeSelf)
                {
                    UIManager.GetInstance().ShowMessageBox(OTManager.Get("complete_front_mission"), string.Empty, delegate (GameObject obj)
                    {
                        UIManager.GetInstance().CloseMessageBox();
                    }, string.Empty, delegate (GameObject ojb)
                    {
                        UIManager.GetInstance().CloseMessageBox();
                    }, new Vector3(0, 0, 0), 0, NGUIText.Alignment.Center);
                }
                else
                {
                    starSelectIndex = 3;
                }
            }

            //根据星级切换任务
            taskID = 27 * (mapID - 1) + 3 * (levelID - 1) + starSelectIndex - 1;
            // The index computed just above is 0-based, with 27 tasks per map and 3 per level. For
            // mapID 2, levelID 4 and tab 3 it is 27 + 9 + 3 - 1 = 38. The task system is started
            // before SetTargetInf, which lists GameData.taskDatas.
            GameData.StartTaskSystem(taskID);
            SetTargetInf();
            SetPhyInf();
            SetRewardInf();
        }

        //设置任务内容
        private void SetTargetInf() {
            // The label that receives the task description depends on the view. Normal levels use
            // the description under LabelBg. Special levels use the first target label of the
            // special view, so the description fills that row.
            UILabel descLabel;
            // The same 10 threshold as ShowMissionData keeps the label choice consistent with the
            // view that is currently active.
            if (levelID < 10)
            {
                descLabel = GameUtility.FindDeepChild(gameObject, "Content/LabelBg/Label").gameObject.GetComponent<UILabel>();
                int i = 0;
                // One row is shown per entry in GameData.taskDatas, with text built from the
                // entry's type and needed value. The loop variable carries on into the next loop,
                // which hides the remaining rows. For example, two targets show rows 1 and 2 and
                // hide row 3. Only three rows exist, so the entry count sets how many rows are
                // shown.
                for (; i < GameData.taskDatas.Count; i++) {
                    NGUITools.SetActive(taskTargetList[i], true);
                    targetLabelList[i].text = ConfigData.GetTaskInf(GameData.taskDatas[i].taskType, GameData.taskDatas[i].taskNeedValue);
                }
                for (; i < 3; i++) {
                    NGUITools.SetActive(taskTargetList[i], false);
                }
            }
            else
                descLabel= GameUtility.FindDeepChild(gameObject, "SpecialContent/MissionTask/taskTarget_1/Label").gameObject.GetComponent<UILabel>();
           
            // This read runs in both branches, so taskID must already be set for the current view
            // before the call.
            descLabel.text = ConfigData.instance.taskConfigs[taskID].desc;
        }

        /// <summary>
        /// Plain accessor. The code assigns it from ShowMissionData, OnSelectStar and the end of
        /// SetTabInf, and the start buttons read it.
        /// </summary>
        public int taskID
        {
            get
            {
                return _taskID;
            }
            set
            {
                _taskID = value;
            }
        }

        public int mapID
        {
            get
            {
                return _mapID;
            }
            set
            {
                _mapID = value;

            }
        }

        public int levelID
        {
            get
            {
                return _levelID;
            }
            set
            {
                _levelID = value;
            }
        }

        /// <summary>
        /// Entry point for opening a level. Both IDs must be stored before ShowMissionData, because
        /// the view choice and every taskID formula read them.
        /// </summary>
        public void SetMissionInf(int mapID, int levelID)
        {
            this.mapID = mapID;
            this.levelID = levelID;
            ShowMissionData();
        }


        /// <summary>
        /// Shows how many plays are left for the current taskID, so it must be called after taskID
        /// is assigned.
        /// </summary>
        public void SetPhyInf()
        {
            leftCanPlayTime.text = GameData.GetLevelCanPlayCnt(taskID).ToString();

        }

        private void ShowMissionData()
        {
            // A levelID of 10 or more selects the special view. Its task index comes after the 72
            // normal task slots (when mapID is 1, with 27 per map), plus 3 per map. For example,
            // mapID 2 and levelID 10 give 72 + 9 + 3 = 84. This path has no tabs, and it calls no
            // SetPhyInf and no StartTaskSystem.
            if (levelID >= 10)
            {
                //是特殊关卡
                NGUITools.SetActive(specialContent, true);
                NGUITools.SetActive(normalContent, false);
                taskID = 72 + (levelID - 1) + (mapID - 1) * 3;
                // The day-change check runs before the targets and rewards are filled for the
                // special task.
                GameData.CheckDayChange();
                SetTargetInf();
                SetRewardInf();
            }
            else
            {
                NGUITools.SetActive(specialContent, false);
                NGUITools.SetActive(normalContent, true);
                SetTabInf();
            }

        }


        private void SetRewardInf()
        {
            // A stored record of 0 counts as never cleared. That selects the first-clear amounts
            // and markers in FillRewardItem.
            if (GameData.GetMapLevelRecord(taskID) == 0)
            {
                isFirstTimePlay = true;
            }
            else
            {
                isFirstTimePlay = false;
            }

            // The configured task type picks the table to fill: 0 fills the normal table and
            // anything else fills the special one. The view chosen by levelID does not take part
            // in this choice.
            if ((int)(ConfigData.instance.taskConfigs[taskID].type) == 0)
            {
                StartCoroutine(FillRewardItem());
            }
            else
            {
                StartCoroutine(FillSpRewardItem());
            }
        }


        private IEnumerator FillRewardItem()
        {
            // Clones from an earlier fill sit after the three fixed slots, so only children from
            // position 3 up are destroyed. Destroy is deferred, so the children stay in place
            // during the loop and the indices remain valid.
            for (int i = 3; i < normalRewardTable.transform.childCount; ++i)
            {
                GameObject.Destroy(normalRewardTable.transform.GetChild(i).gameObject);
            }
            // Waiting until the end of the frame lets the deferred destroys take effect. Otherwise
            // the old clones would still be children when the new ones are added and the table is
            // repositioned.
            yield return new WaitForEndOfFrame();
            ConfigData.TaskItem item = ConfigData.instance.taskConfigs[taskID];
            if (isFirstTimePlay)
            {
                // A fixed slot is hidden when its amount is 0. The slot's label and icon are still
                // written below, even when it is hidden.
                NGUITools.SetActive(reward_coin, item.firstCoin > 0 ? true : false);
                NGUITools.SetActive(reward_exp, item.firstExp > 0 ? true : false);
                NGUITools.SetActive(reward_honor, item.firstHonor > 0 ? true : false);
                NGUITools.SetActive(GameUtility.FindDeepChild(reward_coin, "firstDone").gameObject, true);
                NGUITools.SetActive(GameUtility.FindDeepChild(reward_coin, "multiDone").gameObject, false);
                GameUtility.FindDeepChild<UISprite>(reward_coin, "Icon").spriteName = "item_" + 1;
                GameUtility.FindDeepChild<UILabel>(reward_coin, "Cnt").text = item.firstCoin.ToString();

                NGUITools.SetActive(GameUtility.FindDeepChild(reward_exp, "firstDone").gameObject, true);
                NGUITools.SetActive(GameUtility.FindDeepChild(reward_exp, "multiDone").gameObject, false);
                GameUtility.FindDeepChild<UISprite>(reward_exp, "Icon").spriteName = "item_" + 3;
                GameUtility.FindDeepChild<UILabel>(reward_exp, "Cnt").text = item.firstExp.ToString();
                NGUITools.SetActive(GameUtility.FindDeepChild(reward_honor, "firstDone").gameObject, true);
                NGUITools.SetActive(GameUtility.FindDeepChild(reward_honor, "multiDone").gameObject, false);
                GameUtility.FindDeepChild<UISprite>(reward_honor, "Icon").spriteName = "item_" + 4;
                GameUtility.FindDeepChild<UILabel>(reward_honor, "Cnt").text = item.firstHonor.ToString();

                // When the drop entry exists, one template clone is added for each listed item ID
                // that resolves to an item. IDs with no item data are skipped without a
                // placeholder, and the icon sprite is "item_" followed by the item's id.
                if (ConfigData.instance.GetDropItemByID(item.firstDropId) != null)
                {
                    ConfigData.DropItem dropItem = ConfigData.instance.GetDropItemByID(item.firstDropId);
                    for (int i = 0; i < dropItem.showItems.Count; i++)
                    {
                        int dropItemId = dropItem.showItems[i];
                        ConfigData.ItemStruct d_item = ConfigData.instance.GetItemByID(dropItemId);
                        if (d_item != null)
                        {
                            GameObject go = NGUITools.AddChild(normalRewardTable.gameObject, rewardTemplate);
                            NGUITools.SetActive(GameUtility.FindDeepChild(go, "firstDone").gameObject, true);
                            NGUITools.SetActive(GameUtility.FindDeepChild(go, "multiDone").gameObject, false);
                            GameUtility.FindDeepChild<UISprite>(go, "Icon").spriteName = "item_" + d_item.id;
                            GameUtility.FindDeepChild<UILabel>(go, "firstDone/Label").text = OTManager.Get("acquisitive");
                        }
                    }
                }
            }
            else
            {
                // The repeat-clear branch mirrors the first-clear branch. It uses the again
                // amounts and drop ID and shows the multiDone markers instead of firstDone. Its
                // icons use the GameDefine item ID constants.
                NGUITools.SetActive(reward_coin, item.againCoin > 0 ? true : false);
                NGUITools.SetActive(reward_exp, item.againExp > 0 ? true : false);
                NGUITools.SetActive(reward_honor, item.againHonor > 0 ? true : false);
                NGUITools.SetActive(GameUtility.FindDeepChild(reward_coin, "firstDone").gameObject, false);
                NGUITools.SetActive(GameUtility.FindDeepChild(reward_coin, "multiDone").gameObject, true);
                GameUtility.FindDeepChild<UISprite>(reward_coin, "Icon").spriteName = "item_" + GameDefine.ItemIdCoin;
                GameUtility.FindDeepChild<UILabel>(reward_coin, "Cnt").text = item.againCoin.ToString();
                NGUITools.SetActive(GameUtility.FindDeepChild(reward_exp, "firstDone").gameObject, false);
                NGUITools.SetActive(GameUtility.FindDeepChild(reward_exp, "multiDone").gameObject, true);
                GameUtility.FindDeepChild<UISprite>(reward_exp, "Icon").spriteName = "item_" + GameDefine.ItemIdExp;
                GameUtility.FindDeepChild<UILabel>(reward_exp, "Cnt").text = item.againExp.ToString();
                NGUITools.SetActive(GameUtility.FindDeepChild(reward_honor, "firstDone").gameObject, false);
                NGUITools.SetActive(GameUtility.FindDeepChild(reward_honor, "multiDone").gameObject, true);
                GameUtility.FindDeepChild<UISprite>(reward_honor, "Icon").spriteName = "item_" + GameDefine.ItemIdHonor;
                GameUtility.FindDeepChild<UILabel>(reward_honor, "Cnt").text = item.againHonor.ToString();

                if (ConfigData.instance.GetDropItemByID(item.againDropId) != null)
                {
                    ConfigData.DropItem dropItem = ConfigData.instance.GetDropItemByID(item.againDropId);
                    for (int i = 0; i < dropItem.showItems.Count; i++)
                    {
                        int dropItemId = dropItem.showItems[i];
                        ConfigData.ItemStruct d_item = ConfigData.instance.GetItemByID(dropItemId);
                        if (d_item != null)
                        {
                            GameObject go = NGUITools.AddChild(normalRewardTable.gameObject, rewardTemplate);
                            NGUITools.SetActive(GameUtility.FindDeepChild(go, "firstDone").gameObject, false);
                            NGUITools.SetActive(GameUtility.FindDeepChild(go, "multiDone").gameObject, true);
                            GameUtility.FindDeepChild<UISprite>(go, "Icon").spriteName = "item_" + d_item.id;
                            GameUtility.FindDeepChild<UILabel>(go, "multiDone/Label").text = OTManager.Get("acquisitive");
                        }
                    }
                }
            }

            // Lays out the fixed slots and the new clones together, after all visibility changes,
            // so hidden slots are left out of the layout.
            normalRewardTable.Reposition();
        }


        /// <summary>
        /// Fills the special table in the same clear, wait, add and reposition order as
        /// FillRewardItem. It always uses the first-clear amounts and drop ID, whatever
        /// isFirstTimePlay holds. It leaves the firstDone and multiDone markers on the fixed slots
        /// and clones as they are.
        /// </summary>
        private IEnumerator FillSpRewardItem()
        {
            for (int i = 3; i < specialRewardTable.transform.childCount; ++i)
            {
                GameObject.Destroy(specialRewardTable.transform.GetChild(i).gameObject);
            }
            yield return new WaitForEndOfFrame();
            ConfigData.TaskItem item = ConfigData.instance.taskConfigs[taskID];
            // The record value comes from the same GameData lookup that decides isFirstTimePlay.
            specialRecord.text = GameData.GetMapLevelRecord(taskID).ToString();
            NGUITools.SetActive(sp_reward_coin, item.firstCoin > 0 ? true : false);
            NGUITools.SetActive(sp_reward_exp, item.firstExp > 0 ? true : false);
            NGUITools.SetActive(sp_reward_honor, item.firstHonor > 0 ? true : false);

            GameUtility.FindDeepChild<UISprite>(sp_reward_coin, "Icon").spriteName = "item_" + GameDefine.ItemIdCoin;
            GameUtility.FindDeepChild<UILabel>(sp_reward_coin, "Cnt").text = item.firstCoin.ToString();

            GameUtility.FindDeepChild<UISprite>(sp_reward_exp, "Icon").spriteName = "item_" + GameDefine.ItemIdExp;
            GameUtility.FindDeepChild<UILabel>(sp_reward_exp, "Cnt").text = item.firstExp.ToString();
            GameUtility.FindDeepChild<UISprite>(sp_reward_honor, "Icon").spriteName = "item_" + GameDefine.ItemIdHonor;
            GameUtility.FindDeepChild<UILabel>(sp_reward_honor, "Cnt").text = item.firstHonor.ToString();
            // Only the label under firstDone is written on each clone, because this table always
            // presents first-clear drops.
            if (ConfigData.instance.GetDropItemByID(item.firstDropId) != null)
            {
                ConfigData.DropItem dropItem = ConfigData.instance.GetDropItemByID(item.firstDropId);
                for (int j = 0; j < dropItem.showItems.Count; j++)
                {
                    int dropItemId = dropItem.showItems[j];
                    ConfigData.ItemStruct d_item = ConfigData.instance.GetItemByID(dropItemId);
                    if (d_item != null)
                    {
                        GameObject go = NGUITools.AddChild(specialRewardTable.gameObject, rewardTemplate);
                        GameUtility.FindDeepChild<UISprite>(go, "Icon").spriteName = "item_" + d_item.id;
                        GameUtility.FindDeepChild<UILabel>(go, "firstDone/Label").text = OTManager.Get("acquisitive");
                    }
                }
            }

            specialRewardTable.Reposition();
        }

        //星级页签，状态：0未解锁，1未通关，2已通关
        private void ShowTabInf(int starLevel, int status)
        {
            if (starLevel == 1)
            {
                if (status == 0)
                {
                    NGUITools.SetActive(emptyStar_1, false);
                    NGUITools.SetActive(fullStar_1, false);
                    NGUITools.SetActive(lock_1, true);
                }
                else if (status == 1)
                {
                    NGUITools.SetActive(emptyStar_1, true);
                    NGUITools.SetActive(fullStar_1, false);
                    NGUITools.SetActive(lock_1, false);

                }
                else
                {
                    NGUITools.SetActive(emptyStar_1, false);
                    NGUITools.SetActive(fullStar_1, true);
                    NGUITools.SetActive(lock_1, false);
                }
            }

            else if (starLevel == 2)
            {
                if (status == 0)
                {
                    NGUITools.SetActive(emptyStar_2, false);
                    NGUITools.SetActive(fullStar_2, false);
                    NGUITools.SetActive(lock_2, true);
                }
                else if (status == 1)
                {
                    NGUITools.SetActive(emptyStar_2, true);
                    NGUITools.SetActive(fullStar_2, false);
                    NGUITools.SetActive(lock_2, false);

                }
                else
                {
                    NGUITools.SetActive(emptyStar_2, false);
                    NGUITools.SetActive(fullStar_2, true);
                    NGUITools.SetActive(lock_2, false);
                }

            }
            else
            {
                if (status == 0)
                {
                    NGUITools.SetActive(emptyStar_3, false);
                    NGUITools.SetActive(fullStar_3, false);
                    NGUITools.SetActive(lock_3, true);
                }
                else if (status == 1)
                {
                    NGUITools.SetActive(emptyStar_3, true);
                    NGUITools.SetActive(fullStar_3, false);
                    NGUITools.SetActive(lock_3, false);

                }
                else
                {
                    NGUITools.SetActive(emptyStar_3, false);
                    NGUITools.SetActive(fullStar_3, true);
                    NGUITools.SetActive(lock_3, false);
                }

            }
        }
        //设置普通关卡的页签信息
        public void SetTabInf()
        {
            // This local shadows the taskID property and is 1-based. Every config and record
            // lookup below therefore subtracts 1, and the property is assigned through this.taskID
            // at the end.
            int taskID = 0;
            //一星任务的ID
            taskID = 27 * (mapID - 1) + 3 * (levelID - 1) + 1;
            // A needFrontTaskId of 0 means the task has no prerequisite. A non-zero value is a
            // 1-based task number, and its record is looked up at needFrontTaskId - 1. For
            // example, mapID 1, levelID 2 and star 1 give local 4, which reads config and record
            // slot 3.
            if (ConfigData.instance.taskConfigs[taskID - 1].needFrontTaskId == 0)
            {
                //如果本任务无前置任务，则本任务始终开放
                if (GameData.GetMapLevelRecord(taskID - 1) == 0)
                {
                    ShowTabInf(1, 1);
                }
                else
                {
                    ShowTabInf(1, 2);
                }
                // Each tab that is open reassigns starSelectIndex as tabs 1, 2 and 3 are checked
                // in order, so the highest open tab ends up selected. If no tab is open, the index
                // keeps whatever value it had before.
                starSelectIndex = 1;
            }
            else
            {
                //如果本任务有前置任务，要判断前置任务是否完成，正常情况下，都是完成前置任务后，依次打本关卡
                if (GameData.GetMapLevelRecord(ConfigData.instance.taskConfigs[taskID - 1].needFrontTaskId - 1) == 0)
                {
                    //前置任务未完成
                    ShowTabInf(1, 0);
                }
                else
                {
                    if (GameData.GetMapLevelRecord(taskID - 1) == 0)
                    {
                        ShowTabInf(1, 1);
                    }
                    else
                    {
                        ShowTabInf(1, 2);
                    }
                    starSelectIndex = 1;
                }
            }



            //二星任务的ID
            taskID = 27 * (mapID - 1) + 3 * (levelID - 1) + 2;
            // Same checks as the first tab, for the second star task at local ID base + 2.
            if (ConfigData.instance.taskConfigs[taskID - 1].needFrontTaskId == 0)
            {
                //如果本任务无前置任务，则本任务始终开放
                if (GameData.GetMapLevelRecord(taskID - 1) == 0)
                {
                    ShowTabInf(2, 1);
                }
                else
                {
                    ShowTabInf(2, 2);
                }
                // This overrides the selection made by tab 1 whenever tab 2 is open.
                starSelectIndex = 2;
            }
            else
            {
                //如果本任务有前置任务，要判断前置任务是否完成，正常情况下，都是完成前置任务后，依次打本关卡
                if (GameData.GetMapLevelRecord(ConfigData.instance.taskConfigs[taskID - 1].needFrontTaskId - 1) == 0)
                {
                    //前置任务未完成
                    ShowTabInf(2, 0);
                }
                else
                {
                    if (GameData.GetMapLevelRecord(taskID - 1) == 0)
                    {
                        ShowTabInf(2, 1);
                    }
                    else
                    {
                        ShowTabInf(2, 2);
                    }
                    starSelectIndex = 2;
                }
            }



            //三星任务的ID
            taskID = 27 * (mapID - 1) + 3 * (levelID - 1) + 3;
            // Same checks for the third star task at local ID base + 3.
            if (ConfigData.instance.taskConfigs[taskID - 1].needFrontTaskId == 0)
            {
                //如果本任务无前置任务，则本任务始终开放
                if (GameData.GetMapLevelRecord(taskID - 1) == 0)
                {
                    ShowTabInf(3, 1);
                }
                else
                {
                    ShowTabInf(3, 2);
                }
                // An open third tab takes the selection last, so it wins over tabs 1 and 2.
                starSelectIndex = 3;
            }
            else
            {
                //如果本任务有前置任务，要判断前置任务是否完成，正常情况下，都是完成前置任务后，依次打本关卡
                if (GameData.GetMapLevelRecord(ConfigData.instance.taskConfigs[taskID - 1].needFrontTaskId - 1) == 0)
                {
                    //前置任务未完成
                    ShowTabInf(3, 0);
                }
                else
                {
                    if (GameData.GetMapLevelRecord(taskID - 1) == 0)
                    {
                        ShowTabInf(3, 1);
                    }
                    else
                    {
                        ShowTabInf(3, 2);
                    }
                    starSelectIndex = 3;
                }
            }



            // Converts the chosen tab back to the 0-based property. For example, mapID 1, levelID
            // 2 and a final tab of 2 give 0 + 3 + 2 - 1 = 4. The refresh then runs in the same
            // order as OnSelectStar.
            this.taskID = 27 * (mapID - 1) + 3 * (levelID - 1) + starSelectIndex - 1;
            GameData.StartTaskSystem(this.taskID);
            SetTargetInf();
            SetPhyInf();
            SetRewardInf();
        }

        public override void ShowWindow()
        {
            base.ShowWindow();
        }

        /// <summary>
        /// Sets how the window manager treats this window before the base initialisation uses the
        /// data: it shows in back-navigable mode, as a normal window with a background collider.
        /// </summary>
        public override void InitWindowData()
        {
            base.InitWindowData();
            windowData.showMode = UIWindowShowMode.NeedBack;
            windowData.windowType = UIWindowType.Normal;
            windowData.colliderMode = UIWindowColliderMode.WithBg;
        }
    }
}
