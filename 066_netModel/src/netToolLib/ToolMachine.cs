
namespace netToolLib
{
    #region os inner的枚举

    /// <summary>
    /// Values 0 to 6 match the first seven members of ToolMachineFaceEnum, so a cast between the
    /// two keeps the face.
    /// </summary>
    public enum OperatePlaneFlags
    {
        None = 0,
        Front = 1, Back = 2, Left = 3, Right = 4, Up = 5, Down = 6
    }

    #endregion

    #region 压块的枚举

    /// <summary>
    /// 0-没有压块，1-同加工用压块，2-与刀具同侧压紧随刀移动，3-压梳与刀具平行方向压紧不能按层改变（直线封边），4-购买模块压块压梳不允许XY方向移动只允许Z方向压紧
    /// </summary>
    public enum PressMethodType
    {
        /// <summary>
        /// The summary lists only values 0 to 4; members 5 to 7 are explained inline.
        /// </summary>
        None = 0, SameAsTool = 1, MoveByTool = 2, MovePress = 3, DownPalletNearPaw = 4,
        MotionLessPressDoubleDrill = 5,//双钻(两个钻水平一样高)
        MotionLessPressSingleDrill = 6,//单钻
        NoPress = 7,//不压块
    };

    /// <summary>
    /// 不压-0,
    /// 输送板&吸压钻卡盘压紧X向-1,
    /// 输送板&吸压钻卡盘压紧Y向-2,
    /// 单钻卡盘压紧X向-3,
    /// 单钻卡盘压紧Y向-4,
    /// 上通压板X长-5,
    /// 上通压板Y长-6,
    /// 上通压板X短-7,
    /// 上通压板Y短-8,
    /// 上通压板Z长-9,
    /// Z压杆及下通压板-10,
    /// 开铰机X轴输送板压紧-11,
    /// 开铰机Y轴输送板压紧-12
    /// </summary>
    public enum PressTypeEnum
    {
        /// <summary>
        /// The summary values and names do not line up with the members here, so use the member
        /// values, not the summary.
        /// </summary>
        None = 0, VC = 1,
        HR_D = 2, HR_U = 3, HR_L = 4, HR_R = 5,
        UZ = 6, UZ_HR_H = 7, UZ_HR_V = 8,
        DZ = 9,
        SD = 10,
        XSawPress = 11,
        YSawPress = 12,
        FixedRoller_LR = 13
    };

    #endregion

    public enum ToolMachineFaceEnum
    {
        /// <summary>
        /// 7 to 10 combine Up with one side face and 11 to 14 combine Down, with sides in the order
        /// Front, Back, Left, Right.
        /// </summary>
        None = 0,
        Front = 1,
        Back = 2,
        Left = 3,
        Right = 4,
        Up = 5,
        Down = 6,
        UpFront = 7, UpBack = 8, UpLeft = 9, UpRight = 10,
        DownFront = 11, DownBack = 12, DownLeft = 13, DownRight = 14
    }
}
