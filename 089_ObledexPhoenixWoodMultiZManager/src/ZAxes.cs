/*
 * Extends a multi-axis entry with Z-axis data: a tool number that defaults to 1, and X and Y
 * spacings in millimetres. All three are plain stored properties exposed as editable parameters.
 */
using Obledex.Phoenix.Framework;

namespace Obledex.PhoenixWood.MultiZManager
{
    public class ZAxes : MultiAxes
    {
        [Param("Control")]
        [Attr("ROR", "False")]
        [Attr("Name", "${LS:Param.MultiAxesManager.ToolIndex,Z轴刀具号}")]
        [Attr("Desc", "${LS:Param.MultiAxesManager.ToolIndex.Desc,Z轴刀具号。Z轴上的刀具号。}")]
        [Attr("Check", "{ LE = 0, 100}")]
        public int ToolIndex { get; set; } = 1;

		/// <summary>
		/// Adds no setup of its own. Name and manager pass straight to the MultiAxes constructor,
		/// which keeps the manager for offset notifications.
		/// </summary>
		public ZAxes(string name, MultiZManager mzManager) 
            : base(name, mzManager)
		{
        }

        #region --Performance--

        /// <summary>
        /// Unlike HomeOffset, setting OffsetX or OffsetY notifies nothing, so a change is only seen
        /// when the value is next read.
        /// </summary>
        [Param("Control")]
        [Attr("ROR", "False")]
        [Attr("Name", "${LS:Param.MultiAxesManager.OffsetX,Z轴X方向间距}")]
        [Attr("Desc", "${LS:Param.MultiAxesManager.OffsetX.Desc,Z轴X方向间距。}")]
        [Attr("Tag", "Operator,Manufacturer,AX")]
        [Attr("Unit", "mm")]
        [Attr("Format", "%f3")]
        [Attr("Check", "{ LE = -99999, GE = 99999 }")]
        public double OffsetX { get; set; }

        [Param("Control")]
        [Attr("ROR", "False")]
        [Attr("Name", "${LS:Param.MultiAxesManager.OffsetY,Z轴Y方向间距}")]
        [Attr("Desc", "${LS:Param.MultiAxesManager.OffsetY.Desc,Z轴Y方向间距。}")]
        [Attr("Tag", "Operator,Manufacturer,AX")]
        [Attr("Unit", "mm")]
        [Attr("Format", "%f3")]
        [Attr("Check", "{ LE = -99999, GE = 99999 }")]
        public double OffsetY { get; set; }

        #endregion
    }
}
