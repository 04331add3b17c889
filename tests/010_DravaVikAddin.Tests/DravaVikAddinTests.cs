/*
 * Exercises the DravaVik add-in against the temporary machine folder that ConfigTree builds and
 * loads into the add-in tree. Each test instance touches ConfigTree.Root first, so the folder and
 * the add-in tree exist before any test body runs. All tests share that one folder, including
 * files a test writes into it. The checks cover copying default files into the OEM layer, the
 * editor display bindings registered in the add-in tree, the PDF view command and a radio-button
 * converter; helper methods are reached by reflection.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop;
using ICSharpCode.SharpDevelop.Workbench;
using Xunit;

namespace DravaVik.Addin.Tests
{
    public class DravaVikAddinTests
    {
        /// <summary>
        /// Any public type of the add-in finds its assembly; CallStatic looks helper types up in it
        /// by full name.
        /// </summary>
        static readonly Assembly AddIn = typeof(LogicalPortDefinitionProvider).Assembly;

        public DravaVikAddinTests()
        {
            Assert.NotNull(ConfigTree.Root);
        }

        /// <summary>
        /// GetType with true throws when the name is missing, and the flags admit non-public
        /// methods, so internal helpers can be called by name.
        /// </summary>
        static object CallStatic(string typeName, string method, params object[] args)
        {
            var m = AddIn.GetType(typeName, true).GetMethod(method, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                return m.Invoke(null, args);
            }
            catch (TargetInvocationException ex)
            {
                // Unwrapping the reflection wrapper lets a failing helper surface its own
                // exception type in the test result.
                throw ex.InnerException;
            }
        }

        [Fact]
        public void DefaultTocFilesAndParamViewAreCopiedIntoTheOEMFolderWithoutOverwriting()
        {
            var oemToc = Path.Combine(ConfigTree.OEMConfig, "Tocs", "DravaVik");
            // Pre-seeds an edited OEM copy of the PLC file so the test can show that an existing
            // file is left alone.
            ConfigTree.Write(Path.Combine(oemToc, "DravaVik.plc"), "// edited by the OEM\n");

            CallStatic("DravaVik.Addin.ExeHelper", "CopyDravaVikFileToOEMDir");
            CallStatic("DravaVik.Addin.ExeHelper", "CopyParmFileToOEMDir");

            // The Toc and ncprog files come from Bin/Tocs/DravaVik, and ParamView.xml comes from
            // DefaultConfig into the OEM root.
            Assert.Equal("-- DravaVik\n", File.ReadAllText(Path.Combine(oemToc, "DravaVik.toc")));
            Assert.Equal("function Main()\nend\n", File.ReadAllText(Path.Combine(oemToc, "DravaVik.ncprog")));
            Assert.Equal("// edited by the OEM\n", File.ReadAllText(Path.Combine(oemToc, "DravaVik.plc")));
            Assert.Equal("<ParameterView><Category /></ParameterView>", File.ReadAllText(Path.Combine(ConfigTree.OEMConfig, "ParamView.xml")));
        }

        [Fact]
        public void TheDisplayBindingsOfTheAddInTreeTakeTheTocFiles()
        {
            var bindings = AddInTree.BuildItems<IDisplayBinding>("/SharpDevelop/Workbench/DisplayBindings", null, true);
            var plc = bindings.OfType<DravaVikPlcEditDisplayBinding>().Single();
            var zua = bindings.OfType<DravaVikZuaEditDisplayBinding>().Single();

            Assert.True(plc.IsPreferredBindingForFile(FileName.Create("/x/DravaVik.plc")));
            // Upper-case .PLC is rejected, so the PLC binding matches the extension
            // case-sensitively, while the other binding accepts .LUA.
            Assert.False(plc.IsPreferredBindingForFile(FileName.Create("/x/DravaVik.PLC")));
            Assert.True(zua.IsPreferredBindingForFile(FileName.Create("/x/DravaVik.ncprog")));
            Assert.True(zua.IsPreferredBindingForFile(FileName.Create("/x/Main.LUA")));
            Assert.False(zua.IsPreferredBindingForFile(FileName.Create("/x/DravaVik.plc")));
        }

        [Fact]
        public void TheBrowsePdfCommandShowsThePdfViewOnce()
        {
            var command = new BrowsePdfMenuItem();
            command.Run();
            var shown = SD.Workbench.ActiveViewContent;
            try
            {
                Assert.IsType<BrowsePdfViewContent>(shown);
                Assert.IsType<View.BrowsePdfView>(shown.Control);

                command.Run();
                // A second Run must bring the same view back to the front instead of opening
                // another.
                Assert.Same(shown, SD.Workbench.ActiveViewContent);
                Assert.Single(SD.Workbench.ViewContentCollection, v => v is BrowsePdfViewContent);
            }
            finally
            {
                // Closing the view in finally keeps the shared workbench free of it for later
                // tests, even when an assertion fails.
                SD.Workbench.CloseView(shown, true);
            }
        }

        [Fact]
        public void TheUncheckedRadioButtonLeavesTheModeTheCheckedOneSet()
        {
            var converter = new Converter.CheckConverter();
            // Checked hands back the button's parameter as the new value; unchecked gives
            // Binding.DoNothing, so the source keeps the value the checked button set.
            Assert.Equal("Auto", converter.ConvertBack(true, typeof(string), "Auto", null));
            Assert.Same(System.Windows.Data.Binding.DoNothing, converter.ConvertBack(false, typeof(string), "Manual", null));
        }
    }
}
