using System;
using System.Collections.Generic;
using System.IO;
using CompatibleInstall;
using Machine;

namespace NcConfig
{
    /// <summary>
    /// Brings an imported configuration set up to this installation's defaults, as CompatibleInstall (005) does for the
    /// sets present at install time: the differences between the previous default files (kept by the installer in
    /// %TEMP%\Obledex\CompatibleInstall\) and the current ones (NcConfig's Data\Parameter\ParamView.xml, the DefaultConfig
    /// folder) are carried into the set's files. Without the previous defaults nothing is changed. The steps are logged
    /// to log.txt in that folder.
    /// </summary>
    public class CompatibilityUpgrade
    {
        static readonly string TempDirectory = Path.GetTempPath() + "/Obledex/CompatibleInstall/";

        /// <summary>Adds and removes the parameter entries of the set's ParamView.xml as the default ParamView.xml changed.</summary>
        public void ParamViewCompatibilityHandling(string paramViewFile)
        {
            var paramViewInfo = new PatamViewUpgrade(Path.Combine(TempDirectory, "ParamView.xml"),
                Path.Combine(ConfigManagementViewModel.RootDirectory, @"Data/Parameter/ParamView.xml"));
            if (paramViewInfo.OldDefaultConfigDic == null)
                return;
            paramViewInfo.OEMConfigFilePath = paramViewFile;
            using (var log = OpenLog())
            {
                paramViewInfo.UpgradeHandling(log);
            }
        }

        /// <summary>Upgrades the set's Tocs.lua, Stub.ncprog, Stub.target and MCodeBindings.ncprog against the default ones.</summary>
        public void TocsCompatibilityHandling(string configDir)
        {
            string defaultDir = MachineComponentsViewModel.Instance.DefaultPath;
            var infos = new List<UpgradedFileInformation>
            {
                new TocsUpgrade(Path.Combine(TempDirectory, "Tocs.lua"), Path.Combine(defaultDir, "Tocs.lua")),
                new StubUpgrade(Path.Combine(TempDirectory, "Stub.ncprog"), Path.Combine(defaultDir, "Stub.ncprog")),
                new StubUpgrade(Path.Combine(TempDirectory, "Stub.target"), Path.Combine(defaultDir, "Stub.target")),
                new MCodeBindingsUpgrade(Path.Combine(TempDirectory, "MCodeBindings.ncprog"), Path.Combine(defaultDir, "MCodeBindings.ncprog")),
            };
            // As CompatibleInstall: a default file that exists but cannot be read stops the whole step.
            foreach (var info in infos)
            {
                if (File.Exists(info.OldDefaultFilePath) && info.OldDefaultConfigDic == null)
                    return;
                if (File.Exists(info.NewDefaultFilePath) && info.NewDefaultConfigDic == null)
                    return;
            }
            using (var log = OpenLog())
            {
                foreach (var info in infos)
                {
                    info.OEMConfigFilePath = Path.Combine(configDir, Path.GetFileName(info.NewDefaultFilePath));
                    info.UpgradeHandling(log);
                }
            }
        }

        static StreamWriter OpenLog()
        {
            if (!Directory.Exists(TempDirectory))
                Directory.CreateDirectory(TempDirectory);
            var log = new StreamWriter(Path.Combine(TempDirectory, "log.txt"), true);
            log.WriteLine(string.Format("{0}\t NcConfig: imported configuration", DateTime.Now));
            return log;
        }
    }
}
