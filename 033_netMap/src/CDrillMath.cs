/*
 * Turns machining records read into a panel into hole objects, and builds 2D drawing features for
 * those holes and for the panel outline. TranslateMachingToCamObjects runs once per panel. It
 * keeps enabled side and face machines with a positive diameter and appends them as CBaseHole
 * entries to panel.Holes. A hole list like that can be handed to AddCircleFromHole, which works
 * only in the top and 2D views. It picks a normal for each hole's operate plane and calls
 * AddCircleFromSingleHole, which draws face holes as circles and side holes as closed rectangles.
 * The AddLwPolylineFromPlane overloads copy a panel's vertices, shifted by an optional base
 * offset, into a closed polyline feature.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

using netDxf;
using netDxf.Collections;
using netDxf.Blocks;
using netDxf.Entities;
using netDxf.IO;
using netDxf.Header;
using netDxf.Objects;
using netDxf.Tables;

using netCore;
using netCore.Model;
using netDxf;
using netHole;
using netHoleModel;
using netMapModel;
using netModel.netHole;
using netModel.netHole.BasePanelHoleSlot;
using netToolLib;
using netModel.netBmp;

namespace netMap
{
    /// <summary>
    /// Static helper class with no fields, so every call works only on its arguments and on the
    /// panel objects passed in; nothing is cached between calls.
    /// </summary>
    public class CDrillMath
    {
        /// <summary>
        /// MethodImplOptions.NoInlining on each method stops the JIT from inlining it, so each
        /// keeps its own call frame in stack traces.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static CBasePanel UpdatePanelProcessData(Quadrant curQuadrant, double coorAngle, CBasePanel panel, GlobalProcessParamUtil sixSideDrillParamUtil, IxneNia pelviToCtrl)
    {
      return null;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
        public static CBasePanel PerfectFilePanel(CBasePanel panel, GlobalProcessParamUtil sixSideDrillParamUtil)
    {
      return null;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<LwPolylineVertex> ProcessPolylineArc(List<LwPolylineVertex> _Nodes, double length, double width)
    {
      return null;
    }
        
        //核犀牛运算处理机孔，板件移动到第一象限并将坐标系及孔槽坐标系对应移动
    [MethodImpl(MethodImplOptions.NoInlining)]
        public static CBasePanel TranslateFilePanel(Quadrant curQuadrant, double coorAngle, CBasePanel panel, GlobalProcessParamUtil sixSideDrillParamUtil)
    {
      return null;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
        private static void AddPanelEdgeSlot(
      int addedEdgeSlotType,
      double width,
      bool slotParamIsVertical,
      double originValue,
      ref CBasePanel panel)
    {
    }

        //核犀牛运算处理机孔，将板件中机孔转换为相应的机床对象
    [MethodImpl(MethodImplOptions.NoInlining)]
        public static void TranslateMachingToCamObjects(
      GlobalProcessParamUtil sixSideDrillParamUtil,
      CBasePanel panel)
    {
      // 文件读出的机加 (CPanel.Machines) 变为孔对象: Type 1 侧孔, Type 2 面孔
      var plane = panel as CPanel;
      // Only a CPanel carries the Machines list, so any other panel type returns with its holes
      // untouched. The HasTranslateMachingToCamObject flag makes repeat calls do nothing; without
      // it a second call would append every machine again as a duplicate hole.
      if (plane == null || panel.HasTranslateMachingToCamObject)
        return;
      // Machines are visited in list order and each accepted one is appended after whatever holes
      // panel.Holes already holds. A null Machines or Holes list throws here or at the Add, before
      // the flag is set.
      foreach (var m in plane.Machines)
      {
        // A machine is dropped if it is disabled, its diameter is zero or negative, or its Type is
        // neither 1 (side hole) nor 2 (face hole). For example, an enabled Type 3 entry with
        // diameter 8 is skipped, and so is an enabled Type 2 entry with diameter 0.
        if (!m.IsEnable || m.Diameter <= 0 || (m.Type != 1 && m.Type != 2))
          continue;
        // X, Y and Z are copied as they stand, with no quadrant shift or rotation. The face number
        // goes through CMachining.UshortConvertToOperatePlane to become the operate plane. A null
        // tool number becomes an empty string, so later readers of ToolNo never see null. A
        // missing or empty GUID is replaced by a new Guid in "N" format, which is 32 hex digits
        // with no hyphens, so every produced hole has a non-empty identifier.
        panel.Holes.Add(new CBaseHole
        {
          CenterPoint = new Vector3(m.X, m.Y, m.Z),
          Diameter = m.Diameter,
          Depth = m.Depth,
          OperatePlane = CMachining.UshortConvertToOperatePlane(m.Face),
          ToolNo = m.ToolNumber ?? string.Empty,
          GuIdCode = string.IsNullOrEmpty(m.GuIdCode) ? Guid.NewGuid().ToString("N") : m.GuIdCode
        });
      }
      // The flag is set only after the whole loop has finished. An exception part way through
      // therefore leaves the flag false, while the holes added before the failure stay in
      // panel.Holes.
      panel.HasTranslateMachingToCamObject = true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsPtFInPlaneFirstQuadrant(bool isCheck, CBasePanel plane, Vector3 ptV)
    {
      return true;
    }

        //核犀牛运算处理机孔，铣刀取外形并处理铣刀
    [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ProcessPanelOutlineAndMilling(CBasePanel panel, GlobalProcessParamUtil sixSideDrillParamUtil)
    {
    }

        //根据铣刀判断公差，生成输出
    [MethodImpl(MethodImplOptions.NoInlining)]
        private static Vector2 ProcessPanelOutlineForToleranceAndGetFirstDestMove(CBasePanel panel, GlobalProcessParamUtil sixSideDrillParamUtil)
    {
      return new Vector2();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
        private static void UpdateToFirstQuadrant(CBasePanel panel, GlobalProcessParamUtil sixSideDrillParamUtil)
    {
    }

        //当所有机床对象计算位置完毕，更新每个点方案机孔、槽、姿态和点类型
    [MethodImpl(MethodImplOptions.NoInlining)]
        private static void UpdateMachingProcessStatus(CBasePanel panel, GlobalProcessParamUtil sixSideDrillParamUtil)
    {
    }

        //插入铣刀辅助线
    [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool InsertMillingInOutLine(CBaseMilling millingItem, CBasePanel panel, GlobalProcessParamUtil paramStation)
    {
      return true;
    }

        //是否是刀库刀具铣刀
    [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool CheckClosedMillingIsOutLine(CBaseMilling milling, CBasePanel panel)
    {
      return true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool HasHoles(
      List<LwPolylineVertex> vertexes,
      List<CBaseHole> holes)
    {
      return true;
    }

        //返回LLCB点对应命中下标
    [MethodImpl(MethodImplOptions.NoInlining)]
        public static int ReturnPanelCounterHitIndex(
      List<LwPolylineVertex> vertexes,
      List<Vector3> hitPoints)
    {
      return 0;
    }

        //方法功能：判断板件对象是否为空板件
    [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool JudgePanelIsEmpty(CBasePanel itemBasePanel, Dictionary<string, object> processParams)
    {
      return true;
    }

        //判断铣刀是否是无菱角Pocket直铣刀，返回直径
    [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsPocketMilling(List<LwPolylineVertex> vertexes, out double radius)
    {
      radius = 0.0;
      return true;
    }

        //检查槽的可用性
    [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool CheckValidSlot(GlobalProcessParamUtil paramStation, CSlotParam slotParam, CBasePanel curPanel, ref string msg)
    {
      return true;
    }

        //对Plane L铣刀扩展Z方向部分并返回CLwPolyLine
    [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<CFeature> AddLwPolylineFromPlane(CBasePanel plane, double plus)
    {
      List<CFeature> cfeatureList = new List<CFeature>();
    return cfeatureList;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<CFeature> AddFBLwPolylineFromPlane(CBasePanel panel, int plus)
    {
      List<CFeature> cfeatureList = new List<CFeature>();
      return cfeatureList;
    }

        //对Hit形成CCircle
    [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<CFeature> AddCircleFromHole(List<CBaseHole> holes, ViewModeFlags curViewMode, CBasePanel panel, List<string> hasMachinedGuids = null, List<string> curMachingGuIds = null)
    {
      // 平面图 (顶视图与二维视图) 上的孔: 面孔为圆, 侧孔为 深 x 直径 的矩形
      var cfeatureList = new List<CFeature>();
      // Only the top view and the two 2D view modes produce shapes. Any other view mode returns an
      // empty list, not null, so callers can always iterate the result.
      if (curViewMode != ViewModeFlags.vmTOP && curViewMode != ViewModeFlags.Model2D && curViewMode != ViewModeFlags.Coord2D)
        return cfeatureList;
      // A null holes list throws at this foreach. An empty list returns an empty feature list.
      foreach (var hole in holes)
      {
        Vector3 normal;
        // The normal points out of the face the hole is drilled from. For example, Left gives
        // (-1,0,0) and Front gives (0,-1,0). Up, and any plane value not listed here, falls to the
        // default +Z normal.
        switch (hole.OperatePlane)
        {
          case OperatePlaneFlags.Down: normal = new Vector3(0, 0, -1); break;
          case OperatePlaneFlags.Left: normal = new Vector3(-1, 0, 0); break;
          case OperatePlaneFlags.Right: normal = new Vector3(1, 0, 0); break;
          case OperatePlaneFlags.Front: normal = new Vector3(0, -1, 0); break;
          case OperatePlaneFlags.Back: normal = new Vector3(0, 1, 0); break;
          default: normal = new Vector3(0, 0, 1); break;
        }
        // Each hole's own fields are passed through. The returned feature keeps the hole's GUID,
        // its parent GUID and its bind flag, which links the drawn shape back to the hole.
        var feature = AddCircleFromSingleHole(hole.OperatePlane, hole.Diameter, normal, hole.CenterPoint, hole.Depth, hole.GuIdCode, hole.ParentGuIdCode, hole.BindParentCamObj, hole.ProcessStatus, hole.IsImportWoodenPin);
        if (feature != null)
          cfeatureList.Add(feature);
      }
      return cfeatureList;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckCircleFromHole(CBaseHole hole)
    {
    }

        //对Hit形成CCircle
    [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<CFeature> AddCircleFromObliqueHole(List<CBaseObliqueHole> holesOblique, ViewModeFlags curViewMode, CBasePanel panel, List<string> hasMachinedGuids = null, List<string> curMachingGuIds = null)
    {
      return null;
    }

        //根据生成的machingObj得到拆装多边形
    [MethodImpl(MethodImplOptions.NoInlining)]
        public static CFeature AddCircleFromSingleHole(OperatePlaneFlags holeOperatePlane, double holeDiameter, Vector3 circleNormal, Vector3 holeCenterPoint, double holeDepth, string holeGuIdCode, string holeParentGuIdCode, bool holeBindParentCamObj, ProcessFlags holeProcessStatus, bool hasWoodenPin, bool hasmachined = false, bool hasmaching = false)
    {
      // The radius is half the diameter. It sizes the circle for face holes and pads the rectangle
      // width for side holes.
      double r = holeDiameter / 2;
      // Holes on the top or bottom face are seen end-on in plan, so they become a circle at the
      // hole centre. The depth is stored as the circle's thickness. For example, diameter 8 and
      // depth 12 give radius 4 and thickness 12.
      if (holeOperatePlane == OperatePlaneFlags.Up || holeOperatePlane == OperatePlaneFlags.Down)
      {
        var circle = new CCircle { Center = holeCenterPoint, Radius = r, Thickness = holeDepth, Normal = circleNormal, GuIdCode = holeGuIdCode, ParentGuIdCode = holeParentGuIdCode, BindParentCamObj = holeBindParentCamObj };
        return new CFeature { Shape = circle };
      }
      // 侧孔: 从孔口沿钻入方向 (-normal) 深 holeDepth, 宽为直径
      Vector3 end = holeCenterPoint - circleNormal * holeDepth;
      // The rectangle's length spans from the hole mouth to the computed bottom point, whichever
      // order they fall in. For example, a Left hole at (0,100,9) with normal (-1,0,0) and depth
      // 30 has its end at (30,100,9), so x0 = 0 and x1 = 30.
      double x0 = Math.Min(holeCenterPoint.X, end.X), x1 = Math.Max(holeCenterPoint.X, end.X);
      double y0 = Math.Min(holeCenterPoint.Y, end.Y), y1 = Math.Max(holeCenterPoint.Y, end.Y);
      // A zero X in the normal means the hole runs along Y (Front or Back), so the width is padded
      // in X. Otherwise it runs along X and the padding goes in Y. In the Left example with
      // diameter 8, y0 = 96 and y1 = 104, which gives the rectangle (0,96) to (30,104). The exact
      // compare to zero relies on the axis-aligned normals built in AddCircleFromHole.
      if (circleNormal.X == 0) { x0 -= r; x1 += r; } else { y0 -= r; y1 += r; }
      // The side-hole rectangle stores the diameter as its thickness and the hole's Z as its
      // elevation, so the hole's height on the panel edge is kept even though the outline is flat
      // in XY.
      var rect = new CLwPolyLine { IsClosed = true, Thickness = holeDiameter, Elevation = holeCenterPoint.Z, Normal = circleNormal, GuIdCode = holeGuIdCode, ParentGuIdCode = holeParentGuIdCode, BindParentCamObj = holeBindParentCamObj };
      // Four corners are added counterclockwise from the lower-left. Because the two-argument
      // vertex constructor is used, every edge is straight with no bulge.
      rect.LwVertex.AddRange(new[] { new LwPolylineVertex(x0, y0), new LwPolylineVertex(x1, y0), new LwPolylineVertex(x1, y1), new LwPolylineVertex(x0, y1) });
      return new CFeature { Shape = rect };
    }

        //添加锁边机孔
    [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<CFeature> AddLamellos(List<CBaseLamello> lamellos, ViewModeFlags curViewMode, CBasePanel panel, List<string> hasMachinedGuids = null, List<string> curMachingGuIds = null)
    {
      return null;
    }

        //对Slot形成Polygon
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<CFeature> AddPolygonFromSlotL(List<CBaseSlot> slots, ViewModeFlags curViewMode, CBasePanel panel, List<string> hasMachinedGuids = null, List<string> curMachingGuIds = null)
    {
      return null;
    }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<CFeature> GetFeaturesFromVertexesForShowList(
      CBaseSlot slot,
      ViewModeFlags curViewMode,
      double miny,
      double maxy,
      double minx,
      double maxx,
      double panelThickness,
      List<string> hasMachinedGuids = null,
      List<string> curMachingGuIds = null)
    {
      return null;
    }

        //顶视图，腰形销B面和正常B面铣刀有区别
    [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<CFeature> AddLwPolylineFromWaistDowel(CBaseWaistDowel waistDowel, ViewModeFlags curViewMode, CBasePanel panel, out List<CFeature> outerFeature, List<string> hasMachinedGuids = null, List<string> curMachingGuIds = null)
    {
      outerFeature = new List<CFeature>();
      return null;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
        private static CFeature GetCPolygonFeatureFromMaleTenonOblique(CBaseWaistDowel waistDowel, ViewModeFlags curViewMode, CBasePanel panel, List<string> hasMachinedGuids = null, List<string> curMachingGuIds = null)
    {
      return null;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
        private static CFeature GetCPolygonFeatureForOblique(
      string guid,
      OperatePlaneFlags direction,
      OperatePlaneFlags obliqueFace,
      ViewModeFlags curViewMode,
      CBasePanel panel,
      List<string> hasMachinedGuids = null,
      List<string> curMachingGuIds = null,
      bool isClosed = false)
    {
      return null;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
        private static CFeature GetCPolygonFeatureForDovetailTriangle(
      BaseDoorDovetail waistDowel,
      OperatePlaneFlags direction,
      OperatePlaneFlags obliqueFace,
      ViewModeFlags curViewMode,
      CBasePanel panel,
      List<string> hasMachinedGuids = null,
      List<string> curMachingGuIds = null)
    {
      return null;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
        private static CFeature GetCPolygonFeatureForDovetailTriangleFe(
      BaseDoorDovetail waistDowel,
      OperatePlaneFlags direction,
      OperatePlaneFlags obliqueFace,
      ViewModeFlags curViewMode,
      CBasePanel panel,
      List<string> hasMachinedGuids = null,
      List<string> curMachingGuIds = null)
    {
      return null;
    }

        //顶视图，腰形销B面和正常B面铣刀有区别,绘制斜腰形销外形线
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<CFeature> GetFeaturesFromVertexesForObliqueMaleTenonShowList(CBaseWaistDowel waistDowel, ViewModeFlags curViewMode, CBasePanel panel, List<string> hasMachinedGuids = null, List<string> curMachingGuIds = null)
    {
      return null;
    }

        //取公母榫转换后多边形
    [MethodImpl(MethodImplOptions.NoInlining)]
        private static CFeature GetCPolygonFeatureFromMaleTenon(CBaseWaistDowel waistDowel, ViewModeFlags curViewMode, List<string> hasMachinedGuids = null, List<string> curMachingGuIds = null)
    {
      return null;
    }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<CFeature> GetFeaturesFromVertexesForMaleTenonShowList(
      CBaseWaistDowel waistDowel,
      ViewModeFlags curViewMode,
      CBasePanel panel,
      List<string> hasMachinedGuids = null,
      List<string> curMachingGuIds = null)
    {
      return null;
    }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<CFeature> GetFeaturesFromVertexesForFemaleTenonShowList(
      CBaseWaistDowel waistDowel,
      ViewModeFlags curViewMode,
      CBasePanel panel,
      List<string> hasMachinedGuids = null,
      List<string> curMachingGuIds = null)
    {
      return null;
    }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<CFeature> GetFeaturesFromVertexesForObliqueFemaleTenonShowList(CBaseWaistDowel waistDowel, ViewModeFlags curViewMode, CBasePanel panel, List<string> hasMachinedGuids = null, List<string> curMachingGuIds = null)
    {
      return null;
    }

        //添加铣刀
    [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<CFeature> AddLwPolylineFromMilling(
      List<CBaseMilling> millings,
      ViewModeFlags curViewMode,
      CBasePanel panel,
      List<string> hasMachinedGuids = null,
      List<string> curMachingGuIds = null)
    {
      return null;
    }

        //返回整形后侧铣R角对应的X,Y,Z面外形线
    [MethodImpl(MethodImplOptions.NoInlining)]
        public static CFeature GetLwPolylineFromSideRCorner(ViewModeFlags curViewMode, CBasePanel panel)
    {
      return null;
    }

        //添加榫接刀曲线
    [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<CFeature> AddLwPolylineFromTenonJointKnife(BaseTenonJointKnife tenonJointKnife, ViewModeFlags curViewMode, CBasePanel panel, List<string> hasMachinedGuids = null, List<string> curMachingGuIds = null)
    {
      return null;
    }

        //添加斜槽
    [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<CFeature> AddLwPolylineFromObliqueSlot(List<CBaseObliqueSlot> obliqueSlots, ViewModeFlags curViewMode, CBasePanel panel, List<string> hasMachinedGuids = null, List<string> curMachingGuIds = null)
    {
      return null;
    }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static CFeature GetFeatureFromUniversalSlot(CBaseUniversalSlot slot, ViewModeFlags curViewMode, double height, List<string> hasMachinedGuids = null, List<string> curMachingGuIds = null)
    {
      return null;
    }

        //添加门铰链定位孔
    [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<CFeature> AddLwPolylineFromUniversalSlot(List<CBaseUniversalSlot> universalSlots, ViewModeFlags curViewMode, CBasePanel panel)
    {
      return null;
    }

        //获得straight doorhole中点集
    [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<CFeature> GetFeaturesFromDoorHole(
      CBaseDoorHole doorhole,
      ViewModeFlags curViewMode,
      double miny,
      double maxy,
      double minx,
      double maxx,
      double panelThickness,
      List<string> hasMachinedGuids = null,
      List<string> curMachingGuIds = null)
    {
      return null;
    }

        //侧视图处理handle
    [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<CFeature> GetFeaturesFromHandle(
      CBaseDoorHandle handle,
      ViewModeFlags curViewMode,
      double miny,
      double maxy,
      double minx,
      double maxx,
      double panelThickness,
      List<string> hasMachinedGuids = null,
      List<string> curMachingGuIds = null)
    {
      return null;
    }

        //感应中心
    [MethodImpl(MethodImplOptions.NoInlining)]
        private static CLwPolyLine GetPolyLineForSpecialSlot(
      double panelThickness,
      double miny,
      double maxy,
      double minx,
      double maxx,
      List<LwPolylineVertex> vertexList,
      OperatePlaneFlags face,
      ProcessFlags processStatus,
      string guid,
      string parentGuid,
      bool bindParent,
      double objDepth,
      double offSet,
      List<string> hasMachinedGuids = null,
      List<string> curMachingGuIds = null)
    {
      return null;
    }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<CFeature> GetFeaturesFromSpecialSlot(
      CBaseSpecialSlot handle,
      ViewModeFlags curViewMode,
      double miny,
      double maxy,
      double minx,
      double maxx,
      double panelThickness,
            List<string> hasMachinedGuids = null,
      List<string> curMachingGuIds = null)
    {
      return null;
    }

        //添加门拉手外形
    [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<CFeature> AddLwPolylineFromSpecialSlot(
      List<CBaseSpecialSlot> doorhandles,
      ViewModeFlags curViewMode,
      CBasePanel panel,
      List<string> hasMachinedGuids = null,
      List<string> curMachingGuIds = null)
    {
      return null;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
        private static CLwPolyLine GetPolyLineForHandle(
      double panelThickness,
      List<LwPolylineVertex> vertexList,
      OperatePlaneFlags face,
      ProcessFlags processStatus,
      string guid,
      string parentGuid,
      bool bindParent,
      double objDepth,
      List<string> hasMachinedGuids = null,
      List<string> curMachingGuIds = null)
    {
      return null;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<CFeature> GetFeatureCPolyLineFromSidePoints(
      List<LwPolylineVertex> vertexes,
      ViewModeFlags curViewMode,
      double miny,
      double maxy,
      double minx,
      double maxx,
      OperatePlaneFlags face,
      string guid,
      string parentIdCode,
      bool bindParent,
      double depth,
      ProcessFlags flagStatus,
      List<string> hasMachinedGuids = null,
      List<string> curMachingGuIds = null)
    {
      return null;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
        private static CFeature GetFeatureFromHandle(
      CBaseDoorHandle handle,
      ViewModeFlags curViewMode,
      double miny,
      double maxy,
      double minx,
      double maxx,
      double height,
      List<string> hasMachinedGuids = null,
      List<string> curMachingGuIds = null)
    {
      return null;
    }

        //检查正视图自相交的情况
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void CheckSelfInterfPoints(
      CBaseDoorHandle handle,
      CLwPolyLine lwPolyLine,
      List<Vector3> retPoints)
    {
    }

        //添加多边形
    [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<CFeature> AddLwPolylineFromObject(
      List<BaseCamObject> objs,
      ViewModeFlags curViewMode,
      CBasePanel panel,
      List<string> hasMachinedGuids = null,
      List<string> curMachingGuIds = null)
    {
      return null;
    }

        //添加多边形
    [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<CFeature> AddLwPolylineFromCustomDiagram(BaseCustomDiagram customDiagram, CBasePanel panel, List<string> hasMachinedGuids = null, List<string> curMachingGuIds = null)
    {
      return null;
    }


        //添加门孔，去顶视图外形，该处无明显区别
    [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<CFeature> AddLwPolylineFromDoorHole(
      List<CBaseDoorHole> doorhandles,
      ViewModeFlags curViewMode,
      CBasePanel panel,
      List<string> hasMachinedGuids = null,
      List<string> curMachingGuIds = null)
    {
      return null;
    }


        //添加门拉手外形
    [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<CFeature> AddLwPolylineFromDoorHandle(
      List<CBaseDoorHandle> doorhandles,
      ViewModeFlags curViewMode,
      CBasePanel panel,
      List<string> hasMachinedGuids = null,
      List<string> curMachingGuIds = null)
    {
      return null;
    }

        //添加门合页外形
    [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<CFeature> AddLwPolylineFromDoorGemel(
      List<CBaseDoorGemel> doorGemels,
      ViewModeFlags curViewMode,
      CBasePanel panel, List<string> hasMachinedGuids = null, List<string> curMachingGuIds = null)
    {
      return null;
    }


        //添加门孔外形
    [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<CFeature> AddLwPolylineFromDoorKeyHole(
      List<CBaseDoorKeyHole> doorKeyHoles,
      ViewModeFlags curViewMode,
      CBasePanel panel,
      List<string> hasMachinedGuids = null,
      List<string> curMachingGuIds = null)
    {
      return null;
    }


        //添加门合页外形
    [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<CFeature> AddLwPolylineFromDoorHinge(
      List<CBaseDoorHinge> doorHinges,
      ViewModeFlags curViewMode,
      CBasePanel panel,
      List<string> hasMachinedGuids = null,
      List<string> curMachingGuIds = null)
    {
      return null;
    }


        //添加门窗闸外形
    [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<CFeature> AddLwPolylineFromWindowBlind(
      CBaseWindowBlind windowBlind,
      ViewModeFlags curViewMode,
      CBasePanel panel,
      List<string> hasMachinedGuids = null,
      List<string> curMachingGuIds = null)
    {
      return null;
    }

        //添加可拆卸的雀尾榫
    [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<CFeature> AddLwPolylineFromDovetail(
      BaseDoorDovetail dovetail,
      ViewModeFlags curViewMode,
      CBasePanel panel,
      List<string> hasMachinedGuids = null,
      List<string> curMachingGuIds = null)
    {
      return null;
    }

        //添加闭门器
    [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<CFeature> AddLwPolylineFromDoorCloser(List<CBaseDoorCloser> doorClosers, ViewModeFlags curViewMode, CBasePanel panel)
    {
      return null;
    }

        //添加门锁外形
    [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<CFeature> AddLwPolylineFromLock(
      List<CBaseLock> doorhandles,
      ViewModeFlags curViewMode,
      CBasePanel panel,
      List<string> hasMachinedGuids = null,
      List<string> curMachingGuIds = null)
    {
      return null;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<CFeature> GetFeaturesFromLock(
      CBaseLock handle,
      ViewModeFlags curViewMode,
      double miny,
      double maxy,
      double minx,
      double maxx,
      double panelThickness,
      List<string> hasMachinedGuids = null,
      List<string> curMachingGuIds = null)
    {
      return null;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<CBaseHole> GetAllHolesFromNewObjCollection(
      List<BaseCamObject> objCollection)
    {
      return null;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<CBaseSlot> GetAllSlotsFromNewObjCollection(
      List<BaseCamObject> objCollection)
    {
      return null;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<CBaseSlot> GetNormalSlots(List<CBaseSlot> slotsAll)
    {
      return null;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<CBaseSlot> GetInclinedSlots(List<CBaseSlot> slotsAll)
    {
      return null;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<CFeature> AddLwPolylineFromSkeleton(
      BaseCamObject baseCamObj,
      ViewModeFlags curViewMode,
      CBasePanel panel,
      Dictionary<int, Tuple<double, List<LwPolylineVertex>>> dicVertexesForShow,
      List<string> hasMachinedGuids = null,
      List<string> curMachingGuIds = null)
    {
      return null;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
        private static CLwPolyLine GetPolyLineForSkeleton(
      double panelThickness,
      List<LwPolylineVertex> vertexList,
      OperatePlaneFlags face,
      ProcessFlags processStatus,
      string guid,
      double objDepth,
      List<string> hasMachinedGuids = null,
      List<string> curMachingGuIds = null)
    {
      return null;
    }

        //添加选中孔板件外形
    [MethodImpl(MethodImplOptions.NoInlining)]
        public static CFeature AddLwPolylineFromPlane(CPanel plane, IxneNia map)
    {
      // Uses the offset overload with a zero offset, so the outline stays in the panel's own
      // coordinates.
      return AddLwPolylineFromPlane(plane, map, 0, 0);
    }

        //添加选中孔板件外形
    [MethodImpl(MethodImplOptions.NoInlining)]
        public static CFeature AddLwPolylineFromPlane(CPanel plane, IxneNia map, double baseX, double baseY)
    {
      CFeature cFeature = new CFeature();
      // The closed outline takes the panel thickness as its extrusion along +Z and carries the
      // panel GUID, so the drawn outline can be matched back to its panel.
      var outline = new CLwPolyLine { IsClosed = true, Thickness = plane.Thickness, Normal = new Vector3(0, 0, 1), GuIdCode = plane.GuIdCode };
      // Each vertex is shifted by the base offset and keeps its bulge, so arc segments of the
      // outline survive. For example, a vertex at (0,0) with baseX 500 and baseY 200 becomes
      // (500,200). A panel with no vertices yields a closed polyline with an empty vertex list.
      foreach (var v in plane.Vertexes)
        outline.LwVertex.Add(new LwPolylineVertex(v.Position.X + baseX, v.Position.Y + baseY, v.Bulge));
      cFeature.Shape = outline;
      return cFeature;
    }

        //添加选中孔
    [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<CFeature> AddCircleFromHole(CPanel plane, IxneNia map, double baseX, double baseY)
    {
      return null;
    }

        //添加选中槽
    [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<CFeature> AddLwPolylineFromSlotL(CPanel plane, IxneNia map, double baseX, double baseY)
    {
      return null;
    }

        //添加坐标系到导航图
    [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<CFeature> AddLwPolylineForViewNav()
    {
      return null;
    }
  }
}
