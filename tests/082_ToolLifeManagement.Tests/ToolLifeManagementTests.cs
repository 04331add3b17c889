/*
 * Tests the per-channel tool-life view model that ToolLifeCreateViewModel.GetInstance returns. The
 * runtime's channel tool table, magazine size, drill start number and saw state are registered by
 * hand. The static constructor points TOOLLIFE_DIR at a new temporary folder once for the class.
 * Each test instance takes an unused channel number from a static counter. The model is driven
 * mostly through property setters that act as commands: bulk settings, saving and reloading,
 * warning alarms, and choosing the usable tool of a family.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.LogService;
using TestSupport;
using Xunit;

namespace ToolLifeManagement.Tests
{
    /// <summary>The channel's tool-life view model as the host makes it (GetInstance), on the machine NcStudio's runtime makes, with the tool values set on its tree.</summary>
    public class ToolLifeManagementTests : IDisposable
    {
        /// <summary>
        /// One folder for the whole class, named with a GUID so that separate runs don't collide.
        /// </summary>
        static readonly string dir = Path.Combine(Path.GetTempPath(), "082tests_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Channel numbers start at 10 and grow with each test instance, so GetInstance never hands
        /// back a model an earlier test has changed.
        /// </summary>
        static int next = 10;
        readonly ToolLifeManagementViewModel vm;

        static ToolLifeManagementTests()
        {
            Directory.CreateDirectory(dir);
            // Runs once, before the first test instance is built.
            Environment.SetEnvironmentVariable("TOOLLIFE_DIR", dir);
        }

        public ToolLifeManagementTests()
        {
            ProgramRuntime.Start(null);
            // the channel's tool table (the motion core's channel holds none)
            G.AddObject("Ch0.Tools", new GNode("Phoenix.G.Ch0.Tools"));
            G.AddObject("Ch0.Tools.Count", 12);
            // Index 2 makes tool 2 the current tool, which the family test relies on.
            G.AddObject("Ch0.Tools.Index", 2);
            G.AddObject("ToolMagazine.Size", 6);
            G.AddObject("Drill.StartToolNo", 8);
            G.AddObject("Saw.On", false);
            // A fresh channel per test: the view models are kept per channel for the process.
            vm = ToolLifeCreateViewModel.GetInstance(next++);
            vm.DrillCountNum = 3;
            vm.SawNum = "11";
            vm.HideUnusedTool = true;
            // InitData is set after the drill count, the saw number and the hide flag that the
            // tool list depends on.
            vm.InitData = true;
        }

        public void Dispose()
        {
            Runtime.Reset(AppDomain.CurrentDomain.BaseDirectory);
        }

        ToolModel Tool(int id)
        {
            return vm.Tools.Single(t => t.ToolID == id);
        }

        [Fact]
        public void ToolListComesFromMagazineDrillsAndSaw()
        {
            // The list holds magazine tools 1 to 6, three drills counted from StartToolNo 8 (8, 9,
            // 10) and saw 11. With HideUnusedTool set, 7 and 12 don't appear.
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 8, 9, 10, 11 }, vm.Tools.Select(t => t.ToolID).ToArray());
            Assert.Equal("Phoenix.G.Spindle.On", Tool(6).ToolPort);
            Assert.Equal(StatisticSwitchType.ToolNumAndOnlyPort, Tool(6).StatisticSwitch);
            // Tool 9 is the second drill from 8 and maps to Drill[2], so drill indices start at 1.
            Assert.Equal("Phoenix.G.Drill[2].Port", Tool(9).ToolPort);
            Assert.Equal(StatisticSwitchType.OnlyPort, Tool(9).StatisticSwitch);
            Assert.Equal("Phoenix.G.Saw.On", Tool(11).ToolPort);
        }

        [Fact]
        public void BulkSettingsReachSelectedOrAllTools()
        {
            // Only tools 2 and 3 take the selected-tool settings, while SetAllMaxLife reaches
            // every tool.
            vm.CurrentSelects = new List<int> { 2, 3 };
            vm.SetCurrentSelectsWarningLife = 50;
            vm.SetCurrentSelectsToolManageType = (int)ManageType.Count;
            vm.SetCurrentSelectsTIdentifying = 7;
            vm.SetAllMaxLife = 100;
            Assert.Equal(50, Tool(3).WarningLife);
            Assert.Equal(0, Tool(4).WarningLife);
            Assert.Equal(ManageType.Count, Tool(2).ToolManageType);
            Assert.Equal(ManageType.None, Tool(1).ToolManageType);
            Assert.Equal(7, Tool(2).TIdentifying);
            // Tool 4 isn't selected, so it keeps its TIdentifying of 4.
            Assert.Equal(4, Tool(4).TIdentifying);
            Assert.True(vm.Tools.All(t => t.MaxLife == 100));
        }

        [Fact]
        public void SavedTableIsPromotedAndRestored()
        {
            Tool(3).ToolManageType = ManageType.Timing;
            Tool(3).StatisticalMethods = 12.5;
            Tool(3).MaxLife = 90;
            vm.SaveDataToFile = true;
            // Saving leaves a _Temp copy beside SaveFilePath. The test turns backslashes into
            // slashes before it checks the file.
            var temp = vm.SaveFilePath.Replace(".xml", "_Temp.xml").Replace('\\', '/');
            Assert.True(File.Exists(temp));

            Tool(3).StatisticalMethods = 0;
            Tool(3).MaxLife = 0;
            // InitFile reads the saved values back, and the temp file gives way to SaveFilePath,
            // as the two existence checks show.
            vm.InitFile = true;
            Assert.Equal(12.5, Tool(3).StatisticalMethods);
            Assert.Equal(90, Tool(3).MaxLife);
            Assert.Equal(ManageType.Timing, Tool(3).ToolManageType);
            Assert.False(File.Exists(temp));
            Assert.True(File.Exists(vm.SaveFilePath.Replace('\\', '/')));
        }

        [Fact]
        public void ToolAtWarningLifeRaisesItsAlarmOnceUntilCleared()
        {
            vm.SetAllToolManageType = (int)ManageType.Count;
            vm.SetAllWarningLife = 80;
            vm.SetAllMaxLife = 100;
            // With warning at 80 and max at 100, tool 4 at 80 only warns, while tool 5 at 100 both
            // warns and errs. Both lists are comma-joined tool IDs.
            Tool(4).StatisticalMethods = 80;
            Tool(5).StatisticalMethods = 100;
            Assert.Equal("4,5", vm.GetWarnTool);
            Assert.Equal("5", vm.GetErrTool);

            // The key joins the prefix, the channel and the tool ID with no separator, so channel
            // 10 and tool 4 give ToolLifeManagementWarn_Ch104.
            var key = "ToolLifeManagementWarn_Ch" + vm.ChIndex + "4";
            vm.AddWarnMsgIn = 4;
            Assert.Contains(key, Log.ActiveStates.Keys);
            var logged = Log.RecentItems.Count(i => i.Key == key);
            // A second raise for the same tool must add no log entry while its state is still
            // active.
            vm.AddWarnMsgIn = 4;
            Assert.Equal(logged, Log.RecentItems.Count(i => i.Key == key));
            vm.ClearMsgIn = true;
            Assert.DoesNotContain(key, Log.ActiveStates.Keys);
        }

        [Fact]
        public void UsableToolOfAFamilySkipsToolsPastMaxLife()
        {
            vm.SetAllToolManageType = (int)ManageType.Count;
            vm.SetAllMaxLife = 100;
            vm.CurrentSelects = new List<int> { 2, 3, 5 };
            // Tools 2, 3 and 5 form family 20, and SertCurrentTi selects that family.
            vm.SetCurrentSelectsTIdentifying = 20;
            vm.SertCurrentTi = 20;
            Assert.Equal(2, vm.GetCurrentUseTi);   // the current tool (Ch0.Tools.Index) is still usable
            Tool(2).StatisticalMethods = 100;
            // Tool 2 has reached its max of 100, so the next family member, 3, becomes usable.
            Assert.Equal(3, vm.GetCurrentUseTi);
            Tool(3).StatisticalMethods = 100;
            Tool(5).StatisticalMethods = 150;
            // Every family member has reached or passed 100, and 0 means no usable tool.
            Assert.Equal(0, vm.GetCurrentUseTi);
        }

        [Fact]
        public void ParamModelsSortByToolId()
        {
            var models = new[] { 3, 1, 2, 1 }.Select(id => new ParamModel { ToolID = id }).ToList();
            // ParamModel compares by ToolID, so List.Sort orders the models by it, and equal IDs
            // compare as 0.
            models.Sort();

            Assert.Equal(new[] { 1, 1, 2, 3 }, models.Select(m => m.ToolID));
            Assert.True(models[0].CompareTo(models[3]) < 0);
            Assert.Equal(0, models[0].CompareTo(models[1]));
        }
    }
}
