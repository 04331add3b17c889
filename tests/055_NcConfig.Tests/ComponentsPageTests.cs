using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Machine;
using WpfTestSupport;
using Xunit;

namespace NcConfig.Tests
{
    /// <summary>The Machine components page (047) as the user works it in NcConfig.exe started on a copy of its laid-out install.</summary>
    public class ComponentsPageTests
    {
        static string Bin
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ".."); }
        }

        /// <summary>Save with the shipped machine's servo spindle on: its toc goes before the shipped Tocs.lua's fixed entries, its parameters into the parameter list.</summary>
        [Fact]
        public void SaveKeepsTheSwitchedOnComponentInTheOemTocsAndParameterList()
        {
            ShippedInstall.Run(ShippedInstall.Copy(), SaveWithTheServoSpindleOn);
        }

        static void SaveWithTheServoSpindleOn()
        {
            var page = MachineComponentsViewModel.Instance;
            Assert.True(page.Addins.Single(a => a.Name == "ServoSpindle").IsEnabled);
            page.IsModified = true;

            Assert.True(page.Save());

            Assert.Empty(WpfStandIn.MessageTexts());
            // the component, then the shipped list's fixed entries (its last three) and its end
            var shipped = File.ReadAllLines(Path.Combine(Bin, "DefaultConfig", "Tocs.lua"));
            var tocs = File.ReadAllLines(Path.Combine(Bin, "OEMConfig", "Tocs.lua"));
            Assert.Equal(new[] { "\t{\"ServoSpindle\", tocsDir .. \"ServoSpindle/\"};" }.Concat(shipped.Skip(shipped.Length - 4)), tocs.Skip(tocs.Length - 5));
            var mainNo5 = XElement.Load(Path.Combine(Bin, "OEMConfig", "ParamView.xml")).Descendants("CategoryTwo").Single(c => (string)c.Attribute("MainNo") == "5");
            Assert.Contains(mainNo5.Elements("Item"), i => (string)i.Attribute("Path") == "Phoenix.G.ServoSpindle0.Speed");
        }

        /// <summary>Axis enabling on the shipped bus machine (an LD22E-04 on bus 0) keeps the servo base of the axis in ServoManager.pmtx.</summary>
        [Fact]
        public void AxisEnablingOnTheShippedBusMachineKeepsTheServoBases()
        {
            ShippedInstall.Run(ShippedInstall.Copy(), EnableAndDisableZ);
        }

        static string[] ServoBases()
        {
            var file = Path.Combine(Bin, "ActiveConfig", "Pmts", "ServoManager.pmtx");
            Assert.True(File.Exists(file), file + " not written");
            return XElement.Load(file).Element("ServoIDBases").Elements("Value").Select(v => v.Value).ToArray();
        }

        static void EnableAndDisableZ()
        {
            // what the page's axis enabling (AxisEnableSevice.Save) calls for the axes that its components switch
            AxesManagerEx.Instance.SetAxisEnable(new[] { 2 }, true);
            Assert.Equal(new[] { "0", "0", "4", "0" }, ServoBases());
            AxesManagerEx.Instance.SetAxisEnable(new[] { 2 }, false);
            Assert.Equal(new[] { "0", "0", "0", "0" }, ServoBases());
        }
    }
}
