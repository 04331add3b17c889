using System;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Xml.Linq;
using DravaVik.Addin.View;
using DravaVik.Addin.ViewModel;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop;
using ICSharpCode.SharpDevelop.Workbench;
using Machine;
using NcConfig.Controls.ConfigTree;
using PanelConfig;
using WpfTestSupport;
using Xunit;

namespace NcConfig.Tests
{
    /// <summary>
    /// The files that the install ships for its pages (the components' .nccfg, the bundled Tocs, DefaultConfig), used as the
    /// user uses them in NcConfig.exe started on a copy of its laid-out install: each page opened as its click opens it, then saved.
    /// </summary>
    public class ShippedFilesTests
    {
        static string Bin
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ".."); }
        }

        static void ClickMenu(string path)
        {
            ((ICommand)((MenuItemDescriptor)AddInTree.BuildItem(path, null)).Command).Execute(null);
        }

        static void ClickTree(string id)
        {
            var item = ConfigTreeService.FindTreeItem(id);
            item.Command.Execute(item);
        }

        /// <summary>The workbench's save of the page in front.</summary>
        static void SaveThePage()
        {
            ((AbstractViewContentWithoutFile)SD.Workbench.ActiveViewContent).Save();
        }

        /// <summary>The gripper switched on at its default count, then at the most and the fewest grippers: a normal port per gripper and the common one.</summary>
        [Fact]
        public void TheGripperHasItsPortsAtEveryCountItAccepts()
        {
            ShippedInstall.Run(ShippedInstall.Copy(), SwitchTheGripperOnAndSetItsCount);
        }

        static void SwitchTheGripperOnAndSetItsCount()
        {
            var grab = (GrabViewModel)MachineComponentsViewModel.Instance.Addins.Single(a => a.Name == "Grab");
            grab.IsEnabled = true;
            foreach (var count in new[] { grab.GrabCount, 20, 1 })
            {
                grab.GrabCount = count;
                Assert.Equal(count + 1, grab.PrivatePortMappings.Count);
            }
        }

        /// <summary>The six DravaVik commands of the menu and the tree on the bundled DravaVik Toc (parameters, IO map, PLC and NC
        /// program, the last two in the editor on the OEM copies): a port added on the IO map page is saved.</summary>
        [Fact]
        public void TheDravaVikCommandsOpenOnTheBundledTocAndTheIOMapPageSavesAPort()
        {
            ShippedInstall.Run(ShippedInstall.Copy(), RunTheDravaVikCommandsAndAddAPortOnTheIOMapPage);
        }

        static void RunTheDravaVikCommandsAndAddAPortOnTheIOMapPage()
        {
            // the view's XAML as the reader builds it: its grid
            WpfStandIn.LoadComponentsWith((view, uri) =>
            {
                if (view is DravaVikIOMapView)
                    ((IComponentConnector)view).Connect(1, new DataGrid());
            });
            ClickMenu("/NcConfig/MainMenu/DravaVik/DravaVikModView");
            ClickTree("DravaVikMod");
            ClickTree("DravaVikPlc");
            ClickTree("DravaVikNcprog");
            var oem = Path.Combine(Bin, "OEMConfig", "Tocs", "DravaVik");
            foreach (var file in new[] { "DravaVik.plc", "DravaVik.ncprog" })
                Assert.Equal(Path.GetFullPath(Path.Combine(oem, file)), Path.GetFullPath(SD.Workbench.ViewContentCollection.Single(v => Path.GetFileName(v.PrimaryFileName) == file).PrimaryFileName.Replace('\\', '/')));
            ClickMenu("/NcConfig/MainMenu/DravaVik/DravaVikIOMapView");
            ClickTree("DravaVikIOMap");

            var page = DravaVikIOMapViewModel.Instance;
            page.AddCommand.Execute(null);
            page.DravaVikIOMapDataList.Single().LogicalAddress = "StartButton";
            SaveThePage();

            Assert.Empty(WpfStandIn.MessageTexts());
            var member = XElement.Load(Path.Combine(Bin, "OEMConfig", "Tocs", "DravaVik", "DravaVik.mod")).Element("DravaVik").Elements("Member").Single();
            Assert.Equal(("StartButton", "In"), ((string)member.Attribute("Name"), (string)member.Element("Attrs").Element("Port")));
        }

        /// <summary>The custom alarms page from the config tree, on the bundled CustomAlarm.mod: an alarm's input saved.</summary>
        [Fact]
        public void TheCustomAlarmPageOpensOnTheBundledModAndSavesAnAlarm()
        {
            ShippedInstall.Run(ShippedInstall.Copy(), SetAnAlarmOnTheCustomAlarmPage);
        }

        static void SetAnAlarmOnTheCustomAlarmPage()
        {
            ClickTree("CustomAlarm");

            CustomAlarmViewModel.Instance.AlarmList[0].PortName = "Door open";
            SaveThePage();

            Assert.Empty(WpfStandIn.MessageTexts());
            Assert.Equal("Door open", XElement.Load(Path.Combine(Bin, "ActiveConfig", "Pmts", "CustomAlarm.pmtx")).Element("AlarmInInfo1").Value);
            Assert.Equal("Door open", XElement.Load(Path.Combine(Bin, "Tocs", "CustomAlarm", "CustomAlarm.mod")).Descendants("Member").First().Element("Attrs").Element("Desc").Value);
        }

        /// <summary>The panel keys page from the config tree, on the DefaultConfig's StubCommands.zua: a key bound to the switched-on
        /// gripper's clamp, saved, and found bound when NcConfig is started again.</summary>
        [Fact]
        public void ThePanelKeysPageOpensOnTheDefaultBindingsAndKeepsABoundKey()
        {
            var program = ShippedInstall.Copy();
            ShippedInstall.Run(program, BindTheGripperClampToTheFirstKey);
            ShippedInstall.Run(program, FindTheFirstKeyBound);
        }

        static void OpenThePanelKeysPageWithTheGripperOn()
        {
            MachineComponentsViewModel.Instance.Addins.Single(a => a.Name == "Grab").IsEnabled = true;
            ClickTree("PanelConfig");
        }

        static void BindTheGripperClampToTheFirstKey()
        {
            OpenThePanelKeysPageWithTheGripperOn();
            PanelViewModel.Instance.PanelButtons[0].RealName = "GrabClamp";
            SaveThePage();
            Assert.Empty(WpfStandIn.MessageTexts());
        }

        static void FindTheFirstKeyBound()
        {
            OpenThePanelKeysPageWithTheGripperOn();
            Assert.Empty(WpfStandIn.MessageTexts());
            Assert.Equal("GrabClamp", PanelViewModel.Instance.PanelButtons[0].RealName);
        }
    }
}
