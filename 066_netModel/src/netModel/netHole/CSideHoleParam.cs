using netToolLib;
using netDxf;
using System;

namespace netModel.netHole
{
    /// <summary>
    /// 侧孔(铰孔/角码孔)参数
    /// </summary>
    [Serializable]
    public class CSideHoleParam
    {
        /// <summary>
        /// 直径
        /// </summary>
        public double Diameter = 8;
        /// <summary>
        /// 深度
        /// </summary>
        public double Depth = 25;
        /// <summary>
        /// 侧孔类型,0是自定义,1是4.5,2是8
        /// </summary>
        public int AnchorType { get; set; } = 2;
        /// <summary>
        /// 侧孔数量(1#7.5 2#8  4#4.5 3#能力有限)
        /// </summary>
        public int Count = 2;
        /// <summary>
        /// 侧孔间距
        /// </summary>
        public double IntervalSpace = 32;
        /// <summary>
        /// 竖孔-直径
        /// </summary>
        public double VHoleDiameter = 15;

        /// <summary>
        /// 竖孔-深度
        /// </summary>
        public double VHoleDepth = 9;
        /// <summary>
        /// 侧孔-邻接孔间距(6.8用)
        /// </summary>
        public double AdjoinHHoleIntervalSpace = 32;

        /// <summary>
        /// Empty string means no tool is assigned to the side hole or to the vertical hole.
        /// </summary>
        public string ToolNum = "";
        public string VerticalToolNum = "";

        /// <summary>
        /// 是否加工(false不加)
        /// </summary>
        public bool IsProcess = true;

        #region new
        /// <summary>
        /// 距离基准点的距离
        /// </summary>
        public double DistanceRefPoint;
        /// <summary>
        /// Z坐标
        /// </summary>
        public double ZCoor;
        /// <summary>
        /// 正转0，反转1
        /// </summary>
        public int ForwardOrBackwardMilling;
        /// <summary>
        /// 是否创建竖孔
        /// </summary>
        public bool IsCreateVerticalHole;
        /// <summary>
        /// 是否是背面孔
        /// </summary>
        public bool IsBackFace;

        /// <summary>
        /// 是否创建侧孔旁竖向
        /// </summary>
        public bool IsCreateAdjoinHHole;

        /// <summary>
        /// 导入木牙
        /// </summary>
        public bool IsImportWoodenPin;

        /// <summary>
        /// 侧孔距边（双向开启）
        /// </summary>
        public bool IsInMiddle;
        /// <summary>
        /// 向上
        /// </summary>
        public bool IsUpDown;
        /// <summary>
        /// 左右
        /// </summary>
        public bool IsLeftRight;
        /// <summary>
        /// 侧孔
        /// </summary>
        public double ProcessingSpeed;
        /// <summary>
        /// 侧孔
        /// </summary>
        public double DownSpeed;
        /// <summary>
        /// 竖孔
        /// </summary>
        public double ProcessingSpeedV;
        /// <summary>
        /// 竖孔
        /// </summary>
        public double DownSpeedV;
        /// <summary>
        /// SetTool
        /// </summary>
        public bool IsSetTool;
        /// <summary>
        /// 抽屉锁铰链侧孔是否修改
        /// </summary>
        public bool IsModify32Pos;
        /// <summary>
        /// 对称位置VERTICALHOLE是否生成
        /// </summary>
        public bool IsModifySymmetryPos;
        /// <summary>
        /// 侧孔旁的VERTICALHOLE是否生成
        /// </summary>
        public bool IsModifyRelateVerticalHole;
        /// <summary>
        /// 机器Id
        /// </summary>
        public string MachineId { get; set; }

        /// <summary>
        /// 斜面的类别,求出的直线Vertexs
        /// </summary>
        public OperatePlaneFlags AnchorFace { get; set; }

        /// <summary>
        /// 是否是自定义斜边
        /// </summary>
        public bool IsHypotenuseCustomize { get; set; }
        /// <summary>
        /// Only read when IsHypotenuseCustomize is true; null by default.
        /// </summary>
        public System.Tuple<Vector2, Vector2> HypotenuseStartEndPoint { get; set; }
        #endregion
    }
}
