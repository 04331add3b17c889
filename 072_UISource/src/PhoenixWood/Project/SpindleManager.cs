/*
 * Wraps one GenericServoSpindle as a named, serializable module that exposes its control signals,
 * live status and tuning parameters as properties. Most properties pass straight through to the
 * wrapped spindle, and the parameter setters there also set Spindle.Save so the change is marked
 * for persisting. Three values (ZeroReachDetectTime, SMaxReachDetectTime and SR) live instead in a
 * SpindlePara object owned by this manager, which is flagged for saving only when the value
 * actually changes. Five I/O signals (zero velocity, manual clamp detect, dust cover and its two
 * end-position inputs) use port mappings created here rather than the spindle's. The constructor
 * must receive a GenericServoSpindle, since most members dereference it.
 */
using System;
using System.Collections.Concurrent;
using System.Timers;
using Obledex.Phoenix.MotionControl.Core;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.MotionControl.Core.Spindle;
using Obledex.Phoenix.Localization;

namespace PhoenixWood.Project
{
    /// <summary>
    /// 主轴模块
    /// </summary>
    public class SpindleManager : SerializableObjectBase
    {
        /// <summary>
        /// The wrapped spindle is assigned once in the constructor and then read by most of the
        /// properties below.
        /// </summary>
        private GenericServoSpindle Spindle;
        /// <summary>
        /// 主轴参数
        /// </summary>
        private SpindlePara SpindlePara;

        /// <summary>
        /// name goes to the base class and also seeds the parameter object's name. spindle is typed
        /// object but must be a GenericServoSpindle.
        /// </summary>
        public SpindleManager(string name, object spindle) : base(name)
        {
            // The as-cast gives null instead of throwing for another type or a null argument.
            // Spindle.Name two lines down then throws NullReferenceException, so construction
            // fails.
            Spindle = spindle as GenericServoSpindle;
            // The parameter object's name is built from the module name: a module called
            // "Spindle1" gets "Spindle1Para". It holds the two detect times and SR.
            SpindlePara = new SpindlePara(name + "Para");
            // AxisName is copied once here and is not tied to the spindle afterwards. It feeds the
            // ${PROP:AxisName} placeholders in the parameter Name and Desc strings.
            AxisName = Spindle.Name;
        }

        /// <summary>
        /// 钻头号
        /// </summary>
        public int WorkNo { get; set; } = -1;

        /// <summary>
        /// 轴名
        /// </summary>
        public string AxisName { get; set; } = String.Empty;

        /// <summary>
        /// 刀具号
        /// </summary>
        [Dyn]
        [Attr("Name", "${LS:Mod.SpindleToolNo,主轴刀具号}${PROP:WorkNo}")]
        [Attr("Desc", "${LS:Mod.SpindleToolNo_Desc,主轴刀具号。}")]
        [Attr("Tag", "Operator,Manufacturer,MC")]
        public int ToolNo
        {
            // Returns the backing field, which starts at 1.
            get { return toolNo; }
            set
            {
                // The accepted range is 1 through the tool magazine size, inclusive. With a
                // magazine of 12, values 1 to 12 pass while 0 and 13 throw. Size is read on every
                // set, so the bound follows the magazine's current size, and a size below 1
                // rejects every value.
                if (value < 1 || value > Phoenix.G.ToolMagazine.Size)
                {
                    // Throws a plain Exception with a localized message that carries both bounds.
                    // The stored tool number stays unchanged because the assignment below is
                    // skipped.
                    throw new Exception(string.Format(Localizer.LS("LS:Mod.InputRange", "输入值应在[{0},{1}]之间"), 1, Phoenix.G.ToolMagazine.Size));
                }
                toolNo = value;
            }
        }
        /// <summary>
        /// The default of 1 is the lowest value the setter accepts.
        /// </summary>
        private int toolNo = 1;

        /// <summary>
        /// 松刀时间
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:Mod.SpindleClampDelay,主轴松夹刀延时}")]
        [Attr("Desc", "${LS:Mod.SpindleClampDelay_Desc,主轴松夹刀的延迟时间。}")]
        [Attr("Tag", "Manufacturer,MC")]
        [Attr("Unit", "mm")]
        [Attr("Check", "{ LE = 0, GE = 10000 }")]
        public int ClampDelay { get; set; } = 500;


        /// <summary>
        /// 是否绑定零速到达信号
        /// </summary>
        public bool IsMappingZeroVelocitySignal { get; set; }

        /// <summary>
        /// 伺服主轴零速到达信号
        /// </summary>
        [Attr("Desc", "${LS:Mod.ZeroVelocitySignal, 零速信号}${PROP:WorkNo}")]
        [Attr("Port", "In")]
        public bool ZeroVelocitySignal
        {
            // Reads from the manager's own input mapping, not from the spindle. The same holds for
            // ManualDetectOn and the three dust cover signals.
            get => ZeroVelocitySignal_PortMapping.GetValue();
            set => ZeroVelocitySignal_PortMapping.SetValue(value);
        }

        /// <summary>
        /// 伺服主轴零速到达信号绑定
        /// </summary>
        public InPortMapping<bool> ZeroVelocitySignal_PortMapping { get; private set; }
            = new InPortMapping<bool>(false);

        /// <summary>
        /// 手动松夹刀信号
        /// </summary>
        [Attr("Desc", "${Mod.SpindleManualDetectOn,手动松夹刀}${PROP:WorkNo}")]
        [Attr("Port", "In")]
        public bool ManualDetectOn
        {
            // Reads through ManualDetecton_PortMapping. The same mapping object can also be
            // reached as ManualDetectOn_PortMapping.
            get => ManualDetecton_PortMapping.GetValue();
            set => ManualDetecton_PortMapping.SetValue(value);
        }

        /// <summary>
        /// 是否绑定仪表手动检测松夹刀信号
        /// </summary>
        public InPortMapping<bool> ManualDetecton_PortMapping { get; private set; }
            = new InPortMapping<bool>(false);

        /// <summary>
        /// This is a second name for the manual detect mapping. Getting it returns
        /// ManualDetecton_PortMapping, and its private setter replaces that same backing property,
        /// so both names always point to one mapping object.
        /// </summary>
        public InPortMapping<bool> ManualDetectOn_PortMapping
        {
            get => ManualDetecton_PortMapping;
            private set => ManualDetecton_PortMapping = value;
        }

        /// <summary>
        /// 防尘罩气缸
        /// </summary>
        [Attr("Desc", "${LS:Mod.DustCover, 防尘罩}")]
        [Attr("Port", "Out")]
        public bool DustCover
        {
            // The dust cover output is driven through a mapping owned by this manager.
            // DustCoverUpReady and DustCoverDownReady are separate inputs, and writing this
            // property does not touch them.
            get => DustCover_PortMapping.GetValue();
            set => DustCover_PortMapping.SetValue(value);
        }

        /// <summary>
        /// 防尘罩气缸是否绑定
        /// </summary>
        public OutPortMapping<bool> DustCover_PortMapping { get; private set; }
            = new OutPortMapping<bool>(false);

        /// <summary>
        /// 防尘给防护罩气缸上升到位信号
        /// </summary>
        [Attr("Desc", "${LS:Mod.DustCoverUpReady, 防尘罩上升到位}")]
        [Attr("Port", "In")]
        public bool DustCoverUpReady
        {
            // The up-position input comes from its own mapping created by this manager.
            get => DustCoverUpReady_PortMapping.GetValue();
            set => DustCoverUpReady_PortMapping.SetValue(value);
        }

        /// <summary>
        /// 防尘面罩上升到位是否绑定
        /// </summary>
        public InPortMapping<bool> DustCoverUpReady_PortMapping { get; private set; }
            = new InPortMapping<bool>(false);

        /// <summary>
        /// 防尘给防护罩气缸下降到位信号
        /// </summary>
        [Attr("Desc", "${LS:Mod.DustCoverDownReady, 防尘罩下降到位}")]
        [Attr("Port", "In")]
        public bool DustCoverDownReady
        {
            // The down-position input has its own mapping, separate from the up-position one, so
            // each end position can be bound to a different port.
            get => DustCoverDownReady_PortMapping.GetValue();
            set => DustCoverDownReady_PortMapping.SetValue(value);
        }

        /// <summary>
        /// 防尘面罩下降到位是否绑定
        /// </summary>
        public InPortMapping<bool> DustCoverDownReady_PortMapping { get; private set; }
            = new InPortMapping<bool>(false);

        /// <summary>
        /// 防尘罩气缸延时
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:Mod.Delay.DustCoverDelay,防尘罩气缸延时}")]
        [Attr("Desc", "${LS:Mod.Delay.DustCoverDelay,防尘罩气缸延时}")]
        [Attr("Tag", "Operator,Manufacturer,MC")]
        [Attr("Unit", "mm")]
        [Attr("Check", "{ LE = 0, GE = 10000 }")]
        public int DustCoverDelay { get; set; } = 500;

        /// <summary>
        /// 伺服主轴零速到达信号检测时间
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:Spindle.ZeroReachDetectTime, 伺服主轴零速到达信号检测时间}")]
        [Attr("Desc", "${LS:Spindle.ZeroReachDetectTime_Desc,伺服主轴零速到达信号检测时间。}")]
        [Attr("Tag", "Manufacturer, MC")]
        [Attr("Check", "{ LE = 1, GE = 100 }")]
        [Attr("Unit", "s")]
        public int ZeroReachDetectTime
        {
            // This value is stored in SpindlePara, not on the spindle, so it is persisted with
            // this manager's parameter object.
            get => SpindlePara.ZeroReachDetectTime;
            set
            {
                // Writing the value that is already stored does nothing, so SpindlePara.Save is
                // raised only on a real change. With 5 stored, setting 5 leaves Save untouched,
                // while setting 6 stores 6 and sets Save.
                if (value != SpindlePara.ZeroReachDetectTime)
                {
                    SpindlePara.ZeroReachDetectTime = value;
                    // Save is set only after the new value has been stored.
                    SpindlePara.Save = true;
                }
            }
        }

        /// <summary>
        /// 伺服主轴转速到达信号检测时间
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:Spindle.SMaxReachDetectTime, 伺服主轴转速到达信号检测时间}")]
        [Attr("Desc", "${LS:Spindle.SMaxReachDetectTime_Desc,伺服主轴转速到达信号检测时间。}")]
        [Attr("Tag", "Manufacturer, MC")]
        [Attr("Check", "{ LE = 1, GE = 100 }")]
        [Attr("Unit", "s")]
        public int SMaxReachDetectTime
        {
            // Like ZeroReachDetectTime, this is read from SpindlePara rather than from the
            // spindle.
            get => SpindlePara.SMaxReachDetectTime;
            set
            {
                // Uses the same change-only write as ZeroReachDetectTime, on its own SpindlePara
                // field.
                if (value != SpindlePara.SMaxReachDetectTime)
                {
                    SpindlePara.SMaxReachDetectTime = value;
                    SpindlePara.Save = true;
                }
            }
        }

        /// <summary>
        /// 切割主轴开关信号
        /// </summary>
        [Attr("Desc", "${LS:Spindle.PosingReadyOn, 主轴定位到达端口}")]
        [Attr("Port", "Out")]
        public bool On
        {
            // Reads the spindle's CWOn, so On and the CWOn property report the same state.
            get { return Spindle.CWOn; }
            // Besides setting Spindle.CWOn, as the CWOn property also does, this setter writes the
            // value to On_PortMapping, which is the spindle's own On mapping. Setting CWOn
            // directly skips that mapping write.
            set { Spindle.CWOn = value; On_PortMapping.SetValue(value); }
        }
        /// <summary>
        /// 切割主轴开关信号绑定
        /// </summary>
        public OutPortMapping<bool> On_PortMapping => Spindle.On_PortMapping;

        /// <summary>
        /// 主轴冷却
        /// </summary>
        [Attr("Desc", "${LS:Spindle.SpindleCoolant, 主轴冷却}")]
        [Attr("Port", "Out")]
        public bool CoolOn
        {
            // Passes through to the spindle. The coolant mapping below is also the spindle's own,
            // not a copy.
            get { return Spindle.CoolOn; }
            set { Spindle.CoolOn = value; }
        }
        /// <summary>
        /// 主轴冷却绑定
        /// </summary>
        public OutPortMapping<bool> CoolOn_PortMapping => Spindle.CoolOn_PortMapping;

        /// <summary>
        /// 主轴松刀信号
        /// </summary>
        [Attr("Desc", "${LS:Spindle.SpindleToolUnclamp, 主轴松刀端口}")]
        [Attr("Port", "Out")]
        public bool UnclampOn
        {
            // The unclamp output passes through to the spindle. ClampDelay above is only stored
            // and is not applied by this setter.
            get { return Spindle.UnclampOn; }
            set { Spindle.UnclampOn = value; }
        }
        /// <summary>
        /// 主轴松刀绑定
        /// </summary>
        public OutPortMapping<bool> UnclampOn_PortMapping => Spindle.UnclampOn_PortMapping;

        /// <summary>
        /// 主轴夹刀检测信号
        /// </summary>
        [Attr("Desc", "${LS:Spindle.ToolClampDetection, 夹刀检测端口}")]
        [Attr("Port", "In")]
        public bool ClampDetectOn
        {
            // The clamp detection input reads the spindle's value directly. The setter lets the
            // value also be written through this manager.
            get { return Spindle.ClampDetectOn; }
            set { Spindle.ClampDetectOn = value; }
        }
        /// <summary>
        /// 主轴夹刀检测信号绑定
        /// </summary>
        public InPortMapping<bool> ClampDetectOn_PortMapping => Spindle.ClampDetectOn_PortMapping;

        /// <summary>
        /// 主轴松刀检测信号
        /// </summary>
        [Attr("Desc", "${LS:Spindle.ToolUnclampDetection, 松刀检测端口}")]
        [Attr("Port", "In")]
        public bool UnclampDetectOn
        {
            // Mirrors ClampDetectOn for the unclamp side, and its mapping is likewise the
            // spindle's own.
            get { return Spindle.UnclampDetectOn; }
            set { Spindle.UnclampDetectOn = value; }
        }
        /// <summary>
        /// 主轴松刀检测信号绑定
        /// </summary>
        public InPortMapping<bool> UnclampDetectOn_PortMapping => Spindle.UnclampDetectOn_PortMapping;


        /// <summary>
        /// 冷却关闭延时
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:Param.SpindleCoolDelay, 主轴冷却关闭延时}")]
        [Attr("Desc", "${LS:Param.SpindleCoolDelay_Desc, 主轴冷却关闭的延迟时间。}")]
        [Attr("Unit", "s")]
        [Attr("Tag", "Manufacturer,MC")]
        [Attr("Format", "%f3")]
        [Attr("Check", "{ LE = 1, GE = 600 }")]
        public double CoolDelay
        {
            // CoolDelay and Delay are kept on the spindle. The setter does no range check and
            // always sets Spindle.Save, even when the value is unchanged.
            get => Spindle.CoolDelay;
            set
            {
                Spindle.CoolDelay = value;
                Spindle.Save = true;
            }
        }

        /// <summary>
        /// 启停延时
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:Param.SpindleDelay, 主轴启动停止延时}(${PROP:AxisName})")]
        [Attr("Desc", "${LS:Param.SpindleDelay_Desc, 主轴启动停止的延迟时间。}")]
        [Attr("Unit", "s")]
        [Attr("Format", "%f3")]
        [Attr("Tag", "Manufacturer,MC")]
        [Attr("Check", "{ LE = 1, GE = 60 }")]
        public double Delay
        {
            // Uses the same unconditional write-and-save as CoolDelay. The Name attribute appends
            // AxisName so that entries from different spindles can be told apart.
            get => Spindle.Delay;
            set
            {
                Spindle.Delay = value;
                Spindle.Save = true;
            }
        }

        /// <summary>
        /// 主轴最后一次转速
        /// </summary>
        public int LastS { get => Spindle.LastS; set => Spindle.LastS = value; }

        /// <summary>
        /// 分中棒转速
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:Param.CenterSpindleS, 分中主轴转速}")]
        [Attr("Desc", "${LS:Param.CenterSpindleS_Desc, 启动分中棒时的主轴转速。}")]
        [Attr("Unit", "r/min")]
        [Attr("Tag", "Manufacturer, MC")]
        [Attr("Check", "{ LE = 1, GE = 10 }")]
        public int CenterS { get => Spindle.CenterS; set { Spindle.CenterS = value; Spindle.Save = true; } }

        /// <summary>
        /// 主轴启动分中棒
        /// </summary>
        public bool IsCenter { get => Spindle.IsCenter; set => Spindle.IsCenter = value; }

        /// <summary>
        /// 设定的主轴位置
        /// </summary>
        [Dyn]
        public double Position { get => Spindle.Position; set => Spindle.Position = value; }

        /// <summary>
        /// 主轴速度
        /// </summary>
        public double Velocity => Spindle.Velocity;

        /// <summary>
        /// 反馈的主轴位置
        /// </summary>
        public double Feedback => Spindle.Feedback;

        /// <summary>
        /// 控制方式
        /// </summary>
        public MotionMode MotionMode { get => Spindle.MotionMode; set => Spindle.MotionMode = value; }

        /// <summary>
        /// 顺时针运转
        /// </summary>
        public bool CWOn { get => Spindle.CWOn; set => Spindle.CWOn = value; }

        /// <summary>
        /// 逆时针运转
        /// </summary>
        public bool CCWOn { get => Spindle.CCWOn; set => Spindle.CCWOn = value; }

        /// <summary>
        /// 主轴停止
        /// </summary>
        public virtual bool Stop { set => Spindle.Stop = value; }

        /// <summary>
        /// 主轴中止
        /// </summary>
        public virtual bool Abort { set => Spindle.Abort = value; }

        /// <summary>
        /// 主轴正转
        /// </summary>
        [Attr("Desc", "${LS:Spindle.P,主轴正转}")]
        [Attr("Port", "Out")]
        public bool P { get => Spindle.P; set => Spindle.P = value; }

        /// <summary>
        /// 主轴正转绑定
        /// </summary>
        public OutPortMapping<bool> P_PortMapping => Spindle.P_PortMapping;

        /// <summary>
        /// 编码器零点
        /// </summary>
        [Attr("Desc", "${LS:Spindle.AccurateOn,主轴编码器零点}")]
        [Attr("Port", "In")]
        public bool AccurateOn { get => Spindle.AccurateOn; set => Spindle.AccurateOn = value; }

        /// <summary>
        /// 主轴编码器0点绑定
        /// </summary>
        public InPortMapping<bool> AccurateOn_PortMapping => Spindle.AccurateOn_PortMapping;

        /// <summary>
        /// 主轴反转
        /// </summary>
        [Attr("Desc", "${LS:Spindle.N,主轴反转}")]
        [Attr("Port", "Out")]
        public bool N { get => Spindle.N; set => Spindle.N = value; }

        /// <summary>
        /// 主轴反转绑定
        /// </summary>
        public OutPortMapping<bool> N_PortMapping => Spindle.N_PortMapping;

        /// <summary>
        /// 主轴报警
        /// </summary>
        [Attr("Desc", "${LS:Spindle.AlarmOn, 主轴报警}")]
        [Attr("Port", "In")]
        public bool AlarmOn { get => Spindle.AlarmOn; set => Spindle.AlarmOn = value; }

        /// <summary>
        /// 主轴报警绑定
        /// </summary>
        public InPortMapping<bool> AlarmOn_PortMapping => Spindle.AlarmOn_PortMapping;

        /// <summary>
        /// 主轴倍数
        /// </summary>
        [Param("Control")]
        public double SR { get { Spindle.SR = SpindlePara.SR; return Spindle.SR; } set { if (value != SpindlePara.SR) { SpindlePara.SR = (int)value; Spindle.SR = SpindlePara.SR; SpindlePara.Save = true; } } }

        /// <summary>
        /// 主轴辅助倍数
        /// </summary>
        public int SA => Spindle.SA;

        /// <summary>
        /// 主轴速度反馈
        /// </summary>
        public int FeedbackRev => Spindle.FeedbackRev;

        /// <summary>
        /// 主轴转速到达
        /// </summary>
        public bool SpeedReached => Spindle.SpeedReached;

        /// <summary>
        /// 主轴零速
        /// </summary>
        public bool ZeroSpeedReached => Spindle.ZeroSpeedReached;

        /// <summary>
        /// 主轴控制方式
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:Param.VelocityMode, 速度控制方式}(${PROP:AxisName})")]
        [Attr("Desc", "${PROP:AxisName}${LS:Param.VelocityMode_Desc, 轴控制方式，1:脉冲控制;2:模拟量控制。}")]
        [Attr("Tag", "Manufacturer, AX")]
        [Attr("Check", "{ 1, 2 }")]
        public virtual int VelocityMode
        {
            // Stored as an int on the spindle. The choices 1 and 2 are declared only in the Check
            // attribute, and this setter accepts any int. The property is virtual, so a derived
            // manager can override it.
            get { return Spindle.VelocityMode; }
            set { Spindle.VelocityMode = value; Spindle.Save = true; }
        }


        /// <summary>
        /// 主轴最大加速度
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:Param.SpindleMaxAcc, 最大加速度}(${PROP:AxisName})")]
        [Attr("Desc", "${PROP:AxisName}${LS:Param.SpindleMaxAcc_Desc, 轴最大加速度。}")]
        [Attr("Tag", "Manufacturer, AX")]
        [Attr("Format", "%f3")]
        [Attr("Unit", "deg/s^2")]
        [Attr("Check", "{ LE = 1, GE = 500000 }")]
        public double MaxAcc
        {
            // The parameter setters from MaxAcc through PosingToZeroPosSpeed follow one pattern.
            // Each writes the spindle field, then sets Spindle.Save, without comparing against the
            // old value or checking range.
            get { return Spindle.MaxAcc; }
            set { Spindle.MaxAcc = value; Spindle.Save = true; }
        }

        /// <summary>
        /// 轴最大速度
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:Param.NameMaxVelocity, 单轴最大速度}(${PROP:AxisName})")]
        [Attr("Desc", "${PROP:AxisName}${LS:Param.DescMaxVelocity, 轴在机床运动时最大的速度。}")]
        [Attr("Tag", "Manufacturer, AX")]
        [Attr("Unit", "degree/min")]
        [Attr("Multiple", "60")]
        [Attr("Format", "%f3")]
        [Attr("Check", "{ LE = 1, GE = 21600000}")]
        public double MaxVelocity
        {
            // The value is read and written unchanged. This class does no unit conversion,
            // whatever the Unit and Multiple attributes declare.
            get => Spindle.MaxVelocity;
            set { Spindle.MaxVelocity = value; Spindle.Save = true; }
        }

        /// <summary>
        /// 主轴默认速度
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:Spindle.S,主轴转速}(${PROP:AxisName})")]
        [Attr("Desc", "${LS:Spindle.S_Desc,主轴的默认转速。}")]
        [Attr("Tag", "Manufacturer,MC")]
        [Attr("Unit", "r/min")]
        public int S
        {
            // The default speed is kept on the spindle, separate from LastS and SMax, and nothing
            // here clamps it to SMax.
            get { return Spindle.S; }
            set { Spindle.S = value; Spindle.Save = true; }
        }

        /// <summary>
        /// 主轴最大转速
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:Spindle.SMax, 主轴最大转速}(${PROP:AxisName})")]
        [Attr("Desc", "${LS:Spindle.SMax_Desc,主轴的最大允许转速，应该与变频器的设定一致。}")]
        [Attr("Tag", "Manufacturer, MC")]
        [Attr("Unit", "r/min")]
        public virtual int SMax
        {
            // Virtual, so a derived manager can change how the maximum speed is stored or checked.
            get { return Spindle.SMax; }
            set
            {
                Spindle.SMax = value; Spindle.Save = true;
            }
        }

        /// <summary>
        /// 总线主轴转速到达阈值
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:Spindle.SMaxReachThreshold, 总线主轴转速到达阈值}(${PROP:AxisName})")]
        [Attr("Desc", "${LS:Spindle.SMaxReachThreshold_Desc,总线主轴转速到达阈值。仅用于维智EtherCat总线驱动器，参数总线主轴转速到达信号获取方式选择为0时生效}")]
        [Attr("Tag", "Manufacturer, MC")]
        [Attr("Check", "{ LE = 1, GE = 10000 }")]
        [Attr("Unit", "r/min")]
        public int SMaxReachThreshhold
        {
            // The speed-reached threshold is stored on the spindle with no comparison against
            // SMax. SpeedReached above is read from the spindle and is not computed here.
            get => Spindle.SMaxReachThreshhold;
            set { Spindle.SMaxReachThreshhold = value; Spindle.Save = true; }
        }

        /// <summary>
        /// 总线主轴零速到达阈值
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:Spindle.ZeroReachThreshold, 总线主轴零速到达阈值}(${PROP:AxisName})")]
        [Attr("Desc", "${LS:Spindle.ZeroReachThreshold_Desc,总线主轴零速到达阈值。仅用于维智EtherCat总线驱动器，参数总线主轴转速到达信号获取方式选择为0时生效}")]
        [Attr("Tag", "Manufacturer, MC")]
        [Attr("Check", "{ LE = 1, GE = 10000 }")]
        [Attr("Unit", "r/min")]
        public int ZeroReachThreshhold
        {
            // The zero-speed threshold is forwarded to the spindle. ZeroSpeedReached above is read
            // from the spindle and is not derived here from this value.
            get => Spindle.ZeroReachThreshhold;
            set { Spindle.ZeroReachThreshhold = value; Spindle.Save = true; }
        }

        /// <summary>
        /// 总线主轴转速到达信号获取方式
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:Spindle.SpeedReachGetMethod, 总线主轴转速到达获取方式}(${PROP:AxisName})")]
        [Attr("Desc", "${LS:Spindle.SpeedReachGetMethod_Desc,总线主轴转速到达信号获取方式。0：获取总线主轴实时转速；1：速度模式下，获取总线主轴转速到达信号。用于麦格米特EtherCat总线驱动器。}")]
        [Attr("Tag", "Manufacturer, MC")]
        [Attr("Check", "{ 0, 1 }")]
        public int SpeedReachGetMethod
        {
            // The Check attribute declares the choices 0 and 1. The setter stores any int as
            // given.
            get => Spindle.SpeedReachGetMethod;
            set { Spindle.SpeedReachGetMethod = value; Spindle.Save = true; }
        }

        /// <summary>
        /// 使能延时时间
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:Param.EnableDelayTime, 主轴开关使能延时}(${PROP:AxisName})")]
        [Attr("Desc", "${LS:Param.EnableDelayTime_Desc, 主轴开关使能延时。}")]
        [Attr("Tag", "Manufacturer, AX")]
        [Attr("Unit", "ms")]
        [Attr("Check", "{ LE = 1, GE = 2000 }")]
        public int EnableDelayTime
        {
            // Milliseconds per its Unit attribute, unlike Delay and CoolDelay, which are declared
            // in seconds.
            get { return Spindle.EnableDelayTime; }
            set { Spindle.EnableDelayTime = value; Spindle.Save = true; }
        }

        /// <summary>
        /// 增益调整数据，设定值=10/10V电压对应的实际电压。
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:Spindle.GainAdjust, 模拟电压增益调整数据}(${PROP:AxisName})")]
        [Attr("Desc", "${LS:Spindle.GainAdjust_Desc, 模拟电压增益调整数据,设定值=10/10V电压对应的实际电压。}")]
        [Attr("Tag", "Operator,Manufacturer")]
        [Attr("Unit", "V")]
        [Attr("Format", "%f4")]
        [Attr("Check", "{ LE = 0.98, GE = 1.02 }")]
        public double GainAdjust
        {
            // Stored on the spindle as given. The getter returns the spindle's value, so no gain
            // correction is applied in this class.
            get { return Spindle.GainAdjust; }
            set { Spindle.GainAdjust = value; Spindle.Save = true; }
        }
        /// <summary>
        /// 偏置电压补偿值，设定值=0V电压对应的实际电压/10。
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:Spindle.BiasVoltage, 模拟电压偏置电压补偿值}(${PROP:AxisName})")]
        [Attr("Desc", "${LS:Spindle.BiasVoltage_Desc, 模拟电压偏置电压补偿值,设定值=0V电压对应的实际电压/10。}")]
        [Attr("Tag", "Operator,Manufacturer")]
        [Attr("Unit", "V")]
        [Attr("Format", "%f4")]
        [Attr("Check", "{ LE = -0.2, GE = 0.2 }")]
        public double BiasVoltage
        {
            // Per the summary, the set value is the actual voltage measured at a 0 V command
            // divided by 10. For example, measuring 0.05 V gives 0.005, well inside the ±0.2 bound
            // of the Check attribute.
            get { return Spindle.BiasVoltage; }
            set { Spindle.BiasVoltage = value; Spindle.Save = true; }
        }

        /// <summary>
        /// 是否支持SPINDEX命令
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:Param.IsSpindexValid, SPINDEX命令是否有效}(${PROP:AxisName})")]
        [Attr("Desc", "${LS:Param.DescIsSpindexValid, 主轴驱动器SPINDEX定位命令是否有效，是: 有效；否: 无效。}")]
        [Attr("Tag", "Manufacturer,CC")]
        public bool IsSpindexValid
        {
            // This boolean switch lives on the spindle, and setting it also raises Spindle.Save.
            get { return Spindle.IsSpindexValid; }
            set { Spindle.IsSpindexValid = value; Spindle.Save = true; }
        }

        /// <summary>
        /// 主轴最大电机转速
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:Param.MaxDriverRPM, 主轴电机支持最大转速}(${PROP:AxisName})")]
        [Attr("Desc", "${LS:Param.DescMaxDriverRPM, 主轴电机支持最大转速}")]
        [Attr("Unit", "r/min")]
        [Attr("Tag", "Manufacturer, AX")]
        public int MaxDriverRPM
        {
            // The motor's maximum speed is kept apart from SMax. This class does not relate or
            // limit the two.
            get { return Spindle.MaxDriverRPM; }
            set { Spindle.MaxDriverRPM = value; Spindle.Save = true; }
        }

        /// <summary>
        /// 主轴定位速度
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:Param.PosingTspd, 主轴定位速度}(${PROP:AxisName})")]
        [Attr("Desc", "${LS:Param.DescPosingTspd, 控制主轴定位时的转速}")]
        [Attr("Unit", "r/min")]
        [Attr("Tag", "Manufacturer, AX")]
        public int PosingVelocity
        {
            // Positioning speed in r/min. It is a separate field from PosingToZeroPosSpeed, which
            // holds the speed for the encoder zero search.
            get { return Spindle.PosingVelocity; }
            set { Spindle.PosingVelocity = value; Spindle.Save = true; }
        }

        /// <summary>
        /// 速度单位
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:Param.SUint, 转速单位}(${PROP:AxisName})")]
        [Attr("Desc", "${LS:Param.SUintDesc, 速度模式下，转速单位。依驱动器和参数设置而定。0：按照RPM的方式控制；1：按照DPMS的方式控制；2：按照PPS的方式控制。（蓝海华腾EtherCat总线驱动器时选择0，维智EtherCat总线驱动器时选择2）}")]
        [Attr("Tag", "Manufacturer, AX")]
        [Attr("Check", "{ 0, 1, 2 }")]
        public int SUnit
        {
            // The Check attribute lists unit codes 0, 1 and 2. Speeds passing through this class
            // are never converted between those units here.
            get { return Spindle.SUnit; }
            set { Spindle.SUnit = value; Spindle.Save = true; }
        }

        /// <summary>
        /// 主轴定位角度
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:Param.PosingTpos, 主轴定位角度}(${PROP:AxisName})")]
        [Attr("Desc", "${LS:Param.DescPosingTpos, 控制主轴定位完成时,相对主轴编码器零点的角度}")]
        [Attr("Unit", "deg")]
        [Attr("Tag", "Manufacturer, AX")]
        [Attr("Check", "{ LE = 0, GE = 360}")]
        public int PosingAngle
        {
            // The angle is measured from the encoder zero and held as an int, so only whole
            // degrees can be stored.
            get { return Spindle.PosingAngle; }
            set { Spindle.PosingAngle = value; Spindle.Save = true; }
        }

        /// <summary>
        /// 总线主轴定位加速度
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:Param.PosingAcc, 总线主轴定位加速度}(${PROP:AxisName})")]
        [Attr("Desc", "${LS:Param.DescPosingAcc, 总线主轴定位加速度。仅用于维智EtherCat总线驱动器。}")]
        [Attr("Unit", "r/s^2")]
        [Attr("Tag", "Manufacturer, AX")]
        [Attr("Check", "{ LE = 10, GE = 100000}")]
        public int PosingAcc
        {
            // The rate-based positioning acceleration is stored on the spindle.
            get { return Spindle.PosingAcc; }
            set { Spindle.PosingAcc = value; Spindle.Save = true; }
        }

        /// <summary>
        /// 总线主轴定位减速度
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:Param.PosingDec, 总线主轴定位减速度}(${PROP:AxisName})")]
        [Attr("Desc", "${LS:Param.DescPosingDec, 总线主轴定位减速度。仅用于维智EtherCat总线驱动器。}")]
        [Attr("Unit", "r/s^2")]
        [Attr("Tag", "Manufacturer, AX")]
        [Attr("Check", "{ LE = 10, GE = 100000}")]
        public int PosingDec
        {
            // Deceleration is a separate field from PosingAcc, so both must be set to get a
            // symmetric profile.
            get { return Spindle.PosingDec; }
            set { Spindle.PosingDec = value; Spindle.Save = true; }
        }

        /// <summary>
        /// 总线主轴定位加速时间
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:Param.PosingAccTime, 总线主轴定位加速时间}(${PROP:AxisName})")]
        [Attr("Desc", "${LS:Param.DescPosingAccTime, 总线主轴定位位置规划加速时间。仅用于蓝海华腾EtherCat总线驱动器。}")]
        [Attr("Unit", "ms")]
        [Attr("Tag", "Manufacturer, AX")]
        [Attr("Check", "{ L = 0, GE = 65535}")]
        public int PosingAccTime
        {
            // Time in ms, held separately from the rate-based PosingAcc and PosingDec. This class
            // stores both kinds without choosing between them.
            get => Spindle.PosingAccTime;
            set { Spindle.PosingAccTime = value; Spindle.Save = true; }
        }

        /// <summary>
        /// 总线主轴定位减速时间
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:Param.PosingDecTime, 总线主轴定位减速度}(${PROP:AxisName})")]
        [Attr("Desc", "${LS:Param.DescPosingDecTime, 总线主轴定位位置规划减速时间。仅用于蓝海华腾EtherCat总线驱动器。}")]
        [Attr("Unit", "ms")]
        [Attr("Tag", "Manufacturer, AX")]
        [Attr("Check", "{ L = 0, GE = 65535}")]
        public int PosingDecTime
        {
            // The deceleration time pairs with PosingAccTime and uses the same write-and-save
            // pattern.
            get => Spindle.PosingDecTime;
            set { Spindle.PosingDecTime = value; Spindle.Save = true; }
        }

        /// <summary>
        /// 总线主轴编码器零点位置获取方式
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:Param.ZeroPosPosingType, 总线主轴编码器零点位置获取方式}(${PROP:AxisName})")]
        [Attr("Desc", "${LS:Param.DescZeroPosPosingType, 总线主轴编码器零点位置获取方式。0：通过相对定位方式；1：通过锁存方式。蓝海华腾EtherCat总线驱动器时选择1。}")]
        [Attr("Tag", "Manufacturer, AX")]
        [Attr("Check", "{0, 1}")]
        public int ZeroPosPosingType
        {
            // The Check attribute declares the choices 0 and 1. The setter stores any int as
            // given.
            get => Spindle.ZeroPosPosingType;
            set { Spindle.ZeroPosPosingType = value; Spindle.Save = true; }
        }

        /// <summary>
        /// 总线主轴编码器零点定位速度
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:Param.PosingToZeroPosSpeed, 总线主轴编码器零点定位速度}(${PROP:AxisName})")]
        [Attr("Desc", "${LS:Param.DescPosingToZeroPosSpeed, 总线主轴编码器零点定位速度。仅用于蓝海华腾EtherCat总线驱动器。}")]
        [Attr("Tag", "Manufacturer, AX")]
        [Attr("Unit", "r/min")]
        [Attr("Format", "%f3")]
        public int PosingToZeroPosSpeed
        {
            // Held as an int, so only whole r/min values are stored.
            get => Spindle.PosingToZeroPosSpeed;
            set { Spindle.PosingToZeroPosSpeed = value; Spindle.Save = true; }
        }

        /// <summary>
        /// 总线主轴定位基础脉冲
        /// </summary>
        public long PosingBasePulse { get => Spindle.PosingBasePulse; set => Spindle.PosingBasePulse = value; }

        /// <summary>
        /// 总线主轴定位基础位置
        /// </summary>
        public double SetPosingBasePosition { set => Spindle.SetPosingBasePosition = value; }

        /// <summary>
        /// 总线主轴定位结果
        /// </summary>
        public int PosingResult => Spindle.PosingResult;

        /// <summary>
        /// 模拟电压输出值
        /// </summary>
        [Attr("Desc", "${PROP:AxisName}${LS:Core.Axis.AVC, 模拟电压输出值}")]
        [Attr("Port", "Out")]
        public double AVC { get { return Spindle.AVC; } set { Spindle.AVC = value; } }
        /// <summary>
        /// 模拟电压输出值绑定
        /// </summary>
        public OutPortMapping<Double> AVC_PortMapping => Spindle.AVC_PortMapping;

        /// <summary>
        /// 位控信号
        /// </summary>
        [Attr("Desc", "${PROP:AxisName}${LS:Core.Axis.PosModeOn,轴位控制端口}")]
        [Attr("Port", "Out")]
        public virtual bool PosModeOn { get => Spindle.PosModeOn; set => Spindle.PosModeOn = value; }

        /// <summary>
        /// 位控信号绑定
        /// </summary>
        public InPortMapping<bool> PosModeOn_PortMapping => Spindle.PosModeOn_PortMapping;

        /// <summary>
        /// 主轴定位信号
        /// </summary>
        [Attr("Desc", "${PROP:AxisName}${LS:Spindle.PosingOn, 主轴定位端口}")]
        [Attr("Port", "Out")]
        public bool PosingOn { get => Spindle.PosingOn; set => Spindle.PosingOn = value; }

        /// <summary>
        /// 主轴定位信号绑定
        /// </summary>
        public InPortMapping<bool> PosingOn_PortMapping => Spindle.PosingOn_PortMapping;

        /// <summary>
        /// 主轴定位到达信号
        /// </summary>
        [Attr("Desc", "${PROP:AxisName}${LS:Spindle.PosingReadyOn, 主轴定位到达端口}")]
        [Attr("Port", "In")]
        public bool PosingReadyOn { get => Spindle.PosingReadyOn; set => Spindle.PosingReadyOn = value; }

        /// <summary>
        /// 主轴定位到达信号绑定
        /// </summary>
        public InPortMapping<bool> PosingReadyOn_PortMapping => Spindle.PosingReadyOn_PortMapping;

        /// <summary>
        /// 开主轴到位信号
        /// </summary>
        [Attr("Desc", "${LS:Spindle.SpindleOnReady, 主轴开启就位标志}(${PROP:AxisName})")]
        [Attr("Port", "In")]
        public bool OnReady { get => Spindle.OnReady; set => Spindle.OnReady = value; }

        /// <summary>
        /// OnReady绑定
        /// </summary>
        public InPortMapping<bool> OnReady_PortMapping => Spindle.OnReady_PortMapping;

        /// <summary>
        /// 关主轴到位信号
        /// </summary>
        [Attr("Desc", "${LS:Spindle.SpindleOffReady, 主轴关闭就位标志}(${PROP:AxisName})")]
        [Attr("Port", "In")]
        public bool OffReady { get => Spindle.OffReady; set => Spindle.OffReady = value; }

        /// <summary>
        /// OffReady绑定
        /// </summary>
        public InPortMapping<bool> OffReady_PortMapping => Spindle.OffReady_PortMapping;

        /// <summary>
        /// 是否已寻零
        /// </summary>
        public bool IsHomed { get => Spindle.IsHomed; set => Spindle.IsHomed = value; }
    }
}
