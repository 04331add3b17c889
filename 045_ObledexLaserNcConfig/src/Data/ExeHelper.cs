using System.Diagnostics;
using System.Linq;
using System.Windows;
using ICSharpCode.Core;

namespace Obledex.Laser.NcConfig.Data
{
    /// <summary>Whether the machine program (NcConfig.Phoenix.AppName) is running.</summary>
    internal static class ExeHelper
    {
        private static readonly string CncExeName;

        static ExeHelper()
        {
            // Read once, on the first use of the class. A later change of AppName is not seen.
            CncExeName = global::NcConfig.Phoenix.Instance.AppName;
        }

        public static bool IsOpenCncProcesses(bool isShowInfo)
        {
            try
            {
                // With no name there is no program to look for, so it counts as not running.
                if (CncExeName == null)
                {
                    return false;
                }

                // The name must be given without the .exe extension.
                if (Process.GetProcessesByName(CncExeName).Any(p => p != null))
                {
                    if (isShowInfo)
                    {
                        MessageBox.Show($"{CncExeName} {ResourceService.GetString("LaserTopology.Addin.ExeNotColse")}", "NcConfig", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    }
                    return true;
                }
                return false;
            }
            catch
            {
                // Any failure to list processes also counts as not running.
                return false;
            }
        }
    }
}
