using System.IO;

namespace Obledex.Laser.NcConfig.Services
{
    using Phoenix = global::NcConfig.Phoenix;

    /// <summary>
    /// The marker files of the active configuration's _DAC folder that the machine program reads when
    /// it starts: NoCreateConfig.cfg (the compiled configuration is up to date, don't build it again)
    /// and DeleteTag (delete the compiled configuration first). A saved configuration file removes
    /// NoCreateConfig.cfg, so the program builds the configuration anew.
    /// </summary>
    public class DacManager : IDacManager
    {
        private static string DacDir => Path.Combine(Phoenix.Instance.ActiveConfigDir, "_DAC");

        public string NoCreateConfigPath => Path.Combine(DacDir, "NoCreateConfig.cfg");

        public string DeleteTagPath => Path.Combine(DacDir, "DeleteTag");

        public void MakeDeleteTag()
        {
            Directory.CreateDirectory(DacDir);
            File.WriteAllText(DeleteTagPath, string.Empty);
        }

        public void MadeNoCreateConfigCfg()
        {
            Directory.CreateDirectory(DacDir);
            File.WriteAllText(NoCreateConfigPath, string.Empty);
        }

        public void DeleteNoCreateConfigCfg()
        {
            if (File.Exists(NoCreateConfigPath))
            {
                File.Delete(NoCreateConfigPath);
            }
        }
    }
}
