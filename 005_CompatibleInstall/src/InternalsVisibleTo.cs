// The upgrade classes are internal; NcConfig.ConfigManagement's CompatibilityUpgrade (006) uses them.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("NcConfig.ConfigManagement")]
