/*
 * Builds the machining path for a slot whose corners are rounded to a given radius. It turns the
 * slot's start and end points, width and radius into a closed outline. That outline is either
 * plain or oblique, depending on whether obliqueNormal is zero. The outline then goes to spiral
 * milling, which returns at once, or to ordinary milling within bounds chosen for the face. The
 * ordinary milling points are then placed in panel coordinates: rotated onto the oblique plane,
 * swapped and offset onto an X1, X2, Y1 or Y2 side, or kept unchanged for any other face.
 */
using netCore.AngleReduce;
using netCore.Model;
using netCore.netMap;
using netCore.Util;
using netDxf;
using netDxf.Entities;
using netG;
using netHole;
using netHoleModel;
using netToolLib;
using System;
using System.Collections.Generic;
using System.Linq;

namespace netCore.MachinePoints
{
    /// <summary>
    /// 开槽绘制点
    /// </summary>
    public partial class SlotPos
    {
  
        /// <summary>
        /// 获取槽圆角点
        /// </summary>
        /// <param name="slotBase">槽类</param>
        /// <param name="Tool">刀具</param>
        /// <param name="paramStation">计算机床参数</param>
        /// <param name="startPoint">层槽起始点</param>
        /// <param name="endPoint">层槽结束点</param>
        /// <param name="isHorByX">槽方向 x为true，y为false</param>
        /// <param name="Face">操作面CodeId</param>
        /// <param name="slotZMin">槽Z方向高度</param>
        /// <param name="IsSideObject">是否为边加工</param>
        /// <param name="YMin"></param>
        /// <param name="YMax"></param>
        /// <param name="XMin"></param>
        /// <param name="XMax"></param>
        /// <param name="obliqueNormal">斜向面法向量</param>
        /// <param name="slotCenter">槽中心点</param>
        /// <param name="obliqueZPlusNormal">斜向面Z正向过来的点的法向量</param>
        /// <param name="obliqueZMinusNormal">斜向面Z负向过来的点的法向量</param>
        /// <param name="slotwidth">槽宽度</param>
        /// <param name="isNeedReverse"></param>
        /// <param name="IsDoorStraightenerNeedHeadFace"></param>
        /// <param name="IsDoorStraightenerNeedHeadFacePlus"></param>
        /// <param name="minAndMaxValueInPanelEdge">是否是板边最小值、最大值</param>
        /// <param name="upDownSlotPanelEdgeSideFace"></param>
        /// <param name="addedEdgeSlotType"></param>
        /// <param name="PanelMinY"></param>
        /// <param name="PanelMaxY"></param>
        /// <param name="PanelMinX"></param>
        /// <param name="PanelMaxX"></param>
        /// <param name="PanelHeight"></param>
        /// <param name="IsThroughCut"></param>
        /// <param name="normalRegion"></param>
        /// <param name="isMinValueInPanelEdge"></param>
        /// <param name="isMaxValueInPanelEdge"></param>
        /// <param name="IsDoorStraightener"></param>
        /// <param name="SourceObjectType"></param>
        /// <param name="IsNeedPanelDepthSlotTailExtendDis"></param>
        /// <param name="UpDownToolXOffDiff"></param>
        /// <param name="PanelOutlinePoints">轮廓点</param>
        /// <param name="PanelOutlineVertexes">定位面原始Poly</param>
        /// <param name="IsBlindSlot">是否盲打</param>
        /// <param name="length">槽长度</param>
        /// <param name="ToolMachingFace"></param>
        /// <param name="slotXMax"></param>
        /// <param name="slotXMin"></param>
        /// <param name="slotYMax"></param>
        /// <param name="slotYMin"></param>
        /// <param name="ObliqueFace"></param>
        /// <param name="Radius">下刀点半径</param>
        /// <param name="slotdepth">槽深度</param>
        /// <returns></returns>
        private static List<MachiningSpeedPoint> GetMachingPointsForSlotCircleCorner(
                                                        CBaseSlot slotBase, CTool Tool,
                                                        GlobalProcessParamUtil paramStation,
                                                        Vector3 startPoint, Vector3 endPoint,
                                                        bool isHorByX, OperatePlaneFlags Face, double slotZMin,
                                                        bool IsSideObject,
                                                        Vector3 obliqueNormal, Vector3 obliqueZPlusNormal,
                                                        double YMin, double YMax, double XMin, double XMax,
                                                        Vector3 slotCenter, Vector3 obliqueZMinusNormal,
                                                        double slotwidth, bool IsNeedReverse,
                                                        bool IsDoorStraightenerNeedHeadFace,
                                                        bool IsDoorStraightenerNeedHeadFacePlus,
                                                        Tuple<bool, bool> minAndMaxValueInPanelEdge,
                                                        OperatePlaneFlags upDownSlotPanelEdgeSideFace,
                                                        int addedEdgeSlotType,
                                                        double PanelMinY, double PanelMaxY, double PanelMinX, double PanelMaxX, double PanelHeight,
                                                        bool IsThroughCut, Tuple<double, double> normalRegion,
                                                        bool isMinValueInPanelEdge, bool isMaxValueInPanelEdge,
                                                        bool IsDoorStraightener, netModel.netG.CamObjectType SourceObjectType, bool IsNeedPanelDepthSlotTailExtendDis, 
                                                        double UpDownToolXOffDiff,
                                                        List<Vector3> PanelOutlinePoints, 
                                                        List<LwPolylineVertex> PanelOutlineVertexes,
                                                        bool IsBlindSlot,
                                                        double length,
                                                        ToolMachineFaceEnum ToolMachingFace,
                                                        double slotXMax,
                                                        double slotXMin,
                                                        double slotYMax,
                                                        double slotYMin,
                                                        OperatePlaneFlags ObliqueFace,
                                                        double Radius,
                                                        double slotdepth,
                                                        bool CanReverse)
        {
            //板件的最大值最小值
            double XMax1 = PanelMaxX;
            // XMax1 and these bounds go to point generation; the side-face switch below may
            // overwrite them, so the panel extents survive here only for faces it does not remap.
            double XMin1 = PanelMinX;
            double YMax1 = PanelMaxY;
            double YMin1 = PanelMinY;
            double yOffset = 0;
            // GetIn2 starts as the panel thickness and is passed into milling point generation; on
            // side faces it becomes the panel extent across that side.
            double GetIn2 = PanelHeight;

            // Holds the outline vertices; whichever branch below runs replaces this empty list.
            List<LwPolylineVertex> list3 = new List<LwPolylineVertex>();


            #region   下刀点
            //获取各定位面对应的下刀点件点集

            if (netDxf.Vector3.IsNaNOrZero(obliqueNormal))
            {
                // The trailing true is passed only on this non-oblique path; the oblique helper
                // below takes no such flag.
                list3 = GeoMapHelper.GetSlotCircleCornerVertexesFromParam(Radius, Face, isHorByX, startPoint, endPoint, slotwidth, true);
                // Side faces are milled in a local frame whose vertical range is 0 to PanelHeight.
                // Example: with PanelMinY 0, PanelMaxY 400 and PanelHeight 18 on X1, the Y bounds
                // become 0..18 and GetIn2 becomes 400.
                switch (Face)
                {
                    case OperatePlaneFlags.X1:
                    case OperatePlaneFlags.X2:
                        {
                            YMax1 = PanelHeight;
                            YMin1 = 0;
                            GetIn2 = PanelMaxY - PanelMinY;
                        }
                        break;
                    case OperatePlaneFlags.Y1:
                    case OperatePlaneFlags.Y2:
                        {
                            // On Y sides, local X runs along panel Y, so the panel Y range becomes
                            // the horizontal bounds; the loop below maps local X onto machine Y to
                            // match.
                            XMax1 = PanelMaxY;
                            XMin1 = PanelMinY;
                            YMax1 = PanelHeight;
                            YMin1 = 0;
                            GetIn2 = PanelMaxX - PanelMinX;
                        }
                        break;
                    default:
                        break;
                }

            }
            else
            {
                //获取各定位面对应的下刀点件点集
                list3 = GeoMapHelper.GetObliqueSlotCircleCornerVertexesFromParam(Radius,
                            Face, isHorByX, startPoint, endPoint, slotwidth);

            }




            #endregion


            // downWheel is the outline as a point list; spiral milling, ordinary milling and the
            // bounding-box center below all read it.
            List<Vector3> downWheel = GeoMapHelper.LwPolylineToPolyline(list3, false, true);

            // Any oblique slot reports the oblique machining face, whatever ToolMachingFace was
            // passed in.
            ToolMachineFaceEnum getToolMachingFace = netDxf.Vector3.IsNaNOrZero(obliqueNormal) ? ToolMachingFace : ToolMachineFaceEnum.Oblique;



            #region   螺旋铣加工
            if (SourceObjectType == netModel.netG.CamObjectType.Slot)
            {
                // Spiral milling needs all four conditions: face work, not side work; a depth that
                // reaches the panel thickness within 0.1; spiral cutting enabled on the station;
                // and a corner diameter plus 0.1 below twice the tool diameter. Example: Radius 5
                // with Tool.Diameter 6 gives 10.1 < 12, so spiral is used; Radius 6 gives 12.1, so
                // ordinary milling follows.
                if (!IsSideObject
                   && slotdepth >= PanelHeight - 0.1
                   && paramStation.IsMillingSpiralCut
                   && (Radius * 2 + 0.1) < Tool.Diameter * 2)
                {
                    //检查多段线顺逆方向
                    if (!GeoMathUtil.IsPolygonAntiClockWise(downWheel))
                        {
                        // A clockwise outline is reversed in place so the spiral generator always
                        // receives an anticlockwise one.
                        downWheel.Reverse();
                    }
                    // The spiral centers on the slot center's XY, not on the outline's
                    // bounding-box center used further down.
                    Vector2 circleCenter = new Vector2(slotCenter.X, slotCenter.Y);
                    // Returning here means spiral points skip the oblique rotation, the side
                    // remapping and the obliqueHeight added below.
                    return DeviceHelper.GetMillingSpiralCutMachiningPoints(downWheel,
                                                                                ToolOffset.None,
                                                                                slotdepth,
                                                                                paramStation,
                                                                                Tool,
                                                                                PanelHeight,
                                                                                SourceObjectType,
                                                                                circleCenter);
                }
            }
            #endregion

            // Ordinary milling points are produced with no tool offset, within the bounds set
            // above, with CanReverse passed through. For side faces they come back in the local
            // frame and are remapped in the loop below.
            List<MachiningSpeedPoint> list5 =
                DeviceHelper.GetMillingMachiningPoints(
                    downWheel,
                    ToolOffset.None,
                    true,
                    slotdepth,
                    false,
                    false,
                    XMax1,
                    XMin1,
                    YMax1,
                    YMin1,
                    paramStation,
                    true,
                    CanReverse,
                    GetIn2,
                    false,
                    Tool,
                    SourceObjectType,
                    null,
                    getToolMachingFace
                );
            //获取板件最大值最小值


            double XMax2 = PanelMaxX;
            // A second copy of the panel bounds that is never reshaped; the loop uses it to put
            // side-face points back on the real panel edges.
            double XMin2 = PanelMinX;
            double YMax2 = PanelMaxY;
            double YMin2 = PanelMinY;

            // Slot height compensation, added to every rotated or side-remapped point;
            // passed-through points of other faces do not get it.
            double obliqueHeight = slotBase.GetZComp(paramStation.PanelHeightComp);

            //斜面旋转轴及角度
            Vector3 axis = Vector3.CrossProduct(Vector3.UnitZ, obliqueNormal);
            // The rotation axis is perpendicular to both Z and the oblique normal; only the
            // oblique branch of the loop reads it and theta.
            axis.Normalize();

            double theta = Vector3.AngleBetween(Vector3.UnitZ, obliqueNormal);
            // If turning UnitZ by theta about this axis does not give exactly obliqueNormal, theta
            // is lowered by a full turn before use.
            if (MathHelper.RotateAboutAxis(Vector3.UnitZ, axis, theta) - obliqueNormal != Vector3.Zero)
            {
                theta -= 2 * Math.PI;
            }

            //下刀点的中心
            double wheelXMax = downWheel.Max(v => v.X);
            // The rotation pivot is the midpoint of the outline's bounding box. Example: X from 10
            // to 30 and Y from 5 to 15 give (20, 10), with Z taken from slotCenter.
            double wheelXMin = downWheel.Min(v => v.X);
            double wheelYMax = downWheel.Max(v => v.Y);
            double wheelYMin = downWheel.Min(v => v.Y);
            Vector3 wheelCenter = new Vector3((wheelXMax + wheelXMin) / 2, (wheelYMax + wheelYMin) / 2, slotCenter.Z);

            //门铰侧边偏移
            if (slotBase.ParamSourceObj != null && slotBase.ParamSourceObj is CDoorHingeParam)
            {
                // The hinge offset applies only to side machining; otherwise yOffset stays 0 and
                // the side remaps below add nothing.
                CDoorHingeParam hingeParam = slotBase.ParamSourceObj;
                if (IsSideObject)
                {
                    yOffset = hingeParam.OffsetDistance;
                }
            }

            // Built in the same order as list5, with one output point per milling point.
            List<MachiningSpeedPoint> downWheelMachingPoints = new List<MachiningSpeedPoint>();

            foreach (var machinPoint in list5)
            {


                // Oblique points are shifted down by PanelHeight, moved so that wheelCenter's XY
                // is the origin, and rotated. Adding wheelCenter back also adds slotCenter.Z, and
                // obliqueHeight is then added on top.
                if (!Vector3.IsNaNOrZero(obliqueNormal))
                {
                    //绕轴 旋转z
                    Vector3 pt = machinPoint.Point;

                    pt.Z -= PanelHeight;

                    pt = MathHelper.RotateAboutAxis(new Vector3(pt.X - wheelCenter.X, pt.Y - wheelCenter.Y, pt.Z), axis, theta) + wheelCenter;

                    downWheelMachingPoints.Add(new MachiningSpeedPoint(pt + new Vector3(0, 0, obliqueHeight)
                        , machinPoint.SpeedType, machinPoint.CanXYZGanged));

                    // The continue keeps oblique points out of the face remapping below.
                    continue;
                }

                // X1 keeps local X, turns local Z into the distance in from YMin2 plus the hinge
                // offset, and turns local Y into height. Example: with YMin2 0, yOffset 0 and
                // obliqueHeight 0, point (100, 8, 5) becomes (100, 5, 8).
                if (Face == OperatePlaneFlags.X1)
                {
                    //首件以及尾件添加距离偏移
                    MachiningSpeedPoint fixMachinPoint = new MachiningSpeedPoint(
                                        new Vector3(machinPoint.Point.X,
                                                    YMin2 + machinPoint.Point.Z + yOffset,
                                                    machinPoint.Point.Y + obliqueHeight),
                                        machinPoint.SpeedType, machinPoint.CanXYZGanged); //都移动到Y+
                    // X2 below mirrors this from YMax2 by subtracting depth and offset. Y1 and Y2
                    // put the depth on machine X, measured from XMin2 or XMax2, and local X on
                    // machine Y.
                    downWheelMachingPoints.Add(fixMachinPoint);

                }
                else if (Face == OperatePlaneFlags.X2)
                {
                    //首件以及尾件添加距离偏移
                    downWheelMachingPoints.Add(new MachiningSpeedPoint(
                                        new Vector3(machinPoint.Point.X,
                                                    YMax2 - machinPoint.Point.Z - yOffset,
                                                    machinPoint.Point.Y + obliqueHeight),
                                        machinPoint.SpeedType, machinPoint.CanXYZGanged));//都移动到Y+
                }
                else if (Face == OperatePlaneFlags.Y1)
                {
                    //首件以及尾件添加距离偏移
                    downWheelMachingPoints.Add(new MachiningSpeedPoint(
                                        new Vector3(XMin2 + machinPoint.Point.Z + yOffset,
                                                    machinPoint.Point.X,
                                                    machinPoint.Point.Y + obliqueHeight),
                                                    machinPoint.SpeedType,
                                                    machinPoint.CanXYZGanged));//都移动到Y+
                }
                else if (Face == OperatePlaneFlags.Y2)
                {
                    //首件以及尾件添加距离偏移
                    downWheelMachingPoints.Add(new MachiningSpeedPoint(
                                            new Vector3(XMax2 - machinPoint.Point.Z - yOffset,
                                                        machinPoint.Point.X,
                                                        machinPoint.Point.Y + obliqueHeight),
                                                        machinPoint.SpeedType,
                                                        machinPoint.CanXYZGanged));//都移动到Y+
                }
                else
                {
                    // Top and bottom faces, and any other face, keep their milling points as
                    // generated, with no obliqueHeight added.
                    downWheelMachingPoints.Add(machinPoint);
                }


            }
            if (IsSideObject)
            {

                // Only side machining runs this check on the finished points with the tool,
                // station and face; its return value is not stored here.
                PointHelper.HasUnderZPoints(downWheelMachingPoints, Tool, paramStation, Face);
            }
            // The returned points are the ordinary milling points after rotation or side
            // remapping; the spiral case returned earlier.
            return downWheelMachingPoints;
        }
    }
}
