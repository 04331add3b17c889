using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("067_Package.Tests")]
