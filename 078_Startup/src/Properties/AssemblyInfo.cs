using System.Runtime.CompilerServices;

// The tests attach the exception handlers as the bootstrapper does (the bootstrapper itself needs WPF).
[assembly: InternalsVisibleTo("078_Startup.Tests")]
