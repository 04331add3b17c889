/*
 * Defines PoLeader2, a controller on a PhoenixBus that exposes sixteen read-only input values and
 * nine read/write output values. The constructor builds one port object per value, each with a
 * fixed position and width inside the controller's input or output block. The properties only
 * convert types: input getters read a port's RealFloatValue or Int64Value and narrow it. Output
 * getters report 0 whenever Online is false, while output setters write straight to the port.
 */
using System;

namespace Obledex.MotionControl
{
    /// <summary>
    /// The attribute carries the class name, a DLL name, the full type name and
    /// ControllerType.CtrlUtility, so those strings must be kept in step with the namespace and
    /// class name if either is renamed.
    /// </summary>
    [ControllerSubClass("PoLeader2", "PoLeader2.dll", "Obledex.MotionControl.PoLeader2", ControllerType.CtrlUtility, "PoLeader2", "PoLeader2", false)]
    public class PoLeader2 : Controller
    {
        #region basic
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="bus"></param>
        /// <param name="name"></param>
        /// <param name="CtrlNum"></param>
        public PoLeader2(PhoenixBus bus, string name, int CtrlNum)
            : base(bus, name, CtrlNum, false)
        {
            //输入输出对象初始化
            //输入
            In00_Obj = new InAnalogPort(this, "In00_Obj", 0, 0, 4, false, 0, 0, 0, 4294967295);
            // Each port's third argument is the previous port's third plus fourth: In00 sits at 0
            // with width 4, so In01 starts at 4. Width 4 goes with limit 4294967295 and width 1
            // with 255, the largest unsigned 32-bit and 8-bit values. Following this chain, the
            // sixteen inputs cover positions 0 through 39 with no gap or overlap, so resizing one
            // port means shifting every later one.
            In01_Obj = new InAnalogPort(this, "In01_Obj", 1, 4, 4, false, 0, 0, 0, 4294967295);
            In02_Obj = new InAnalogPort(this, "In02_Obj", 2, 8, 4, false, 0, 0, 0, 4294967295);
            In03_Obj = new InAnalogPort(this, "In03_Obj", 3, 12, 4, false, 0, 0, 0, 4294967295);
            In04_Obj = new InAnalogPort(this, "In04_Obj", 4, 16, 4, false, 0, 0, 0, 4294967295);
            In05_Obj = new InAnalogPort(this, "In05_Obj", 5, 20, 1, false, 0, 0, 0, 255);
            In06_Obj = new InAnalogPort(this, "In06_Obj", 6, 21, 1, false, 0, 0, 0, 255);
            In07_Obj = new InAnalogPort(this, "In07_Obj", 7, 22, 4, false, 0, 0, 0, 4294967295);
            In08_Obj = new InAnalogPort(this, "In08_Obj", 8, 26, 4, false, 0, 0, 0, 4294967295);
            In09_Obj = new InAnalogPort(this, "In09_Obj", 9, 30, 1, false, 0, 0, 0, 255);
            In10_Obj = new InAnalogPort(this, "In10_Obj", 10, 31, 1, false, 0, 0, 0, 255);
            In11_Obj = new InAnalogPort(this, "In11_Obj", 11, 32, 4, false, 0, 0, 0, 4294967295);
            In12_Obj = new InAnalogPort(this, "In12_Obj", 12, 36, 1, false, 0, 0, 0, 255);
            // In13 through In15 keep width 1 but set their last limit to 1 instead of 255.
            In13_Obj = new InAnalogPort(this, "In13_Obj", 13, 37, 1, false, 0, 0, 0, 1);
            In14_Obj = new InAnalogPort(this, "In14_Obj", 14, 38, 1, false, 0, 0, 0, 1);
            In15_Obj = new InAnalogPort(this, "In15_Obj", 15, 39, 1, false, 0, 0, 0, 1);
            //输出
            Out00_Obj = new OutAnalogPort(this, "Out00_Obj", 0, 0, 2, false, 0, 65535, 0, 65535);
            // The output chain follows the same rule: Out00 takes 0–1, so Out01 starts at 2, and
            // the last port, Out08, ends at 13, giving a 14-position output block.
            Out01_Obj = new OutAnalogPort(this, "Out01_Obj", 1, 2, 1, false, 0, 1, 0, 1);
            // Out02, Out06, Out07 and Out08 carry -32768 and 32767 as their fifth and sixth
            // arguments, the signed 16-bit range for their width of 2, with 0,0 in the last pair.
            // The unsigned outputs instead repeat their first pair in the last pair.
            Out02_Obj = new OutAnalogPort(this, "Out02_Obj", 2, 3, 2, false, -32768, 32767, 0, 0);
            // Out03 is limited to 0..5 and Out04 to 0..1, narrower than their one-position width
            // allows.
            Out03_Obj = new OutAnalogPort(this, "Out03_Obj", 3, 5, 1, false, 0, 5, 0, 5);
            Out04_Obj = new OutAnalogPort(this, "Out04_Obj", 4, 6, 1, false, 0, 1, 0, 1);
            Out05_Obj = new OutAnalogPort(this, "Out05_Obj", 5, 7, 1, false, 0, 255, 0, 255);
            Out06_Obj = new OutAnalogPort(this, "Out06_Obj", 6, 8, 2, false, -32768, 32767, 0, 0);
            Out07_Obj = new OutAnalogPort(this, "Out07_Obj", 7, 10, 2, false, -32768, 32767, 0, 0);
            Out08_Obj = new OutAnalogPort(this, "Out08_Obj", 8, 12, 2, false, -32768, 32767, 0, 0);
        }
        #endregion

        #region Input
        /// <summary>
        ///LS3端口
        /// </summary>
        public Single In00
        {
            get
            {
                // The (Single) cast narrows whatever RealFloatValue yields, so any precision
                // beyond single-float is dropped here.
                return (Single)In00_Obj.RealFloatValue;
            }
        }
        /// <summary>
        /// LS2端口
        /// </summary>
        public Single In01
        {
            get
            {
                return (Single)In01_Obj.RealFloatValue;
            }
        }
        /// <summary>
        /// LS1端口
        /// </summary>
        public Single In02
        {
            get
            {
                return (Single)In02_Obj.RealFloatValue;
            }
        }
        /// <summary>
        /// HS7
        /// </summary>
        public Single In03
        {
            get
            {
                return (Single)In03_Obj.RealFloatValue;
            }
        }
        /// <summary>
        /// HS6
        /// </summary>
        public Single In04
        {
            get
            {
                return (Single)In04_Obj.RealFloatValue;
            }
        }
        /// <summary>
        /// 版本
        /// </summary>
        public UInt32 In05
        {
            get
            {
                // The Int64Value is cast to UInt32 without range checking. For this one-wide port,
                // with a limit of 255, any value within its limits fits.
                return (UInt32)In05_Obj.Int64Value;
            }
        }
        /// <summary>
        /// 4-20mA
        /// </summary>
        public UInt32 In06
        {
            get
            {
                return (UInt32)In06_Obj.Int64Value;
            }
        }
        /// <summary>
        /// 脉冲HS4
        /// </summary>
        public Single In07
        {
            get
            {
                return (Single)In07_Obj.RealFloatValue;
            }
        }
        /// <summary>
        /// 脉冲HS5
        /// </summary>
        public Single In08
        {
            get
            {
                return (Single)In08_Obj.RealFloatValue;
            }
        }
        /// <summary>
        /// 版本
        /// </summary>
        public UInt32 In09
        {
            get
            {
                return (UInt32)In09_Obj.Int64Value;
            }
        }
        /// <summary>
        /// 版本
        /// </summary>
        public UInt32 In10
        {
            get
            {
                return (UInt32)In10_Obj.Int64Value;
            }
        }
        /// <summary>
        /// 脉冲HS8
        /// </summary>
        public Single In11
        {
            get
            {
                return (Single)In11_Obj.RealFloatValue;
            }
        }
        /// <summary>
        /// 锁存状态
        /// </summary>
        public UInt32 In12
        {
            get
            {
                return (UInt32)In12_Obj.Int64Value;
            }
        }
        /// <summary>
        /// 锁存状态
        /// </summary>
        public UInt32 In13
        {
            get
            {
                // With a limit of 1 on this port, readings are expected to be 0 or 1.
                return (UInt32)In13_Obj.Int64Value;
            }
        }
        /// <summary>
        /// GPD8~11
        /// </summary>
        public UInt32 In14
        {
            get
            {
                return (UInt32)In14_Obj.Int64Value;
            }
        }
        /// <summary>
        /// GPD12~15
        /// </summary>
        public UInt32 In15
        {
            get
            {
                return (UInt32)In15_Obj.Int64Value;
            }
        }
        #endregion

        #region Output
        /// <summary>
        /// launch
        /// </summary>
        public UInt32 Out00
        {
            get
            {
                // While Online is false this returns 0 regardless of what was last written, so a
                // caller cannot tell an offline controller from a port holding 0.
                return !Online ? 0 : (UInt32)Out00_Obj.Int64Value;
            }
            set
            {
                // No Online check is made here, so a write while offline still reaches the port
                // object. The uint widens to Int64 without loss.
                Out00_Obj.Int64Value = value;
            }
        }
        /// <summary>
        /// trig
        /// </summary>
        public UInt32 Out01
        {
            get
            {
                return !Online ? 0 : (UInt32)Out01_Obj.Int64Value;
            }
            set
            {
                Out01_Obj.Int64Value = value;
            }
        }
        /// <summary>
        /// offset
        /// </summary>
        public Int32 Out02
        {
            get
            {
                // The cast to Int32 keeps the sign, so a stored -5 reads back as -5 while online.
                return !Online ? 0 : (Int32)Out02_Obj.Int64Value;
            }
            set
            {
                // A negative int widens to a negative Int64 unchanged, which matches the signed
                // -32768..32767 range given to this port.
                Out02_Obj.Int64Value = value;
            }
        }
        /// <summary>
        /// trigWidth
        /// </summary>
        public UInt32 Out03
        {
            get
            {
                // Reads are gated on Online like every other output, and the port's configured
                // limits are 0 and 5.
                return !Online ? 0 : (UInt32)Out03_Obj.Int64Value;
            }
            set
            {
                Out03_Obj.Int64Value = value;
            }
        }
        /// <summary>
        /// TriggerType
        /// </summary>
        public UInt32 Out04
        {
            get
            {
                // Out04 is set up with limits 0..1, so 0 and 1 are the values within its
                // configured range.
                return !Online ? 0 : (UInt32)Out04_Obj.Int64Value;
            }
            set
            {
                Out04_Obj.Int64Value = value;
            }
        }
        /// <summary>
        /// TriggerType
        /// </summary>
        public UInt32 Out05
        {
            get
            {
                // Out05 spans the full one-position unsigned range, 0..255.
                return !Online ? 0 : (UInt32)Out05_Obj.Int64Value;
            }
            set
            {
                Out05_Obj.Int64Value = value;
            }
        }
        /// <summary>
        /// SetVal1
        /// </summary>
        public Int32 Out06
        {
            get
            {
                // Out06, Out07 and Out08 all share the signed 16-bit setup of Out02 and read back
                // through the same Int32 cast.
                return !Online ? 0 : (Int32)Out06_Obj.Int64Value;
            }
            set
            {
                Out06_Obj.Int64Value = value;
            }
        }
        /// <summary>
        /// SetVal2
        /// </summary>
        public Int32 Out07
        {
            get
            {
                return !Online ? 0 : (Int32)Out07_Obj.Int64Value;
            }
            set
            {
                Out07_Obj.Int64Value = value;
            }
        }
        /// <summary>
        /// HS1pulse
        /// </summary>
        public Int32 Out08
        {
            get
            {
                // This is the last output and sits at positions 12–13, the end of the output
                // block.
                return !Online ? 0 : (Int32)Out08_Obj.Int64Value;
            }
            set
            {
                Out08_Obj.Int64Value = value;
            }
        }
        #endregion
    }
}
