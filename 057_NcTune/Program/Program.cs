using System;
using System.Windows;
using ICSharpCode.SharpDevelop.Startup;
using Obledex.Phoenix.Framework;

namespace NcTune
{
    static class Program
    {
        /// <summary>The machine's controller runtime (Bootstrapper.cfg beside the program), then the workbench with
        /// NcTune's add-ins; the runtime stops when the workbench window closes and releases its plug-ins, as NcStudio's.
        /// The WPF application is made first, as NcStudio's: the machine's plug-ins (Diagnosis) look for it once the
        /// runtime has launched.</summary>
        [STAThread]
        static void Main(string[] args)
        {
            new Application();
            var runtime = Runtime.Instance;
            runtime.Create();
            runtime.Initialize();
            runtime.Launch();
            SDBootstrapper.Boot(args);
            runtime.Terminate();
            runtime.Dispose();
        }
    }
}
