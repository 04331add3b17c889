/*
 * Turns a slot with rounded corners into a list of machining points. It first builds the slot
 * outline from the corner radius, width and start and end points, using separate outline helpers
 * for oblique and flat slots. Pockets that go through the panel under spiral milling return
 * spiral-cut points straight away. Other slots get ordinary milling points, computed in a local
 * frame. These points are then mapped back to panel coordinates: side faces swap axes and offset
 * from the panel edge, and oblique slots are rotated from Z onto the oblique normal about the
 * outline's centre.
 */
#region namespace

using netCore.Model;
using netCore.netMap;
using netCore.Util;
using netDxf;
using netDxf.Entities;
using netG;
using netHole;
using netModel;
using netModel.netG;
using netToolLib;
using System;
using System.Collections.Generic;
using System.Linq;

#endregion

namespace netCore.MachinePoints
{
    public partial class SlotPos
    {
        private static List<MachiningSpeedPoint> GetMachingPointsForSlotCircleCorner(CBaseSlot slotBase, CTool Tool, GlobalProcessParamUtil paramStation, Vector3 startPoint, Vector3 endPoint, bool isHorByX, OperatePlaneFlags Face, double slotZMin, bool IsSideObject, Vector3 obliqueNormal, Vector3 obliqueZPlusNormal, double YMin, double YMax, double XMin, double XMax, Vector3 slotCenter, Vector3 obliqueZMinusNormal, double slotwidth, bool IsNeedReverse, bool IsDoorStraightenerNeedHeadFace, bool IsDoorStraightenerNeedHeadFacePlus, Tuple<bool, bool> minAndMaxValueInPanelEdge, OperatePlaneFlags upDownSlotPanelEdgeSideFace, int addedEdgeSlotType, double PanelMinY, double PanelMaxY, double PanelMinX, double PanelMaxX, double PanelHeight, bool IsThroughCut, Tuple<double, double> normalRegion, bool isMinValueInPanelEdge, bool isMaxValueInPanelEdge, bool IsDoorStraightener, CamObjectType SourceObjectType, bool IsNeedPanelDepthSlotTailExtendDis, double UpDownToolXOffDiff, List<Vector3> PanelOutlinePoints, List<LwPolylineVertex> PanelOutlineVertexes, bool IsBlindSlot, double length, ToolMachineFaceEnum ToolMachingFace, double slotXMax, double slotXMin, double slotYMax, double slotYMin, OperatePlaneFlags ObliqueFace, double Radius, double slotdepth, bool CanReverse)
        {
            var effectivePanelMinX = PanelMinX;
            var effectivePanelMaxX = PanelMaxX;
            var effectivePanelMinY = PanelMinY;
            var effectivePanelMaxY = PanelMaxY;
            var effectivePanelHeight = PanelHeight;
            List<LwPolylineVertex> pointsz = new List<LwPolylineVertex>();
            if (!Vector3.IsNaNOrZero(obliqueNormal))
            {
                pointsz = GeoMapHelper.GetObliqueSlotCircleCornerVertexesFromParam(Radius, Face, isHorByX, startPoint, endPoint, slotwidth);
            }
            else
            {
                pointsz = GeoMapHelper.GetSlotCircleCornerVertexesFromParam(Radius, Face, isHorByX, startPoint, endPoint, slotwidth, true);
                // On a flat side face the outline is laid out in a local frame, so the panel
                // bounds are remapped to match it: local Y runs from 0 to PanelHeight, and the
                // panel's extent across the face becomes the depth height.
                if (((OperatePlaneFlags.Before == Face) || (OperatePlaneFlags.After == Face)))
                {
                    effectivePanelMaxY = PanelHeight;
                    effectivePanelMinY = 0;
                    effectivePanelHeight = PanelMaxY - PanelMinY;
                }
                else if (((OperatePlaneFlags.Up == Face) || (OperatePlaneFlags.Down == Face)))
                {
                    // Up and Down faces lie along panel Y, so the local X bounds take the panel's
                    // Y range.
                    effectivePanelMaxX = PanelMaxY;
                    effectivePanelMinX = PanelMinY;
                    effectivePanelMaxY = PanelHeight;
                    effectivePanelMinY = 0;
                    effectivePanelHeight = PanelMaxX - PanelMinX;
                }
            }

            var points = GeoMapHelper.LwPolylineToPolyline(pointsz, false, true);
            ToolMachineFaceEnum toolmachineFace;
            // Oblique slots are not tied to one face, so they use 全部加工面 instead of the caller's
            // tool face.
            if (Vector3.IsNaNOrZero(obliqueNormal))
            {
                toolmachineFace = ToolMachingFace;
            }
            else
            {
                toolmachineFace = ToolMachineFaceEnum.全部加工面;
            }
            //如果pocket是立体效果的铣圈，圆角下沉的刀路要和开铰链孔样式一致

            if (SourceObjectType == CamObjectType.Pocket && !IsSideObject && slotdepth >= PanelHeight - 0.1 && paramStation.IsMillingSpiralCut
                && Radius * 2 + 0.1 < Tool.Diameter * 2)
            {
                // The spiral path needs an anticlockwise outline, so the point order is reversed
                // when it runs clockwise. The spiral branch is taken only when the corner diameter
                // is under twice the tool diameter: for example, radius 5 and a tool diameter of 6
                // gives 10.1 < 12.
                if (!points.IsPolygonAntiClockWise())
                {
                    points.Reverse();
                }
                Vector2 objCenetrPoint = new Vector2(slotCenter.X, slotCenter.Y);
                return points.GetMillingSpiralCutMachiningPoints(0, slotdepth, paramStation, Tool, PanelHeight, SourceObjectType, objCenetrPoint, false, null);
            }
            // Milling points come out in the local frame using the effective bounds, and the loop
            // below maps them back to panel coordinates.
            List<MachiningSpeedPoint> retPoints = points.GetMillingMachiningPoints(0, true, slotdepth, false, false, effectivePanelMaxX, effectivePanelMinX, effectivePanelMaxY, effectivePanelMinY, paramStation, true, CanReverse, effectivePanelHeight, false, Tool, SourceObjectType, null, toolmachineFace, false, null, 0d);

            // These keep the unmapped panel bounds, which the face mapping below offsets from.
            double paramX = PanelMinX;
            double minX = PanelMaxX;
            double paramY = PanelMinY;
            double maxX = PanelMaxY;
            // Z compensation from the station's panel height setting, added to every mapped
            // point's height.
            var heightNum = slotBase.GetZComp(paramStation.PanelHeightComp);

            // The rotation axis and angle that carry +Z onto the oblique normal; only the oblique
            // branch of the loop uses them.
            var changeVector = Vector3.CrossProduct(Vector3.UnitZ, obliqueNormal);
            changeVector.Normalize();
            var ZToQianyiAngle = Vector3.AngleBetween(Vector3.UnitZ, obliqueNormal);


            // When rotating +Z by the computed angle does not give exactly the oblique normal, the
            // angle is shifted by a full turn.
            var angle1 = MathHelper.RotateAboutAxis(Vector3.UnitZ, changeVector, ZToQianyiAngle) - obliqueNormal;
            if (angle1 != Vector3.Zero)
            {
                ZToQianyiAngle = ZToQianyiAngle - 2 * Math.PI;
            }

            // The oblique rotation pivots on the centre of the outline's bounding box, at the slot
            // centre's Z.
            var xMax = points.Max(v => v.X);
            var xMin = points.Min(v => v.X);
            var yMax = points.Max(v => v.Y);
            var yMin = points.Min(v => v.Y);
            Vector3 currentCenter = new Vector3((xMax + xMin) / 2, (yMax + yMin) / 2, slotCenter.Z);

            var effectError = 0.0;
            // Only door-hinge sources on a side object move the path further from the panel edge
            // by their offset distance.
            if (slotBase.ParamSourceObj != null && slotBase.ParamSourceObj is CDoorHingeParam)
            {
                var param = (CDoorHingeParam)slotBase.ParamSourceObj;
                if (IsSideObject)
                {
                    effectError = param.OffsetDistance;
                }
            }

            List<MachiningSpeedPoint> returnPoints = new List<MachiningSpeedPoint>();
            foreach (var point in retPoints)
            {
                if (Vector3.IsNaNOrZero(obliqueNormal))
                {
                    // The local Z (depth) becomes the distance in from the panel edge, and the
                    // local Y becomes height. For example, on the Before face with PanelMinY 0,
                    // local (100, 20, -5), no hinge offset and a Z compensation of 0.2, the point
                    // maps to (100, -5, 20.2).
                    if (Face == OperatePlaneFlags.Before)
                    {
                        returnPoints.Add(new MachiningSpeedPoint(new Vector3(point.Point.X, paramY + point.Point.Z + effectError, point.Point.Y + heightNum), point.SpeedType, point.CanXYZGanged));
                    }
                    else if (Face == OperatePlaneFlags.After)
                    {
                        // The After face measures depth inward from the maximum panel Y, so depth
                        // is subtracted.
                        returnPoints.Add(new MachiningSpeedPoint(new Vector3(point.Point.X, maxX - point.Point.Z - effectError, point.Point.Y + heightNum), point.SpeedType, point.CanXYZGanged));
                    }
                    else if (Face == OperatePlaneFlags.Up)
                    {
                        // On Up and Down the depth runs along panel X and local X becomes panel Y.
                        returnPoints.Add(new MachiningSpeedPoint(new Vector3(paramX + point.Point.Z + effectError, point.Point.X, point.Point.Y + heightNum), point.SpeedType, point.CanXYZGanged));
                    }
                    else if (Face == OperatePlaneFlags.Down)
                    {
                        returnPoints.Add(new MachiningSpeedPoint(new Vector3(minX - point.Point.Z - effectError, point.Point.X, point.Point.Y + heightNum), point.SpeedType, point.CanXYZGanged));
                    }
                    else
                    {
                        // Any other face keeps the point as it came out, without Z compensation.
                        returnPoints.Add(point);
                    }
                }
                else
                {
                    Vector3 newPoint = point.Point;
                    // Depth is first made relative to the panel height. The point is then rotated
                    // about the outline centre in XY, and the centre, including its Z, is added
                    // back.
                    newPoint.Z = newPoint.Z - effectivePanelHeight;
                    var objf = MathHelper.RotateAboutAxis(new Vector3(newPoint.X - currentCenter.X, newPoint.Y - currentCenter.Y, newPoint.Z), changeVector, ZToQianyiAngle) + currentCenter;
                    returnPoints.Add(new MachiningSpeedPoint(objf + new Vector3(0, 0, heightNum), point.SpeedType, point.CanXYZGanged));
                }
            }

            retPoints = returnPoints;
            // For side objects the mapped list is passed to HasUnderZPoints with the tool, station
            // parameters and face before it is returned.
            if (IsSideObject)
            {
                retPoints.HasUnderZPoints(Tool, paramStation, Face);
            }

            return retPoints;
        }
    }
}
