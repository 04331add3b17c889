using System.IO;
using System.Linq;

namespace Packup.Library {
    public static class PathExtensions {
        /// <summary>
        /// True when the path holds a character that is not allowed in a path, the wildcards
        /// '*' and '?' included.
        /// </summary>
        public static bool PathIsInvalid(this string path) {
            char[] invalidChars = Path.GetInvalidPathChars().Concat(new[] { '*', '?' }).ToArray();
            return path.IndexOfAny(invalidChars) != -1;
        }
    }
}
