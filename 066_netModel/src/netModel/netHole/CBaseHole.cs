/*
 * Models a drilled hole as a CAM object with a centre, a diameter, a hole type, and label,
 * grouping and pin options. The bound properties compute the hole's extent on each read from
 * CenterPoint, Diameter and the inherited Depth and OperatePlane. On the X or Y axis of a Left,
 * Right, Front or Back plane, the hole runs from the centre by Depth in one direction only. On the
 * other axes it spans one radius either side. CenterPoint starts as Vector3.NaN, so every bound
 * stays NaN until a centre is assigned.
 */
using netDxf;
using netHoleModel;
using netModel.netG;
using netModel.netHole.EnumFlags;
using netToolLib;
using System;
using System.Collections.Generic;
using netHole;

namespace netModel.netHole
{
    /// <summary>
    /// 孔类
    /// </summary>
    [Serializable]
    public class CBaseHole : BaseCamObject
    {
        #region 访问器

        /// <summary>
        /// CenterPoint.Z为躺板孔的基准Z值对于侧孔，这是侧孔的起始Z值,8,为8mm角码孔中,32为32mm孔中，12为高旁孔0为空
        /// </summary>
        public Vector3 CenterPoint = Vector3.NaN;

        /// <summary>
        /// Full diameter; the bounds use half of it, so a diameter of 8 reaches 4 either side of
        /// the centre on an axis the hole does not drill along.
        /// </summary>
        public double Diameter;

        public netModel.netG.CamObjectType SourceType  ;
        /// <summary>
        /// 孔类型
        /// </summary>
        public HoleTypeFlags HoleType = HoleTypeFlags.SideHole;


        public bool IsImportWoodenPin;
        /// <summary>
        /// 专属孔是否导入木牙
        /// </summary>
        public bool IsImportWoodenPinHole;

        /// <summary>
        /// 标签对应序号
        /// </summary>
        public int LabelIndex;

        /// <summary>
        /// 孔的类型(用于排序)
        /// </summary>
        public int SortedId;
		/// <summary>
		/// 标签名称
		/// </summary>
		public string LabelName = "";

        /// <summary>
        /// 标签角度
        /// </summary>
        public double RAngle = -1;
        /// <summary>
        /// 标签方向
        /// </summary>
        public string LabelBaseDir = "";

        /// <summary>
        /// 父类索引
        /// </summary>
        public string RelatedId { get; set; }=string.Empty;

        /// <summary>
        /// 构成维度列
        /// </summary>
        public List<CBaseHole> HoleChildren;

        /// <summary>
        /// 是否是构成维度
        /// </summary>
        public bool BindParentCamObj;
        public bool IsLamelloRelated;
        /// <summary>
        /// 六面钻门铰专属属性（0是非门铰，1铰链6.8MM，2铰链8孔，3铰链4.5孔）
        /// </summary>
        public int DoorGemelHoleTypeForSixSideDrill;

        /// <summary>
        /// SetTool
        /// </summary>
        public bool IsSetTool;

        #endregion

        #region  公共属性


        /// <summary>
        /// Example with centre X 100, diameter 8 and depth 12: Left gives 112, Right gives 100
        /// because that hole runs toward smaller X, and any other plane gives 104.
        /// </summary>
        public override double XMax
        {
            get
            {
                double xMax = CenterPoint.X + Diameter * 0.5;
                if (OperatePlane == OperatePlaneFlags.Left)
                    xMax = CenterPoint.X + Depth;
                else if (OperatePlane == OperatePlaneFlags.Right)
                    xMax = CenterPoint.X;
                return xMax;
            }
            set { _xMax = value; }
        }
        private double _xMax;


        /// <summary>
        /// Mirror of XMax: with centre X 100, diameter 8 and depth 12, Right gives 88, Left gives
        /// 100 and any other plane gives 96.
        /// </summary>
        public override double XMin
        {
            get
            {
                double xMin = CenterPoint.X - Diameter * 0.5;
                if (OperatePlane == OperatePlaneFlags.Right)
                    xMin = CenterPoint.X - Depth;
                else if (OperatePlane == OperatePlaneFlags.Left)
                    xMin = CenterPoint.X;
                return xMin;
            }
            set { _xMin = value; }
        }
        private double _xMin;

        /// <summary>
        /// Front adds Depth to the centre Y, Back stops at the centre Y, and every other plane adds
        /// the radius.
        /// </summary>
        public override double YMax
        {
            get
            {
                double yMax = CenterPoint.Y + Diameter * 0.5;
                if (OperatePlane == OperatePlaneFlags.Front)
                    yMax = CenterPoint.Y + Depth;
                else if (OperatePlane == OperatePlaneFlags.Back)
                    yMax = CenterPoint.Y;
                return yMax;
            }
            set { _yMax = value; }
        }
        private double _yMax;

        /// <summary>
        /// Back subtracts Depth from the centre Y, Front stops at the centre Y, and every other
        /// plane subtracts the radius.
        /// </summary>
        public override double YMin
        {
            get
            {
                double yMin = CenterPoint.Y - Diameter * 0.5;
                if (OperatePlane == OperatePlaneFlags.Back)
                    yMin = CenterPoint.Y - Depth;
                else if (OperatePlane == OperatePlaneFlags.Front)
                    yMin = CenterPoint.Y;
                return yMin;
            }
            set { _yMin = value; }
        }
        private double _yMin;

        /// <summary>
        /// Diameter plays no part here; only an Up hole rises above its centre height, for example
        /// Z 18 with depth 5 gives 23.
        /// </summary>
        public override double ZMax
        {
            get
            {
                double zMax = CenterPoint.Z;
                if (OperatePlane == OperatePlaneFlags.Up)
                    zMax += Depth;
                return zMax;
            }
            set { _zMax = value; }
        }
        private double _zMax;

        /// <summary>
        /// Always Hole, whatever the SourceType field holds.
        /// </summary>
        public override netModel.netG.CamObjectType ObjectType
        {
            get
            {
                return netModel.netG.CamObjectType.Hole;
            }
        }


        #endregion  

        public override string ToString()
        {
            return "Hole: "+OperatePlane + " Dia:" + Diameter.ToString() + "mm Center" + CenterPoint.ToString() ;
        }
    }

}
