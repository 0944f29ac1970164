/*
 * On Start, creates a Lua state, exposes the script folder as the global luaPath, runs Main.lua
 * from that folder, and calls its global GetValue with no arguments. Each returned value is
 * logged: tables are walked recursively as key/value pairs, and other values are logged with their
 * type.
 */
using UnityEngine;
using System.Collections;
using LuaInterface;
public class LuaConfigData : MonoBehaviour
{

	void Start ()
    {
        LuaState lua = new LuaState();

        string luaPath = Application.dataPath + "/uLua/MyLua/";

        // This is assigned before DoFile so that Main.lua can read luaPath while it runs.
        lua["luaPath"] = luaPath;

        Debug.Log("path = "+luaPath);
        string filePath = luaPath+"Main.lua";

        lua.DoFile(filePath);

        LuaFunction function = lua.GetFunction("GetValue");

        object[] myvalues = function.Call();

        // The results are already in myvalues, so the function reference can be released before
        // they are printed.
        function.Release();

        // The returned values are printed before the Lua state is closed, since a table among
        // them is read through it.
        PrintLua(myvalues);	

        lua.Close();
    }

    void PrintLua(object[] values)
    {
        foreach(object val in values)
        {
            // The check is an exact type match, so only LuaTable values are walked as tables.
            if(val.GetType() == typeof(LuaInterface.LuaTable))
            {
                LuaTable luaTable = (LuaTable)val;
                PrintLuaTable(luaTable);
            }
            else
            {
                Debug.Log(val.GetType() + ",  value = "+ val.ToString());
            }
        }
    }


    void PrintLuaTable(LuaTable table)
    {
        foreach (object key in table.Keys)
        {
            object val = table[key];
            if (val.GetType() == typeof(LuaInterface.LuaTable))
            {
                // Nested tables recurse, so their leaf entries are logged flat, without the parent
                // key.
                PrintLuaTable((LuaTable)val);
            }
            else
            {
                Debug.Log("key = " + key.ToString() + ", value = " + val.ToString());
            }
        }
    }
}
