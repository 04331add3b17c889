/*
 * Tests for the # variable plug-ins inside a running program runtime, each starting its own
 * runtime with the variable manager, the machine-wide variable set and channel 0's set. Values are
 * read and written through path strings such as Phoenix.G.Channels[0].SharpVar.Vars[n].Value, and
 * the manager is looked up by path. The tests cover attributes, naming, the queue that saves a
 * collection into a .pmtx file, and what is kept or cleared when the runtime starts again on the
 * same boot directory. Dispose shuts the runtime down, resets it to the test directory and deletes
 * the install.
 */
using System;
using System.IO;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.LogService;
using Obledex.Phoenix.SharpVariable;
using TestSupport;
using Xunit;

namespace SharpVariable.Tests
{
    /// <summary>The # variable plug-ins as NcStudio's runtime makes them from the shipped Bootstrapper.cfg (channel 0's set
    /// in the machine's channel 0), over the native SharpInfoManager stand-in.</summary>
    public class SharpVariableTests : IDisposable
    {
        /// <summary>
        /// Kept so that Start can build a new runtime on the same install after Terminate.
        /// </summary>
        readonly string boot;
        Runtime runtime;

        public SharpVariableTests()
        {
            runtime = ProgramRuntime.Start(null, "SharpInfoManager", "SharpVar", "Channels[0].SharpVar");
            boot = runtime.Setting.BootDir;
        }

        /// <summary>NcStudio started again on the same install.</summary>
        Runtime Start()
        {
            // Reset is followed by Create, Initialize and Launch in that order before the
            // restarted variables can be read.
            var r = Runtime.Reset(boot);
            r.Create();
            r.Initialize();
            r.Launch();
            return r;
        }

        public void Dispose()
        {
            runtime.Terminate();
            // The runtime is pointed back at the test assembly's directory before the install
            // folder above the boot directory is deleted. An IOException from that delete is
            // ignored.
            Runtime.Reset(AppDomain.CurrentDomain.BaseDirectory);
            try { Directory.Delete(Path.Combine(boot, ".."), true); } catch (IOException) { }
        }

        static SharpInfoManager Manager
        {
            // Looked up on every access, so after a restart it returns the new runtime's manager.
            get { return (SharpInfoManager)Phoenix.GetObject("Phoenix.G.SharpInfoManager"); }
        }

        static double Ch0(int n)
        {
            return (double)Phoenix.GetObject("Phoenix.G.Channels[0].SharpVar.Vars[" + n + "].Value");
        }

        [Fact]
        public void ChannelVariableTakesValuesUntilMadeReadOnly()
        {
            Phoenix.SetObject("Phoenix.G.Channels[0].SharpVar.Vars[150].Value", 1.5);
            Assert.Equal(1.5, Ch0(150));

            // Once the variable is read-only, a later write is ignored and the old value 1.5
            // stays.
            Assert.True(Manager.ChangeAttr(0, 150, (int)AttrType.READ));
            Phoenix.SetObject("Phoenix.G.Channels[0].SharpVar.Vars[150].Value", 2.5);
            Assert.Equal(1.5, Ch0(150));
            // An attribute code of 4 is out of range and throws.
            Assert.Throws<ArgumentOutOfRangeException>(() => Manager.ChangeAttr(0, 150, 4));
            Assert.True(Manager.ChangeAttr(0, 150, (int)AttrType.READWRITE));
        }

        [Fact]
        public void MachineWideSetIsApartFromTheChannels()
        {
            // The same index 500 holds 7.0 in the machine-wide set and 3.0 in channel 0, so the
            // two sets keep separate storage.
            Phoenix.SetObject("Phoenix.G.SharpVar.Vars[500].Value", 7.0);
            Phoenix.SetObject("Phoenix.G.Channels[0].SharpVar.Vars[500].Value", 3.0);
            Assert.Equal(7.0, (double)Phoenix.GetObject("Phoenix.G.SharpVar.Vars[500].Value"));
            Assert.Equal(3.0, Ch0(500));
        }

        [Fact]
        public void RenamedVariableIsSavedThroughTheQueueAndLoadedAgain()
        {
            // A name that begins with a digit is refused, and the log records it.
            Assert.False(Manager.ChangeName(0, 120, "1bad"));
            Assert.Contains(Log.RecentItems, i => i.Text.Contains("1bad"));
            Assert.True(Manager.ChangeName(0, 120, "ToolLen"));
            Assert.Equal("ToolLen", Phoenix.GetObject("Phoenix.G.Channels[0].SharpVar.Vars[120].KeyName"));

            Phoenix.SetObject("Phoenix.G.Channels[0].SharpVar.Vars[120].Value", 42.0);
            // Setting CollectionSave queues the path of a collection, and setting SaveSharp writes
            // the queued collections into Ch0SharpVar.pmtx under PmtDir.
            Manager.CollectionSave = "Phoenix.G.Channels[0].SharpVar.Save";
            Manager.SaveSharp = true;
            var file = Path.Combine(runtime.Setting.PmtDir, "Ch0SharpVar.pmtx");
            Assert.Contains("ToolLen", File.ReadAllText(file));

            runtime.Terminate();
            // After the restart, the value and the new name are both read back from the saved
            // file.
            runtime = Start();
            Assert.Equal(42.0, Ch0(120));
            Assert.Equal("ToolLen", Phoenix.GetObject("Phoenix.G.Channels[0].SharpVar.Vars[120].KeyName"));
        }

        [Fact]
        public void QueuedPathIsSavedByTheTimer()
        {
            Phoenix.SetObject("Phoenix.G.Channels[0].SharpVar.Vars[130].Value", 13.25);
            Manager.CollectionSave = "Phoenix.G.Channels[0].SharpVar.Save";
            var file = Path.Combine(runtime.Setting.PmtDir, "Ch0SharpVar.pmtx");
            var until = DateTime.Now.AddSeconds(10);
            // SaveSharp is never set here, so the test polls every 200 ms for up to 10 seconds
            // until the timer has written the value.
            while (!(File.Exists(file) && File.ReadAllText(file).Contains("13.25")) && DateTime.Now < until)
                System.Threading.Thread.Sleep(200);
            Assert.Contains("13.25", File.ReadAllText(file));
        }

        [Fact]
        public void PathFailingToSaveDoesNotLoseTheRestOfTheBatch()
        {
            Phoenix.SetObject("Phoenix.G.Channels[0].SharpVar.Vars[140].Value", 14.5);
            // Channel 7's path is queued first and cannot be saved, yet the channel 0 path queued
            // after it is still written.
            Manager.CollectionSave = "Phoenix.G.Channels[7].SharpVar.Save";
            Manager.CollectionSave = "Phoenix.G.Channels[0].SharpVar.Save";
            Manager.SaveSharp = true;
            Assert.Contains("14.5", File.ReadAllText(Path.Combine(runtime.Setting.PmtDir, "Ch0SharpVar.pmtx")));
        }

        [Fact]
        public void Variables100To199AreClearedAtStartWhenNotKept()
        {
            // With this flag off, after the restart variable 150, inside the 100 to 199 range,
            // reads 0 while 250 keeps its value.
            Phoenix.SetObject("Phoenix.G.Channels[0].SharpVar.SaveSharp100To199", false);
            Phoenix.SetObject("Phoenix.G.Channels[0].SharpVar.Vars[150].Value", 1.5);
            Phoenix.SetObject("Phoenix.G.Channels[0].SharpVar.Vars[250].Value", 2.5);
            runtime.Terminate();
            runtime = Start();
            Assert.Equal(0.0, Ch0(150));
            Assert.Equal(2.5, Ch0(250));
        }

        [Fact]
        public void ClearValueZeroesAllButReadOnlyVariables()
        {
            Phoenix.SetObject("Phoenix.G.Channels[0].SharpVar.Vars[101].Value", 5.0);
            Phoenix.SetObject("Phoenix.G.Channels[0].SharpVar.Vars[102].Value", 6.0);
            Manager.ChangeAttr(0, 102, (int)AttrType.READ);
            // Setting ClearValue zeroes variable 101 but leaves the read-only variable 102 at 6.0.
            Phoenix.SetObject("Phoenix.G.Channels[0].SharpVar.ClearValue", true);
            Assert.Equal(0.0, Ch0(101));
            Assert.Equal(6.0, Ch0(102));
            Manager.ChangeAttr(0, 102, (int)AttrType.READWRITE);
        }
    }
}
