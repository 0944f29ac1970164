using System;
using System.Collections.Generic;

namespace GameServer
{
    /// <summary>The player's name, head, car skills, bag, shop, activation codes and the crowdfunding gift.</summary>
    public partial class Server
    {
        void AddCharacterHandlers()
        {
            handlers[Msg.CG_ASK_LOGIN_OK_LATER] = (s, r) =>
            {
                s.Send(Msg.GC_JD_REWARD, new Writer().Int(s.account.jdBuyer ? 1 : 0));
                SendTaskLists(s);
                SendRelations(s);
                s.Send(Msg.GC_ACTIVITY_TYPE_LIST, new Writer().Short(2).Int(1).Int(s.account.signed.Contains(DateTime.Now.Day) ? 0 : 1).Int(2).Int(0));
            };
            handlers[Msg.CG_CHANGE_NAME] = ChangeName;
            handlers[Msg.CG_CHANGE_ICON] = (s, r) =>
            {
                s.account.icon = r.Int();
                s.account.iconUrl = r.Str();
                s.Send(Msg.GC_CHANGE_ICON, new Writer().Int(s.account.icon).Str(s.account.iconUrl));
            };
            handlers[Msg.CG_CAR_SKILL_INLAY] = Inlay;
            handlers[Msg.CG_CAR_SKILL_TAKE_OFF] = (s, r) =>
            {
                Car car = s.account.NowCar();
                int slot = r.Int() - 1;
                if (car.skills[slot] > 0) car.bagSkills.Add(car.skills[slot]);
                car.skills[slot] = 0;
                SendCar(s, car);
            };
            handlers[Msg.CG_CAR_SKILL_COMPOUND] = Compound;
            // Activation codes are a licence check: the stand-in has no valid code and refuses every one.
            handlers[Msg.CG_ASK_ACTIVE] = (s, r) => s.Send(Msg.GC_ASK_ACTIVE, new Writer().Int(2));
            handlers[Msg.CG_CHARGE_BUY] = ChargeBuy;
            handlers[Msg.CG_JD_REWARD] = (s, r) =>
            {
                if (!s.account.jdBuyer) return;
                s.account.jdBuyer = false;
                Change(s, 8, new[] { 1, 10000 });
                s.Send(Msg.GC_JD_REWARD, new Writer().Int(0));
            };
            handlers[Msg.CG_CHAT] = Chat;
        }

        void ChangeName(Session s, Reader r)
        {
            string name = r.Str();
            foreach (Account other in accounts.Values)
                if (other != s.account && other.name == name)
                {
                    s.Send(Msg.GC_CHANGE_NAME, new Writer().Int(2).Str(name));
                    return;
                }
            s.account.name = name;
            s.Send(Msg.GC_CHANGE_NAME, new Writer().Int(1).Str(name));
        }

        void SendCar(Session s, Car car)
        {
            s.Send(Msg.GC_NOW_CAR_INFO, Account.CarList(new Writer(), new[] { car }));
        }

        /// <summary>A bag skill of the car goes into a slot; the skill it replaces goes back to the bag.</summary>
        void Inlay(Session s, Reader r)
        {
            Car car = s.account.NowCar();
            int slot = r.Int() - 1, skillType = r.Int(), skillId = r.Int();
            if (car.skills[slot] < 0 || !car.bagSkills.Remove(skillId)) return;
            if (car.skills[slot] > 0) car.bagSkills.Add(car.skills[slot]);
            car.skills[slot] = skillId;
            SendCar(s, car);
        }

        /// <summary>Enough pieces of a skill make the skill, which goes into the car's bag.</summary>
        void Compound(Session s, Reader r)
        {
            int itemId = r.Int();
            int need = config.Get("ItemConfig", itemId, "value2");
            if (s.account.Count(itemId) < need) return;
            Change(s, 2, new[] { itemId, -need });
            Car car = s.account.NowCar();
            car.bagSkills.Add(config.Get("ItemConfig", itemId, "value1"));
            SendCar(s, car);
        }

        /// <summary>Coins bought with diamonds at the prices of the config's CoinBuyConfig (goods ids from 0).</summary>
        void ChargeBuy(Session s, Reader r)
        {
            int type = r.Int(), goods = r.Int() + 1;
            if (type != 1 || goods > config.Count("CoinBuyConfig")) return;
            int cost = config.Get("CoinBuyConfig", goods, "needDiamond");
            if (s.account.diamond < cost) return;
            Change(s, 7, new[] { 1, config.Get("CoinBuyConfig", goods, "coinNum"), 2, -cost });
        }

        /// <summary>Chat lines; "additem ID COUNT" is the GM command that gives an item or currency.</summary>
        void Chat(Session s, Reader r)
        {
            string[] words = r.Str().Split(' ');
            if (words.Length == 3 && words[0] == "additem")
                Change(s, 0, new[] { int.Parse(words[1]), int.Parse(words[2]) });
        }

        /// <summary>Applies item changes (id, count pairs) to the account and tells the client with GC_HUMAN_RESOURCE_CHANGE.</summary>
        void Change(Session s, int opType, int[] changes)
        {
            List<BagItem> items = new List<BagItem>();
            for (int i = 0; i < changes.Length; i += 2)
            {
                s.account.Add(changes[i], changes[i + 1]);
                items.Add(new BagItem { itemId = changes[i], cnt = changes[i + 1] });
            }
            s.Send(Msg.GC_HUMAN_RESOURCE_CHANGE, new Writer().Int(opType).List(items, (w, b) => w.Int(b.index).Int(b.itemId).Int(b.cnt)));
        }
    }
}
