using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("068_PackUp.Tests")]
