using System.Collections.Generic;

namespace Obledex.Laser.NcConfig.Data
{
    /// <summary>
    /// The attach info of each physical port (keyed by its "#" G path), shared by every page that
    /// maps the port, so a change made on one page is the one the IO map saves.
    /// </summary>
    public static class AttachInfoManager
    {
        private static readonly Dictionary<string, PortAttachInfo> AttachInfos = new Dictionary<string, PortAttachInfo>();
        private static readonly object Locker = new object();

        public static void ClearCache()
        {
            lock (Locker)
            {
                AttachInfos.Clear();
            }
        }

        /// <summary>Sets (or replaces) the attach info of the physical port; an empty path is ignored.</summary>
        public static void AddPhysicalGPathAttachInfoPair(string physicalGPath, PortAttachInfo attachInfo)
        {
            if (string.IsNullOrWhiteSpace(physicalGPath))
            {
                return;
            }
            lock (Locker)
            {
                AttachInfos[GPathHelper.Format(physicalGPath, "#")] = attachInfo;
            }
        }

        /// <summary>
        /// The shared attach info of the physical port. A port without one gets a new default one for
        /// its type (input or output bit port; null for other types), kept for the port from then on;
        /// an empty path gets a new default one that is not kept.
        /// </summary>
        public static PortAttachInfo GetAttachInfo(string physicalGPath, PortTypes portType)
        {
            var key = GPathHelper.Format(physicalGPath, "#");
            lock (Locker)
            {
                if (!string.IsNullOrWhiteSpace(key) && AttachInfos.TryGetValue(key, out var info) && info != null)
                {
                    return info;
                }
                PortAttachInfo created = null;
                if (portType.HasFlag(PortTypes.InputBitPort))
                {
                    created = new InputBitPortAttachInfo();
                }
                else if (portType.HasFlag(PortTypes.OutputBitPort))
                {
                    created = new OutputBitPortAttachInfo();
                }
                if (created != null && !string.IsNullOrWhiteSpace(key))
                {
                    AttachInfos[key] = created;
                }
                return created;
            }
        }
    }
}
