/*
 * Describes one lamello machining object by its centre point, Length, Width, Direction and the
 * inherited Depth, and reports its bounding box through the four X/Y extent properties. Each
 * extent getter computes its value on every read from OperatePlane and these fields, so changing
 * any of them moves the box at once. On the Back, Front, Left and Right planes the box spans Depth
 * from the centre on one axis and Length on the other. On any other plane, Direction decides
 * whether Length lies along X or Y, with Width across it.
 */
using netDxf;

using netDxf.Entities;

using netHoleModel;

using netModel;

using netModel.netG;

using netToolLib;

using System;


using Obledex.Phoenix.Localization;
using netModel.netUiData;



namespace netHole
{
    /// <summary>
    /// 拉米诺
    /// </summary>
    [Serializable]
    public class CBaseLamello : BaseCamObject
    {
        /// <summary>
        /// 拉米诺参数
        /// </summary>
        public LamelloParam ParamObj;

        /// <summary>
        /// 长
        /// </summary>
        public double Length = 66;
        /// <summary>
        /// 宽
        /// </summary>
        public double Width = 7;
        /// <summary>
        /// 外型铣
        /// </summary>
        public double JumpingDistance = 1;
        /// <summary>
        /// 水平还是垂直
        /// </summary>
        public LamelloDirType Direction = LamelloDirType.Horizontal;
        /// <summary>
        /// 操作面（每个面靠里的方向为正方向）
        /// </summary>
        public OperatePlaneFlags ObliqueFace;
        /// <summary>
        /// 中心点
        /// </summary>
        public Vector3 CenterPoint = Vector3.NaN;

        /// <summary>
        /// 斜面对应的高度
        /// </summary>
        public double ObliqueSurfaceHeight;
        /// <summary>
        /// 是否绑定原始板件数据
        /// </summary>
        public bool BindParentCamObj;
        /// <summary>
        /// 明细标签排序号
        /// </summary>
        public int SortedId = 0;

        private double _xMax;
        /// <summary>
        /// X的最大值
        /// </summary>
        public override double XMax
        {
            // Example on a plane other than the four sides, with CenterPoint X 100, Length 66 and
            // Width 7: Horizontal gives XMax 133 and Vertical gives 103.5. On Right, XMax is the
            // centre X itself; on Left it is centre X plus Depth.
            get
            {
                // The four side planes ignore Width and Direction. There, the extent along one
                // axis comes from Depth and the extent along the other from half of Length.
                if (OperatePlane == OperatePlaneFlags.Back || OperatePlane == OperatePlaneFlags.Front || OperatePlane == OperatePlaneFlags.Left
                    || OperatePlane == OperatePlaneFlags.Right)
                {
                    // Right and Left mirror each other: Right puts the centre on the max side and
                    // Left puts it on the min side, as XMin below does, so on these two planes the
                    // X span equals Depth.
                    if (OperatePlane == OperatePlaneFlags.Right)
                    {
                        return this.CenterPoint.X;
                    }
                    else if (OperatePlane == OperatePlaneFlags.Left)
                    {
                        return this.CenterPoint.X + this.Depth;
                    }
                    else
                    {
                        return this.CenterPoint.X + this.Length / 2;
                    }
                }
                else
                {
                    if (Direction == LamelloDirType.Horizontal)
                    {
                        return this.CenterPoint.X + this.Length / 2;
                    }
                    else
                    {
                        return this.CenterPoint.X + this.Width / 2;
                    }
                }

            }
            set { _xMax = value; }
        }

        private double _xMin;
        /// <summary>
        /// X的最小值
        /// </summary>
        public override double XMin
        {
            // Mirrors XMax. With centre X 100 and Length 66 on a non-side plane, Horizontal gives
            // 67, and Vertical with Width 7 gives 96.5. On Right the result is centre X minus
            // Depth.
            get
            {
                if (OperatePlane == OperatePlaneFlags.Back || OperatePlane == OperatePlaneFlags.Front || OperatePlane == OperatePlaneFlags.Left
                    || OperatePlane == OperatePlaneFlags.Right)
                {
                    if (OperatePlane == OperatePlaneFlags.Right)
                    {
                        return this.CenterPoint.X - this.Depth;
                    }
                    else if (OperatePlane == OperatePlaneFlags.Left)
                    {
                        return this.CenterPoint.X;
                    }
                    else
                    {
                        return this.CenterPoint.X - this.Length / 2;
                    }
                }
                else
                {
                    if (Direction == LamelloDirType.Horizontal)
                    {
                        return this.CenterPoint.X - this.Length / 2;
                    }
                    else
                    {
                        return this.CenterPoint.X - this.Width / 2;
                    }
                }
            }
            set { _xMin = value; }
        }

        private double _yMax;
        /// <summary>
        /// Y的最大值
        /// </summary>
        public override double YMax
        {
            // Y follows the X pattern, with Back and Front in the roles of Right and Left: Back
            // keeps the centre as YMax and Front adds Depth. On other planes Horizontal uses half
            // of Width, so centre Y 50 and Width 7 give 53.5, while Vertical uses half of Length,
            // giving 83 for Length 66.
            get
            {
                if (OperatePlane == OperatePlaneFlags.Back || OperatePlane == OperatePlaneFlags.Front || OperatePlane == OperatePlaneFlags.Left
                    || OperatePlane == OperatePlaneFlags.Right)
                {
                    if (OperatePlane == OperatePlaneFlags.Back)
                    {
                        return this.CenterPoint.Y;
                    }
                    else if (OperatePlane == OperatePlaneFlags.Front)
                    {
                        return this.CenterPoint.Y + this.Depth;
                    }
                    else
                    {
                        return this.CenterPoint.Y + this.Length / 2;
                    }
                }
                else
                {
                    if (Direction == LamelloDirType.Horizontal)
                    {
                        return this.CenterPoint.Y + this.Width / 2;
                    }
                    else
                    {
                        return this.CenterPoint.Y + this.Length / 2;
                    }
                }
            }
            set { _yMax = value; }
        }
        private double _yMin;
        /// <summary>
        /// Y的最小值
        /// </summary>
        public override double YMin
        {
            // With Back the span reaches Depth below the centre Y, and with Front it starts at the
            // centre Y, so on both planes YMax minus YMin equals Depth. On Left and Right the Y
            // span is the full Length.
            get
            {
                if (OperatePlane == OperatePlaneFlags.Back || OperatePlane == OperatePlaneFlags.Front || OperatePlane == OperatePlaneFlags.Left
                  || OperatePlane == OperatePlaneFlags.Right)
                {
                    if (OperatePlane == OperatePlaneFlags.Back)
                    {
                        return this.CenterPoint.Y - this.Depth;
                    }
                    else if (OperatePlane == OperatePlaneFlags.Front)
                    {
                        return this.CenterPoint.Y;
                    }
                    else
                    {
                        return this.CenterPoint.Y - this.Length / 2;
                    }
                }
                else
                {
                    if (Direction == LamelloDirType.Horizontal)
                    {
                        return this.CenterPoint.Y - this.Width / 2;
                    }
                    else
                    {
                        return this.CenterPoint.Y - this.Length / 2;
                    }
                }

            }
            set { _yMin = value; }
        }

        /// <summary>
        /// A fixed type tag for every instance, independent of any field.
        /// </summary>
        public override CamObjectType ObjectType
        {
            get { return CamObjectType.Lamello; }
        }
        /// <summary>
        /// Joins two localized labels, the OperatePlane enum name and CenterPoint, which still
        /// holds Vector3.NaN until a centre is assigned.
        /// </summary>
        public override string ToString()
        {
            return "" + Localizer.LS("netG.LamelloName", "拉米诺") + Localizer.LS("netG.OperatePlane", "操作面：") + this.OperatePlane.ToString() + " " + this.CenterPoint;
           
        }
    }
}
