using System;
using System.Collections.Generic;

namespace GameServer
{
    /// <summary>
    /// PK races: two waiting players are matched with each other, or a player who asks for one
    /// races a robot; the server relays positions and missiles, and the first to finish wins.
    /// </summary>
    public partial class Server
    {
        const int PKScoreStep = 20;
        readonly List<Session> waiting = new List<Session>();
        // Each racing session's opponent (null for a robot).
        readonly Dictionary<Session, Session> opponents = new Dictionary<Session, Session>();

        void AddPKHandlers()
        {
            handlers[Msg.CG_ASK_PK_MATCHING] = (s, r) =>
            {
                r.Int();
                bool robot = r.Int() == 1;
                // A player who has not activated a car yet is not an opponent.
                Session other = waiting.Find(w => w != s && w.account != null && SessionOf(w.account) == w && w.account.NowCar() != null);
                waiting.Remove(s);
                if (other != null)
                {
                    waiting.Remove(other);
                    Match(s, other);
                    Match(other, s);
                }
                else if (robot)
                {
                    opponents[s] = null;
                    // The client gives a robot its skills.
                    s.Send(Msg.GC_ASK_PK_MATCHING, new Writer().Int(1).Str("Robot").Int(s.account.pkScore).Int(1).Ints(new int[0]));
                }
                else
                    waiting.Add(s);
            };
            handlers[Msg.CG_ASK_PLAY_GAME] = (s, r) => s.Send(Msg.GC_ASK_PLAY_GAME_REPLY, new Writer().Int(1));
            handlers[Msg.CG_PK_SEND_POS] = (s, r) => Relay(s, Msg.GC_PK_SEND_POS, new Writer().Int(r.Int()));
            handlers[Msg.CG_PK_FIRE_MISSILE] = (s, r) => Relay(s, Msg.GC_PK_FIRE_MISSILE, new Writer());
            handlers[Msg.CG_UP_MISSILE_RESULT] = (s, r) =>
            {
                Writer body = new Writer().Int(r.Int());
                Session other;
                // Against the robot, the hit comes back to the one who fired.
                if (opponents.TryGetValue(s, out other) && other == null) s.Send(Msg.GC_UP_MISSILE_RESULT, body);
                else Relay(s, Msg.GC_UP_MISSILE_RESULT, body);
            };
            handlers[Msg.CG_PK_SEND_SUCCESS] = (s, r) => EndPK(s);
            handlers[Msg.CG_QUICK_PK] = (s, r) =>
            {
                Session other;
                if (opponents.TryGetValue(s, out other) && other != null) EndPK(other);
                else if (opponents.Remove(s)) Score(s, false);
            };
        }

        void Match(Session s, Session other)
        {
            opponents[s] = other;
            Car car = other.account.NowCar();
            s.Send(Msg.GC_ASK_PK_MATCHING, new Writer().Int(0).Str(other.account.Name()).Int(other.account.pkScore).Int(car.carId).Ints(car.skills));
        }

        void Relay(Session s, int type, Writer body)
        {
            Session other;
            if (opponents.TryGetValue(s, out other) && other != null) other.Send(type, body);
        }

        /// <summary>The winner gains PK score and the loser loses it; both hear the result.</summary>
        void EndPK(Session winner)
        {
            Session loser;
            if (!opponents.TryGetValue(winner, out loser)) return;
            opponents.Remove(winner);
            Score(winner, true);
            if (loser != null && opponents.Remove(loser)) Score(loser, false);
        }

        void Score(Session s, bool win)
        {
            s.account.pkScore = Math.Max(0, s.account.pkScore + (win ? PKScoreStep : -PKScoreStep));
            s.Send(Msg.GC_PK_SEND_SUCCESS, new Writer().Int(win ? 1 : 0).Int(s.account.pkScore));
        }
    }
}
