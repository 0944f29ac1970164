/*
 * Runs the in-game task tracker: it binds a set of labels to each entry in GameData.taskDatas and
 * refreshes them every frame while a coroutine runs. InitWindowData builds TaskObjList in the same
 * order as GameData.taskDatas, so index i refers to the same task in both lists, and then calls
 * ResetData to show the starting values. StartTask launches the per-frame DoTask loop. That loop
 * counts elapsed time, drives a countdown for the timed task and ends the game as failed when the
 * countdown runs out. StopTask and ResetData halt the loop. Times are kept in milliseconds and
 * shown in seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BriroFen
{
    public class UITask : UIBaseWindow
    {
        /// <summary>
        /// Labels for one task row. NowVal_1 and NowVal_2 always get the same text, and for count
        /// tasks only one of them is shown, depending on whether the target is met.
        /// </summary>
        public class Task_Struct
        {
            public UILabel NowVal_1 = null;
            public UILabel NowVal_2 = null;
            public UILabel TargetVal = null;
        }

        List<Task_Struct> TaskObjList = new List<Task_Struct>();
        UILabel lblNowValue_1 = null;
        UILabel lblNowValue_2 = null;
        UILabel lblTargetValue = null;
        GameObject TaskObj = null;
        public float countDown = 0f;//倒计时 单位毫秒
        public float costTime = 0f;//花费时间 单位毫秒
        /// <summary>
        /// Let DoTask set costTime and countDown on its first pass; ResetData clears them so the
        /// next run starts from zero and from the configured time again.
        /// </summary>
        bool isCountDownInit = false;
        bool isCostTimeInit = false;

        public override void InitWindowOnAwake()
        {
            windowID = WindowID.WindowID_Task;
            InitWindowData();
            base.InitWindowOnAwake();
        }

        /// <summary>
        /// Each call starts a separate DoTask loop, so calling it twice without StopTask in between
        /// would advance the timers twice per frame.
        /// </summary>
        public void StartTask()
        {
            StartCoroutine(DoTask());
        }

        /// <summary>
        /// StopAllCoroutines halts every coroutine on this component, not only DoTask.
        /// </summary>
        public void StopTask()
        {
            StopAllCoroutines();
        }

        IEnumerator DoTask()
        {
            // Each pass is one frame. Both timers advance only while the game state is
            // GAMESTATE_GAME_PLAY, so other states do not count. At 60 frames per second deltaTime
            // is about 0.0167, which adds about 16.7 ms per frame.
            while (true)
            {
                //如果时间未归零
                if (!isCostTimeInit)
                {
                    //记录归0
                    costTime = 0;
                    //并且记录过归零标记置为正确
                    isCostTimeInit = true;
                }
                //如果游戏在开始状态
                if (GameAttribute.gameAttribute.gameState == GameState.GAMESTATE_GAME_PLAY)
                {
                    //计时器开始计时，以毫秒为单位
                    costTime += Time.deltaTime * 1000f;
                }

                // TaskObjList must have an entry at every index used here; InitWindowData adds one
                // per task.
                for (int i = 0; i < GameData.taskDatas.Count; i++)
                {
                    switch (GameData.taskDatas[i].taskType)
                    {
                        //距离任务
                        case ConfigData.TaskTypeEnum.TaskCode:
                            // Distance is truncated, not rounded, so 12.9 shows as 12.
                            TaskObjList[i].NowVal_1.text = ((int)GameAttribute.gameAttribute.distance).ToString();
                            TaskObjList[i].NowVal_2.text = ((int)GameAttribute.gameAttribute.distance).ToString();
                            TaskObjList[i].TargetVal.text = string.Empty;
                            break;
                        //时间任务
                        case ConfigData.TaskTypeEnum.TaskType1:
                            // countDown and its flag are single fields, so they serve one timed
                            // task; its first pass loads the configured milliseconds.
                            if (!isCountDownInit)
                            {
                                //倒计时记录初始化
                                countDown = GameData.taskDatas[i].taskNeedValue;
                                //并且记录过归零标记置为正确
                                isCountDownInit = true;
                            }
                            //如果游戏在开始状态
                            if (GameAttribute.gameAttribute.gameState == GameState.GAMESTATE_GAME_PLAY)
                            {
                                //计时器开始计时，以毫秒为单位
                                countDown -= Time.deltaTime * 1000f;
                                // Shown in seconds with two decimals, so 12500 ms reads "12.50".
                                TaskObjList[i].NowVal_1.text = (countDown / 1000f).ToString("0.00");
                                TaskObjList[i].NowVal_2.text = (countDown / 1000f).ToString("0.00");
                                // On reaching zero the display is clamped to 0.00, and the game is
                                // marked over and judged a failure.
                                if (countDown <= 0f)
                                {
                                    countDown = 0f;
                                    TaskObjList[i].NowVal_1.text = (countDown / 1000f).ToString("0.00");
                                    TaskObjList[i].NowVal_2.text = (countDown / 1000f).ToString("0.00");
                                    GameAttribute.gameAttribute.isOver = true;
                                    GameAttribute.gameAttribute.JugeGameIsSuccess(false);
                                }
                            }
                            break;
                        //其他类型任务
                        default:
                            // TaskType2 counts as met only when the value is strictly above the
                            // target, while other types count as met when the value reaches it.
                            // With target 10 and value 10, TaskType2 still shows NowVal_1 while
                            // the other types show NowVal_2.
                            if (GameData.taskDatas[i].taskType == ConfigData.TaskTypeEnum.TaskType2)
                            {
                                if (GameData.taskDatas[i].taskValue > GameData.taskDatas[i].taskNeedValue)
                                {
                                    NGUITools.SetActive(TaskObjList[i].NowVal_1.gameObject, false);
                                    NGUITools.SetActive(TaskObjList[i].NowVal_2.gameObject, true);
                                }
                                else
                                {
                                    NGUITools.SetActive(TaskObjList[i].NowVal_1.gameObject, true);
                                    NGUITools.SetActive(TaskObjList[i].NowVal_2.gameObject, false);
                                }
                            }
                            else
                            {
                                if (GameData.taskDatas[i].taskValue >= GameData.taskDatas[i].taskNeedValue)
                                {
                                    NGUITools.SetActive(TaskObjList[i].NowVal_1.gameObject, false);
                                    NGUITools.SetActive(TaskObjList[i].NowVal_2.gameObject, true);
                                }
                                else
                                {
                                    NGUITools.SetActive(TaskObjList[i].NowVal_1.gameObject, true);
                                    NGUITools.SetActive(TaskObjList[i].NowVal_2.gameObject, false);
                                }
                            }
                            // Values are rounded up for display, so with target 10 a value of 9.2
                            // shows "10" while NowVal_1 is still active, because 9.2 is below 10.
                            TaskObjList[i].NowVal_1.text = Mathf.CeilToInt(GameData.taskDatas[i].taskValue).ToString();
                            TaskObjList[i].NowVal_2.text = Mathf.CeilToInt(GameData.taskDatas[i].taskValue).ToString();
                            TaskObjList[i].TargetVal.text = GameData.taskDatas[i].taskNeedValue.ToString();
                            break;
                    }
                }
                // Yielding 0 resumes the loop on the next frame.
                yield return 0;
            }
        }

        /// <summary>
        /// Stops the loop and clears both init flags, then writes the starting text for every task.
        /// Both labels are made active here, and the count branch of DoTask later hides one of
        /// them.
        /// </summary>
        public void ResetData()
        {
            //任务数据初始化
            isCountDownInit = false;
            isCostTimeInit = false;
            StopTask();

            for (int i = 0; i < GameData.taskDatas.Count; i++)
            {
                NGUITools.SetActive(TaskObjList[i].NowVal_1.gameObject, true);
                NGUITools.SetActive(TaskObjList[i].NowVal_2.gameObject, true);
                switch (GameData.taskDatas[i].taskType)
                {
                    //距离任务
                    case ConfigData.TaskTypeEnum.TaskCode:
                        TaskObjList[i].NowVal_1.text = "0";
                        TaskObjList[i].NowVal_2.text = "0";
                        TaskObjList[i].TargetVal.text = string.Empty;
                        break;
                    //时间任务
                    case ConfigData.TaskTypeEnum.TaskType1:
                        // Timed tasks start by showing the full configured time in seconds; their
                        // target label is left as it is.
                        TaskObjList[i].NowVal_1.text = (GameData.taskDatas[i].taskNeedValue / 1000).ToString("0.00");
                        TaskObjList[i].NowVal_2.text = (GameData.taskDatas[i].taskNeedValue / 1000).ToString("0.00");
                        break;
                    //其他类型任务
                    default:
                        TaskObjList[i].NowVal_1.text = "0";
                        TaskObjList[i].NowVal_2.text = "0";
                        TaskObjList[i].TargetVal.text = GameData.taskDatas[i].taskNeedValue.ToString();
                        break;
                }
            }
        }

        /// <summary>
        /// Builds one label row per task, activates that row's node in the table, then resets every
        /// row to its starting values.
        /// </summary>
        public override void InitWindowData()
        {
            base.InitWindowData();
            windowData.showMode = UIWindowShowMode.DoNothing;
            for (int i = 0; i < GameData.taskDatas.Count; i++)
            {
                Task_Struct t = new Task_Struct();
                // TaskCode rows use the fixed node Task_Wuxian. Other rows use Task_ plus the
                // enum's numeric value, so a type whose value is 3 maps to Table/Task_3. Two tasks
                // of the same type bind to the same labels.
                if (GameData.taskDatas[i].taskType == ConfigData.TaskTypeEnum.TaskCode)
                {
                    t.NowVal_1 = GameUtility.FindDeepChild(this.gameObject, "Table/Task_Wuxian/LabelNow_1").gameObject.GetComponent<UILabel>();
                    t.NowVal_2 = GameUtility.FindDeepChild(this.gameObject, "Table/Task_Wuxian/LabelNow_2").gameObject.GetComponent<UILabel>();
                    t.TargetVal = GameUtility.FindDeepChild(this.gameObject, "Table/Task_Wuxian/LabelTarget").gameObject.GetComponent<UILabel>();
                    TaskObjList.Add(t);
                    NGUITools.SetActive(GameUtility.FindDeepChild(this.gameObject, "Table/Task_Wuxian").gameObject, true);
                }
                else
                {
                    t.NowVal_1 = GameUtility.FindDeepChild(this.gameObject, "Table/Task_" + ((int)GameData.taskDatas[i].taskType).ToString() + "/LabelNow_1").gameObject.GetComponent<UILabel>();
                    t.NowVal_2 = GameUtility.FindDeepChild(this.gameObject, "Table/Task_" + ((int)GameData.taskDatas[i].taskType).ToString() + "/LabelNow_2").gameObject.GetComponent<UILabel>();
                    t.TargetVal = GameUtility.FindDeepChild(this.gameObject, "Table/Task_" + ((int)GameData.taskDatas[i].taskType).ToString() + "/LabelTarget").gameObject.GetComponent<UILabel>();
                    TaskObjList.Add(t);
                    NGUITools.SetActive(GameUtility.FindDeepChild(this.gameObject, "Table/Task_" + ((int)GameData.taskDatas[i].taskType).ToString()).gameObject, true);
                }
            }
            // ResetData runs last so that every task already has its row in TaskObjList.
            ResetData();
        }
    }
}
