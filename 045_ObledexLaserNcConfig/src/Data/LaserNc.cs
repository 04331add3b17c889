using System.Collections.Generic;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop;
using ICSharpCode.SharpDevelop.Workbench;

namespace Obledex.Laser.NcConfig.Data
{
    /// <summary>
    /// The laser configuration's entry to the workbench: services come from the workbench's service
    /// container (registered in code or by &lt;Class id="Service.Interface" class="..."/&gt; codons under
    /// /SharpDevelop/Services), providers from the add-in tree path
    /// /Laser/NcConfig/Providers/&lt;provider interface full name&gt;.
    /// </summary>
    public static class LaserNc
    {
        public const string ProvidersPath = "/Laser/NcConfig/Providers/";

        /// <summary>The registered service of type T, or null.</summary>
        public static T GetService<T>() where T : class
        {
            return SD.Services.GetService<T>();
        }

        /// <summary>One instance of every provider registered for T, in add-in tree order.</summary>
        public static IEnumerable<T> GetProviders<T>()
        {
            return AddInTree.BuildItems<T>(ProvidersPath + typeof(T).FullName, null, false);
        }

        public static ICSharpCode.SharpDevelop.IResourceService ResourceService => SD.ResourceService;

        public static IEnumerable<IViewContent> ViewContentCollection => SD.Workbench.ViewContentCollection;
    }
}
