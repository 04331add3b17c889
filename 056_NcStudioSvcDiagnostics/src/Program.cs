using System;
using System.IO;
using System.Windows.Forms;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.Framework.CNC;

namespace NcStudioSvc.Diagnostics
{
    /// <summary>
    /// The start the controller application gives the diagnosis forms: the runtime is brought up from the boot
    /// folder (first argument, else the current folder), its services are bound, and the form is opened with the
    /// runtime's CNCHost. "tocs" as second argument opens the Tocs form instead.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            var bootDir = Path.GetFullPath(args.Length > 0 ? args[0] : Environment.CurrentDirectory);
            Runtime.Reset(bootDir);
            RuntimeAdapter.Instance.Build(services => RuntimeAdapter.AddFileType(services, "Obledex.Phoenix.Framework.dll"));
            Runtime.Instance.Create();
            Runtime.Instance.Initialize();
            Runtime.Instance.Launch();
            try
            {
                Application.EnableVisualStyles();
                Form form = args.Length > 1 && args[1] == "tocs"
                    ? new TocsDiagnosisForm()
                    : new PhoenixDataDiagnosticsForm(new CNCHost());
                Application.Run(form);
            }
            finally
            {
                Runtime.Instance.Terminate();
            }
        }
    }
}
