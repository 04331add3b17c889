/*
 * Tests for the job-list model with no WPF application running. Each test builds files under a
 * private temp folder and drives a Task or GlassCutTask through its public members and property
 * setters. It then checks the resulting file order, the 1-based Index values, the scheduling
 * indexes and any converted output. The constructor routes dispatcher work onto the calling thread
 * so list changes are visible as soon as a setter returns. Dispose removes the folder.
 */
using System;
using System.IO;
using System.Linq;
using MultiFilesBasic;
using Obledex.Phoenix.Framework;
using Xunit;

namespace MultiFilesBasic.Tests
{
    /// <summary>A job list with no WPF application: list changes run on the calling thread.</summary>
    public class TaskTests : IDisposable
    {
        /// <summary>
        /// A new GUID folder per test class instance; xUnit creates one instance per test, so tests
        /// never share files.
        /// </summary>
        protected readonly string Dir = Path.Combine(Path.GetTempPath(), "mfb-" + Guid.NewGuid().ToString("N"));

        public TaskTests()
        {
            // Runs every dispatched action inline, so collection updates the Task posts to the UI
            // thread happen before the next assertion.
            UiDispatcher.Invoker = action => action();
            Directory.CreateDirectory(Dir);
        }

        /// <summary>
        /// Recursive delete removes every file and subfolder the test created.
        /// </summary>
        public void Dispose() => Directory.Delete(Dir, true);

        /// <summary>
        /// Writes a file under Dir, creating any folders in the relative name such as
        /// "Batch7/list.xml", and returns its full path; the default text is a single G-code move.
        /// </summary>
        protected string File(string name, string text = "G00 X0 Y0\n")
        {
            string path = Path.Combine(Dir, name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            System.IO.File.WriteAllText(path, text);
            return path;
        }

        /// <summary>
        /// Projects the list to file names in display order for compact assertions.
        /// </summary>
        static string[] Names(Task task) => task.Files.Select(f => f.Name).ToArray();

        [Fact]
        public void InsertAndDeleteKeepIndexEqualToPosition()
        {
            // Inserting at -1 appends and inserting at 1 places the file second, giving a, b, c;
            // deleting a by path must renumber b and c to Index 1 and 2 and mark the task edited.
            var task = new Task();
            task.InsertSingleFile(-1, File("a.g"));
            task.InsertSingleFile(-1, File("c.g"));
            task.InsertSingleFile(1, File("b.g"));

            task.DeleteSingleFile(Path.Combine(Dir, "a.g"));

            Assert.Equal(new[] { "b.g", "c.g" }, Names(task));
            Assert.Equal(new[] { 1, 2 }, task.Files.Select(f => f.Index));
            Assert.True(task.IsEdit);
        }

        [Fact]
        public void ListXmlImportsAndSortsIntoFrontBackPairs()
        {
            // Five Cycle entries in shuffled order, each naming a .g file, a .cut plate file and a
            // colour; the list lives in a folder named Batch7, whose name reappears under
            // ListPath.
            string list = File("Batch7/list.xml", "<List>"
                + string.Concat(new[] { "P2_Z", "P1_F", "P1_Z", "P2_F", "Loose" }.Select(n =>
                    $"<Cycle><Field Name=\"LabelName\" Value=\"{n}.g\"/><Field Name=\"PlateID\" Value=\"{n}.cut\"/><Field Name=\"Color\" Value=\"White\"/></Cycle>"))
                + "</List>");
            foreach (var n in new[] { "P2_Z", "P1_F", "P1_Z", "P2_F", "Loose" })
                File("Batch7/" + n + ".g");
            // FlagPlace 1 matches the flags as suffixes; expected order pairs each plate's _F file
            // before its _Z file, P1 before P2, with the unflagged Loose.g last.
            var task = new Task { ListPath = Path.Combine(Dir, "lists"), AutoSortEnable = true, AreaSortType = SortType.OneAreaSortType, NegativeFlag = "_F", PositiveFlag = "_Z", FlagPlace = 1 };

            task.AddFilesByListXml(new[] { list });

            Assert.Equal(new[] { "P1_F.g", "P1_Z.g", "P2_F.g", "P2_Z.g", "Loose.g" }, Names(task));
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, task.Files.Select(f => f.Index));
            Assert.Equal("White", task.Files[0].Color);
            // The cutting path is asserted with a forward slash, so the check depends on the Task
            // producing that separator.
            Assert.EndsWith("Batch7/P1_F.cut", task.Files[0].CuttingFilePath);
            // Importing copies each listed file into ListPath under the list's folder name.
            Assert.True(System.IO.File.Exists(Path.Combine(Dir, "lists", "Batch7", "P1_F.g")));
        }

        [Fact]
        public void ListXmlFilesAreTakenFromTheCopyInListPath()
        {
            string list = File("Batch3/list.xml", "<List><Cycle><Field Name=\"LabelName\" Value=\"a.g\"/></Cycle></List>");
            File("Batch3/a.g");
            var task = new Task { ListPath = Path.Combine(Dir, "lists") };

            task.AddFilesByListXml(new[] { list });

            // SourcePath must point at the copy under ListPath rather than the original, compared
            // with backslashes normalised to forward slashes.
            Assert.Equal(Path.Combine(Dir, "lists", "Batch3", "a.g").Replace("\\", "/"), task.Files.Single().SourcePath);
        }

        [Fact]
        public void FolderLoadTakesOnlyLabelFilesAndFolderRemovalDropsThem()
        {
            // Only .g files ending in the label sign count, including those in subfolders; c.g
            // lacks the sign and the .png has the sign but the wrong kind.
            File("in/a_Label.g");
            File("in/sub/b_Label.g");
            File("in/c.g");
            File("in/a_Label.png");
            var task = new Task { LoadFilesInDirOfModel = 1, LableSign = "_Label", FlagPlace = 1 };

            task.LoadFilesInDir = Path.Combine(Dir, "in");
            // Ordered before comparing because the order in which folders are scanned is not
            // asserted.
            Assert.Equal(new[] { "a_Label.g", "b_Label.g" }, Names(task).OrderBy(n => n));

            // Setting the removal folder drops just the files under that folder, leaving
            // a_Label.g.
            task.DeleteFilesInDir = Path.Combine(Dir, "in", "sub");
            Assert.Equal(new[] { "a_Label.g" }, Names(task));
        }

        [Fact]
        public void ScannedCodeFindsItsFileWithSizeAndStation()
        {
            // The first line carries the size as length*width*thickness, which the test expects
            // split into three strings.
            File("scan/deep/AB12X7Q.nc", "// Size: 1200*600.5*18\nG00 X0\n");
            // Registers settings under the name ScanTest so the Task can resolve the
            // "Phoenix.G.ScanTest..." paths given below to the scan folder, station index and code
            // string.
            G.AddObject("ScanTest", new ScanSettings { Folder = Path.Combine(Dir, "scan"), Index = 3, Codes = "n0;m1;X6;x7;s4;r5;s6;r7" });
            var task = new Task
            {
                IsPTPAddFile = true,
                FolderPathForScanPanel = "Phoenix.G.ScanTest.Folder",
                DistinguishIndexForScanPTPStation = "Phoenix.G.ScanTest.Index",
                DistinguishScanPTPStationCharacter = "Phoenix.G.ScanTest.Codes",
            };

            // Setting the scanned name searches the scan folder, including nested folders, for a
            // file with that base name.
            task.PTPAddFileByName = "AB12X7Q";

            var file = Assert.Single(task.Files);
            Assert.Equal(Placement.M1, file.Position);
            Assert.Equal(new[] { "1200", "600.5", "18" }, new[] { file.Length, file.Width, file.Thickness });
        }

        /// <summary>
        /// Plain settings object whose properties are read back through the registered path
        /// strings.
        /// </summary>
        public class ScanSettings
        {
            public string Folder { get; set; }
            public int Index { get; set; }
            public string Codes { get; set; }
        }

        [Fact]
        public void ScheduleSkipsFinishedFilesAndFollowsStations()
        {
            var task = new Task();
            foreach (var n in new[] { "a.g", "b.g", "c.g" })
                task.InsertSingleFile(-1, File(n));
            // One cycle each; a file whose ProcessedTimes reaches CycleTimes is Completed and
            // skipped by the scheduler.
            foreach (var f in task.Files)
                f.CycleTimes = 1;
            task.Files[1].AreaNumber = 2;
            task.Files[0].ProcessedTimes = 1;

            // With a.g done, the next waiting file is at zero-based position 1, which is b.g on
            // station 2, so station 1's first waiting file is c.g at 2.
            Assert.Equal(1, task.NextWaitFileIndex);
            Assert.Equal(StateType.Completed, task.Files[0].CurState);
            Assert.Equal(1, task.FirstWaitFileIndexArea2);
            Assert.Equal(2, task.FirstWaitFileIndexArea1);

            task.CurProcessIndex = 1;
            // Marking position 1 as processing moves the next waiting file on to position 2.
            task.UpdateCurFileState = "Processing";
            Assert.Equal(StateType.Processing, task.Files[1].CurState);
            Assert.Equal(2, task.NextWaitFileIndex);
        }

        [Fact]
        public void DeletingAStationsFilesRenumbersTheRest()
        {
            var task = new Task();
            foreach (var n in new[] { "a.g", "b.g", "c.g" })
                task.InsertSingleFile(-1, File(n));
            task.Files[1].AreaNumber = 2;

            // Setting this property deletes every file on station 2, here only b.g, and renumbers
            // the rest.
            task.DeleteDoubleAreaAllFiles = 2;

            Assert.Equal(new[] { "a.g", "c.g" }, Names(task));
            Assert.Equal(new[] { 1, 2 }, task.Files.Select(f => f.Index));
        }

        [Fact]
        public void NameFlagsAreMatchedAsSuffixOrPrefix()
        {
            // Flags are a semicolon list; FlagPlace 1 tests the end of the base name and 2 its
            // start, so "_Fpart" only matches in prefix mode.
            var task = new Task { FlagPlace = 1 };
            Assert.True(task.IsIdentifierFile("part_F.nc", "_Z;_F"));
            Assert.False(task.IsIdentifierFile("_Fpart.nc", "_Z;_F"));
            task.FlagPlace = 2;
            Assert.True(task.IsIdentifierFile("_Fpart.nc", "_Z;_F"));
        }

        [Fact]
        public void LabelFilesRunAsTranslatedNcWithTheMCode()
        {
            var task = new Task { MCode = "M606" };
            // Two label blocks, each an MSG line followed by a coordinate line.
            string anc = File("lab.anc", "MSG\"L1\"\nX100.5 Y20.25 R90\nMSG\"L2\"\nX10.0 Y30.0\n");
            string cyc = File("lab2.cyc", "<R><Cycle><Field Name=\"LabelName\" Value=\"L9\"/><Field Name=\"X\" Value=\"1.5\"/><Field Name=\"Y\" Value=\"2.5\"/></Cycle></R>");
            string plain = File("plain.nc", "G00 X0 Y0\n");

            task.InsertSingleFile(-1, anc);
            task.InsertSingleFile(-1, cyc);
            task.InsertSingleFile(-1, plain);

            // Each label block is written out with the MCode line after its coordinates, and Path
            // now points at the converted file.
            Assert.Equal(new[] { "MSG\"L1\"", "X100.5 Y20.25 R90", "M606", "MSG\"L2\"", "X10.0 Y30.0", "M606" }, System.IO.File.ReadAllLines(task.Files[0].Path));
            // The .cyc XML entry becomes an MSG line with its label name, an X/Y line from its
            // fields, then the MCode.
            Assert.Equal(new[] { "MSG\"L9\"", "X1.5 Y2.5", "M606" }, System.IO.File.ReadAllLines(task.Files[1].Path));
            // A plain .nc file is run as is, so Path stays equal to SourcePath.
            Assert.Equal(task.Files[2].SourcePath, task.Files[2].Path);
        }

        /// <summary>The .tsk files of 054 are this BinaryFormatter image of the task (the view model itself needs WPF).</summary>
        [Fact]
        public void TaskWithListenersRoundTripsAsTskImage()
        {
            var task = new GlassCutTask { FileNamingMethod = 2 };
            task.InsertSingleFile(-1, File("a.g"));
            // Handlers are attached before serializing, so the test only passes if the image can
            // be written while listeners are subscribed.
            task.PropertyChanged += (s, e) => { };
            task.Files[0].PropertyChanged += (s, e) => { };
            var stream = new MemoryStream();

            new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(stream, task);
            stream.Position = 0;
            var back = (GlassCutTask)new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Deserialize(stream);

            Assert.Equal(2, back.FileNamingMethod);
            // Version travels with the image; the task loader compares it to refuse images from
            // other versions.
            Assert.Equal(task.Version, back.Version);
            Assert.Equal("a.g", back.Files.Single().Name);
        }

        [Fact]
        public void GlassCutNamesGiveCyclesAndSize()
        {
            var task = new GlassCutTask { FileNamingMethod = 3 };
            // Naming method 3 reads the size from the "1200×600" part and the cycle count from the
            // last number, 4.
            task.InsertSingleFile(-1, File("Job_17_1200×600_4.nc"));
            task.InsertSingleFile(-1, File("odd.nc"));

            Assert.Equal(new object[] { 4, "1200", "600" }, new object[] { task.Files[0].CycleTimes, task.Files[0].Length, task.Files[0].Width });
            // A name without that pattern leaves the size unset instead of failing.
            Assert.Null(task.Files[1].Length);
        }
    }
}
