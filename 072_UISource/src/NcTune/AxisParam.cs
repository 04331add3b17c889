using Newtonsoft.Json;

namespace NcTune
{
    /// <summary>
    /// 轴类型
    /// </summary>
    public enum AxisType
    {
        Physical, // 物理轴，直线轴
        Rotary,   // 物理轴，旋转轴
        Spindle,  // 主轴
    };
    
    /// <summary>
    /// 轴运动模式
    /// </summary>
    public enum MotionMode
    {
        Pos, // 位置模式
        Velocity, // 速度模式
        Torque,   // 力矩模式
        Posing,    // 定位模式
        /// <summary>
        /// Invalid is pinned to 0xff (255), apart from the consecutive modes 0 to 3, so adding a
        /// new mode does not shift its value.
        /// </summary>
        Invalid =0xff    // 无效模式
    };

    
}
