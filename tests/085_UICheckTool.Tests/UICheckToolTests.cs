using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using Xunit;

namespace UICheckTool.Tests
{
    public class UICheckToolTests
    {
        static string Run(string args)
        {
            // Runs the tool under mono. The path is quoted in case it contains spaces.
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UICheckTool.exe") + "\" " + args)
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                StandardOutputEncoding = Encoding.UTF8,
            };
            using (var p = Process.Start(start))
            {
                // Closing stdin means the tool cannot block waiting for input.
                p.StandardInput.Close();
                // Output is read to the end before waiting, so a full pipe cannot stall the child
                // process.
                string output = p.StandardOutput.ReadToEnd();
                Assert.True(p.WaitForExit(60000));
                return output;
            }
        }

        [Fact]
        public void LayoutFindingsAreReportedWithTheirLines()
        {
            string dir = Path.Combine(Path.GetTempPath(), "uicheck-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "bad.xaml"),
                "<UserControl xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\">\n  <Grid>\n    <Grid.RowDefinitions>\n      <RowDefinition/>\n    </Grid.RowDefinitions>\n    <StackPanel/>\n    <DockPanel>\n      <TextBlock/>\n    </DockPanel>\n  </Grid>\n</UserControl>\n");
            File.WriteAllText(Path.Combine(dir, "good.xaml"),
                "<UserControl xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\">\n  <StackPanel>\n    <TextBlock/>\n    <TextBlock/>\n  </StackPanel>\n</UserControl>\n");

            // Carriage returns are removed so the '\n' in the expected text also matches Windows
            // line endings.
            string output = Run("-d \"" + dir + "\"").Replace("\r", "");

            Assert.Contains("错误编号：L001\n错误类型：多余行列定义\n误用元素：Grid\n错误行号：3", output);
            Assert.Contains("错误编号：L002\n错误类型：多余布局面板\n误用元素：StackPanel\n错误行号：6", output);
            // The DockPanel holds a single child.
            Assert.Contains("错误编号：L003", output);
            // A StackPanel with two children raises no finding.
            Assert.Contains("good.xaml\n检查结果：Success", output);
        }

        [Fact]
        public void HelpExplainsOneCodeOrAll()
        {
            string one = Run("-h L002");
            Assert.Contains("L002", one);
            Assert.DoesNotContain("L001", one);
            Assert.Contains("L003", Run("--help --allerror"));
        }
    }
}
