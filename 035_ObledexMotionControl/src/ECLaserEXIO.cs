/*
 * Exposes a device on a PhoenixBus as a Controller with twenty 32-bit input words and twelve
 * 32-bit output words, each backed by a port object built once in the constructor. Every port
 * takes a 4-byte slot whose byte offset is four times its index, so the slots are packed back to
 * back. The uint properties pass values through each port's Int64Value. Input reads are
 * unconditional. Output reads return 0 while the controller is not Online. Output writes go to the
 * port at any time.
 */
namespace Obledex.MotionControl
{
    /// <summary>
    /// 列出EC EtherCAT总线上的所有Laser EXIO IO点
    /// </summary>
    [ControllerSubClass("ECLaserEXIO", "ECLaserEXIO.dll", "Obledex.MotionControl.ECLaserEXIO", ControllerType.CtrlUtility, "ECLaserEXIO", "ECLaserEXIO", false)]
    public class ECLaserEXIO : Controller
    {
        /// <summary>
        /// Passes bus, name and CtrlNum straight to the Controller base with a fixed false flag,
        /// then creates every port. Each property below reads its port object without a null check,
        /// so all ports must be assigned here before any property is used.
        /// </summary>
        public ECLaserEXIO(PhoenixBus bus, string name, int CtrlNum) : base(bus, name, CtrlNum, false)
        {
            #region 输入点

            // Input ports use index n at byte offset n*4 with size 4; for example, In05_Obj is
            // index 5 at offset 20, and In19_Obj ends at byte 80. The last argument, 4294967295,
            // equals uint.MaxValue, matching the uint the getters return. Any new input must keep
            // this offset pattern to avoid overlapping another slot.
            In00_Obj = new InAnalogPort(this, "In00_Obj", 0, 0, 4, false, 0, 0, 0, 4294967295);
            In01_Obj = new InAnalogPort(this, "In01_Obj", 1, 4, 4, false, 0, 0, 0, 4294967295);
            In02_Obj = new InAnalogPort(this, "In02_Obj", 2, 8, 4, false, 0, 0, 0, 4294967295);
            In03_Obj = new InAnalogPort(this, "In03_Obj", 3, 12, 4, false, 0, 0, 0, 4294967295);
            In04_Obj = new InAnalogPort(this, "In04_Obj", 4, 16, 4, false, 0, 0, 0, 4294967295);
            In05_Obj = new InAnalogPort(this, "In05_Obj", 5, 20, 4, false, 0, 0, 0, 4294967295);
            In06_Obj = new InAnalogPort(this, "In06_Obj", 6, 24, 4, false, 0, 0, 0, 4294967295);
            In07_Obj = new InAnalogPort(this, "In07_Obj", 7, 28, 4, false, 0, 0, 0, 4294967295);
            In08_Obj = new InAnalogPort(this, "In08_Obj", 8, 32, 4, false, 0, 0, 0, 4294967295);
            In09_Obj = new InAnalogPort(this, "In09_Obj", 9, 36, 4, false, 0, 0, 0, 4294967295);
            In10_Obj = new InAnalogPort(this, "In10_Obj", 10, 40, 4, false, 0, 0, 0, 4294967295);
            In11_Obj = new InAnalogPort(this, "In11_Obj", 11, 44, 4, false, 0, 0, 0, 4294967295);
            In12_Obj = new InAnalogPort(this, "In12_Obj", 12, 48, 4, false, 0, 0, 0, 4294967295);
            In13_Obj = new InAnalogPort(this, "In13_Obj", 13, 52, 4, false, 0, 0, 0, 4294967295);
            In14_Obj = new InAnalogPort(this, "In14_Obj", 14, 56, 4, false, 0, 0, 0, 4294967295);
            In15_Obj = new InAnalogPort(this, "In15_Obj", 15, 60, 4, false, 0, 0, 0, 4294967295);
            In16_Obj = new InAnalogPort(this, "In16_Obj", 16, 64, 4, false, 0, 0, 0, 4294967295);
            In17_Obj = new InAnalogPort(this, "In17_Obj", 17, 68, 4, false, 0, 0, 0, 4294967295);
            In18_Obj = new InAnalogPort(this, "In18_Obj", 18, 72, 4, false, 0, 0, 0, 4294967295);
            In19_Obj = new InAnalogPort(this, "In19_Obj", 19, 76, 4, false, 0, 0, 0, 4294967295);

            #endregion 输入点

            #region 输出点

            // Output ports number and pack the same way as inputs, 0 through 11 at offsets 0
            // through 44, so Out11_Obj occupies bytes 44 to 47. Unlike the input ports, the
            // seventh and eighth arguments are 0 and 4294967295 rather than 0 and 0.
            Out00_Obj = new OutAnalogPort(this, "Out00_Obj", 0, 0, 4, false, 0, 4294967295, 0, 4294967295);
            Out01_Obj = new OutAnalogPort(this, "Out01_Obj", 1, 4, 4, false, 0, 4294967295, 0, 4294967295);
            Out02_Obj = new OutAnalogPort(this, "Out02_Obj", 2, 8, 4, false, 0, 4294967295, 0, 4294967295);
            Out03_Obj = new OutAnalogPort(this, "Out03_Obj", 3, 12, 4, false, 0, 4294967295, 0, 4294967295);
            Out04_Obj = new OutAnalogPort(this, "Out04_Obj", 4, 16, 4, false, 0, 4294967295, 0, 4294967295);
            Out05_Obj = new OutAnalogPort(this, "Out05_Obj", 5, 20, 4, false, 0, 4294967295, 0, 4294967295);
            Out06_Obj = new OutAnalogPort(this, "Out06_Obj", 6, 24, 4, false, 0, 4294967295, 0, 4294967295);
            Out07_Obj = new OutAnalogPort(this, "Out07_Obj", 7, 28, 4, false, 0, 4294967295, 0, 4294967295);
            Out08_Obj = new OutAnalogPort(this, "Out08_Obj", 8, 32, 4, false, 0, 4294967295, 0, 4294967295);
            Out09_Obj = new OutAnalogPort(this, "Out09_Obj", 9, 36, 4, false, 0, 4294967295, 0, 4294967295);
            Out10_Obj = new OutAnalogPort(this, "Out10_Obj", 10, 40, 4, false, 0, 4294967295, 0, 4294967295);
            Out11_Obj = new OutAnalogPort(this, "Out11_Obj", 11, 44, 4, false, 0, 4294967295, 0, 4294967295);

            #endregion 输出点
        }

        #region 输入点Getter

        /// <summary>
        /// Input getters cast Int64Value to uint with no Online check, so they return whatever the
        /// port object holds even when the controller is offline. In the default unchecked context,
        /// the cast keeps only the low 32 bits; for example, 4294967296 would read as 0.
        /// </summary>
        public uint In00 { get { return (uint)In00_Obj.Int64Value; } }

        public uint In01 { get { return (uint)In01_Obj.Int64Value; } }

        public uint In02 { get { return (uint)In02_Obj.Int64Value; } }

        public uint In03 { get { return (uint)In03_Obj.Int64Value; } }

        public uint In04 { get { return (uint)In04_Obj.Int64Value; } }

        public uint In05 { get { return (uint)In05_Obj.Int64Value; } }

        public uint In06 { get { return (uint)In06_Obj.Int64Value; } }

        public uint In07 { get { return (uint)In07_Obj.Int64Value; } }

        public uint In08 { get { return (uint)In08_Obj.Int64Value; } }

        public uint In09 { get { return (uint)In09_Obj.Int64Value; } }

        public uint In10 { get { return (uint)In10_Obj.Int64Value; } }

        public uint In11 { get { return (uint)In11_Obj.Int64Value; } }

        public uint In12 { get { return (uint)In12_Obj.Int64Value; } }

        public uint In13 { get { return (uint)In13_Obj.Int64Value; } }

        public uint In14 { get { return (uint)In14_Obj.Int64Value; } }

        public uint In15 { get { return (uint)In15_Obj.Int64Value; } }

        public uint In16 { get { return (uint)In16_Obj.Int64Value; } }

        public uint In17 { get { return (uint)In17_Obj.Int64Value; } }

        public uint In18 { get { return (uint)In18_Obj.Int64Value; } }

        public uint In19 { get { return (uint)In19_Obj.Int64Value; } }

        #endregion 输入点Getter

        #region 输出点Getter&Setter

        /// <summary>
        /// Each output property pairs a guarded getter with an unguarded setter over its own port.
        /// Out01 through Out11 repeat this body exactly, changing only the port object.
        /// </summary>
        public uint Out00
        {
            get
            {
                // While not Online, the getter reports 0 instead of the port's stored value, so a
                // caller cannot tell an offline device from an output that is really 0.
                if (Online == false)
                {
                    return 0;
                }
                // The same truncating cast as the input getters applies here. Values written
                // through the setter always fit, since they start as uint.
                return (uint)Out00_Obj.Int64Value;
            }
            set
            {
                // A uint widens to long without loss, so any value from 0 to 4294967295 reaches
                // the port intact. No Online check is made, so a value written while offline is
                // stored in the port but reads back as 0 until Online is true.
                Out00_Obj.Int64Value = value;
            }
        }

        /// <summary>
        /// Same guarded read and unguarded write as Out00, backed by Out01_Obj at offset 4.
        /// </summary>
        public uint Out01
        {
            get
            {
                if (Online == false)
                {
                    return 0;
                }
                return (uint)Out01_Obj.Int64Value;
            }
            set
            {
                Out01_Obj.Int64Value = value;
            }
        }

        /// <summary>
        /// Backed by Out02_Obj at offset 8, with the same Online rule.
        /// </summary>
        public uint Out02
        {
            get
            {
                if (Online == false)
                {
                    return 0;
                }
                return (uint)Out02_Obj.Int64Value;
            }
            set
            {
                Out02_Obj.Int64Value = value;
            }
        }

        public uint Out03
        {
            get
            {
                if (Online == false)
                {
                    return 0;
                }
                return (uint)Out03_Obj.Int64Value;
            }
            set
            {
                Out03_Obj.Int64Value = value;
            }
        }

        public uint Out04
        {
            get
            {
                if (Online == false)
                {
                    return 0;
                }
                return (uint)Out04_Obj.Int64Value;
            }
            set
            {
                Out04_Obj.Int64Value = value;
            }
        }

        public uint Out05
        {
            get
            {
                if (Online == false)
                {
                    return 0;
                }
                return (uint)Out05_Obj.Int64Value;
            }
            set
            {
                Out05_Obj.Int64Value = value;
            }
        }

        /// <summary>
        /// Backed by Out06_Obj at offset 24, with the same Online rule.
        /// </summary>
        public uint Out06
        {
            get
            {
                if (Online == false)
                {
                    return 0;
                }
                return (uint)Out06_Obj.Int64Value;
            }
            set
            {
                Out06_Obj.Int64Value = value;
            }
        }

        public uint Out07
        {
            get
            {
                if (Online == false)
                {
                    return 0;
                }
                return (uint)Out07_Obj.Int64Value;
            }
            set
            {
                Out07_Obj.Int64Value = value;
            }
        }

        public uint Out08
        {
            get
            {
                if (Online == false)
                {
                    return 0;
                }
                return (uint)Out08_Obj.Int64Value;
            }
            set
            {
                Out08_Obj.Int64Value = value;
            }
        }

        public uint Out09
        {
            get
            {
                if (Online == false)
                {
                    return 0;
                }
                return (uint)Out09_Obj.Int64Value;
            }
            set
            {
                Out09_Obj.Int64Value = value;
            }
        }

        public uint Out10
        {
            get
            {
                if (Online == false)
                {
                    return 0;
                }
                return (uint)Out10_Obj.Int64Value;
            }
            set
            {
                Out10_Obj.Int64Value = value;
            }
        }

        /// <summary>
        /// Last output, backed by Out11_Obj at offset 44. A twelfth slot added after it would need
        /// index 12 and offset 48 in the constructor, plus a property in this same form.
        /// </summary>
        public uint Out11
        {
            get
            {
                // Like every output getter, it returns 0 while offline instead of the value last
                // written.
                if (Online == false)
                {
                    return 0;
                }
                return (uint)Out11_Obj.Int64Value;
            }
            set
            {
                // The write reaches Out11_Obj even when the controller is offline.
                Out11_Obj.Int64Value = value;
            }
        }

        #endregion 输出点Getter&Setter
    }
}
