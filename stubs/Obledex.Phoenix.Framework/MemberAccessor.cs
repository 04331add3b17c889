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

        /// <summary>Reads the value; false (and null) when the member cannot be read.</summary>
        public bool GetMemberValue(out object value)
        {
            value = null;
            if (getter == null)
                return false;
            try
            {
                value = getter();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>Writes the value; true once written (the UI's parameter contexts test it).</summary>
        public bool SetMemberValue(object value)
        {
            if (setter == null)
                throw new InvalidOperationException(PhoenixPath + " cannot be written");
            setter(Phoenix.ConvertTo(value, MemberType));
            Phoenix.RaiseValueChanged(this);
            return true;
        }

        /// <summary>The parameter description of the member, made by ParseParameter() (NcTune's parameter editing).</summary>
        public ParameterInfo ParameterInfo { get; private set; }

        /// <summary>Reads the member's [Attr] entries (Desc, Unit, Tag, Format, Check, EffectTime) into ParameterInfo.</summary>
        public void ParseParameter()
        {
            ParameterInfo = new ParameterInfo(this);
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

    /// <summary>
    /// The parameter description of one member: its value, the [Attr] metadata (Name, Desc, Unit, Tag, Format,
    /// EffectTime) and the input check written in its Check entry: a range table "{LE = 0, GE = 100}" (L/G open,
    /// LE/GE closed bounds), a list of allowed values "{ 0, 1 }", or a Lua function that takes the value and
    /// returns ok[, message].
    /// </summary>
    public class ParameterInfo
    {
        public enum CType
        {
            None,
            Custom,
            Range,
            Script
        }

        /// <summary>The Lua state that Script checks run in.</summary>
        public static LuaNet.NLua DataLua { get; set; }

        readonly MemberAccessor accessor;
        readonly List<string> values = new List<string>();

        public ParameterInfo(MemberAccessor accessor)
        {
            this.accessor = accessor;
            Tags = new List<string>();
            Precision = -1;
            foreach (var attr in accessor.Attributes.OfType<Attr>())
            {
                foreach (var pair in attr.Entries)
                    Read(pair.Key, pair.Value);
            }
            ParseCheck(Check);
        }

        void Read(string key, string value)
        {
            switch (key)
            {
                case "Name": Name = value; break;
                case "Desc": Desc = value; break;
                case "Unit": Unit = value; break;
                case "Check": Check = value; break;
                case "Format":
                    Format = value;
                    var digits = new string((value ?? string.Empty).Where(char.IsDigit).ToArray());
                    int p;
                    if (int.TryParse(digits, out p))
                        Precision = p;
                    break;
                case "Tag":
                    foreach (var t in (value ?? string.Empty).Split(','))
                        if (!string.IsNullOrWhiteSpace(t))
                            Tags.Add(t.Trim());
                    break;
                case "EffectTime":
                    if (!string.IsNullOrWhiteSpace(value))
                        Tags.Add("EFFECT_" + value.Trim().ToUpperInvariant());
                    break;
            }
        }

        void ParseCheck(string check)
        {
            CheckType = CType.None;
            if (string.IsNullOrWhiteSpace(check))
                return;
            var text = check.Trim();
            if (!text.StartsWith("{", StringComparison.Ordinal) || !text.EndsWith("}", StringComparison.Ordinal))
            {
                CheckType = CType.Script;
                return;
            }
            foreach (var item in text.Substring(1, text.Length - 2).Split(','))
            {
                var entry = item.Trim();
                if (entry.Length == 0)
                    continue;
                int eq = entry.IndexOf('=');
                if (eq < 0)
                {
                    values.Add(entry.Trim('"', '\''));
                    continue;
                }
                var key = entry.Substring(0, eq).Trim();
                var bound = entry.Substring(eq + 1).Trim();
                switch (key)
                {
                    case "L": L = bound; break;
                    case "LE": LE = bound; break;
                    case "G": G = bound; break;
                    case "GE": GE = bound; break;
                }
            }
            CheckType = values.Count > 0 ? CType.Custom : CType.Range;
        }

        public object Value
        {
            get { return accessor.GetMemberValue(); }
            set { accessor.SetMemberValue(value); }
        }

        /// <summary>Decimals from the Format entry ("%f3"), -1 when it gives none.</summary>
        public int Precision { get; private set; }
        public string Format { get; private set; }
        public List<string> Tags { get; private set; }
        public string Name { get; private set; }
        public string Desc { get; private set; }
        public string Unit { get; private set; }
        public string Check { get; private set; }
        public CType CheckType { get; private set; }

        /// <summary>Open lower bound.</summary>
        public string L { get; private set; }
        /// <summary>Closed lower bound.</summary>
        public string LE { get; private set; }
        /// <summary>Open upper bound.</summary>
        public string G { get; private set; }
        /// <summary>Closed upper bound.</summary>
        public string GE { get; private set; }

        /// <summary>Checks an input against the Check entry; false with a message when it does not pass.</summary>
        public bool CheckInput(object v, out string msg)
        {
            msg = string.Empty;
            switch (CheckType)
            {
                case CType.Custom:
                    var text = Convert.ToString(v, CultureInfo.InvariantCulture);
                    double dv;
                    bool isNumber = double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out dv);
                    foreach (var allowed in values)
                    {
                        double da;
                        if (allowed == text || (isNumber && double.TryParse(allowed, NumberStyles.Float, CultureInfo.InvariantCulture, out da) && da == dv))
                            return true;
                    }
                    msg = Check;
                    return false;
                case CType.Range:
                    double x = Convert.ToDouble(v, CultureInfo.InvariantCulture);
                    if ((L != null && !(x > Bound(L))) || (LE != null && !(x >= Bound(LE))) ||
                        (G != null && !(x < Bound(G))) || (GE != null && !(x <= Bound(GE))))
                    {
                        msg = Check;
                        return false;
                    }
                    return true;
                case CType.Script:
                    var lua = DataLua;
                    if (lua == null)
                    {
                        msg = "no Lua state for " + Check;
                        return false;
                    }
                    var function = LuaNet.NLua.IsLuaFunction(lua[Check]) ? lua[Check] : lua.DoString("return " + Check)[0];
                    var results = lua.CallFunction(function, v);
                    if (results == null || results.Length == 0)
                        return false;
                    if (results.Length > 1 && results[1] != null)
                        msg = results[1].ToString();
                    return results[0] is bool && (bool)results[0];
                default:
                    return true;
            }
        }

        static double Bound(string text)
        {
            return double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        /// <summary>Saves the persisted object that holds the member (its .pmtx).</summary>
        public void Save()
        {
            var owner = SerializationService.GetSerializableObject(accessor);
            if (owner != null)
                owner.Save = true;
        }
    }

    /// <summary>The accessor of an array element (its index).</summary>
    public class ArrayAccessor : MemberAccessor
    {
        public int Index { get; protected set; }
    }

    /// <summary>The accessor of an indexer or dictionary entry (its key).</summary>
    public class IndexAccessor : MemberAccessor
    {
        public object IndexKey { get; protected set; }
    }
}

namespace Obledex.Phoenix.Library
{
    /// <summary>The runtime's math helpers.</summary>
    public static class Math
    {
        /// <summary>Rounds to the given number of decimals (half away from zero).</summary>
        public static double Round(double value, int decimals)
        {
            return System.Math.Round(value, decimals, MidpointRounding.AwayFromZero);
        }
    }
}
