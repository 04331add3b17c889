namespace SystemFunction
{
    /// <summary>
    /// One dual-drive (gantry) table of CNC.lua (CNC.DblAxis, CNC.DblAxis_Ch1 ...): the channel, its first axis
    /// index, the master and slave axis indexes and whether the dual drive is on.
    /// </summary>
    public class Distribute
    {
        public string Name { get; set; }

        public int ChIndex { get; set; }

        /// <summary>Index of the channel's first axis among all axes.</summary>
        public int ChStartIndex { get; set; }

        public int Master { get; set; }

        public int Slave { get; set; }

        public bool IsEnableDbl { get; set; }

        /// <summary>The master as an axis of its channel (0: X, 1: Y), so 1 - ChMaster is the other one.</summary>
        public int ChMaster
        {
            get { return Master - ChStartIndex; }
        }
    }
}
