using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using ControllerApp;
using ICSharpCode.Core;
using NcTune.FirmwareUpdate;
using Obledex.MotionControl;
using Obledex.Phoenix.MotionControl.Channel;
using TestSupport;
using Xunit;

namespace FirmwareUpdate.Tests
{
    /// <summary>Keeps what the worker posts back (its completion) instead of running it on a UI thread.</summary>
    sealed class QueueContext : SynchronizationContext
    {
        public readonly List<Action> Posted = new List<Action>();

        public override void Post(SendOrPostCallback d, object state)
        {
            lock (Posted) Posted.Add(() => d(state));
        }

        public override SynchronizationContext CreateCopy() { return this; }
    }

    public class FirmwareUpdateTests
    {
        // a WH hex image: header A5, id 01, little-endian address, payload, reserve, format (see 091)
        static string Frame(uint address, params byte[] payload)
        {
            var bytes = new byte[] { 0xA5, 0x01 }.Concat(BitConverter.GetBytes(address)).Concat(payload).Concat(new byte[] { 0x00, 0x02 });
            return string.Concat(bytes.Select(b => b.ToString("X2")));
        }

        static bool WaitFor(Func<bool> condition)
        {
            var sw = Stopwatch.StartNew();
            while (!condition())
            {
                if (sw.ElapsedMilliseconds > 5000) return false;
                Thread.Sleep(5);
            }
            return true;
        }

        /// <summary>What the entity's file dialog does on OK (the dialog itself is UI). The entity is passed as object:
        /// no signature in this assembly names a type of the plug-in, so test discovery does not load it early.</summary>
        static void PickFile(object entity, string path)
        {
            entity.GetType().GetProperty("FirmwareFilePath").SetValue(entity, path);
            var update = (InnerFirmwareUpdate)entity.GetType().GetField("Update", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(entity);
            update.HexexPath = path;
        }

        [Fact]
        public void TheProgramsBoardRefusesAFileWithoutImageAndGetsItsImageWritten()
        {
            // the board the program's device manager opens (the shipped Connection.cfg: an LD22E-04 on bus 0) is the pad's
            ProgramRuntime.Start(null, "DeviceManager");
            var board = ((Obledex.Phoenix.DeviceManager.DeviceManager)Obledex.Phoenix.Framework.Phoenix.GetObject("#DeviceManager")).AxesCtrls.Single();
            var sim = board.Owner.Owner.Owner.GetController(board.FnapName);
            sim.SetFirmware(2, 10, 5);
            UpdateBoard(sim);
        }

        static void UpdateBoard(SimController sim)
        {
            var dir = Path.Combine(Path.GetTempPath(), "fwupdate-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            var good = Path.Combine(dir, "board.hexex");
            // the first frame is the erase frame (see 091)
            File.WriteAllText(good, Frame(0x100, 2, 0, 0, 0, 0, 0, 0, 0) + Frame(0x100, 1, 2, 3, 4, 5, 6, 7, 8) + Frame(0x108, 9, 10, 11, 12, 13, 14, 15, 16));
            var bad = Path.Combine(dir, "empty.hexex");
            File.WriteAllText(bad, "not a firmware image");

            var context = new QueueContext();
            var previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(context);
            try
            {
                // the pad's table from the add-in's DataContext: SendFrameError name -> message key
                var errors = new Dictionary<string, string> { { "ImagesNoError", "NcTune.FirmwareUpdate.ImagesNoError" } };
                var vm = new FirmwareUpdateViewModel(NcTune.Delegate.ChannelManager.Channels, ManualFirmwareUpdate.Instance, errors);

                var row = Assert.Single(vm.UpdateCollection);
                Assert.Equal("LD22E-04", row.CtrlName);
                Assert.Equal("2.10.5", row.CurVersion);

                // a file without an image fails with its message and sends nothing
                PickFile(row, bad);
                row.UpdateCommand.Execute(null);
                Assert.True(WaitFor(() => row.State == UpdateState.Failed));
                Assert.Equal("NcTune.FirmwareUpdate.ImagesNoError", row.TipStr);
                lock (sim.SysPackages) Assert.Empty(sim.SysPackages);

                // the pad opened again: the image goes to the board
                row = new FirmwareUpdateViewModel(NcTune.Delegate.ChannelManager.Channels, ManualFirmwareUpdate.Instance, errors).UpdateCollection.Single();
                PickFile(row, good);
                row.UpdateCommand.Execute(null);
                Assert.True(WaitFor(() => row.State == UpdateState.Succeed));
                Assert.Equal("NcTune.FirmwareUpdate.UpdateSuccess LD22E-04", row.TipStr);

                // the board got the image: [length][0x10][offset u32][data]
                Assert.True(WaitFor(() => sim.SysPackages.Count > 0));
                byte[] frame;
                lock (sim.SysPackages) frame = sim.SysPackages.Last();
                Assert.Equal(InnerFirmwareUpdate.CMD_FIRMWARE, BitConverter.ToUInt16(frame, 1));
                Assert.Equal(Enumerable.Range(1, 16).Select(i => (byte)i), frame.Skip(7));
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        [Fact]
        public void MenuIsEnabledOnlyWhileEveryChannelIsBrakedOrEmergencyStopped()
        {
            MenuEnabled();
        }

        static void MenuEnabled()
        {
            // a machine of two channels, each a head of X and Z
            ProgramRuntime.Start(@"CNC = {
    Axes = {
        [0] = { Name = ""X1"", Id = 0, Type = 0, Channel = 0 },
        [1] = { Name = ""Z1"", Id = 1, Type = 0, Channel = 0 },
        [2] = { Name = ""X2"", Id = 2, Type = 0, Channel = 1 },
        [3] = { Name = ""Z2"", Id = 3, Type = 0, Channel = 1 },
    },
}");
            var ch0 = (Channel)Obledex.Phoenix.Framework.Phoenix.GetObject("#Ch0");
            var ch1 = (Channel)Obledex.Phoenix.Framework.Phoenix.GetObject("#Ch1");
            ch0.State = ChannelState.AxsBrkChn;
            ch1.State = ChannelState.EmgcStopped;
            var menu = new FirmwareUpdateMenuItem();
            Assert.True(menu.IsEnabled);
            ch1.State = ChannelState.Running;
            Assert.False(menu.IsEnabled);
        }
    }
}
