/*
 * Declares one part of the LD22E_04 class, which its attribute registers as a motion controller;
 * this part holds constant pattern strings, an axis count of 32, a static string-to-integer map
 * and public fields exposing helper objects such as DrillTap, Latch and SDO, and assigns none of
 * the fields.
 */
using System.Collections.Generic;
using Device.Applications;
namespace Obledex.MotionControl
{
    [ControllerSubClass("LD22E-04", "Lambda.dll", "Obledex.MotionControl.LD22E_04", ControllerType.Motion, "朗达控制器", "Lambda  Controller", true)]
    public partial class LD22E_04 : Controller
    {
        #region 寄存器、口

        private const string INMAP_CIPHER = "..2#11.............4###...............4###4###4###";

        private const string OUTMAP_CIPHER = "..2#11...............2#.......";
        private const string SYNOUTMAP_CIPHER = ("11.....");
        private const int NUMOF_AXIS = 32;

        /// <summary>
        /// Being static, one map is shared by every LD22E_04 instance; it starts null and nothing
        /// here fills it.
        /// </summary>
        private static Dictionary<string, int> portPrefixBases = null;
        #endregion
        public DrillTap DrillTap;

        /// <summary>
        /// 标定曲线相关的类
        /// </summary>
        public DemarcateCurve DemarcateCurve;
        public Follow Follow;
        public HoldTime HoldTime;

        public LambdaPLC LambdaPlc;
        public Latch Latch;

        public LDFlyCut LDFlyCut;
        public PortConfig PortConfig;
        public SendTotalPulse SendTotalPulse;

        // 飞锯不正常的诊断
        public FlyCutDiagnosis FlyCutDiagnosis;
        public SDO SDO;

        public Foe Foe;
    }
}
