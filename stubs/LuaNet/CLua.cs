// Stand-in for LuaNet.CLua / CLuaDLL (the suite's raw Lua-state wrapper, not available): a KeraLua state from the
// served NLua package, with the native calls the callers make on its handle.
using System;

namespace LuaNet
{
    public class CLua : IDisposable
    {
        readonly global::NLua.Lua lua;

        public CLua()
        {
            lua = new global::NLua.Lua();
            lua.State.Encoding = System.Text.Encoding.UTF8;
        }

        /// <summary>The native state (lua_State*).</summary>
        public IntPtr LuaState
        {
            get { return lua.State.Handle; }
        }

        public object[] DoString(string chunk)
        {
            return lua.DoString(chunk);
        }

        public object[] DoFile(string fileName)
        {
            return lua.DoFile(fileName);
        }

        public object this[string path]
        {
            get { return lua[path]; }
            set { lua[path] = value; }
        }

        /// <summary>Writes a value at a global path such as "Table.Field".</summary>
        public void SetValue(string path, object value)
        {
            lua[path] = value;
        }

        /// <summary>Calls the global function <paramref name="name"/>; returns at most <paramref name="resultCount"/> results.</summary>
        public object[] CallLuaFunction(string name, object[] args, int resultCount)
        {
            var fn = lua.GetFunction(name);
            if (fn == null)
                throw new ArgumentException("Lua function not found: " + name);
            var ret = fn.Call(args ?? new object[0]) ?? new object[0];
            if (ret.Length > resultCount)
                Array.Resize(ref ret, resultCount);
            return ret;
        }

        public void Dispose()
        {
            lua.Dispose();
        }
    }

    /// <summary>Raw Lua C API calls on a state handle.</summary>
    public static class CLuaDLL
    {
        /// <summary>Runs a chunk; returns 0 on success, else the Lua error code.</summary>
        public static int DoString(IntPtr luaState, string chunk)
        {
            var state = KeraLua.Lua.FromIntPtr(luaState);
            var status = state.LoadString(chunk);
            if (status != KeraLua.LuaStatus.OK)
                return (int)status;
            return (int)state.PCall(0, -1, 0);
        }

        /// <summary>Pushes the global <paramref name="name"/> onto the stack.</summary>
        public static void GetGlobal(IntPtr luaState, string name)
        {
            KeraLua.Lua.FromIntPtr(luaState).GetGlobal(name);
        }

        public static void Pop(IntPtr luaState, int count)
        {
            KeraLua.Lua.FromIntPtr(luaState).Pop(count);
        }
    }
}
