/*
 * Wraps a core spindle axis so that it can be switched on and off, driven by a speed request, and
 * switched between velocity and position mode. The constructor keeps the cast spindle and turns
 * off its angle cycling and limit checking. After that, writes to On, SA and Switch all act on
 * that one object. Speed requests pass through GetVRef, which scales them into driver command
 * units using the RPM and command-count parameters. Those parameters check their own ranges when
 * they are set.
 */
using System;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.MotionControl.Core;
using Obledex.Phoenix.Localization;

namespace Obledex.Phoenix.MotionControl.Channel
{
    using Axis = Obledex.Phoenix.MotionControl.Core.Axis;

    public class SpindleAxisEx
    {
        SpindleAxis target;
        public SpindleAxisEx(Axis axis)
        {
            // The cast throws InvalidCastException if the given axis is not a SpindleAxis, so
            // construction fails instead of keeping an unusable target.
            target = (SpindleAxis)axis;
            target.CycleAngles = false;
            target.IsCheckLimit = false;
        }

        /// <summary>
        /// 主轴驱动器SPINDEX定位命令是否有效
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:Param.IsSpindexValid, 主轴驱动器SPINDEX定位命令是否有效}")]
        [Attr("Desc", "${LS:Param.DescIsSpindexValid, 主轴驱动器SPINDEX定位命令是否有效，是: 有效；否: 无效。}")]
        [Attr("Tag", "Manufacturer,CC")]
        public bool IsSpindexValid { get; set; } = false;

        /// <summary>
        /// 主轴定位速度
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:Param.PosingTspd, 主轴定位速度}")]
        [Attr("Desc", "${LS:Param.DescPosingTspd, 控制主轴定位时的转速}")]
        [Attr("Unit", "r/min")]
        [Attr("Tag", "Manufacturer, AX")]
        public int PosingTspd
        {
            get => posingTspd;
            set
            {
                // The upper bound is read from MaxDriverRPM at the moment of assignment. The order
                // in which the two parameters are loaded therefore decides which values pass, and
                // lowering MaxDriverRPM later does not re-check this value.
                if (value < 0 || value > MaxDriverRPM)
                {
                    throw new Exception(string.Format(Localizer.LS("DrillTap.ParamInputRange", "验证失败: 输入值应在[{0},{1}]之间"), 0, MaxDriverRPM));
                }
                posingTspd = value;
            }
        }
        int posingTspd = 60;

        /// <summary>
        /// 主轴定位角度
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:Param.PosingTpos, 主轴定位角度}")]
        [Attr("Desc", "${LS:Param.DescPosingTpos, 控制主轴定位完成时,相对主轴编码器零点的角度}")]
        [Attr("Unit", "deg")]
        [Attr("Tag", "Manufacturer, AX")]
        [Attr("Check", "{ LE = 0, GE = 360}")]
        public int PosingTpos
        {
            get;
            set;
        } = 0;

        /// <summary>
        /// 主轴机械支持最大转速
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:Param.MaxMachineRPM, 主轴机械支持最大转速}")]
        [Attr("Desc", "${LS:Param.DescMaxMachineRPM, 主轴机械支持最大转速}")]
        [Attr("Unit", "r/min")]
        [Attr("Tag", "Manufacturer, AX")]
        public int MaxMachineRPM
        {
            get => maxMachineRPM;
            set
            {
                // The check reads the backing field directly, which holds the same value as
                // MaxDriverRPM. As with PosingTspd, the limit is whatever the motor maximum is at
                // the time of assignment.
                if (value < 0 || value > maxDriverRPM)
                {
                    throw new Exception(string.Format(Localizer.LS("DrillTap.ParamInputRange", "验证失败: 输入值应在[{0},{1}]之间"), 0, maxDriverRPM));
                }
                maxMachineRPM = value;
            }
        }
        int maxMachineRPM = 6000;

        /// <summary>
        /// 驱动器最大转速指令数
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:Param.MaxDriverCmd, 驱动器最大转速指令数}")]
        [Attr("Desc", "${LS:Param.DescMaxDriverCmd, 驱动器达到最大转速时每周期需要指令数}")]
        [Attr("Tag", "Manufacturer, AX")]
        [Attr("Check", "{ LE = 0, GE = 2147483648}")]//2^31
        public int MaxDriverCmd { get; set; } = (int)Math.Pow(2, 30);


        /// <summary>
        /// 主轴电机支持最大转速
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:Param.MaxDriverRPM, 主轴电机支持最大转速}")]
        [Attr("Desc", "${LS:Param.DescMaxDriverRPM, 主轴电机支持最大转速}")]
        [Attr("Unit", "r/min")]
        [Attr("Tag", "Manufacturer, AX")]
        public int MaxDriverRPM
        {
            get => maxDriverRPM;
            set
            {
                // Only negative values are rejected, so zero passes here even though GetVRef
                // divides by this value.
                if (value < 0)
                {
                    throw new Exception(string.Format(Localizer.LS("DrillTap.ParamInputRange", "验证失败: 输入值应在[{0},{1}]之间"), 0, int.MaxValue));
                }
                maxDriverRPM = value;
            }
        }
        /// <summary>
        /// Because the field is internal, code in the same assembly can assign it directly and skip
        /// the non-negative check in the setter.
        /// </summary>
        internal int maxDriverRPM = 6000;

        /// <summary>
        /// 位置环控制端口
        /// </summary>
        [Attr("Desc", "位置环控制端口")]
        [Attr("Port", "Out")]
        public bool PosModeOn
        {
            get => PosModeOn_PortMapping.GetValue();
            set => PosModeOn_PortMapping.SetValue(value);
        }
        /// <summary>
        /// The bool property above reads and writes through this mapping, so the mapping object
        /// holds the port state and the property keeps none of its own. The private setter means
        /// the mapping instance cannot be replaced from outside.
        /// </summary>
        public InPortMapping<bool> PosModeOn_PortMapping { get; private set; } = new InPortMapping<bool>(false);

        /// <summary>
        /// 主轴定位端口
        /// </summary>
        [Attr("Desc", "主轴定位端口")]
        [Attr("Port", "Out")]
        public bool PosingOn
        {
            get => PosingOn_PortMapping.GetValue();
            set => PosingOn_PortMapping.SetValue(value);
        }
        public InPortMapping<bool> PosingOn_PortMapping { get; private set; } = new InPortMapping<bool>(false);

        /// <summary>
        /// 主轴定位到达端口
        /// </summary>
        [Attr("Desc", "主轴定位到达端口")]
        [Attr("Port", "In")]
        public bool PosingReadyOn
        {
            get => PosingReadyOn_PortMapping.GetValue();
            set => PosingReadyOn_PortMapping.SetValue(value);
        }
        public InPortMapping<bool> PosingReadyOn_PortMapping { get; private set; } = new InPortMapping<bool>(false);

        bool on;
        /// <summary>
        /// 主轴开关
        /// </summary>
        public bool On
        {
            set
            {
                // The target is updated before the local copy, and the getter returns only the
                // local copy. A change made directly on the target is therefore not seen through
                // On.
                target.On = value;
                on = value;
            }
            get => on;
        }

        double sa;
        public double SA
        {
            set
            {
                // The stored value is the raw request, not the clamped one. With the defaults,
                // setting SA to 8000 sends 2^30 to VRef, but SA still reads back 8000.
                target.VRef = GetVRef(value);
                sa = value;
            }
            get => sa;
        }

        internal void Switch(bool isPosMode)
        {
            // Position mode raises the port, selects MotionMode.Pos and enables the axis. Velocity
            // mode clears the port, selects MotionMode.Vel and sets AxisOn false. All three values
            // always follow the single argument.
            PosModeOn = isPosMode;
            target.MotionMode = isPosMode ? MotionMode.Pos : MotionMode.Vel;
            target.AxisOn = isPosMode;
        }

        internal int GetVRef(double s)
        {
            // Clamps to MaxMachineRPM and MaxDriverRPM, scales by the motor limit, then truncates toward zero. With
            // the defaults 6000/6000 and MaxDriverCmd 2^30, a request of 3000 gives 2^29. Nothing
            // here clamps a negative speed. A MaxDriverRPM of zero gives an infinite or NaN
            // quotient, and the int cast of that is undefined.
            return (int)(Math.Min(Math.Min(s, MaxMachineRPM), MaxDriverRPM) / MaxDriverRPM * this.MaxDriverCmd);
        }
    }
}
