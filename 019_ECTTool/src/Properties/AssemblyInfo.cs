using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("019_ECTTool.Tests")]
