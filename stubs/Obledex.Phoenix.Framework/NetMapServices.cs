// Stand-in for the Obledex.Phoenix path values (controller runtime, not available) that the netMap control reads:
// a path value is read from the runtime object tree (Phoenix.G), else the caller's default.
using System;

namespace Obledex.Phoenix.Framework
{
    public static class PhoenixPath
    {
        /// <summary>The value at <paramref name="path"/> in the runtime's object tree, else <paramref name="defaultValue"/>.</summary>
        public static object GetPathValue(string path, object defaultValue)
        {
            object value;
            if (!string.IsNullOrEmpty(path) && Phoenix.TryGetObject(path, out value) && value != null)
                return value;
            return defaultValue;
        }
    }
}
