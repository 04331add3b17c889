using System;
using netModel.Enum;

namespace netModel.Attachment
{
    /// <summary>
    /// Advanced pass settings of a feature for one machining style and tool: first and per-pass depth and the
    /// speeds. An entry is identified by SettingGuIdCode, MachineStyle and ToolNo.
    /// </summary>
    [Serializable]
    public class AdvanceSettingEntity
    {
        /// <summary>Identifies the setting group the entry belongs to.</summary>
        public string SettingGuIdCode { get; set; } = "";

        public MachineStyleEnum MachineStyle { get; set; }

        /// <summary>Tool number (CTool.Number).</summary>
        public string ToolNo { get; set; } = "";

        /// <summary>Name shown for the entry.</summary>
        public string ShowName { get; set; } = "";

        /// <summary>Order of the entry among its feature's settings.</summary>
        public int Sort { get; set; }

        /// <summary>The entry is not machined.</summary>
        public bool UnProcessed { get; set; }

        /// <summary>Depth of the first pass; 0 means not set.</summary>
        public double FirstMachingDepth { get; set; }

        /// <summary>Largest depth of one pass; 0 means not set.</summary>
        public double SingleMaxMachingDepth { get; set; }

        public double MachingSpeed { get; set; }
        public double FeedSpeed { get; set; }
        public double SpindleSpeed { get; set; }
    }
}
