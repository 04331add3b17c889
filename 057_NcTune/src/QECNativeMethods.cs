/*
 * Declares the managed side of the QECAlgorithm native library used for quadrant error
 * compensation learning: static P/Invoke entry points plus the structs and enums they exchange. A
 * caller first obtains an algorithm handle from C_GetQECAlgorithm, and every other entry point
 * takes that handle as its first argument. All imports use the Cdecl convention, and bool results
 * are marshalled as one byte. Settings, study setup, G-code generation and eigenvalue or
 * compensation queries then work on the state held behind that handle. Struct field order defines
 * the native layout, so reordering fields changes what native code reads.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace NcTune
{
    /// <summary>
    /// 原生调用
    /// </summary>
    public static class QECNativeMethods
    {
        #region 变量

        /// <summary>
        /// Bare library name shared by every import here; the runtime adds the platform's prefix or
        /// extension when probing, such as QECAlgorithm.dll on Windows.
        /// </summary>
        private const string DLLNAME = "QECAlgorithm";


        #endregion

        #region 函数

        /// <summary>
        /// 获取象限算法对象的指针,只在加载动态库中调用
        /// </summary>
        [DllImport(DLLNAME, BestFitMapping = false, CallingConvention = CallingConvention.Cdecl, EntryPoint = "C_GetQECAlgorithm")]
        public static extern IntPtr C_GetQECAlgorithm();

        /// <summary>
        /// 设置采集周期
        /// </summary>
        [DllImport(DLLNAME, BestFitMapping = false, CallingConvention = CallingConvention.Cdecl, EntryPoint = "C_SetT")]
        public static extern void C_SetT(IntPtr handle, double nT);


        ///<summary>
        /// 切换算法类型
        ///</summary>
        [DllImport(DLLNAME, BestFitMapping = false, CallingConvention = CallingConvention.Cdecl, EntryPoint = "C_SetStudyAlgorichmType")]
        public static extern void C_SetStudyAlgorichmType(IntPtr handle, int nType);

        ///<summary>
        /// 设置QEC自学习时间
        ///</summary>
        [DllImport(DLLNAME, BestFitMapping = false, CallingConvention = CallingConvention.Cdecl, EntryPoint = "C_SetQECSelfLearningTime")]
        public static extern void C_SetQECSelfLearningTime(IntPtr handle, int nQECSelfLearningTime);

        ///<summary>
        /// 设置QEC自学习系数比
        ///</summary>
        [DllImport(DLLNAME, BestFitMapping = false, CallingConvention = CallingConvention.Cdecl, EntryPoint = "C_SetQECSelfLearningRatio")]
        public static extern void C_SetQECSelfLearningRatio(IntPtr handle, double nQECCompValueRatio);

        /// <summary>
        /// 获取四象限面积误差
        /// The native side fills pnAngle_ and pnError, which must hold nCount values each.
        /// </summary>
        [DllImport(DLLNAME, BestFitMapping = false, CallingConvention = CallingConvention.Cdecl, EntryPoint = "C_GetQuadrantsAreaError")]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool C_GetQuadrantsAreaError(IntPtr handle, IntPtr pnSendPos, IntPtr pnFeedPos,
                                                          Int32 nCount, double nRadius, ref Point3D nStartPos, [Out] double[] pnAngle_, [Out] double[] pnError, ref Int32 nDataCount);

        /// <summary>
        /// 获取一组自学习代码
        /// </summary>
        [DllImport(DLLNAME, BestFitMapping = false, CallingConvention = CallingConvention.Cdecl, EntryPoint = "C_GenerateFrameGCode")]
        [return: MarshalAs(UnmanagedType.I1)]
        public unsafe static extern bool C_GenerateFrameGCode(IntPtr handle, double MaxRadius, double nSpeed, Point3D* StartPosition, bool bSingleAxis, IntPtr CodePtr, USERNAME userName);


        ///<summary>
        /// 初始化研究参数
        ///</summary>
        [DllImport(DLLNAME, BestFitMapping = false, CallingConvention = CallingConvention.Cdecl, EntryPoint = "C_InitStudyParam")]
        public static extern void C_InitStudyParam(IntPtr handle,ref TargetError targetError, ref Point3D StartPos, double[] pBacklash, Int32 nBacklashSize,
                                    double[] pBacklashTime, Int32 nBacklashTimeSize, StudyDataType nType);

        /// <summary>
        /// 计算圆弧限制速度
        /// </summary>
        [DllImport(DLLNAME, BestFitMapping = false, CallingConvention = CallingConvention.Cdecl, EntryPoint = "C_CaluArcLimitSpeed")]
        public static extern double C_CaluArcLimitSpeed(IntPtr handle, double nRadius, double nRefArcSpeed);

        /// <summary>
        /// 设置当前研究的半径和速度
        /// </summary>
        [DllImport(DLLNAME, BestFitMapping = false, CallingConvention = CallingConvention.Cdecl, EntryPoint = "C_SetCurStudyRadiusAndSpeed")]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool C_SetCurStudyRadiusAndSpeed(IntPtr handle, double nRadius, double nSpeed);

        /// <summary>
        /// 重置象限误差判读状态标志
        /// </summary>
        [DllImport(DLLNAME, BestFitMapping = false, CallingConvention = CallingConvention.Cdecl, EntryPoint = "C_ResetQECAdjustFlag")]
        public static extern void C_ResetQECAdjustFlag(IntPtr handle);

        ///<summary>
        /// 生成自学习代码
        ///</summary>
        [DllImport(DLLNAME, BestFitMapping = false, CallingConvention = CallingConvention.Cdecl, EntryPoint = "C_GenerateStudyGCode")]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool C_GenerateStudyGCode(IntPtr handle, IntPtr strCode, USERNAME userName);

        ///<summary>
        /// 初始化学习步数
        ///</summary>
        [DllImport(DLLNAME, BestFitMapping = false, CallingConvention = CallingConvention.Cdecl, EntryPoint = "C_InitMainAndCurStep")]
        public static extern void C_InitMainAndCurStep(IntPtr handle);

        /// <summary>
        /// 获取学习信息
        /// </summary>
        [DllImport(DLLNAME, BestFitMapping = false, CallingConvention = CallingConvention.Cdecl, EntryPoint = "C_GetStudyRadioInfo")]
        public unsafe static extern double C_GetStudyRadioInfo(IntPtr handle, Int32* nMainStep, Int32* nCurStepTimes);

        ///<summary>
        /// 获取象限当前特征值
        ///</summary>
        [DllImport(DLLNAME, BestFitMapping = false, CallingConvention = CallingConvention.Cdecl, EntryPoint = "C_GetCurEigenValue")]
        public static extern Int32 C_GetCurEigenValue(IntPtr handle, IntPtr eigenValueGroup);

        ///<summary>
        /// 取得当前采样类型
        ///</summary>
        [DllImport(DLLNAME, BestFitMapping = false, CallingConvention = CallingConvention.Cdecl, EntryPoint = "C_GetCollectDataType")]
        public static extern CollectDataType C_GetCollectDataType(IntPtr handle);

        /// <summary>
        /// 设置当前采样类型
        /// </summary>
        [DllImport(DLLNAME, BestFitMapping = false, CallingConvention = CallingConvention.Cdecl, EntryPoint = "C_SetCollectDataType")]
        public static extern void C_SetCollectDataType(IntPtr handle, CollectDataType nCollectDataType);

        ///<summary>
        /// 比较特征值并找出补偿区域
        ///</summary>
        [DllImport(DLLNAME, BestFitMapping = false, CallingConvention = CallingConvention.Cdecl, EntryPoint = "C_GetFindCompensateArea")]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool C_GetFindCompensateArea(IntPtr handle);
        ///<summary>
        /// 调整位置环和速度环的补偿值
        ///</summary>
        [DllImport(DLLNAME, BestFitMapping = false, CallingConvention = CallingConvention.Cdecl, EntryPoint = "C_AdjustSpdFeedParam")]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool C_AdjustSpdFeedParam(IntPtr handle, IntPtr pQECParamGroup, ref Boolean bAllAdjustOk, double[] pCspdData, UInt32 nCspdCount, double[] pFspdData, UInt32 nFspdCount);
        ///<summary>
        /// 设置位置环值
        ///</summary>
        [DllImport(DLLNAME, BestFitMapping = false, CallingConvention = CallingConvention.Cdecl, EntryPoint = "C_SetQECFeedPos")]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool C_SetQECFeedPos(IntPtr handle, double[] pnFeedPos, UInt32 nFeedPosCount);
        ///<summary>
        /// 设置速度环值
        ///</summary>
        [DllImport(DLLNAME, BestFitMapping = false, CallingConvention = CallingConvention.Cdecl, EntryPoint = "C_SetQECSendPos")]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool C_SetQECSendPos(IntPtr handle, double[] pnSendPos, UInt32 nSendPosCount);
        ///<summary>
        /// 取得象限误差特征值
        ///</summary>
        [DllImport(DLLNAME, BestFitMapping = false, CallingConvention = CallingConvention.Cdecl, EntryPoint = "C_GetEigenValue")]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool C_GetEigenValue(IntPtr handle, IntPtr eigenValueGroup);
        ///<summary>
        ///获取误差区域特征误差
        ///</summary>
        [DllImport(DLLNAME, BestFitMapping = false, CallingConvention = CallingConvention.Cdecl, EntryPoint = "C_FindQuardrantsErrorArea")]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern Boolean C_FindQuardrantsErrorArea(IntPtr handle, Int32[] areaPoint);
        ///<summary>
        /// 读取当前学习次数
        ///</summary>
        [DllImport(DLLNAME, BestFitMapping = false, CallingConvention = CallingConvention.Cdecl, EntryPoint = "C_GetCurStepTimes")]
        public static extern Int32 C_GetCurStepTimes(IntPtr handle);
        #endregion
    }


    /// <summary>
    /// 结构体
    /// </summary>
    public struct QECParamGroup
    {
        /// <summary>
        /// 补偿长度
        /// </summary>
        public double CompLength;

        /// <summary>
        /// 切换时间
        /// </summary>
        public double DelayTime;

        /// <summary>
        /// 延迟长度
        /// </summary>
        public Int32 Delay;

        /// <summary>
        /// 升降类型
        /// </summary>
        public Int32 RiseType;

        /// <summary>
        /// 升起时间
        /// </summary>
        public Int32 RiseTime;
        
        /// <summary>
        /// 保持时间
        /// </summary>
        public Int32 KeepTime;
        
        /// <summary>
        /// 补偿比
        /// </summary>
        public double CompValue;

        /// <summary>
        /// Fields are laid out in sequence with natural alignment: CompLength at 0, DelayTime 8,
        /// Delay 16, RiseType 20, RiseTime 24, KeepTime 28, CompValue 32, this field 40 and
        /// AttenuationTConst 48, for 56 bytes in all. QECInfoData points at this type and
        /// QECParamGroupEx embeds four of it, so adding, removing or retyping a field moves every
        /// later offset.
        /// </summary>
        public double AttenuationCoeff;

        /// <summary>
        /// Last field; it ends the struct at 56 bytes with no trailing padding, since every field
        /// is already aligned.
        /// </summary>
        public double AttenuationTConst;
    }

    /// <summary>
    /// Pairs one radius and speed with four QECParamGroup values stored inline by the ByValArray
    /// marshalling, so 16 + 4 × 56 = 240 bytes natively. Because of that array, the struct is not
    /// blittable, so the marshaller copies it instead of pinning it. ParamGroup is expected to hold
    /// four elements.
    /// </summary>
    public struct QECParamGroupEx
    {
        /// <summary>
        /// 半径
        /// </summary>
        public Double Radius;
        /// <summary>
        /// 速度
        /// </summary>
        public Double Speed;
        /// <summary>
        /// 结构体
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public QECParamGroup[] ParamGroup;
    }


    /// <summary>
    /// Four doubles at offsets 0, 8, 16 and 24, for 32 bytes, giving the lower and upper radius and
    /// speed bounds that StudyCondition carries as CircleArea.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct StudyDataArea
    {
        /// <summary>
        /// Radius bounds precede speed bounds; keep this order, because the layout is sequential.
        /// </summary>
        public double MinRadius;
        public double MaxRadius;

        public double MinSpeed;
        public double MaxSpeed;
    }

    /// <summary>
    /// One radius/speed pair of 16 bytes; FixedCircleGroup.RunCircles points at a contiguous array
    /// of these, with FixedCircleGroup.Count giving how many.
    /// </summary>
    public struct RunCircle
    {
        public double Radius;
        public double Speed;
    }
    /// <summary>
    /// Bundles the whole learning setup: the radius/speed area, the fixed circle list and the
    /// target errors. FixedCircleGroup is held by value, but it only carries a raw pointer to its
    /// RunCircle array. Copying a StudyCondition therefore copies the pointer, not the circles, and
    /// the pointed-to memory has to stay valid while any copy is in use.
    /// </summary>
    public struct StudyCondition
    {
        public StudyDataArea CircleArea;
        /// <summary>
        /// Embedded by value; its RunCircles pointer sits at offset 32 within it, after three
        /// doubles and two ints.
        /// </summary>
        public FixedCircleGroup FixedCircleGroup;
        public TargetError TargetError;
    }
    /// <summary>
    /// Two doubles, 16 bytes; C_InitStudyParam takes one by ref and StudyCondition embeds one, so
    /// both rely on the DeltaError-then-SharpError order.
    /// </summary>
    public struct TargetError
    {
        public Double DeltaError;

        public Double SharpError;
    }
    /// <summary>
    /// Explicit values fix RADIUS at 0 and SPEED at 1, so an int taken from elsewhere maps onto a
    /// member without depending on declaration order.
    /// </summary>
    public enum SelfAdaptionType
    {
        RADIUS = 0,
        SPEED = 1
    }
    /// <summary>
    /// Area and FixedCycle are the only distinct modes; OptimalDistribution and StudyMode_Fast are
    /// aliases that share their values. A switch therefore cannot list both a name and its alias,
    /// and Enum.ToString for 0 or 1 may return either name.
    /// </summary>
    public enum StudyMode
    {
        Area = 0,//区域
        FixedCycle = 1,//固定圆
        /// <summary>
        /// Newer names: learning over the radius/speed area with optimally spread circles, and the fast
        /// (fixed circle list) learning.
        /// </summary>
        OptimalDistribution = Area,
        StudyMode_Fast = FixedCycle,
        /// <summary>
        /// Count equals the number of distinct modes, so a loop from 0 to Count - 1 visits Area and
        /// FixedCycle; Count itself is not a mode.
        /// </summary>
        Count = 2,
    }
    /// <summary>
    /// Passed as nType to C_InitStudyParam; the explicit values 0, 1 and 2 reach native code as a
    /// plain int.
    /// </summary>
    public enum StudyDataType
    {
        SingleAxis = 0,//单轴4个象限独立学习
        TrueCycle = 1,//圆轨迹4个象限一起学习
        BackLash = 2//反向间隙学习
    }
    /// <summary>
    /// 使用用户信息
    /// </summary>
    public enum USERNAME
    {
        /// <summary>
        /// FA
        /// </summary>
        PHOENIX,
        /// <summary>
        /// 钢卷
        /// </summary>
        NK300,
    }
    /// <summary>
    /// 使用用户信息
    /// </summary>
    public enum UserName
    {
        /// <summary>
        /// Same numbering as USERNAME (PHOENIX 0, NK300 1), so casting one to the other keeps the
        /// member; the native calls in this file take USERNAME, not this type.
        /// </summary>
        PHOENIX = 0,
        NK300 = 1,
    }
    /// <summary>
    /// 学习状态
    /// </summary>
    public enum StudyState_V3
    {
        //固定圆学习开始
        FixedCycleStudyStart,
        //生成学习代码
        GenerateCode,
        //开始学习
        StartCode,
        //速度前馈学习结束
        SpeedFeedStudyFinish,
        /// <summary>
        /// Newer name of SpeedFeedStudyFinish (learning done, also the idle state).
        /// </summary>
        StudyState_Accomplished = SpeedFeedStudyFinish
    }
    /// <summary>
    /// Numbering starts at 1, so default(TaskState), for example an unset field, is 0 and matches
    /// no member, not even Idle.
    /// </summary>
    public enum TaskState
    {
        Idle = 1,
        Starting = 2,
        Running = 3,
        Pausing = 4,
        Paused = 5,
        Stopping = 6
    }

    /// <summary>
    /// 波形数据采集类型
    /// </summary>
    public enum CollectDataType : int
    {
        /// <summary>
        /// 反向间隙前
        /// </summary>
        COLLECT_DATA_BEFORE_REVERSE = 0x1,
        /// <summary>
        /// 反向间隙中
        /// </summary>
        COLLECT_DATA_IN_REVERSE = 0x2,
        /// <summary>
        /// 位置数据 (positions only; the later runs of a circle)
        /// </summary>
        AposData = 0x4,
        /// <summary>
        /// 位置和速度数据 (positions and speeds; the first run of a circle)
        /// </summary>
        AposSpeedData = 0x8
    }


}
