using System;
using System.Collections.Generic;

namespace GameServer
{
    public class Car
    {
        public int carType, carId;
        public List<int> skills = new List<int>(), bagSkills = new List<int>();
    }

    public class BagItem
    {
        public int index, itemId, cnt;
    }

    /// <summary>A player's state, as GC_HUMAN_INFO carries it.</summary>
    public class Account
    {
        public string account, pwd, name = "", iconUrl = "";
        public int accType, diamond, coin, exp, honor, nowCarType = 1, pkScore, icon = 1, guideStep = 1;
        public bool loggedIn, jdBuyer;
        public Dictionary<int, int> records = new Dictionary<int, int>(), playCnts = new Dictionary<int, int>();
        public List<BagItem> bag = new List<BagItem>();
        public List<int> propSkills = new List<int>();
        public List<Car> cars = new List<Car>();
        // Friends and the accounts that asked to be one, by account.
        public List<string> friends = new List<string>(), requests = new List<string>();
        public List<int> rankRewards = new List<int>(), signed = new List<int>(), newbie = new List<int>();
        public DateTime created = DateTime.Now, played = DateTime.Now;

        /// <summary>The name others see: the nickname, or the account before one is set.</summary>
        public string Name()
        {
            return name == "" ? account : name;
        }

        public Car NowCar()
        {
            return cars.Find(c => c.carType == nowCarType);
        }

        public int Count(int itemId)
        {
            BagItem item = bag.Find(b => b.itemId == itemId);
            return item == null ? 0 : item.cnt;
        }

        /// <summary>Adds a count (or takes it, when negative) of a currency or a bag item.</summary>
        public void Add(int itemId, int cnt)
        {
            if (itemId == 1) coin += cnt;
            else if (itemId == 2) diamond += cnt;
            else if (itemId == 3) exp += cnt;
            else if (itemId == 4) honor += cnt;
            else
            {
                BagItem item = bag.Find(b => b.itemId == itemId);
                if (item == null) bag.Add(item = new BagItem { index = bag.Count + 1, itemId = itemId });
                item.cnt += cnt;
                if (item.cnt <= 0) bag.Remove(item);
            }
        }

        public Writer Info(Writer w)
        {
            // The day's play counts start again on a new day, as the client's day check does.
            if (played.Date != DateTime.Now.Date) playCnts.Clear();
            w.Int((int)DateTimeOffset.UtcNow.ToUnixTimeSeconds()).Str(account).Str(pwd).Int(accType).Str(name);
            w.Int(diamond).Int(coin).Int(exp).Int(honor);
            w.List(records, (x, p) => x.Int(p.Key).Int(p.Value)).List(playCnts, (x, p) => x.Int(p.Key).Int(p.Value));
            w.List(bag, (x, b) => x.Int(b.index).Int(b.itemId).Int(b.cnt)).Ints(propSkills).Int(nowCarType);
            CarList(w, cars);
            return w.Int(pkScore).Int(icon).Str(iconUrl).Int(guideStep);
        }

        public static Writer CarList(Writer w, ICollection<Car> cars)
        {
            return w.List(cars, (x, c) => x.Int(c.carType).Int(c.carId).Ints(c.skills).Ints(c.bagSkills));
        }
    }
}
