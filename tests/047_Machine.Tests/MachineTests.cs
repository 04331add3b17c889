using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using ICSharpCode.Core;
using Machine;
using NcConfig;
using NcConfig.ConfigHelper.Toc;
using Xunit;

namespace Machine.Tests
{
    /// <summary>
    /// Same collection as ComponentsTests. Both change the same tree and the CNC and view model
    /// singletons, so they must not run side by side.
    /// </summary>
    [Collection("MachineTree")]
    public class MachineTests
    {
        readonly ConfigTree tree;

        public MachineTests(ConfigTree tree)
        {
            this.tree = tree;
        }

        static XElement Pmt(string file)
        {
            return XElement.Load(file);
        }

        [Fact]
        public void CncReadsTheAxesRotaryAxesAndServoSpindlesFromCncLua()
        {
            var cnc = CNC.Instance;

            // Index 3 is A, 4 is B and 5 is S, and the other tests use these indexes.
            Assert.Equal(new[] { "X", "Y", "Z", "A", "B", "S" }, cnc.AxisList.Select(a => a.Name));
            Assert.Equal(3, cnc.DefaultAxesCount);
            Assert.Equal(AxisType.Rotary, cnc.AxisList[3].AxisType);
            Assert.Equal(AxisNameType.Z, cnc.AxisList[2].AxisNameType);
            Assert.False(cnc.AxisList[4].IsAxisEnable);
            Assert.Equal(new[] { "Rotary1", "Rotary2" }, cnc.RotaryAxisDic.Keys);
            Assert.Equal(new[] { "A", "B" }, cnc.RotaryAxisList.Select(a => a.Name));
            // Index 5 is S, the only servo spindle.
            Assert.Equal(new[] { 5 }, cnc.ServoSpindleIndexList);
            Assert.True(cnc.IsEnableServoSpindle);
            Assert.Equal(MachineType.Normal, cnc.MachineType);
            Assert.False(cnc.DivideAxis.HasDivideAxis);
            // The snapshot is a copy: editing the axis leaves it until SavePreAxisList.
            cnc.AxisList[4].Name = "C";
            Assert.Equal("B", cnc.PreAxisList[4].Name);
            cnc.SavePreAxisList();
            Assert.Equal("C", cnc.PreAxisList[4].Name);
            // Both the list and the snapshot go back to B. ComponentsTests renames index 4 from B
            // and expects B.pmtx afterwards.
            cnc.AxisList[4].Name = cnc.PreAxisList[4].Name = "B";
        }

        [Fact]
        public void EnablingAndDisablingAxesWritesTheirPmtxAndTheServoManagerOnABusController()
        {
            File.WriteAllText(tree.Default + "Pmts/A.pmtx", "<?xml version=\"1.0\"?><Pmt Name=\"A\"><Speed>100</Speed><Activated>False</Activated></Pmt>");
            // the shipped machine's bus board (LD22E-04), a bus controller in the shipped ControllerType.cfg, found first
            File.Copy(ConfigTree.Shipped("078_Startup/DefaultConfig/Connection.cfg"), tree.Active + "Connection.cfg");

            // Indexes 5 and 3 are S and A.
            AxesManagerEx.Instance.SetAxisEnable(new[] { 5, 3 }, true);

            var servo = Pmt(tree.Active + "Pmts/ServoManager.pmtx");
            // There is one value per axis in AxisList order, and only the slots of the enabled
            // axes 3 and 5 are nonzero.
            Assert.Equal(new[] { "0", "0", "0", "4", "0", "15" }, servo.Element("ServoIDBases").Elements("Value").Select(v => v.Value));
            Assert.Equal("True", Pmt(tree.Active + "Pmts/A.pmtx").Element("Activated").Value);
            // Speed 100 is carried over from the DefaultConfig file, which still says Activated
            // False.
            Assert.Equal("100", Pmt(tree.Active + "Pmts/A.pmtx").Element("Speed").Value);
            Assert.Equal("S", (string)Pmt(tree.Active + "Pmts/S.pmtx").Attribute("Name"));

            AxesManagerEx.Instance.SetAxisEnable(new[] { 3 }, false);

            servo = Pmt(tree.Active + "Pmts/ServoManager.pmtx");
            Assert.Equal(new[] { "0", "0", "0", "0", "0", "15" }, servo.Element("ServoIDBases").Elements("Value").Select(v => v.Value));
            var a = Pmt(tree.Active + "Pmts/A.pmtx");
            Assert.Equal("False", a.Element("Activated").Value);
            Assert.Equal("False", a.Element("IsCheckLimit").Value);
            // Enabling and disabling write ActiveConfig only, so the DefaultConfig layer stays as
            // seeded.
            Assert.Equal("False", Pmt(tree.Default + "Pmts/A.pmtx").Element("Activated").Value);
            Assert.Equal(BusType.Bus, AxesManagerEx.Instance.GetBusType());
            // Removed so later tests do not find this bus board.
            File.Delete(tree.Active + "Connection.cfg");
        }

        [Fact]
        public void RenamingARotaryAxisMovesItsMergedPmtxFilesToTheNewName()
        {
            // The three layers set different keys. OEM sets Speed 5 over 1, Active sets Acc 7 over
            // 2, and Jerk 3 comes from DefaultConfig alone, so V.pmtx must hold 5, 7, 3.
            File.WriteAllText(tree.Default + "Pmts/U.pmtx", "<Pmt Name=\"U\"><Speed>1</Speed><Acc>2</Acc><Jerk>3</Jerk></Pmt>");
            File.WriteAllText(tree.Oem + "Pmts/U.pmtx", "<Pmt Name=\"U\"><Speed>5</Speed></Pmt>");
            File.WriteAllText(tree.Active + "Pmts/U.pmtx", "<Pmt Name=\"U\"><Acc>7</Acc></Pmt>");
            // The Machine folder's file is renamed as well, into ActiveConfig.
            File.WriteAllText(tree.Default + "Machine/U.pmtx", "<Pmt Name=\"U\"><Gear>9</Gear></Pmt>");

            AxesManagerEx.Instance.ChangeAxisPmtxFileName(new System.Collections.Generic.Dictionary<string, string> { { "U", "V" } });

            var v = Pmt(tree.Active + "Pmts/V.pmtx");
            Assert.Equal("V", (string)v.Attribute("Name"));
            Assert.Equal(new[] { "5", "7", "3" }, new[] { "Speed", "Acc", "Jerk" }.Select(n => v.Element(n).Value));
            Assert.False(File.Exists(tree.Active + "Pmts/U.pmtx"));
            Assert.False(File.Exists(tree.Active + "Pmts/V.pmtx.bak"));
            Assert.Equal("9", Pmt(tree.Active + "Machine/V.pmtx").Element("Gear").Value);
        }

        [Fact]
        public void TheComponentsPageLuaEditsTheOemTocsLuaInTheMachineDialect()
        {
            // Tocs.lua (the tree's) as the machine program writes it: '#Setting.X' names Phoenix.G.Setting.X, lists count from 0.
            var oemTocs = tree.Oem + "Tocs.lua";
            // Overwrites any OEM Tocs.lua left by an earlier test, so Edit starts from the
            // DefaultConfig list.
            File.Copy(tree.Default + "Tocs.lua", oemTocs, true);
            // What MachineComponentsViewModel.SaveTocFun runs (its body names a WPF MessageBox, so it is followed
            // here through its Lua): the helper code, the file, then Edit with the components to add or remove.
            var code = (string)typeof(MachineComponentsViewModel).GetField("FUNCTIONCODE", BindingFlags.NonPublic | BindingFlags.Static).GetRawConstantValue();
            Phoenix.Instance.DoString(code);
            Phoenix.Instance.DoFile(oemTocs);
            // Backslashes become slashes because a backslash in a Lua string starts an escape.
            // 'false' takes Saw out, and 'true' adds Grab and Drill.
            Phoenix.Instance.DoString("Edit({{'Saw', false}, {'Grab', true}, {'Drill', true}, }, '" + oemTocs.Replace("\\", "/") + "')");

            // TocNames reflects the rewritten file only after this refresh.
            TocService.Instance.RefreshTocsLuaFile();
            Assert.Equal(new[] { "Base", "Drill", "Grab", "CNCPort", "UI", "Last" }, TocService.Instance.TocNames);
            var text = File.ReadAllText(oemTocs);
            Assert.Contains("local oemDir = #Setting.OEMConfigDir", text);
            Assert.Contains("\t{\"Base\", binDir};", text);
            Assert.Contains("\t{\"Grab\", tocsDir .. \"Grab/\"};", text);
            Assert.Contains("\t{\"Last\", defaultDir .. \"Tocs/\" .. \"Last/\"};", text);
        }

        [Fact]
        public void ReadParamTakesTheFirstLayerHoldingTheModuleAndWriteParamWritesActiveOverOem()
        {
            var vm = MachineComponentsViewModel.Instance;
            File.WriteAllText(tree.Default + "Pmts/Spindle.pmtx", "<Pmt Name=\"Spindle\"><Speed>100</Speed></Pmt>");
            double speed = 0;
            Assert.True(vm.ReadParam("Spindle", "Speed", ref speed));
            Assert.Equal(100, speed);
            File.WriteAllText(tree.Oem + "Pmts/Spindle.pmtx", "<Pmt Name=\"Spindle\"><Speed>200</Speed><Acc>5</Acc></Pmt>");
            Assert.True(vm.ReadParam("Spindle", "Speed", ref speed));
            Assert.Equal(200, speed);

            // Written to ActiveConfig on top of the OEM values, so OEM's Acc 5 is copied along and
            // the OEM file keeps 200.
            vm.WriteParam("Spindle", "Speed", 300.0);

            var active = Pmt(tree.Active + "Pmts/Spindle.pmtx");
            Assert.Equal(("300", "5"), (active.Element("Speed").Value, active.Element("Acc").Value));
            Assert.Equal("200", Pmt(tree.Oem + "Pmts/Spindle.pmtx").Element("Speed").Value);
            string acc = null;
            Assert.True(vm.ReadParam("Spindle", "Acc", ref acc));
            Assert.Equal("5", acc);
            // No layer has Jerk, so the read fails.
            Assert.False(vm.ReadParam("Spindle", "Jerk", ref acc));
        }
    }
}
