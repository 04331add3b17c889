using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace netCore
{
    /// <summary>
    /// Copies of the model objects (parameters, panels, tool lists) that the CAM code edits without
    /// touching the caller's originals. The copy is deep and field-wise, so it needs no [Serializable]
    /// mark and keeps shared references and cycles as they were inside the copied graph.
    /// </summary>
    public static class ObjectHelper
    {
        public static T DeepCopy<T>(T obj)
        {
            return (T)CopyObject(obj, new Dictionary<object, object>(ReferenceComparer.Instance));
        }

        /// <summary>Copy of one object (the callers' "by expression" variant; same result).</summary>
        public static T DeepCopyByTransExp<T>(T obj)
        {
            return DeepCopy(obj);
        }

        /// <summary>Copy of each element of a list, in a new list.</summary>
        public static List<T> DeepCopyListByTransExp<T>(List<T> list)
        {
            if (list == null)
                return null;
            return list.Select(o => DeepCopy(o)).ToList();
        }

        /// <summary>Copy of each element of any sequence (an ObservableCollection of parameters), in a new list.</summary>
        public static List<T> DeepCopyListByTransExp<T>(IEnumerable<T> items)
        {
            if (items == null)
                return null;
            return items.Select(o => DeepCopy(o)).ToList();
        }

        /// <summary>The [Description] text of an enum member, else its name.</summary>
        public static string GetDescription(Enum value)
        {
            if (value == null)
                return string.Empty;
            FieldInfo field = value.GetType().GetField(value.ToString());
            if (field == null)
                return value.ToString();
            var attr = field.GetCustomAttributes(typeof(DescriptionAttribute), false).FirstOrDefault() as DescriptionAttribute;
            return attr != null ? attr.Description : value.ToString();
        }

        static object CopyObject(object source, Dictionary<object, object> copies)
        {
            if (source == null)
                return null;
            Type type = source.GetType();
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
                || type == typeof(DateTime) || type == typeof(TimeSpan) || type == typeof(Guid)
                || typeof(Type).IsAssignableFrom(type) || typeof(Delegate).IsAssignableFrom(type)
                || typeof(MemberInfo).IsAssignableFrom(type))
                return source;
            if (!type.IsValueType && copies.TryGetValue(source, out object done))
                return done;
            if (type.IsArray)
            {
                var array = (Array)source;
                var copyArray = (Array)array.Clone();
                copies[source] = copyArray;
                Type elem = type.GetElementType();
                if (!(elem.IsPrimitive || elem.IsEnum || elem == typeof(string)))
                {
                    int[] index = new int[array.Rank];
                    CopyArray(array, copyArray, 0, index, copies);
                }
                return copyArray;
            }
            object copy = FormatterServices.GetUninitializedObject(type);
            if (!type.IsValueType)
                copies[source] = copy;
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(source);
                    // Event handlers stay with the original object.
                    if (value is Delegate)
                        continue;
                    f.SetValue(copy, CopyObject(value, copies));
                }
            }
            return copy;
        }

        static void CopyArray(Array source, Array target, int dim, int[] index, Dictionary<object, object> copies)
        {
            for (int i = source.GetLowerBound(dim); i <= source.GetUpperBound(dim); i++)
            {
                index[dim] = i;
                if (dim + 1 < source.Rank)
                    CopyArray(source, target, dim + 1, index, copies);
                else
                    target.SetValue(CopyObject(source.GetValue(index), copies), index);
            }
        }

        sealed class ReferenceComparer : IEqualityComparer<object>
        {
            public static readonly ReferenceComparer Instance = new ReferenceComparer();

            public new bool Equals(object x, object y) { return ReferenceEquals(x, y); }

            public int GetHashCode(object obj) { return RuntimeHelpers.GetHashCode(obj); }
        }
    }

    /// <summary>Angle and precision constants of the geometry code.</summary>
    public static class CoreConstants
    {
        public const double PI = Math.PI;

        /// <summary>Degrees to radians.</summary>
        public const double TORAD = Math.PI / 180.0;

        /// <summary>Radians to degrees.</summary>
        public const double TODEG = 180.0 / Math.PI;

        /// <summary>Tolerance under which a coordinate difference counts as zero.</summary>
        public const double PrecisionFloat = 1e-6;
    }
}
