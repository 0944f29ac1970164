using System.Collections.Generic;

namespace GameServer
{
    /// <summary>Daily tasks (type 1) and achievements (type 2) that the client reports, and their rewards.</summary>
    public partial class Server
    {
        void AddTaskHandlers()
        {
            handlers[Msg.CG_UPDATE_TASK] = (s, r) =>
            {
                foreach (int[] task in r.List(x => new[] { x.Int(), x.Int(), x.Int(), x.Int() }))
                {
                    s.account.tasks[task[0] * 1000 + task[1]] = task;
                    s.Send(Msg.GC_UPDATE_TASK, new Writer().Int(task[0]).Int(task[1]).Int(task[2]).Int(task[3]));
                }
            };
            handlers[Msg.CG_GET_TASK_REWARD] = (s, r) =>
            {
                int type = r.Int(), id = r.Int();
                int[] task;
                if (!s.account.tasks.TryGetValue(type * 1000 + id, out task)) return;
                if (task[3] == 1)
                {
                    task[3] = 2;
                    string table = type == 1 ? "DailyTaskConfig" : "AchivTaskConfig";
                    Change(s, 3, new[] { 1, config.Get(table, id, "rewardCoin"), 2, config.Get(table, id, "rewardDiamond"),
                        3, config.Get(table, id, "rewardExp"), 4, config.Get(table, id, "rewardHonor") });
                }
                s.Send(Msg.GC_GET_TASK_REWARD, new Writer().Int(type).Int(id).Int(task[3]));
            };
        }

        /// <summary>After login, the task lists the client has reported before.</summary>
        void SendTaskLists(Session s)
        {
            for (int type = 1; type <= 2; type++)
            {
                List<int[]> tasks = new List<int[]>();
                foreach (int[] task in s.account.tasks.Values)
                    if (task[0] == type) tasks.Add(task);
                if (tasks.Count > 0)
                    s.Send(Msg.GC_TASK_LIST, new Writer().Int(type).List(tasks, (w, t) => w.Int(t[0]).Int(t[1]).Int(t[2]).Int(t[3])));
            }
        }
    }
}
