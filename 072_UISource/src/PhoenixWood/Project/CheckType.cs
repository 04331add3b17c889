using Obledex.Phoenix.DeviceManager;
using Obledex.Phoenix.MotionControl;

namespace PhoenixWood.Project
{
    /// <summary>
    /// 检查方法
    /// </summary>
    public enum CheckType
    {
        /// <summary>
        /// 枚举
        /// </summary>
        Check_Enum,// {0,0;1,1}
        /// <summary>
        /// 大于小于
        /// </summary>
        Check_L_G, // {G = 0, L= 12.4}
        /// <summary>
        /// 大于等于 小于等于
        /// </summary>
        Check_LE_GE, // {LE = 0, GE= 12.4}

        /// <summary>
        /// 大于小于等于
        /// </summary>
        Check_L_GE, // {L = 0, GE= 12.4}

        /// <summary>
        /// 大于等于小于
        /// </summary>
        Check_LE_G, // {LE = 0, G= 12.4}

        /// <summary>
        /// 方法
        /// </summary>
        Check_Func,// {CheckSafyPosition}
    }

}
