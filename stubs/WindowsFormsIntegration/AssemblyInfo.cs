// Stand-in for WPF's WindowsFormsIntegration at test time under Mono: the identity of the real assembly (version 4.0.0.0; the public key comes from the reference assembly, see ../PresentationFramework/ReferencePublicKey.targets).
using System.Reflection;

[assembly: AssemblyTitle("WindowsFormsIntegration (stand-in for headless runs under Mono)")]
[assembly: AssemblyVersion("4.0.0.0")]
[assembly: AssemblyFileVersion("4.0.0.0")]
