// Stand-in for DrillService.VisualType / EquipModel (DrillService library, not available): tool kinds by name.
// The callers compare CTool.ToolType strings with VisualType.X.ToString() and Enum.TryParse them, so every
// name is its own value (no aliases) and NONE is the default (0).
namespace DrillService
{
    public enum VisualType
    {
        NONE = 0,
        DRILL,
        Drill,
        DRILL_TOOL,
        DRILL_TOOL_SIDE,
        DRILL_TOOL_SIDEZ,
        DRILL_TOOL_SIDEZ_LEFT,
        DRILL_TOOL_SIDEZ_RIGHT,
        DRILL_ARRAY,
        VERTICAL_DRILL_TOOL,
        HORIZONTAL_DRILL_TOOL,
        BIG_HOLE_TOOL,
        BIG_HOLE_CHAIN_TOOL,
        ThroughDrill,
        Dowel,
        DOWN,
        MILLING,
        MILLING_TOOL,
        MILLING_TOOL_XA,
        MILLING_TOOL_YA,
        VisualMillingTool,
        TMilling,
        ENDMILLINGCUTTER,
        ROUNDCUTTER,
        MillingLockHole,
        LINE_SEGMENT_TOOL,
        VisualBall,
        VTOOL,
        CIRCLE_SLOT,
        HOLE_GROOVE,
        VERTICAL_HOLE_GROOVE,
        HORIZONTAL_HOLE_GROOVE,
        StraightGroove,
        VisualGrooveTool,
        SAW,
        SAW_TOOL,
        SlotSaw,
        TOOL_SAW,
        TOOL_SAW_CAXIS,
        VISUAL_TYPE_SAW,
        SAWTOOTHCUTTER,
        VISUAL_TYPE_SIDE_EDGE,
    }

    /// <summary>Name fragments of tool-type strings (callers test ToolType.Contains(EquipModel.X)).</summary>
    public static class EquipModel
    {
        public const string MILLING_TOOL = "MILLING_TOOL";
        public const string SAW = "SAW";
    }
}
