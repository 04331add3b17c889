using System;
using System.Resources;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;

[assembly: AssemblyProduct("NcTune")]
[assembly: AssemblyTitle("固件升级 DLL")]
[assembly: AssemblyDescription("NcTune 固件升级")]
[assembly: CLSCompliant(false)]
[assembly: ComVisible(false)]
[assembly: NeutralResourcesLanguage("en-us")]

[assembly: AssemblyVersion(RevisionClass.Major + "." + RevisionClass.Minor + "."
                                               + RevisionClass.Build + "." + RevisionClass.Revision)]

/// <summary>
/// Revision
/// </summary>
internal static class RevisionClass
{
    /// <summary>
    /// These must stay constants because the AssemblyVersion attribute joins them at compile time;
    /// changing one changes the assembly version.
    /// </summary>
    public const string Major = "3";
    public const string Minor = "110";
    public const string Build = "0";
    public const string Revision = "0";
    public const string CopyRight = "© Example Motion Control Co., Ltd.";
}
