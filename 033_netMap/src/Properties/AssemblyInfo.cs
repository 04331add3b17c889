using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("033_netMap.Tests")]
