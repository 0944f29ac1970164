using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    /// <summary>Friends between the accounts registered while the server runs, the billboards and the activities.</summary>
    public partial class Server
    {
        const int MaxFriends = 30;

        void AddRelationHandlers()
        {
            handlers[Msg.CG_FRIEND_LIST] = (s, r) => SendFriends(s, 0, s.account.friends.ConvertAll(n => accounts[n]));
            handlers[Msg.CG_FRIEND_SEARCH] = (s, r) =>
            {
                List<Account> others = new List<Account>(), newest = new List<Account>(accounts.Values);
                newest.Reverse();
                foreach (Account other in newest)
                    if (other != s.account && !s.account.friends.Contains(other.account) && others.Count < 10) others.Add(other);
                SendFriends(s, 2, others);
            };
            handlers[Msg.CG_FRIEND_FIND] = (s, r) =>
            {
                Account found = Find(r.Str());
                SendFriends(s, 3, found == null || found == s.account ? new List<Account>() : new List<Account> { found });
            };
            handlers[Msg.CG_FRIEND_ADD] = (s, r) => AddFriend(s, r.Str(), true);
            handlers[Msg.CG_FRIEND_ADD_ALL] = (s, r) =>
            {
                foreach (string name in r.List(x => x.Str())) AddFriend(s, name, false);
                s.Send(Msg.GC_FRIEND_OP, new Writer().Int(1).Str(""));
            };
            handlers[Msg.CG_FRIEND_ADD_REPLY] = Reply;
            handlers[Msg.CG_FRIEND_DELETE] = (s, r) =>
            {
                Account other = Find(r.Str());
                if (other == null) return;
                s.account.friends.Remove(other.account);
                other.friends.Remove(s.account.account);
                handlers[Msg.CG_FRIEND_LIST](s, null);
            };
            handlers[Msg.CG_BILLBOARD_LIST] = (s, r) =>
            {
                int type = r.Int();
                List<Account> ranked = Ranking(type);
                s.Send(Msg.GC_BILLBOARD_LIST, new Writer().Int(type).List(ranked,
                    (w, a) => w.Int(ranked.IndexOf(a) + 1).Str(a.name).Int(a.icon).Str(a.iconUrl).Int(Score(a, type))).Int(ranked.IndexOf(s.account) + 1));
                SendRankReward(s, type);
            };
            handlers[Msg.CG_GET_BILLBOARD_REWARD] = (s, r) =>
            {
                int type = r.Int(), rank = Ranking(type).IndexOf(s.account) + 1;
                if (rank > 0 && !s.account.rankRewards.Contains(type))
                {
                    string table = new[] { "", "BPKScoreConfig", "BEndlessScoreConfig", "BGemScoreConfig", "BSecretScoreConfig" }[type];
                    for (int tier = 1; tier <= config.Count(table); tier++)
                        if (rank >= config.Get(table, tier, "startRank") && rank <= config.Get(table, tier, "endRank"))
                        {
                            s.account.rankRewards.Add(type);
                            Change(s, 4, new[] { 1, config.Get(table, tier, "rewardCoin"), 2, config.Get(table, tier, "rewardDiamond"),
                                3, config.Get(table, tier, "rewardExp"), 4, config.Get(table, tier, "rewardHonor") });
                        }
                }
                SendRankReward(s, type);
            };
            handlers[Msg.CG_ACTIVITY_LIST] = (s, r) => SendActivity(s, r.Int());
            handlers[Msg.CG_ACTIVITY_SIGN_ON] = SignOn;
        }

        Account Find(string name)
        {
            foreach (Account a in accounts.Values)
                if (a.name == name || (a.name == "" && a.account == name)) return a;
            return null;
        }

        void SendFriends(Session s, int type, List<Account> players)
        {
            s.Send(Msg.GC_FRIEND_LIST, Players(new Writer().Int(type), players));
        }

        static Writer Players(Writer w, List<Account> players)
        {
            return w.List(players, (x, a) => x.Int(a.icon).Str(a.iconUrl).Str(a.Name()).Ints(a.cars.ConvertAll(c => c.carId)));
        }

        /// <summary>A friend request; the other account hears of it at once when it is connected.</summary>
        void AddFriend(Session s, string name, bool answer)
        {
            Account other = Find(name);
            int code;
            if (other == null || other == s.account) code = 11;
            else if (s.account.friends.Count >= MaxFriends) code = 3;
            else if (other.friends.Count >= MaxFriends) code = 4;
            else if (s.account.friends.Contains(other.account) || other.requests.Contains(s.account.account)) code = 11;
            else
            {
                code = 2;
                other.requests.Add(s.account.account);
                Session online = SessionOf(other);
                if (online != null) online.Send(Msg.GC_FRIEND_OP, new Writer().Int(12).Str(s.account.Name()));
            }
            if (answer) s.Send(Msg.GC_FRIEND_OP, new Writer().Int(code).Str(name));
        }

        void Reply(Session s, Reader r)
        {
            int op = r.Int();
            Account other = Find(r.Str());
            if (other == null || !s.account.requests.Remove(other.account)) return;
            bool accept = op == 1 && s.account.friends.Count < MaxFriends && other.friends.Count < MaxFriends;
            if (accept)
            {
                s.account.friends.Add(other.account);
                other.friends.Add(s.account.account);
            }
            Session online = SessionOf(other);
            if (online != null) online.Send(Msg.GC_FRIEND_OP, new Writer().Int(accept ? 5 : 6).Str(s.account.Name()));
            s.Send(Msg.GC_FRIEND_OP, new Writer().Int(10).Str(other.Name()));
            handlers[Msg.CG_FRIEND_LIST](s, null);
        }

        /// <summary>After login: the waiting friend requests, and where the friends are on the map.</summary>
        void SendRelations(Session s)
        {
            List<string> names = s.account.requests.ConvertAll(n => accounts[n].Name());
            if (names.Count > 0) s.Send(Msg.GC_FRIEND_ADD_TIP, new Writer().List(names, (w, n) => w.Str(n)));
            List<Account> friends = s.account.friends.ConvertAll(n => accounts[n]);
            // The furthest level a friend has cleared, and the friends who stand there.
            List<int> progress = friends.ConvertAll(Progress);
            int furthest = progress.Count > 0 ? progress.Max() : 0;
            if (friends.Count > 0)
                s.Send(Msg.GC_FRIEND_MAPLEVEL_PROGRESS_LIST, Players(new Writer().Int(furthest), friends.Where((f, i) => progress[i] == furthest).ToList()));
        }

        /// <summary>The last normal level (its task id) with a record, or the first level.</summary>
        int Progress(Account a)
        {
            int last = 1;
            foreach (KeyValuePair<int, int> record in a.records)
                if (record.Value > 0 && config.Get("TaskConfig", record.Key, "type") == 0) last = Math.Max(last, record.Key);
            return last;
        }

        /// <summary>A billboard's score: 1 the PK score; 2-4 the best record of the endless, gem and card levels.</summary>
        int Score(Account a, int type)
        {
            int best = type == 1 ? a.pkScore : 0;
            if (type > 1)
                foreach (KeyValuePair<int, int> record in a.records)
                    if (config.Get("TaskConfig", record.Key, "type") == type - 1) best = Math.Max(best, record.Value);
            return best;
        }

        /// <summary>Accounts by billboard score, best first; a score of 0 is not ranked.</summary>
        List<Account> Ranking(int type)
        {
            Dictionary<Account, int> scores = new Dictionary<Account, int>();
            foreach (Account a in accounts.Values)
            {
                int score = Score(a, type);
                if (score > 0) scores[a] = score;
            }
            List<Account> ranked = new List<Account>(scores.Keys);
            ranked.Sort((a, b) => scores[b].CompareTo(scores[a]));
            return ranked;
        }

        void SendRankReward(Session s, int type)
        {
            s.Send(Msg.GC_GET_BILLBOARD_REWARD, new Writer().Int(type).Int(Ranking(type).IndexOf(s.account) + 1).Int(s.account.rankRewards.Contains(type) ? 1 : 0));
        }

        /// <summary>
        /// Activity 1 signs in on the days of this month (status 0 later, 1 signed, 2 today, 3 a
        /// missed day to make up for 20 diamonds; day 0 the bonus for every day, 1 once taken);
        /// activity 2 gives a newbie reward a day for 7 days (0 not yet, 1 taken, 2 ready).
        /// </summary>
        void SendActivity(Session s, int type)
        {
            List<int[]> items = new List<int[]>();
            DateTime now = DateTime.Now;
            if (type == 1)
            {
                items.Add(new[] { 0, s.account.signed.Contains(0) ? 1 : 0, 2, 50 });
                for (int day = 1; day <= DateTime.DaysInMonth(now.Year, now.Month); day++)
                    items.Add(new[] { day, s.account.signed.Contains(day) ? 1 : day == now.Day ? 2 : day < now.Day ? 3 : 0, 1, 100 * day });
            }
            else if (type == 2)
            {
                int days = (int)(now - s.account.created).TotalDays + 1;
                for (int day = 1; day <= 7; day++)
                    items.Add(new[] { day, s.account.newbie.Contains(day) ? 1 : day <= days ? 2 : 0, 1, 500 * day, 2, 10 });
            }
            s.Send(Msg.GC_ACTIVITY_LIST, new Writer().Int(type).List(items, (w, i) =>
            {
                w.Int(i[0]).Short((i.Length - 2) / 2);
                for (int k = 2; k < i.Length; k += 2) w.Int(i[k]).Int(i[k + 1]);
                w.Int(i[1]);
            }));
        }

        void SignOn(Session s, Reader r)
        {
            int type = r.Int(), day = r.Int(), status = 0;
            DateTime now = DateTime.Now;
            if (type == 1)
            {
                int days = DateTime.DaysInMonth(now.Year, now.Month);
                if (day == 0 && !s.account.signed.Contains(0) && s.account.signed.Count == days)
                    Change(s, 5, new[] { 2, 50 });
                else if (day >= 1 && day <= now.Day && !s.account.signed.Contains(day) && (day == now.Day || s.account.diamond >= 20))
                    Change(s, 5, day == now.Day ? new[] { 1, 100 * day } : new[] { 1, 100 * day, 2, -20 });
                else
                    return;
                s.account.signed.Add(day);
                status = 1;
            }
            else if (type == 2)
            {
                if (s.account.newbie.Contains(day) || day > (int)(now - s.account.created).TotalDays + 1) return;
                s.account.newbie.Add(day);
                Change(s, 6, new[] { 1, 500 * day, 2, 10 });
                status = 1;
            }
            s.Send(Msg.GC_ACTIVITY_SIGN_ON, new Writer().Int(type).Int(day).Int(status));
        }
    }
}
