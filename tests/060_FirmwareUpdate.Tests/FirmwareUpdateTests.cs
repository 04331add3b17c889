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
        public void EachBoardGetsItsImageWrittenOrItsErrorMessage()
        {
            // The host makes the two boards itself: 012's bus would look for board classes in every loaded assembly,
            // and under Mono the plug-in's WPF types cannot be looked at.
            var device = new Obledex.MotionControl.Device(false);
            var simBus = device.AddBus("Device0.Adapter.Bus0", 0);
            var adapter = new Adapter(device);
            var bus = new PhoenixBus(adapter, "Device0.Adapter.Bus0");
            var sims = new List<SimController>();
            var boards = new List<Controller>();
            for (int n = 8; n <= 9; n++)
            {
                var name = simBus.FnapName + ".Controller" + n;
                sims.Add(device.AddController(name, "Spruce"));
                boards.Add(new Controller(bus, name, n));
            }
            sims[0].SetFirmware(2, 10, 5);
            ProgramRuntime.Start(null);
            try
            {
                UpdateBoards(boards, sims);
            }
            finally
            {
                adapter.Dispose();
                device.Dispose();
            }
        }

        static void UpdateBoards(List<Controller> boards, List<SimController> sims)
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
                ManualFirmwareUpdate.Instance.Attach(boards);
                // the pad's table from the add-in's DataContext: SendFrameError name -> message key
                var errors = new Dictionary<string, string> { { "ImagesNoError", "NcTune.FirmwareUpdate.ImagesNoError" } };
                var vm = new FirmwareUpdateViewModel(NcTune.Delegate.ChannelManager.Channels, ManualFirmwareUpdate.Instance, errors);

                Assert.Equal(new[] { "Spruce", "Spruce_1" }, vm.UpdateCollection.Select(e => e.CtrlName));
                Assert.Equal("2.10.5", vm.UpdateCollection[0].CurVersion);

                PickFile(vm.UpdateCollection[0], good);
                PickFile(vm.UpdateCollection[1], bad);
                foreach (var e in vm.UpdateCollection)
                    e.UpdateCommand.Execute(null);

                Assert.True(WaitFor(() => vm.UpdateCollection.All(e => e.State == UpdateState.Succeed || e.State == UpdateState.Failed)));
                Assert.Equal(UpdateState.Succeed, vm.UpdateCollection[0].State);
                Assert.Equal("NcTune.FirmwareUpdate.UpdateSuccess Spruce", vm.UpdateCollection[0].TipStr);
                Assert.Equal(UpdateState.Failed, vm.UpdateCollection[1].State);
                Assert.Equal("NcTune.FirmwareUpdate.ImagesNoError", vm.UpdateCollection[1].TipStr);

                // the first board got the image: [length][0x10][offset u32][data]
                Assert.True(WaitFor(() => sims[0].SysPackages.Count > 0));
                byte[] frame;
                lock (sims[0].SysPackages) frame = sims[0].SysPackages.Last();
                Assert.Equal(InnerFirmwareUpdate.CMD_FIRMWARE, BitConverter.ToUInt16(frame, 1));
                Assert.Equal(Enumerable.Range(1, 16).Select(i => (byte)i), frame.Skip(7));
                lock (sims[1].SysPackages) Assert.Empty(sims[1].SysPackages);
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
