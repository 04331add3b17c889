/*
 * Holds the state of a Windows Forms user control that shows and edits a drawing of panels, holes
 * and tool paths. The state covers view and operation modes, snap and drawing-mode settings,
 * simulation timing, display colours and toggles, DXF lineweight, linetype and transparency lookup
 * tables, and the toolbar, menu and canvas controls. The methods declared here do one thing: they
 * raise public events through small On… raisers, and each raiser does nothing when no one has
 * subscribed. Many positions are stored twice, once as a System.Drawing.PointF and once as a
 * netDxf Vector3. The static fields are shared by every instance of the control.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using netHoleModel;
using netDxf.Blocks;
using netDxf.Entities;
using netDxf;
using netDxf.Tables;
using netModel;
using netMapModel;
using Obledex.Phoenix.Localization;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.Log;
using netCore;
using netHole;
namespace netMap
{
    /// <summary>
    /// 地图控件类
    /// </summary>
    public partial class IxneNia : UserControl
    {
        /// <summary>
        /// Six plain Action delegates, not events. Each is null until something assigns it, so
        /// calling one directly while it is unset throws NullReferenceException. The raisers
        /// further down avoid that by using ?.Invoke.
        /// </summary>
        private Action showPlaneFormAction;
        private Action showPlaneFromDXFAction;
        private Action editPanelAction;
        private Action copyPanelAction;
        private Action showSideHoleFormAction;
        private Action showVerticalHoleFormAction;

        #region MyRegion
        /// <summary>
        /// This is the width of the pair whose height field follows. Both are doubles with no
        /// initializer, so each reads 0.0 until assigned.
        /// </summary>
        private double originMaterialWidth;

        //Canvas原始宽、高 
        private double originMaterialHeight;

        //是否是0点在第一个点。
        private bool firstPointAsZero;

        //是否立体雕刻的标志
        private bool isPillarTwistCarve;
        float viewParam1;

        float viewParam2;

        float viewParam3;

        float viewParam4;

        float viewParam5;

        float viewParam6;

        /// <summary>
        /// These four static strings are shared by every IxneNia instance and by any code in the
        /// process. Each stays null until some code assigns it, and a later assignment replaces the
        /// value for all readers.
        /// </summary>
        public static string LayzerSettingFileReadPath;

        public static string FormatMapLayersTmpFilePath;

        public static string MapLayzerFormatVersion;

        public static string MapLayzerCustomVersion;
        private int curLayerIndex;

        /// <summary>
        /// 视图模式
        /// </summary>
        private netMapModel.ViewModeFlags curViewMode;

        /// <summary>
        /// 操作模式
        /// </summary>
        private netMapModel.OperationModeFlags curOperationMode;

        /// <summary>
        /// 当前的图形显示方式
        /// </summary>
        private netMapModel.FeaturePresentationTyleFlags curPresentationMode;

        //--------------
        //双轴板类型
        private int dualAxisPanelType;

        //双轴板延长版基准边 0上边 1下边 2左边 3右边
        private int dualAxisBaseSide;

        //双轴板延长版不同边延长长度 dualAxisExtendLength1+dualAxisExtendLength2=全幅宽
        private int dualAxisExtendLength1;

        //双轴板延长版不同边延长长度 dualAxisExtendLength1+dualAxisExtendLength2=全幅宽
        private int dualAxisExtendLength2;

        /// <summary>
        /// 不同倾斜方向，视图默认方向
        /// </summary>
        public Dictionary<ViewModeFlags, netDxf.Vector3> ViewModeDefaultVector;

        /// <summary>
        /// 线宽换算密度
        /// </summary>
        public Dictionary<string, string> DicLineweight;

        /// <summary>
        /// This uses the same string key type as DicLineweight above but stores floats instead of
        /// strings, so one key can give both a text value and a numeric value. Its indexer throws
        /// KeyNotFoundException for a key that is not present, whereas TryGetValue returns false.
        /// </summary>
        public Dictionary<string, float> DicLineweightPX;

        /// <summary>
        /// 透明度换算
        /// </summary>
        public Dictionary<short, int> DicTransparencyAlpha;

        /// <summary>
        /// 线型换算
        /// </summary>
        public Dictionary<string, string> DicLinetype;

        /// <summary>
        /// 线型样式换算
        /// </summary>
        public Dictionary<string, DashStyle> DicLinetypeDashStyle;

        /// <summary>
        /// This is one static slot for the whole process, not one per control. If several instances
        /// exist, for example a main map and one with IsAdsorptionMap set, every reader sees
        /// whichever control was assigned last.
        /// </summary>
        public static IxneNia gPelviToCtrl;

        /// <summary>
        /// This and the CutterCompensationLines and DecelerationPoints lists below are public
        /// fields with no initializer. They hold null until assigned, and any holder of the control
        /// can replace or change them.
        /// </summary>
        public List<CScalpelLine> ScalpelLines;

        /// <summary>
        /// 刀补路径
        /// </summary>
        public List<CCutterCompensationLine> CutterCompensationLines;

        /// <summary>
        /// 减速点
        /// </summary>
        public List<CDecelerationPoint> DecelerationPoints;
        #endregion
        /// <summary>
        /// Each event in this group has an On… method that raises it with ?.Invoke, so raising it
        /// with no subscribers is a no-op. Subscribers run one after another on the caller's
        /// thread, in subscription order, and an exception in one of them stops the ones after it.
        /// </summary>
        public event Action ShowPlaneForm;

        /// <summary>
        /// This raiser is internal, so only code in this assembly can fire ShowPlaneForm.
        /// </summary>
        internal void OnShowPlaneForm()
        {
            ShowPlaneForm?.Invoke();
        }

        public event Action ShowPlaneFromDXF;

        internal void OnShowPlaneFromDXF()
        {
            ShowPlaneFromDXF?.Invoke();
        }

        public event Action EditPanel;

        /// <summary>
        /// Unlike most raisers here, this one is public. Code outside the assembly can therefore
        /// fire EditPanel subscribers, and the same holds for OnCopyPanel below.
        /// </summary>
        public void OnEditPanel()
        {
            EditPanel?.Invoke();
        }

        public event Action CopyPanel;

        public void OnCopyPanel()
        {
            CopyPanel?.Invoke();
        }


        /// <summary>
        /// 显示侧孔窗口
        /// </summary>
        public event Action ShowSideHoleForm;

        internal void OnShowSideHoleForm()
        {
            ShowSideHoleForm?.Invoke();
        }

        /// <summary>
        /// Subscribers receive the hole, the panel and, as the third argument, that panel's
        /// ParamUtil, so they get the process parameters without reading them off the panel.
        /// </summary>
        public event Action<netModel.netHole.CBaseHole, netHole.CBasePanel, netCore.Model.GlobalProcessParamUtil> EditSideHole;

        /// <summary>
        /// The ?. short-circuits the whole argument list. With no subscribers, panel.ParamUtil is
        /// never read and a null panel passes without error. With at least one subscriber, a null
        /// panel throws NullReferenceException before any handler runs.
        /// </summary>
        internal void OnEditSideHole(netModel.netHole.CBaseHole hole, netHole.CBasePanel panel)
        {
            EditSideHole?.Invoke(hole, panel, panel.ParamUtil);
        }

        /// <summary>
        /// 显示垂直孔窗口
        /// </summary>
        public event Action ShowVerticalHoleForm;

        /// <summary>
        /// This is internal like the other form-showing raisers, and it does nothing when
        /// ShowVerticalHoleForm has no subscribers.
        /// </summary>
        internal void OnShowVerticalHoleForm()
        {
            ShowVerticalHoleForm?.Invoke();
        }
        #region
        /// <summary>
        /// 是否修改过图纸
        /// </summary>
        private bool isDrawingModified;

        private CUndoManager undoManager;
        #endregion
        #region
        /// <summary>
        /// 原始的鼠标位置
        /// </summary>
        private System.Drawing.PointF originMousePoint;

        /// <summary>
        /// 原始的鼠标位置向量
        /// </summary>
        private netDxf.Vector3 originMousePointV;

        /// <summary>
        /// 开始鼠标移动的位置，如果没有开始选择则就等与真实位置
        /// </summary>
        private System.Drawing.PointF startMovePoint;

        /// <summary>
        /// 画布背景（临时存储）
        /// </summary>
        public Bitmap VirtualBmp;
        #endregion

        /// <summary>
        /// 真实的鼠标位置，要相对于操作控件
        /// </summary>
        private System.Drawing.PointF realMousePoint;

        /// <summary>
        /// 真实点的位置向量值。
        /// </summary>
        private netDxf.Vector3 realMousePointV;

        private double viewValue1;

        private double viewValue2;

        private double viewValue3;

        private double viewValue4;

        private int viewIntValue;

        private double viewValue5;

        private Quadrant curQuadrant;

        private string cacheText;

        private int cacheIndex;

        private double cacheValue;

        /// <summary>
        /// Because the field is typed object, it can hold any reference. Readers must cast it, and
        /// a cast to the wrong type throws InvalidCastException.
        /// </summary>
        private object tagObject;

        private bool showToolBar;

        /// <summary>
        /// 双轴板的下切尺寸（直线刀路）
        /// </summary>
        private int lineDownCutSize;

        /// <summary>
        /// 双轴板的下切尺寸（圆弧刀路）
        /// </summary>
        private int arcDownCutSize;

        /// <summary>
        /// 地图所包含的属性值
        /// </summary>
        public List<CMapAttribute> MapAttributes;
        #region
        /// <summary>
        /// 绘制助手类
        /// </summary>
        internal CDrawHelper drawHelper;

        /// <summary>
        /// 要素素操作类
        /// </summary>
        internal CGeoOperate geoOperate;

        /// <summary>
        /// 地理编辑器类
        /// </summary>
        internal CGeoEdit geoEdit;

        /// <summary>
        /// 孔编辑器类
        /// </summary>
        internal CDrillEdit holeEdit;

        /// <summary>
        /// 地图背景色
        /// </summary>
        private System.Drawing.Color mapBackColor;

        /// <summary>
        /// 网格线颜色
        /// </summary>
        private System.Drawing.Color netGridColor;

        /// <summary>
        /// 原点坐标颜色
        /// </summary>
        private System.Drawing.Color originAxiesColor;

        /// <summary>
        /// 视点坐标颜色
        /// </summary>
        private System.Drawing.Color viewAxiesColor;

        /// <summary>
        /// 仿真刀路G00颜色
        /// </summary>
        private System.Drawing.Color simuG00Color;

        /// <summary>
        /// 仿真刀路G01颜色
        /// </summary>
        private System.Drawing.Color simuG01Color;

        /// <summary>
        /// 仿真刀路G02颜色
        /// </summary>
        private System.Drawing.Color simuG02Color;

        /// <summary>
        /// 仿真刀路G03颜色
        /// </summary>
        private System.Drawing.Color simuG03Color;

        /// <summary>
        /// 二维图形（点、线、圆、圆弧等）加工顺序标注颜色
        /// </summary>
        private System.Drawing.Color processOrderColor;

        /// <summary>
        /// 二维图形（点、线、圆、圆弧等）加工方向颜色
        /// </summary>
        private System.Drawing.Color processDirColor;

        /// <summary>
        /// 地图要素类型标识颜色
        /// </summary>
        private System.Drawing.Color geoAnnotationColor;

        /// <summary>
        /// RULER 背景颜色,注意，需要保证透明
        /// </summary>
        private System.Drawing.Color rulerBackColor;

        /// <summary>
        /// RULER 刻度颜色
        /// </summary>
        private System.Drawing.Color rulerScaleColor;

        /// <summary>
        /// 手术刀颜色
        /// </summary>
        private System.Drawing.Color scalpelLineColor;

        /// <summary>
        /// 是否显示视点坐标
        /// </summary>
        private bool showViewAxies;

        /// <summary>
        /// 是否显示原点坐标
        /// </summary>
        private bool showOriginAxies;

        /// <summary>
        /// 是否显示Ruler
        /// </summary>
        private bool showRuler;

        /// <summary>
        /// 是否显示导航
        /// </summary>
        private bool showViewNav;

        /// <summary>
        /// 是否显示仿真效果（跟随特效面板等）
        /// </summary>
        private bool showDoorPress;

        /// <summary>
        /// 是否显示跟随特效中的面板凸显
        /// </summary>
        private bool showPawInMap;
        #endregion

        /// <summary>
        /// 标志是否是吸附地图控件
        /// </summary>
        public bool IsAdsorptionMap;

        /// <summary>
        /// 标记吸附地图相对于主地图的位置(左 此枚举值为 0 右 此枚举值为 1  上 此枚举值为 2  下 此枚举值为 3)
        /// </summary>
        public Placement PlacementPosition;

        /// <summary>
        /// 吸附地图相对主地图位置的X坐标偏移
        /// </summary>
        public double LocationXBias;

        /// <summary>
        /// 吸附地图相对主地图位置的Y坐标偏移
        /// </summary>
        public double LocationYBias;

        /// <summary>
        /// 是否显示旋转类型（下切刀路）
        /// </summary>
        private bool showRotateType;

        /// <summary>
        /// 显示地图纵横交互点
        /// </summary>
        private bool showNetGrid;

        /// <summary>
        /// 标识是否能删除地图要素
        /// </summary>
        private bool canDelete;

        /// <summary>
        /// 是否显示要素上面的文本
        /// </summary>
        private bool showText;

        /// <summary>
        /// Ruler的透明度
        /// </summary>
        private short rulerTransparancy;

        /// <summary>
        /// 要素的透明度
        /// </summary>
        private short geoTransparancy;

        /// <summary>
        /// 用户是否选择了地图展示基础XML的自定义图层选项
        /// </summary>
        private bool isShowOldLayerDialog;

        /// <summary>
        /// 用户是否选择了自定义属性选项
        /// </summary>
        private bool isShowOldAttributeDialog;

        /// <summary>
        /// 是否显示图层增删功能
        /// </summary>
        private bool isShowLayerAddDeleteFunc;

        /// <summary>
        /// 地图加载的文件名称
        /// </summary>
        private string curFileName;

        /// <summary>
        /// 地图加载的文件 绝对路径
        /// </summary>
        private string curFilePath;

        private string curFileExtraText;

        /// <summary>
        /// 标记是否显示要素类型
        /// </summary>
        private bool showGeoAnnotation;

        /// <summary>
        /// 设置起刀点的序号
        /// </summary>
        private int doProcessOrderNo;

        private int processOrderStartNo;

        /// <summary>
        /// 加工顺序的不同的图层的起始及编号
        /// </summary>
        private int processOrderGeoType;

        /// <summary>
        /// 显示加工顺序的标志
        /// </summary>
        private bool showProcessOrder;

        private int curProcessOrder;

        private bool showProcessDir;

        /// <summary>
        /// 是否是只从默认XML加载图层的开关，如果是则不从已有的加工图形中加载图层
        /// </summary>
        private bool isOnlyDefLayerXML;

        /// <summary>
        /// 控制是否需要展示手术刀孔
        /// </summary>
        private bool showScalpelLine;

        /// <summary>
        /// 是否显示刀补路径
        /// </summary>
        private bool showCutterCompensation;

        /// <summary>
        /// 对象捕捉快捷键
        /// </summary>
        private System.Windows.Forms.Keys snapShortKey;

        /// <summary>
        /// 正交模式快捷键
        /// </summary>
        private System.Windows.Forms.Keys orthoShortKey;

        /// <summary>
        /// 目标追踪快捷键
        /// </summary>
        private System.Windows.Forms.Keys autoTrackKey;

        /// <summary>
        /// 动态辅助快捷键
        /// </summary>
        private System.Windows.Forms.Keys dynamicAssistKey;

        /// <summary>
        /// 后退前进按钮是否显示
        /// </summary>
        private bool isShowGeoEditUndoRedoFunc;

        /// <summary>
        /// 是否显示仿单丝
        /// </summary>
        private bool showSWTraceFunc;

        /// <summary>
        /// 是否显示原始的状态栏
        /// </summary>
        private bool isShowOriginalStatusBarFunc;

        /// <summary>
        /// 输入板件
        /// </summary>
        [Obsolete]
        public List<PanelShowData> InputPanels;
        /// <summary>
        /// These four public doubles describe a rectangle by its minimum and maximum corners. The
        /// width is CurPanelMaxX minus CurPanelMinX; for example, MinX 100 and MaxX 700 give 600.
        /// They are plain fields, so nothing here keeps each Min at or below its Max.
        /// </summary>
        public double CurPanelMinX;
        public double CurPanelMinY;
        public double CurPanelMaxX;
        public double CurPanelMaxY;

        /// <summary>
        /// 当前的排序方式
        /// </summary>
        private HoleSortAlgoTypeFlags curSortAlgo;

        /// <summary>
        ///  实木开料类型
        /// </summary>
        private SolidWoodCuttingTypeFlags solidWoodCuttingType;

        /// <summary>
        /// The values are dynamic, so member access and conversions on them are resolved at run
        /// time. A wrong member name or an incompatible type fails at that point with a
        /// RuntimeBinderException, not at build time.
        /// </summary>
        public Dictionary<string, dynamic> ProcessParams;

        /// <summary>
        /// CacheMaxNum is a plain int next to two string lists. Nothing in these declarations ties
        /// the lists' counts to that number, and both lists are null until assigned.
        /// </summary>
        public int CacheMaxNum;
        public List<string> ScanCacheFilePath;
        public List<string> ScanCacheForderPath;
        /// <summary>
        /// This is internal, so other classes in this assembly can read and change the list
        /// directly.
        /// </summary>
        internal List<Vector3> SWTrackPts;

        public Vector3 TrackCurPtV;
        public double TrackCurU;
        public double PushUDis;
        private bool showTrace;

        #region GS逻辑
        /// <summary>
        /// These are three independent bools plus a separate SimuStateFlags value. Nothing here
        /// forces only one of start, pause and stop to be true, or keeps them in step with
        /// curSimuState.
        /// </summary>
        bool startSimu, pauseSimu, stopSimu;
        SimuStateFlags curSimuState;
        /// <summary>
        /// Timer resolves to System.Windows.Forms.Timer, because that namespace is imported and
        /// neither System.Threading nor System.Timers is. Its Tick therefore runs on the UI thread
        /// and may touch controls directly, but a slow Tick handler holds up painting and input.
        /// </summary>
        Timer timer_Map;

        /// <summary>
        /// totalTime is a double while the distance and speed fields are floats. Mixed arithmetic
        /// between them is carried out in double, and storing a result back into a float needs an
        /// explicit cast that drops precision.
        /// </summary>
        double totalTime;
        float totalDistance, curDistance, curSpeed;
        Vector3 curSimuPoint;
        float simuSpeedRatio, setSimuSpeedRatio;
        string curToolNo;

        /// <summary>
        /// Unset DateTime fields hold DateTime.MinValue. Subtracting that from a current time gives
        /// an enormous TimeSpan, not an error, so an elapsed value computed before startTime is set
        /// looks huge.
        /// </summary>
        DateTime startTime, pauseTime, endTime;
        /// <summary>
        /// This is internal, unlike its neighbours, so other classes in this assembly can read or
        /// set it.
        /// </summary>
        internal DateTime lastTime;

        /// <summary>
        /// Subtracting one DateTime from another yields a TimeSpan, which matches these two fields.
        /// Both start as TimeSpan.Zero, and adding spans together accumulates a total.
        /// </summary>
        TimeSpan totalPauseTime;
        internal TimeSpan curPauseTime;

        private string ncFilePath;

        public bool IsOpenTOff;
        #endregion
        #region GS逻辑
        /// <summary>
        /// This flag is separate from isDrawingModified declared earlier. Setting one leaves the
        /// other as it was.
        /// </summary>
        private bool isModified;
        private bool isShowOldFeatureAttr;
        /// <summary>
        /// HitPoint and HitPointV hold the same hit twice, as a PointF and as a Vector3, following
        /// the pattern of originMousePoint, realMousePoint and PreSnapedPoint. Code that updates
        /// one form must update the other or the two disagree. All these fields are public.
        /// </summary>
        public int HitAt;
        public PointF HitPoint;
        public Vector3 HitPointV;
        public bool IsMoving;
        public Vector3 DeltaV;
        public bool CanMovingEdit;
        #endregion
        #region GS逻辑
        private bool isOrthoMode;
        private bool isPreOrthoMode;
        int shiftCount;
        #endregion

        #region GS逻辑
        /// <summary>
        /// Together with PreSnapedPoint, PreSnapedPointV and PreSnapedPointType below, this is a
        /// publicly readable snap result. It holds a flag, the point in both coordinate forms, and
        /// the kind of point.
        /// </summary>
        public bool IsPreSnaped;

        /// <summary>
        /// 是否处于捕捉模式
        /// </summary>
        private bool isSnapMode;

        public PointF PreSnapedPoint;
        public Vector3 PreSnapedPointV;
        public PointTypeFlags PreSnapedPointType;
        /// <summary>
        /// There are nine separate snap bools, so several snap kinds can be on at the same time.
        /// Each has a menu item further down with a matching name, from SnapEndPoint to
        /// SnapGravityPoint.
        /// </summary>
        private bool isSnapEndPoint;
        private bool isSnapMidPoint;
        private bool isSnapCentrePoint;
        private bool isSnapQuadrantPoint;
        private bool isSnapClosestPoint;
        private bool isSnapGravityPoint;
        private bool isSnapFootPoint;
        private bool isSnapIntersectPoint;
        private bool isSnapCutOffPoint;
        /// <summary>
        /// AutoTrackPtVs is internal and can be filled by other classes in this assembly. It is
        /// null until assigned.
        /// </summary>
        private bool isAutoTrackMode;
        internal List<Vector3> AutoTrackPtVs;
        private bool isDynamicAssistMode;
        #endregion
        /// <summary>
        /// Each drawing tool keeps its own current method in its own enum field. Switching the arc
        /// method therefore leaves the circle, ellipse and rectangle choices untouched.
        /// </summary>
        private ArcDrawTypeFlags arcDrawMode;
        private CircleDrawTypeFlags circleDrawMode;

        /// <summary>
        /// These points are Vector2, unlike the Vector3 points used elsewhere, so they carry no Z.
        /// Building one from a Vector3 drops the Z value.
        /// </summary>
        internal List<Vector2> CircleDrawTangencyPoints;

        /// <summary>
        /// ellipseDrawMode and ellipseArcDrawMode share the EllipseDrawTypeFlags type. One enum
        /// covers full ellipses and elliptical arcs, while each keeps its own current choice.
        /// </summary>
        private EllipseDrawTypeFlags ellipseDrawMode;
        private EllipseDrawTypeFlags ellipseArcDrawMode;
        private RectangleDrawTypeFlags rectangleDrawMode;

        /// <summary>
        /// 闭合点索引
        /// </summary>
        internal List<int> FilletTangencyPointIndex;

        /// <summary>
        /// These two strings start as null, so any text built from them should allow for that.
        /// </summary>
        private string geoEditStatusText;
        private string geoEditInputHint;
        internal bool IsPolylineAddVertex;
        private int isRunning;
        public bool ShowCubePanel;
        private SixSideDrillEditTypeFlags sixSideDrillMode;

        /// <summary>
        /// These are private fields of named delegate types, each null until a delegate is stored
        /// in it. Invoking one without a null check throws NullReferenceException, unlike the
        /// ?.Invoke events above. Only this class can assign or invoke them.
        /// </summary>
        private SimuValueChangedHandler simuValueChangedHandler;

        private SimuStateChangedHandler simuStateChangedHandler;

        private ViewModeChangedHandler viewModeChangedHandler;

        private OperateModeChangedHandler operateModeChangedHandler;

        private MapChangedHandler mapChangedHandler;

        private MapAttributeChangedHandler mapAttributeChangedHandler;

        private ShowCustomAttributeDialogHandler showCustomAttributeDialogHandler;

        private ShowCustomLayerDialogHandler showCustomLayerDialogHandler;

        private ShowFeatureAttrHandler showFeatureAttrHandler;

        private SelectedFeatureChangedHandler selectedFeatureChangedHandler;

        private DeletePreCheckHandler deletePreCheckHandler;

        private SelectedViewNavFeatureChangedHandler selectedViewNavFeatureChangedHandler;

        private OriginChangedHandler originChangedHandler;

        private ProcessOrderChangedHandler processOrderChangedHandler;

        private CurXYZChangedhandler curXYZChangedHandler;


        /// <summary>
        /// The three geo-edit handlers are separate fields, so the input hint, the edit mode and
        /// the mode's input-enabled state are each reported through their own delegate.
        /// </summary>
        private GeoEditInputHintChangedHandler geoEditInputHintChangedHandler;

        private GeoEditModeChangedHandler geoEditModeChangedHandler;

        private GeoEditModeEnableInputChangedHandler geoEditModeEnableInputChangedHandler;

        private ShowCustomSWConversionDialogHandler showCustomSWConversionDialogHandler;

        public Vector3 OrthogonalLineLocationStrInfo;

        /// <summary>
        /// This is the standard Windows Forms designer container. Components that are not controls
        /// are registered here so they can be disposed together with the container.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// This is one of four ContextMenuStrip fields. The others are contextMenuStrip_GeoEdit,
        /// contextMenuStrip_SelectEdit and contextMenuStrip_OSnap.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip_Operate;

        private ToolStripMenuItem ToolStripMenuItem_Fullext;

        private ToolStrip toolStrip_OperateMode;

        private ToolStripButton toolStripButton_Fullext;

        private ToolStripSeparator toolStripSeparator_ForGeoEdit;

        private ToolStripSeparator toolStripSeparator_ForMapFunc;

        private ToolStripSplitButton toolStripSplitButton_ViewMode;

        private ToolStripSeparator toolStripSeparator_ForCAMFunc;

        private Panel panel_Staus;

        private Label label_MapInfo;

        private ToolStripMenuItem ToolStripMenuItem_Attribute;

        private ToolStripSeparator toolStripMenuItem_ForMap;

        private ToolStripMenuItem ToolStripMenuItem_ClearMap;

        private ToolStripSeparator toolStripMenuItem_ForOper;

        private ToolStripSeparator toolStripMenuItem_ForView;

        /// <summary>
        /// These ten view-direction items, Top through SouthWest, are internal, so code anywhere in
        /// this assembly can reach them. A second set of ten with a trailing 1 in their names,
        /// covering the same directions, follows.
        /// </summary>
        internal ToolStripMenuItem ToolStripMenuItem_ViewTop;

        internal ToolStripMenuItem ToolStripMenuItem_ViewBottom;

        internal ToolStripMenuItem ToolStripMenuItem_ViewFront;

        internal ToolStripMenuItem ToolStripMenuItem_ViewBack;

        internal ToolStripMenuItem ToolStripMenuItem_ViewLeft;

        internal ToolStripMenuItem ToolStripMenuItem_ViewRight;

        internal ToolStripMenuItem ToolStripMenuItem_ViewSouthEast;

        internal ToolStripMenuItem ToolStripMenuItem_ViewNorthWest;

        internal ToolStripMenuItem ToolStripMenuItem_ViewNorthEast;

        internal ToolStripMenuItem ToolStripMenuItem_ViewSouthWest;

        /// <summary>
        /// This second set has the same ten directions as the ViewTop group above. Each set is its
        /// own group of ToolStripMenuItem objects, so changing one set's state leaves the other as
        /// it was.
        /// </summary>
        internal ToolStripMenuItem ToolStripMenuItem_Top1;

        internal ToolStripMenuItem ToolStripMenuItem_Bottom1;

        internal ToolStripMenuItem ToolStripMenuItem_Front1;

        internal ToolStripMenuItem ToolStripMenuItem_Back1;

        internal ToolStripMenuItem ToolStripMenuItem_Left1;

        internal ToolStripMenuItem ToolStripMenuItem_Right1;

        internal ToolStripMenuItem ToolStripMenuItem_SouthEast1;

        internal ToolStripMenuItem ToolStripMenuItem_NorthWest1;

        internal ToolStripMenuItem ToolStripMenuItem_NorthEast1;

        internal ToolStripMenuItem ToolStripMenuItem_SouthWest1;

        private ToolStripButton toolStripButton_Layer;

        /// <summary>
        /// The zoom, add-shape, pointer, measure and pan buttons are internal, while
        /// toolStripButton_Layer above is private. Only the internal ones can be reached from
        /// elsewhere in the assembly.
        /// </summary>
        internal ToolStripButton toolStripButton_ZoomOut;

        internal ToolStripButton toolStripButton_ZoomIn;

        internal ToolStripButton toolStripButton_AddPoint;

        internal ToolStripButton toolStripButton_AddLine;

        internal ToolStripButton toolStripButton_AddPolyline;

        internal ToolStripButton toolStripButton_Pointer;

        internal ToolStripButton toolStripButton_Measure;

        internal ToolStripButton toolStripButton_Pan;

        internal ToolStripMenuItem ToolStripMenuItem_Pointer;

        internal ToolStripMenuItem ToolStripMenuItem_ZoomOut;

        internal ToolStripMenuItem ToolStripMenuItem_ZoomIn;

        internal ToolStripMenuItem ToolStripMenuItem_Pan;

        private ToolStripMenuItem ToolStripMenuItem_Layer;

        private ToolStripSeparator toolStripSeparator_ForTrace;

        private ToolStripMenuItem ToolStripMenuItem_LoadTrace;

        private ToolStripMenuItem ToolStripMenuItem_ClearTrace;

        private System.Windows.Forms.ContextMenuStrip contextMenuStrip_GeoEdit;

        private ToolStripMenuItem ToolStripMenuItem_GeoEdit_Ok;

        private ToolStripMenuItem ToolStripMenuItem_GeoEdit_Cancel;

        private ToolStripMenuItem ToolStripMenuItem_GeoEdit_IsClosure;

        /// <summary>
        /// The undo and redo buttons are private, so only this class can change their state.
        /// </summary>
        private ToolStripButton toolStripButton_GeoEditUndo;

        private ToolStripButton toolStripButton_GeoEditRedo;

        private System.Windows.Forms.ContextMenuStrip contextMenuStrip_SelectEdit;

        private ToolStripMenuItem ToolStripMenuItem_FeatureAttr;

        private ToolStripMenuItem ToolStripMenuItem_DeleteSelection;

        private ToolStripSeparator toolStripMenuItem_GeoAttrSplit;

        private ToolStripMenuItem ToolStripMenuItem_MoveFeature;

        private ToolStripMenuItem ToolStripMenuItem_CopyFeature;

        internal ToolStripMenuItem ToolStripMenuItem_GeoEdit_TangentArc;

        private ToolStripMenuItem ToolStripMenuItem_GeoEdit_Line;

        private Panel panel1;

        /// <summary>
        /// toolStrip_Mode is a second ToolStrip, separate from toolStrip_OperateMode. It holds the
        /// ortho, snap, tracking and dynamic-assist toggles declared around here.
        /// </summary>
        private ToolStrip toolStrip_Mode;

        private ToolStripButton toolStripButton_OrthoMode;

        private ToolStripButton toolStripButton_OSnap;

        private Panel panel2;

        internal ToolStripButton toolStripButton_ProcessOrder;

        internal ToolStripButton toolStripButton_Fillet;

        private System.Windows.Forms.ContextMenuStrip contextMenuStrip_OSnap;

        /// <summary>
        /// This is the first of nine snap menu items, one for each snap bool above. Only this one's
        /// name starts with a lowercase "toolStripMenuItem".
        /// </summary>
        private ToolStripMenuItem toolStripMenuItem_SnapEndPoint;

        private ToolStripMenuItem ToolStripMenuItem_SnapMidPoint;

        private ToolStripMenuItem ToolStripMenuItem_SnapFootPoint;

        private ToolStripMenuItem ToolStripMenuItem_SelectEditCancel;

        private ToolStripSeparator toolStripMenuItem_PolylineVertexSplit;

        /// <summary>
        /// The set-origin and process-direction buttons are internal, unlike the object-track
        /// button between them.
        /// </summary>
        internal ToolStripButton toolStripButton_SetOrigin;

        private ToolStripButton toolStripButton_ObjectSnapTrack;

        internal ToolStripButton toolStripButton_ProcessDir;

        private ToolStripMenuItem ToolStripMenuItem_SnapCentrePoint;

        private ToolStripMenuItem ToolStripMenuItem_SnapQuadrantPoint;

        private ToolStripMenuItem ToolStripMenuItem_SnapIntersectPoint;

        private ToolStripMenuItem ToolStripMenuItem_SnapCutOffPoint;

        private ToolStripMenuItem ToolStripMenuItem_SnapClosestPoint;

        private ToolStripMenuItem ToolStripMenuItem_SnapGravityPoint;

        private ToolStripMenuItem ToolStripMenuItem_ChangeProcessDir;

        private ToolStripMenuItem ToolStripMenuItem_AutoAddLeadLine;

        /// <summary>
        /// This drop-down holds the ten internal arc-method items that follow, running from
        /// ThreePoints to CenterStartChordLen.
        /// </summary>
        private ToolStripDropDownButton toolStripDropDownButton_AddArcMeThods;

        internal ToolStripMenuItem ToolStripMenuItem_AddArcThreePoints;

        internal ToolStripMenuItem ToolStripMenuItem_AddArcStartCenterEnd;

        internal ToolStripMenuItem ToolStripMenuItem_AddArcStartCenterAngle;

        internal ToolStripMenuItem ToolStripMenuItem_AddArcStartCenterChordLen;

        internal ToolStripMenuItem ToolStripMenuItem_AddArcStartEndAngle;

        internal ToolStripMenuItem ToolStripMenuItem_AddArcStartEndDir;

        internal ToolStripMenuItem ToolStripMenuItem_AddArcStartEndRadius;

        internal ToolStripMenuItem ToolStripMenuItem_AddArcCenterStartEnd;

        internal ToolStripMenuItem ToolStripMenuItem_AddArcCenterStartAngle;

        internal ToolStripMenuItem ToolStripMenuItem_AddArcCenterStartChordLen;

        /// <summary>
        /// This drop-down holds six internal circle-method items, ending with the two tangency
        /// variants.
        /// </summary>
        private ToolStripDropDownButton toolStripDropDownButton_AddCircle;

        internal ToolStripMenuItem ToolStripMenuItem_AddCircleCenterRadius;

        internal ToolStripMenuItem ToolStripMenuItem_AddCircleCenterDiameter;

        internal ToolStripMenuItem ToolStripMenuItem_AddCircleDiameterTwoPoints;

        internal ToolStripMenuItem ToolStripMenuItem_AddCircleThreePoints;

        internal ToolStripMenuItem ToolStripMenuItem_AddCircleTwoTangecyRadius;

        internal ToolStripMenuItem ToolStripMenuItem_AddCircleThreeTangency;

        internal ToolStripButton toolStripButton_Offset;

        internal ToolStripButton toolStripButton_Scale;

        /// <summary>
        /// The canvas text box and hint label are internal, so other classes in this assembly can
        /// read or set their text directly.
        /// </summary>
        internal System.Windows.Forms.TextBox textBox_CanvasInput;

        internal System.Windows.Forms.Label label_GeoEditHint;

        private ToolStripSeparator toolStripMenuItem4;

        private ToolStripMenuItem toolStripMenuItem_MoveLine;

        private ToolStripMenuItem ToolStripMenuItem_MoveVertext;

        private ToolStripMenuItem ToolStripMenuItem_DelVertex;

        private ToolStripMenuItem ToolStripMenuItem_AddVertex;

        private ToolStripMenuItem ToolStripMenuItem_ConvertToArc;

        private ToolStripSeparator toolStripSeparator_CancelSplit;

        private ToolStripMenuItem toolStripMenuItem_ConvertToLine;

        private ToolStripButton toolStripButton_DynamicAssist;

        /// <summary>
        /// The ellipse and elliptical-arc drop-downs each hold three items with matching methods:
        /// RectangleOval, CenterAxis and StartEndAxis.
        /// </summary>
        private ToolStripDropDownButton toolStripDropDownButton_AddEllipse;

        internal ToolStripMenuItem ToolStripMenuItem_AddEllipseRectangleOval;

        internal ToolStripMenuItem ToolStripMenuItem_AddEllipseCenterAxis;

        internal ToolStripMenuItem ToolStripMenuItem_AddEllipseStartEndAxis;

        private ToolStripDropDownButton toolStripDropDownButton_AddEllipseArc;

        internal ToolStripMenuItem ToolStripMenuItem_AddEllipseArcRectangleOval;

        internal ToolStripMenuItem ToolStripMenuItem_AddEllipseArcCenterAxis;

        internal ToolStripMenuItem ToolStripMenuItem_AddEllipseArcStartEndAxis;

        /// <summary>
        /// Unlike the other shape drop-downs, the rectangle drop-down is internal. It holds two
        /// items, TwoPoint and LenWidth.
        /// </summary>
        internal ToolStripDropDownButton toolStripDropDownButton_AddRectangle;

        internal ToolStripMenuItem ToolStripMenuItem_AddRectangleTwoPoint;

        internal ToolStripMenuItem ToolStripMenuItem_AddRectangleLenWidth;

        /// <summary>
        /// This is the PictureBox drawn on as the canvas. It is internal, so other classes in this
        /// assembly can reach it.
        /// </summary>
        internal System.Windows.Forms.PictureBox pictureBox_Canvas;

        private ToolStripMenuItem ToolStripMenuItem_StartSetProcessOrder;

        /// <summary>
        /// The scalpel-line button is internal, while the related menu item
        /// ToolStripMenuItem_SetScalpelLine is private.
        /// </summary>
        internal ToolStripButton toolStripButton_ScalpelLine;

        private ToolStripMenuItem ToolStripMenuItem_SetScalpelLine;

        private ToolStripButton toolStripButton_GenNc;

        private ToolStripMenuItem ToolStripMenuItem_CutterCompensation;

        private ToolStripMenuItem ToolStripMenuItem_SWClearTrace;

        private ToolStripMenuItem ToolStripMenuItem_DecelerationPoint;

        private ToolStripMenuItem ToolStripMenuItem_CancelDecelerationPoint;

        private ToolStripMenuItem ToolStripMenuItem_ModifyLayer;

        private ToolStripMenuItem ToolStripMenuItem_DrillIdentify;

        private ToolStripMenuItem ToolStripMenuItem_OneClickOptimization;
    }
}
