namespace Obledex.MotionControl
{
    /// <summary>
    /// The analog channels of the I/O boards, declared once for every board class: a board's constructor
    /// creates the ones it has, the others stay null. Ports are looked up by name as "&lt;port&gt;_Obj".
    /// </summary>
    public partial class Controller
    {
        /// <summary>
        /// Inputs run In00..In53 (54 ports) and outputs Out00..Out11 (12 ports), all with two-digit
        /// numbers. The name is part of the lookup key "&lt;port&gt;_Obj", so renaming a property
        /// breaks finding that port. Only the controller and its board classes can set these. A
        /// port the board lacks stays null, so every caller has to check for null before using a
        /// port.
        /// </summary>
        public InAnalogPort In00_Obj { get; protected set; }
        public InAnalogPort In01_Obj { get; protected set; }
        public InAnalogPort In02_Obj { get; protected set; }
        public InAnalogPort In03_Obj { get; protected set; }
        public InAnalogPort In04_Obj { get; protected set; }
        public InAnalogPort In05_Obj { get; protected set; }
        public InAnalogPort In06_Obj { get; protected set; }
        public InAnalogPort In07_Obj { get; protected set; }
        public InAnalogPort In08_Obj { get; protected set; }
        public InAnalogPort In09_Obj { get; protected set; }
        public InAnalogPort In10_Obj { get; protected set; }
        public InAnalogPort In11_Obj { get; protected set; }
        public InAnalogPort In12_Obj { get; protected set; }
        public InAnalogPort In13_Obj { get; protected set; }
        public InAnalogPort In14_Obj { get; protected set; }
        public InAnalogPort In15_Obj { get; protected set; }
        public InAnalogPort In16_Obj { get; protected set; }
        public InAnalogPort In17_Obj { get; protected set; }
        public InAnalogPort In18_Obj { get; protected set; }
        public InAnalogPort In19_Obj { get; protected set; }
        public InAnalogPort In20_Obj { get; protected set; }
        public InAnalogPort In21_Obj { get; protected set; }
        public InAnalogPort In22_Obj { get; protected set; }
        public InAnalogPort In23_Obj { get; protected set; }
        public InAnalogPort In24_Obj { get; protected set; }
        public InAnalogPort In25_Obj { get; protected set; }
        public InAnalogPort In26_Obj { get; protected set; }
        public InAnalogPort In27_Obj { get; protected set; }
        public InAnalogPort In28_Obj { get; protected set; }
        public InAnalogPort In29_Obj { get; protected set; }
        public InAnalogPort In30_Obj { get; protected set; }
        public InAnalogPort In31_Obj { get; protected set; }
        public InAnalogPort In32_Obj { get; protected set; }
        public InAnalogPort In33_Obj { get; protected set; }
        public InAnalogPort In34_Obj { get; protected set; }
        public InAnalogPort In35_Obj { get; protected set; }
        public InAnalogPort In36_Obj { get; protected set; }
        public InAnalogPort In37_Obj { get; protected set; }
        public InAnalogPort In38_Obj { get; protected set; }
        public InAnalogPort In39_Obj { get; protected set; }
        public InAnalogPort In40_Obj { get; protected set; }
        public InAnalogPort In41_Obj { get; protected set; }
        public InAnalogPort In42_Obj { get; protected set; }
        public InAnalogPort In43_Obj { get; protected set; }
        public InAnalogPort In44_Obj { get; protected set; }
        public InAnalogPort In45_Obj { get; protected set; }
        public InAnalogPort In46_Obj { get; protected set; }
        public InAnalogPort In47_Obj { get; protected set; }
        public InAnalogPort In48_Obj { get; protected set; }
        public InAnalogPort In49_Obj { get; protected set; }
        public InAnalogPort In50_Obj { get; protected set; }
        public InAnalogPort In51_Obj { get; protected set; }
        public InAnalogPort In52_Obj { get; protected set; }
        public InAnalogPort In53_Obj { get; protected set; }
        /// <summary>
        /// Outputs follow the same rules: set by the board constructors, and null where the board
        /// has no such channel.
        /// </summary>
        public OutAnalogPort Out00_Obj { get; protected set; }
        public OutAnalogPort Out01_Obj { get; protected set; }
        public OutAnalogPort Out02_Obj { get; protected set; }
        public OutAnalogPort Out03_Obj { get; protected set; }
        public OutAnalogPort Out04_Obj { get; protected set; }
        public OutAnalogPort Out05_Obj { get; protected set; }
        public OutAnalogPort Out06_Obj { get; protected set; }
        public OutAnalogPort Out07_Obj { get; protected set; }
        public OutAnalogPort Out08_Obj { get; protected set; }
        public OutAnalogPort Out09_Obj { get; protected set; }
        public OutAnalogPort Out10_Obj { get; protected set; }
        public OutAnalogPort Out11_Obj { get; protected set; }
    }
}
