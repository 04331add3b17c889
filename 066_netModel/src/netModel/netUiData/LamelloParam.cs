using netToolLib;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using netDxf;
using netHole;

namespace netModel.netUiData
{
    [Serializable]
    public class LamelloParam
    {
        /// <summary>
        /// Empty strings rather than null, so callers can compare these IDs without null checks.
        /// </summary>
        public string MachineId { get; set; } = string.Empty;
        public string ObliqueHoleMachineId { get; set; } = string.Empty;

        public string HoleMachineId { get; set; } = string.Empty;


        /// <summary>
        /// No initializer is given, so this stays null until it is assigned.
        /// </summary>
        public List<LamelloMachineEntity> MachineListForCreate { get; set; } 

        /// <summary>
        /// 创建方式（0-选面相对钻孔，1-相对两面相对钻孔,2-面对面钻孔）
        /// </summary>
        public int CreateType { get; set; } = 1;

        /// <summary>
        /// 基面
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
        /// 斜面基准面
        /// </summary>
        public OperatePlaneFlags ZDirDatumFace { get; set; } = OperatePlaneFlags.Up;


        /// <summary>
        /// 顺孔位（默认为true，顺孔位）
        /// </summary>
        public bool IsClockWise = true;
   
        /// <summary>
        /// 数量
        /// </summary>
        public int Amount { get; set; } = 2;

        /// <summary>
        /// 向下距离
        /// </summary>
        public double DistanceXDown { get; set; } = 50;
        /// <summary>
        /// 孔径
        /// </summary>
        public double HoleDiameter { get; set; } = 6;
        /// <summary>
        /// 间距
        /// </summary>
        public double SpaceBetweenHole { get; set; } = 200;


        /// <summary>
        /// 用户参数
        /// </summary>
        public LamelloCreateParam Custom { get; } = new LamelloCreateParam();

        /// <summary>
        /// 是否创建正或反面(创建方式为1相对两面相对钻孔，1-面对面钻孔时用)
        /// </summary>
        public bool IsCreateFrontOrBack { get; set; } = true;

        /// <summary>
        /// 标准化参数集合
        /// </summary>
        public List<LamelloCreateParam> Standards { get; } = new List<LamelloCreateParam>();

        /// <summary>
        /// 默认刀具
        /// </summary>
        public string ToolNo = string.Empty;
        /// <summary>
        /// Lock-hole tool kept separate from the default ToolNo.
        /// </summary>
        public string ToolNoForLockHole = string.Empty;

        /// <summary>
        /// 是否加工(false不加)
        /// </summary>
        public bool IsProcess = true;

        //插栓孔
        public ObservableCollection<BaseCustomerPositionInfo> CustomerPosCoors { get; set; }
               = new ObservableCollection<BaseCustomerPositionInfo>() ;

        //插栓孔-下层走孔
        public ObservableCollection<BaseCustomerPositionInfo> CustomerDownPosCoors { get; set; }
                   = new ObservableCollection<BaseCustomerPositionInfo>() ;

        /// <summary>
        /// 向上距离
        /// </summary>
        public double DistanceXUp { get; set; } = 50;

        /// <summary>
        /// 斜面的类别,求出的直线Vertexs
        /// </summary>
        public OperatePlaneFlags ObliqueFace { get; set; }

        /// <summary>
        /// 小孔是否是中心
        /// </summary>
        public bool isDownPos = false;

        /// <summary>
        /// 是否是自定义斜边
        /// </summary>
        public bool IsHypotenuseCustomize { get; set; }
        /// <summary>
        /// Holds start and end of a user-drawn hypotenuse; only meaningful when
        /// IsHypotenuseCustomize is true, and null until set.
        /// </summary>
        public System.Tuple<Vector2, Vector2> HypotenuseStartEndPoint { get; set; }

        /// <summary>
        /// 用户配置铰链明细
        /// </summary>
        public List<CDoorGemelLengthSetParam> LengthSetBox { get; set; }= new List<CDoorGemelLengthSetParam>();

        /// <summary>
        /// 侧孔偏移
        /// </summary>
        public double SideOffset { get; set; }
        /// <summary>
        ///侧孔中心点距离下侧面Z值
        /// </summary>
        public double ZCoor { get; set; }

        /// <summary>
        /// 斜面铰链：侧孔类型（8侧孔Type=1，8侧孔Type=0，4.5侧孔Type=2）
        /// </summary>
        public int HoleType { get; set; }

        /// <summary>
        /// 是否同步创建斜面孔（6.8铰链）
        /// </summary>
        public bool IsOblique { get; set; }

        /// <summary>
        /// 趴高
        /// </summary>
        public double ObliqueSurfaceHeight { get; set; }

        /// <summary>
        /// 是否与临界最小边成90度创建斜面孔
        /// </summary>
        public bool IsCreateFront { get; set; }

        /// <summary>
        /// 是否以X改变小孔方向
        /// </summary>
        public bool IsDirX { get; set; }

        /// <summary>
        /// 孔位X偏移
        /// </summary>
        public double XOffset { get; set; }
        /// <summary>
        /// 孔位Y偏移
        /// </summary>
        public double YOffset { get; set; }

        /// <summary>
        /// X镜向
        /// </summary>
        public bool IsMirrorX { get; set; }
        /// <summary>
        /// Y镜向
        /// </summary>
        public bool IsMirrorY { get; set; }

        /// <summary>
        /// 是否是标准化定制
        /// </summary>
        public bool IsStandardDef { get; set; }

        /// <summary>
        /// Index into Standards; nothing here checks that it is within range.
        /// </summary>
        public int StandardSelected { get; set; }
    }
    [Serializable]
    public class LamelloMachineEntity
    {
        /// <summary>
        /// Public fields, so serialization works without property setters.
        /// </summary>
        public string MachineId;
        public string HoleMachineId;
        public string ObliqueHoleMachineId;
    }

    [Serializable]
    public class LamelloCreateParam
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 长度
        /// </summary>
        public double Length { get; set; }

        /// <summary>
        /// 槽深
        /// </summary>
        public double MaxDepth { get; set; }

        /// <summary>
        /// 宽度
        /// </summary>
        public double Width
        {
            // Width is fixed at 7 and cannot be set, so the Width check in IsParamCorrect always
            // passes.
            get { return 7; }
        }

        /// <summary>
        /// 间隔距离
        /// </summary>
        public double JumpingDistance { get; set; }

        /// <summary>
        /// 参数是否正确
        /// </summary>
        public bool IsParamCorrect
        {
            get
            {
                // Depth must be at most half the length. For example, with Length 40 a MaxDepth of
                // 20 passes and 21 fails. A JumpingDistance of zero is allowed.
                if (Length <= 0 || Width <= 0 || JumpingDistance < 0 || MaxDepth <= 0 || MaxDepth > Length / 2)
                    return false;
                return true;
            }
        }

        /// <summary>
        /// 孔位偏离钳口距离
        /// </summary>
        public double HoleOffset { get; set; }
    }
}
