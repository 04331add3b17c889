namespace MultiFilesBasic
{
    /// <summary>
    /// The sorts that SortFiles offers, done by MultiFilesSort (built into this assembly).
    /// </summary>
    internal static class TaskFilesSort
    {
        /// <summary>
        /// Front and back sides of one station paired: each back side before its front side.
        /// </summary>
        public static bool SortFilesSingleArea(Task task, string negativeFlag, string positiveFlag, int flagPlace)
        {
            return new MultiFilesSort.MultiFilesSort().SortFilesSingleArea(task, negativeFlag, positiveFlag, flagPlace);
        }

        /// <summary>
        /// Pairs as above, then spreads the pairs over stations 1 and 2 alternately.
        /// </summary>
        public static void SortFilesDoubleArea(Task task, string negativeFlag, string positiveFlag, int flagPlace)
        {
            new MultiFilesSort.MultiFilesSort().SortFilesDoubleArea(task, negativeFlag, positiveFlag, flagPlace);
        }

        /// <summary>
        /// updateAreaNum: stations are given out 1,2,1,2 in list order; otherwise the files keep
        /// their stations and are interleaved station 1, station 2.
        /// </summary>
        public static void OrderSortArea(Task task, bool updateAreaNum)
        {
            MultiFilesSort.MultiFilesSort sort = new MultiFilesSort.MultiFilesSort();
            if (updateAreaNum)
            {
                sort.OrderSortArea(task);
            }
            else
            {
                sort.SortFilesInAreaNumbe(task);
            }
        }
    }
}
