using Obledex.Phoenix.Framework;

namespace Diagnosis.Util
{
    /// <summary>Reads and writes object-tree values by path ("#PLC.Monitor.X", "Phoenix.G.X").</summary>
    public static class AccessorExtensions
    {
        /// <summary>The value at the path; null where the path does not resolve or cannot be read.</summary>
        public static object GetPathValue(string path)
        {
            MemberAccessor accessor;
            object value;
            if (!Phoenix.TryGetAccessor(path, out accessor) || !accessor.GetMemberValue(out value))
                return null;
            return value;
        }

        public static void SetPathValue(string path, object value)
        {
            Phoenix.SetObject(path, value);
        }
    }
}
