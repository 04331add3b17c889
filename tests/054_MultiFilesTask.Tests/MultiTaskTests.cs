/*
 * Integration tests for the multi-task manager started through the runtime from a generated
 * Bootstrapper config. Each test builds a fresh boot folder, points MULTITASK_DIR at its Task_2
 * subfolder and starts the runtime. It then drives the view model through trigger properties such
 * as SaveTask and LoadTask. Save tests terminate and restart the runtime to show that the .tsk
 * files written to the task folder load again. Load tests check that damaged files, files from
 * another version and files holding another type are refused, leaving the current task and logging
 * an error.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using MultiFilesBasic;
using MultiFilesTask;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.LogService;
using Xunit;

namespace MultiFilesTask.Tests
{
    /// <summary>The task list joined to the runtime stand-in as Bootstrapper.cfg configures it (MultiTask), its task
    /// folder set by MULTITASK_DIR; no WPF application, so list changes run on the calling thread.</summary>
    public class MultiTaskTests : IDisposable
    {
        /// <summary>
        /// Unique per test instance, so config, task files and NC files never collide between
        /// tests.
        /// </summary>
        readonly string boot = Path.Combine(Path.GetTempPath(), "054tests_" + Guid.NewGuid().ToString("N"));
        readonly string tasks;
        Runtime runtime;

        public MultiTaskTests()
        {
            tasks = Path.Combine(boot, "Task_2");
            Directory.CreateDirectory(boot);
            // Set before the runtime starts so the manager saves into the Task_2 folder the tests
            // later inspect.
            Environment.SetEnvironmentVariable("MULTITASK_DIR", tasks);
            UiDispatcher.Invoker = action => action();
            // Registers one mod named MultiTask whose type is the manager view model closed over
            // MultiFilesBasic.Task, loaded from the test output folder.
            File.WriteAllText(Path.Combine(boot, RuntimeSetting.FileName),
                "<Bootstrapper><ActiveConfigDir>ActiveConfig</ActiveConfigDir><Mods>" +
                "<Mod Name=\"MultiTask\" Assembly=\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MultiFilesTask.dll") +
                "\" Type=\"MultiFilesTask.MultiTaskManageViewModel`1[[MultiFilesBasic.Task, MultiFilesBasic]]\" />" +
                "</Mods></Bootstrapper>");
        }

        MultiTaskManageViewModel<Task> Start()
        {
            // Reset must point the runtime at the boot folder before Create and Initialize build
            // and start the configured mods.
            runtime = Runtime.Reset(boot);
            runtime.Create();
            runtime.Initialize();
            // The mod is published under its configured name, so this path returns the manager
            // instance.
            return (MultiTaskManageViewModel<Task>)Phoenix.GetObject("Phoenix.G.MultiTask");
        }

        public void Dispose()
        {
            // Restores the runtime to the test folder and clears the variable so later tests start
            // clean; a failed folder delete is ignored rather than failing the test.
            runtime.Terminate();
            Runtime.Reset(AppDomain.CurrentDomain.BaseDirectory);
            Environment.SetEnvironmentVariable("MULTITASK_DIR", null);
            try { Directory.Delete(boot, true); } catch (IOException) { }
        }

        string NcFile(string name)
        {
            var path = Path.Combine(boot, name);
            File.WriteAllText(path, "G00 X0 Y0\n");
            return path;
        }

        [Fact]
        public void SavedTaskIsLoadedByTheNextStart()
        {
            var vm = Start();
            vm.CurrentTask.AddFileInLast = NcFile("door.nc");
            vm.CurrentTask.AddFileInLast = NcFile("panel.nc");
            vm.SaveTask = true;
            var saved = Path.Combine(tasks, "Task.tsk");
            Assert.True(File.Exists(saved));
            // Terminating and restarting shows the file, not in-memory state, carries the task
            // across.
            runtime.Terminate();

            vm = Start();
            // A fresh start holds an empty task until the saved file is loaded explicitly.
            Assert.Empty(vm.CurrentTask.Files);
            vm.LoadTask = saved;
            Assert.Equal(new[] { "door", "panel" }, vm.CurrentTask.Files.Select(f => Path.GetFileNameWithoutExtension(f.Path)));
            Assert.Equal("Task", vm.CurrentTask.Name);
            Assert.Contains(vm.CurrentTask, vm.TaskCollection);
        }

        [Fact]
        public void DamagedOrOtherVersionTaskIsRefused()
        {
            var vm = Start();
            vm.CurrentTask.AddFileInLast = NcFile("door.nc");
            var current = vm.CurrentTask;
            var damaged = Path.Combine(boot, "damaged.tsk");
            // Plain text cannot be read as a task image, so the load must fail and keep the
            // current task.
            File.WriteAllText(damaged, "not a task");
            vm.LoadTask = damaged;
            Assert.Same(current, vm.CurrentTask);
            Assert.Contains(Log.RecentItems, i => i.Text.Contains("多任务列表装载.tsk文件失败"));

            // a task written by another version of the component
            var old = Path.Combine(boot, "old.tsk");
            using (var stream = File.Create(old))
                new BinaryFormatter().Serialize(stream, new Task { Version = "1.0.0.0" });
            vm.LoadTask = old;
            Assert.Same(current, vm.CurrentTask);
            Assert.Contains(Log.RecentItems, i => i.Text.Contains("检测到多任务组件版本升级"));
        }

        [Fact]
        public void SavedTaskCollectionIsLoadedByTheNextStart()
        {
            var vm = Start();
            vm.CurrentTask.AddFileInLast = NcFile("door.nc");
            // Adds a second task, so the saved collection holds two tasks with only the first
            // holding door.nc.
            vm.AddTask = true;
            vm.SaveTaskCollection = true;
            var saved = Path.Combine(tasks, "Task_C.tsk");
            Assert.True(File.Exists(saved));
            runtime.Terminate();

            vm = Start();
            vm.LoadTaskCollection = saved;
            Assert.Equal(2, vm.TaskCollection.Count);
            Assert.Equal(new[] { "door" }, vm.TaskCollection[0].Files.Select(f => Path.GetFileNameWithoutExtension(f.Path)));
        }

        [Serializable]
        public class OtherProgramsData
        {
            /// <summary>
            /// Static so the flag survives the load attempt; the OnDeserialized callback sets it
            /// only when an instance is actually rebuilt.
            /// </summary>
            public static bool Created;

            [System.Runtime.Serialization.OnDeserialized]
            void OnDeserialized(System.Runtime.Serialization.StreamingContext context) => Created = true;
        }

        string OtherProgramsFile()
        {
            var other = Path.Combine(boot, "other.tsk");
            using (var stream = File.Create(other))
                new BinaryFormatter().Serialize(stream, new OtherProgramsData());
            // Reset after writing so a value left by an earlier test cannot affect the check.
            OtherProgramsData.Created = false;
            return other;
        }

        [Fact]
        public void TaskFileHoldingAnotherTypeIsRefusedUnread()
        {
            var vm = Start();
            vm.CurrentTask.AddFileInLast = NcFile("door.nc");
            var current = vm.CurrentTask;
            vm.LoadTask = OtherProgramsFile();
            // Created staying false shows the loader rejected the type before rebuilding the
            // object.
            Assert.False(OtherProgramsData.Created);
            Assert.Same(current, vm.CurrentTask);
            Assert.Contains(Log.RecentItems, i => i.Text.Contains("多任务列表装载.tsk文件失败"));
        }

        [Fact]
        public void TaskCollectionFileHoldingAnotherTypeIsRefusedUnread()
        {
            var vm = Start();
            vm.CurrentTask.AddFileInLast = NcFile("door.nc");
            var current = vm.CurrentTask;
            vm.LoadTaskCollection = OtherProgramsFile();
            // The collection loader must refuse the foreign type the same way, without rebuilding
            // it.
            Assert.False(OtherProgramsData.Created);
            Assert.Same(current, vm.CurrentTask);
            Assert.Contains(Log.RecentItems, i => i.Text.Contains("多任务列表装载.tsk文件失败"));
        }
    }
}
