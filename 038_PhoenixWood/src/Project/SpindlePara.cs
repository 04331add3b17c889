/*
 * Declares three integer spindle settings used after tapping. Each is marked as a Control
 * parameter, and the class holds no logic of its own.
 */
using Obledex.Phoenix.Framework;

namespace PhoenixWood.Project {
    public class SpindlePara : SerializableObjectBase {
        /// <summary>
        /// 攻丝后主轴指令零速检出时间
        /// </summary>
        [Param("Control")]
        public int ZeroReachDetectTime { get; set; }
        /// <summary>
        /// 攻丝后主轴指令最大速度到达检出时间
        /// </summary>
        [Param("Control")]
        public int SMaxReachDetectTime { get; set; }
        /// <summary>
        /// 攻丝后主轴指令加减速延时
        /// </summary>
        [Param("Control")]
        public int SR { get; set; }
    }
}
