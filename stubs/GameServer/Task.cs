namespace GameServer
{
    /// <summary>Rewards of daily tasks (type 1) and achievements (type 2), which the client counts itself.</summary>
    public partial class Server
    {
        void AddTaskHandlers()
        {
            // The client has granted the row's first reward, in its order: coin, diamond, exp, honor, then the item.
            handlers[Msg.CG_GET_TASK_REWARD] = (s, r) =>
            {
                int type = r.Int(), id = r.Int();
                string table = type == 1 ? "DailyTaskConfig" : "AchivTaskConfig";
                int[] reward = { 1, config.Get(table, id, "rewardCoin"), 2, config.Get(table, id, "rewardDiamond"), 3, config.Get(table, id, "rewardExp"),
                    4, config.Get(table, id, "rewardHonor"), config.Get(table, id, "rewardItemId"), config.Get(table, id, "rewardItemCnt") };
                for (int i = 0; i < reward.Length; i += 2)
                    if (i < 8 ? reward[i + 1] > 0 : reward[i] > 0)
                    {
                        s.account.Add(reward[i], reward[i + 1]);
                        break;
                    }
                s.Send(Msg.GC_GET_TASK_REWARD, new Writer().Int(type).Int(id).Int(2));
            };
        }
    }
}
