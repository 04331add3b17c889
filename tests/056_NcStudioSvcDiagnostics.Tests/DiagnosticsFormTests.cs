using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NcStudioSvc.Diagnostics;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.Framework.CNC;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NcStudioSvcDiagnostics.Tests
{
    /// <summary>The forms as the program starts them: a runtime from a boot folder, its services, the CNCHost.</summary>
    public class DiagnosticsFormTests
    {
        /// <summary>
        /// Built once for all tests. The runtime is shared, so tests run one at a time and each
        /// sets what it asserts.
        /// </summary>
        static readonly string BootDir;

        static DiagnosticsFormTests()
        {
            BootDir = Path.Combine(Path.GetTempPath(), "056tests_" + Guid.NewGuid().ToString("N"));
            var toc = Path.Combine(BootDir, "ActiveConfig", "Tocs", "Laser");
            Directory.CreateDirectory(Path.Combine(toc, "scripts"));
            File.WriteAllText(Path.Combine(toc, "Laser.toc"), "-- toc");
            File.WriteAllText(Path.Combine(toc, "scripts", "cut.lua"), "x = Phoenix.G.Setting.UIDir");
            Runtime.Reset(BootDir);
            RuntimeAdapter.Instance.Build(s => RuntimeAdapter.AddFileType(s, "Obledex.Phoenix.Framework.dll"));
            Runtime.Instance.Create();
        }

        /// <summary>
        /// Reads the form's private control fields by name. Renaming a control breaks these tests
        /// at run time, not at compile time.
        /// </summary>
        static T Field<T>(object form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        static string Run(Form form, string buttonField, string cmd)
        {
            Field<TextBox>(form, "cmdBox").Text = cmd;
            Field<Button>(form, buttonField).PerformClick();
            // Mono's WinForms binding does not listen to PropertyChanged("Result"): the form's own
            // binding is read again here, as .NET does on the event.
            Field<TextBox>(form, "diagResult").DataBindings[0].ReadValue();
            return Field<TextBox>(form, "diagResult").Text;
        }

        [Fact]
        public void Console_GetsSetsAndCallsTargets()
        {
            using (var form = new PhoenixDataDiagnosticsForm(new CNCHost()))
            {
                form.Show();
                // The space after "=" is dropped: the stored value is exactly "Lambda".
                Run(form, "btnExecute", "Setting.ControllerType= Lambda");
                Assert.Equal("Lambda", Phoenix.GetObject("#Setting.ControllerType"));
                var text = Run(form, "btnExecute", "Setting.ControllerType");
                Assert.Contains(">>Setting.ControllerType" + Environment.NewLine + "Lambda", text);
                text = Run(form, "btTarget", "Localizer.LS(\"No.Such.Key\", \"fallback, text\")");
                // The arguments are split on every comma, quotes or not: three arguments, no such method.
                Assert.DoesNotContain("Result : fallback, text", text);
                text = Run(form, "btTarget", "Localizer.LS(\"No.Such.Key\", \"fallback\")");
                Assert.Contains("Result : fallback", text);
                // An unknown path still echoes the command line into the result.
                text = Run(form, "btnExecute", "Setting.No.Such");
                Assert.Contains(">>Setting.No.Such", text);
                // The command box is cleared after each execution.
                Assert.Equal("", Field<TextBox>(form, "cmdBox").Text);
            }
        }

        [Fact]
        public void GTree_ShowsObjectsPropertiesAndMethods()
        {
            using (var form = new PhoenixDataDiagnosticsForm(new CNCHost()))
            {
                form.Show();
                // Set here rather than relying on the console test having run first, since test
                // order is not fixed.
                Phoenix.SetObject("#Setting.ControllerType", "Lambda");
                Field<Button>(form, "btRefresh").PerformClick();
                var root = Field<TreeView>(form, "tvGPath").Nodes[0];
                Assert.Equal("G", root.Text);
                var setting = root.Nodes.Cast<TreeNode>().Single(n => n.Text == "Phoenix.G.Setting");
                var texts = setting.Nodes.Cast<TreeNode>().Select(n => n.Text).ToList();
                Assert.Contains("System.String : Phoenix.G.Setting.ControllerType = Lambda", texts);
                var localizer = root.Nodes.Cast<TreeNode>().Single(n => n.Text == "Phoenix.G.Localizer");
                Assert.Contains("System.String : Phoenix.G.Localizer.LS()", localizer.Nodes.Cast<TreeNode>().Select(n => n.Text));
            }
        }

        [Fact]
        public void Tocs_RefreshListsEachTocsFilesByFormat()
        {
            using (var form = new TocsDiagnosisForm())
            {
                form.Show();
                Field<Button>(form, "btRefresh").PerformClick();
                var laser = Field<TreeView>(form, "tvTocs").Nodes.Cast<TreeNode>().Single();
                Assert.Equal("Laser", laser.Text);
                Assert.Equal(new[] { "lua", "toc" }, laser.Nodes.Cast<TreeNode>().Select(n => n.Text));
                // The first group's first child is the script's path, ending in scripts/cut.lua.
                Assert.EndsWith(Path.Combine("scripts", "cut.lua"), laser.Nodes[0].Nodes[0].Text);
            }
        }
    }
}
