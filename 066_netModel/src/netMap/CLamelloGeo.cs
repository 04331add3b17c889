/*
 * Describes a lamello slot by centre, length, width, depth, operating plane and direction, and
 * exposes it through IGeometry. Unlike the other shapes, its extent is cached: Extent builds the
 * rectangle on first read and keeps it. Each setter of Center, Length, Width, Depth, OperatePlane
 * and Direction clears the cache through RefreshExtent, so the next read rebuilds it. The layout
 * depends on OperatePlane: on Up or Down the rectangle is centred and oriented by Direction; on a
 * side plane it runs from Center by Depth to one side.
 */
using System;
using netMapModel;
using netDxf;
using netToolLib;
using netHoleModel;
using System.Collections.Specialized;
using MapEnum = netMapModel.MapEnum;

namespace netMap
{
    [Serializable]
	public class CLamelloGeo : IGeometry
    {
        // -- IGeometry names the older netMap code reads (see GeoPoints) --
        int netMapModel.IGeometry.ID => GenID;
        /// <summary>
        /// Type reads LayerIndex and ID reads GenID; the start, end and extreme points are worked
        /// out by GeoPoints from this object.
        /// </summary>
        int netMapModel.IGeometry.Type => LayerIndex;
        netDxf.Vector3 netMapModel.IGeometry.StartPoint => netMapModel.GeoPoints.Start(this);
        netDxf.Vector3 netMapModel.IGeometry.EndPoint => netMapModel.GeoPoints.End(this);
        netDxf.Vector3 netMapModel.IGeometry.LeftMost => netMapModel.GeoPoints.Extreme(this, false);
        netDxf.Vector3 netMapModel.IGeometry.RightMost => netMapModel.GeoPoints.Extreme(this, true);

        /// <summary>
        /// Starts at zero, not NaN as in the other shapes.
        /// </summary>
        private Vector3 center=Vector3.Zero;
        public Vector3 Center
        {
            set {
                this.center = value;
                // Clears the cached extent so it is rebuilt on the next read; the other setters
                // that shape the extent below do the same.
                RefreshExtent();
            }
            get { return this.center; }
        }
        private double length = 0;
        public  double Length
        {
            set {
                this.length = value;
                RefreshExtent();
            }
            get { return this.length; }
        }
        private double width = 0;
        public  double Width
        {
            set {
                this.width = value;
                RefreshExtent();
            }
            get { return this.width; }
        }
        /// <summary>
        /// Not part of the extent, so setting it does not clear the cache.
        /// </summary>
        public double JumpingDistance { get; set; }
        private double depth = 0;
        public  double Depth
        {
          
            set {
                this.depth = value;
                RefreshExtent();
            }
            get { return depth; }
        }
        /// <summary>
        /// ObliqueFace does not feed the extent and does not clear it.
        /// </summary>
        public OperatePlaneFlags ObliqueFace { get; set; }
        private OperatePlaneFlags operatePlane;
        public OperatePlaneFlags OperatePlane
        {
            set {
                this.operatePlane = value;
                RefreshExtent();
            }
            get { return operatePlane; }
        }
        private LamelloDirType direction;
        public  LamelloDirType Direction
        {
            set {
                this.direction = value;
                RefreshExtent();
            }
            get { return direction; }
        }
        /// <summary>
        /// A constant with no setter; LineSpace always returns it.
        /// </summary>
        private const int lineSpace = 15;
        public int LineSpace
        {
            get { return lineSpace; }
        }
        /// <summary>
        /// 坐标系转换到法线Z
        /// </summary>
        public Vector3 Normal { get; set; }
        public int LayerIndex { get; set; }
        public int GenID { get; set; } = 0;
        public int SortedId { get; set; }

        public string ParentGuIdCode { get; set; } = null;

        public bool IsCanNotChangeMode { get; set; } = false;

        //消息来源: 0默认读取  1数控机床  2鼠标绘图  3文本绘图 4范围线绘图 5 手动输入坐标绘图
        public int SourceType { get; set; } = (int)MapEnum.MassageSource.DefaultReader;
        public string GuIdCode { get; set; } = Guid.NewGuid().ToString("N");
        /// <summary>
        /// 是否需要更新偏置
        /// </summary>
        public bool NeedBias { get; set; } = true;
        /// <summary>
        /// 是自定义斜边,用于里拐角延长
        /// </summary>
        public bool IsHypotenuseCustomize { get; set; } = false;
        public Vector2 HypotenuseVector { get; set; }

        public bool BindParentCamObj { get; set; } = false;
        /// <summary>
        /// The cache shared by Extent and RefreshExtent; null means it must be rebuilt. Extent
        /// returns this same object, so a caller who edits the returned rectangle changes what
        /// later reads see until a setter clears the cache.
        /// </summary>
        private CRectangle extent = null;
        public CRectangle Extent
        {
            get
            {
                if (extent == null)
                {
                    extent = new CRectangle();
                    // Up and Down share one layout. For a plane not listed below, the corners are
                    // left as CRectangle constructs them.
                    if (OperatePlane == OperatePlaneFlags.Up || OperatePlane == OperatePlaneFlags.Down)
                    {
                        // Horizontal lays Length along X and Width along Y; any other direction
                        // swaps them. Example: Center (100,50), Length 40 and Width 8 give corners
                        // at X 80 and 120 and Y 46 and 54.
                        if (Direction == LamelloDirType.Horizontal)
                        {
                            extent.UpLeft = Center + new Vector3(this.Length / 2.0, this.Width / 2.0, 0);
                            extent.UpRight = Center + new Vector3(this.Length / 2.0, -this.Width / 2.0, 0);
                            extent.LowRight = Center + new Vector3(-this.Length / 2.0, -this.Width / 2.0, 0);
                            extent.LowLeft = Center + new Vector3(-this.Length / 2.0, this.Width / 2.0, 0);
                         
                        }
                        else
                        {
                            extent.UpLeft = Center + new Vector3(this.Width / 2.0, this.Length / 2.0, 0);
                            extent.UpRight = Center + new Vector3(this.Width / 2.0, -this.Length / 2.0, 0);
                            extent.LowRight = Center + new Vector3(-this.Width / 2.0, -this.Length / 2.0, 0);
                            extent.LowLeft = Center + new Vector3(-this.Width / 2.0, this.Length / 2.0, 0);
                          
                        }
                    }
                    else if (OperatePlane == OperatePlaneFlags.Front)
                    {
                        // On Front, the rectangle spans Length along X and runs from Center.Y up
                        // to Center.Y + Depth. Back mirrors this downward to Center.Y - Depth.
                        extent.UpLeft = Center + new Vector3(this.Length / 2.0, this.Depth, 0);
                        extent.UpRight = Center + new Vector3(this.Length / 2.0, 0, 0);
                        extent.LowRight = Center + new Vector3(-this.Length / 2.0, 0, 0);
                        extent.LowLeft = Center + new Vector3(-this.Length / 2.0, this.Depth, 0);
                        
                    }
                    else if (OperatePlane == OperatePlaneFlags.Back)
                    {
                        extent.UpLeft = Center + new Vector3(this.Length / 2.0, 0, 0);
                        extent.UpRight = Center + new Vector3(this.Length / 2.0, -this.Depth, 0);
                        extent.LowRight = Center + new Vector3(-this.Length / 2.0, -this.Depth, 0);
                        extent.LowLeft = Center + new Vector3(-this.Length / 2.0, 0, 0);
                        
                    }
                    else if (OperatePlane == OperatePlaneFlags.Right)
                    {
                        // Right and Left put Length along Y; Right runs toward -X by Depth and
                        // Left toward +X. Example: Center (0,0), Length 30 and Depth 10 on Right
                        // give X from -10 to 0 and Y from -15 to 15.
                        extent.UpLeft = Center + new Vector3(0, this.Length / 2.0, 0);
                        extent.UpRight = Center + new Vector3(0, -this.Length / 2.0, 0);
                        extent.LowRight = Center + new Vector3(-this.Depth, -this.Length / 2.0, 0);
                        extent.LowLeft = Center + new Vector3(-this.Depth, this.Length / 2.0, 0);
                       
                    }
                    else if (OperatePlane == OperatePlaneFlags.Left)
                    {
                        extent.UpLeft = Center + new Vector3(this.Depth, this.Length / 2.0, 0);
                        extent.UpRight = Center + new Vector3(this.Depth, -this.Length / 2.0, 0);
                        extent.LowRight = Center + new Vector3(0, -this.Length / 2.0, 0);
                        extent.LowLeft = Center + new Vector3(0, this.Length / 2.0, 0);
                       
                    }
                }
                return extent;
            }
        }
        private void RefreshExtent()
        {
            // Only drops the cache; the rectangle is rebuilt on the next Extent read.
            this.extent = null;

        }
        private void PointsChangedEventHandler(Object sender, NotifyCollectionChangedEventArgs e)
        {
            this.extent = null;
        }
        GeometryTypeFlags IGeometry.GeoType
        {
            get
            {
                return GeometryTypeFlags.gtLamello;
            }
        }

        public int HandleCount
        {
            get
            {
                // A fixed count of five handles for every slot.
                return 5;
            }
        }
    }
}
