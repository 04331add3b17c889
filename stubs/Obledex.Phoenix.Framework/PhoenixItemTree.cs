// Stand-in for the Obledex.Phoenix runtime's object-tree items (controller runtime, not available): Phoenix.G seen
// as IPhoenixObject items. Tree nodes and the runtime's own objects are objects, collections are containers,
// values (and library objects) are properties, public methods are methods, and an object met again on the way
// down is a reference to the path where it was met first.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Obledex.Phoenix.Extensions.PhoenixItem;

namespace Obledex.Phoenix.Framework
{
    internal static class PhoenixItemTree
    {
        /// <summary>Below this depth objects are shown as properties (their text), not opened.</summary>
        const int MaxDepth = 8;

        internal class Chain
        {
            public object Value;
            public string Path;
            public Chain Parent;
            public int Depth;

            public string Find(object value)
            {
                for (var c = this; c != null; c = c.Parent)
                    if (ReferenceEquals(c.Value, value))
                        return c.Path;
                return null;
            }
        }

        internal class Item : IPhoenixItem
        {
            readonly object view;

            public Item(PhoenixItemType type, string path, object view)
            {
                Type = type;
                Path = path;
                this.view = view;
            }

            public PhoenixItemType Type { get; private set; }

            public string Path { get; private set; }

            public T GetItem<T>() where T : class
            {
                return view as T;
            }
        }

        internal class ObjectItem : IPhoenixObject
        {
            readonly Chain chain;

            public ObjectItem(object value, string path, Chain parent)
            {
                chain = new Chain { Value = value, Path = path, Parent = parent, Depth = parent == null ? 0 : parent.Depth + 1 };
            }

            public IEnumerable<KeyValuePair<string, IPhoenixItem>> SubItems
            {
                get
                {
                    var list = new List<KeyValuePair<string, IPhoenixItem>>();
                    var node = chain.Value as GNode;
                    if (node != null)
                    {
                        foreach (var kv in node)
                        {
                            var v = kv.Value;
                            list.Add(new KeyValuePair<string, IPhoenixItem>(kv.Key,
                                MakeItem(chain.Path + "." + kv.Key, () => v, v == null ? typeof(object) : v.GetType(), chain)));
                        }
                        return list;
                    }
                    var type = chain.Value.GetType();
                    foreach (var p in type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.GetIndexParameters().Length == 0))
                    {
                        var prop = p;
                        var target = chain.Value;
                        Func<object> get = prop.GetGetMethod() == null ? null : (() => prop.GetValue(target, null));
                        list.Add(new KeyValuePair<string, IPhoenixItem>(prop.Name, MakeItem(chain.Path + "." + prop.Name, get, prop.PropertyType, chain)));
                    }
                    foreach (var m in type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).Where(m => !m.IsSpecialName))
                    {
                        var path = chain.Path + "." + m.Name;
                        if (list.Any(kv => kv.Key == m.Name))
                            continue;
                        list.Add(new KeyValuePair<string, IPhoenixItem>(m.Name, new Item(PhoenixItemType.Method, path, new MethodItem(m.ReturnType))));
                    }
                    return list;
                }
            }
        }

        internal class ContainerItem : IPhoenixContainer
        {
            readonly Chain chain;

            public ContainerItem(object value, string path, Chain parent)
            {
                chain = new Chain { Value = value, Path = path, Parent = parent, Depth = parent == null ? 0 : parent.Depth + 1 };
            }

            public IList<IPhoenixItem> SubItems
            {
                get
                {
                    var list = new List<IPhoenixItem>();
                    if (chain.Value is IDictionary)
                        return list;
                    int i = 0;
                    foreach (var v in ((IEnumerable)chain.Value).Cast<object>().ToList())
                    {
                        var item = v;
                        list.Add(MakeItem(chain.Path + "[" + i.ToString(CultureInfo.InvariantCulture) + "]", () => item, item == null ? typeof(object) : item.GetType(), chain));
                        i++;
                    }
                    return list;
                }
            }

            public IEnumerable<KeyValuePair<object, IPhoenixItem>> Indexer
            {
                get
                {
                    var list = new List<KeyValuePair<object, IPhoenixItem>>();
                    var dict = chain.Value as IDictionary;
                    if (dict == null)
                        return list;
                    foreach (DictionaryEntry e in dict.Cast<DictionaryEntry>().ToList())
                    {
                        var v = e.Value;
                        var key = e.Key is string ? "\"" + e.Key + "\"" : Convert.ToString(e.Key, CultureInfo.InvariantCulture);
                        list.Add(new KeyValuePair<object, IPhoenixItem>(e.Key, MakeItem(chain.Path + "[" + key + "]", () => v, v == null ? typeof(object) : v.GetType(), chain)));
                    }
                    return list;
                }
            }
        }

        internal class PropertyItem : IPhoenixProperty
        {
            public PropertyItem(Type type, Func<object> get)
            {
                Type = type;
                GetFunc = get;
            }

            public Type Type { get; private set; }

            public Func<object> GetFunc { get; private set; }
        }

        internal class MethodItem : IPhoenixMethod
        {
            public MethodItem(Type returnType)
            {
                ReturnType = returnType;
            }

            public Type ReturnType { get; private set; }
        }

        internal class ReferenceItem : IPhoenixReference
        {
            public ReferenceItem(string refPath)
            {
                RefPath = refPath;
            }

            public string RefPath { get; private set; }
        }

        static bool IsValue(Type t)
        {
            t = Nullable.GetUnderlyingType(t) ?? t;
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || t == typeof(DateTime) || t == typeof(TimeSpan);
        }

        /// <summary>The item for a member of declared type <paramref name="declared"/> read by <paramref name="get"/>.</summary>
        internal static IPhoenixItem MakeItem(string path, Func<object> get, Type declared, Chain parent)
        {
            var property = new Item(PhoenixItemType.Property, path, new PropertyItem(declared, get));
            if (get == null || IsValue(declared))
                return property;
            object value;
            try
            {
                value = get();
            }
            catch (Exception)
            {
                return property;
            }
            if (value == null || IsValue(value.GetType()) || value is Delegate || value is Type)
                return property;
            var seen = parent == null ? null : parent.Find(value);
            if (seen != null)
                return new Item(PhoenixItemType.Reference, path, new ReferenceItem(seen));
            if (parent != null && parent.Depth >= MaxDepth)
                return property;
            if (value is GNode)
                return new Item(PhoenixItemType.Object, path, new ObjectItem(value, path, parent));
            if (value is IEnumerable)
                return new Item(PhoenixItemType.Container, path, new ContainerItem(value, path, parent));
            var ns = value.GetType().Namespace ?? string.Empty;
            if (ns == "System" || ns.StartsWith("System.", StringComparison.Ordinal) || ns.StartsWith("Microsoft.", StringComparison.Ordinal))
                return property;
            return new Item(PhoenixItemType.Object, path, new ObjectItem(value, path, parent));
        }
    }
}
