using System;
using System.IO;
using System.Linq;
using System.Threading;
using GPathList.AddIn;
using NcConfig;
using NcConfig.ConfigHelper.Toc;
using Xunit;

namespace GPathList.AddIn.Tests
{
    // The search (SearchKey's worker) and SelectNext/SelectPrevious name System.Windows.Visibility (PresentationCore),
    // which Mono lacks; the list and its used/all switch run headless.
    public class GPathListTests
    {
        [Fact]
        public void TheListHoldsTheModulesMembersAndByDefaultOnlyThoseTheListedTocsUse()
        {
            var root = Path.Combine(Path.GetTempPath(), "gpath-040-" + Guid.NewGuid().ToString("N"));
            var oemTocs = Path.Combine(root, "OEMConfig", "Tocs");
            var bootTocs = Path.Combine(root, "Bin", "Tocs");
            Directory.CreateDirectory(Path.Combine(oemTocs, "A"));
            Directory.CreateDirectory(Path.Combine(bootTocs, "B"));
            File.WriteAllText(Path.Combine(root, "OEMConfig", "Tocs.lua"), "Tocs = { __TocFiles = { \"A\" } }\n");
            File.WriteAllText(Path.Combine(oemTocs, "A", "A.mod"), "<Mods><A><Member Name=\"Speed\" Type=\"double\" /><Member Name=\"Unused\" /></A></Mods>");
            File.WriteAllText(Path.Combine(oemTocs, "A", "A.toc"), "#A.Speed = 10\nlocal port = Phoenix.G.B.Port\n");
            File.WriteAllText(Path.Combine(bootTocs, "B", "B.mod"), "<Mods><B><Member Name=\"Port\" /><Member Name=\"Other\" /></B></Mods>");
            File.WriteAllText(Path.Combine(bootTocs, "B", "B.toc"), "#B.Other = 1\n");
            ConfigManager.BaseDirectory = Path.Combine(root, "Bin");
            Phoenix.Reload();
            try
            {
                TocService.Instance.RefreshTocsLuaFile();
                Assert.Equal(new[] { "A" }, TocService.Instance.TocNames.ToArray());

                var vm = GPathListViewModel.Instance;
                var listChanged = new ManualResetEventSlim();
                vm.PropertyChanged += (s, e) => { if (e.PropertyName == "GPathList") listChanged.Set(); };
                vm.Init();
                Assert.True(listChanged.Wait(10000));

                Assert.True(vm.IsShowUsed);
                Assert.Equal(new[] { "#A.Speed", "#B.Port" }, vm.GPathList.Select(g => g.Path).ToArray());
                vm.IsShowAll = true;
                Assert.Equal(new[] { "#A.Speed", "#A.Unused", "#B.Port", "#B.Other" }, vm.GPathList.Select(g => g.Path).ToArray());
                Assert.Equal(new[] { true, false, true, false }, vm.GPathList.Select(g => g.IsUsed).ToArray());
            }
            finally
            {
                Phoenix.Reload();
                ConfigManager.BaseDirectory = null;
                Directory.Delete(root, true);
            }
        }
    }
}
