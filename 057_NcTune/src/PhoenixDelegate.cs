using System;
using Obledex.Phoenix.Framework;

namespace NcTune
{
    /// <summary>
    /// Reads and writes values of the controller's object tree by path ("#Pmts[\"QEC_Ch0\"].QecMode").
    /// </summary>
    public static class PhoenixDelegate
    {
        /// <summary>The value at the path as T, or defaultValue when it cannot be read or converted.</summary>
        public static T Get<T>(string path, T defaultValue)
        {
            object value;
            if (!Phoenix.TryGetObject(path, out value) || value == null)
            {
                return defaultValue;
            }

            try
            {
                return (T)Phoenix.ConvertTo(value, typeof(T));
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        public static bool Set(string path, object value)
        {
            return Phoenix.TrySetObject(path, value);
        }
    }
}
