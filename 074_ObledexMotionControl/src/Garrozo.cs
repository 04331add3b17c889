/*
 * Exposes one bus controller as typed input and output ports laid over fixed offsets: thirteen
 * inputs spanning 20 units and nine outputs spanning 10. The constructor builds each port object
 * with its index, offset, width and value range. The properties then read or write those objects,
 * casting to the C# type that matches each range. Output getters report zero while the controller
 * is offline, but input getters and output setters always reach the port.
 */
namespace Obledex.MotionControl
{
    [ControllerSubClass("Garrozo", "Garrozo.dll", "Obledex.MotionControl.Garrozo", ControllerType.CtrlUtility, "Garrozo", "Garrozo", false)]
    public class Garrozo : Controller
    {
        /// <summary>
        /// Every property dereferences its port object, so all ports must be created here before
        /// any property is used.
        /// </summary>
        public Garrozo(PhoenixBus bus, string name, int CtrlNum): base(bus, name, CtrlNum, false)
        {
            // Each port starts where the previous one ends: In00 at 0 width 4, In01 at 4 width 4,
            // In02 at 8 width 2, In03 at 10 width 1, then width 1 up to In12 at 19. The widths
            // match the ranges (4 for UInt32, 2 for UInt16, 1 for Byte).
            In00_Obj = new InAnalogPort(this, "In00_Obj", 0, 0, 4, false, 0, System.UInt32.MaxValue, 0, System.UInt32.MaxValue);
            In01_Obj = new InAnalogPort(this, "In01_Obj", 1, 4, 4, false, 0, System.UInt32.MaxValue, 0, System.UInt32.MaxValue);
            In02_Obj = new InAnalogPort(this, "In02_Obj", 2, 8, 2, false, 0, System.UInt16.MaxValue, 0, System.UInt16.MaxValue);
            In03_Obj = new InAnalogPort(this, "In03_Obj", 3, 10, 1, false, 0, System.Byte.MaxValue, 0, System.Byte.MaxValue);
            // In04 through In07 take a signed range of -128 to 127, and their last pair of range
            // arguments is 0, 0 instead of repeating the first pair as the unsigned ports do.
            In04_Obj = new InAnalogPort(this, "In04_Obj", 4, 11, 1, false, System.SByte.MinValue, System.SByte.MaxValue, 0, 0);
            In05_Obj = new InAnalogPort(this, "In05_Obj", 5, 12, 1, false, System.SByte.MinValue, System.SByte.MaxValue, 0, 0);
            In06_Obj = new InAnalogPort(this, "In06_Obj", 6, 13, 1, false, System.SByte.MinValue, System.SByte.MaxValue, 0, 0);
            In07_Obj = new InAnalogPort(this, "In07_Obj", 7, 14, 1, false, System.SByte.MinValue, System.SByte.MaxValue, 0, 0);
            In08_Obj = new InAnalogPort(this, "In08_Obj", 8, 15, 1, false, 0, System.Byte.MaxValue, 0, System.Byte.MaxValue);
            In09_Obj = new InAnalogPort(this, "In09_Obj", 9, 16, 1, false, 0, System.Byte.MaxValue, 0, System.Byte.MaxValue);
            In10_Obj = new InAnalogPort(this, "In10_Obj", 10, 17, 1, false, 0, System.Byte.MaxValue, 0, System.Byte.MaxValue);
            In11_Obj = new InAnalogPort(this, "In11_Obj", 11, 18, 1, false, 0, System.Byte.MaxValue, 0, System.Byte.MaxValue);
            In12_Obj = new InAnalogPort(this, "In12_Obj", 12, 19, 1, false, 0, System.Byte.MaxValue, 0, System.Byte.MaxValue);

            // Outputs pass true where inputs pass false, and they pack back to back too: Out02
            // spans 2 and 3, so Out03 starts at 4.
            Out00_Obj = new OutAnalogPort(this, "Out00_Obj", 0, 0, 1, true, 0, System.Byte.MaxValue, 0, System.Byte.MaxValue);
            Out01_Obj = new OutAnalogPort(this, "Out01_Obj", 1, 1, 1, true, 0, System.Byte.MaxValue, 0, System.Byte.MaxValue);
            Out02_Obj = new OutAnalogPort(this, "Out02_Obj", 2, 2, 2, true, 0, System.UInt16.MaxValue, 0, System.UInt16.MaxValue);
            Out03_Obj = new OutAnalogPort(this, "Out03_Obj", 3, 4, 1, true, 0, System.Byte.MaxValue, 0, System.Byte.MaxValue);
            // Out04 is the only signed output, with the same range shape as the signed inputs.
            Out04_Obj = new OutAnalogPort(this, "Out04_Obj", 4, 5, 1, true, System.SByte.MinValue, System.SByte.MaxValue, 0, 0);
            Out05_Obj = new OutAnalogPort(this, "Out05_Obj", 5, 6, 1, true, 0, System.Byte.MaxValue, 0, System.Byte.MaxValue);
            Out06_Obj = new OutAnalogPort(this, "Out06_Obj", 6, 7, 1, true, 0, System.Byte.MaxValue, 0, System.Byte.MaxValue);
            Out07_Obj = new OutAnalogPort(this, "Out07_Obj", 7, 8, 1, true, 0, System.Byte.MaxValue, 0, System.Byte.MaxValue);
            Out08_Obj = new OutAnalogPort(this, "Out08_Obj", 8, 9, 1, true, 0, System.Byte.MaxValue, 0, System.Byte.MaxValue);
        }
        /// <summary>
        /// The two 4-wide inputs read RealFloatValue and narrow it to float, while every other
        /// input reads Int64Value.
        /// </summary>
        public float In00 { get { return (float)In00_Obj.RealFloatValue; } }
        public float In01 { get { return (float)In01_Obj.RealFloatValue; } }
        /// <summary>
        /// Each unsigned range fits in uint, so this cast keeps the value unchanged.
        /// </summary>
        public uint In02 { get { return (uint)In02_Obj.Int64Value; } }
        public uint In03 { get { return (uint)In03_Obj.Int64Value; } }
        /// <summary>
        /// The int cast keeps the sign of the -128 to 127 range.
        /// </summary>
        public int In04 { get { return (int)In04_Obj.Int64Value; } }
        public int In05 { get { return (int)In05_Obj.Int64Value; } }
        public int In06 { get { return (int)In06_Obj.Int64Value; } }
        public int In07 { get { return (int)In07_Obj.Int64Value; } }
        public uint In08 { get { return (uint)In08_Obj.Int64Value; } }
        public uint In09 { get { return (uint)In09_Obj.Int64Value; } }
        public uint In10 { get { return (uint)In10_Obj.Int64Value; } }
        public uint In11 { get { return (uint)In11_Obj.Int64Value; } }
        public uint In12 { get { return (uint)In12_Obj.Int64Value; } }

        /// <summary>
        /// While Online is false, the getter returns 0 without touching the port. The setter has no
        /// such check, and the uint widens to long on assignment.
        /// </summary>
        public uint Out00 { get { return Online ? (uint)Out00_Obj.Int64Value : 0; } set { Out00_Obj.Int64Value = value; } }
        public uint Out01 { get { return Online ? (uint)Out01_Obj.Int64Value : 0; } set { Out01_Obj.Int64Value = value; } }
        public uint Out02 { get { return Online ? (uint)Out02_Obj.Int64Value : 0; } set { Out02_Obj.Int64Value = value; } }
        public uint Out03 { get { return Online ? (uint)Out03_Obj.Int64Value : 0; } set { Out03_Obj.Int64Value = value; } }
        /// <summary>
        /// The int getter and setter keep negative values, unlike the uint outputs.
        /// </summary>
        public int Out04 { get { return Online ? (int)Out04_Obj.Int64Value : 0; } set { Out04_Obj.Int64Value = value; } }
        public uint Out05 { get { return Online ? (uint)Out05_Obj.Int64Value : 0; } set { Out05_Obj.Int64Value = value; } }
        public uint Out06 { get { return Online ? (uint)Out06_Obj.Int64Value : 0; } set { Out06_Obj.Int64Value = value; } }
        public uint Out07 { get { return Online ? (uint)Out07_Obj.Int64Value : 0; } set { Out07_Obj.Int64Value = value; } }
        public uint Out08 { get { return Online ? (uint)Out08_Obj.Int64Value : 0; } set { Out08_Obj.Int64Value = value; } }
    }
}
