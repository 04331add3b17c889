using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("040_GPathListAddIn.Tests")]
