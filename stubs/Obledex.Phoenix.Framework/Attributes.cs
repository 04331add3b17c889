// Stand-in for the Obledex.Phoenix.Framework attributes (controller runtime, not available): [Param] marks the
// members a plug-in saves in its settings file, [Attr] carries their display metadata.
using System;
using System.Collections.Generic;

namespace Obledex.Phoenix.Framework
{
    public enum ParamTypeEnum
    {
        Control,
    }

    /// <summary>A member saved in the owner's settings file, in the given group ("Control").</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    public class ParamAttribute : Attribute
    {
        public ParamAttribute()
            : this(ParamTypeEnum.Control.ToString())
        {
        }

        public ParamAttribute(string group)
        {
            Group = group;
        }

        public ParamAttribute(ParamTypeEnum type)
            : this(type.ToString())
        {
        }

        public string Group { get; private set; }
    }

    /// <summary>Metadata of a member: key/value pairs (Name, Desc, Tag, Unit, Check, Format, Multiple, Port, ROR ...).</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Method | AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class Attr : Attribute
    {
        readonly Dictionary<string, string> entries = new Dictionary<string, string>();

        public Attr()
        {
        }

        public Attr(string key, string value)
        {
            Key = key;
            Set(key, value);
        }

        /// <summary>Key of the pair given to the constructor.</summary>
        public string Key { get; private set; }

        /// <summary>Value of the pair given to the constructor.</summary>
        public string Value
        {
            get { return Key == null ? null : Get(Key); }
            set { if (Key != null) Set(Key, value); }
        }

        public IDictionary<string, string> Entries
        {
            get { return entries; }
        }

        public string Name { get { return Get(nameof(Name)); } set { Set(nameof(Name), value); } }
        public string Desc { get { return Get(nameof(Desc)); } set { Set(nameof(Desc), value); } }
        public string Tag { get { return Get(nameof(Tag)); } set { Set(nameof(Tag), value); } }
        public string Unit { get { return Get(nameof(Unit)); } set { Set(nameof(Unit), value); } }
        public string Check { get { return Get(nameof(Check)); } set { Set(nameof(Check), value); } }
        public string Format { get { return Get(nameof(Format)); } set { Set(nameof(Format), value); } }
        public string Multiple { get { return Get(nameof(Multiple)); } set { Set(nameof(Multiple), value); } }
        public string Port { get { return Get(nameof(Port)); } set { Set(nameof(Port), value); } }

        string Get(string key)
        {
            string v;
            return entries.TryGetValue(key, out v) ? v : null;
        }

        void Set(string key, string value)
        {
            entries[key] = value;
        }

        // Attribute equality compares fields; several [Attr] on one member must stay distinct.
        public override bool Equals(object obj) { return ReferenceEquals(this, obj); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
    }

    public static class AttrConst
    {
        public const string Name = "Name";
        public const string Desc = "Desc";
        public const string Check = "Check";
        public const string Unit = "Unit";
        public const string Tag = "Tag";
        public const string Format = "Format";
    }

    /// <summary>A member whose value changes at run time (read each time, not cached).</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Method, AllowMultiple = false)]
    public class DynAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public class NoCacheAttribute : Attribute
    {
    }

    /// <summary>A collection whose items are saved with the owner (items keep their own [Param] members).</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public class SerializableCollectionAttribute : Attribute
    {
    }

    /// <summary>An object member whose own [Param] members are saved with the owner.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public class SerializableCombinationAttribute : Attribute
    {
    }
}
