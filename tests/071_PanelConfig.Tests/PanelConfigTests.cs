using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Machine;
using Xunit;

namespace PanelConfig.Tests
{
    /// <summary>
    /// The key rules and Save on a view model made without its constructor and given what LoadData sets up (the keys
    /// with its change handler, the command list, the active StubCommands.zua); LoadData itself runs in LoadDataTests.
    /// </summary>
    public class PanelConfigTests
    {
        static readonly BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        static void Set(object o, string field, object value)
        {
            o.GetType().GetField(field, Private).SetValue(o, value);
        }

        /// <summary>
        /// The constructor is skipped because it would run LoadData against real machine folders.
        /// The fields are set by compiler backing-field names, so renaming a property breaks this.
        /// </summary>
        static PanelViewModel NewPanel(string activeStubCommands, int keys)
        {
            var vm = (PanelViewModel)FormatterServices.GetUninitializedObject(typeof(PanelViewModel));
            Set(vm, "<PanelButtons>k__BackingField", new ObservableCollection<PanelButton>());
            Set(vm, "<CommandList>k__BackingField", new ObservableCollection<PanelViewModel.PanelCommand>());
            Set(vm, "<PanelButtons1Count>k__BackingField", keys);
            Set(vm, "<PanelButtons2Count>k__BackingField", 0);
            Set(vm, "activeStubCmdPath", activeStubCommands);
            // The private change handler is attached to every key. Without it, setting RealName
            // would neither clear duplicates nor set IsModified.
            var handler = (PropertyChangedEventHandler)Delegate.CreateDelegate(typeof(PropertyChangedEventHandler), vm,
                typeof(PanelViewModel).GetMethod("RealNameChangedEventHandler", Private));
            vm.CommandList.Add(new PanelViewModel.PanelCommand(new Command("", "")));
            for (int i = 1; i <= keys; i++)
            {
                // Keys are numbered from 1 and saved as K1..K4.
                var button = new PanelButton(i, string.Empty);
                button.PropertyChanged += handler;
                vm.PanelButtons.Add(button);
            }
            return vm;
        }

        [Fact]
        public void BoundKeysAreWrittenToTheActiveStubCommandsAndReadBackByLua()
        {
            string dir = Path.Combine(Path.GetTempPath(), "panel-071-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "Default.zua"), "StubCommandsBinding = {}\nMCodeCommandsBinding = {}\n");
            string active = Path.Combine(dir, "StubCommands.zua");
            var vm = NewPanel(active, 4);
            vm.CommandList.Add(new PanelViewModel.PanelCommand(new Command("Start", "Start")));
            // true marks an M-code command, which is expected under MCodeCommandsBinding.
            vm.CommandList.Add(new PanelViewModel.PanelCommand(new Command("M100", "UsersMCode.M100"), true));

            vm.PanelButtons[0].RealName = "Start";
            vm.PanelButtons[1].RealName = "UsersMCode.M100";
            // A command is bound to one key of a row: binding it again clears the first key.
            vm.PanelButtons[3].RealName = "Start";
            Assert.Equal("", vm.PanelButtons[0].RealName);
            Assert.True(vm.CommandList.Single(c => c.OwnCommand.RealName == "Start").IsUsed);
            Assert.True(vm.IsModified);
            Assert.True(vm.Save());
            Assert.False(vm.IsModified);

            var lua = new LuaNet.NLua();
            // Default.zua creates the tables and the active file only assigns into them, so it
            // must run second.
            lua.DoFile(Path.Combine(dir, "Default.zua"));
            lua.DoFile(active);
            var stub = lua.GetTableItemsByPath("StubCommandsBinding");
            var mcode = lua.GetTableItemsByPath("MCodeCommandsBinding");
            // K1 was cleared and K3 never set, so only K2 and K4 are written.
            Assert.Equal(new Dictionary<string, object> { { "K2", "UsersMCode.M100" }, { "K4", "Start" } },
                stub.OrderBy(p => (string)p.Key).ToDictionary(p => (string)p.Key, p => p.Value));
            Assert.Equal(new[] { "K2" }, mcode.Where(p => true.Equals(p.Value)).Select(p => (string)p.Key));
            Directory.Delete(dir, true);
        }
    }
}
