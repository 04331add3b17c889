// The upgrade classes are internal (as in CompatibleInstall); NcConfig.ConfigManagement's CompatibilityUpgrade uses them.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("NcConfig.ConfigManagement")]
