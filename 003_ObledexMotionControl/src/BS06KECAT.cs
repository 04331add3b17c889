/*
 * Wraps one bus controller as typed properties: the constructor builds 54 input ports and 3 output
 * ports, and each property goes through one port's Int64Value. Input properties are read-only and
 * narrow that 64-bit value to Int32 or UInt32 to match the port's declared range. Output
 * properties read back 0 while the controller is not Online, but their setters write to the port
 * whatever the Online state. The ports are created only in the constructor, and every property
 * dereferences its port with no null check, so a port must be built there before its property is
 * used.
 */
using System;
using Obledex.MotionControl;

namespace Obledex.MotionControl
{
    [ControllerSubClass("BS06KECAT", "BS06KECAT.dll", "Obledex.MotionControl.BS06KECAT", ControllerType.CtrlUtility, "BS06KECAT", "BS06KECAT", false)]
    public partial class BS06KECAT : Controller
    {

        /// <summary>
        /// Passes the bus, name and controller number to the base with a fixed false, then builds
        /// every port. Each port gets this controller as owner, its own field name as a string, and
        /// a sequential index as the third argument.
        /// </summary>
        public BS06KECAT(PhoenixBus bus, string name, int CtrlNum)
            : base(bus, name, CtrlNum, false)
        {
            // Inputs are laid out end to end: each port's fourth argument equals the previous
            // port's fourth plus its fifth, so In00 takes 0 and width 2, and In01 starts at 2.
            // Changing one width shifts every later input, so all later fourth arguments must be
            // moved with it.
            In00_Obj = new InAnalogPort(this, "In00_Obj", 0, 0, 2, false, 0, 65535, 0, 65535);
            In01_Obj = new InAnalogPort(this, "In01_Obj", 1, 2, 2, false, 0, 65535, 0, 65535);
            // The only port in this run with width 4: 4 plus 4 gives In03 its start of 8. Signed
            // ports here pass 0, 0 as the last two arguments, while unsigned ports repeat their
            // range there.
            In02_Obj = new InAnalogPort(this, "In02_Obj", 2, 4, 4, false, -2147483648, 2147483647, 0, 0);
            // In03 through In22 each have width 2 and a signed 32-bit range, so their fourth
            // argument climbs by 2 from 8 to 46.
            In03_Obj = new InAnalogPort(this, "In03_Obj", 3, 8, 2, false, -2147483648, 2147483647, 0, 0);
            In04_Obj = new InAnalogPort(this, "In04_Obj", 4, 10, 2, false, -2147483648, 2147483647, 0, 0);
            In05_Obj = new InAnalogPort(this, "In05_Obj", 5, 12, 2, false, -2147483648, 2147483647, 0, 0);
            In06_Obj = new InAnalogPort(this, "In06_Obj", 6, 14, 2, false, -2147483648, 2147483647, 0, 0);
            In07_Obj = new InAnalogPort(this, "In07_Obj", 7, 16, 2, false, -2147483648, 2147483647, 0, 0);
            In08_Obj = new InAnalogPort(this, "In08_Obj", 8, 18, 2, false, -2147483648, 2147483647, 0, 0);
            In09_Obj = new InAnalogPort(this, "In09_Obj", 9, 20, 2, false, -2147483648, 2147483647, 0, 0);
            In10_Obj = new InAnalogPort(this, "In10_Obj", 10, 22, 2, false, -2147483648, 2147483647, 0, 0);
            In11_Obj = new InAnalogPort(this, "In11_Obj", 11, 24, 2, false, -2147483648, 2147483647, 0, 0);
            In12_Obj = new InAnalogPort(this, "In12_Obj", 12, 26, 2, false, -2147483648, 2147483647, 0, 0);
            In13_Obj = new InAnalogPort(this, "In13_Obj", 13, 28, 2, false, -2147483648, 2147483647, 0, 0);
            In14_Obj = new InAnalogPort(this, "In14_Obj", 14, 30, 2, false, -2147483648, 2147483647, 0, 0);
            In15_Obj = new InAnalogPort(this, "In15_Obj", 15, 32, 2, false, -2147483648, 2147483647, 0, 0);
            In16_Obj = new InAnalogPort(this, "In16_Obj", 16, 34, 2, false, -2147483648, 2147483647, 0, 0);
            In17_Obj = new InAnalogPort(this, "In17_Obj", 17, 36, 2, false, -2147483648, 2147483647, 0, 0);
            In18_Obj = new InAnalogPort(this, "In18_Obj", 18, 38, 2, false, -2147483648, 2147483647, 0, 0);
            In19_Obj = new InAnalogPort(this, "In19_Obj", 19, 40, 2, false, -2147483648, 2147483647, 0, 0);
            In20_Obj = new InAnalogPort(this, "In20_Obj", 20, 42, 2, false, -2147483648, 2147483647, 0, 0);
            In21_Obj = new InAnalogPort(this, "In21_Obj", 21, 44, 2, false, -2147483648, 2147483647, 0, 0);
            In22_Obj = new InAnalogPort(this, "In22_Obj", 22, 46, 2, false, -2147483648, 2147483647, 0, 0);
            // Starting here, In23 through In42 switch to the unsigned 32-bit range and still have
            // width 2, ending at 86 + 2 = 88, where In43 starts.
            In23_Obj = new InAnalogPort(this, "In23_Obj", 23, 48, 2, false, 0, 4294967295, 0, 4294967295);
            In24_Obj = new InAnalogPort(this, "In24_Obj", 24, 50, 2, false, 0, 4294967295, 0, 4294967295);
            In25_Obj = new InAnalogPort(this, "In25_Obj", 25, 52, 2, false, 0, 4294967295, 0, 4294967295);
            In26_Obj = new InAnalogPort(this, "In26_Obj", 26, 54, 2, false, 0, 4294967295, 0, 4294967295);
            In27_Obj = new InAnalogPort(this, "In27_Obj", 27, 56, 2, false, 0, 4294967295, 0, 4294967295);
            In28_Obj = new InAnalogPort(this, "In28_Obj", 28, 58, 2, false, 0, 4294967295, 0, 4294967295);
            In29_Obj = new InAnalogPort(this, "In29_Obj", 29, 60, 2, false, 0, 4294967295, 0, 4294967295);
            In30_Obj = new InAnalogPort(this, "In30_Obj", 30, 62, 2, false, 0, 4294967295, 0, 4294967295);
            In31_Obj = new InAnalogPort(this, "In31_Obj", 31, 64, 2, false, 0, 4294967295, 0, 4294967295);
            In32_Obj = new InAnalogPort(this, "In32_Obj", 32, 66, 2, false, 0, 4294967295, 0, 4294967295);
            In33_Obj = new InAnalogPort(this, "In33_Obj", 33, 68, 2, false, 0, 4294967295, 0, 4294967295);
            In34_Obj = new InAnalogPort(this, "In34_Obj", 34, 70, 2, false, 0, 4294967295, 0, 4294967295);
            In35_Obj = new InAnalogPort(this, "In35_Obj", 35, 72, 2, false, 0, 4294967295, 0, 4294967295);
            In36_Obj = new InAnalogPort(this, "In36_Obj", 36, 74, 2, false, 0, 4294967295, 0, 4294967295);
            In37_Obj = new InAnalogPort(this, "In37_Obj", 37, 76, 2, false, 0, 4294967295, 0, 4294967295);
            In38_Obj = new InAnalogPort(this, "In38_Obj", 38, 78, 2, false, 0, 4294967295, 0, 4294967295);
            In39_Obj = new InAnalogPort(this, "In39_Obj", 39, 80, 2, false, 0, 4294967295, 0, 4294967295);
            In40_Obj = new InAnalogPort(this, "In40_Obj", 40, 82, 2, false, 0, 4294967295, 0, 4294967295);
            In41_Obj = new InAnalogPort(this, "In41_Obj", 41, 84, 2, false, 0, 4294967295, 0, 4294967295);
            In42_Obj = new InAnalogPort(this, "In42_Obj", 42, 86, 2, false, 0, 4294967295, 0, 4294967295);
            // In43 through In47 have width 4 and a signed range, so their starts are 88, 92, 96,
            // 100, 104.
            In43_Obj = new InAnalogPort(this, "In43_Obj", 43, 88, 4, false, -2147483648, 2147483647, 0, 0);
            In44_Obj = new InAnalogPort(this, "In44_Obj", 44, 92, 4, false, -2147483648, 2147483647, 0, 0);
            In45_Obj = new InAnalogPort(this, "In45_Obj", 45, 96, 4, false, -2147483648, 2147483647, 0, 0);
            In46_Obj = new InAnalogPort(this, "In46_Obj", 46, 100, 4, false, -2147483648, 2147483647, 0, 0);
            In47_Obj = new InAnalogPort(this, "In47_Obj", 47, 104, 4, false, -2147483648, 2147483647, 0, 0);
            // In48 through In53 have width 4 and an unsigned range, from 108 up to 128. The last
            // input therefore ends at 128 + 4 = 132.
            In48_Obj = new InAnalogPort(this, "In48_Obj", 48, 108, 4, false, 0, 4294967295, 0, 4294967295);
            In49_Obj = new InAnalogPort(this, "In49_Obj", 49, 112, 4, false, 0, 4294967295, 0, 4294967295);
            In50_Obj = new InAnalogPort(this, "In50_Obj", 50, 116, 4, false, 0, 4294967295, 0, 4294967295);
            In51_Obj = new InAnalogPort(this, "In51_Obj", 51, 120, 4, false, 0, 4294967295, 0, 4294967295);
            In52_Obj = new InAnalogPort(this, "In52_Obj", 52, 124, 4, false, 0, 4294967295, 0, 4294967295);
            In53_Obj = new InAnalogPort(this, "In53_Obj", 53, 128, 4, false, 0, 4294967295, 0, 4294967295);
            // Outputs restart their layout at 0 and are numbered from index 0 again. Unlike every
            // input, they pass true as the sixth argument. Out00 takes width 2, so Out01 starts at
            // 2.
            Out00_Obj = new OutAnalogPort(this, "Out00_Obj", 0, 0, 2, true, 0, 65535, 0, 65535);
            // Out01 has width 4 and a signed range, so Out02 starts at 2 + 4 = 6.
            Out01_Obj = new OutAnalogPort(this, "Out01_Obj", 1, 2, 4, true, -2147483648, 2147483647, 0, 0);
            // Out02 ends the output layout at 6 + 4 = 10.
            Out02_Obj = new OutAnalogPort(this, "Out02_Obj", 2, 6, 4, true, 0, 4294967295, 0, 4294967295);
        }

        public UInt32 In00
        {
            get
            {
                // In00's range tops out at 65535, so any in-range value fits the UInt32 result
                // unchanged.
                return (UInt32)In00_Obj.Int64Value;
            }
        }

        public UInt32 In01
        {
            get
            {
                // The cast is a plain explicit conversion, so in the default unchecked context an
                // out-of-range value wraps rather than throwing. For example, 4294967296 becomes
                // 0.
                return (UInt32)In01_Obj.Int64Value;
            }
        }

        public Int32 In02
        {
            get
            {
                // Narrowing to Int32 keeps the low 32 bits. In an unchecked context, 2147483648
                // read from the port comes back as -2147483648.
                return (Int32)In02_Obj.Int64Value;
            }
        }

        public Int32 In03
        {
            get
            {
                // In03 to In22 all follow this getter shape and differ only in the port they read.
                return (Int32)In03_Obj.Int64Value;
            }
        }

        public Int32 In04
        {
            get
            {
                return (Int32)In04_Obj.Int64Value;
            }
        }

        public Int32 In05
        {
            get
            {
                return (Int32)In05_Obj.Int64Value;
            }
        }

        public Int32 In06
        {
            get
            {
                return (Int32)In06_Obj.Int64Value;
            }
        }

        public Int32 In07
        {
            get
            {
                return (Int32)In07_Obj.Int64Value;
            }
        }

        public Int32 In08
        {
            get
            {
                return (Int32)In08_Obj.Int64Value;
            }
        }

        public Int32 In09
        {
            get
            {
                return (Int32)In09_Obj.Int64Value;
            }
        }

        public Int32 In10
        {
            get
            {
                return (Int32)In10_Obj.Int64Value;
            }
        }

        public Int32 In11
        {
            get
            {
                return (Int32)In11_Obj.Int64Value;
            }
        }

        public Int32 In12
        {
            get
            {
                return (Int32)In12_Obj.Int64Value;
            }
        }

        public Int32 In13
        {
            get
            {
                return (Int32)In13_Obj.Int64Value;
            }
        }

        public Int32 In14
        {
            get
            {
                return (Int32)In14_Obj.Int64Value;
            }
        }

        public Int32 In15
        {
            get
            {
                return (Int32)In15_Obj.Int64Value;
            }
        }

        public Int32 In16
        {
            get
            {
                return (Int32)In16_Obj.Int64Value;
            }
        }

        public Int32 In17
        {
            get
            {
                return (Int32)In17_Obj.Int64Value;
            }
        }

        public Int32 In18
        {
            get
            {
                return (Int32)In18_Obj.Int64Value;
            }
        }

        public Int32 In19
        {
            get
            {
                return (Int32)In19_Obj.Int64Value;
            }
        }

        public Int32 In20
        {
            get
            {
                return (Int32)In20_Obj.Int64Value;
            }
        }

        public Int32 In21
        {
            get
            {
                return (Int32)In21_Obj.Int64Value;
            }
        }

        public Int32 In22
        {
            get
            {
                return (Int32)In22_Obj.Int64Value;
            }
        }

        public UInt32 In23
        {
            get
            {
                // In23 to In42 return UInt32 to match the 0 to 4294967295 range given to their
                // ports. A negative Int64Value such as -1 would wrap to 4294967295 in an unchecked
                // context.
                return (UInt32)In23_Obj.Int64Value;
            }
        }

        public UInt32 In24
        {
            get
            {
                return (UInt32)In24_Obj.Int64Value;
            }
        }

        public UInt32 In25
        {
            get
            {
                return (UInt32)In25_Obj.Int64Value;
            }
        }

        public UInt32 In26
        {
            get
            {
                return (UInt32)In26_Obj.Int64Value;
            }
        }

        public UInt32 In27
        {
            get
            {
                return (UInt32)In27_Obj.Int64Value;
            }
        }

        public UInt32 In28
        {
            get
            {
                return (UInt32)In28_Obj.Int64Value;
            }
        }

        public UInt32 In29
        {
            get
            {
                return (UInt32)In29_Obj.Int64Value;
            }
        }

        public UInt32 In30
        {
            get
            {
                return (UInt32)In30_Obj.Int64Value;
            }
        }

        public UInt32 In31
        {
            get
            {
                return (UInt32)In31_Obj.Int64Value;
            }
        }

        public UInt32 In32
        {
            get
            {
                return (UInt32)In32_Obj.Int64Value;
            }
        }

        public UInt32 In33
        {
            get
            {
                return (UInt32)In33_Obj.Int64Value;
            }
        }

        public UInt32 In34
        {
            get
            {
                return (UInt32)In34_Obj.Int64Value;
            }
        }

        public UInt32 In35
        {
            get
            {
                return (UInt32)In35_Obj.Int64Value;
            }
        }

        public UInt32 In36
        {
            get
            {
                return (UInt32)In36_Obj.Int64Value;
            }
        }

        public UInt32 In37
        {
            get
            {
                return (UInt32)In37_Obj.Int64Value;
            }
        }

        public UInt32 In38
        {
            get
            {
                return (UInt32)In38_Obj.Int64Value;
            }
        }

        public UInt32 In39
        {
            get
            {
                return (UInt32)In39_Obj.Int64Value;
            }
        }

        public UInt32 In40
        {
            get
            {
                return (UInt32)In40_Obj.Int64Value;
            }
        }

        public UInt32 In41
        {
            get
            {
                return (UInt32)In41_Obj.Int64Value;
            }
        }

        public UInt32 In42
        {
            get
            {
                return (UInt32)In42_Obj.Int64Value;
            }
        }

        public Int32 In43
        {
            get
            {
                // In43 to In47 return Int32, matching their ports' signed range, in the same way
                // as In02 to In22.
                return (Int32)In43_Obj.Int64Value;
            }
        }

        public Int32 In44
        {
            get
            {
                return (Int32)In44_Obj.Int64Value;
            }
        }

        public Int32 In45
        {
            get
            {
                return (Int32)In45_Obj.Int64Value;
            }
        }

        public Int32 In46
        {
            get
            {
                return (Int32)In46_Obj.Int64Value;
            }
        }

        public Int32 In47
        {
            get
            {
                return (Int32)In47_Obj.Int64Value;
            }
        }

        public UInt32 In48
        {
            get
            {
                // In48 to In53 read unsigned ports and wrap the same way as In23 to In42.
                return (UInt32)In48_Obj.Int64Value;
            }
        }

        public UInt32 In49
        {
            get
            {
                return (UInt32)In49_Obj.Int64Value;
            }
        }

        public UInt32 In50
        {
            get
            {
                return (UInt32)In50_Obj.Int64Value;
            }
        }

        public UInt32 In51
        {
            get
            {
                return (UInt32)In51_Obj.Int64Value;
            }
        }

        public UInt32 In52
        {
            get
            {
                return (UInt32)In52_Obj.Int64Value;
            }
        }

        public UInt32 In53
        {
            get
            {
                return (UInt32)In53_Obj.Int64Value;
            }
        }

        public UInt32 Out00
        {
            get
            {
                // While offline this returns 0 without touching the port, so a caller cannot tell
                // an offline controller from a true 0.
                if (!this.Online) return 0;
                return (UInt32)Out00_Obj.Int64Value;
            }
            set
            {
                // The UInt32 widens to Int64 implicitly, so every value from 0 to 4294967295 is
                // stored exactly. The write happens even when Online is false; the getter then
                // hides it, returning 0 until the controller is online.
                Out00_Obj.Int64Value = value;
            }
        }

        public Int32 Out01
        {
            get
            {
                // As with Out00, offline reads give 0 whatever was last written.
                if (!this.Online) return 0;
                return (Int32)Out01_Obj.Int64Value;
            }
            set
            {
                // An Int32 such as -1 widens to Int64 -1, so an online read casts it back to -1
                // unchanged.
                Out01_Obj.Int64Value = value;
            }
        }

        public UInt32 Out02
        {
            get
            {
                // Offline reads return 0 here too, in the same way as Out00 and Out01.
                if (!this.Online) return 0;
                return (UInt32)Out02_Obj.Int64Value;
            }
            set
            {
                // 4294967295 is stored as a positive Int64 and reads back as 4294967295 once
                // online, because the cast to UInt32 keeps the low 32 bits.
                Out02_Obj.Int64Value = value;
            }
        }
    }
}
