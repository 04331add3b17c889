// Stand-in for Obledex.Phoenix.MotionControl.ParseEngine.EngineLua (the parse engine's Lua host, not available):
// a Lua state that runs an engine script; its functions are called on the raw state, so native handles (lua
// states, pipelines, memory) pass as light userdata, and a native function address it returns becomes a delegate.
using System;
using System.Runtime.InteropServices;

namespace Obledex.Phoenix.MotionControl.ParseEngine
{
    /// <summary>The native IsIdle(pipeline) of a parse-engine pipeline.</summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate bool PipeLineIsIdleDele(IntPtr pipeline);

    public class EngineLua : LuaNet.CLua
    {
        /// <summary>A state that runs the engine script <paramref name="path"/>.</summary>
        public EngineLua(string path, bool isDataState) : this(isDataState)
        {
            ScriptPath = path;
            DoFile(path);
        }

        /// <summary>An empty state; a data state carries settings to the engine.</summary>
        public EngineLua(bool isDataState)
        {
            IsDataState = isDataState;
        }

        public string ScriptPath { get; private set; }

        public bool IsDataState { get; private set; }

        /// <summary>Calls the script's global function <paramref name="name"/>; returns <paramref name="resultCount"/> results.</summary>
        public new object[] CallLuaFunction(string name, object[] args, int resultCount)
        {
            return LuaNet.CLuaDLL.Call(LuaState, name, args, resultCount);
        }

        /// <summary>Runs <paramref name="code"/>, which returns a native function address, and wraps it as <paramref name="type"/>.</summary>
        public Delegate GetDelegate(string code, Type type)
        {
            var result = LuaNet.CLuaDLL.Eval(LuaState, code, 1)[0];
            IntPtr address = result is IntPtr ? (IntPtr)result : (result is long ? new IntPtr((long)result) : IntPtr.Zero);
            if (address == IntPtr.Zero)
                throw new InvalidOperationException("no native function from: " + code);
            return Marshal.GetDelegateForFunctionPointer(address, type);
        }
    }
}
