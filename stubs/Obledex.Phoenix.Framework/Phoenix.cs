// Stand-in for the Obledex.Phoenix object tree (Phoenix.G, controller runtime, not available): a tree of named
// nodes holding the objects and values that the plug-ins register; paths "Phoenix.G.A.B[0]" or "#A.B" reach
// into nodes, registered objects' properties/fields, lists, dictionaries and indexers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Dynamic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Obledex.Phoenix.Framework
{
    public static class Phoenix
    {
        internal static readonly GNode Root = new GNode("Phoenix.G");

        public static string Prefix_G => "Phoenix.G.";

        public static string Prefix_Sharp => "#";

        /// <summary>The short form of Prefix_G ("G.Ch0.State").</summary>
        public static string Brief_Prefix_G => "G.";

        /// <summary>Raised after a value was written through an accessor (SetMemberValue / SetObject).</summary>
        public static event EventHandler ValueChanged;

        public class ValueChangedEventArgs : EventArgs
        {
            public ValueChangedEventArgs(string rawPath, string path)
            {
                RawPath = rawPath;
                Path = path;
            }

            /// <summary>The path as the writer wrote it.</summary>
            public string RawPath { get; private set; }

            /// <summary>The normalised path (Phoenix.G....).</summary>
            public string Path { get; private set; }
        }

        internal static void RaiseValueChanged(MemberAccessor accessor)
        {
            ValueChanged?.Invoke(accessor, new ValueChangedEventArgs(accessor.PhoenixPath_Raw, accessor.PhoenixPath));
        }

        /// <summary>The root of the object tree, read and written without casts.</summary>
        public static dynamic G
        {
            get { return Root; }
        }

        /// <summary>The value at the path; null where the path leads nowhere (callers test for null).</summary>
        public static object GetObject(string path)
        {
            object value;
            return TryGetObject(path, out value) ? value : null;
        }

        public static bool TryGetObject(string path, out object value)
        {
            value = null;
            MemberAccessor accessor;
            if (!TryGetAccessor(path, out accessor))
                return false;
            try
            {
                value = accessor.GetMemberValue();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>Writes a value at the path; missing tree nodes on the way are made.</summary>
        public static void SetObject(string path, object value)
        {
            GetAccessor(path, true).SetMemberValue(value);
        }

        public static bool TrySetObject(string path, object value)
        {
            try
            {
                SetObject(path, value);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static MemberAccessor GetAccessor(string path)
        {
            return GetAccessor(path, false);
        }

        public static bool TryGetAccessor(string path, out MemberAccessor accessor)
        {
            try
            {
                accessor = GetAccessor(path, false);
                return true;
            }
            catch (Exception)
            {
                accessor = null;
                return false;
            }
        }

        internal static MemberAccessor GetAccessor(string path, bool create)
        {
            if (path == null)
                throw new ArgumentNullException(nameof(path));
            var raw = path;
            var steps = PathParser.Parse(StripPrefix(path));
            MemberAccessor acc = new RootAccessor(raw);
            foreach (var step in steps)
            {
                var owner = acc.GetMemberValue();
                if (owner == null)
                    throw new NullReferenceException("null value on the way: " + acc.PhoenixPath + " in " + raw);
                if (create && owner is GNode && !step.IsIndex)
                {
                    var node = (GNode)owner;
                    if (!node.Contains(step.Key.ToString()) && !ReferenceEquals(step, steps[steps.Count - 1]))
                        node[step.Key.ToString()] = new GNode(node.Path + "." + step.Key);
                }
                acc = MemberAccessor.Create(acc, owner, step, raw);
            }
            return acc;
        }

        internal static string StripPrefix(string path)
        {
            path = path.Trim();
            if (path.StartsWith(Prefix_G, StringComparison.Ordinal))
                return path.Substring(Prefix_G.Length);
            if (path == "Phoenix.G")
                return string.Empty;
            if (path.StartsWith(Prefix_Sharp, StringComparison.Ordinal))
                return path.Substring(Prefix_Sharp.Length);
            return path;
        }

        /// <summary>Converts a value to the type a member holds (strings by invariant culture).</summary>
        public static object ConvertTo(object value, Type type)
        {
            if (type == null || type == typeof(object))
                return value;
            if (value == null)
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type.IsInstanceOfType(value))
                return value;
            var target = Nullable.GetUnderlyingType(type) ?? type;
            if (target.IsEnum)
            {
                var s = value as string;
                return s != null ? Enum.Parse(target, s, true) : Enum.ToObject(target, Convert.ChangeType(value, Enum.GetUnderlyingType(target), CultureInfo.InvariantCulture));
            }
            if (value is string)
            {
                var conv = TypeDescriptor.GetConverter(target);
                if (conv.CanConvertFrom(typeof(string)))
                    return conv.ConvertFromInvariantString((string)value);
            }
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(target))
                return Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
            var c2 = TypeDescriptor.GetConverter(value.GetType());
            if (c2.CanConvertTo(target))
                return c2.ConvertTo(null, CultureInfo.InvariantCulture, value, target);
            throw new InvalidCastException(string.Format("cannot convert {0} to {1}", value.GetType(), type));
        }
    }

    /// <summary>The object tree's own entry points beside Phoenix.G.</summary>
    public static class G
    {
        /// <summary>Registers <paramref name="obj"/> under <paramref name="name"/> (a dotted name makes the nodes on the way).</summary>
        public static void AddObject(string name, object obj)
        {
            Phoenix.SetObject(name, obj);
        }

        public static void RemoveObject(string name)
        {
            Phoenix.Root.Remove(name);
        }

        public static MemberAccessor GetAccessor(string path)
        {
            return Phoenix.GetAccessor(path);
        }

        /// <summary>Every path of the object tree (without prefix): the entries under Phoenix.G and, below them,
        /// the public properties of the registered objects ("Ch0", "Ch0.Spindle", "Ch0.Spindle.S" ...).</summary>
        public static IEnumerable<string> GetGKeys()
        {
            return GCollection.WalkKeys();
        }
    }

    /// <summary>A node of the object tree: named children in the order they were added.</summary>
    public class GNode : DynamicObject, IEnumerable<KeyValuePair<string, object>>
    {
        readonly object sync = new object();
        readonly List<string> order = new List<string>();
        readonly Dictionary<string, object> children = new Dictionary<string, object>();

        public GNode(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }

        public int Count
        {
            get { lock (sync) return children.Count; }
        }

        public IList<string> Keys
        {
            get { lock (sync) return order.ToList(); }
        }

        public bool Contains(string name)
        {
            lock (sync) return children.ContainsKey(name);
        }

        public object this[string name]
        {
            get
            {
                lock (sync)
                {
                    object v;
                    if (children.TryGetValue(name, out v))
                        return v;
                }
                throw new KeyNotFoundException(Path + "." + name + " is not in the object tree");
            }
            set
            {
                lock (sync)
                {
                    if (!children.ContainsKey(name))
                        order.Add(name);
                    children[name] = value;
                }
            }
        }

        public object this[int index]
        {
            get { return this[index.ToString(CultureInfo.InvariantCulture)]; }
            set { this[index.ToString(CultureInfo.InvariantCulture)] = value; }
        }

        public bool TryGet(string name, out object value)
        {
            lock (sync) return children.TryGetValue(name, out value);
        }

        public bool Remove(string name)
        {
            lock (sync)
            {
                order.Remove(name);
                return children.Remove(name);
            }
        }

        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            if (TryGet(binder.Name, out result))
                return true;
            if (binder.Name == nameof(Count))
            {
                result = Count;
                return true;
            }
            // An object the runtime does not hold reads as null (callers test `null != G.ToolMagazine`).
            result = null;
            return true;
        }

        public override bool TrySetMember(SetMemberBinder binder, object value)
        {
            this[binder.Name] = value;
            return true;
        }

        public override bool TryGetIndex(GetIndexBinder binder, object[] indexes, out object result)
        {
            return TryGet(Convert.ToString(indexes[0], CultureInfo.InvariantCulture), out result);
        }

        public override bool TrySetIndex(SetIndexBinder binder, object[] indexes, object value)
        {
            this[Convert.ToString(indexes[0], CultureInfo.InvariantCulture)] = value;
            return true;
        }

        public override IEnumerable<string> GetDynamicMemberNames()
        {
            return Keys;
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            List<KeyValuePair<string, object>> items;
            lock (sync)
                items = order.Select(k => new KeyValuePair<string, object>(k, children[k])).ToList();
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public override string ToString()
        {
            return Path;
        }
    }

    internal class PathStep
    {
        public object Key;
        public bool IsIndex;
        public override string ToString() { return IsIndex ? "[" + (Key is string ? "\"" + Key + "\"" : Key) + "]" : "." + Key; }
    }

    internal static class PathParser
    {
        /// <summary>"A.B[0].C[\"k\"]" → A, B, [0], C, ["k"].</summary>
        public static List<PathStep> Parse(string path)
        {
            var steps = new List<PathStep>();
            int i = 0;
            var name = new StringBuilder();
            Action flush = () =>
            {
                if (name.Length > 0)
                {
                    steps.Add(new PathStep { Key = name.ToString().Trim() });
                    name.Clear();
                }
            };
            while (i < path.Length)
            {
                char c = path[i];
                if (c == '.')
                {
                    flush();
                    i++;
                }
                else if (c == '[')
                {
                    flush();
                    int end = FindClose(path, i);
                    var inner = path.Substring(i + 1, end - i - 1).Trim();
                    object key;
                    int n;
                    if (inner.Length >= 2 && (inner[0] == '"' || inner[0] == '\''))
                        key = inner.Substring(1, inner.Length - 2);
                    else if (int.TryParse(inner, NumberStyles.Integer, CultureInfo.InvariantCulture, out n))
                        key = n;
                    else
                        key = inner;
                    steps.Add(new PathStep { Key = key, IsIndex = true });
                    i = end + 1;
                }
                else
                {
                    name.Append(c);
                    i++;
                }
            }
            flush();
            return steps;
        }

        static int FindClose(string path, int open)
        {
            bool quoted = false;
            for (int i = open + 1; i < path.Length; i++)
            {
                if (path[i] == '"')
                    quoted = !quoted;
                else if (path[i] == ']' && !quoted)
                    return i;
            }
            throw new FormatException("unclosed [ in path " + path);
        }
    }
}
