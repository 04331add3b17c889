using System;
using netModel.netG;
using netModel.netHole;

namespace netHole
{
    /// <summary>
    /// Parameters for a door hole or pocket. Its position is measured from the arrow face and the
    /// direction face.
    /// </summary>
    [Serializable]
    public class CDoorHoleParam : BaseParam3D
    {
        /// <summary>
        /// 机床ID
        /// </summary>
        public string MachineId { get; set; }

        /// <summary>
        /// 铣刀Id
        /// </summary>
        public string MillingId { get; set; }

        /// <summary>
        /// 离箭头面的距离
        /// </summary>
        public double DistanceToArrowFace = 100d;

        /// <summary>
        /// 离方向面的距离
        /// </summary>
        public double DistanceToDirection = 100d;

        /// <summary>
        /// 半径
        /// </summary>
        public double Radius = 8d;

        /// <summary>
        /// 长度
        /// </summary>
        public double Length = 20d;

        /// <summary>
        /// 宽度
        /// </summary>
        public double Width = 20d;

        /// <summary>
        /// 深度
        /// </summary>
        public double Depth = 5d;

        /// <summary>
        /// 是否需要在中间
        /// </summary>
        public bool NeedInMiddle;

        /// <summary>
        /// Reported as a plain Hole object type, although this class also carries length and width.
        /// </summary>
        public override CamObjectType ObjectType => CamObjectType.Hole;
    }
}
