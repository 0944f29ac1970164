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
        public bool loggedIn;
        public Dictionary<int, int> records = new Dictionary<int, int>(), playCnts = new Dictionary<int, int>();
        public List<BagItem> bag = new List<BagItem>();
        public List<int> propSkills = new List<int>();
        public List<Car> cars = new List<Car>();

        public Writer Info(Writer w)
        {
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
