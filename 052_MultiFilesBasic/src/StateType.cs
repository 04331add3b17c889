namespace MultiFilesBasic
{
    /// <summary>
    /// 机台状态的枚举类
    /// </summary>
    public enum StateType
    {
        /// <summary>
        /// 0 无料工作台，待机
        /// </summary>
        NoProcess,
        /// <summary>
        /// 1 有料工作台，等待进行下一步操作
        /// </summary>
        Wait,
        /// <summary>
        /// 2 正在上料（包括在工作台上并且还在工作台没推进机台里）
        /// </summary>
        LoadMCompleted,
        /// <summary>
        /// 3 加工中
        /// </summary>
        Processing,
        /// <summary>
        /// 4 正在下料
        /// </summary>
        UnloadMCompleted,
        /// <summary>
        /// 5 已下料并收回 
        /// </summary>
        Completed,
        /// <summary>
        /// 6 暂停状态
        /// </summary>
        PauseProcess,
        /// <summary>
        /// 7 机台加工异常，弃用该机台未使用中停止加工的触碰按钮
        /// </summary>
        Abnormal,
        /// <summary>
        /// 8 背面加工中
        /// </summary>
        BackProcessing,
        /// <summary>
        /// 9 背面加工异常
        /// </summary>
        BackAbnormal,
        /// <summary>
        /// 10 背面加工完成
        /// </summary>
        BackCompleted,
        /// <summary>
        /// 11 贴膜加工中
        /// </summary>
        LabelProcessing,
        /// <summary>
        /// 12 贴膜加工异常
        /// </summary>
        LabelAbnormal,
        /// <summary>
        /// 13 贴膜加工完成
        /// </summary>
        LabelCompleted,
        /// <summary>
        /// 14 正面非首次加工中
        /// </summary>
        FrontProcessing,
        /// <summary>
        /// 15 正面非首次加工异常
        /// </summary>
        FrontAbnormal,
        /// <summary>
        /// 16 正面非首次加工完成
        /// </summary>
        FrontCompleted,
        /// <summary>
        /// 17 正在上料（推动工作台）
        /// </summary>
        LoadProcessing,
        /// <summary>
        /// 18 正在下料（推动工作台）
        /// </summary>
        UnloadProcessing,
        /// <summary>
        /// 19 多刀_切割路径传输完成
        /// </summary>
        Cut1TransferCompleted,
        /// <summary>
        /// 20 多刀_切割路径传输完成
        /// </summary>
        Cut2TransferCompleted,
        /// <summary>
        /// 21 多刀_1刀上料完毕
        /// </summary>
        Cut1LoadCompleted,
        /// <summary>
        /// 22 多刀_2刀上料完毕
        /// </summary>
        Cut2LoadCompleted,
        /// <summary>
        /// 23 多刀_1刀加工完成
        /// </summary>
        Cut1ProcessCompleted,
        /// <summary>
        /// 24 多刀_2刀加工完成
        /// </summary>
        Cut2ProcessCompleted,
        /// <summary>
        /// 25 多刀_1刀下料完成
        /// </summary>
        Cut1UnloadCompleted,
        /// <summary>
        /// 26 多刀_2刀下料完成
        /// </summary>
        Cut2UnloadCompleted,
        /// <summary>
        /// 27 多刀_1刀上料中
        /// </summary>
        Cut1Loading,
        /// <summary>
        /// 28 多刀_2刀上料中
        /// </summary>
        Cut2Loading,
        /// <summary>
        /// 29 多刀_1刀加工中
        /// </summary>
        Cut1Processing,
        /// <summary>
        /// 30 多刀_2刀加工中
        /// </summary>
        Cut2Processing,
        /// <summary>
        /// 31 多刀_1刀异常
        /// </summary>
        Cut1ProcessError,
        /// <summary>
        /// 32 多刀_2刀异常
        /// </summary>
        Cut2ProcessError,
    }
}
