/*
 * Builds the outline and the side-milling path for an elliptical door-lock label hole in a panel.
 * Both builders get the ellipse center from ParamToSpecialSlot.GetCenterEllipseForDoorLock and use
 * LabelHoleLength and LabelHoleWidth as the axes. They flatten the center into a 2D plane of
 * (X,Z), or (Y,Z) for the Severary directions. GetVertexesFromParam works on copies, turns them so
 * the hole faces FaceMainPanelCut, builds the outline through GetVertexesFromBackSide and can turn
 * it on to another face. GetMachingPoints builds the cutting path in the 2D plane, adds approach
 * and exit moves and maps the points back into panel axes by direction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using netDxf;
using netCore.ParamHelper;
using netCore.Util;
using netCore.netMap;
using netDxf.Entities;
using netHole;
using netToolLib;
using netG;
using netModel;
using netModel.Enum;

namespace netCore.MachinePoints.SpecialSlot
{
    public class SpecialSlotDoorEllipsePos : BaseSpecialSlotPos
    {
        /// <summary>
        /// ParamSource must hold a CDoorLockParam, since the cast throws before the path builder
        /// runs.
        /// </summary>
        public override List<MachiningSpeedPoint> GetMachingPoints()
        {
            var param = (CDoorLockParam)ParamSource;
            var panel = panelSimple;

            return GetMachingPointsNormalSide();
        }

        public override Tuple<PanelSimpleForRotate, List<LwPolylineVertex>, object> GetVertexesFromParam(
           SpacialSlotViewVertexType VertexType = SpacialSlotViewVertexType.TipPointVertex,
           OperatePlaneFlags targetFace = OperatePlaneFlags.FaceMainPanelSpindle)
        {

            var tempVertex = new List<LwPolylineVertex>();

            //副本
            PanelSimpleForRotate tempPanel = new PanelSimpleForRotate(panelSimple.Length, panelSimple.Width, panelSimple.Thickness,
                panelSimple.MaxX, panelSimple.MinX, panelSimple.MaxY, panelSimple.MinY);
            // The deep copy lets the rotation below rewrite CurFace, Direction and ArrowFace
            // without changing the caller's parameters, and the panel is rebuilt from its
            // dimensions and bounds for the same reason.
            var tempParam = (CDoorLockParam)ObjectHelper.DeepCopy(ParamSource);

            //normal是底边，方向是：FaceMainPanelCut，Label孔的方向
            if (tempParam.Direction != OperatePlaneFlags.FaceMainPanelCut)
            {
                //有旋转
                double angleR = RotatePanel.RotateCommon.GetRangleFromDirection(tempParam.Direction, OperatePlaneFlags.FaceMainPanelCut);
                // Only the rotated panel is kept here, because no vertices exist yet to be turned
                // with it.
                tempPanel = RotatePanel.RotateCommon.GetRotateAngleForLwPolyline(angleR, tempPanel, null).Item1;
                // Face, direction and arrow face are turned by the same angle, so they stay
                // consistent with the rotated panel copy.
                Tuple<OperatePlaneFlags, OperatePlaneFlags, OperatePlaneFlags> updateResult = CHoleMath.UpdateFaceArrowDirectionRotateResult(angleR, OperatePlaneFlags.PrimaryFaceMainPanel,
                    tempParam.CurFace, tempParam.Direction, tempParam.ArrowFace);
                tempParam.CurFace = updateResult.Item1;
                tempParam.Direction = updateResult.Item2;
                tempParam.ArrowFace = updateResult.Item3;
            }
            // With NoneVertex the list stays empty, which also skips the turn to the target face
            // further down.
            if (VertexType != SpacialSlotViewVertexType.NoneVertex)
            {
                tempVertex = GetVertexesFromBackSide(tempPanel, tempParam, VertexType, OperatePlaneFlags.FaceMainPanelCut);
            }

            if (targetFace == OperatePlaneFlags.FaceMainPanelCut)
            {
                return new Tuple<PanelSimpleForRotate, List<LwPolylineVertex>, object>
                    (tempPanel, tempVertex, tempParam);
            }

            //有旋转
            if ((targetFace != OperatePlaneFlags.FaceMainPanelCut && tempParam.Direction == OperatePlaneFlags.FaceMainPanelCut)
                && tempVertex.Count > 0)
            {
                // Runs only when Direction ended as FaceMainPanelCut and there are vertices. Only
                // Item2 is taken from the result, so the returned panel keeps its cut-face
                // orientation while the outline is turned toward targetFace.
                double destAngle = RotatePanel.RotateCommon.GetRangleFromDirection(OperatePlaneFlags.FaceMainPanelCut, targetFace);
                var newPanelTemp = RotatePanel.RotateCommon.GetRotateAngleForLwPolyline(destAngle, tempPanel, tempVertex);
                tempVertex = newPanelTemp.Item2;
            }
            return new Tuple<PanelSimpleForRotate, List<LwPolylineVertex>, object>
           (tempPanel, tempVertex, tempParam);
        }


        public override List<LwPolylineVertex> GetVertexesFromBackSide(PanelSimpleForRotate tempPanel, object tempParam,
            SpacialSlotViewVertexType VertexType, OperatePlaneFlags targetFace = OperatePlaneFlags.FaceMainPanelSpindle)
        {
            var param = (CDoorLockParam)tempParam;
            var vertexList = new List<LwPolylineVertex>();

            var center = ParamToSpecialSlot.GetCenterEllipseForDoorLock(param, tempPanel.Thickness, tempPanel.MaxX, tempPanel.MinX, tempPanel.MaxY, tempPanel.MinY);


            double a = param.LabelHoleLength;
            double b = param.LabelHoleWidth;

            // For both Severary directions the outline's horizontal axis is the center's Y instead
            // of X, and Z is the vertical axis in every case.
            Vector3 centerTemp = new Vector3(center.X, center.Z, 0);
            if (param.Direction == OperatePlaneFlags.SeveraryCut || param.Direction == OperatePlaneFlags.SeverarySpindle)
            {
                centerTemp = new Vector3(center.Y, center.Z, 0);
            }

            return LineHelper.GetLwPolylineVerticesEllipse(a, b, 0, centerTemp);
        }


        /// <summary>
        /// 获取门锁locker的加工坐标点
        /// </summary>
        /// <returns></returns>
        private List<MachiningSpeedPoint> GetMachingPointsNormalSide()
        {
            var machingPoints = new List<MachiningSpeedPoint>();
            var param = ParamSource as CDoorLockParam;
            // A null ParamSource or one of another type gives an empty list.
            if (param is CDoorLockParam)
            {
                var panel = panelSimple;
                Vector3 center = ParamToSpecialSlot.GetCenterEllipseForDoorLock(param, panel.Thickness, panel.MaxX, panel.MinX, panel.MaxY, panel.MinY);

                double a = param.LabelHoleLength;
                double b = param.LabelHoleWidth;

                Vector3 centerTemp = new Vector3(center.X, center.Z, 0);
                if (param.Direction == OperatePlaneFlags.SeveraryCut || param.Direction == OperatePlaneFlags.SeverarySpindle)
                {
                    centerTemp = new Vector3(center.Y, center.Z, 0);
                }

                var vertexList = LineHelper.GetLwPolylineVerticesEllipse(a, b, 0, centerTemp);

                // A null or empty outline ends here with no points, before any indexing of the
                // path below.
                if (vertexList == null || vertexList.Count == 0)
                {
                    return new List<MachiningSpeedPoint>();
                }
                var geoPline = GeoMapHelper.LwPolylineToPolyline(vertexList, true, true);

                // Outline spans: tempDia is the extent along local X and curDia along local Y. For
                // example, X from 40 to 100 and Y from 5 to 25 give 60 and 20.
                var tempvalueX = geoPline.Max(o => o.X);
                var tempvalueY = geoPline.Min(o => o.X);
                var curvalueX = geoPline.Max(o => o.Y);
                var curvalueY = geoPline.Min(o => o.Y);

                double tempDia = tempvalueX - tempvalueY;
                double curDia = curvalueX - curvalueY;


                // cutLeft stays true when ForwardOrBackwardMilling is zero or negative, whatever
                // the direction. When the mode is 1, FaceMainPanelCut and SeverarySpindle give
                // false. Mode 2 flips the result, so SeveraryCut with mode 2 gives false.
                bool cutLeft = true;
                double xy = panel.Thickness;
                if (param.ForwardOrBackwardMilling > 0)
                {
                    var direction = param.Direction;
                    switch (direction)
                    {
                        case OperatePlaneFlags.FaceMainPanelCut:
                        case OperatePlaneFlags.SeverarySpindle:
                            cutLeft = false; break;
                        default: break;
                    }
                    if (param.ForwardOrBackwardMilling == 2)
                    {
                        cutLeft = !cutLeft;
                    }
                }

                // The path is built in the flattened 2D plane to LabelHoleDepth, with the panel
                // thickness passed in as xy.
                machingPoints = DeviceHelper.GetCircularMachingPointsForSide(centerTemp, geoPline,
                      param.LabelHoleDepth, Tool, tempDia, curDia, cutLeft, paramStation, xy, AdvanceEnable, AdvanceSetting, 0);
              
                // Writing pointTemp back into the list keeps the change even if
                // MachiningSpeedPoint is a value type. The negated Z is later added to or
                // subtracted from the center by the direction mapping.
                for (int i = 0; i < machingPoints.Count; i++)
                {
                    var pointTemp = machingPoints[i];
                    pointTemp.UpdateZValue(machingPoints[i].Point.Z * -1);
                    machingPoints[i] = pointTemp;
                }

                var safeVectory = new Vector3(0, 0, Tool.SafeDist);

                // The approach is a rapid move to the first cut point's X and Y at the tool's safe
                // distance, inserted at index 0.
                var fitstZVector = new Vector3(machingPoints[0].Point.X, machingPoints[0].Point.Y, 0) + safeVectory;
                machingPoints.Insert(0, new MachiningSpeedPoint(fitstZVector, SpeedType.RapidSpeed, true, Tool.MachingSpeed));


                // The exit point is derived from the last cut point, the ellipse center and half
                // the tool diameter.
                Vector2 pointNew = DeviceHelper.GetExtendPosByDistanceDirection(
                                new Vector2(machingPoints[machingPoints.Count - 1].Point.X, machingPoints[machingPoints.Count - 1].Point.Y),
                                    new Vector2(centerTemp.X, centerTemp.Y),
                                    Tool.Diameter * 0.5);

                Vector3 lastBefore = new Vector3(pointNew.X, pointNew.Y, machingPoints[machingPoints.Count - 1].Point.Z);
                Vector3 lastZVector = new Vector3(pointNew.X, pointNew.Y, 0) + safeVectory;
                // Two rapid moves close the path: first to the exit point at the final cutting
                // depth, then up to the safe distance.
                machingPoints.Add(new MachiningSpeedPoint(lastBefore, SpeedType.RapidSpeed, true, Tool.MachingSpeed));
                machingPoints.Add(new MachiningSpeedPoint(lastZVector, SpeedType.RapidSpeed, true, Tool.MachingSpeed));

                var list = new List<MachiningSpeedPoint>();
                // Maps local points back to panel axes. Local X returns to the axis the center
                // came from, local Y becomes panel Z, and local Z becomes the offset from the
                // center along the remaining axis. For SeveraryCut with center.X 600, local (250,
                // 9, 12) becomes (588, 250, 9), and SeverarySpindle would give 612. Each mapped
                // point gets speed 0.
                if (param.Direction == OperatePlaneFlags.SeveraryCut)
                {
                    for (int i = 0; i < machingPoints.Count; i++)
                    {
                        Vector3 point = machingPoints[i].Point;
                        list.Add(new MachiningSpeedPoint(new Vector3(center.X - point.Z, point.X, point.Y), machingPoints[i].SpeedType, machingPoints[i].CanXYZGanged, 0));
                    }
                }
                else if (param.Direction == OperatePlaneFlags.SeverarySpindle)
                {
                    for (int i = 0; i < machingPoints.Count; i++)
                    {
                        Vector3 point = machingPoints[i].Point;
                        list.Add(new MachiningSpeedPoint(new Vector3(center.X + point.Z, point.X, point.Y), machingPoints[i].SpeedType, machingPoints[i].CanXYZGanged, 0));
                    }
                }
                else if (param.Direction == OperatePlaneFlags.FaceMainPanelCut)
                {
                    // For the main panel faces, local X stays panel X and the depth runs along Y
                    // from center.Y. It is subtracted for Cut and added for Spindle.
                    for (int i = 0; i < machingPoints.Count; i++)
                    {
                        Vector3 point = machingPoints[i].Point;
                        list.Add(new MachiningSpeedPoint(new Vector3(point.X, center.Y - point.Z, point.Y), machingPoints[i].SpeedType, machingPoints[i].CanXYZGanged, 0));
                    }
                }
                else if (param.Direction == OperatePlaneFlags.FaceMainPanelSpindle)
                {
                    for (int i = 0; i < machingPoints.Count; i++)
                    {
                        Vector3 point = machingPoints[i].Point;
                        list.Add(new MachiningSpeedPoint(new Vector3(point.X, center.Y + point.Z, point.Y), machingPoints[i].SpeedType, machingPoints[i].CanXYZGanged, 0));
                    }
                }
                // For any other Direction the list stays empty, so the method returns no points.
                machingPoints = list;
            }
            return machingPoints;
        }
    }
}
