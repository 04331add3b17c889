using System;

namespace NcConfig
{
    /// <summary>
    /// The configuration directories of the machine program's Bootstrapper.cfg (read with XmlSerializer by
    /// RecoveryViewModel.ParseBootstrapper; relative to the Bootstrapper.cfg folder).
    /// </summary>
    [Serializable]
    public class Bootstrapper
    {
        public string DefaultConfigDir { get; set; }
        public string OEMConfigDir { get; set; }
        public string ActiveConfigDir { get; set; }
    }
}
