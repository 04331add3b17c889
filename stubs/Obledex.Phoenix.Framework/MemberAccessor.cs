// Stand-in for Obledex.Phoenix.Framework.MemberAccessor (controller runtime, not available): one step of an
// object-tree path — a tree node, a property/field of a registered object, or an index into it — with read/write.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Obledex.Phoenix.Framework
{
    public class MemberAccessor
    {
        const BindingFlags Flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.IgnoreCase;

        Func<object> getter;
        Action<object> setter;

        protected MemberAccessor()
        {
        }

        /// <summary>The object that holds the member (null for the root).</summary>
        public object Owner { get; protected set; }

        /// <summary>The member name, or the index text.</summary>
        public string Name { get; protected set; }

        /// <summary>The declared type of the member (the value's type where nothing declares one).</summary>
        public Type MemberType { get; protected set; }

        /// <summary>The reflected member, if the step is a property or field.</summary>
        public MemberInfo MemberInfo { get; protected set; }

        public MemberAccessor PreAccessor { get; protected set; }

        /// <summary>Normalised path: Phoenix.G.A.B[0].</summary>
        public string PhoenixPath { get; protected set; }

        /// <summary>The path as the caller wrote it.</summary>
        public string PhoenixPath_Raw { get; protected set; }

        public bool CanRead
        {
            get { return getter != null; }
        }

        public bool CanWrite
        {
            get { return setter != null; }
        }

        public bool IsSimpleType
        {
            get
            {
                var t = Nullable.GetUnderlyingType(MemberType ?? typeof(object)) ?? MemberType;
                return t != null && (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || t == typeof(DateTime));
            }
        }

        /// <summary>The attributes on the member ([Param], [Attr] ...); empty for tree nodes and indexes.</summary>
        public Attribute[] Attributes
        {
            get { return MemberInfo == null ? new Attribute[0] : MemberInfo.GetCustomAttributes(true).OfType<Attribute>().ToArray(); }
        }

        /// <summary>The accessors from the first step down to this one.</summary>
        public List<MemberAccessor> RefAccessorList
        {
            get
            {
                var list = new List<MemberAccessor>();
                for (var a = this; a != null && !(a is RootAccessor); a = a.PreAccessor)
                    list.Insert(0, a);
                return list;
            }
        }

        /// <summary>The items of a collection value (list items or dictionary values), else empty.</summary>
        public IEnumerable<object> Items
        {
            get
            {
                var v = GetMemberValue();
                var dict = v as IDictionary;
                if (dict != null)
                    return dict.Values.Cast<object>().ToList();
                var node = v as GNode;
                if (node != null)
                    return node.Select(kv => kv.Value).ToList();
                var en = v as IEnumerable;
                if (en != null && !(v is string))
                    return en.Cast<object>().ToList();
                return new object[0];
            }
        }

        public object GetMemberValue()
        {
            if (getter == null)
                throw new InvalidOperationException(PhoenixPath + " cannot be read");
            return getter();
        }

        public void SetMemberValue(object value)
        {
            if (setter == null)
                throw new InvalidOperationException(PhoenixPath + " cannot be written");
            setter(Phoenix.ConvertTo(value, MemberType));
        }

        public override string ToString()
        {
            return PhoenixPath;
        }

        internal static MemberAccessor Create(MemberAccessor pre, object owner, PathStep step, string raw)
        {
            var acc = pre is RootAccessor ? new TopAccessor() : new MemberAccessor();
            acc.Owner = owner;
            acc.PreAccessor = pre;
            acc.PhoenixPath_Raw = raw;
            acc.PhoenixPath = pre.PhoenixPath + step;
            acc.Name = Convert.ToString(step.Key, CultureInfo.InvariantCulture);

            var node = owner as GNode;
            if (node != null)
            {
                var key = acc.Name;
                acc.getter = () => node[key];
                acc.setter = v => node[key] = v;
                object current;
                acc.MemberType = node.TryGet(key, out current) && current != null ? current.GetType() : typeof(object);
                return acc;
            }

            var type = owner as Type ?? owner.GetType();
            var target = owner is Type ? null : owner;
            if (!step.IsIndex)
            {
                var prop = type.GetProperty(acc.Name, Flags, null, null, Type.EmptyTypes, null);
                if (prop != null)
                {
                    acc.MemberInfo = prop;
                    acc.MemberType = prop.PropertyType;
                    if (prop.GetGetMethod() != null)
                        acc.getter = () => prop.GetValue(target, null);
                    if (prop.GetSetMethod() != null)
                        acc.setter = v => prop.SetValue(target, v, null);
                    return acc;
                }
                var field = type.GetField(acc.Name, Flags);
                if (field != null)
                {
                    acc.MemberInfo = field;
                    acc.MemberType = field.FieldType;
                    acc.getter = () => field.GetValue(target);
                    if (!field.IsInitOnly && !field.IsLiteral)
                        acc.setter = v => field.SetValue(target, v);
                    return acc;
                }
            }

            // An index, or a name used as a key of a dictionary / indexer.
            var dict = owner as IDictionary;
            if (dict != null)
            {
                var keyType = type.IsGenericType ? type.GetGenericArguments()[0] : typeof(object);
                var dkey = Phoenix.ConvertTo(step.Key, keyType);
                acc.MemberType = type.IsGenericType ? type.GetGenericArguments()[1] : typeof(object);
                acc.getter = () => dict[dkey];
                acc.setter = v => dict[dkey] = v;
                return acc;
            }
            var list = owner as IList;
            if (list != null && step.Key is int)
            {
                int i = (int)step.Key;
                acc.MemberType = type.IsArray ? type.GetElementType() : (type.IsGenericType ? type.GetGenericArguments()[0] : typeof(object));
                acc.getter = () => list[i];
                acc.setter = v => list[i] = v;
                return acc;
            }
            foreach (var indexer in type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.GetIndexParameters().Length == 1))
            {
                var ptype = indexer.GetIndexParameters()[0].ParameterType;
                object ikey;
                try
                {
                    ikey = Phoenix.ConvertTo(step.Key, ptype);
                }
                catch (Exception)
                {
                    continue;
                }
                acc.MemberInfo = indexer;
                acc.MemberType = indexer.PropertyType;
                if (indexer.GetGetMethod() != null)
                    acc.getter = () => indexer.GetValue(target, new[] { ikey });
                if (indexer.GetSetMethod() != null)
                    acc.setter = v => indexer.SetValue(target, v, new[] { ikey });
                return acc;
            }
            throw new MissingMemberException(type.FullName, acc.Name);
        }

        internal void SetRoot(string raw)
        {
            PhoenixPath = "Phoenix.G";
            PhoenixPath_Raw = raw;
            MemberType = typeof(GNode);
            getter = () => Phoenix.Root;
        }
    }

    /// <summary>The accessor of an entry directly under Phoenix.G.</summary>
    public class TopAccessor : MemberAccessor
    {
    }

    internal class RootAccessor : MemberAccessor
    {
        public RootAccessor(string raw)
        {
            SetRoot(raw);
        }
    }
}
