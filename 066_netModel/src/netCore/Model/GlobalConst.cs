/*
 * Shared tolerances and process-wide settings. The const members are compiled into the code that
 * uses them, so changing one needs a rebuild of callers. The static members are mutable state
 * shared by the whole process.
 */
using System;

namespace netCore.Model
{
    public class GlobalConst
    {
        /// <summary>
        /// 数控加工过程中的允许误差，
        /// 当两个理论位置之间的数值
        /// 小于限界值，即认为两点重合，
        /// 不需要插入加工指令,
        /// 这个指可以可以根据加工精度调节
        /// </summary>
        public const Double MachiningTolerance = 0.1;
        /// <summary>
        /// 椭圆转换到线段近似点的容差偏差
        /// </summary>
        public const Double EllipseToPointsTolerance = 0.02;

        /// <summary>
        /// 正方形直角转R0.5的40%
        /// </summary>
        public const Double QuadrantBulge = 0.414213;

        public const Double DoubleTolerance = 0.00005;

        /// <summary>
        /// 当前屏幕工作区高度-面板高度
        /// </summary>
        public const double WindowDisplayHeightDiff = 100;
        /// <summary>
        /// Null until some code assigns it.
        /// </summary>
        public static String CNCDeviceNo;
        public const float FLOAT_PRESISION = 0.0001f;
        public const double DOUBLE_PRESISION = 0.001;
        /// <summary>
        /// Position.ToString rounds every axis to this many decimals, so logged coordinates show 3
        /// places.
        /// </summary>
        public const int DOUBLE_PRESISION_Num = 3;
        public const int DOUBLE_Tolerance_Num = 5;
        /// <summary>
        /// 燕尾槽半径
        /// </summary>
        public const double DovetailRadius = 5;

        public static int PawRuleType = 1;
        public static String CamVersion = String.Empty;
        public static bool CanUseDiffrentPaw = true;
        public static bool CanUseMultiThreading = true;
        public static bool DisableTranslatePanel = false;

        /// <summary>
        /// Set by the static initializer, which runs before the class is first used and not
        /// necessarily at program start.
        /// </summary>
        public static DateTime PreTimeForCheck = DateTime.Now;
        public static DateTime PreTimeForCheck2 = DateTime.Now;
        public static DateTime PreTimeForCheck3 = DateTime.Now;

        public static int LayerAmount = 7;
        public static string PanelListVersion = "V32";

        public static double ExpendLength = 10;

        public static Int32 HorizontalHandleMachineMethod = 1;
    }
}
