using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using ControllerApp;
using ICSharpCode.SharpDevelop;
using NcTune.BusAdjust;
using NcTune.IMotion;
using NcTune.QEC;
using Obledex.IMotion.Data;
using Obledex.IMotion.UI;
using Obledex.MotionControl;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.MotionControl.Channel;
using WpfTestSupport;
using TestSupport;
using Xunit;
using Monitor = ControllerApp.Monitor;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NcTune.Tests
{
    public class NcTuneStartTests
    {
        /// <summary>The machine runs the circle program just started: clockwise, lead-in half circle, 1.5 turns, lead-out, sampled every 1 ms.</summary>
        static void RunCircleProgram(Auto auto, Monitor monitor, double cx, double cy, double r, double speed)
        {
            var pos = auto.Channel.WorkCoor.Current.WorkCoor;
            Action<double, double, double, double, double> arc = (ox, oy, radius, from, to) =>
            {
                for (double a = from; a >= to; a -= speed / 60 * 0.001 / radius)
                {
                    pos[0] = ox + radius * Math.Cos(a);
                    pos[1] = oy + radius * Math.Sin(a);
                    monitor.Sample();
                }
            };
            arc(cx + r / 2, cy, r / 2, Math.PI, 0);
            arc(cx, cy, r, 0, -3 * Math.PI);
            arc(cx - r / 2, cy, r / 2, Math.PI, 0);
            pos[0] = cx;
            pos[1] = cy;
            auto.Stop = true;
        }

        /// <summary>NcTune.exe as the build lays it out, beside NcStudio.exe (078_Startup/bin/Debug).</summary>
        static string NcTuneExe
        {
            get
            {
                // CodeBase: the test runner may run a shadow copy of this assembly.
                var testDir = Path.GetDirectoryName(new Uri(typeof(NcTuneStartTests).Assembly.CodeBase).LocalPath);
                return Path.GetFullPath(Path.Combine(testDir, "..", "..", "..", "..", "078_Startup", "bin", Path.GetFileName(testDir), "NcTune.exe"));
            }
        }

        /// <summary>
        /// NcTune.exe started: its Main runs in an AppDomain that executes it (the machine's plug-ins, e.g. Eng2Nc, look
        /// beside the entry program): the WPF application, the machine's controller runtime over the Bootstrapper.cfg
        /// beside it, the workbench's add-ins, autostart commands and pads, and the workbench window, shown on the WPF
        /// stand-in (no screen) while the test stands for the user; the runtime stops when the window is closed.
        /// </summary>
        [Fact]
        public void NcTuneStartsOnTheMachineRuntimeWithItsWindowAndTheCirclePadWritesMAndNToChannel0()
        {
            var dir = Path.GetDirectoryName(NcTuneExe);
            // the first start begins without the settings of earlier runs
            var active = Path.Combine(dir, "..", "ActiveConfig");
            if (Directory.Exists(active))
                Directory.Delete(active, true);
            // the machine's drive configuration, as NcConfig writes it: axis X's drive is EtherCAT slave 1001
            Directory.CreateDirectory(Path.Combine(active, "Pmts"));
            new XElement("Pmt", new XAttribute("Name", "ServoManager"), new XElement("AddrType", 0),
                new XElement("ServoIDBases", new[] { 4, 4, 4, 15 }.Select(v => new XElement("Value", v))),
                new XElement("ServoIDs", new[] { 1001, 0, 0, 0 }.Select(v => new XElement("Value", v)))).Save(Path.Combine(active, "Pmts", "ServoManager.pmtx"));
            NcTuneProgram.Run(NcTuneExe, WireTheDrive, UseTheWindow);
        }

        /// <summary>The machine's wiring, before it is switched on: an M2 drive, slave 1001, on the bus of its LD22E-04 board.</summary>
        static void WireTheDrive()
        {
            var drive = new SimSlave { Name = "WSD_M2_EC" };
            drive.SetObject(0x1008, 0, Encoding.ASCII.GetBytes("WSDM20808BE"));
            drive.SetObject(0x1018, 2, BitConverter.GetBytes(0x12345678u));
            SimController.Wiring["LD22E-04"] = new Dictionary<int, SimSlave> { { 1001, drive } };
        }

        /// <summary>
        /// The user at NcTune's window: it is titled NcTune and holds the pads; the "IMotion drive" pad's view model is bound
        /// to its Closing, the drive parameter table follows its activation, and the circle-test pad's view model on
        /// channel 0 fits M and N from two runs and writes them to the channel's QEC parameters; with a drive chosen in the
        /// "IMotion drive" pad and its IMotion Parameters tool open, closing the window closes the tool and releases the drive.
        /// </summary>
        static void UseTheWindow()
        {
            var workbench = SD.Workbench;
            // the QEC pads are there: the machine's controller is physical
            var pads = workbench.PadContentCollection.Select(p => p.Class).ToList();
            Assert.Contains("NcTune.QEC.QECStudyPad", pads);
            Assert.Contains("NcTune.QEC.QECDebugPad", pads);
            var window = Application.Current.MainWindow;
            Assert.Equal("NcTune", window.Title);
            Assert.NotNull(((SelectDriverView)workbench.GetPad(typeof(SelectDriverPad)).PadContent.Control).DataContext);
            var parameterPad = workbench.GetPad(typeof(DriverParameterPad));
            var parameters = (DriverParameterViewModel)((FrameworkElement)parameterPad.PadContent.Control).DataContext;
            // back to the window (left for another program) with the drive parameters in front: the table refreshes again
            parameterPad.BringPadToFront();
            parameters.WindowFocused = false;
            window.Activate();
            Assert.True(parameters.WindowFocused);

            // channel 0 of the machine, with its QEC on its Auto and Monitor
            var ch0 = (Channel)Phoenix.GetObject("#Ch0");
            var qec = (QEC_V3)ch0.QEC_V3;
            var auto = (Auto)ch0["AutoApp"];
            var monitor = (Monitor)ch0["Monitor"];
            var wc = ch0.WorkCoor.Current.WorkCoor;
            wc[0] = 100;
            wc[1] = 50;

            // the pad's view model: the current channel's (the first)
            var vm = new QECDebugViewModel().DataContext;
            vm.SelectedQECModeIndex = 3;
            Assert.Equal(5, vm.QECDataCollection.Count);
            // Run 1: r = 5, F = 3000 (acceleration 500), M = 0.08, N = 0.5 typed in for every direction.
            // Run 2: r = 10 (acceleration 250) with M typed in per direction.
            var typed = new[] { new[] { "0.08", "0.08", "0.08", "0.08" }, new[] { "0.16", "0.32", "0.08", "0.04" } };
            for (int run = 0; run < 2; run++)
            {
                var m = vm.QECDataCollection[3];
                var n = vm.QECDataCollection[4];
                m.HorizontalPositiveDisplayInputValue = typed[run][0];
                m.HorizontalNegativeDisplayInputValue = typed[run][1];
                m.VerticalPositiveDisplayInputValue = typed[run][2];
                m.VerticalNegativeDisplayInputValue = typed[run][3];
                n.HorizontalPositiveDisplayInputValue = n.HorizontalNegativeDisplayInputValue = "0.5";
                n.VerticalPositiveDisplayInputValue = n.VerticalNegativeDisplayInputValue = "0.5";
                vm.TestRadius = run == 0 ? 5 : 10;
                vm.StartTestCommand.Execute(null);
                Assert.True(qec.Adjust.IsTesting);
                Assert.Equal(run + 1, auto.StartedCodes.Count);
                RunCircleProgram(auto, monitor, 100, 50, vm.TestRadius, vm.TestSpeed);
                // the runtime's idle tick reads the run
                var sw = Stopwatch.StartNew();
                while (vm.QECErrorList.Count <= run && sw.ElapsedMilliseconds < 5000)
                    Thread.Sleep(20);
                Assert.Equal(run + 1, vm.QECErrorList.Count);
                Assert.InRange(vm.Roundness, 0, 1);
                Assert.NotEmpty(vm.CircleErrs);
            }

            vm.ShowAdvancedCommand.Execute(null);
            vm.SelectedItems = vm.QECErrorList.ToList();
            vm.AdvancedCalculateCommand.Execute(null);
            vm.ResultApplyCommand.Execute(null);
            vm.UpdateDataCommand.Execute(null);

            // r = M·acc^N through (500, 0.08·√500) and (250, M2·√250): M2 = 0.16 gives N = -0.5, M = 40;
            // 0.32: N = -1.5, M = 20000; 0.08 (the same curve): N = 0.5, M = 0.08; 0.04: N = 1.5, M = 0.00016.
            Func<int, string, double> leaf = (i, name) => Convert.ToDouble(Phoenix.GetObject("#Pmts[\"QEC_Ch0\"].TorqueFeedFwd[" + i + "]." + name));
            Assert.Equal(new[] { 40, 20000, 0.08, 0.00016 }, Enumerable.Range(0, 4).Select(i => Math.Round(leaf(i, "M"), 9)));
            Assert.Equal(new[] { -0.5, -1.5, 0.5, 1.5 }, Enumerable.Range(0, 4).Select(i => Math.Round(leaf(i, "N"), 9)));
            Assert.Equal(3, Phoenix.GetObject("#Pmts[\"QEC_Ch0\"].QecMode"));
            Assert.Equal(new[] { 0, 1 }, (int[])Phoenix.GetObject("#Pmts[\"QEC_Ch0\"].CompPhyAxisIndex"));
            Assert.True((bool)Phoenix.GetObject("#Ch0.QEC.IsQecOn"));
            // and saved in the channel's parameter file
            var saved = XElement.Load(Path.Combine(Runtime.Instance.Setting.PmtDir, "QEC_Ch0.pmtx"));
            Assert.Equal("40", (string)saved.Element("TorqueFeedFwd").Elements("Item").First().Element("M"));

            // the drive chosen in the "IMotion drive" pad: listed, checked and kept (its OK button)
            var driverView = (SelectDriverView)workbench.GetPad(typeof(SelectDriverPad)).PadContent.Control;
            driverView.GetDeviceInfo();
            var driverModel = driverView.DataContext;
            Func<string, object> member = name => driverModel.GetType().GetProperty(name).GetValue(driverModel);
            Assert.Single((IEnumerable<IMotionConfigItem>)member("DeviceItems")).IsCheck = true;
            ((System.Windows.Input.ICommand)member("SaveIMotionConfigCommand")).Execute(driverView);
            Assert.NotNull(AppService.BaseTarget);
            // menu IMotion > Parameters: the tool docks, titled with the drive
            var imotion = ((Menu)((DockPanel)window.Content).Children[0]).Items.OfType<MenuItem>().Single(i => (string)i.Header == "IMotion");
            var parametersItem = imotion.Items.OfType<MenuItem>().Single(i => (string)i.Header == "Parameters");
            parametersItem.Command.Execute(parametersItem.CommandParameter);
            Assert.Contains("WSDM20808BE", Assert.Single(workbench.ViewContentCollection).TitleName);
            // closing the window closes the tool and releases the drive
            window.Close();
            Assert.Empty(workbench.ViewContentCollection);
            Assert.Null(AppService.BaseTarget);
        }
    }
}
