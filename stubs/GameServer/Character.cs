using System;
using System.Collections.Generic;

namespace GameServer
{
    /// <summary>The player's name, head, races, cars and their skills, bag, shop, guide step, activation codes and the crowdfunding gift.</summary>
    public partial class Server
    {
        void AddCharacterHandlers()
        {
            handlers[Msg.CG_ASK_LOGIN_OK_LATER] = (s, r) =>
            {
                s.Send(Msg.GC_JD_REWARD, new Writer().Int(s.account.jdBuyer ? 1 : 0));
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
                if (car == null) return;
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
            handlers[Msg.CG_PLAY_GAME_RESULT] = PlayResult;
            handlers[Msg.CG_CAR_UP] = CarUp;
            handlers[Msg.CG_SKILL_LV_UP] = SkillUp;
            handlers[Msg.CG_CAR_USE] = (s, r) =>
            {
                // The client uses only a car it owns: one the account lacks has just been bought there.
                int carType = r.Int();
                if (s.account.cars.Find(c => c.carType == carType) == null)
                {
                    int coin = config.Get("CarQrcodeConfig", carType, "costCoin");
                    if (coin != 0) s.account.coin -= coin;
                    else s.account.diamond -= config.Get("CarQrcodeConfig", carType, "costDiamond");
                    s.account.cars.Add(config.NewCar(carType));
                }
                s.account.nowCarType = carType;
                s.Send(Msg.GC_CAR_USE_RESULT, new Writer().Int(carType));
            };
            handlers[Msg.CG_SET_GUIDSTEP] = (s, r) =>
            {
                s.account.guideStep = r.Int();
                s.Send(Msg.GC_SET_GUIDSTEP, new Writer().Int(s.account.guideStep));
            };
        }

        /// <summary>
        /// A race the client has rewarded already: its coins and experience, the level's honor, the
        /// record (a normal level keeps its best, or 1 for a first clear without a score; the others
        /// keep the last) and the day's play count. The client expects no answer.
        /// </summary>
        void PlayResult(Session s, Reader r)
        {
            int taskId = r.Int(), coin = r.Int(), exp = r.Int(), value = r.Int(), record, plays;
            Account a = s.account;
            a.records.TryGetValue(taskId, out record);
            a.coin += coin;
            a.exp += exp;
            a.honor += config.Get("TaskConfig", taskId, record == 0 ? "firstHonor" : "againHonor");
            if (config.Get("TaskConfig", taskId, "type") != 0) a.records[taskId] = value;
            else if (record == 0) a.records[taskId] = config.Get("TaskConfig", taskId, "isScore") == 1 ? value : 1;
            else a.records[taskId] = Math.Max(record, value);
            int canPlayId = config.Get("TaskConfig", taskId, "canPlayId");
            a.played = DateTime.Now;
            a.playCnts.TryGetValue(canPlayId, out plays);
            a.playCnts[canPlayId] = plays + 1;
        }

        /// <summary>A level-up (1) or an evolve (2) of the current car at its row's costs; an evolve opens the new grade's slots.</summary>
        void CarUp(Session s, Reader r)
        {
            int type = r.Int();
            Car car = s.account.NowCar();
            if (car == null) return;
            Account a = s.account;
            int next = config.Get("CarConfig", car.carId, type == 1 ? "lvUpNextId" : "jjUpNextId");
            int coin = config.Get("CarConfig", car.carId, type == 1 ? "lvUpNeedCoin" : "jjUpNeedCoin");
            int need = config.Get("CarConfig", car.carId, type == 1 ? "lvUpNeedExp" : "jjUpNeedHonor");
            if (next == 0 || a.coin < coin || (type == 1 ? a.exp : a.honor) < need) return;
            a.coin -= coin;
            if (type == 1) a.exp -= need;
            else a.honor -= need;
            car.carId = next;
            for (int slot = 0; slot < config.Get("CarConfig", next, "skillSlotCnt"); slot++)
                if (car.skills[slot] < 0) car.skills[slot] = 0;
            s.Send(Msg.GC_CAR_UP_RESULT, new Writer().Int(type).Int(a.coin).Int(a.exp).Int(a.honor));
            SendCar(s, car);
        }

        /// <summary>A skill one level up at its row's cost: 1 a slot of the current car, 2 its bag skill of a type, 3 a prop skill.</summary>
        void SkillUp(Session s, Reader r)
        {
            int type = r.Int(), index = r.Int(), skillId = r.Int();
            Account a = s.account;
            Car car = a.NowCar();
            List<int> skills = type == 3 ? a.propSkills : car == null ? null : type == 1 ? car.skills : car.bagSkills;
            if (skills == null) return;
            int at = type == 2 ? skills.FindIndex(id => config.Get("SkillConfig", id, "type") == index) : index - 1;
            int next = config.Get("SkillConfig", skillId, "lvUpNextId"), cost = config.Get("SkillConfig", skillId, "lvUpNeedCoin");
            if (at < 0 || at >= skills.Count || skills[at] != skillId || next == 0 || a.coin < cost) return;
            a.coin -= cost;
            skills[at] = next;
            s.Send(Msg.GC_SKILL_LV_UP_RESULT, new Writer().Int(type).Int(index).Int(next).Int(a.coin));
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
            if (car == null || car.skills[slot] < 0 || !car.bagSkills.Remove(skillId)) return;
            if (car.skills[slot] > 0) car.bagSkills.Add(car.skills[slot]);
            car.skills[slot] = skillId;
            SendCar(s, car);
        }

        /// <summary>Enough pieces of a skill make the skill, which goes into the car's bag.</summary>
        void Compound(Session s, Reader r)
        {
            int itemId = r.Int();
            int need = config.Get("ItemConfig", itemId, "value2");
            Car car = s.account.NowCar();
            if (car == null || s.account.Count(itemId) < need) return;
            Change(s, 2, new[] { itemId, -need });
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
