// uLua's LuaInterface (LuaState, LuaFunction, LuaTable, LuaScriptMgr, ObjectTranslator,
// CodeGeneration), handed on to the NuGet package NLua. Tables and functions that NLua returns
// come back wrapped in these types.
using System;
using System.Collections;
using System.IO;
using System.Reflection;

namespace LuaInterface
{
    public class LuaState : IDisposable
    {
        internal readonly NLua.Lua lua = new NLua.Lua();

        public LuaState()
        {
            lua.State.Encoding = System.Text.Encoding.UTF8;
        }

        public object this[string fullPath]
        {
            get { return Wrap(lua[fullPath]); }
            set { lua[fullPath] = value; }
        }

        public object[] DoFile(string fileName) { return WrapAll(lua.DoFile(fileName)); }
        public LuaFunction GetFunction(string fullPath) { return (LuaFunction)Wrap(lua.GetFunction(fullPath)); }
        public void Close() { lua.Close(); }
        public void Dispose() { lua.Dispose(); }

        internal static object Wrap(object value)
        {
            if (value is NLua.LuaTable) return new LuaTable((NLua.LuaTable)value);
            if (value is NLua.LuaFunction) return new LuaFunction((NLua.LuaFunction)value);
            return value;
        }

        internal static object[] WrapAll(object[] values)
        {
            if (values == null) return new object[0];
            for (int i = 0; i < values.Length; i++) values[i] = Wrap(values[i]);
            return values;
        }
    }

    public class LuaFunction
    {
        internal readonly NLua.LuaFunction function;
        public LuaFunction(NLua.LuaFunction function) { this.function = function; }
        public object[] Call(params object[] args) { return LuaState.WrapAll(function.Call(args)); }
        public void Release() { function.Dispose(); }
    }

    public class LuaTable
    {
        internal readonly NLua.LuaTable table;
        public LuaTable(NLua.LuaTable table) { this.table = table; }

        /// <summary>The table's length: the number of its entries 1..n.</summary>
        public int Count
        {
            get
            {
                int n = 0;
                while (table[n + 1] != null) n++;
                return n;
            }
        }

        public ICollection Keys { get { return table.Keys; } }
        public object this[string field] { get { return LuaState.Wrap(table[field]); } }
        public object this[int field] { get { return LuaState.Wrap(table[field]); } }
        public object this[object field] { get { return LuaState.Wrap(table[field]); } }
    }

    /// <summary>Reads Lua values off an interpreter's stack.</summary>
    public class ObjectTranslator
    {
        readonly NLua.Lua lua;
        public ObjectTranslator(LuaState state) { lua = state.lua; }

        /// <summary>
        /// The luaState argument is ignored, and the value is read from the stack of the state this
        /// translator was built with. uLua reads the stack of the state that is passed in.
        /// </summary>
        public LuaFunction getFunction(IntPtr luaState, int index)
        {
            lua.State.PushCopy(index);
            return (LuaFunction)LuaState.Wrap(lua.Pop());
        }

        public LuaTable getTable(IntPtr luaState, int index)
        {
            lua.State.PushCopy(index);
            return (LuaTable)LuaState.Wrap(lua.Pop());
        }
    }

    /// <summary>Makes delegates and class instances that call Lua, through NLua's own generator.</summary>
    public class CodeGeneration
    {
        static readonly CodeGeneration instance = new CodeGeneration();
        readonly object generator;
        readonly Type generatorType = typeof(NLua.Lua).Assembly.GetType("NLua.CodeGeneration");

        CodeGeneration()
        {
            generator = generatorType.GetProperty("Instance", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(null);
        }

        public static CodeGeneration Instance { get { return instance; } }

        public Delegate GetDelegate(Type delegateType, LuaFunction luaFunc)
        {
            return (Delegate)Invoke("GetDelegate", delegateType, luaFunc.function);
        }

        public object GetClassInstance(Type klass, LuaTable luaTable)
        {
            return Invoke("GetClassInstance", klass, luaTable.table);
        }

        object Invoke(string method, Type type, object value)
        {
            return generatorType.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(generator, new[] { type, value });
        }
    }
}

/// <summary>
/// The game's Lua scripts, read from the uLua folder under Application.dataPath.
/// </summary>
public class LuaScriptMgr
{
    readonly LuaInterface.LuaState state = new LuaInterface.LuaState();

    public object[] DoFile(string fileName)
    {
        return state.DoFile(Path.Combine(UnityEngine.Application.dataPath, "uLua", fileName));
    }

    public LuaInterface.LuaFunction GetLuaFunction(string name)
    {
        return state.GetFunction(name);
    }
}
