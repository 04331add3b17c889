using System.Linq;
using MultiFilesBasic;
using Xunit;

namespace MultiFilesSort.Tests
{
    public class MultiFilesSortTests
    {
        readonly MultiFilesSort sort = new MultiFilesSort();

        public MultiFilesSortTests()
        {
            UiDispatcher.Invoker = action => action();
        }

        static Task TaskOf(params string[] names)
        {
            var task = new Task();
            foreach (var name in names)
                task.Files.Add(new FileItem { Name = name });
            return task;
        }

        static string[] Names(Task task) => task.Files.Select(f => f.Name).ToArray();

        [Fact]
        public void OneStationPutsEachBackSideBeforeItsFront()
        {
            var task = TaskOf("P2_Z.nc", "x.nc", "P1_Z.nc", "P2_F.nc", "P1_F.nc");

            // Returns true only when every flagged file has its partner. With an orphan the result
            // is false and the order is left unchanged.
            Assert.True(sort.SortFilesSingleArea(task, "_F", "_Z", 1));
            Assert.Equal(new[] { "P1_F.nc", "P1_Z.nc", "P2_F.nc", "P2_Z.nc", "x.nc" }, Names(task));

            var orphan = TaskOf("P1_Z.nc", "P3_F.nc");
            Assert.False(sort.SortFilesSingleArea(orphan, "_F", "_Z", 1));
            Assert.Equal(new[] { "P1_Z.nc", "P3_F.nc" }, Names(orphan));
        }

        [Fact]
        public void TwoStationsShareThePairsAndAlternate()
        {
            var task = TaskOf("P3_Z.nc", "P2_Z.nc", "P1_Z.nc", "P2_F.nc", "P1_F.nc");

            // The _F files of two pairs come first, then their _Z files, with stations alternating
            // 1, 2 along the list. The unpaired P3_Z ends up last.
            sort.SortFilesDoubleArea(task, "_F", "_Z", 1);

            Assert.Equal(new[] { "P1_F.nc", "P2_F.nc", "P1_Z.nc", "P2_Z.nc", "P3_Z.nc" }, Names(task));
            Assert.Equal(new[] { 1, 2, 1, 2, 1 }, task.Files.Select(f => f.AreaNumber));
        }

        [Fact]
        public void CoordinateSystemsAreInterleavedInTheGivenOrder()
        {
            var task = TaskOf("a", "b", "c", "d");
            task.Files[0].WorkCoor = Coordinate.G54;
            task.Files[1].WorkCoor = Coordinate.G54;
            task.Files[2].WorkCoor = Coordinate.G55;
            task.Files[3].WorkCoor = Coordinate.G54;

            // One file of each system is taken in the given order while both last: c (G55), then a
            // (G54). Leftovers keep their order.
            sort.SortFilesInPairs(task, "G55G54");

            Assert.Equal(new[] { "c", "a", "b", "d" }, Names(task));
        }

        [Fact]
        public void StationSortInterleavesAndKeepsFilesOfOtherStationsLast()
        {
            var task = TaskOf("a", "b", "c", "d", "e");
            int[] areas = { 1, 1, 0, 2, 2 };
            for (int i = 0; i < areas.Length; i++)
                task.Files[i].AreaNumber = areas[i];

            // Stations 1 and 2 alternate, station 0 files go last, and Index is renumbered.
            sort.SortFilesInAreaNumbe(task);

            Assert.Equal(new[] { "a", "d", "b", "e", "c" }, Names(task));
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, task.Files.Select(f => f.Index));
        }

        [Fact]
        public void AlternateStationsNumberFilesOneTwo()
        {
            var task = TaskOf("a", "b", "c");

            // Stations are assigned 1, 2, 1 by position alone.
            sort.OrderSortArea(task);

            Assert.Equal(new[] { 1, 2, 1 }, task.Files.Select(f => f.AreaNumber));
        }
    }
}
