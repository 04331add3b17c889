/*
 * Declares shared configuration types: a precondition-check delegate, protection modes, servo
 * driver kinds, and a flags enum that describes topology nodes. Each node type combines a kind bit
 * (Controller, Servo, Motor and so on) with attribute bits such as Pulse, EtherCAT or Lambda.
 */
using System;

namespace Obledex.Laser.NcConfig.Data
{
    /// <summary>
    /// Returns whether the check passes; errorInfo is an out parameter, so every implementation
    /// must assign it on every path, even when returning true.
    /// </summary>
    public delegate bool PreconditionCheckHandler(object sender, out string errorInfo);

    /// <summary>
    /// 保护
    /// </summary>
    public enum ProtectionType
    {
        /// <summary>
        /// 关闭
        /// </summary>
        None = -1,

        /// <summary>
        /// 常开
        /// </summary>
        Hold = 0,

        /// <summary>
        /// 常开断开
        /// </summary>
        Open = 1,

        /// <summary>
        /// 常开闭合
        /// </summary>
        Close = 2,

        /// <summary>
        /// 随动
        /// </summary>
        Follow = 3,

        /// <summary>
        /// 反向随动
        /// </summary>
        RFollow = 4,

        /// <summary>
        /// No (or no readable) protection given: the same as None.
        /// </summary>
        Unknown = None,
    }

    /// <summary>
    /// Unknown is 0, so a default-initialized field reads as Unknown.
    /// </summary>
    public enum ServoDriverType
    {
        Unknown = 0,
        Pulse = 1,
        EtherCAT = 2,
    }

    /// <summary>
    /// None is 0, so HasFlag(None) is true for any value; test None by equality instead.
    /// </summary>
    [Flags]
    public enum TopologyNodeTypes
    {
        None = 0,
        /// <summary>
        /// Unknown is a real bit, unlike None, so UnknownController (0x09) still passes a
        /// Controller test.
        /// </summary>
        Unknown = 0x01,
        EtherCAT = 0x02,
        Pulse = 0x04,   // 脉冲型控制器
        Controller = 0x08,

        Servo = 0x10,
        Motor = 0x20,
        EXIO = 0x40,
        Lambda = 0x80,
        Extend = 0x100,
        Follow = 0x200,

        /// <summary>
        /// Composites are plain ORs, for example ExtendController = 0x100 | 0x08 = 0x108.
        /// </summary>
        UnknownController = Unknown | Controller,
        ExtendController = Extend | Controller,
        FollowController = Follow | Controller,

        PulseController = Pulse | Controller,
        EtherCATController = EtherCAT | Controller,


        LambdaController = Lambda | Controller,
        LambdaPulseController = Lambda | Pulse | Controller,
        /// <summary>
        /// 0x80 | 0x02 | 0x04 | 0x08 = 0x8E.
        /// </summary>
        LambdaEtherCATPulseController = Lambda | EtherCAT | Pulse | Controller,

        /// <summary>
        /// This has no Controller or Servo bit: 0x01 | 0x02 = 0x03.
        /// </summary>
        UnknownSlave = Unknown | EtherCAT,
        UnknownServo = Unknown | Servo,
        PulseServo = Pulse | Servo,
        EtherCATServo = EtherCAT | Servo,
    }
}
