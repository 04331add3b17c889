// Stand-in for the Obledex.Phoenix.Framework persistence (controller runtime, not available): the [Param] members
// (and [SerializableCollection]/[SerializableCombination] members) of a plug-in are written to and read from its
// settings file <PmtDir>/<Name>.pmtx (XML: one element per member), falling back to OEM/Default Pmts on load.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Obledex.Phoenix.Framework
{
    [Obsolete("ISerializableObject")]
    public interface ISerializableObject
    {
        string Name { get; }
        bool Load { set; }
        bool Save { set; }
    }

#pragma warning disable 618
    public class SerializableObjectBase : ISerializableObject
    {
        public SerializableObjectBase()
        {
            Name = GetType().Name;
        }

        public SerializableObjectBase(string name)
        {
            Name = name;
        }

        public string Name { get; protected set; }

        /// <summary>true reads the [Param] members from the settings file.</summary>
        public virtual bool Load
        {
            set
            {
                if (!value)
                    return;
                SerializationContext.GetContext(this).Deserialize(PresistenceService.Load(this));
            }
        }

        /// <summary>true writes the [Param] members to the settings file.</summary>
        public virtual bool Save
        {
            set
            {
                if (!value)
                    return;
                PresistenceService.Save(this, SerializationContext.GetContext(this).Serialize());
            }
        }
    }

    /// <summary>An item kept inside its owner's settings (saved and loaded with the owner).</summary>
    public class SerializableItemBase : ISerializableObject
    {
        public SerializableItemBase(string name, object owner)
        {
            Name = name;
            Owner = owner as ISerializableObject;
        }

        public string Name { get; protected set; }

        public ISerializableObject Owner { get; private set; }

        public virtual bool Load
        {
            set
            {
                if (value && Owner != null)
                    Owner.Load = true;
            }
        }

        public virtual bool Save
        {
            set
            {
                if (value && Owner != null)
                    Owner.Save = true;
            }
        }
    }

    public class ObservableSerializableObject : SerializableObjectBase, INotifyPropertyChanged
    {
        public ObservableSerializableObject(string name)
            : base(name)
        {
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;
            if (!CheckInputValue(value, propertyName))
                return false;
            field = value;
            RaisePropertyChanged(propertyName);
            return true;
        }

        /// <summary>Vets a new value before SetProperty stores it; the default takes every value.</summary>
        protected virtual bool CheckInputValue(object value, [CallerMemberName] string propertyName = null)
        {
            return true;
        }

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public class ObservableSerializableItem : SerializableItemBase, INotifyPropertyChanged
    {
        public ObservableSerializableItem(string name, object owner)
            : base(name, owner)
        {
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;
            if (!CheckInputValue(value, propertyName))
                return false;
            field = value;
            RaisePropertyChanged(propertyName);
            return true;
        }

        protected virtual bool CheckInputValue(object value, [CallerMemberName] string propertyName = null)
        {
            return true;
        }

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>Reads and writes the persisted members of one object as an XML element.</summary>
    public class SerializationContext
    {
        const BindingFlags Flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        readonly object target;

        SerializationContext(object target)
        {
            this.target = target;
        }

        public static SerializationContext GetContext(object target)
        {
            if (target == null)
                throw new ArgumentNullException(nameof(target));
            return new SerializationContext(target);
        }

        /// <summary>The persisted members as an element &lt;Parameters Name=".."&gt;&lt;Member&gt;value&lt;/Member&gt;...</summary>
        public object Serialize()
        {
            var root = new XElement("Parameters");
            var so = target as ISerializableObject;
            if (so != null && so.Name != null)
                root.SetAttributeValue("Name", so.Name);
            WriteMembers(target, root);
            return root;
        }

        /// <summary>Puts the values of <paramref name="data"/> (from Serialize or the settings file) into the members; null leaves them.</summary>
        public void Deserialize(object data)
        {
            var root = data as XElement;
            if (root == null && data is string)
                root = XElement.Parse((string)data);
            if (root == null)
                return;
            ReadMembers(target, root);
        }

        internal static IEnumerable<MemberInfo> PersistedMembers(Type type)
        {
            var seen = new HashSet<string>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (var m in t.GetMembers(Flags | BindingFlags.DeclaredOnly))
                {
                    if (!(m is PropertyInfo || m is FieldInfo))
                        continue;
                    if (m is PropertyInfo && ((PropertyInfo)m).GetIndexParameters().Length > 0)
                        continue;
                    if (!m.IsDefined(typeof(ParamAttribute), true) && !m.IsDefined(typeof(SerializableCollectionAttribute), true)
                        && !m.IsDefined(typeof(SerializableCombinationAttribute), true))
                        continue;
                    if (seen.Add(m.Name))
                        yield return m;
                }
            }
        }

        static Type TypeOf(MemberInfo m)
        {
            var p = m as PropertyInfo;
            return p != null ? p.PropertyType : ((FieldInfo)m).FieldType;
        }

        static object GetValue(MemberInfo m, object obj)
        {
            var p = m as PropertyInfo;
            if (p != null)
                return p.GetGetMethod(true) == null ? null : p.GetValue(obj, null);
            return ((FieldInfo)m).GetValue(obj);
        }

        static bool SetValue(MemberInfo m, object obj, object value)
        {
            var p = m as PropertyInfo;
            if (p != null)
            {
                if (p.GetSetMethod(true) == null)
                    return false;
                p.SetValue(obj, value, null);
                return true;
            }
            var f = (FieldInfo)m;
            if (f.IsInitOnly)
                return false;
            f.SetValue(obj, value);
            return true;
        }

        static bool IsSimple(Type t)
        {
            t = Nullable.GetUnderlyingType(t) ?? t;
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || t == typeof(DateTime) || t == typeof(TimeSpan) || t == typeof(Guid);
        }

        static string ToText(object v)
        {
            if (v == null)
                return null;
            if (v is IFormattable && !(v is Enum))
                return ((IFormattable)v).ToString(v is DateTime ? "o" : null, CultureInfo.InvariantCulture);
            return v.ToString();
        }

        static object FromText(string text, Type t)
        {
            var u = Nullable.GetUnderlyingType(t) ?? t;
            if (u == typeof(DateTime))
                return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            return Phoenix.ConvertTo(text, u);
        }

        static Type ItemType(Type t)
        {
            if (t.IsArray)
                return t.GetElementType();
            var gen = t.GetInterfaces().Concat(new[] { t }).FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IList<>));
            return gen != null ? gen.GetGenericArguments()[0] : typeof(object);
        }

        static void WriteMembers(object obj, XElement into)
        {
            foreach (var m in PersistedMembers(obj.GetType()))
            {
                var el = new XElement(XmlConvert.EncodeLocalName(m.Name));
                WriteValue(GetValue(m, obj), TypeOf(m), el);
                into.Add(el);
            }
        }

        static void WriteValue(object value, Type declared, XElement el)
        {
            if (value == null)
            {
                el.SetAttributeValue("Null", "true");
                return;
            }
            var type = value.GetType();
            if (IsSimple(type))
            {
                el.Value = ToText(value);
                return;
            }
            var dict = value as IDictionary;
            if (dict != null)
            {
                foreach (DictionaryEntry e in dict)
                {
                    var item = new XElement("Item", new XAttribute("Key", ToText(e.Key)));
                    WriteValue(e.Value, typeof(object), item);
                    el.Add(item);
                }
                return;
            }
            var list = value as IList;
            if (list != null)
            {
                foreach (var v in list)
                {
                    var item = new XElement("Item");
                    WriteValue(v, ItemType(type), item);
                    el.Add(item);
                }
                return;
            }
            if (PersistedMembers(type).Any())
            {
                WriteMembers(value, el);
                return;
            }
            var ser = new XmlSerializer(type);
            var doc = new XDocument();
            using (var w = doc.CreateWriter())
                ser.Serialize(w, value);
            el.Add(doc.Root);
        }

        static void ReadMembers(object obj, XElement from)
        {
            foreach (var m in PersistedMembers(obj.GetType()))
            {
                var el = from.Element(XmlConvert.EncodeLocalName(m.Name));
                if (el == null)
                    continue;
                var type = TypeOf(m);
                var current = GetValue(m, obj);
                object value;
                if (ReadValue(el, type, current, out value))
                    SetValue(m, obj, value);
            }
        }

        /// <summary>Reads <paramref name="el"/>; returns true when a new value must be stored (false when <paramref name="current"/> was filled in place).</summary>
        static bool ReadValue(XElement el, Type type, object current, out object value)
        {
            value = null;
            if ((string)el.Attribute("Null") == "true")
                return !type.IsValueType;
            var actual = current != null ? current.GetType() : type;
            if (IsSimple(type) || (current != null && IsSimple(actual)))
            {
                value = FromText(el.Value, current != null && IsSimple(actual) ? actual : type);
                return true;
            }
            var dict = current as IDictionary;
            if (dict != null)
            {
                var kt = actual.IsGenericType ? actual.GetGenericArguments()[0] : typeof(string);
                var vt = actual.IsGenericType ? actual.GetGenericArguments()[1] : typeof(object);
                foreach (var item in el.Elements("Item"))
                {
                    var key = Phoenix.ConvertTo((string)item.Attribute("Key"), kt);
                    var existing = dict.Contains(key) ? dict[key] : null;
                    object v;
                    if (existing != null && !IsSimple(existing.GetType()))
                    {
                        if (ReadValue(item, vt, existing, out v))
                            dict[key] = v;
                    }
                    else if (IsSimple(vt) || existing != null)
                    {
                        if (ReadValue(item, existing != null ? existing.GetType() : vt, null, out v))
                            dict[key] = v;
                    }
                }
                return false;
            }
            if (type.IsArray || (current is IList))
            {
                var it = ItemType(actual);
                var items = el.Elements("Item").ToList();
                if (actual.IsArray)
                {
                    var arr = current as Array;
                    var result = arr != null && arr.Length == items.Count ? arr : Array.CreateInstance(it, items.Count);
                    for (int i = 0; i < items.Count; i++)
                    {
                        var existing = result.GetValue(i);
                        object v;
                        if (ReadValue(items[i], it, existing, out v))
                            result.SetValue(v, i);
                    }
                    value = result;
                    return !ReferenceEquals(result, current);
                }
                var list = (IList)current;
                if (IsSimple(it))
                {
                    list.Clear();
                    foreach (var item in items)
                    {
                        object v;
                        ReadValue(item, it, null, out v);
                        list.Add(v);
                    }
                    return false;
                }
                for (int i = 0; i < items.Count && i < list.Count; i++)
                {
                    object v;
                    if (ReadValue(items[i], it, list[i], out v))
                        list[i] = v;
                }
                return false;
            }
            if (current != null && PersistedMembers(actual).Any())
            {
                ReadMembers(current, el);
                return false;
            }
            if (type.IsValueType || type.GetConstructor(Type.EmptyTypes) != null)
            {
                var inner = el.Elements().FirstOrDefault();
                if (inner == null)
                    return false;
                using (var r = inner.CreateReader())
                    value = new XmlSerializer(actual).Deserialize(r);
                return true;
            }
            return false;
        }
    }

    /// <summary>Where the settings of a persisted object live: &lt;PmtDir&gt;/&lt;Name&gt;.pmtx (OEM and Default Pmts are read when the active one is absent).</summary>
    public static class PresistenceService
    {
        public const string Extension = ".pmtx";

        public static string GetFilePath(ISerializableObject obj)
        {
            return Path.Combine(Runtime.Instance.Setting.PmtDir, FileName(obj));
        }

        /// <summary>The saved data of <paramref name="obj"/>, or null when it has none yet.</summary>
        public static object Load(ISerializableObject obj)
        {
            var setting = Runtime.Instance.Setting;
            var name = FileName(obj);
            foreach (var dir in new[] { setting.PmtDir, Path.Combine(setting.OEMConfigDir, "Pmts"), Path.Combine(setting.DefaultConfigDir, "Pmts") })
            {
                var path = Path.Combine(dir, name);
                if (!File.Exists(path) && !File.Exists(AtomicFileService.GetAltPath(path)))
                    continue;
                using (var s = AtomicFileService.AtomicReadEx(path, true))
                    return XElement.Load(s);
            }
            return null;
        }

        public static void Save(ISerializableObject obj, object data)
        {
            var el = data as XElement ?? new XElement("Parameters", Convert.ToString(data, CultureInfo.InvariantCulture));
            var path = GetFilePath(obj);
            using (var ms = new MemoryStream())
            {
                el.Save(ms);
                ms.Position = 0;
                AtomicFileService.AtomicWriteEx(path, ms);
            }
        }

        static string FileName(ISerializableObject obj)
        {
            var name = obj.Name ?? obj.GetType().Name;
            foreach (var c in Path.GetInvalidFileNameChars())
                name = name.Replace(c, '_');
            return name + Extension;
        }
    }

    public static class SerializationService
    {
        /// <summary>The persisted object that holds the member an accessor points at (the nearest on the path).</summary>
        public static ISerializableObject GetSerializableObject(MemberAccessor accessor)
        {
            for (var a = accessor; a != null; a = a.PreAccessor)
            {
                var so = a.Owner as ISerializableObject;
                if (so != null && !(so is SerializableItemBase && ((SerializableItemBase)so).Owner != null))
                    return so;
                var item = a.Owner as SerializableItemBase;
                if (item != null && item.Owner != null)
                    return item.Owner;
            }
            return null;
        }
    }

    /// <summary>Whole objects saved as and read from XML files (XmlSerializer of the given type).</summary>
    public static class XmlProvider
    {
        public static object LoadFromXml(string path, Type type)
        {
            using (var s = File.OpenRead(path))
                return new XmlSerializer(type).Deserialize(s);
        }

        public static void SaveToXml(string path, object obj, Type type)
        {
            var dir = Path.GetDirectoryName(Path.GetFullPath(path));
            if (!string.IsNullOrEmpty(dir))
                Directory.CreateDirectory(dir);
            using (var s = new FileStream(path, FileMode.Create, FileAccess.Write))
                new XmlSerializer(type).Serialize(s, obj);
        }
    }

    /// <summary>Writes files through a second copy (path + ".bak"), so a failed write leaves a readable file.</summary>
    public static class AtomicFileService
    {
        public static string GetAltPath(string path)
        {
            return path + ".bak";
        }

        public static void AtomicWriteEx(string path, Stream content)
        {
            var dir = Path.GetDirectoryName(Path.GetFullPath(path));
            if (!string.IsNullOrEmpty(dir))
                Directory.CreateDirectory(dir);
            var alt = GetAltPath(path);
            using (var fs = new FileStream(alt, FileMode.Create, FileAccess.Write))
            {
                // the whole content: callers hand over the stream they have just written (positioned at its end)
                if (content.CanSeek)
                    content.Position = 0;
                content.CopyTo(fs);
                fs.Flush(true);
            }
            File.Copy(alt, path, true);
        }

        /// <summary>The file's content in memory; when the file is missing or empty and <paramref name="useAlt"/> is set, the second copy's.</summary>
        public static Stream AtomicReadEx(string path, bool useAlt)
        {
            var src = path;
            var alt = GetAltPath(path);
            if (useAlt && (!File.Exists(path) || new FileInfo(path).Length == 0) && File.Exists(alt))
                src = alt;
            return new MemoryStream(File.ReadAllBytes(src));
        }
    }
#pragma warning restore 618
}
