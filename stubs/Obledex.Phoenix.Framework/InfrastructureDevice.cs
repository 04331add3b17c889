// Stand-in for Obledex.Phoenix.Infrastructure.Framework.Device(.CNC) (the runtime's CNC data source, not available):
// the object tree's paths as the CNC device lists them.
using System.Collections.Generic;
using System.Linq;

namespace Obledex.Phoenix.Infrastructure.Framework.Device
{
    /// <summary>The device layer's namespace (its CNC data source is in .CNC).</summary>
    internal static class DeviceNamespace
    {
    }
}

namespace Obledex.Phoenix.Infrastructure.Framework.Device.CNC
{
    public static class CNCDataSource
    {
        /// <summary>Every path of the object tree, written in full ("Phoenix.G.Ch0.State").</summary>
        public static List<string> GetGKeys()
        {
            return Obledex.Phoenix.Framework.G.GetGKeys().Select(k => Obledex.Phoenix.Framework.Phoenix.Prefix_G + k).ToList();
        }
    }
}
