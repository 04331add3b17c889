using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("086_Uninstall.Tests")]
