// Test support shared by the NcTune tests (linked into a test project that imports the WPF stand-in): NcTune.exe started.
using System;
using System.IO;
using System.Windows.Controls;
using System.Windows.Markup;
using NcTune.BusAdjust;
using Obledex.Phoenix.Framework;
using WpfTestSupport;
using Xunit;

namespace TestSupport
{
    internal static class NcTuneProgram
    {
        /// <summary>
        /// Starts NcTune.exe: its Main runs in an AppDomain that executes it (the machine's plug-ins look beside the entry
        /// program; the domain's own folder is the test's, where the WPF stand-in is): the WPF application, the machine's
        /// controller runtime over the Bootstrapper.cfg beside it, the workbench's add-ins, autostart commands and pads, and the
        /// workbench window on the WPF stand-in. In that domain, before (static) runs before Main, then the user (static) acts
        /// while the window is open; Main must return 0 with the runtime terminated.
        /// </summary>
        public static void Run(string exe, Action before, Action user)
        {
            var domain = AppDomain.CreateDomain("NcTune", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                domain.SetData("dir", Path.GetDirectoryName(exe));
                domain.SetData("before", before);
                domain.SetData("user", user);
                domain.DoCallBack(Join);
                Assert.Equal(0, domain.ExecuteAssembly(exe));
                Assert.True(domain.GetData("failure") == null, (string)domain.GetData("failure"));
                domain.DoCallBack(() => Assert.Equal(RuntimeState.Terminated, Runtime.Instance.State));
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        /// <summary>In NcTune's domain before its Main: the runtime at the program's folder, the drive parameter view's XAML
        /// (its two tables, built as the XAML reader would), and the user; a failure is handed back as the domain's data "failure".</summary>
        static void Join()
        {
            var domain = AppDomain.CurrentDomain;
            Runtime.Reset((string)domain.GetData("dir"));
            ((Action)domain.GetData("before"))?.Invoke();
            WpfStandIn.LoadComponentsWith((view, uri) =>
            {
                if (view is DriverParameterView)
                {
                    ((IComponentConnector)view).Connect(2, new DataGrid());
                    ((IComponentConnector)view).Connect(4, new DataGrid());
                }
            });
            var user = (Action)domain.GetData("user");
            WpfStandIn.RunApplicationsWith(() =>
            {
                try
                {
                    user();
                }
                catch (Exception ex)
                {
                    AppDomain.CurrentDomain.SetData("failure", ex.ToString());
                }
            });
        }
    }
}
