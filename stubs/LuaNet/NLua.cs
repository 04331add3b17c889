// Stand-in for LuaNet.NLua (the suite's own Lua wrapper, not available): each instance is one Lua state of the
// served NLua package; paths like "CNC.Axes[0].Name" are read as Lua expressions, tables come back as dictionaries.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace LuaNet
{
    public class NLua : IDisposable
    {
        static readonly Regex SimplePath = new Regex(@"^[A-Za-z_][A-Za-z0-9_]*(\.[A-Za-z_][A-Za-z0-9_]*)*$");

        readonly global::NLua.Lua lua;
        readonly object sync = new object();

        public NLua()
        {
            lua = new global::NLua.Lua();
            lua.State.Encoding = System.Text.Encoding.UTF8;
            lua.LoadCLRPackage();
        }

        /// <summary>The native state (lua_State*).</summary>
        public IntPtr LuaState
        {
            get { return lua.State.Handle; }
        }

        /// <summary>Value at a global path: "Name", "A.B.C" or a Lua expression such as "CNC.Axes[0]".
        /// Setting writes the value at the path.</summary>
        public object this[string path]
        {
            get
            {
                lock (sync)
                {
                    if (SimplePath.IsMatch(path))
                        return lua[path];
                    var ret = lua.DoString("return " + path);
                    return ret != null && ret.Length > 0 ? ret[0] : null;
                }
            }
            set
            {
                lock (sync)
                {
                    lua[path] = value;
                }
            }
        }

        /// <summary>Runs a file; the program's backslash paths are opened by the native Lua here, so they go as '/' where that is the separator.</summary>
        public object[] DoFile(string fileName)
        {
            lock (sync) return lua.DoFile(System.IO.Path.DirectorySeparatorChar == '/' ? fileName.Replace('\\', '/') : fileName);
        }

        public object[] DoString(string chunk)
        {
            lock (sync) return lua.DoString(chunk);
        }

        public object[] DoString(string chunk, string chunkName)
        {
            lock (sync) return lua.DoString(chunk, chunkName);
        }

        /// <summary>Calls a Lua function value (or the global function named by a string).</summary>
        public object[] CallFunction(object function, params object[] args)
        {
            lock (sync)
            {
                var fn = function as global::NLua.LuaFunction ?? (function is string ? lua.GetFunction((string)function) : null);
                if (fn == null)
                    throw new ArgumentException("not a Lua function: " + function);
                return fn.Call(args ?? new object[0]);
            }
        }

        public object GetFunction(string path)
        {
            lock (sync) return lua.GetFunction(path);
        }

        public object RegisterFunction(string path, object target, MethodBase function)
        {
            lock (sync)
            {
                EnsureParentTables(path);
                return lua.RegisterFunction(path, target, function);
            }
        }

        /// <summary>Entry <paramref name="key"/> of a table; a dotted string key walks nested tables.</summary>
        public object FindTable(object table, object key)
        {
            var t = table as global::NLua.LuaTable;
            if (t == null || key == null)
                return null;
            lock (sync)
            {
                var s = key as string;
                if (s == null || !s.Contains("."))
                    return t[key];
                object cur = t;
                foreach (var part in s.Split('.'))
                {
                    var ct = cur as global::NLua.LuaTable;
                    if (ct == null)
                        return null;
                    cur = ct[part];
                }
                return cur;
            }
        }

        /// <summary>The entries of a table (nested tables stay tables); null for anything else.</summary>
        public Dictionary<object, object> GetTableItems(object table)
        {
            var t = table as global::NLua.LuaTable;
            if (t == null)
                return null;
            lock (sync)
            {
                var dict = new Dictionary<object, object>();
                // through the table itself: it may belong to another Lua state than this one
                foreach (var key in t.Keys)
                    dict[key] = t[key];
                return dict;
            }
        }

        public Dictionary<object, object> GetTableItemsByPath(string path)
        {
            return GetTableItems(this[path]);
        }

        public static bool IsLuaTable(object value)
        {
            return value is global::NLua.LuaTable;
        }

        public static bool IsLuaFunction(object value)
        {
            return value is global::NLua.LuaFunction;
        }

        public void Dispose()
        {
            lua.Dispose();
        }

        void EnsureParentTables(string path)
        {
            var parts = path.Split('.');
            var prefix = "";
            for (int i = 0; i < parts.Length - 1; i++)
            {
                prefix = i == 0 ? parts[0] : prefix + "." + parts[i];
                lua.DoString(prefix + " = " + prefix + " or {}");
            }
        }
    }

    /// <summary>Marks a method that LUA_CLR.RegistFunctionsWithTag makes callable from Lua.</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public class LuaFunctionAttribute : Attribute
    {
        public LuaFunctionAttribute()
        {
        }

        public LuaFunctionAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    public static class LUA_CLR
    {
        /// <summary>Registers every [LuaFunction] method of <paramref name="type"/> as tag.Method (bound to target).</summary>
        public static void RegistFunctionsWithTag(NLua lua, Type type, object target, string tag)
        {
            const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
            foreach (var method in type.GetMethods(flags))
            {
                var attr = method.GetCustomAttributes(typeof(LuaFunctionAttribute), true).FirstOrDefault() as LuaFunctionAttribute;
                if (attr == null)
                    continue;
                var name = string.IsNullOrEmpty(attr.Name) ? method.Name : attr.Name;
                var path = string.IsNullOrEmpty(tag) ? name : tag + "." + name;
                lua.RegisterFunction(path, method.IsStatic ? null : target, method);
            }
        }
    }

    public static class LuaManager
    {
        static readonly Dictionary<string, NLua> states = new Dictionary<string, NLua>();

        /// <summary>The Lua state of the given name, made on first request.</summary>
        public static NLua Create(string name)
        {
            lock (states)
            {
                NLua lua;
                if (!states.TryGetValue(name ?? "", out lua))
                {
                    lua = new NLua();
                    states[name ?? ""] = lua;
                }
                return lua;
            }
        }
    }
}
