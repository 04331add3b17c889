using System;
using System.IO;
using System.Linq;
using System.Windows;
using ICSharpCode.SharpDevelop;
using Obledex.Phoenix.DeviceManager;
using Obledex.Phoenix.Framework;
using TestSupport;
using Xunit;

namespace NcTune.Port.Tests
{
    public class PortTests
    {
        /// <summary>
        /// NcTune.exe started as tests/057 starts it (its Main in an AppDomain that executes it, the WPF stand-in), in a copy of
        /// the install whose OEM Connection.cfg puts an EX52A after the LD22E-04 and whose active IOMap.cfg maps one logic
        /// input onto an EX52A input; the test is the user at the Port pad.
        /// </summary>
        [Fact]
        public void ThePortPadListsTheBoardsPortsWithTheirMappingAndItsTestForcesTheBoardsOutput()
        {
            var testDir = Path.GetDirectoryName(new Uri(typeof(PortTests).Assembly.CodeBase).LocalPath);
            var built = Path.GetFullPath(Path.Combine(testDir, "..", "..", "..", "..", "078_Startup", "bin"));
            var install = Path.Combine(Path.GetTempPath(), "nctune_" + Guid.NewGuid().ToString("N"));
            Copy(Path.Combine(built, Path.GetFileName(testDir)), Path.Combine(install, "Bin"));
            Copy(Path.Combine(built, "DefaultConfig"), Path.Combine(install, "DefaultConfig"));
            Directory.CreateDirectory(Path.Combine(install, "OEMConfig"));
            Directory.CreateDirectory(Path.Combine(install, "ActiveConfig"));
            File.WriteAllText(Path.Combine(install, "OEMConfig", "Connection.cfg"), "<Connection><Bus><Controller Type=\"LD22E-04\" /><Controller Type=\"EX52A\" /></Bus></Connection>");
            File.WriteAllText(Path.Combine(install, "ActiveConfig", "IOMap.cfg"), "<IO><I L=\"#G.DoorClosed\" P=\"#EX52A.X03\" D=\"door closed\" /></IO>");
            try
            {
                NcTuneProgram.Run(Path.Combine(install, "Bin", "NcTune.exe"), null, UseThePortPad);
            }
            finally
            {
                Directory.Delete(install, true);
            }
        }

        static void Copy(string from, string to)
        {
            foreach (var dir in Directory.GetDirectories(from, "*", SearchOption.AllDirectories))
                Directory.CreateDirectory(dir.Replace(from, to));
            Directory.CreateDirectory(to);
            foreach (var file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
                File.Copy(file, file.Replace(from, to));
        }

        static void UseThePortPad()
        {
            var vm = (PortViewModel)((FrameworkElement)SD.Workbench.GetPad(typeof(PortPad)).PadContent.Control).DataContext;
            // The pad's load (InititePortCollection) hands each row to the window's dispatcher, which Mono's WindowsBase does
            // not take (Dispatcher.InvokeAsync is not implemented): the rows are added here as it adds them, from the same manager.
            var manager = (BitPortManager)Phoenix.GetObject("#BitPortManager");
            vm.PortCollection.AddRange(manager.InBitPorts.Values.Concat(manager.OutBitPorts.Values).Select(p => new PortEntity(p)));
            vm.PortViewSource.Refresh();

            var mapped = vm.PortViewSource.Cast<PortEntity>().Single();
            Assert.Equal("EX52A.X03", mapped.Path);
            Assert.Equal("#G.DoorClosed", mapped.MappingPortString);
            vm.IsShowAll = true;
            var rows = vm.PortViewSource.Cast<PortEntity>().ToList();
            Assert.Equal(Enumerable.Range(0, 28).Select(i => "EX52A.X" + i.ToString("00")), rows.Where(r => !r.IsOutBitPort).Select(r => r.Path));
            Assert.Equal(Enumerable.Range(0, 6).Select(i => "EX52A.Y" + i.ToString("00")), rows.Where(r => r.IsOutBitPort).Select(r => r.Path));

            // Test on the EX52A's Y02, then off while the machine drives it on: the value read from the board's port follows
            const string board = "#Device0.Adapter.AddressBuses[0].Controllers[1].Y02";
            vm.UpdateSelectedItems(rows.Where(r => r.Path == "EX52A.Y02").ToList());
            Assert.False((bool)Phoenix.GetObject(board));
            vm.TestOn = true;
            Assert.True((bool)Phoenix.GetObject(board));
            Phoenix.SetObject(board, true);
            vm.TestOff = true;
            Assert.False((bool)Phoenix.GetObject(board));
        }
    }
}
