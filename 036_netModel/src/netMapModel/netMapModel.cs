namespace netMapModel
{
    /// <summary>
    /// 圆弧绘制方式
    /// </summary>
    public enum ArcDrawTypeFlags
    {
        UnKnown,        //未知
        ThreePoints,	//三点画圆弧
        StartCenterEnd,	//起点圆心终点画圆弧
        StartCenterAngle,	//起点圆心角度画圆弧
        StartCenterChordLen,	//起点圆心弦长画圆弧
        StartEndAngle,	//起点终点角度画圆弧
        StartEndDir,	//起点终点切线方向画圆弧
        StartEndRadius,	//起点终点半径画圆
        CenterStartEnd,	//圆心起点终点画圆弧
        CenterStartAngle,	//圆心起点角度画圆弧
        CenterStartChordLen,	//圆心起点弦长画圆弧
        点击二点一半径_逆时针_劣弧 = StartEndRadius, // name the MatrixControl callers use
    }

    /// <summary>
    /// 圆绘制方式
    /// </summary>
    public enum CircleDrawTypeFlags
    {
        UnKnown,
        CenterRadius,	//圆心半径画圆
        CenterDiameter,	//圆心直径画圆
        TwoPoints,	//两点画圆
        ThreePoints,	//三点画圆
        TwoTangencyRadius,	//两点半径相切画圆
        ThreeTangency,        //3相切画圆
        按圆心半径画圆 = CenterRadius, // name the MatrixControl callers use
    }

    /// <summary>
    /// 椭圆绘制方式
    /// </summary>
    public enum EllipseDrawTypeFlags
    {
        UnKnown,
        RectangleOval,	//矩形外切椭圆
        CenterEndAxis,	//圆心和轴端点画椭圆
        StartEndAxis,	//起始点轴端点画椭圆
        指定椭圆的中心点和端点与最短半轴边的距离 = CenterEndAxis, // name the MatrixControl callers use
    }

    /// <summary>
    /// 特征显示风格
    /// </summary>
    public enum FeaturePresentationTyleFlags
    {
        CAD,		//CAD模式显示
        HoleDrill	//钻孔模式显示
    }

    /// <summary>
    /// 特征类型
    /// </summary>
    public enum GeometryTypeFlags
    {
        gtPoint,
        gtPolyline,
        gtLwPolyline,
        gtPolygon,
        gtRectangle,
        gtCircle,
        gtEllipse,
        gtArc,
        gtLamello,
        gtAnnonation,
        /// <summary>
        /// Set explicitly to 10, which is also the value it would get in sequence after
        /// gtAnnonation (9). Inserting a type before it would therefore collide.
        /// </summary>
        gtUnKnown = 10
    }

    /// <summary>
    /// 特征接口类
    /// </summary>
    public interface IGeometry
    {
        #region 属性
        CRectangle Extent //获取特征外接矩形
        {
            get;
        }

        GeometryTypeFlags GeoType//获取几何对象类型
        {
            get;
        }

        int HandleCount//获取几何对象节点数量
        {
            get;
        }

        /// <summary>
        /// Internal number, separate from the GUID identity in GuIdCode.
        /// </summary>
        int GenID//内部编号
        {
            get;
            set;
        }

        string GuIdCode//唯一标识符
        {
            get;
            set;
        }
        /// <summary>
        /// 在手动排序中  为了保证某些必须严格按照顺序加工的 板件 不会因为 用户操作 而改变顺序  制定 这个 
        /// </summary>
        bool IsCanNotChangeMode { get; set; }

        string ParentGuIdCode//唯一标识符
        {
            get;
            set;
        }
        /// <summary>
        /// 若出现 此值 是 true，则 后续 会 根据此标志 ，去自定义偏心逻辑进行fanmao 处理
        /// </summary>
        bool NeedBias
        {
            get;
            set;
        }

        /// <summary>
        /// 此CamObject 是否为 其他对象的 附属对象 （包括 孔槽 和 DXF 绑定孔槽）
        /// </summary>
        bool BindParentCamObj
        {
            get;
            set;
        }

        /// <summary>
        /// 加工顺序编号
        /// </summary>
        int SortedId
        {
            get;
            set;
        }

        netDxf.Vector3 Normal
        {
            get;
            set;
        }

        int LayerIndex
        {
            get;
            set;
        }
        /// <summary>
        /// 0:标识这个图形是旧方案里面的数据,1：表示这个图形是新方案里面的数据
        /// </summary>
        int SourceType
        {
            get; set;
        }
        /// <summary>
        /// 业务需要自定以 斜边方向
        /// </summary>
        bool IsHypotenuseCustomize { get; set; }

        /// <summary>
        /// 业务需要自定以 斜边方向
        /// </summary>
        netDxf.Vector2 HypotenuseVector { get; set; }

        // -- names the older netMap code (netMap's join-line path and solid-wood code) reads on any geometry --
        /// <summary>Internal number (the same as GenID).</summary>
        int ID { get; }
        /// <summary>The geometry's role in the older feature model: the layer it lies on.</summary>
        int Type { get; }
        /// <summary>First point of the geometry's outline (GeoPoints.Of).</summary>
        netDxf.Vector3 StartPoint { get; }
        /// <summary>Last point of the geometry's outline.</summary>
        netDxf.Vector3 EndPoint { get; }
        /// <summary>Outline point with the smallest X (the lowest of those on a tie).</summary>
        netDxf.Vector3 LeftMost { get; }
        /// <summary>Outline point with the largest X (the lowest of those on a tie).</summary>
        netDxf.Vector3 RightMost { get; }
        #endregion
    }

    /// <summary>
    /// The outline points of any map geometry, in drawing order: polylines by their vertices, arcs, circles and
    /// ellipses as chords (one per 5 degrees), rectangles as a closed loop, points by their position.
    /// </summary>
    /// <summary>
    /// 几何常量
    /// </summary>
    public static class CGeoVar
    {
        /// <summary>最大输入坐标值: coordinates beyond it are taken as broken input</summary>
        public const double MaxInputCoorValue = 1.0E6;

        /// <summary>The file name a new, unsaved map gets.</summary>
        public const string DefaultMapName = "NewMap.dxf";
    }

    public static class GeoPoints
    {
        public static System.Collections.Generic.List<netDxf.Vector3> Of(IGeometry geo)
        {
            var pts = new System.Collections.Generic.List<netDxf.Vector3>();
            if (geo is netMap.CPolyline pl)
                pts.AddRange(pl.Points);
            else if (geo is netMap.CLwPolyLine lw)
            {
                if (lw.Points != null && lw.Points.Count > 0)
                    pts.AddRange(lw.Points);
                else
                    foreach (var v in lw.LwVertex)
                        pts.Add(new netDxf.Vector3(v.Position.X, v.Position.Y, lw.Elevation));
                if (lw.IsClosed && pts.Count > 1 && !pts[0].Equals(pts[pts.Count - 1]))
                    pts.Add(pts[0]);
            }
            else if (geo is netMap.CArc arc)
            {
                double end = arc.EndAngle;
                while (end <= arc.StartAngle)
                    end += 360;
                AddArc(pts, arc.Center, arc.Radius, arc.Radius, 0, arc.StartAngle, end);
            }
            else if (geo is netMap.CCircle c)
                AddArc(pts, c.Center, c.Radius, c.Radius, 0, 0, 360);
            else if (geo is netMap.CEllipse e)
            {
                double start = e.IsFullEllips ? 0 : e.StartAngle, end = e.IsFullEllips ? 360 : e.EndAngle;
                while (end <= start)
                    end += 360;
                AddArc(pts, e.Center, e.MajorAxis / 2, e.MinorAxis / 2, e.Rotation, start, end);
            }
            else if (geo is CRectangle r)
                pts.AddRange(new[] { r.LowLeft, r.LowRight, r.UpRight, r.UpLeft, r.LowLeft });
            else if (geo is netMap.CPoint p)
                pts.Add(p.Position);
            else if (geo is netMap.CAnnonation a)
                pts.Add(a.Position);
            else if (geo != null)
            {
                var ext = geo.Extent;
                if (ext != null)
                    pts.AddRange(new[] { ext.LowLeft, ext.LowRight, ext.UpRight, ext.UpLeft, ext.LowLeft });
            }
            return pts;
        }

        private static void AddArc(System.Collections.Generic.List<netDxf.Vector3> pts, netDxf.Vector3 center, double rx, double ry, double rotation, double startDeg, double endDeg)
        {
            int n = System.Math.Max(1, (int)System.Math.Ceiling((endDeg - startDeg) / 5.0));
            double rot = rotation * System.Math.PI / 180;
            for (int i = 0; i <= n; i++)
            {
                double t = (startDeg + (endDeg - startDeg) * i / n) * System.Math.PI / 180;
                double x = rx * System.Math.Cos(t), y = ry * System.Math.Sin(t);
                pts.Add(new netDxf.Vector3(center.X + x * System.Math.Cos(rot) - y * System.Math.Sin(rot),
                    center.Y + x * System.Math.Sin(rot) + y * System.Math.Cos(rot), center.Z));
            }
        }

        public static netDxf.Vector3 Start(IGeometry geo)
        {
            var pts = Of(geo);
            return pts.Count == 0 ? netDxf.Vector3.NaN : pts[0];
        }

        public static netDxf.Vector3 End(IGeometry geo)
        {
            var pts = Of(geo);
            return pts.Count == 0 ? netDxf.Vector3.NaN : pts[pts.Count - 1];
        }

        public static netDxf.Vector3 Extreme(IGeometry geo, bool right)
        {
            var pts = Of(geo);
            if (pts.Count == 0)
                return netDxf.Vector3.NaN;
            var best = pts[0];
            foreach (var p in pts)
                if ((right ? p.X > best.X : p.X < best.X) || (p.X == best.X && p.Y < best.Y))
                    best = p;
            return best;
        }
    }

    /// <summary>
    /// 自动绘图板操作方式
    /// </summary>
    public enum OperationModeFlags
    {
        omPointer,      //指针平移方式
        Normal = omPointer, // name the netMap callers use for the plain pointer mode
        omPan,          //地图平移方式
        omZoomIn,       //视图放大方式
        omZoomOut,      //视图缩小方式
        omDistance,     //距离工具

        omMoveFeature,  //特征移动

        omPoint,        //绘制点
        omPolyline,     //绘制Polyline
        omPolygon,      //绘制多边形
        omRectangle,    //绘制矩形
        omCircle,       //绘制圆
        omEllipse,      //绘制椭圆
        omArc,          //绘制圆弧
        omEllipseArc,   //绘制椭圆弧
        
        
        omAnnonation,  //批注标注
        omProcessOrder, //加工顺序
        omProcessDir,   //加工方向

        omOrigin,       //坐标系
        omFillet,       //倒圆角
        omOffset,       //偏移
        omScale,        //缩放
        omCopy,         //复制

        omSolidWoodCutting, //实木

        omSixSideDrill, //六面钻孔
        omManuSort,     //手动排序
        /// <summary>
        /// Unknown is last, so its value moves whenever a mode is added above it.
        /// </summary>
        omUnKnown,      //未知操作方式
        // -- names the MatrixControl callers use (aliases of the values above) --
        Unknown = omUnKnown,
        状态不支持 = omUnKnown,
        EditMode = omPointer,
        检测排版实体设备做到的最大坐标 = omPointer,
        ArbitraryPointSolidWoodOrigin = omOrigin,
        ArbitraryPointSolidWoodSelectPath = omSolidWoodCutting,
    }

    /// <summary>
    /// 特征点类型
    /// </summary>
    public enum PointTypeFlags
    {
        UnKnown,
        OriginPoint,	//原点
        EndPoint,	//端点
        MidPoint,	//中点
        CentrePoint,	//中心点
        QuadrantPoint,	//象限点
        IntersectPoint,	//交点
        FootPoint,	//垂足点
        CutOffPoint,	//切点
        ClosestPoint,	//最近点
        /// <summary>
        /// Machining centre-of-gravity point, used as a snap type.
        /// </summary>
        GravityPoint     //加工重心点
    }

    /// <summary>
    /// 矩形绘制方式
    /// </summary>
    public enum RectangleDrawTypeFlags
    {
        UnKnown,
        TwoPoints,		//两点绘制矩形
        LenWidth,		//指定长度和宽度绘制矩形
        不带圆角的矩形 = TwoPoints, // name the MatrixControl callers use
    }

    /// <summary>
    /// 锋绘制方式
    /// </summary>
    public enum ScalpelLineTypeFlags
    {
        UnKnown,        //未知
        Line,	//锁点锋
        Arc		//圆弧锋
    }

    /// <summary>
    /// 六面钻孔编辑模式
    /// </summary>
    public enum SixSideDrillEditTypeFlags
    {
        Unknown,    //未知的类型
        Plane,  //板件处理支持工艺
        HorizentolHole,//水平孔
        VerticalHole,  //垂直孔
        Slot,  //槽
        SlotInclinedByPosition, //按位置倾斜槽
        LCorner,        //L下角
        RCorner,        //R直角
        Groove,     //凹槽铣
        PocketMilling,  //盆铣
        SideLamello,    //侧边榫槽
        SideLamelloInclinedByPosition,    //侧边榫槽(按位置倾斜)
        FrontLamello,    //正边榫槽
        Lock,       //锁孔
        DoorHandle, //门拉手
        DoorGemel,  //门扣合页
        DoorHinge,  //门铰链
        DoorLock,   //门锁孔
        DoorStraightener,    //门侧铣校直
        ObliqueSlot,        //斜槽
        DoorBegonia,        //门拉手凹形铣
        ObliqueSlotInclinedByPosition,        //斜槽按位置倾斜
        DoorKeyHole,        //钥匙孔
        HeavenEarth,        //天地铰链
        UniversalSlot,		//万能槽
        DoorCloser,		//门阻尼器
        ObliqueHole,		//斜孔
        ObliqueHoleInclinedByPosition,		//斜孔按位置倾斜
        DxfMilling,		//异形铣
        SkeletalLine,	//米子线
        SkeletonL,		//L骨架
        SkeletonT,		//T骨架
        WindowBlind,	//百叶窗
        WaistDowel,		//腰圆榫
        Dovetail,		//燕尾榫
        TenonJointKnife, //榫合刀
        CustomDiagram,  //自定义图形
        MarkSetting,    //打标定位
        BegoniaInclinedByPosition,    //按位置倾斜的芙蓉槽
        PlaneFromDXF,                   //Dxf整板铣
        DoorHole  //门孔功能
    }

    /// <summary>
    /// 实木板切割类型
    /// </summary>
    public enum SolidWoodCuttingTypeFlags
    {
        Unknown,        //未知的类型
        GetRightPoint,  //获取折弯点
        SelectPath,     //择取轮廓凹凸山边
        AdjustInPoint,  //调整内轮廓点
        AdjustOutPoint, //调整外轮廓点
        // -- names the MatrixControl callers use --
        InPoint = AdjustInPoint,
        OutPoint = AdjustOutPoint,
        Exit,           //退出
    }

    /// <summary>
    /// 视图模式
    /// </summary>
    public enum ViewModeFlags
    {
        vmTOP,	//顶视图
        vmBOTTOM,	//底视图
        vmFRONT,	//前视图
        vmBACK,		//后视图
        vmLEFT,		//左视图
        vmRIGHT,	//右视图
        vmSouthEast,//东南等轴侧
        vmNorthWest,//西北等轴侧
        vmNorthEast,//东北等轴侧
        vmSouthWest//西南等轴侧
        ,
        // -- views the netMap callers use: the 2D model view and the 2D coordinate view (values of their own) --
        Model2D = 10,
        Coord2D = 11,
        顶视图 = vmTOP, // name the MatrixControl callers use
    }

    /// <summary>
    /// 绘图过程中常量定义
    /// </summary>
    public static class CMathVar
    {
        /// <summary>
        /// Tolerance of 1e-10 for floating-point equality, e.g. treating |a - b| &lt; 1e-10 as
        /// equal.
        /// </summary>
        public const double DOUBLE_PRESISION  = 0.0000000001;    //双精度误差
        /// <summary>
        /// 1e200 serves as "infinity" while staying a finite double, so arithmetic on it stays
        /// finite and produces no Infinity or NaN.
        /// </summary>
        public const double DOUBLE_INF = 1e200;   //无穷大


    }
}
