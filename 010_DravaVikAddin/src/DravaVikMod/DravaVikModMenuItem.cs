/*
 * Feature entry that opens the parameter manager view. Before its first open, it makes sure two
 * files exist in the OEM config directory: DravaVik.toc under Tocs\DravaVik, and ParamView.xml.
 * Each missing file is restored through its own ExeHelper copy call, and a target that is already
 * open skips the checks.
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
    /// 该类用于与SharpDevelop交互，显示客户参数图形用户界面
    /// </summary>
    public class DravaVikModMenuItem : ConfigFeature<DravaVikModManagerView, DravaVikModManagerViewModel>
    {
        protected override string FeatureName => Obledex.Laser.NcConfig.Data.LaserNc.ResourceService.GetString("DravaVik.Addin.DravaVikMod");

        protected override bool OnNavigating(bool targetIsOpened, string anchor, Dictionary<string, object> args)
        {
            if (targetIsOpened == true)
            {
                return true;
            }

            string autoCompleteFilePath = Path.Combine(Phoenix.Instance.OEMConfigDir, @"Tocs\DravaVik\DravaVik.toc");
            string modParameterCfgPath = Path.Combine(Phoenix.Instance.OEMConfigDir, "ParamView.xml");

            try
            {
                if (!File.Exists(autoCompleteFilePath))
                {
                    ExeHelper.CopyDravaVikFileToOEMDir();
                }

                // Both checks share one try block, so if the first copy throws
                // UnauthorizedAccessException, the ParamView.xml check is never reached.
                if (!File.Exists(modParameterCfgPath))
                {
                    ExeHelper.CopyParmFileToOEMDir();
                }
            }
            catch (UnauthorizedAccessException)
            {
                // Lack of write permission ends with a message naming the directory and a false
                // result.
                MessageBox.Show(ICSharpCode.Core.ResourceService.GetString("DravaVik.Addin.Authority") +
                                $" {Phoenix.Instance.OEMConfigDir}");
                return false;
            }

            return true;
        }
    }
}
