using System;
using System.Collections.Generic;

namespace netToolLib
{
    /// <summary>
    /// One tool of the machine's tool library, as the CAM code matches it to features: its number, size, face,
    /// kind and cutting data. <see cref="Tools"/> holds the tool library the process works with.
    /// </summary>
    [Serializable]
    public class CTool : BaseTool
    {
        /// <summary>The current tool library; empty until the tools are loaded.</summary>
        public static List<CTool> Tools { get; set; } = new List<CTool>();

        /// <summary>Tool number (T code), the key the settings refer to (ToolNo).</summary>
        public string Number { get; set; } = "";

        /// <summary>Number the tool is shown and kept under in the controller's tool table and magazine (ToolMagazine[ShowNo]).</summary>
        public int ShowNo { get; set; }

        /// <summary>Tool kind, the name of a VisualType value (e.g. MILLING_TOOL, DRILL_TOOL).</summary>
        public string ToolType { get; set; } = "";

        /// <summary>Face the tool works on.</summary>
        public OperatePlaneFlags OperatePlane { get; set; } = OperatePlaneFlags.None;

        /// <summary>Name of the drill bag (DrillTypeEnum name) the drill sits in; empty for a spindle tool.</summary>
        public string DrillBagName { get; set; } = "";

        public double Diameter { get; set; }

        /// <summary>Safe height above the panel for rapid moves.</summary>
        public double SafeDist { get; set; }

        /// <summary>Safe distance used when the tool works a side face.</summary>
        public double SafeDistForSide { get; set; }

        /// <summary>Largest depth the tool can cut.</summary>
        public double MachingDepth { get; set; }

        /// <summary>Largest depth of a single pass.</summary>
        public double SingleMaxMachingDepth { get; set; }

        public double SawThickness { get; set; }

        public double SpindleSpeed { get; set; }

        /// <summary>Tool offsets from the spindle reference.</summary>
        public double XOff { get; set; }
        public double YOff { get; set; }
        public double ZOff { get; set; }

        /// <summary>Milling direction; 0 is the default direction.</summary>
        public int MillDirection { get; set; }

        public bool IsOblique { get; set; }
        public double ObliqueAngle { get; set; }
        public bool IsLock { get; set; }
        public bool IsForLamello { get; set; }
        public bool IsFormingTool { get; set; }
        public bool IsDefaultCraftTool { get; set; }

        public override string ToString()
        {
            return "T" + Number + " D" + Diameter + " " + OperatePlane;
        }
    }

    /// <summary>
    /// What every tool has whatever its kind: its cutting (machining) and feed speeds.
    /// </summary>
    [Serializable]
    public class BaseTool
    {
        public double MachingSpeed { get; set; }
        public double FeedSpeed { get; set; }
    }
}
