// Stand-in for smaller Obledex.Phoenix.Framework services (controller runtime, not available): system task
// registry, the runtime's Lua library, dynamic-instance registry, lock dialogs and port mappings.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Obledex.Phoenix.Framework
{
    public class SystemTaskInfo
    {
        public SystemTaskInfo(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public bool IsWorking { get; set; }
    }

    /// <summary>The long-running system tasks (file loading, machining ...); the application refuses to close while one works.</summary>
    public class SystemTaskManager : IEnumerable<SystemTaskInfo>
    {
        static readonly SystemTaskManager instance = new SystemTaskManager();
        readonly List<SystemTaskInfo> tasks = new List<SystemTaskInfo>();

        public static SystemTaskManager Instance
        {
            get { return instance; }
        }

        public bool IsWorking
        {
            get { lock (tasks) return tasks.Any(t => t.IsWorking); }
        }

        public SystemTaskInfo Register(string name)
        {
            lock (tasks)
            {
                var t = tasks.FirstOrDefault(x => x.Name == name);
                if (t == null)
                    tasks.Add(t = new SystemTaskInfo(name));
                return t;
            }
        }

        public void Unregister(string name)
        {
            lock (tasks)
                tasks.RemoveAll(t => t.Name == name);
        }

        public IEnumerator<SystemTaskInfo> GetEnumerator()
        {
            lock (tasks)
                return tasks.ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>The runtime's library for Lua scripts: Phoenix.GetObject/SetObject/TryGetObject over the object tree, Log.Write.</summary>
    public static class LuaRuntime
    {
        public static LuaNet.NLua MainLua
        {
            get { return Runtime.Instance.MainLua; }
        }

        public static void SetLuaLibrary(LuaNet.NLua lua)
        {
            var t = typeof(LuaLibraryFunctions);
            lua.RegisterFunction("Phoenix.GetObject", null, t.GetMethod(nameof(LuaLibraryFunctions.GetObject)));
            lua.RegisterFunction("Phoenix.SetObject", null, t.GetMethod(nameof(LuaLibraryFunctions.SetObject)));
            lua.RegisterFunction("Phoenix.TryGetObject", null, t.GetMethod(nameof(LuaLibraryFunctions.TryGetObject)));
            lua.RegisterFunction("Log.Write", null, t.GetMethod(nameof(LuaLibraryFunctions.Write)));
        }

        public static class LuaLibraryFunctions
        {
            public static object GetObject(string path)
            {
                return Phoenix.GetObject(path);
            }

            public static void SetObject(string path, object value)
            {
                Phoenix.SetObject(path, value);
            }

            public static object TryGetObject(string path)
            {
                object v;
                return Phoenix.TryGetObject(path, out v) ? v : null;
            }

            public static void Write(string level, string text)
            {
                Obledex.Phoenix.LogService.Log.Write(level, text);
            }
        }
    }

    public static class DataManager
    {
        /// <summary>Objects whose [Dyn] members are read afresh each time, registered by name.</summary>
        public static class DynManager
        {
            static readonly Dictionary<string, object> instances = new Dictionary<string, object>();

            public static void RegisteDynInstance(string name, object instance)
            {
                lock (instances)
                    instances[name] = instance;
            }

            public static bool TryGetDynInstance(string name, out object instance)
            {
                lock (instances)
                    return instances.TryGetValue(name, out instance);
            }

            /// <summary>The [Dyn] members of a registered object.</summary>
            public static IEnumerable<MemberInfo> GetDynMembers(string name)
            {
                object inst;
                if (!TryGetDynInstance(name, out inst))
                    return Enumerable.Empty<MemberInfo>();
                return inst.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance).Where(m => m.IsDefined(typeof(DynAttribute), true)).ToList();
            }
        }
    }

    /// <summary>The host's blocking "please wait" dialog. Headless: the open locks are only counted.</summary>
    public static class LockForm
    {
        static readonly Dictionary<int, string> open = new Dictionary<int, string>();
        static int next;

        /// <summary>Opens a lock with <paramref name="text"/>; returns its id for Close.</summary>
        public static int Show(object owner, int timeoutMs, string text)
        {
            lock (open)
            {
                var id = ++next;
                open[id] = text;
                return id;
            }
        }

        public static void Close(int id)
        {
            lock (open)
                open.Remove(id);
        }

        public static IList<string> OpenTexts
        {
            get { lock (open) return open.Values.ToList(); }
        }
    }

    /// <summary>A value that an input port drives (the port is memory here).</summary>
    public class InPortMapping<T>
    {
        T value;

        public InPortMapping(T initial)
        {
            value = initial;
        }

        public string Port { get; set; }

        public T GetValue()
        {
            return value;
        }

        public void SetValue(T v)
        {
            value = v;
        }
    }

    /// <summary>A value that drives an output port (the port is memory here).</summary>
    public class OutPortMapping<T>
    {
        T value;

        public OutPortMapping(T initial)
        {
            value = initial;
        }

        public string Port { get; set; }

        public T GetValue()
        {
            return value;
        }

        public void SetValue(T v)
        {
            value = v;
        }
    }

    /// <summary>The unit system codes under the names the UI code compares UnitService.UnitSystem with.</summary>
    public static class EnumUnitSystem
    {
        public const int Metric = UnitSystem.Metric;
        public const int Inch = UnitSystem.Inch;
    }

    /// <summary>The unit system codes (another spelling of EnumUnitSystem).</summary>
    public static class UnitSystemType
    {
        public const int Metric = UnitSystem.Metric;
        public const int Inch = UnitSystem.Inch;
    }

    /// <summary>When a changed parameter takes effect (the EffectTime attribute).</summary>
    public enum EffectTimes
    {
        Now,
        Reloaded,
        Restart,
        RestartPower,
        /// <summary>The application restart ("Restart").</summary>
        RestartApp = Restart,
    }

    /// <summary>The [Attr] metadata of the member behind an accessor.</summary>
    public static class AttrService
    {
        /// <summary>Every key/value pair of the member's [Attr] attributes (a later attribute wins on a repeated key).</summary>
        public static Dictionary<string, object> GetAttrs(MemberAccessor accessor)
        {
            var attrs = new Dictionary<string, object>();
            if (accessor == null)
                return attrs;
            foreach (var attr in accessor.Attributes.OfType<Attr>())
                foreach (var kv in attr.Entries)
                    attrs[kv.Key] = kv.Value;
            return attrs;
        }
    }

    /// <summary>The [Param] group of the member behind an accessor.</summary>
    public static class ParamAttrService
    {
        /// <summary>The group ("Control", "Machine" ...), or null when the member is not a parameter.</summary>
        public static string GetAttr(MemberAccessor accessor)
        {
            var param = accessor == null ? null : accessor.Attributes.OfType<ParamAttribute>().FirstOrDefault();
            return param == null ? null : param.Group;
        }
    }

    /// <summary>The unit system codes that UnitService.UnitSystem holds (0 metric, 1 inch).</summary>
    public static class UnitSystem
    {
        public const int Metric = 0;
        public const int MetricSystem = Metric;
        public const int Inch = 1;
    }

    /// <summary>
    /// Conversion between the metric values the runtime keeps and the user's unit system (SLU): units with a map
    /// (metric unit, inch unit, metric per inch) are divided by the factor in the inch system.
    /// </summary>
    public static class UnitService
    {
        static readonly Dictionary<string, KeyValuePair<string, double>> maps = new Dictionary<string, KeyValuePair<string, double>>
        {
            { "mm", new KeyValuePair<string, double>("in", 25.4) },
            { "mm/min", new KeyValuePair<string, double>("in/min", 25.4) },
            { "um", new KeyValuePair<string, double>("mil", 25.4) },
        };

        /// <summary>UnitSystem.Metric or UnitSystem.Inch.</summary>
        public static int UnitSystem { get; set; }

        public static void AddUnitMap(string metricUnit, string inchUnit, double factor)
        {
            maps[metricUnit] = new KeyValuePair<string, double>(inchUnit, factor);
        }

        public static bool NeedToSLU(string unit)
        {
            return unit != null && maps.ContainsKey(unit);
        }

        public static double MetricToSLU(double value, string unit)
        {
            return UnitSystem == Framework.UnitSystem.Inch && NeedToSLU(unit) ? value / maps[unit].Value : value;
        }

        public static double MetricFromSLU(double value, string unit)
        {
            return UnitSystem == Framework.UnitSystem.Inch && NeedToSLU(unit) ? value * maps[unit].Value : value;
        }

        public static string MetricToSLU_Unit(string unit)
        {
            return UnitSystem == Framework.UnitSystem.Inch && NeedToSLU(unit) ? maps[unit].Key : unit;
        }

        /// <summary>A message whose "number unit" pieces are given in the user's unit system.</summary>
        public static string MetricToSLU_Msg(string msg)
        {
            if (msg == null || UnitSystem != Framework.UnitSystem.Inch)
                return msg;
            foreach (var unit in maps.Keys.OrderByDescending(k => k.Length))
            {
                msg = System.Text.RegularExpressions.Regex.Replace(msg, @"(-?\d+(\.\d+)?)\s*" + System.Text.RegularExpressions.Regex.Escape(unit) + @"(?![A-Za-z/])",
                    m => MetricToSLU(double.Parse(m.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture), unit).ToString(System.Globalization.CultureInfo.InvariantCulture) + maps[unit].Key);
            }
            return msg;
        }
    }

    /// <summary>An array value of the runtime (axis positions and the like).</summary>
    public class ArrayData<T> : IEnumerable<T>
    {
        readonly T[] items;

        public ArrayData(int length)
        {
            items = new T[length];
        }

        public ArrayData(T[] items)
        {
            this.items = items;
        }

        public int Length
        {
            get { return items.Length; }
        }

        public T this[int index]
        {
            get { return items[index]; }
            set { items[index] = value; }
        }

        public static implicit operator ArrayData<T>(T[] items)
        {
            return items == null ? null : new ArrayData<T>(items);
        }

        public static implicit operator T[](ArrayData<T> data)
        {
            return data == null ? null : data.items;
        }

        public IEnumerator<T> GetEnumerator()
        {
            return ((IEnumerable<T>)items).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }
}
