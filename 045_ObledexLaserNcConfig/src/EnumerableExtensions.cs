using System;
using System.Collections.Generic;

namespace Obledex.Laser.NcConfig
{
    /// <summary>
    /// Collection helpers of the laser configuration library (in the root namespace, so every
    /// Obledex.Laser.NcConfig.* file sees them without a using).
    /// </summary>
    public static class EnumerableExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
            {
                action(item);
            }
        }

        /// <summary>Index of the first item that matches, or -1.</summary>
        public static int FindIndex<T>(this IList<T> source, Predicate<T> match)
        {
            for (var i = 0; i < source.Count; i++)
            {
                if (match(source[i]))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>default(T) of the type: null for reference types, the zero value for value types.</summary>
        public static object GetDefaultValue(this Type type)
        {
            return type != null && type.IsValueType ? Activator.CreateInstance(type) : null;
        }
    }
}
