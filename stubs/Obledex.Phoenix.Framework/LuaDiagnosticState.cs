// Stand-in for LuaNet.NLua_D (the runtime's diagnostic Lua state, not available): a Lua state of its own in which
// Phoenix.G is the object tree: Phoenix.G.A.B reads a value (a simple value comes back as itself, an object as a
// table whose __p names its path), Phoenix.G.A.B = v writes it; the runtime's Lua library is there too.
using System;
using System.Reflection;
using Obledex.Phoenix.Framework;

namespace LuaNet
{
    public class NLua_D : NLua
    {
        const string Bootstrap = @"
local kind, get, set = __D.Kind, __D.Get, __D.Set
local function child(p, k)
    if type(k) == 'number' then
        return p .. '[' .. tostring(math.tointeger(k) or k) .. ']'
    end
    return p .. '.' .. tostring(k)
end
local proxy
proxy = function(p)
    return setmetatable({ __p = p }, {
        __index = function(t, k)
            local path = child(p, k)
            local what = kind(path)
            if what == 'node' then return proxy(path) end
            if what == 'leaf' then return get(path) end
            return nil
        end,
        __newindex = function(t, k, v) set(child(p, k), v) end,
        __tostring = function(t) return p end,
    })
end
Phoenix = Phoenix or {}
Phoenix.G = proxy('Phoenix.G')
";

        public NLua_D()
        {
            LuaRuntime.SetLuaLibrary(this);
            var t = typeof(Bridge);
            RegisterFunction("__D.Kind", null, t.GetMethod(nameof(Bridge.Kind)));
            RegisterFunction("__D.Get", null, t.GetMethod(nameof(Bridge.Get)));
            RegisterFunction("__D.Set", null, t.GetMethod(nameof(Bridge.Set)));
            DoString(Bootstrap, "NLua_D");
        }

        public static class Bridge
        {
            /// <summary>"leaf" for a simple value, "node" for an object, "nil" for null or a path that leads nowhere.</summary>
            public static string Kind(string path)
            {
                object value;
                if (!Phoenix.TryGetObject(path, out value) || value == null)
                    return "nil";
                return GCollection.IsSimple(value.GetType()) ? "leaf" : "node";
            }

            public static object Get(string path)
            {
                var value = Phoenix.GetObject(path);
                return value is Enum ? value.ToString() : value;
            }

            public static void Set(string path, object value)
            {
                Phoenix.SetObject(path, value);
            }
        }
    }
}
