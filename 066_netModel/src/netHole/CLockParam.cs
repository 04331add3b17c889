using System;
using netModel.netG;
using netModel.netHole;
using netToolLib;

namespace netHole
{
    /// <summary>
    /// Lock pocket parameters. The pocket has a wide part and a narrow part, with separate shallow
    /// and deep depths.
    /// </summary>
    [Serializable]
    public class CLockParam : BaseGuideParam
    {
        /// <summary>
        /// 当前机床
        /// </summary>
        public string MachineId { get; set; }

        /// <summary>
        /// X偏移距
        /// </summary>
        public double XOffset { get; set; }

        /// <summary>
        /// Y偏移距
        /// </summary>
        public double YOffset { get; set; }

        /// <summary>
        /// x镜像
        /// </summary>
        public bool IsMirrorX { get; set; }

        /// <summary>
        /// y镜像
        /// </summary>
        public bool IsMirrorY { get; set; }

        /// <summary>
        /// 当前操作面
        /// </summary>
        public OperatePlaneFlags CurFace { get; set; } = OperatePlaneFlags.Up;

        /// <summary>
        /// 箭头面
        /// </summary>
        public OperatePlaneFlags ArrowFace { get; set; } = OperatePlaneFlags.Right;

        /// <summary>
        /// 方向面
        /// </summary>
        public OperatePlaneFlags DirectionFace { get; set; } = OperatePlaneFlags.Back;

        /// <summary>
        /// 与方向面的距离
        /// </summary>
        public double DistanceForDirectionFace;

        /// <summary>
        /// 与箭头面的距离
        /// </summary>
        public double DistanceForArrowFace;

        /// <summary>
        /// 浅锁胆深度
        /// </summary>
        public double ShallowDepth = 3;

        /// <summary>
        /// 深锁胆深度
        /// </summary>
        public double DeepDepth = 6;

        /// <summary>
        /// 宽的离边
        /// </summary>
        public double DepthLeave = 0;

        /// <summary>
        /// 宽的长度
        /// </summary>
        public double WideLength = 50;

        /// <summary>
        /// 窄的长度
        /// </summary>
        public double NarrowLength = 50;

        /// <summary>
        /// 宽的宽度
        /// </summary>
        public double WideWidth = 8;

        /// <summary>
        /// 窄的宽度
        /// </summary>
        public double NarrowWidth = 4;

        /// <summary>
        /// 是否五轴加工
        /// </summary>
        [Obsolete()]
        public bool IsBackFace = false;

        /// <summary>
        /// 是否斜面
        /// </summary>
        public bool IsOblique;

        /// <summary>
        /// 斜锁胆制作方式
        /// </summary>
        public int ObliqueCraftType;

        /// <summary>
        /// 斜锁胆上切深(量长)
        /// </summary>
        public double ObliqueDepth = 0;

        /// <summary>
        /// 斜锁胆下切垮度(量宽)
        /// </summary>
        public double ObliqueLength = 0;

        /// <summary>
        /// 刀具号
        /// </summary>
        public string ToolNum = string.Empty;

        /// <summary>
        /// 是否需要加工
        /// </summary>
        public bool IsProcess = true;

        /// <summary>
        /// 生成机床刀路时，箭头面在机床上的方向
        /// </summary>
        public LockDirection Direction;

        /// <summary>
        /// Identifies this parameter set as a Lock for code that dispatches on ObjectType.
        /// </summary>
        public override CamObjectType ObjectType { get { return CamObjectType.Lock; } }
    }
}
