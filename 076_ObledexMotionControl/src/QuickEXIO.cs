/*
 * Exposes one bus controller as typed properties. The constructor registers ten input ports and
 * one output port on the base Controller, and each property reads or writes one port's Int64Value
 * or RealFloatValue with a cast. The ports are built in the constructor, so every property can
 * rely on its port field already being set.
 */
using System;




namespace Obledex.MotionControl
{
    [ControllerSubClass("QuickEXIO", "QuickEXIO.dll", "Obledex.MotionControl.QuickEXIO", ControllerType.CtrlUtility, "QuickEXIO", "QuickEXIO", false)]
    public class QuickEXIO : Controller
    {
        public QuickEXIO(PhoenixBus bus, String name, int CtrlNum)
            : base(bus, name, CtrlNum, false)
        {
            // The second number of each input equals the previous input's second plus its third
            // (1+1=2, 2+4=6, up to 26+4=30), so changing one port's third number means shifting
            // the second number of every later port.
            this.In00_Obj = new InAnalogPort(this, "In00_Obj", 0, 0, 1, true, 0, 0, 0.0, 255.0);
            this.In01_Obj = new InAnalogPort(this, "In01_Obj", 1, 1, 1, true, 0, 0, 0.0, 255.0);
            this.In02_Obj = new InAnalogPort(this, "In02_Obj", 2, 2, 4, false, 0, 4294967295, -2147483648.0, 2147483647.0);
            this.In03_Obj = new InAnalogPort(this, "In03_Obj", 3, 6, 4, false, 0, 4294967295, -2147483648.0, 2147483647.0);
            this.In04_Obj = new InAnalogPort(this, "In04_Obj", 4, 10, 4, false, 0, 4294967295, -2147483648.0, 2147483647.0);
            this.In05_Obj = new InAnalogPort(this, "In05_Obj", 5, 14, 4, false, 0, 4294967295, -2147483648.0, 2147483647.0);
            this.In06_Obj = new InAnalogPort(this, "In06_Obj", 6, 18, 4, false, 0, 4294967295, -2147483648.0, 2147483647.0);
            this.In07_Obj = new InAnalogPort(this, "In07_Obj", 7, 22, 4, false, 0, 4294967295, -2147483648.0, 2147483647.0);
            this.In08_Obj = new InAnalogPort(this, "In08_Obj", 8, 26, 4, false, 0, 4294967295, -2147483648.0, 2147483647.0);
            this.In09_Obj = new InAnalogPort(this, "In09_Obj", 9, 30, 4, false, 0, 4294967295, -2147483648.0, 2147483647.0);
            this.Out00_Obj = new OutAnalogPort(this, "Out00_Obj", 0, 0, 1, true, 0, 255, 0.0, 255.0);
        }
        public UInt32 In00
        {
            // Casting Int64Value to UInt32 keeps only its low 32 bits, so a negative value would
            // read back as a large unsigned number.
            get { return (UInt32)this.In00_Obj.Int64Value; }
        }
        public UInt32 In01
        {
            get { return (UInt32)this.In01_Obj.Int64Value; }
        }
        public float In02
        {
            // Narrowing to float holds integers exactly only up to 16777216, so values near the
            // ±2147483648 limits set in the constructor can lose their low digits.
            get { return (float)this.In02_Obj.RealFloatValue; }
        }
        public float In03
        {
            get { return (float)this.In03_Obj.RealFloatValue; }
        }
        public float In04
        {
            get { return (float)this.In04_Obj.RealFloatValue; }
        }
        public float In05
        {
            get { return (float)this.In05_Obj.RealFloatValue; }
        }
        public float In06
        {
            get { return (float)this.In06_Obj.RealFloatValue; }
        }
        public float In07
        {
            get { return (float)this.In07_Obj.RealFloatValue; }
        }
        public float In08
        {
            get { return (float)this.In08_Obj.RealFloatValue; }
        }
        public float In09
        {
            get { return (float)this.In09_Obj.RealFloatValue; }
        }
        public UInt32 Out00
        {
            // While offline the getter reports 0, not the port's value, but the setter still
            // writes the port, so a value set offline reads back as 0 until Online is true.
            get { if (this.Online) { return (UInt32)this.Out00_Obj.Int64Value; } return 0; }
            set { this.Out00_Obj.Int64Value = value; }
        }
    }
}
