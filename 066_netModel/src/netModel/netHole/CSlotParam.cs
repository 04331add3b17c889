using System;
using netToolLib;
using netDxf;
using netDxf.Tables;

using netModel.netG;
using netHole;

namespace netModel.netHole
{
    /// <summary>
    /// 槽参数
    /// </summary>
    [Serializable]
    public class CSlotParam 
    {
        /// <summary>
        /// 面
        /// </summary>
        public OperatePlaneFlags Face;

        /// <summary>
        /// 当前面
        /// </summary>
        public OperatePlaneFlags CurFace { get; set; } = OperatePlaneFlags.Up;
        /// <summary>
        /// 箭头方向
        /// </summary>
        public OperatePlaneFlags ArrowFace { get; set; } = OperatePlaneFlags.Right;
        /// <summary>
        /// 方向
        /// </summary>
        public OperatePlaneFlags Direction { get; set; } = OperatePlaneFlags.Back;
        /// <summary>
        /// 顺孔位
        /// </summary>
        public bool IsClockWise = true;

        /// <summary>
        /// 间距
        /// </summary>
        public double Offset;
        /// <summary>
        /// 左倒刺槽长 mm
        /// </summary>
        public double BuckleLenL;
        /// <summary>
        /// 右倒刺槽长 mm
        /// </summary>
        public double BuckleLenR;
        /// <summary>
        /// 宽
        /// </summary>
        public double Width;
        /// <summary>
        /// 深度
        /// </summary>
        public double Depth;
        /// <summary>
        /// 创建竖槽
        /// </summary>
        public bool IsVertical = true;

        /// <summary>
        /// 半径
        /// </summary>
        public double Radius;

        /// <summary>
        /// 正转0，反转1
        /// </summary>
        public int ForwardOrBackwardMilling;

        /// <summary>
        /// 侧槽点击索引创建
        /// </summary>
        public int SideSlotClickIndexForCreate = -1;

        /// <summary>
        /// 侧槽坐标点
        /// </summary>
        public Vector2 SideSlotCenter = Vector2.Zero;

        /// <summary>
        /// 加工速度
        /// </summary>
        public double ProcessingSpeed;
        /// <summary>
        /// 进刀速度
        /// </summary>
        public double DownSpeed;

        /// <summary>
        /// 内槽-基础上加的量值，始点
        /// </summary>
        public double InnerHeightStart;
        /// <summary>
        /// 内槽-基础上加的量值，终点
        /// </summary>
        public double InnerHeightEnd;
        /// <summary>
        /// 内槽-长
        /// </summary>
        public double InnerLengthExt;
        /// <summary>
        /// 内槽-宽
        /// </summary>
        public double InnerWidthExt;
        /// <summary>
        /// 是否加工(false不加)
        /// </summary>
        public bool IsProcess = true;

        /// <summary>
        /// Separate tool numbers for main cutting, up-and-down cutting, clear-edge and inner slot;
        /// empty means unassigned.
        /// </summary>
        public string ToolNum = string.Empty;
        public string ToolNumUpAndDown = string.Empty;
        public string ToolNoClearEdge = string.Empty;
        public string InnerToolNum = string.Empty;

        /// <summary>
        /// 斜面的类别,求出的直线Vertexs
        /// </summary>
        public OperatePlaneFlags ObliqueFace;
        /// <summary>
        /// 当前是否是斜面槽
        /// </summary>
        public bool IsObliqueSlot;
        /// <summary>
        /// 当前是否是面平行槽
        /// </summary>
        public bool IsObliqueFace;
        /// <summary>
        /// NaN means no slot normal has been computed; a NaN check is needed because NaN never
        /// compares equal to itself.
        /// </summary>
        public Vector3 SlotNormal = Vector3.NaN;
        /// <summary>
        /// 斜角
        /// </summary>
        public double ObliqueAngle = 45;
        /// <summary>
        /// 公母槽数量
        /// </summary>
        public int Amount = 1;

        /// <summary>
        /// 扩展因子
        /// </summary>
        public ChangeableFactor ChangeableFactor;

        /// <summary>
        /// -1 means not set for both thickness and speed, matching the defaults in
        /// CDoorHandleParam.
        /// </summary>
        public double ClearEdgeThickness { get; set; } = -1;
        public double ClearEdgeSpeed { get; set; } = -1;

        public double BrokenSkinThickness { get; set; } = -1;
        public double BrokenSkinSpeed { get; set; } = -1;

        /// <summary>
        /// 用于记录槽长的参数，例如40MM-100MM
        /// </summary>
        public double SlotLen;
        /// <summary>
        /// 用于记录槽间距的参数，例如72MM
        /// </summary>
        public double SpaceBetweenSlot;
        /// <summary>
        /// 机器Id
        /// </summary>
        public string MachineId { get; set; }
        /// <summary>
        /// Machine for the inner slot, which can differ from MachineId.
        /// </summary>
        public string InnerSlotMachineId { get; set; }

        /// <summary>
        /// 同时创建上下槽
        /// </summary>
        public bool CreateUpDownMeanWhile;

        /// <summary>
        /// 槽偏离第一个槽中心距离
        /// </summary>
        public double SpaceNum;

        /// <summary>
        /// 是否是自定义斜边
        /// </summary>
        public bool IsHypotenuseCustomize { get; set; }
        /// <summary>
        /// Null until a custom hypotenuse is given.
        /// </summary>
        public System.Tuple<Vector2, Vector2> HypotenuseStartEndPoint { get; set; }
        /// <summary>
        /// 槽是否居中
        /// </summary>
        public bool IsDistanceMiddle { get; set; }

        /// <summary>
        /// 停留量
        /// </summary>
        public double DepthLeave { get; set; }

        /// <summary>
        /// 是否需要侧槽
        /// </summary>
        public bool NeedSideSlot { get; set; }
        /// <summary>
        /// 清边方向
        /// </summary>
        public int CleanEdgeDirection { get; set; }

    }
}
