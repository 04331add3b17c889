/*
 * Checks three parts of netMap: turning cutter paths across solid-wood panels into panel cutting
 * paths by way of a temporary file, drawing features onto GraphicDisplayControl, and the
 * attributes dialog that reads and writes the settings XML files. The drawing tests sample pixels
 * of the canvas bitmap; their offsets take the map origin at the canvas centre, one pixel per map
 * unit at zoom 1, and y growing upward. Tests that touch disk work in a folder of their own under
 * the temp path and delete it in finally. The dialog test also switches the process's current
 * directory and restores it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Xml.Linq;
using netDxf;
using netDxf.Entities;
using netMap;
using netMapModel;
using Xunit;

namespace NetMapTests
{
    public class DisplayTests
    {
        private static string TempDir()
        {
            // A GUID in the name keeps repeated runs from sharing a folder; each caller deletes it
            // itself.
            string dir = Path.Combine(Path.GetTempPath(), "netmap-misc-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        // The settings files shipped beside the part (033_netMap/settings).
        private static string SettingsDir([CallerFilePath] string here = "")
        {
            // CallerFilePath fills here with this source file's path at compile time, so the
            // lookup goes two folders up from the test source and needs the source tree present
            // when the tests run.
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(here), "..", "..", "033_netMap", "settings"));
        }

        // Job 6: a cutter path across a panel (no lead codes) becomes a cutting path from the panel's left side to its far
        // end, read back from the temporary path file onto the panel layer; the file is gone afterwards.
        [Fact]
        public void JoinLinePath_TransfersCutterPathIntoPanelPath()
        {
            string dir = TempDir();
            try
            {
                var map = new IxneNia();
                // The cutter path runs right to left, from x 600 to x 0 at y 100, inside a panel
                // spanning 0..600 by 0..300.
                var cut = new CPolyline { LayerIndex = FeatureType.CUTTERPATH, GenID = 1 };
                cut.Points.AddRange(new[] { new Vector3(600, 100, 0), new Vector3(0, 100, 0) });
                map.AddFeature(new CFeature { Shape = cut });
                map.SolidWoodList.Add(new CSolidWoodPanel { InsPt = Vector3.Zero, EndPt = new Vector3(600, 300, 0) });
                map.CalculateBoundingBox();
                // Empty Feed and Retreat with zero lengths give the no-lead case, and file_path
                // names the folder the temporary path file is written to.
                foreach (var kv in new Dictionary<string, object> { { "CutterDiameter", 6 }, { "Feed", "" }, { "Retreat", "" }, { "FeedLength", 0 }, { "RetreatLength", 0 }, { "file_path", dir } })
                    map.SolidWoodParam[kv.Key] = kv.Value;

                // msg is passed as the assertion message, so a failed transfer shows its reason.
                Assert.True(CSWSingleJoinLinePath.TransferGeo(map, out string msg), msg);

                // Skip(1) passes over the cutter path added above; Single demands exactly one new
                // feature.
                var path = map.Features.Skip(1).Single();
                Assert.Equal(FeatureType.SOLIDWOOD_PANEL, path.Shape.LayerIndex);
                // The result runs left to right, the opposite way to the cutter path. Each end
                // appears twice, and the test pins exactly these four points.
                Assert.Equal(new[] { new Vector3(0, 100, 0), new Vector3(0, 100, 0), new Vector3(600, 100, 0), new Vector3(600, 100, 0) }, path.getPoints());
                // TransferGeo must remove its temporary file once the path has been read back.
                Assert.Empty(Directory.GetFiles(dir));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        // Job 6 with two panels (no lead codes): each panel's cutting path is written to the one temporary file, and
        // both are read back onto the panel layer.
        [Fact]
        public void JoinLinePath_KeepsTheCuttingPathOfEveryPanel()
        {
            string dir = TempDir();
            try
            {
                var map = new IxneNia();
                for (int i = 0; i < 2; i++)
                {
                    var cut = new CPolyline { LayerIndex = FeatureType.CUTTERPATH, GenID = i + 1 };
                    // Panel i sits 400 higher than the one before, with its cutter path 100 above
                    // its insertion point, so the second path lies at y 500.
                    cut.Points.AddRange(new[] { new Vector3(600, 100 + 400 * i, 0), new Vector3(0, 100 + 400 * i, 0) });
                    map.AddFeature(new CFeature { Shape = cut });
                    map.SolidWoodList.Add(new CSolidWoodPanel { InsPt = new Vector3(0, 400 * i, 0), EndPt = new Vector3(600, 300, 0) });
                }
                map.CalculateBoundingBox();
                foreach (var kv in new Dictionary<string, object> { { "CutterDiameter", 6 }, { "Feed", "" }, { "Retreat", "" }, { "FeedLength", 0 }, { "RetreatLength", 0 }, { "file_path", dir } })
                    map.SolidWoodParam[kv.Key] = kv.Value;

                Assert.True(CSWSingleJoinLinePath.TransferGeo(map, out string msg), msg);

                // Skip(2) passes over the two cutter paths; what remains are the paths read back.
                var paths = map.Features.Skip(2).Select(f => f.getPoints()).ToList();
                Assert.Contains(new[] { new Vector3(0, 100, 0), new Vector3(0, 100, 0), new Vector3(600, 100, 0), new Vector3(600, 100, 0) }, paths);
                // Only a point of the second path is checked: its far end (600, 500).
                Assert.Contains(paths, p => p.Contains(new Vector3(600, 500, 0)));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        // Job 8: a rectangle and a polyline are drawn onto the canvas around the map origin at its centre.
        [Fact]
        public void DrawRealTime_DrawsRectangleAndPolylineOnTheCanvas()
        {
            using (var control = new GraphicDisplayControl { Size = new Size(400, 300) })
            {
                // The map size matches the control size and zoom is 1, which gives the
                // one-pixel-per-unit offsets used below.
                control.MapWidth = 400;
                control.MapHeight = 300;
                control.Zoom = 1;
                var rect = new CRectangle(100, -100, 50, -50); // outline white (the default line colour)
                var lw = new CLwPolyLine();
                lw.LwVertex.AddRange(new[] { new LwPolylineVertex(-150, -100), new LwPolylineVertex(0, 100), new LwPolylineVertex(150, -100) });

                control.DrawRealTime(new List<CFeature> { new CFeature { Shape = rect }, new CFeature { Shape = lw } });

                // The canvas is taken to be the control's first child, a PictureBox that holds the
                // drawn bitmap.
                var canvas = (PictureBox)control.Controls[0];
                var bmp = (Bitmap)canvas.Image;
                // Keeps a copy of the drawing under the temp path for inspection; the file is not
                // deleted.
                bmp.Save(Path.Combine(Path.GetTempPath(), "netmap-drawrealtime.png"), System.Drawing.Imaging.ImageFormat.Png);
                int cx = canvas.Width / 2, cy = canvas.Height / 2;
                // The centre lies inside the rectangle but on none of its edges, so it must show
                // the black background.
                var background = bmp.GetPixel(cx, cy).ToArgb();
                Assert.Equal(Color.Black.ToArgb(), background);
                Assert.NotEqual(background, bmp.GetPixel(cx, cy - 50).ToArgb()); // rectangle top edge (map y = 50)
                Assert.NotEqual(background, bmp.GetPixel(cx - 100, cy).ToArgb()); // rectangle left edge (map x = -100)
                // The apex at map (0, 100) maps to 100 pixels above the centre and must be exactly
                // red.
                Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel(cx, cy - 100).ToArgb()); // polyline apex (0, 100)
            }
        }

        // A point is drawn as a small cross at its position, and the features after it are drawn too.
        [Fact]
        public void DrawRealTime_DrawsAPointAndTheFeaturesAfterIt()
        {
            using (var control = new GraphicDisplayControl { Size = new Size(400, 300) })
            {
                control.MapWidth = 400;
                control.MapHeight = 300;
                control.Zoom = 1;
                // At map (-50, 40) the point lands 50 pixels left of and 40 pixels above the
                // centre.
                var point = new CPoint { Position = new Vector3(-50, 40, 0) }; // white (the default line colour)
                var rect = new CRectangle(100, -100, 50, -50);

                control.DrawRealTime(new List<CFeature> { new CFeature { Shape = point }, new CFeature { Shape = rect } });

                var canvas = (PictureBox)control.Controls[0];
                var bmp = (Bitmap)canvas.Image;
                int cx = canvas.Width / 2, cy = canvas.Height / 2;
                var background = bmp.GetPixel(cx, cy).ToArgb();
                Assert.Equal(Color.Black.ToArgb(), background);
                // Five pixels beside the point along either axis lies on an arm of the cross.
                Assert.NotEqual(background, bmp.GetPixel(cx - 50 + 5, cy - 40).ToArgb()); // the cross's horizontal arm
                Assert.NotEqual(background, bmp.GetPixel(cx - 50, cy - 40 + 5).ToArgb()); // the cross's vertical arm
                // Eight pixels off along the diagonal must stay background, so the mark is a
                // plus-shaped cross and not a filled square.
                Assert.Equal(background, bmp.GetPixel(cx - 50 + 8, cy - 40 + 8).ToArgb());
                // The rectangle drawn after the point shows that drawing a point does not end the
                // loop over the features.
                Assert.NotEqual(background, bmp.GetPixel(cx, cy - 50).ToArgb()); // rectangle top edge (map y = 50)
            }
        }

        // Job 9: the dialog loads the shipped settings, and Confirm writes what it shows back to both files.
        [Fact]
        public void AttributesDialog_LoadsAndSavesTheSettingsFiles()
        {
            string dir = TempDir();
            // The dialog finds its files under settings in the current directory, so that
            // directory is saved here and restored in finally.
            string cwd = Directory.GetCurrentDirectory();
            try
            {
                Directory.CreateDirectory(Path.Combine(dir, "settings"));
                foreach (var f in new[] { "ConfigValue.xml", "LayerConfig.xml" })
                    File.Copy(Path.Combine(SettingsDir(), f), Path.Combine(dir, "settings", f));
                Directory.SetCurrentDirectory(dir);

                using (var form = new frmAttributesSetting())
                {
                    form.Show(); // Load reads both files into the controls
                    // Controls.Find searches nested controls too, and Single asserts that the name
                    // occurs exactly once.
                    T Find<T>(string name) where T : Control => (T)form.Controls.Find(name, true).Single();
                    // These expected values are the ones in the shipped settings files and change
                    // with them.
                    Assert.Equal(ColorTranslator.FromHtml("#404040").ToArgb(), Find<PictureBox>("pictureBox_NetGrid").BackColor.ToArgb());
                    Assert.Equal(ColorTranslator.FromHtml("#FFFF00").ToArgb(), Find<PictureBox>("pictureBox_SimuG01").BackColor.ToArgb());
                    Assert.True(Find<CheckBox>("checkBox_ViewCoor").Checked);
                    Assert.Equal(1m, Find<NumericUpDown>("numericUpDown_RulerTransparency").Value);

                    Find<PictureBox>("pictureBox_Backgroud").BackColor = Color.FromArgb(0x12, 0x34, 0x56);
                    Find<PictureBox>("pictureBox_SimuG02").BackColor = Color.FromArgb(0x65, 0x43, 0x21);
                    Find<CheckBox>("checkBox_ViewCoor").Checked = false;
                    Find<CheckBox>("checkBox_ShowScalpelLine").Checked = false;
                    // Clicking Confirm runs its handler, which writes the shown values back to
                    // both files.
                    Find<Button>("button_Confirm").PerformClick();
                }

                var config = XElement.Load(Path.Combine(dir, "settings", "ConfigValue.xml"));
                // The map colours and view switches are attributes of the element whose Key is
                // 00ColorKey.
                var map = config.Elements().Single(e => (string)e.Attribute("Key") == "00ColorKey");
                // The colour is written as # followed by six hex digits, and the unchecked
                // ViewCoor box as "0".
                Assert.Equal("#123456", (string)map.Attribute("BackGround"));
                Assert.Equal("0", (string)map.Attribute("ViewXY"));
                Assert.Equal("Map", (string)map.Attribute("AttributeName")); // kept from the shipped file
                // The G02 simulation colour ends up in DirectionalItem's MarkArrowowColor
                // attribute.
                Assert.Equal("#654321", (string)config.Element("DirectionalItem").Attribute("MarkArrowowColor"));
                // The colour is compared after parsing, so any spelling of yellow in the file
                // passes.
                Assert.Equal(Color.Yellow.ToArgb(), ColorTranslator.FromHtml((string)config.Element("ProcessOrder").Attribute("ColorKey")).ToArgb());
                // Maps each Layer element's Name to its Value; ToDictionary throws if a name
                // appears twice.
                var layers = XElement.Load(Path.Combine(dir, "settings", "LayerConfig.xml")).Elements("Layer").ToDictionary(e => (string)e.Attribute("Name"), e => (string)e.Attribute("Value"));
                Assert.Equal("0", layers["showScalpelLine"]);
                // showProcessDir was not touched, so its shipped value must survive the save.
                Assert.Equal("1", layers["showProcessDir"]);

                // A fresh dialog reading the saved files shows the new values, proving the round
                // trip.
                using (var again = new frmAttributesSetting())
                {
                    again.Show();
                    Assert.Equal(Color.FromArgb(0x12, 0x34, 0x56).ToArgb(), ((PictureBox)again.Controls.Find("pictureBox_Backgroud", true).Single()).BackColor.ToArgb());
                    Assert.False(((CheckBox)again.Controls.Find("checkBox_ShowScalpelLine", true).Single()).Checked);
                }
            }
            finally
            {
                // Restoring the directory first also lets Directory.Delete remove the folder,
                // which Windows refuses while it is the process's current directory.
                Directory.SetCurrentDirectory(cwd);
                Directory.Delete(dir, true);
            }
        }
    }
}
