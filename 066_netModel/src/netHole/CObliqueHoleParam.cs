using System;
using netDxf;
using netToolLib;

namespace netHole
{
    /// <summary>
    /// 创建斜孔时所需的参数
    /// </summary>
    [Serializable]
    public class CObliqueHoleParam
    {
        /// <summary>
        /// 基准点位于直边的哪一端
        /// </summary>
        public int ReferencePoint;

        /// <summary>
        /// 当前操作面
        /// </summary>
        public OperatePlaneFlags CurFace = OperatePlaneFlags.Up;

        /// <summary>
        /// 高度基准面
        /// </summary>
        public OperatePlaneFlags ZReferenceFace = OperatePlaneFlags.Down;

        /// <summary>
        /// 斜底边
        /// </summary>
        public OperatePlaneFlags ObliqueBottomFace = OperatePlaneFlags.Left;

        /// <summary>
        /// 加工方向
        /// </summary>
        public OperatePlaneFlags ObliqueBottomFace2;

        /// <summary>
        /// 是否需要加工
        /// </summary>
        public bool IsProcess = true;

        /// <summary>
        /// 底边顺时针顺序的时候的顺逆
        /// </summary>
        public int IsClockWiseBottom;

        /// <summary>
        /// 顺逆
        /// </summary>
        public bool IsClockWise = true;

        /// <summary>
        /// 机床ID
        /// </summary>
        public string MachineId { get; set; }

        /// <summary>
        /// 孔直径
        /// </summary>
        public double Diameter = 8;

        /// <summary>
        /// 孔深度
        /// </summary>
        public double Depth = 25;

        /// <summary>
        /// X偏移距
        /// </summary>
        public double XOffset;

        /// <summary>
        /// Y偏移距
        /// </summary>
        public double YOffset;

        /// <summary>
        /// 到基准直边的距离
        /// </summary>
        public double DistanceRefPoint;

        /// <summary>
        /// 离基准面的Z坐标
        /// </summary>
        public double ZCoor;

        /// <summary>
        /// y镜像
        /// </summary>
        public bool IsYMirror;

        /// <summary>
        /// x镜像
        /// </summary>
        public bool IsXMirror;

        /// <summary>
        /// 应用于同一面倾斜
        /// </summary>
        public bool IsFromObliquePlane;

        /// <summary>
        /// 多孔分布
        /// </summary>
        public int Count = 1;

        /// <summary>
        /// 间距
        /// </summary>
        public double IntervalSpace = 32;

        /// <summary>
        /// Maps a side face to the opposite side face: Front and Back swap, and Left and Right
        /// swap. Any other face, such as Up or Down, is returned unchanged.
        /// </summary>
        public static OperatePlaneFlags GetObliqueFaceFromBottomOrTop(OperatePlaneFlags obliqueBottomFace)
        {
            switch (obliqueBottomFace)
            {
                // Example: Front returns Back.
                case OperatePlaneFlags.Front: return OperatePlaneFlags.Back;
                case OperatePlaneFlags.Back: return OperatePlaneFlags.Front;
                case OperatePlaneFlags.Left: return OperatePlaneFlags.Right;
                case OperatePlaneFlags.Right: return OperatePlaneFlags.Left;
                // Faces other than the four sides have no opposite here, so the input comes back
                // as is.
                default: return obliqueBottomFace;
            }
        }

        /// <summary>
        /// 离当前操作面的Z深度
        /// </summary>
        public double DepthLeave { get; set; } = 0;

        /// <summary>
        /// 创建横孔，1：是，0：否
        /// </summary>
        public bool IsCreateHorizontal = true;

        /// <summary>
        /// 刀具号
        /// </summary>
        public string ToolNum = "";

        /// <summary>
        /// 是否自定义斜边
        /// </summary>
        public bool IsHypotenuseCustomize { set; get; } = false;

        /// <summary>
        /// 自定义斜边的起点和终点
        /// </summary>
        public Tuple<Vector2, Vector2> HypotenuseStartEndPoint
        {
            // Left null unless it is set. It is meant to be used together with
            // IsHypotenuseCustomize.
            set; get;
        }
    }
}
