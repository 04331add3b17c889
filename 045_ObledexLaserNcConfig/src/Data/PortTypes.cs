using System;


namespace Obledex.Laser.NcConfig.Data
{
    /// <summary>
    /// Bits 0-1 give direction, bits 4-6 signal kind, bits 8-9 inner or outer, and bit 12 grouping.
    /// Each combined value below ORs one flag from some of these groups. Any is 0, so HasFlag(Any)
    /// is always true. NotPort is -1 with all bits set, so it contains every flag.
    /// </summary>
    [Flags]
    public enum PortTypes
    {
        /// <summary>
        /// 不是端口。
        /// </summary>
        NotPort = -1,

        /// <summary>
        /// 任意端口。
        /// </summary>
        Any = 0,

        /// <summary>
        /// 输入端口。
        /// </summary>
        InputPort = 1,

        /// <summary>
        /// 输出端口。
        /// </summary>
        OutputPort = 2,

        /// <summary>
        /// 数字端口。
        /// </summary>
        BitPort = (1 << 4),

        /// <summary>
        /// 模拟端口。
        /// </summary>
        AnalogPort = (1 << 5),

        /// <summary>
        /// PWM端口。
        /// </summary>
        PWMPort = (1 << 6),

        /// <summary>
        /// 内部端口。
        /// </summary>
        InnerPort = (1 << 8),

        /// <summary>
        /// 外部端口。
        /// </summary>
        OuterPort = (1 << 9),

        /// <summary>
        /// 端口组合。
        /// </summary>
        GroupPort = (1 << 12),

        /// <summary>
        /// Example: InnerInputBitPort = 1 | 16 | 256 = 273.
        /// </summary>
        InnerInputBitPort = InputPort | BitPort | InnerPort,
        InnerOutputBitPort = OutputPort | BitPort | InnerPort,

        InnerInputAnalogPort = InputPort | AnalogPort | InnerPort,
        InnerOutputAnalogPort = OutputPort | AnalogPort | InnerPort,

        InnerInputPWMPort = InputPort | PWMPort | InnerPort,
        InnerOutputPWMPort = OutputPort | PWMPort | InnerPort,

        OuterInputBitPort = InputPort | BitPort | OuterPort,
        OuterOutputBitPort = OutputPort | BitPort | OuterPort,

        OuterInputAnalogPort = InputPort | AnalogPort | OuterPort,
        OuterOutputAnalogPort = OutputPort | AnalogPort | OuterPort,

        OuterInputPWMPort = InputPort | PWMPort | OuterPort,
        OuterOutputPWMPort = OutputPort | PWMPort | OuterPort,

        /// <summary>
        /// These carry no inner or outer bit, so a HasFlag test against them matches ports of
        /// either location.
        /// </summary>
        InputBitPort = InputPort | BitPort,
        OutputBitPort = OutputPort | BitPort,

        InputAnalogPort = InputPort | AnalogPort,
        OutputAnalogPort = OutputPort | AnalogPort,

        InputPWMPort = InputPort | PWMPort,
        OutputPWMPort = OutputPort | PWMPort,

        /// <summary>
        /// A type that could not be read: no flag, so it is neither input nor output.
        /// </summary>
        Unknown = Any,

        /// <summary>
        /// Names other versions of this library use for the same values: In/Out are the directions,
        /// Raw marks a non-boolean (analog) value; DigitalInput ... AnalogOutput are the bit and
        /// analog ports; InPort/OutPort/InArgument/OutArgument are the inner bit and analog ports.
        /// </summary>
        In = InputPort,
        Out = OutputPort,
        Raw = AnalogPort,
        DigitalInput = InputBitPort,
        DigitalOutput = OutputBitPort,
        AnalogInput = InputAnalogPort,
        AnalogOutput = OutputAnalogPort,
        InPort = InnerInputBitPort,
        OutPort = InnerOutputBitPort,
        InArgument = InnerInputAnalogPort,
        OutArgument = InnerOutputAnalogPort,
    }
}
