using System.Runtime.InteropServices;

namespace NcTune
{
    /// <summary>
    /// 象限误差补偿信息
    /// </summary>
    public struct QECInfoData
    {
        /// <summary>
        /// 半径
        /// </summary>
        public double Radius;
        /// <summary>
        /// 速度
        /// </summary>
        public double Speed;

        /// <summary>
        /// Field order is marshalled as is, so new fields go only at the end.
        /// </summary>
        public int CurTimes;

        /// <summary>
        /// Passed through to the native self-learning ratio alongside radius and speed.
        /// </summary>
        public double StudyRatio;//学习系数

        /// <summary>
        /// 补偿信息,将新信息加载系统中
        /// </summary>
        public unsafe QECParamGroup* QECParamGroups;
    }

    /// <summary>
    /// Sequential layout by default; QuadrantError is a fixed array of four, one value per
    /// quadrant.
    /// </summary>
    public struct QECAdjustParam
    {
        /// <summary>
        /// Int indices precede the doubles, so the native side sees padding before Abscissa under
        /// default packing.
        /// </summary>
        public int HorizontalIndex;

        public int VerticalIndex;

        public double Abscissa;
        public double Ordinate;

        /// <summary>
        /// 测试半径
        /// </summary>
        public double TestRadius;

        /// <summary>
        /// 测试速度
        /// </summary>
        public double TestSpeed;

        /// <summary>
        /// 象限误差
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public double[] QuadrantError;
    };

    /// <summary>
    /// 误差错误定义
    /// </summary>
    public enum QECDATAINFO
    {
        /// <summary>
        /// 无错误
        /// </summary>
        NoError = 0x00,
        /// <summary>
        /// Newer names of NoError.
        /// </summary>
        QECDATAINFO_SUCCESS = NoError,
        DATAINFO_OK = NoError,
        /// <summary>
        /// [SPD_RS_ConditionErr] 研究条件错误
        /// </summary>
        SPD_RS_ConditionErr = 1000,
        /// <summary>
        /// [SPD_ParamGroup_Empty] 参数组为空
        /// </summary>
        SPD_ParamGroup_Empty = 1001,
        /// <summary>
        /// [SPD_File_OpenFailed] 打开文件失败
        /// </summary>
        SPD_File_OpenFailed = 1002,
        /// <summary>
        /// [SPD_File_WriteFailed] 写文件失败
        /// </summary>
        SPD_File_WriteFailed = 1003,
        /// <summary>
        /// [SPD_File_ReadFailed] 读文件失败
        /// </summary>
        SPD_File_ReadFailed = 1004
    }
}
