/*
 * Feature entry that opens the IO map view with its view model. Before the first open, it makes
 * sure the DravaVik.toc file exists under the OEM config directory. When the target is already
 * open, navigation goes ahead without any file checks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using DravaVik.Addin.View;
using DravaVik.Addin.ViewModel;
using ICSharpCode.Core;
using NcConfig;
using static Obledex.Laser.NcConfig.Data.LaserNc;
using Obledex.Laser.NcConfig.SharpDevelop;

namespace DravaVik.Addin.DravaVikMod
{
    /// <summary>
    /// 该类用于与SharpDevelop交互，显示IO映射图形用户界面
    /// </summary>
    public class DravaVikIOMapMenuItem : ConfigFeature<DravaVikIOMapView, DravaVikIOMapViewModel>
    {
        protected override string FeatureName => Obledex.Laser.NcConfig.Data.LaserNc.ResourceService.GetString("DravaVik.Addin.DravaVikIOMap");

        protected override bool OnNavigating(bool targetIsOpened, string anchor, Dictionary<string, object> args)
        {
            if (targetIsOpened == true)
            {
                return true;
            }

            string autoCompleteFilePath = Path.Combine(Phoenix.Instance.OEMConfigDir, @"Tocs\DravaVik\DravaVik.toc");
            try
            {
                if (!File.Exists(autoCompleteFilePath))
                {
                    ExeHelper.CopyDravaVikFileToOEMDir();
                }
            }
            catch (UnauthorizedAccessException)
            {
                // If the copy is refused for lack of permission, a message naming the OEM config
                // directory is shown and false is returned to the base class for this navigation.
                MessageBox.Show(ICSharpCode.Core.ResourceService.GetString("DravaVik.Addin.Authority") + $" {Phoenix.Instance.OEMConfigDir}");
                return false;
            }
            return true;
        }
    }
}
