/*
 * Shows daily tasks and achievements in two NGUI grids, each with a tab marker that lights when
 * any task of that kind has a reward to claim. InitWindowOnAwake caches child objects by path and
 * wires the close button. ShowWindow calls UpdateTask, which runs the day check, refreshes the
 * markers, then starts FillTaskItem to clear both grids and rebuild one row per task from
 * TaskModuleData's sorted lists. Rows are UITaskItem copies of taskTemplate, and a row whose
 * reward is claimed calls UpdateTask again while this window is active.
 */
using System;
using UnityEngine;
using System.Collections;
using Protocol;
namespace BriroFen
{
    public class UIAchievement : UIBaseWindow
    {
        private GameObject btnClose;
        private UIGrid dailyGrid;
        private UIGrid achivGrid;
        private GameObject dailyHot;
        private GameObject achivHot;


        public override void InitWindowOnAwake()
        {
            windowID = WindowID.WindowID_Achievement;
            base.InitWindowOnAwake();
            InitWindowData();
            // These paths must match the window's prefab hierarchy.
            btnClose = GameUtility.FindDeepChild(this.gameObject, "BtnClose").gameObject;
            dailyGrid = GameUtility.FindDeepChild<UIGrid>(this.gameObject, "DailyView/UIGrid");
            achivGrid = GameUtility.FindDeepChild<UIGrid>(this.gameObject, "AchivView/UIGrid");
            dailyHot = GameUtility.FindDeepChild(this.gameObject, "tab1/Hot").gameObject;
            achivHot = GameUtility.FindDeepChild(this.gameObject, "tab2/Hot").gameObject;

            // Closing goes back to the previous window through UIManager instead of only hiding
            // this one.
            UIEventListener.Get(btnClose).onClick = delegate(GameObject go)
            {
                UIManager.GetInstance().ReturnWindow();
            };
        }

        public void ChangeTab()
        {
            // Both grids are laid out again whichever tab is shown.
            this.achivGrid.Reposition();
            this.dailyGrid.Reposition();
        }

        public override void ShowWindow()
        {
            base.ShowWindow();
            UpdateTask();
        }

        public void UpdateTask()
        {
            // The day check runs first, then the markers, then the rebuild; the rebuild finishes a
            // frame later, so rows appear after the markers.
            GameData.CheckDayChange();
            UpdateAchievementHots();
            StartCoroutine(FillTaskItem());
        }

        public override void HideWindow(Action action = null)
        {
            base.HideWindow(action);
        }

        public override void HideWindowDirectly()
        {
            base.HideWindowDirectly();
        }
        /// <summary>
        /// Set in the Inspector; the template must carry a UITaskItem, because FillTaskItem uses
        /// its GetComponent result directly.
        /// </summary>
        public GameObject taskTemplate;
        public IEnumerator FillTaskItem()
        {
            //delete all
            for (int i = 0; i < this.dailyGrid.transform.childCount; i++)
            {
                // Destroy is deferred to the end of the frame, so childCount and the indexes stay
                // fixed during the loop and every child is reached.
                Destroy(this.dailyGrid.transform.GetChild(i).gameObject);
            }

            for (int i = 0; i < this.achivGrid.transform.childCount; i++)
            {
                Destroy(this.achivGrid.transform.GetChild(i).gameObject);
            }
            // Waiting one frame lets the destroyed rows leave the grid, so this Reposition and the
            // new rows don't lay out around them.
            yield return new WaitForEndOfFrame();
            this.dailyGrid.GetComponent<UIGrid>().Reposition();
            this.achivGrid.GetComponent<UIGrid>().Reposition();
            // SortedDailyList builds a new list on each call, here once per loop test and four
            // times per row; rows come out as claimable, then unfinished, then done.
            for (int i = 0; i < TaskModuleData.SortedDailyList().Count; i++)
            {
                GameObject item = NGUITools.AddChild(this.dailyGrid.gameObject, taskTemplate);
                UITaskItem itemScript = item.GetComponent<UITaskItem>();
                itemScript.InitItem(TaskModuleData.SortedDailyList()[i].taskID, TaskModuleData.SortedDailyList()[i].type, TaskModuleData.SortedDailyList()[i].taskValue, TaskModuleData.SortedDailyList()[i].status);
            }
            for (int i = 0; i < TaskModuleData.SortedAchivList().Count; i++)
            {
                GameObject item = NGUITools.AddChild(this.achivGrid.gameObject, taskTemplate);
                UITaskItem itemScript = item.GetComponent<UITaskItem>();
                itemScript.InitItem(TaskModuleData.SortedAchivList()[i].taskID, TaskModuleData.SortedAchivList()[i].type, TaskModuleData.SortedAchivList()[i].taskValue, TaskModuleData.SortedAchivList()[i].status);
            }
            // The second layout pass places the rows just added.
            this.dailyGrid.GetComponent<UIGrid>().Reposition();
            this.achivGrid.GetComponent<UIGrid>().Reposition();
        }
        public override void InitWindowData()
        {
            base.InitWindowData();
            windowData.windowType = UIWindowType.Normal;
            windowData.showMode = UIWindowShowMode.HideOther;
        }

        public void UpdateAchievementHots()
        {
            // Type 1 is the daily list and type 2 the achievement list in TaskModuleData.
            dailyHot.SetActive(TaskModuleData.IsHasTaskRewardByType(1));
            achivHot.SetActive(TaskModuleData.IsHasTaskRewardByType(2));
        }
    }
}
