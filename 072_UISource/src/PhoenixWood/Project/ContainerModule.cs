/*
 * Stores any object under either an integer or a string key, using one indexer that picks a
 * dictionary by the runtime type of the index. Integers and doubles go to the integer dictionary,
 * with doubles truncated toward zero, and strings go to the string dictionary. The two key spaces
 * are separate, so 1 and "1" are different entries.
 */
using System;
using System.Collections.Generic;

namespace PhoenixWood.Project
{
    /// <summary>
    /// Make all the container variables can be used as index or key of an item
    /// </summary>
    public class ContainerModule
    {
        /// <summary>
        /// Holds values set through int or double indexes; a double 2.9 is stored under key 2, so
        /// indexes 2 and 2.9 reach the same entry.
        /// </summary>
        private readonly Dictionary<int, object> indexCache = new Dictionary<int, object>();
        private readonly Dictionary<string, object> itemCache = new Dictionary<string, object>();

        /// <summary>
        /// Index types other than int, double and string are ignored: the getter returns null and
        /// the setter does nothing. The index is dereferenced to read its type, so it must not be
        /// null.
        /// </summary>
        public object this[object index]
        {
            get
            {
                object result = null;
                if (index.GetType().Equals(typeof(int)))
                {
                    result = GetIndex((int)index);
                }
                else if (index.GetType().Equals(typeof(double)))
                {
                    result = GetIndex((int)(double)index);
                }
                else if (index.GetType().Equals(typeof(string)))
                {
                    result = GetItem(index.ToString());
                }

                return result;
            }

            set
            {
                if (index.GetType().Equals(typeof(int)))
                {
                    SetIndex((int)index, value);
                }
                else if (index.GetType().Equals(typeof(double)))
                {
                    SetIndex((int)(double)index, value);
                }
                else if (index.GetType().Equals(typeof(string)))
                {

                    SetItem(index.ToString(), value);
                }
            }
        }

        private object GetIndex(int key)
        {
            // A missing key leaves value at its default, so an unset key reads as null and does
            // not throw.
            indexCache.TryGetValue(key, out object value);
            return value;
        }

        private object GetItem(string key)
        {
            itemCache.TryGetValue(key, out object value);
            return value;
        }

        private void SetIndex(int key, object value)
        {
            if (!indexCache.ContainsKey(key))
            {
                indexCache.Add(key, value);
            }
            else if (object.Equals(indexCache[key], value))
            {
                return;
            }
            else
            {
                indexCache[key] = value;
            }
        }

        private void SetItem(string key, object value)
        {
            if (!itemCache.ContainsKey(key))
            {
                itemCache.Add(key, value);
            }
            else if (object.Equals(itemCache[key], value))
            {
                return;
            }
            else
            {
                itemCache[key] = value;
            }
        }
    }
}
