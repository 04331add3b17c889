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
    // The search (SearchKey's worker) and SelectNext/SelectPrevious name System.Windows.Visibility: WPF at run time is
    // the stand-in (stubs/PresentationFramework, PresentationCore).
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
            // Only A is listed, so TocNames holds just A although B exists under Bin/Tocs.
            File.WriteAllText(Path.Combine(root, "OEMConfig", "Tocs.lua"), "Tocs = { __TocFiles = { \"A\" } }\n");
            // A.toc uses #A.Speed and Phoenix.G.B.Port, so B.Port counts as used. B.Other is set
            // only in B.toc, which is not listed, so it stays unused.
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
                // The list is built on a worker. Wait for its GPathList change, up to 10 s.
                vm.PropertyChanged += (s, e) => { if (e.PropertyName == "GPathList") listChanged.Set(); };
                vm.Init();
                Assert.True(listChanged.Wait(10000));

                // Used-only is the default view.
                Assert.True(vm.IsShowUsed);
                Assert.Equal(new[] { "#A.Speed", "#B.Port" }, vm.GPathList.Select(g => g.Path).ToArray());
                vm.IsShowAll = true;
                Assert.Equal(new[] { "#A.Speed", "#A.Unused", "#B.Port", "#B.Other" }, vm.GPathList.Select(g => g.Path).ToArray());
                Assert.Equal(new[] { true, false, true, false }, vm.GPathList.Select(g => g.IsUsed).ToArray());

                // Incremental search ("t": the letters in order, any case) and the keyboard's next/previous over the shown rows.
                listChanged.Reset();
                // "t" matches Port and Other. Speed and Unused hold no t and are hidden.
                vm.SearchKey = "t";
                Assert.True(listChanged.Wait(10000));
                Assert.Equal(new[] { "#B.Port", "#B.Other" }, vm.GPathList.Where(g => g.IsShow == System.Windows.Visibility.Visible).Select(g => g.Path).ToArray());
                Assert.Equal("#B.Port", vm.SelectedItem.Path);
                // Only two rows are shown, so the second call stays on the last one.
                vm.SelectNext();
                vm.SelectNext();
                Assert.Equal("#B.Other", vm.SelectedItem.Path);
                // Likewise the second call stays on the first shown row.
                vm.SelectPrevious();
                vm.SelectPrevious();
                Assert.Equal("#B.Port", vm.SelectedItem.Path);
                Assert.True(vm.SelectedItem.IsShowToolTip);
            }
            finally
            {
                // Reset and reload, so later tests do not read the deleted tree.
                Phoenix.Reload();
                ConfigManager.BaseDirectory = null;
                Directory.Delete(root, true);
            }
        }
    }
}
