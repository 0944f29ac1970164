/*
 * Two small adapters bound to an ObjectTranslator and a target type. Each reads the Lua value at a
 * stack position through the translator and passes it to the CodeGeneration singleton, which
 * builds a delegate of that type or an instance of that class.
 */
using UnityEngine;
using System;
using LuaInterface;

namespace LuaInterface
{
    class DelegateGenerator
    {
        ObjectTranslator translator;
        Type delegateType;

        public DelegateGenerator(ObjectTranslator translator, Type delegateType)
        {
            this.translator = translator;
            this.delegateType = delegateType;
        }

        /// <summary>
        /// stackPos indexes the Lua stack of luaState; the value there is read as a function.
        /// </summary>
        public object extractGenerated(IntPtr luaState, int stackPos)
        {
            return CodeGeneration.Instance.GetDelegate(delegateType, translator.getFunction(luaState, stackPos));
        }
    }

    class ClassGenerator
    {
        ObjectTranslator translator;
        Type klass;

        public ClassGenerator(ObjectTranslator translator, Type klass)
        {
            this.translator = translator;
            this.klass = klass;
        }

        /// <summary>
        /// Same pattern as for delegates, but the Lua value is read as a table.
        /// </summary>
        public object extractGenerated(IntPtr luaState, int stackPos)
        {
            return CodeGeneration.Instance.GetClassInstance(klass, translator.getTable(luaState, stackPos));
        }
    }
}
