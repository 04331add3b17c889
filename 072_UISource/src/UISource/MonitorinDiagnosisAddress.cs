/*
 * Holds the load-monitoring settings: an upper load limit, the load alarm threshold and a
 * calculation unit, with setters that throw a localized exception on rejected input. Constructing
 * an instance sets Load, which at once reads the persisted values back through the serialization
 * context, and setting Save writes the current values out. The per-axis monitor compares its
 * smoothed load with SetLoadAlarm.
 */
using System;
using System.Linq;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.Localization;
using Obledex.Phoenix.MotionControl.Core;


namespace UISource
{
    public class MonitorinDiagnosisAddress : ISerializableObject
    {
        public MonitorinDiagnosisAddress()
        {
            this.Name = "MonitorinDiagnosisAddress";
            // Property initializers have already run at this point, so MaxTRQ is 300 and
            // SetLoadAlarm 100 when the persisted values are applied.
            this.Load = true;
        }

        public string Name
        {
            get;
            set;
        } = "MonitorinDiagnosisAddress";

        private double setLoadAlarm = 100.0;

        /// <summary>
        /// 负载监控的最大负载限制值
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:Mod.MaxTRQ,最大负载率}")]
        [Attr("Desc", "${LS:Mod.MaxTRQ_Desc,最大负载率限制，根据实际伺服最大负载率设置。}")]
        [Attr("Tag", "Manufacturer")]
        [Attr("Unit", "%")]
        [Attr("Check", "{LE = 0,GE = 1000}")]
        public int MaxTRQ
        {
            get;
            set;
        } = 300;
        /// <summary>
        /// 负载监控报警值
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:Mod.SetLoadAlarm,设置负载报警}")]
        [Attr("Desc", "${LS:Mod.SetLoadAlarm_Desc,当单轴负载超过此值时报警。}")]
        [Attr("Tag", "Manufacturer")]
        [Attr("Unit", "%")]
        public double SetLoadAlarm
        {
            get
            {
                return setLoadAlarm;
            }
            set
            {
                // The threshold is checked against MaxTRQ as it stands at the time of the write;
                // lowering MaxTRQ later does not recheck a stored threshold.
                if (value > this.MaxTRQ)
                {
                    throw new Exception(string.Format(Localizer.LS("MonitorinDiagnosisAddress.ParamInputRangeTRQ","验证失败: 输入值应在[{0},{1}]%之间"), 0, this.MaxTRQ));
                }
                else
                {
                    setLoadAlarm = value;
                }
            }
        }

        private double tRQCalUnit = 0.1;
        /// <summary>
        /// 负载监控计算单位
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:Mod.TRQCalUnit,负载监控计算单位}")]
        [Attr("Desc", "${LS:Mod.TRQCalUnit_Desc,负载监控的瞬时负载的计算单位，负载监控的瞬时负载输出值等于驱动器上传的负载监控的瞬时负载数值乘以负载监控计算单位。}")]
        [Attr("Tag", "Manufacturer")]
        public double TRQCalUnit
        {
            get
            {
                return tRQCalUnit;
            }
            set
            {
                // Contains compares doubles exactly, so only the values 0.1 and 1 are accepted;
                // 0.5, for example, throws.
                double[] arrValue =  {0.1, 1};
                if (!arrValue.Contains(value))
                {
                    throw new Exception(string.Format(Localizer.LS("MonitorinDiagnosisAddress.ParamInputRangeTRQUnit", "验证失败: 输入值应是{0},{1}中的值"), arrValue[0], arrValue[1]));
                }
                else
                {
                    tRQCalUnit = value;
                }
            }
        }



       
        /// <summary>
        /// 加载配置
        /// </summary>
        public bool Load
        {
            set
            {
                // Load and Save act as write-only triggers: assigning false does nothing, and
                // assigning true performs the operation each time.
                if (!value)
                {
                    return;
                }
                SerializationContext ctx = SerializationContext.GetContext(this);
                ctx.Deserialize(PresistenceService.Load(this));
            }
        }

        /// <summary>
        /// 保存配置
        /// </summary>
        public bool Save
        {
            set
            {
                if (!value)
                {
                    return;
                }
                SerializationContext ctx = SerializationContext.GetContext(this);
                PresistenceService.Save(this, ctx.Serialize());
            }
        }
    }
}
