using System;
using System.Collections.Generic;
using System.IO;

namespace GameServer
{
    /// <summary>
    /// The rows of the game's Main.lua that the server needs, read through NLua.
    /// </summary>
    public class Config : IDisposable
    {
        readonly NLua.Lua lua = new NLua.Lua();
        readonly NLua.LuaFunction getConfig;

        Config(string mainLua)
        {
            lua.State.Encoding = System.Text.Encoding.UTF8;
            lua.DoFile(mainLua);
            getConfig = lua.GetFunction("GetConfig");
        }

        /// <summary>Main.lua under the game's src/uLua folder, found upwards from the server's folder or the current one.</summary>
        public static Config Load()
        {
            foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
                for (string dir = start; dir != null; dir = Path.GetDirectoryName(dir))
                {
                    string path = Path.Combine(dir, "src", "uLua", "MyLua", "Main.lua");
                    if (File.Exists(path)) return new Config(path);
                }
            throw new FileNotFoundException("src/uLua/MyLua/Main.lua");
        }

        /// <summary>Row id's field of a config table (ids start at 1).</summary>
        public int Get(string table, int id, string field)
        {
            NLua.LuaTable rows = (NLua.LuaTable)getConfig.Call(table)[0];
            return Convert.ToInt32(((NLua.LuaTable)rows[id])[field]);
        }

        public int Count(string table)
        {
            return ((NLua.LuaTable)getConfig.Call(table)[0]).Keys.Count;
        }

        /// <summary>A new player, as a fresh install starts: coins, experience and the default prop skills; the first car is bought on the client.</summary>
        public Account NewAccount(string name, string pwd, int accType)
        {
            Account account = new Account { account = name, pwd = pwd, accType = accType, coin = 10000, exp = 2000, pkScore = 1000 };
            account.propSkills.AddRange(new[] { 1, 12, 23, 34, 45 });
            return account;
        }

        /// <summary>A car as the client's purchase makes it: the type's first id and its three default slots.</summary>
        public Car NewCar(int carType)
        {
            Car car = new Car { carType = carType, carId = Get("CarQrcodeConfig", carType, "carId") };
            for (int slot = 1; slot <= 3; slot++) car.skills.Add(Get("CarQrcodeConfig", carType, "defaultSkill" + slot));
            return car;
        }

        public void Dispose() { lua.Dispose(); }
    }
}
