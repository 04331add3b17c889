using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("011_NcConfig.Tests")]
