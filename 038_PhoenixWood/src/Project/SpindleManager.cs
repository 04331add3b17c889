/*
 * Groups the settings, signal states and runtime values of one spindle into an object derived from
 * SerializableObjectBase. Nearly every member is a plain property. Tunable parameters such as
 * delays, speeds, thresholds and positioning settings carry Attr and Param metadata: localized
 * name keys, units, formats and check texts. Each I/O flag marked with a Port of In or Out sits
 * beside a property of the same name plus _PortMapping. Only PosingResult reaches outside the
 * object, asking the native motion layer for its value on every read. No member needs another to
 * be called first, but the two manual-detection mapping names share one stored value.
 */
namespace PhoenixWood.Project
{
    #region using.


    using Obledex.Phoenix.Framework;
    using Obledex.Phoenix.Plc;

    using Axis = Obledex.Phoenix.MotionControl.Core.Axis;
    using Channel = Obledex.Phoenix.MotionControl.Core.Channel;
    using NativeMethods = Obledex.Phoenix.MotionControl.Core.NativeMethods;

    using DeviceManager = Obledex.Phoenix.DeviceManager.DeviceManager;
    using MotionMode = Obledex.Phoenix.MotionControl.Core.MotionMode;
    using DrillTapMode = Obledex.Phoenix.MotionControl.DrillTap.DrillTapMode;

    using Log = Obledex.Phoenix.Log.Log;
    using Plc = Obledex.Phoenix.Plc.Plc;

    using CodeGeneratorSpindle = Obledex.Phoenix.MotionControl.ParseEngine.Instructions.CodeGeneratorSpindle;

    #endregion using.

    /// <summary>
    /// The class adds no methods, constructors or fields of its own; all of its behaviour lives in
    /// property accessors, and most of those are auto-implemented, so a value written is simply the
    /// value read back.
    /// </summary>
    public class SpindleManager : SerializableObjectBase
    {
        /// <summary>
        /// Referenced by the ${PROP:WorkNo} placeholder in the ToolNo name and in the
        /// ZeroVelocitySignal and ManualDetectOn descriptions, so those labels draw on this number
        /// rather than on AxisName.
        /// </summary>
        public int WorkNo
        {
            get;
            set;
        }

        /// <summary>
        /// Referenced by ${PROP:AxisName} in many parameter names and descriptions further down,
        /// such as Delay, VelocityMode, MaxAcc, SMax and the positioning settings; being a string,
        /// it can also be null or empty, and nothing here guards against that.
        /// </summary>
        public string AxisName { get; set; }
        /// <summary>
        /// 主轴刀具号。
        /// </summary>
        [Attr(Name = "${LS:Mod.SpindleToolNo,主轴刀具号}${PROP:WorkNo}", Desc = "${LS:Mod.SpindleToolNo_Desc,主轴刀具号。}", Tag = "Operator,Manufacturer,MC"), Dyn]
        public int ToolNo
        {
            // Marked Dyn, as Position is, and tagged for Operator as well as Manufacturer and MC,
            // while most other parameters here carry only Manufacturer-side tags.
            get;
            set;
        }

        /// <summary>
        /// 是否映射零速端口。
        /// </summary>
        public bool IsMappingZeroVelocitySignal
        {
            // A bare flag with no Attr or Param metadata, so unlike ZeroVelocitySignal it has no
            // display text or port role; no accessor in this class reads it.
            get;
            set;
        }

        /// <summary>
        /// L8主轴零速信号。（零速到达）
        /// </summary>
        [Attr(Desc = "${LS:Mod.ZeroVelocitySignal, 零速信号}${PROP:WorkNo}", Port = "In")]
        public bool ZeroVelocitySignal
        {
            get;
            set;
        }

        /// <summary>
        /// Pairs with the ZeroVelocitySignal input; the setter is private, so code outside this
        /// class can read the mapping but cannot replace it.
        /// </summary>
        public InPortMapping<bool> ZeroVelocitySignal_PortMapping
        {
            get;
            private set;
        }

        /// <summary>
        /// L8手动松夹刀信号
        /// </summary>
        [Attr(Desc = "${Mod.SpindleManualDetectOn,手动松夹刀}${PROP:WorkNo}", Port = "In")]
        public bool ManualDetectOn
        {
            get;
            set;
        }

        /// <summary>
        /// Storage for the manual-detection mapping; it differs from ManualDetectOn_PortMapping
        /// below only in the letter case of the last word, and both names expose this same value.
        /// </summary>
        public InPortMapping<bool> ManualDetecton_PortMapping
        {
            get;
            private set;
        }

        /// <summary>
        /// Alias whose getter and private setter forward to ManualDetecton_PortMapping, so the
        /// ManualDetectOn flag has a mapping named exactly after it with the _PortMapping suffix;
        /// assigning through either name changes what both return.
        /// </summary>
        public InPortMapping<bool> ManualDetectOn_PortMapping
        {
            get
            {
                // Reads the differently cased property instead of keeping a second copy, so the
                // two names can never disagree.
                return ManualDetecton_PortMapping;
            }
            private set
            {
                ManualDetecton_PortMapping = value;
            }
        }

        /// <summary>
        /// 夹刀延时。
        /// </summary>
        [Attr(Name = "${LS:Mod.SpindleClampDelay,主轴松夹刀延时}", Desc = "${LS:Mod.SpindleClampDelay_Desc,主轴松夹刀的延迟时间。}", Unit = "mm", Tag = "Manufacturer,MC"), Param(ParamTypeEnum.Control)]
        [Attr(Check = "{ LE = 0, GE = 10000 }")]
        public int ClampDelay
        {
            // An int, so the delay is held in whole units only; DustCoverDelay uses the same unit
            // string and the same Check text.
            get;
            set;
        }

        /// <summary>
        /// L9防尘罩端口
        /// </summary>
        [Attr(Desc = "${LS:Mod.DustCover, 防尘罩}", Port = "Out")]
        public bool DustCover
        {
            get;
            set;
        }

        /// <summary>
        /// Auto-property with a private setter, like the zero-velocity, manual-detection and other
        /// dust-cover mappings, so a mapping assigned inside the class is kept and returned on each
        /// read.
        /// </summary>
        public OutPortMapping<bool> DustCover_PortMapping
        {
            get;
            private set;
        }

        /// <summary>
        /// L9防尘罩上升到位信号
        /// </summary>
        [Attr(Desc = "${LS:Mod.DustCoverUpReady, 防尘罩上升到位}", Port = "In")]
        public bool DustCoverUpReady
        {
            get;
            set;
        }
        
        public InPortMapping<bool> DustCoverUpReady_PortMapping
        {
            get;
            private set;
        }

        /// <summary>
        /// L9防尘罩下降到位信号
        /// </summary>
        [Attr(Desc = "${LS:Mod.DustCoverDownReady, 防尘罩下降到位}", Port = "In")]
        public bool DustCoverDownReady
        {
            get;
            set;
        }

        public InPortMapping<bool> DustCoverDownReady_PortMapping
        {
            get;
            private set;
        }

        /// <summary>
        /// L9防尘器延时。
        /// </summary>
        [Attr(Name = "${LS:Mod.Delay.DustCoverDelay,防尘罩气缸延时}", Desc = "${LS:Mod.Delay.DustCoverDelay,防尘罩气缸延时}", Unit = "mm", Tag = "Operator,Manufacturer,MC"), Param(ParamTypeEnum.Control)]
        [Attr(Check = "{ LE = 0, GE = 10000 }")]
        public int DustCoverDelay
        {
            get;
            set;
        }

        #region 机床参数。
        /// <summary>
        /// L10伺服主轴零速到达信号检测时间。
        /// </summary>
        [Attr(Name = "${LS:Spindle.ZeroReachDetectTime, 伺服主轴零速到达信号检测时间}", Desc = "${LS:Spindle.ZeroReachDetectTime_Desc,伺服主轴零速到达信号检测时间。}", Unit = "s", Tag = "Manufacturer, MC"), Param(ParamTypeEnum.Control)]
        [Attr(Check = "{ LE = 1, GE = 100 }")]
        public int ZeroReachDetectTime
        { get; set; }

        /// <summary>
        /// L11伺服主轴转速到达信号检测时间。
        /// </summary>
        [Attr(Name = "${LS:Spindle.SMaxReachDetectTime, 伺服主轴转速到达信号检测时间}", Desc = "${LS:Spindle.SMaxReachDetectTime_Desc,伺服主轴转速到达信号检测时间。}", Unit = "s", Tag = "Manufacturer, MC"), Param(ParamTypeEnum.Control)]
        [Attr(Check = "{ LE = 1, GE = 100 }")]
        public int SMaxReachDetectTime
        { get; set; }

        /// <summary>
        /// L14主轴定位到达端口。
        /// </summary>
        [Attr(Desc = "${LS:Spindle.PosingReadyOn, 主轴定位到达端口}", Port = "Out")]
        public bool On
        { get; set; }

        public OutPortMapping<bool> On_PortMapping
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// L15主轴冷却。
        /// </summary>
        [Attr(Desc = "${LS:Spindle.SpindleCoolant, 主轴冷却}", Port = "Out")]
        public bool CoolOn
        { get; set; }

        public OutPortMapping<bool> CoolOn_PortMapping
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// L16主轴松刀端口。
        /// </summary>
        [Attr(Desc = "${LS:Spindle.SpindleToolUnclamp, 主轴松刀端口}", Port = "Out")]
        public bool UnclampOn
        { get; set; }

        public OutPortMapping<bool> UnclampOn_PortMapping
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// L17夹刀检测端口。
        /// </summary>
        [Attr(Desc = "${LS:Spindle.ToolClampDetection, 夹刀检测端口}", Port = "In")]
        public bool ClampDetectOn
        { get; set; }

        public InPortMapping<bool> ClampDetectOn_PortMapping
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// L18松刀检测端口。
        /// </summary>
        [Attr(Desc = "${LS:Spindle.ToolUnclampDetection, 松刀检测端口}", Port = "In")]
        public bool UnclampDetectOn
        { get; set; }

        public InPortMapping<bool> UnclampDetectOn_PortMapping
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// L19主轴冷却关闭延时。
        /// </summary>
        [Attr(Name = "${LS:Param.SpindleCoolDelay, 主轴冷却关闭延时}", Desc = "${LS:Param.SpindleCoolDelay_Desc, 主轴冷却关闭的延迟时间。}", Unit = "s", Tag = "Manufacturer,MC"), Param(ParamTypeEnum.Control)]
        [Attr(Check = "{ LE = 1, GE = 600 }", Format = "%f3")]
        public double CoolDelay
        { get; set; }

        /// <summary>
        /// 主轴启动/停止延时
        /// </summary>
        [Attr(Name = "${LS:Param.SpindleDelay, 主轴启动停止延时}(${PROP:AxisName})", Desc = "${LS:Param.SpindleDelay_Desc, 主轴启动停止的延迟时间。}", Unit = "s", Tag = "Manufacturer,MC"), Param(ParamTypeEnum.Control)]
        [Attr(Check = "{ LE = 1, GE = 60 }", Format = "%f3")]
        public double Delay
        { get; set; }

        /// <summary>
        /// Plain integer with no attributes, so unlike S and CenterS it has no display name, unit
        /// or check text; no accessor in this class reads or writes it.
        /// </summary>
        public int LastS { get; set; }

        /// <summary>
        /// 分中棒转速
        /// </summary>
        [Attr(Name = "${LS:Param.CenterSpindleS, 分中主轴转速}", Desc = "${LS:Param.CenterSpindleS_Desc, 启动分中棒时的主轴转速。}", Unit = "r/min", Tag = "Manufacturer, MC"), Param(ParamTypeEnum.Control)]
        [Attr(Check = "{ LE = 1, GE = 10 }")]
        public int CenterS
        {
            get;
            set;
        }

        /// <summary>
        /// Flag without metadata placed beside CenterS; the class does not itself choose between S
        /// and CenterS based on it, so any switch of speed has to happen wherever the flag is read.
        /// </summary>
        public bool IsCenter
        {
            get;
            set;
        }

        #endregion 机床参数。

        /// <summary>
        /// 当前位置
        /// </summary>
        [Dyn]
        public double Position
        {
            // Settable and marked Dyn like ToolNo, whereas the Velocity and Feedback values that
            // follow have getters only.
            get;
            set;
        }

        public double Velocity
        {
            get;
        }

        public double Feedback
        {
            get;
        }

        /// <summary>
        /// Typed by MotionMode, the alias imported from the motion-control core at the top, not by
        /// a type of this project.
        /// </summary>
        public MotionMode MotionMode
        {
            get;
            set;
        }

        public bool CWOn
        {
            // CWOn and CCWOn are independent auto-properties without port attributes, so setting
            // one does not clear the other, and neither is linked to the attributed P and N
            // outputs further down.
            get;
            set;
        }

        public bool CCWOn
        {
            get;
            set;
        }

        public virtual bool Stop
        {
            set
            {
            }
        }

        public virtual bool Abort
        {
            set
            {
            }
        }

        /// <summary>
        /// 正转。
        /// </summary>
        [Attr(Desc = "${LS:Spindle.P,主轴正转}", Port = "Out")]
        public bool P
        {
            get;
            set;
        }

        public OutPortMapping<bool> P_PortMapping
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// 零点
        /// </summary>
        [Attr(Desc = "${LS:Spindle.AccurateOn,主轴编码器零点}", Port = "In")]
        public bool AccurateOn
        {
            get;
            set;
        }

        public InPortMapping<bool> AccurateOn_PortMapping
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// 反转。
        /// </summary>
        [Attr(Desc = "${LS:Spindle.N,主轴反转}", Port = "Out")]
        public bool N
        {
            get;
            set;
        }

        public OutPortMapping<bool> N_PortMapping
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// 报警。
        /// </summary>
        [Attr(Desc = "${LS:Spindle.AlarmOn, 主轴报警}", Port = "In")]
        public bool AlarmOn
        {
            get;
            set;
        }

        public InPortMapping<bool> AlarmOn_PortMapping
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Carries only Param(Control) and no Attr, so unlike the neighbouring control parameters
        /// it has no display name, unit, format or check text.
        /// </summary>
        [Param(ParamTypeEnum.Control)]
        public double SR
        {
            get;
            set;
        }

        public int SA
        {
            get;
        }

        public int FeedbackRev
        {
            get;
        }

        #region 机床参数。

        /// <summary>
        /// L12 主轴转速到达。
        /// </summary>
        public bool SpeedReached
        { get; }

        /// <summary>
        /// L13 零速到达。
        /// </summary>
        public bool ZeroSpeedReached
        { get; }

        /// <summary>
        /// 控制方式，。
        /// </summary>
        [Attr(Name = "${LS:Param.VelocityMode, 速度控制方式}(${PROP:AxisName})", Desc = "${PROP:AxisName}${LS:Param.VelocityMode_Desc, 轴控制方式，1:脉冲控制;2:模拟量控制。}", Check = "{ 1, 2 }", Tag = "Manufacturer, AX"), Param(ParamTypeEnum.Control)]
        public virtual int VelocityMode
        {
            // Virtual, as SMax and PosModeOn are, so a subclass can replace these accessors; the
            // Check text lists the two accepted codes, 1 and 2.
            get;
            set;
        }

        /// <summary>
        /// 最大加速度。
        /// </summary>
        [Attr(Name = "${LS:Param.SpindleMaxAcc, 最大加速度}(${PROP:AxisName})", Desc = "${PROP:AxisName}${LS:Param.SpindleMaxAcc_Desc, 轴最大加速度。}", Unit = "deg/s^2", Check = "{ LE = 1, GE = 500000 }", Tag = "Manufacturer, AX"), Param(ParamTypeEnum.Control)]
        [Attr(Format = "%f3")]
        public double MaxAcc
        {
            get;
            set;
        }

        /// <summary>
        /// 最大速度。
        /// </summary>
        [Attr(Name = "${LS:Param.NameMaxVelocity, 单轴最大速度}(${PROP:AxisName})", Desc = "${PROP:AxisName}${LS:Param.DescMaxVelocity, 轴在机床运动时最大的速度。}", Unit = "degree/min", Multiple = "60", Format = "%f3", Check = "{ LE = 1, GE = 21600000}", Tag = "Manufacturer, AX"), Param(ParamTypeEnum.Control)]
        public double MaxVelocity
        {
            get;
            set;
        }

        /// <summary>
        /// 默认转速。
        /// </summary>
        [Attr(Name = "${LS:Spindle.S,主轴转速}(${PROP:AxisName})", Desc = "${LS:Spindle.S_Desc,主轴的默认转速。}", Unit = "r/min", Tag = "Manufacturer,MC"), Param(ParamTypeEnum.Control)]
        public int S
        {
            // Integer r/min with no Check text, unlike SMaxReachThreshhold and
            // ZeroReachThreshhold, so the property itself accepts any int, including 0 or negative
            // values.
            get;
            set;
        }

        /// <summary>
        /// 最大转速。
        /// </summary>
        [Attr(Name = "${LS:Spindle.SMax, 主轴最大转速}(${PROP:AxisName})", Desc = "${LS:Spindle.SMax_Desc,主轴的最大允许转速，应该与变频器的设定一致。}", Unit = "r/min", Tag = "Manufacturer, MC"), Param(ParamTypeEnum.Control)]
        public virtual int SMax
        {
            get;
            set;
        }

        /// <summary>
        /// 总线主轴最大允许转速到达阈值。
        /// </summary>
        [Attr(Name = "${LS:Spindle.SMaxReachThreshold, 总线主轴转速到达阈值}(${PROP:AxisName})", Desc = "${LS:Spindle.SMaxReachThreshold_Desc,总线主轴转速到达阈值。仅用于维智EtherCat总线驱动器，参数总线主轴转速到达信号获取方式选择为0时生效}", Unit = "r/min", Tag = "Manufacturer, MC"), Param(ParamTypeEnum.Control)]
        [Attr(Check = "{ LE = 1, GE = 10000 }")]
        public int SMaxReachThreshhold
        {
            // The property names spell Threshhold with a doubled h, while their resource keys are
            // SMaxReachThreshold and ZeroReachThreshold, so searching by one spelling will not
            // find the other.
            get;
            set;
        }

        /// <summary>
        /// 总线主轴零速到达阈值。
        /// </summary>
        [Attr(Name = "${LS:Spindle.ZeroReachThreshold, 总线主轴零速到达阈值}(${PROP:AxisName})", Desc = "${LS:Spindle.ZeroReachThreshold_Desc,总线主轴零速到达阈值。仅用于维智EtherCat总线驱动器，参数总线主轴转速到达信号获取方式选择为0时生效}", Unit = "r/min", Tag = "Manufacturer, MC"), Param(ParamTypeEnum.Control)]
        [Attr(Check = "{ LE = 1, GE = 10000 }")]
        public int ZeroReachThreshhold
        {
            get;
            set;
        }

        /// <summary>
        /// 总线主轴转速到达获取方式。
        /// </summary>
        [Attr(Name = "${LS:Spindle.SpeedReachGetMethod, 总线主轴转速到达获取方式}(${PROP:AxisName})", Desc = "${LS:Spindle.SpeedReachGetMethod_Desc,总线主轴转速到达信号获取方式。0：获取总线主轴实时转速；1：速度模式下，获取总线主轴转速到达信号。用于麦格米特EtherCat总线驱动器。}", Tag = "Manufacturer, MC"), Param(ParamTypeEnum.Control)]
        [Attr(Check = "{ 0, 1 }")]
        public int SpeedReachGetMethod
        {
            get;
            set;
        }

        /// <summary>
        /// （主轴）开关使能延时时间。
        /// </summary>
        [Attr(Name = "${LS:Param.EnableDelayTime, 主轴开关使能延时}(${PROP:AxisName})", Desc = "${LS:Param.EnableDelayTime_Desc, 主轴开关使能延时。}", Unit = "ms", Tag = "Manufacturer, AX"), Param(ParamTypeEnum.Control)]
        [Attr(Check = "{ LE = 1, GE = 2000 }")]
        public int EnableDelayTime
        {
            get;
            set;
        }

        /// <summary>
        /// （主轴）调整的模拟电压值
        /// </summary>
        [Attr(Name = "${LS:Spindle.GainAdjust, 模拟电压增益调整数据}(${PROP:AxisName})", Desc = "${LS:Spindle.GainAdjust_Desc, 模拟电压增益调整数据,设定值=10/10V电压对应的实际电压。}", Unit = "V", Tag = "Operator,Manufacturer"), Param(ParamTypeEnum.Control)]
        [Attr(Check = "{ LE = 0.98, GE = 1.02 }", Format = "%f4")]
        public double GainAdjust
        {
            // Stored as a ratio near 1 rather than as a voltage; its Format asks for four
            // decimals, as BiasVoltage does, finer than the three used by CoolDelay, Delay and
            // MaxAcc.
            get;
            set;
        }

        /// <summary>
        /// （主轴）调整的模拟电压值
        /// </summary>
        [Attr(Name = "${LS:Spindle.BiasVoltage, 模拟电压偏置电压补偿值}(${PROP:AxisName})", Desc = "${LS:Spindle.BiasVoltage_Desc, 模拟电压偏置电压补偿值,设定值=0V电压对应的实际电压/10。}", Unit = "V", Tag = "Operator,Manufacturer"), Param(ParamTypeEnum.Control)]
        [Attr(Check = "{ LE = -0.2, GE = 0.2 }", Format = "%f4")]
        public double BiasVoltage
        {
            get;
            set;
        }

        /// <summary>
        /// 主轴SPINDEX。
        /// </summary>
        [Attr(Name = "${LS:Param.IsSpindexValid, SPINDEX命令是否有效}(${PROP:AxisName})", Desc = "${LS:Param.DescIsSpindexValid, 主轴驱动器SPINDEX定位命令是否有效，是: 有效；否: 无效。}", Tag = "Manufacturer,CC"), Param(ParamTypeEnum.Control)]
        public bool IsSpindexValid
        {
            get;
            set;
        }

        /// <summary>
        /// 主轴支持最大转速
        /// </summary>
        [Attr(Name = "${LS:Param.MaxDriverRPM, 主轴电机支持最大转速}(${PROP:AxisName})", Desc = "${LS:Param.DescMaxDriverRPM, 主轴电机支持最大转速}", Unit = "r/min", Tag = "Manufacturer, AX"), Param(ParamTypeEnum.Control)]
        public int MaxDriverRPM
        {
            get;
            set;
        }

        /// <summary>
        /// 主轴定位速度。
        /// </summary>
        [Attr(Name = "${LS:Param.PosingTspd, 主轴定位速度}(${PROP:AxisName})", Desc = "${LS:Param.DescPosingTspd, 控制主轴定位时的转速}", Unit = "r/min", Tag = "Manufacturer, AX"), Param(ParamTypeEnum.Control)]
        public int PosingVelocity
        {
            get;
            set;
        }

        /// <summary>
        /// 速度模式下的转速单位。
        /// </summary>
        [Attr(Name = "${LS:Param.SUint, 转速单位}(${PROP:AxisName})", Desc = "${LS:Param.SUintDesc, 速度模式下，转速单位。依驱动器和参数设置而定。0：按照RPM的方式控制；1：按照DPMS的方式控制；2：按照PPS的方式控制。（蓝海华腾EtherCat总线驱动器时选择0，维智EtherCat总线驱动器时选择2）}", Check = "{ 0, 1, 2 }", Tag = "Manufacturer, AX"), Param(ParamTypeEnum.Control)]
        public int SUnit
        {
            get;
            set;
        }

        /// <summary>
        /// 主轴编码器零点定位角度。
        /// </summary>
        [Attr(Name = "${LS:Param.PosingTpos, 主轴定位角度}(${PROP:AxisName})", Desc = "${LS:Param.DescPosingTpos, 控制主轴定位完成时,相对主轴编码器零点的角度}", Unit = "deg", Tag = "Manufacturer, AX"), Param(ParamTypeEnum.Control)]
        [Attr(Check = "{ LE = 0, GE = 360}")]
        public int PosingAngle
        {
            // Whole degrees in an int, so fractions of a degree cannot be stored; a setting of 90
            // means a quarter turn from the encoder zero.
            get;
            set;
        }

        /// <summary>
        /// （主轴）定位加速度。
        /// </summary>
        [Attr(Name = "${LS:Param.PosingAcc, 总线主轴定位加速度}(${PROP:AxisName})", Desc = "${LS:Param.DescPosingAcc, 总线主轴定位加速度。仅用于维智EtherCat总线驱动器。}", Unit = "r/s^2", Tag = "Manufacturer, AX"), Param(ParamTypeEnum.Control)]
        [Attr(Check = "{ LE = 10, GE = 100000}")]
        public int PosingAcc
        {
            get;
            set;
        }

        /// <summary>
        /// （主轴）定位减速度。
        /// </summary>
        [Attr(Name = "${LS:Param.PosingDec, 总线主轴定位减速度}(${PROP:AxisName})", Desc = "${LS:Param.DescPosingDec, 总线主轴定位减速度。仅用于维智EtherCat总线驱动器。}", Unit = "r/s^2", Tag = "Manufacturer, AX"), Param(ParamTypeEnum.Control)]
        [Attr(Check = "{ LE = 10, GE = 100000}")]
        public int PosingDec
        {
            get;
            set;
        }

        /// <summary>
        /// （主轴）定位位置规划加速时间。
        /// </summary>
        [Attr(Name = "${LS:Param.PosingAccTime, 总线主轴定位加速时间}(${PROP:AxisName})", Desc = "${LS:Param.DescPosingAccTime, 总线主轴定位位置规划加速时间。仅用于蓝海华腾EtherCat总线驱动器。}", Unit = "ms", Tag = "Manufacturer, AX"), Param(ParamTypeEnum.Control)]
        [Attr(Check = "{ L = 0, GE = 65535}")]
        public int PosingAccTime
        {
            get;
            set;
        }

        /// <summary>
        /// （主轴）定位位置规划减速时间。
        /// </summary>
        [Attr(Name = "${LS:Param.PosingDecTime, 总线主轴定位减速度}(${PROP:AxisName})", Desc = "${LS:Param.DescPosingDecTime, 总线主轴定位位置规划减速时间。仅用于蓝海华腾EtherCat总线驱动器。}", Unit = "ms", Tag = "Manufacturer, AX"), Param(ParamTypeEnum.Control)]
        [Attr(Check = "{ L = 0, GE = 65535}")]
        public int PosingDecTime
        {
            get;
            set;
        }

        /// <summary>
        /// 主轴总线编码器零点定位获取方式。
        /// </summary>
        [Attr(Name = "${LS:Param.ZeroPosPosingType, 总线主轴编码器零点位置获取方式}(${PROP:AxisName})", Desc = "${LS:Param.DescZeroPosPosingType, 总线主轴编码器零点位置获取方式。0：通过相对定位方式；1：通过锁存方式。蓝海华腾EtherCat总线驱动器时选择1。}", Tag = "Manufacturer, AX"), Param(ParamTypeEnum.Control)]
        [Attr(Check = "{0, 1}")]
        public int ZeroPosPosingType
        {
            get;
            set;
        }
        
        /// <summary>
        /// 定位到总线主轴编码器零点速度。
        /// </summary>
        [Attr(Name = "${LS:Param.PosingToZeroPosSpeed, 总线主轴编码器零点定位速度}(${PROP:AxisName})", Desc = "${LS:Param.DescPosingToZeroPosSpeed, 总线主轴编码器零点定位速度。仅用于蓝海华腾EtherCat总线驱动器。}", Unit = "r/min", Format = "%f3", Tag = "Manufacturer, AX"), Param(ParamTypeEnum.Control)]
        public int PosingToZeroPosSpeed
        {
            get;
            set;
        }

        /// <summary>
        /// （主轴）定位基准位置脉冲
        /// 单轴定位会在 CalcPosingPulse 使用，插补需要在模组查询端口时设置。
        /// </summary>
        public long PosingBasePulse
        {
            // A 64-bit count, so accumulated pulse positions past 2,147,483,647, where an int
            // would overflow, still fit.
            get;
            set;
        }

        /// <summary>
        /// （主轴）定位基准位置
        /// </summary>
        public double SetPosingBasePosition
        {
            set
            {
            }
        }

        /// <summary>
        /// （主轴）定位到的角度
        /// 在 CalcPosingPulse 之后使用才能有正确值。 定位指令一次只能用在一个轴上。不可能同时返回两个轴定位到的角度。
        /// </summary>
        public int PosingResult
        {
            // Not stored in this object: every read calls into the native layer, so two reads can
            // return different values, and because the call takes no axis argument every
            // SpindleManager instance reads the same result.
            get
            {
                return NativeMethods.__GetPosingResult();
            }
        }

        /// <summary>
        /// 模拟量输出电压值。
        /// </summary>
        [Attr(Desc = "${PROP:AxisName}${LS:Core.Axis.AVC, 模拟电压输出值}", Port = "Out")]
        public double AVC
        {
            get;
            set;
        }

        public OutPortMapping<double> AVC_PortMapping
        {
            // The only mapping here typed for double, matching AVC as the one non-bool port value
            // in the class.
            get
            {
                return null;
            }
        }

        /// <summary>
        /// 是否是控制轴。
        /// </summary>
        [Attr(Desc = "${PROP:AxisName}${LS:Core.Axis.PosModeOn,轴位控制端口}", Port = "Out")]
        public virtual bool PosModeOn
        {
            get;
            set;
        }

        public InPortMapping<bool> PosModeOn_PortMapping
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// L14主轴定位端口。
        /// </summary>
        [Attr(Desc = "${PROP:AxisName}${LS:Spindle.PosingOn, 主轴定位端口}", Port = "Out")]
        public bool PosingOn
        { get; set; }

        public InPortMapping<bool> PosingOn_PortMapping
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// L14主轴定位到达端口。
        /// </summary>
        [Attr(Desc = "${PROP:AxisName}${LS:Spindle.PosingReadyOn, 主轴定位到达端口}", Port = "In")]
        public bool PosingReadyOn
        { get; set; }

        public InPortMapping<bool> PosingReadyOn_PortMapping
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// 主轴开 到位标志
        /// </summary>
        [Attr(Desc = "${LS:Spindle.SpindleOnReady, 主轴开启就位标志}(${PROP:AxisName})", Port = "In")]
        public bool OnReady
        {
            get;
            set;
        }

        public InPortMapping<bool> OnReady_PortMapping
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// 主轴关 到位标志
        /// </summary>
        [Attr(Desc = "${LS:Spindle.SpindleOffReady, 主轴关闭就位标志}(${PROP:AxisName})", Port = "In")]
        public bool OffReady
        {
            get;
            set;
        }

        public InPortMapping<bool> OffReady_PortMapping
        {
            get
            {
                return null;
            }
        }

        #endregion 机床参数。

        public bool IsHomed
        {
            // Plain flag outside the parameter regions with no attribute; it is not tied to any
            // port, and setting it does not change Position.
            get;
            set;
        }
    }
}
