using netHole;

namespace netModel.netHole
{
    /// <summary>
    /// 门洞的尺寸与位置 (netMap 的门洞标注读它们)
    /// </summary>
    public partial class CBaseDoorHole
    {
        private CDoorHoleParam DoorHoleParam => ParamObj as CDoorHoleParam;

        /// <summary>
        /// 门洞离所在边的距离 (参数的 DistanceToDirection)
        /// </summary>
        public double XDistance
        {
            get { return DoorHoleParam == null ? 0 : DoorHoleParam.DistanceToDirection; }
        }

        /// <summary>
        /// 门洞宽 (参数的 Width)
        /// </summary>
        public double Width
        {
            get { return DoorHoleParam == null ? 0 : DoorHoleParam.Width; }
        }

        /// <summary>
        /// 门洞高 (参数的 Length)
        /// </summary>
        public double Height
        {
            get { return DoorHoleParam == null ? 0 : DoorHoleParam.Length; }
        }

        /// <summary>
        /// 中间门洞的位置
        /// </summary>
        public double MidPosition { get; set; }

        /// <summary>
        /// 中间门洞的宽
        /// </summary>
        public double MidPositionWidth { get; set; }

        /// <summary>
        /// 拉手所在的角 (netMap 的 DoorHandleExistChType)
        /// </summary>
        public int LocalCornersType { get; set; }

        /// <summary>
        /// 中间门洞所在的位置 (netMap 的 MidDoorHoleType)
        /// </summary>
        public int MidLocalCornersType { get; set; }
    }
}
