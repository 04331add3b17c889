/*
 * Declares two parameter objects that are serialized and exposed through Param/Attr metadata.
 * CycleAngle keeps an on/off flag and a lower and upper bound for one named axis. Its two bound
 * setters check each new value against the other bound, so lower always stays strictly below
 * upper. SpindlePara only holds three integer settings with default values. Both constructors pass
 * the name to the base class and then set Load to true.
 */
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.Localization;

namespace PhoenixWood.Project
{
    public class CycleAngle : SerializableObjectBase
    {
        public string AxisName { get; set; }
        public CycleAngle(string name,string axisName) : base(name)
        {
            AxisName = axisName;
            Load = true;
        }
        bool on;
        [Param("Control"), Attr("Name", "${LS:Param.CycleAngles, 角度循环显示}(${PROP:AxisName})"), Attr("Desc", "${AN}${LS:Param.DescCycleAngles, 角度循环显示。true: 角度循环显示开启；false: 角度循环显示关闭}"), Attr("Tag", "Manufacturer, AX")]
        public bool On
        {
            get { return on; }
            set { on = value; }
        }
        /// <summary>
        /// The bounds start at [0, 360), because lowerAngle takes the default value 0.
        /// </summary>
        double lowerAngle;
        double upperAngle = 360d;
        [Param("Control"), Attr("Name", "${LS:Param.LowerAngle, 角度循环下限}(${AN})"), Attr("Desc", "${AN}${LS:Param.DescLowerAngle, 角度循环显示为是时，显示的下限}"), Attr("Tag", "Manufacturer, AX"), Attr("Format", "%f3")]
        public double LowerAngle
        {
            get { return lowerAngle; }
            set
            {
                // Only the upper bound is checked here. With upper at 360, a value of 359.9 is
                // accepted and 360 throws. To move the range from [0, 360] to [400, 500], set
                // UpperAngle first, because setting LowerAngle to 400 would fail.
                if (value >= upperAngle)
                {
                    throw new System.Exception(string.Format(Localizer.LS("Core.LowerAngle", "验证失败: 输入值应在[{0},{1}]之间"), 0, upperAngle));
                }
                lowerAngle = value;
            }
        }
        [Param("Control"), Attr("Name", "${LS:Param.UpperAngle, 角度循环上限}(${AN})"), Attr("Desc", "${AN}${LS:Param.DescUpperAngle, 角度循环显示为是时，显示的上限}"), Attr("Tag", "Manufacturer, AX"), Attr("Format", "%f3")]
        public  double UpperAngle
        {
            get { return upperAngle; }
            set
            {
                // This is the mirror check: with lower at 0, any value of 0 or below throws, and
                // the field keeps its old value.
                if (value <= lowerAngle)
                {
                    throw new System.Exception(string.Format(Localizer.LS("Core.UpperAngle", "验证失败: 输入值应在[{0},{1}]之间"), 0, lowerAngle));
                }
                upperAngle = value;
            }
        }
    }

    public class SpindlePara : SerializableObjectBase
    {
        public SpindlePara(string name) : base(name)
        {
            Load = true;
        }
        private int zeroReachDetectTime = 10;
        [Param("Control")]
        public int ZeroReachDetectTime
        {
            get { return zeroReachDetectTime; }
            set { zeroReachDetectTime = value; }
        }
        private int sMaxReachDetectTime = 10;
        [Param("Control")]
        public int SMaxReachDetectTime
        {
            get { return sMaxReachDetectTime; }
            set { sMaxReachDetectTime = value; }
        }
        private int sR = 100;
        [Param("Control")]
        public int SR
        {
            get { return sR; }
            set { sR = value; }
        }
    }
}
