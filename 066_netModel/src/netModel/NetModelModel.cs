/*
 * Plain data types for machine setup and panel operations. DeviceAxisEntity maps each linear axis
 * named in Position to an AxisEntity. InitMachineInfoEntity bundles trip limits, tool lists and a
 * parameter rank. SpecialSlotParam describes one special slot with a fixed object type and face
 * defaults, and PanelSimpleForRotate derives a panel centre from its bounding box.
 * ToolMachineRangeEntity and AxisTripLimitEntity hold per-tool X/Y windows and per-axis limits;
 * apart from PanelCenter, none of these types contains logic.
 */
using netG;
using netHole;
using netModel.Param;
using netToolLib;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace netModel
{
    /// <summary>
    /// Holds one AxisEntity per linear axis of Position; A, B and C have no entry here.
    /// </summary>
    public class DeviceAxisEntity
    {
        public AxisEntity X1UpAxisID;
        public AxisEntity X1AxisID;
        public AxisEntity X2AxisID;
        public AxisEntity X2DownAxisID;
        public AxisEntity V1AxisID;
        public AxisEntity V2AxisID;
        public AxisEntity Y1AxisID;
        public AxisEntity Y2AxisID;
        public AxisEntity Y3AxisID;
        public AxisEntity Y4AxisID;
        public AxisEntity Z1AxisID;
        public AxisEntity Z2AxisID;
        public AxisEntity Z3AxisID;
        public AxisEntity Z4AxisID;
        public AxisEntity W1AxisID;
    }

    /// <summary>
    /// The tool lists start empty rather than null, so callers can add to them directly. TripLimit
    /// starts null, so code that reads it must handle its absence.
    /// </summary>
    public class InitMachineInfoEntity
    {
        public AxisTripLimitEntity TripLimit = null;
        public bool IsToolMagazineEnable = false;
        
        public List<CTool> OpenTableTools = new List<CTool>();
        public List<CTool> HalfOpenTableTools = new List<CTool>();
        public List<CTool> CloseTableTools = new List<CTool>();
        public List<CTool> UseDownPressTools = new List<CTool>();
        public List<CTool> AssistDownPalletForbiddenTools = new List<CTool>();

        public ParamRankEntity ParamRank = new ParamRankEntity();
    }

    /// <summary>
    /// Defaults: face Up, direction Back, arrow face Right, clear-edge and broken-skin thickness
    /// and speed -1, tool numbers empty, and ClosedVertexes null.
    /// </summary>
    [Serializable]
    public class SpecialSlotParam : BaseGuideParam
    {
        /// <summary>
        /// A fixed override, so every instance reports SpecialSlot whatever its other settings.
        /// </summary>
        public override netModel.netG.CamObjectType ObjectType
        {
            get
            {
                return netModel.netG.CamObjectType.SpecialSlot;
            }
        }

        public String MachineId
        {
            get;
            set;
        }

        public Int32 ShapeType
        {
            get;
            set;
        }
        public double ArrowDistance
        {
            get;
            set;
        }

        public double DirectionDistance
        {
            get;
            set;
        }
        public double Length
        {
            get;
            set;
        }
        public double Width
        {
            get;
            set;
        }

        public double Radius
        {
            get;
            set;
        }
        public double Depth
        {
            get;
            set;
        }

        /// <summary>
        /// Null until set; nothing here creates the list.
        /// </summary>
        public List<netDxf.Entities.LwPolylineVertex> ClosedVertexes
        {
            get;
            set;
        }


        public double OffsetDistance
        {
            get;
            set;
        }

        public bool NeedSideSlot
        {
            get;
            set;
        }

        public int CleanEdgeDirection
        {
            get;
            set;
        }

        public OperatePlaneFlags CurFace
        {
            get;
            set;
        } = OperatePlaneFlags.Up;

        public OperatePlaneFlags Direction
        {
            get;
            set;
        } = OperatePlaneFlags.Back;

        public OperatePlaneFlags ArrowFace
        {
            get;
            set;
        } = OperatePlaneFlags.Right;

        /// <summary>
        /// ForwardOrBackwardMilling and ToolNo are public fields, not properties like their
        /// neighbours, so reflection that lists only properties does not find them.
        /// </summary>
        public int ForwardOrBackwardMilling = 0;

        public String ToolNo = String.Empty;

        public double ClearEdgeThickness
        {
            get;
            set;
        } = -1;//0代表完全切除，-1代表无，正数代表保留厚度

        public string ToolNoClearEdge = String.Empty;

        /// <summary>
        /// The speed defaults to -1, like the thickness it accompanies; BrokenSkinSpeed follows the
        /// same pattern.
        /// </summary>
        public double ClearEdgeSpeed
        {
            get;
            set;
        } = -1;

        public double BrokenSkinThickness
        {
            get;
            set;
        } = -1;//0代表完全切除，-1代表无，正数代表保留厚度, 下面仿形专用

        public double BrokenSkinSpeed
        {
            get;
            set;
        } = -1;
    }

    public class PanelSimpleForRotate
    {
        public double Length;
        public double Width;
        public double Thickness;

        public double MaxX;
        public double MinX;
        public double MaxY;
        public double MinY;

        /// <summary>
        /// The constructor takes maxx before minx and maxy before miny, the reverse of the field
        /// order. Because PanelCenter uses only the sums MinX+MaxX and MinY+MaxY, swapped arguments
        /// still give the same centre.
        /// </summary>
        public PanelSimpleForRotate(double length, double width, double thickness,double maxx,double minx,double maxy,double miny)
        {
            Length = length;
            Width = width;
            Thickness = thickness;
            MinX = minx;
            MaxX = maxx;
            MinY = miny;
            MaxY = maxy;
        }

        /// <summary>
        /// Takes half of each dimension and negates X or Y when the bounding box lies mostly on the
        /// negative side. For example, Length 600 with MinX -600 and MaxX 0 gives a sum of -600 and
        /// a centre X of -300, while a box centred exactly on 0 keeps the positive value. Z is
        /// always Thickness/2.
        /// </summary>
        public netDxf.Vector3 PanelCenter
        {
            get
            {
                var mid = new netDxf.Vector3(Length / 2, Width / 2, Thickness / 2);

                if (MinX + MaxX < 0)
                {
                    mid.X *= -1;
                }

                if (MinY + MaxY < 0)
                {
                    mid.Y *= -1;
                }

                return mid;
            }
        }
    }

    /// <summary>
    /// Serializable record of one tool's allowed X and Y window; nothing here checks Min against
    /// Max.
    /// </summary>
    [Serializable]
    public class ToolMachineRangeEntity
    {
        public String ToolNo
        {
            get;
            set;
        }

        public double MinY
        {
            get;
            set;
        }

        public double MaxY
        {
            get;
            set;
        }

        public double MinX
        {
            get;
            set;
        }

        public double MaxX
        {
            get;
            set;
        }
    }

    /// <summary>
    /// A container of limits only. The drill-row Y and Z limits are Double, while the clamp,
    /// side-press and beam limits are Int32 and hold whole numbers only.
    /// </summary>
    public class AxisTripLimitEntity
    {
        /// <summary>
        /// 上排X向钻孔镜像翻转限位(左右对称)
        /// </summary>
        public Double UpDrillYPlusLimit;
        /// <summary>
        /// Each MinusLimit below pairs with the PlusLimit just above it and shares its comment.
        /// </summary>
        public Double UpDrillYMinusLimit;

        /// <summary>
        /// 下排X向钻孔镜像翻转限位(左右对称)
        /// </summary>
        public Double DownDrillYPlusLimit;
        public Double DownDrillYMinusLimit;

        /// <summary>
        /// 双上排X向钻孔镜像翻转限位(左右对称)
        /// </summary>
        public Double UpDrill2YPlusLimit;
        public Double UpDrill2YMinusLimit;

        /// <summary>
        ///  双下排X向钻孔镜像翻转限位(左右对称)
        /// </summary>
        public Double DownDrill2YPlusLimit;
        public Double DownDrill2YMinusLimit;

        /// <summary>
        /// 上排Z向纵向镜像翻转限位
        /// </summary>
        public Double UpDrillZPlusLimit;
        public Double UpDrillZMinusLimit;

        /// <summary>
        /// 下排Z向纵向镜像翻转限位
        /// </summary>
        public Double DownDrillZPlusLimit;
        public Double DownDrillZMinusLimit;

        /// <summary>
        /// 双上排Z向纵向镜像翻转限位
        /// </summary>
        public Double UpDrill2ZPlusLimit;
        public Double UpDrill2ZMinusLimit;

        /// <summary>
        /// 双下排Z向纵向镜像翻转限位
        /// </summary>
        public Double DownDrill2ZPlusLimit;
        public Double DownDrill2ZMinusLimit;

        /// <summary>
        /// 上X左-下X左/右轴的安全距离，是向下镜像的临界点
        /// </summary>
        public Int32 XPlusUpClampXPlusLimit;

        /// <summary>
        /// 下X左轴-上X左轴的安全距离，是向上镜像的临界点
        /// </summary>
        public Int32 XPlusUpClampXMinusLimit;

        /// <summary>
        /// X左轴-X右轴的安全距离，是X+镜像的临界点
        /// </summary>
        public Int32 XPlusClampXPlusLimit;


        /// <summary>
        /// X左轴-X右轴的安全距离，是X+镜像的临界点
        /// </summary>
        public Int32 XPlusClampXPlusLimitForUnload;
        /// <summary>
        /// X右轴-X左轴的安全距离，是X-镜像的临界点
        /// </summary>
        public Int32 XPlusClampXMinusLimit;
        /// <summary>
        /// X左轴-X右轴的安全距离，是X-镜像的临界点
        /// </summary>
        public Int32 XPlusClampXMinusLimitForUnload;

        /// <summary>
        /// X-轴镜像右下X轴的安全距离，是右下X轴向下镜像的临界点
        /// </summary>
        public Int32 XMinusClampXPlusLimit;

        /// <summary>
        /// X-轴镜像右下X轴的安全距离，是右下X轴向下镜像的临界点
        /// </summary>
        public Int32 XMinusClampXPlusLimitForUnload;
        /// <summary>
        /// 右下X轴-右上X轴的安全距离，是右下往右下镜像的临界点
        /// </summary>
        public Int32 XMinusClampXMinusLimit;
        /// <summary>
        /// 右下X轴-右上X轴的安全距离，是右下往右下镜像的临界点
        /// </summary>
        public Int32 XMinusClampXMinusLimitForUnload;
        /// <summary>
        /// 右下X轴-右上X轴的安全距离，是右上往右上镜像的临界点
        /// </summary>
        public Int32 XMinusDownClampXPlusLimit;

        /// <summary>
        /// 右下X轴-右上X轴的安全距离，是右上往右上镜像的临界点
        /// </summary>
        public Int32 XMinusDownClampXMinusLimit;


        /// <summary>
        /// 侧压X+
        /// </summary>
        public Int32 SidePressPlusLimit;

        /// <summary>
        /// 侧压X-
        /// </summary>
        public Int32 SidePressMinusLimit;



        /// <summary>
        /// 侧压X2+
        /// </summary>
        public Int32 SidePress2PlusLimit;

        /// <summary>
        /// 侧压X2-
        /// </summary>
        public Int32 SidePress2MinusLimit;

        /// <summary>
        /// 靠尺X+ 右侧
        /// </summary>
        public Int32 BeamPlusLimit;
        /// <summary>
        /// 靠尺X- 左侧
        /// </summary>
        public Int32 BeamMinusLimit;
        
        /// <summary>
        /// 取料爪的放松
        /// </summary>
        public Double PawMaxRange;

        /// <summary>
        /// 取料爪创建的时候的放松
        /// </summary>
        public Double PawMinRange;
    }
}
