/*
 * Static store of the player's daily tasks (type 1) and achievements (type 2) as two lists of
 * PTaskItem. The sorted getters return new lists with claimable tasks first, then unfinished, then
 * done, keeping list order within each group. The UpdateTaskList overloads change entries matched
 * by id, then call UpdateTaskHot to refresh the reward markers on the main menu and task window
 * when those are active. ResetData rewrites the lists in place, and the reward checks only read
 * them.
 */
using UnityEngine;
using System.Collections.Generic;
using Protocol;
using BriroFen;

public class TaskModuleData
{
    //每日任务
    public static List<PTaskItem> dailyList = new List<PTaskItem>();
    //成就
    public static List<PTaskItem> achivList = new List<PTaskItem>();

    /// <summary>
    /// Three passes over the same list, one per status; entries with any other status are left out.
    /// Example: statuses [done, undone, getable] come back as third, second, first.
    /// </summary>
    public static List<PTaskItem> SortedDailyList()
    {
        List<PTaskItem> list = new List<PTaskItem>();
        for (int i = 0; i < dailyList.Count; i++)
        {
            if (dailyList[i].status == TaskDefine.STATUS_GETABLE)
            {
                list.Add(dailyList[i]);
            }
        }
        for (int i = 0; i < dailyList.Count; i++)
        {
            if (dailyList[i].status == TaskDefine.STATUS_UNDONE)
            {
                list.Add(dailyList[i]);
            }
        }

        for (int i = 0; i < dailyList.Count; i++)
        {
            if (dailyList[i].status == TaskDefine.STATUS_DONE)
            {
                list.Add(dailyList[i]);
            }
        }
        return list;
    }

    /// <summary>
    /// Same grouping as SortedDailyList, applied to achivList.
    /// </summary>
    public static List<PTaskItem> SortedAchivList()
    {
        List<PTaskItem> list = new List<PTaskItem>();
        for (int i = 0; i < achivList.Count; i++)
        {
            if (achivList[i].status == TaskDefine.STATUS_GETABLE)
            {
                list.Add(achivList[i]);
            }
        }
        for (int i = 0; i < achivList.Count; i++)
        {
            if (achivList[i].status == TaskDefine.STATUS_UNDONE)
            {
                list.Add(achivList[i]);
            }
        }

        for (int i = 0; i < achivList.Count; i++)
        {
            if (achivList[i].status == TaskDefine.STATUS_DONE)
            {
                list.Add(achivList[i]);
            }
        }
        return list;
    }
    //更新单个
    public static void UpdateTaskList(List<PTaskItem> tasks, int type)
    {
        // Every stored entry whose id matches an incoming task takes its value and status; ids not
        // already stored are ignored, never added.
        if (type == 1)
        {
            for (int i = 0; i < tasks.Count; i++)
            {
                for (int k = 0; k < dailyList.Count; k++)
                {
                    if (tasks[i].taskID == dailyList[k].taskID)
                    {
                        dailyList[k].taskValue = tasks[i].taskValue;
                        dailyList[k].status = tasks[i].status;
                    }
                }
            }
        }
        else if (type == 2)
        {
            for (int i = 0; i < tasks.Count; i++)
            {
                for (int k = 0; k < achivList.Count; k++)
                {
                    if (tasks[i].taskID == achivList[k].taskID)
                    {
                        achivList[k].taskValue = tasks[i].taskValue;
                        achivList[k].status = tasks[i].status;
                    }
                }
            }
        }
        //更新UI上面的提示
        UpdateTaskHot();
    }
    //更新单个
    public static void UpdateTaskList(int type, int id, int value, int status)
    {
        // Updates progress and status of every entry with this id; any type other than 1 or 2
        // changes nothing but still refreshes the markers.
        if (type == 1)
        {
            for (int i = 0; i < dailyList.Count; i++)
            {
                if (id == dailyList[i].taskID)
                {
                    dailyList[i].taskValue = value;
                    dailyList[i].status = status;
                }
            }
        }
        else if (type == 2)
        {
            for (int i = 0; i < achivList.Count; i++)
            {
                if (id == achivList[i].taskID)
                {
                    achivList[i].taskValue = value;
                    achivList[i].status = status;
                }
            }
        }
        //更新UI上面的提示
        UpdateTaskHot();
    }
    //更新单个
    public static void UpdateTaskList(int type, int id, int status)
    {
        // Status only, leaving progress as it was; GetMethod calls this after a claim.
        if (type == 1)
        {
            for (int i = 0; i < dailyList.Count; i++)
            {
                if (id == dailyList[i].taskID)
                {
                    dailyList[i].status = status;
                }
            }
        }
        else if (type == 2)
        {
            for (int i = 0; i < achivList.Count; i++)
            {
                if (id == achivList[i].taskID)
                {
                    achivList[i].status = status;
                }
            }
        }
        //更新UI上面的提示
        UpdateTaskHot();
    }
    /// <summary>
    /// Renumbers ids by position, zeroes progress and marks every entry unfinished: a list of 3
    /// gets ids 1, 2, 3. It doesn't call UpdateTaskHot, so the markers keep their state until the
    /// next refresh.
    /// </summary>
    public static void ResetData(int type)
    {
        if (type == 1)
        {
            for (int i = 0; i < dailyList.Count; i++)
            {
                dailyList[i].taskID = i + 1;
                dailyList[i].taskValue = 0;
                dailyList[i].type = 1;
                dailyList[i].status = TaskDefine.STATUS_UNDONE;
            }
        }
        else if (type == 2)
        {
            for (int i = 0; i < achivList.Count; i++)
            {
                achivList[i].taskID = i + 1;
                achivList[i].taskValue = 0;
                achivList[i].type = 2;
                achivList[i].status = TaskDefine.STATUS_UNDONE;
            }
        }

    }

    /// <summary>
    /// Stops at the first claimable task in either list.
    /// </summary>
    public static bool IsHasTaskReward()
    {
        for (int i = 0; i < dailyList.Count; i++)
        {
            if (dailyList[i].status == TaskDefine.STATUS_GETABLE)
            {
                return true;
            }
        }
        for (int i = 0; i < achivList.Count; i++)
        {
            if (achivList[i].status == TaskDefine.STATUS_GETABLE)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Any type other than 1 or 2 returns false.
    /// </summary>
    public static bool IsHasTaskRewardByType(int type)
    {
        if (type == 1)
        {
            for (int i = 0; i < dailyList.Count; i++)
            {
                if (dailyList[i].status == TaskDefine.STATUS_GETABLE)
                {
                    return true;
                }
            }
        }
        else if (type == 2)
        {
            for (int i = 0; i < achivList.Count; i++)
            {
                if (achivList[i].status == TaskDefine.STATUS_GETABLE)
                {
                    return true;
                }
            }
        }
        return false;

    }
    /// <summary>
    /// Each window is touched only if it exists and is active and enabled.
    /// </summary>
    public static void UpdateTaskHot()
    {
        if (UIManager.GetInstance().GetGameWindow(WindowID.WindowID_MainMenu) != null && UIManager.GetInstance().GetGameWindow(WindowID.WindowID_MainMenu).isActiveAndEnabled)
        {
            UIManager.GetInstance().GetGameWindowScript<UIMainMenu>(WindowID.WindowID_MainMenu).UpdateTaskBtnHot();
        }
        if (UIManager.GetInstance().GetGameWindow(WindowID.WindowID_Achievement) != null && UIManager.GetInstance().GetGameWindow(WindowID.WindowID_Achievement).isActiveAndEnabled)
        {
            UIManager.GetInstance().GetGameWindowScript<UIAchievement>(WindowID.WindowID_Achievement).UpdateAchievementHots();
        }
    }

}
