using System;
using System.Collections.Generic;
using System.IO;
using MatrixControl;
using Xunit;

namespace MatrixControlTests
{
    // The control itself (MatrixBoxSolidWood) is a WPF UserControl and can't be made under Mono; these tests run
    // the headless helpers the control calls, as it calls them.
    public class MatrixControlTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "matrix-" + Guid.NewGuid().ToString("N"));

        public MatrixControlTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        // Job 8: SaveTsk writes the current drawing's name into Default.tsk; InitailTsk reads it back.
        [Fact]
        public void TaskFileKeepsTheLastImportedDrawing()
        {
            var tsk = Path.Combine(dir, "Default.tsk");
            string msg = "";
            Assert.True(new CSWTaskHelper().WriteTsk(tsk, @"D:\NcFiles\WH0001.dxf", ref msg), msg);

            string name = "";
            Assert.True(new CSWTaskHelper().ReadTsk(tsk, ref name, ref msg), msg);
            Assert.Equal(@"D:\NcFiles\WH0001.dxf", name);
        }

        // Job 8: a task file holding anything but a string is refused, and the name comes back empty.
        [Fact]
        public void TaskFileWithAnotherTypeIsRefused()
        {
            var tsk = Path.Combine(dir, "Default.tsk");
            using (var fs = new FileStream(tsk, FileMode.Create))
                new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(fs, new List<int> { 1 });

            string name = "old", msg = "";
            Assert.False(new CSWTaskHelper().ReadTsk(tsk, ref name, ref msg));
            Assert.Equal("", name);
            Assert.Contains("Unexpected type", msg);
        }

        // Job 9: the lead-in/lead-out parameters written from the process parameters are what Initial reads back.
        [Fact]
        public void SolidWoodParamFileRoundTrips()
        {
            var xml = Path.Combine(dir, "XML", "SolidWoodParam.xml");
            var processParams = new Dictionary<string, dynamic> { ["FeedingLen"] = 6.12345f, ["RetreatingLen"] = 3f, ["MaxToolRadius"] = 5.5f, ["Other"] = 1 };
            Assert.True(new CSolidWoodParamHelper().WriteSolidWoodParamXML(xml, processParams));

            float feed = 4, retreat = 4, radius = 4.5f;
            Assert.True(new CSolidWoodParamHelper().ReadSolidWoodParamXML(xml, ref feed, ref retreat, ref radius));
            Assert.Equal(6.123f, feed, 3);
            Assert.Equal(3f, retreat);
            Assert.Equal(5.5f, radius);
        }

        // Job 9: without the file, Initial keeps its defaults (4, 4, 4.5).
        [Fact]
        public void MissingSolidWoodParamFileKeepsDefaults()
        {
            float feed = 4, retreat = 4, radius = 4.5f;
            Assert.False(new CSolidWoodParamHelper().ReadSolidWoodParamXML(Path.Combine(dir, "none.xml"), ref feed, ref retreat, ref radius));
            Assert.Equal(new[] { 4f, 4f, 4.5f }, new[] { feed, retreat, radius });
        }
    }
}
