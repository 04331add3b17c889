using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using Obledex.Phoenix.UI.Interactions;
using Obledex.Phoenix.Framework;
using Xunit;

namespace UISource.Tests
{
    /// <summary>Cases of the UISource views' logic, run headless as the views call it.</summary>
    public class UISourceViewLogicTests
    {
        [Fact]
        public void LanguageListReadsInstalledResourcesAndChecksTheCurrentLanguage()
        {
            // the install ships its language resources as StringResources.<code>.resx.install
            var boot = Path.Combine(Path.GetTempPath(), "072lang_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(boot, "Resources"));
            foreach (var code in new[] { "en-US", "zh-CN" })
                File.WriteAllText(Path.Combine(boot, "Resources", "StringResources." + code + ".resx.install"), "<root/>");
            Runtime.Reset(boot);
            try
            {
                var vm = new LanguageChoiseViewModel();
                Assert.Equal(new[] { "zh-CN", "en-US" }, vm.Languages.Select(l => l.Lang));
                Assert.Equal("zh-CN", vm.CurrentLanguage?.Lang);        // the language in use (zh-CN) is the checked one
                Assert.NotEqual("en-US", vm.Languages[1].Name);         // shown by its culture's name, not the raw code
            }
            finally
            {
                Runtime.Reset(AppDomain.CurrentDomain.BaseDirectory);
                Directory.Delete(boot, true);
            }
        }

        [Fact]
        public void UpDownKeysMoveInAGridWhoseChildrenAreTheScriptButtons()
        {
            var grid = new Grid();
            grid.Children.Add(new ScriptButton());
            grid.Children.Add(new ScriptButton());
            var args = new object[] { grid };
            var find = typeof(UpDownKeyToScriptButtonBehavior).GetMethod("FindAndUpdateGrid", BindingFlags.NonPublic | BindingFlags.Instance);
            Assert.True((bool)find.Invoke(new UpDownKeyToScriptButtonBehavior(), args));
            Assert.Same(grid, args[0]);
        }
    }
}
