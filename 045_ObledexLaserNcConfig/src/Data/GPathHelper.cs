using System;

namespace Obledex.Laser.NcConfig.Data
{
    /// <summary>
    /// G paths name Phoenix variables and ports, written with the prefix "#" ("#Module.Member") or
    /// "Phoenix.G." ("Phoenix.G.Module.Member"), or without one. Paths are compared in one form:
    /// Format gives prefix + bare path.
    /// </summary>
    public static class GPathHelper
    {
        private static readonly string[] Prefixes = { global::NcConfig.Phoenix.Prefix_Sharp, global::NcConfig.Phoenix.Prefix_G };

        /// <summary>
        /// The path with the given prefix in front of its bare form, e.g. "Phoenix.G.A.B" gives "#A.B".
        /// Null, empty or blank paths come back unchanged.
        /// </summary>
        public static string Format(this string gPath, string prefix = "#")
        {
            if (string.IsNullOrWhiteSpace(gPath))
            {
                return gPath;
            }
            return (prefix ?? string.Empty) + RemoveGPathPrefix(gPath);
        }

        /// <summary>The path without its "#" or "Phoenix.G." prefix (and surrounding blanks).</summary>
        public static string RemoveGPathPrefix(this string gPath)
        {
            if (gPath == null)
            {
                return null;
            }
            var path = gPath.Trim();
            foreach (var prefix in Prefixes)
            {
                if (path.StartsWith(prefix, StringComparison.Ordinal))
                {
                    return path.Substring(prefix.Length);
                }
            }
            return path;
        }

        /// <summary>True for a path that names something once its prefix is removed.</summary>
        public static bool IsGPath(string gPath)
        {
            return !string.IsNullOrWhiteSpace(RemoveGPathPrefix(gPath));
        }
    }
}
