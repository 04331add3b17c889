/*
 * Declares part of a controller class registered through the ControllerSubClass attribute; this
 * part holds the map strings, an axis count, a static lookup table and public fields exposing
 * feature objects that other parts of the class work with.
 */
using System;
using System.Collections.Generic;
using Device;
using Device.Applications;

namespace Obledex.MotionControl
{
    [ControllerSubClass("LD21E-04", "Lambda.dll", "Obledex.MotionControl.LD21E_04", ControllerType.Axl, "朗达控制器", "Lambda  Controller", true)]
    public partial class LD21E_04 : Controller
    {
        private const String INMAP_CIPHER = "..2#11.............4###...............4###4###4###";
        private const String OUTMAP_CIPHER = "..2#11...............2#.......";
        private const String SYNOUTMAP_CIPHER = "11.....";
        private const int NUMOF_AXIS = 32;

        /// <summary>
        /// Static, so one dictionary is shared by every instance of the class, and it starts as
        /// null.
        /// </summary>
        private static Dictionary<string, int> portPrefixBases = null;

        /// <summary>
        /// Feature objects are public fields, so callers reach them directly.
        /// </summary>
        public DrillTap DrillTap;

        public DemarcateCurve DemarcateCurve;

        public Follow Follow;

        public HoldTime HoldTime; // 位置保持

        public LambdaPLC LambdaPlc;

        public Latch Latch;

        public LDFlyCut LDFlyCut;

        public PortConfig PortConfig;

        public SendTotalPulse SendTotalPulse;

        public FlyCutDiagnosis FlyCutDiagnosis;

        public SDO SDO;

        public Foe Foe;
    }
}
