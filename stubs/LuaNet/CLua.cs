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

        /// <summary>Value at a global path, as type 'B' (bool, false for nil), 'S' (string), 'N' (double) or 'I' (int).</summary>
        public object this[string path, char type]
        {
            get
            {
                var v = lua[path];
                switch (type)
                {
                    case 'B': return v is bool ? (bool)v : v != null;
                    case 'S': return v == null ? null : Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture);
                    case 'N': return v == null ? 0.0 : Convert.ToDouble(v, System.Globalization.CultureInfo.InvariantCulture);
                    case 'I': return v == null ? 0 : Convert.ToInt32(v, System.Globalization.CultureInfo.InvariantCulture);
                    default: return v;
                }
            }
        }

        /// <summary>Whether entry <paramref name="key"/> of the table on top of the stack is a table.</summary>
        public bool FindTable(int key)
        {
            var s = lua.State;
            if (!s.IsTable(-1))
                return false;
            var t = s.RawGetInteger(-1, key);
            s.Pop(1);
            return t == KeraLua.LuaType.Table;
        }

        /// <summary>Pushes entry <paramref name="key"/> of the table on top of the stack (undone by Leave).</summary>
        public void Enter(int key)
        {
            lua.State.RawGetInteger(-1, key);
        }

        public void Leave()
        {
            lua.State.Pop(1);
        }

        /// <summary>Reads item <paramref name="index"/> (from 0) of the list on top of the stack; false when it is not a number.</summary>
        public bool Read(ref int item, int index)
        {
            var s = lua.State;
            s.RawGetInteger(-1, index + 1);
            bool ok = s.IsNumber(-1);
            if (ok)
                item = (int)s.ToNumber(-1);
            s.Pop(1);
            return ok;
        }

        /// <summary>Reads field <paramref name="key"/> of the table on top of the stack; false when it is not a number.</summary>
        public bool Read(ref int item, string key)
        {
            var s = lua.State;
            if (!s.IsTable(-1))
                return false;
            s.GetField(-1, key);
            bool ok = s.IsNumber(-1);
            if (ok)
                item = (int)s.ToNumber(-1);
            s.Pop(1);
            return ok;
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

        /// <summary>Calls the global function <paramref name="name"/> on the raw state: IntPtr arguments go in as
        /// light userdata and come back as IntPtr; strings, booleans and numbers as themselves; a Lua error throws.</summary>
        public static object[] Call(IntPtr luaState, string name, object[] args, int resultCount)
        {
            var state = KeraLua.Lua.FromIntPtr(luaState);
            var top = state.GetTop();
            if (state.GetGlobal(name) != KeraLua.LuaType.Function)
            {
                state.SetTop(top);
                throw new ArgumentException("Lua function not found: " + name);
            }
            args = args ?? new object[0];
            foreach (var a in args)
                Push(state, a);
            return Finish(state, state.PCall(args.Length, resultCount, 0), top, resultCount);
        }

        /// <summary>Runs a chunk on the raw state and returns its first <paramref name="resultCount"/> results (as Call).</summary>
        public static object[] Eval(IntPtr luaState, string chunk, int resultCount)
        {
            var state = KeraLua.Lua.FromIntPtr(luaState);
            var top = state.GetTop();
            var status = state.LoadString(chunk);
            if (status == KeraLua.LuaStatus.OK)
                status = state.PCall(0, resultCount, 0);
            return Finish(state, status, top, resultCount);
        }

        static object[] Finish(KeraLua.Lua state, KeraLua.LuaStatus status, int top, int resultCount)
        {
            if (status != KeraLua.LuaStatus.OK)
            {
                var msg = state.ToString(-1);
                state.SetTop(top);
                throw new InvalidOperationException("Lua: " + msg);
            }
            var results = new object[resultCount];
            for (int i = 0; i < resultCount; i++)
                results[i] = ToObject(state, top + 1 + i);
            state.SetTop(top);
            return results;
        }

        static void Push(KeraLua.Lua state, object a)
        {
            if (a == null)
                state.PushNil();
            else if (a is IntPtr)
                state.PushLightUserData((IntPtr)a);
            else if (a is bool)
                state.PushBoolean((bool)a);
            else if (a is string)
                state.PushString((string)a);
            else if (a is int || a is long || a is short || a is byte || a is uint)
                state.PushInteger(Convert.ToInt64(a));
            else if (a is double || a is float || a is decimal)
                state.PushNumber(Convert.ToDouble(a));
            else
                throw new ArgumentException("cannot pass " + a.GetType() + " to Lua");
        }

        static object ToObject(KeraLua.Lua state, int index)
        {
            switch (state.Type(index))
            {
                case KeraLua.LuaType.Boolean: return state.ToBoolean(index);
                case KeraLua.LuaType.LightUserData: return state.ToUserData(index);
                case KeraLua.LuaType.String: return state.ToString(index);
                case KeraLua.LuaType.Number: return state.IsInteger(index) ? (object)state.ToInteger(index) : state.ToNumber(index);
                default: return null;
            }
        }
    }
}
