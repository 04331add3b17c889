using Obledex.Phoenix.Framework;

namespace PhoenixWood.Project {
    /// <summary>
    /// 角度循环显示
    /// </summary>
    public class CycleAngle : SerializableObjectBase {
        /// <summary>
        /// 轴名称
        /// </summary>
        public string AxisName { get; set; }
        /// <summary>
        /// 角度循环显示。true: 角度循环显示开启；false: 角度循环显示关闭
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:Param.CycleAngles, 角度循环显示}(${PROP:AxisName})")]
        [Attr("Desc", "${AN}${LS:Param.DescCycleAngles, 角度循环显示。true: 角度循环显示开启；false: 角度循环显示关闭}")]
        [Attr("Tag", "Manufacturer, AX")]
        public bool On { get; set; }
        /// <summary>
        /// 角度循环显示为是时，显示的下限
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:Param.LowerAngle, 角度循环下限}(${AN})")]
        [Attr("Desc", "${AN}${LS:Param.DescLowerAngle, 角度循环显示为是时，显示的下限}")]
        [Attr("Format", "%f3")]
        [Attr("Tag", "Manufacturer, AX")]
        public double LowerAngle { get; set; }
        /// <summary>
        /// 角度循环显示为是时，显示的上限
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:Param.UpperAngle, 角度循环上限}(${AN})")]
        [Attr("Desc", "${AN}${LS:Param.DescUpperAngle, 角度循环显示为是时，显示的上限}")]
        [Attr("Format", "%f3")]
        [Attr("Tag", "Manufacturer, AX")]
        public double UpperAngle { get; set; }
    }
}
