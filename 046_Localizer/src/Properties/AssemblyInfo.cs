using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("046_Localizer.Tests")]
