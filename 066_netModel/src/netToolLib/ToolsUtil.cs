using DrillService;
using System;
using System.Collections.Generic;
using System.Linq;

namespace netToolLib
{
    /// <summary>
    /// Kinds of tools by their ToolType name (the DrillService.VisualType names) and face, and the
    /// tool look-ups built on them.
    /// </summary>
    public static class ToolsUtil
    {
        private static bool Is(string toolType, params VisualType[] types)
        {
            return toolType != null && types.Any(t => t.ToString() == toolType);
        }

        private static bool IsSawType(string toolType)
        {
            return toolType != null && (toolType.IndexOf(EquipModel.SAW, StringComparison.OrdinalIgnoreCase) >= 0
                || Is(toolType, VisualType.SlotSaw, VisualType.CIRCLE_SLOT, VisualType.HOLE_GROOVE, VisualType.VERTICAL_HOLE_GROOVE, VisualType.HORIZONTAL_HOLE_GROOVE));
        }

        private static bool IsMillingType(string toolType)
        {
            return toolType != null && (toolType.IndexOf(EquipModel.MILLING_TOOL, StringComparison.OrdinalIgnoreCase) >= 0
                || Is(toolType, VisualType.MILLING, VisualType.VisualMillingTool, VisualType.TMilling, VisualType.ENDMILLINGCUTTER,
                    VisualType.ROUNDCUTTER, VisualType.MillingLockHole, VisualType.LINE_SEGMENT_TOOL, VisualType.VisualBall, VisualType.VTOOL,
                    VisualType.StraightGroove, VisualType.VisualGrooveTool));
        }

        /// <summary>A face on a panel side (its normal lies in the panel plane).</summary>
        private static bool IsSideFace(OperatePlaneFlags face)
        {
            var n = OperatePlaneUtil.GetFaceNormal(face);
            return n.Z == 0 && (n.X != 0 || n.Y != 0);
        }

        private static bool IsTopFace(OperatePlaneFlags face)
        {
            return OperatePlaneUtil.GetFaceNormal(face).Z > 0;
        }

        /// <summary>A tool carried by a spindle (milling cutters and saws), not a drill of the drill bank.</summary>
        public static bool IsSpindleTool(this CTool tool)
        {
            return tool != null && (IsMillingType(tool.ToolType) || IsSawType(tool.ToolType));
        }

        /// <summary>A saw blade.</summary>
        public static bool IsSawTool(this CTool tool)
        {
            return tool != null && IsSawType(tool.ToolType);
        }

        /// <summary>A tool type that drills holes on the given face: vertical drills on top/bottom, horizontal ones on the sides.</summary>
        public static bool IsDrillHoleTool(OperatePlaneFlags face, string toolType)
        {
            if (IsSideFace(face))
            {
                return Is(toolType, VisualType.HORIZONTAL_DRILL_TOOL, VisualType.DRILL_TOOL_SIDE, VisualType.DRILL_TOOL_SIDEZ,
                    VisualType.DRILL_TOOL_SIDEZ_LEFT, VisualType.DRILL_TOOL_SIDEZ_RIGHT, VisualType.DRILL_TOOL, VisualType.DRILL, VisualType.Drill);
            }
            return Is(toolType, VisualType.DRILL, VisualType.Drill, VisualType.DRILL_TOOL, VisualType.VERTICAL_DRILL_TOOL, VisualType.DRILL_ARRAY,
                VisualType.ThroughDrill, VisualType.Dowel, VisualType.DOWN);
        }

        /// <summary>A drill for big holes (bored out with a smaller diameter).</summary>
        public static bool IsBigHoleTool(this CTool tool)
        {
            return tool != null && Is(tool.ToolType, VisualType.BIG_HOLE_TOOL, VisualType.BIG_HOLE_CHAIN_TOOL);
        }

        /// <summary>A milling tool working on the given side face: the X aggregate on the left/right faces, the Y aggregate on the front/back ones.</summary>
        public static bool IsSideMillingTool(string toolType, OperatePlaneFlags face)
        {
            var n = OperatePlaneUtil.GetFaceNormal(face);
            if (n.X != 0) return Is(toolType, VisualType.MILLING_TOOL_XA);
            if (n.Y != 0) return Is(toolType, VisualType.MILLING_TOOL_YA);
            return false;
        }

        /// <summary>A horizontal milling tool (X or Y aggregate).</summary>
        public static bool IsHorMillingTool(this CTool tool)
        {
            return tool != null && Is(tool.ToolType, VisualType.MILLING_TOOL_XA, VisualType.MILLING_TOOL_YA);
        }

        /// <summary>A horizontal drill.</summary>
        public static bool IsHorizontalTool(this CTool tool)
        {
            return tool != null && (Is(tool.ToolType, VisualType.HORIZONTAL_DRILL_TOOL, VisualType.DRILL_TOOL_SIDE, VisualType.DRILL_TOOL_SIDEZ,
                VisualType.DRILL_TOOL_SIDEZ_LEFT, VisualType.DRILL_TOOL_SIDEZ_RIGHT) || (IsSideFace(tool.OperatePlane) && IsDrillHoleTool(tool.OperatePlane, tool.ToolType)));
        }

        /// <summary>A vertical tool working on the top face.</summary>
        public static bool IsUpVerticalTool(this CTool tool)
        {
            return tool != null && IsTopFace(tool.OperatePlane) && !tool.IsOblique && !IsHorizontalTool(tool) && !IsHorMillingTool(tool);
        }

        /// <summary>
        /// Saws working on the panel sides (onSide) or on top/bottom (!onSide) whose blade fits a slot
        /// of the given width, of the given saw kind when one is named.
        /// </summary>
        public static List<CTool> GetSideSawTools(bool onSide, double width, List<CTool> tools, VisualType? sawType = null)
        {
            if (tools == null) return new List<CTool>();
            return tools.FindAll(t => IsSawType(t.ToolType)
                && (sawType == null || t.ToolType == sawType.Value.ToString())
                && IsSideFace(t.OperatePlane) == onSide
                && (t.SawThickness <= 0 || t.SawThickness <= width + 0.001));
        }

        /// <summary>
        /// Saws of the given kind standing vertically (top/bottom faces) whose blade fits a slot of the
        /// given width; with checkWidth false the width is not looked at.
        /// </summary>
        public static List<CTool> GetVerticalSawTools(bool checkWidth, double width, List<CTool> tools, VisualType sawType)
        {
            if (tools == null) return new List<CTool>();
            return tools.FindAll(t => t.ToolType == sawType.ToString() && !IsSideFace(t.OperatePlane)
                && (!checkWidth || t.SawThickness <= 0 || t.SawThickness <= width + 0.001));
        }

        /// <summary>The tool with the given number in the given drill bag (null if there is none).</summary>
        public static CTool GetReferenceTool(string toolNo, string drillBagName)
        {
            return CTool.Tools.Find(t => t.Number == toolNo && t.DrillBagName == drillBagName);
        }

        /// <summary>
        /// Y offset of the spindle on the given face that stands nearest the paw side (the clamps on
        /// pawFace): the smallest Y offset for a paw on the -Y side, the largest otherwise; 0 if there is none.
        /// </summary>
        public static double GetSpinderDisYNearPaw(OperatePlaneFlags pawFace, List<CTool> tools, OperatePlaneFlags face)
        {
            var spindles = (tools ?? new List<CTool>()).FindAll(t => t.OperatePlane == face && IsSpindleTool(t));
            if (spindles.Count == 0) return 0;
            return OperatePlaneUtil.GetFaceNormal(pawFace).Y > 0 ? spindles.Max(t => t.YOff) : spindles.Min(t => t.YOff);
        }

        /// <summary>Z offset of the (first) spindle on the given face; 0 if there is none.</summary>
        public static double GetDownSpindleZOff(List<CTool> tools, OperatePlaneFlags face)
        {
            var spindle = (tools ?? new List<CTool>()).Find(t => t.OperatePlane == face && IsSpindleTool(t));
            return spindle == null ? 0 : spindle.ZOff;
        }
    }
}
