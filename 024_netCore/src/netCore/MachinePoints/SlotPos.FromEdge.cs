/*
 * Builds tool paths for slots in a panel. GetMachiningSpeedPointsFormEdge takes the slot outline
 * in the slot's local frame, sets its direction and compensation side, and applies cutter
 * compensation. When GetOutFaceForSlot finds that the slot runs out through a panel face, the path
 * is stretched past that face. Otherwise extra offset rings, a lead-in and a lead-out are added.
 * GetMachinePosForDepth repeats the path for each depth step. Each point is then mapped to panel
 * coordinates: local X runs along the face, local Y becomes height, and local Z is depth measured
 * inward from the face named by OperatePlane.
 */
using netCore.netMap;
using System.Collections.Generic;
using System.Linq;
using netToolLib;
using netCore.ParamHelper;
using netG;
using System.Drawing;
using netHole;
using netDxf;
using System;
using netCore.Util;
using netCore.Model;
using netModel.Enum;
using Obledex.Phoenix.Localization;
using Obledex.Phoenix.Log;
namespace netCore.MachinePoints
{
    public partial class SlotPos
    {

        /// <summary>
        /// 在第一层得到面板的边，计算出切边槽位点 
        /// </summary>
        /// <returns></returns>
        private static List<MachiningSpeedPoint> GetMachiningSpeedPointsFormEdge(CBaseSlot slotBase,
            double panelMaxX, double panelMinX, double panelMaxY, double panelMinY, GlobalProcessParamUtil paramStation, double panelheight, CTool slotTool,BaseCamObject SourceObject = null)
        {
            // The faces returned here choose the branch below: a non-empty list means the slot
            // runs out through a panel face, and an empty one means the slot is enclosed and gets
            // lead moves and offset rings.
            List<OperatePlaneFlags> operateFaceModeList = GetOutFaceForSlot(slotBase, panelMaxX, panelMinX, panelMaxY, panelMinY, panelheight);
            var toolDiameter = slotTool.Diameter;
            var toolR = toolDiameter * 0.5;
            var bitR = slotBase.InnerToolDiameter * 0.5;
            var list = GeoMapHelper.LwPolylineToPolyline(
                ParamToSlot.GetSlotVertexesFromParam(slotBase, OperatePlaneFlags.None), true, true);

            // Making the outline counter-clockwise first ties the default left compensation to a
            // fixed side of the outline; the side-slot logic below then flips direction and side
            // together.
            if (!GeoMathUtil.IsPolygonAntiClockWise(list))
            {
                list.Reverse();
            }
            NceCrcHelper.NceCrcApi.crc_t crc = NceCrcHelper.NceCrcApi.crc_t.left;
            var IsAntiClockWise = true;
            int ForwardOrBackwardMilling = slotBase.ForwardOrBackwardMilling;
            //是侧孔  侧面铣槽        F向由向前变为向后
            if (slotBase.IsSide && ForwardOrBackwardMilling > 0)
            {
                // With mode 1 the path runs clockwise on the YPositive and XNegative faces and
                // counter-clockwise on the others; mode 2 inverts that choice, so XPositive with
                // mode 2 becomes clockwise.
                var op = slotBase.OperatePlane;
                if (op == OperatePlaneFlags.YPositive || op == OperatePlaneFlags.XNegative)
                {
                    IsAntiClockWise = false;
                }

                if (ForwardOrBackwardMilling == 2)
                {
                    IsAntiClockWise = !IsAntiClockWise;
                }
                // Reversing the outline and switching to right compensation together keep the tool
                // on the same side of the material while the travel direction changes.
                if (!IsAntiClockWise)
                {
                    crc = NceCrcHelper.NceCrcApi.crc_t.right;
                    list.Reverse();
                }

            }
            // isEdge and slotCenter are filled only in the enclosed-slot branch, where the center
            // later aims the lead-in and lead-out.
            var isEdge = false;
            Vector3 slotCenter = Vector3.NaN;
            if (operateFaceModeList.Count > 0)
            {
                // A top- or bottom-face slot that reaches a panel edge gets no path from here; the
                // caller receives an empty list.
                if (slotBase.OperatePlane == OperatePlaneFlags.ZPositive ||
                    slotBase.OperatePlane == OperatePlaneFlags.ZNegative)//是孔工艺规划里设置的 用不着铣孔了由洗板设计分配在板边面加工
                {
                    return new List<MachiningSpeedPoint>();
                }
                var isupOrdown = false;
                // In the local frame Y spans the panel thickness (it becomes panel Z below), so
                // vertices on Y = panelheight or Y = 0 are pushed one tool radius beyond that
                // face. Example: with panelheight 18 and toolR 3, a vertex at Y 18 moves to Y 21
                // and one at Y 0 moves to Y -3.
                for (int i = 0; i < list.Count; i++)
                {
                    if (MathHelper.IsEqual(list[i].Y, panelheight, 0.00005))
                    {
                        isupOrdown = true;
                        list[i] = new Vector3(list[i].X, list[i].Y + toolR, 0);

                    }
                    if (MathHelper.IsEqual(list[i].Y, 0, 0.00005))
                    {
                        list[i] = new Vector3(list[i].X, list[i].Y - toolR, 0);
                    }
                }

                // The path restarts at the first shifted vertex: the top one if any vertex lay on
                // the top face, otherwise the bottom one. When nothing matches, index stays 0 and
                // the order is left unchanged.
                var index = 0;
                if (isupOrdown)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (MathHelper.IsEqual(list[i].Y, panelheight + toolR, 0.00005))
                        {
                            index = i;
                            break;
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (MathHelper.IsEqual(list[i].Y, 0 - toolR, 0.00005))
                        {
                            index = i;
                            break;
                        }
                    }
                }
                if (index > 0)
                {
                    var listpo = new List<Vector3>();
                    // The last vertex is dropped and the start vertex is appended again, so the
                    // path begins and ends at index: for five points P0..P4 and index 2 the result
                    // is P2, P3, P0, P1, P2.
                    for (int i = index; i < list.Count - 1; i++)
                    {
                        listpo.Add(list[i]);
                    }
                    for (int i = 0; i <= index; i++)
                    {
                        listpo.Add(list[i]);
                    }
                    list = listpo;
                }
                // Compensating by the tool radius turns the outline into the tool-center path; a
                // result of one point or fewer means the offset collapsed, and it is reported as a
                // CAM exception.
                var listPointEdge = GeoMathUtil.PoylinePtVsDoCrc(list, crc, toolR, NceCrcHelper.NceCrcApi.insert_t.none, false);
                if (listPointEdge.Count <= 1)
                {
                    throw new CamException(Localizer.LS("netG.CamException","捕捉到Cam异常！") + "\r\nSlotEdge MachinePosition", string.Empty);
                }
                double cutlength = CommonPosUtil.GetCutLengthForDiameter(slotTool.Diameter, paramStation.SlotToolSpacing);
                list = listPointEdge;

                var machiningSpeedPointList = new List<Vector3>();
                if (listPointEdge.Count > 1)
                {
                    listPointEdge.ForEach(p =>
                    {
                        machiningSpeedPointList.Add(p);
                    });
                }
                // canReverse is false, so every depth pass runs in the same direction, and only
                // the first point is a rapid move.
                var pointList = GetMachinePosForDepth(machiningSpeedPointList, paramStation, slotBase, slotTool, panelheight, false);
                var z = slotBase.GetZComp(paramStation.PanelHeightComp);


                List<MachiningSpeedPoint> pointList4PanelBased = new List<MachiningSpeedPoint>();
                foreach (var p in pointList)
                {
                    // Local Z, the depth, is measured inward from the face: from panelMinY for
                    // YPositive, panelMaxY for YNegative, panelMinX for XPositive and panelMaxX
                    // for XNegative. On X faces local X becomes panel Y, and on every face local Y
                    // plus the height compensation z becomes panel Z.
                    if (slotBase.OperatePlane == OperatePlaneFlags.YPositive)
                    {
                        pointList4PanelBased.Add(new MachiningSpeedPoint(new Vector3(p.Point.X, panelMinY + p.Point.Z, p.Point.Y + z), p.SpeedType, p.CanXYZGanged, 0));
                    }
                    else if (slotBase.OperatePlane == OperatePlaneFlags.YNegative)
                    {
                        pointList4PanelBased.Add(new MachiningSpeedPoint(new Vector3(p.Point.X, panelMaxY - p.Point.Z, p.Point.Y + z), p.SpeedType, p.CanXYZGanged, 0));
                    }
                    else if (slotBase.OperatePlane == OperatePlaneFlags.XPositive)
                    {
                        pointList4PanelBased.Add(new MachiningSpeedPoint(new Vector3(panelMinX + p.Point.Z, p.Point.X, p.Point.Y + z), p.SpeedType, p.CanXYZGanged, 0));
                    }
                    else if (slotBase.OperatePlane == OperatePlaneFlags.XNegative)
                    {
                        pointList4PanelBased.Add(new MachiningSpeedPoint(new Vector3(panelMaxX - p.Point.Z, p.Point.X, p.Point.Y + z), p.SpeedType, p.CanXYZGanged, 0));
                    }
                    else
                    {
                        pointList4PanelBased.Add(p); //follow clock wise   for Z, 
                    }
                }
                return pointList4PanelBased;
            }
            else
            {
                // The enclosed slot gets the same radius compensation, but the uncompensated
                // outline still held in list is what the center below is taken from.
                var listPointProfile = GeoMathUtil.PoylinePtVsDoCrc(list, crc, toolR, NceCrcHelper.NceCrcApi.insert_t.none, false);
                if (listPointProfile.Count <= 1)
                {
                    throw new CamException(Localizer.LS("netG.CamException","捕捉到Cam异常！") + "\r\nSlotEdge MachinePosition", string.Empty);
                }
                isEdge = true;
                //预计算层数1 如果槽位太靠近板边了 要计算反向铣板数
                slotCenter.X = (list.Min(o => o.X) + list.Max(o => o.X)) * 0.5;//槽中心 相对有向加工方向
                // The center is the middle of the outline's bounding box; X from 10 to 50 and Y
                // from 2 to 8 gives (30, 5).
                slotCenter.Y = (list.Min(o => o.Y) + list.Max(o => o.Y)) * 0.5;
                // preChange is how much offset is still to be covered by rings. With
                // InnerToolDiameter 40 and toolDiameter 4 it is 20 - 14.142 - 4 = 1.858; zero or
                // less adds no rings.
                double preChange = bitR - bitR / Math.Sqrt(2) - toolDiameter;//预补偿
                double cutlength = CommonPosUtil.GetCutLengthForDiameter(slotTool.Diameter, paramStation.SlotToolSpacing);
                //预计算得出层数1 如果槽位太靠近板边了 要计算反向铣在面板的层数


                var layers = new List<List<Vector3>>();
                list = listPointProfile;
                // Each ring offsets the previous one by cutlength on the same compensation side.
                // Rings stop when preChange is used up, the offset degenerates, or 100 rings
                // exist; preChange 1.858 with cutlength 1 gives two rings.
                int max = 100;
                for (; max > 0 && preChange > 0; max--)
                {
                    var offset = GeoMathUtil.PoylinePtVsDoCrc(list, crc, cutlength, NceCrcHelper.NceCrcApi.insert_t.none, false);
                    if (offset.Count <= 1)
                    {
                        break;
                    }
                    layers.Add(offset);
                    list = offset;
                    preChange -= cutlength; //预判反向 铣削次数1 如果槽位太靠近板边了 要计算反向多铣几层
                }

                var machiningSpeedPointList = new List<Vector3>();
                if (layers.Count > 0)
                {
                    // Reversed so that the ring farthest from the profile is cut first, working
                    // back toward the profile path, which is appended last.
                    layers.Reverse();
                    for (int k = 0; k < layers.Count; k++)
                    {
                        layers[k].ForEach(p =>
                        {
                            machiningSpeedPointList.Add(p);
                        });
                    }
                }
                if (listPointProfile.Count > 1)
                {
                    listPointProfile.ForEach(p =>
                    {
                        machiningSpeedPointList.Add(p);
                    });
                }
                var pointList = GetMachinePosForDepth(machiningSpeedPointList, paramStation, slotBase, slotTool, panelheight, false);
                var z = slotBase.GetZComp(paramStation.PanelHeightComp);
                double offdist = 0.0;

                // For a side slot of a right-angle door hinge, the hinge's OffsetDistance shifts
                // every point further inward from the face in the mapping below; in all other
                // cases offdist stays 0.
                if (SourceObject != null && SourceObject.ParamSourceObj != null && SourceObject.ParamSourceObj is CDoorHingeParam)
                {
                    CDoorHingeParam dir = (CDoorHingeParam)SourceObject.ParamSourceObj;
                    if (dir.HingeType == HingeTypeEnum.RightAngleShape && slotBase.IsSide)
                    {
                        offdist = dir.OffsetDistance;
                    }
                }


                // isEdge is always true here, so the lead moves are skipped only when the depth
                // passes produced no points, as with a slot of depth zero.
                if (isEdge)
                {
                    if (pointList.Count > 0)
                    {
                        var startPoint = pointList[0].Point;
                        var endPoint = pointList[pointList.Count - 1].Point;
                        //直线收尾，收的时候多左一道
                        var extendStart = DeviceHelper.GetExtendPosByDistanceDirection(new Vector2(endPoint.X, endPoint.Y), new Vector2(slotCenter.X, slotCenter.Y), toolDiameter * 0.5);
                        // The lead-out point is derived from the last path point, the slot center
                        // and half the tool diameter, and it keeps the last point's Z so the exit
                        // stays at the final pass depth.
                        var vector3End = new Vector3(extendStart.X, extendStart.Y, endPoint.Z);
                        pointList.Add(new MachiningSpeedPoint(vector3End, SpeedType.Cut, false, 0));

                        // The lead-in is built the same way from the first path point, at the
                        // first pass depth.
                        var extendend = DeviceHelper.GetExtendPosByDistanceDirection(new Vector2(startPoint.X, startPoint.Y), new Vector2(slotCenter.X, slotCenter.Y), toolDiameter * 0.5);
                        var vector3Start = new Vector3(extendend.X, extendend.Y, startPoint.Z);
                        // This lead-in is inserted ahead of the point that GetMachinePosForDepth
                        // marked Rapid, so the lead-in becomes the Rapid approach and that point is cut.
                        pointList.Insert(0, new MachiningSpeedPoint(vector3Start, SpeedType.Rapid, false, 0));
                        pointList[1] = new MachiningSpeedPoint(pointList[1].Point, SpeedType.Cut, pointList[1].CanXYZGanged, 0);
                    }

                }
                // This is the same face mapping as in the edge branch, with offdist added along
                // the inward direction.
                var list4PanelBased = new List<MachiningSpeedPoint>();
                foreach (var p in pointList)
                {
                    if (slotBase.OperatePlane == OperatePlaneFlags.YPositive)
                    {
                        list4PanelBased.Add(new MachiningSpeedPoint(new Vector3(p.Point.X, panelMinY + p.Point.Z + offdist, p.Point.Y + z), p.SpeedType, p.CanXYZGanged, 0));
                    }
                    else if (slotBase.OperatePlane == OperatePlaneFlags.YNegative)
                    {
                        list4PanelBased.Add(new MachiningSpeedPoint(new Vector3(p.Point.X, panelMaxY - p.Point.Z - offdist, p.Point.Y + z), p.SpeedType, p.CanXYZGanged, 0));
                    }
                    else if (slotBase.OperatePlane == OperatePlaneFlags.XPositive)
                    {
                        list4PanelBased.Add(new MachiningSpeedPoint(new Vector3(panelMinX + p.Point.Z + offdist, p.Point.X, p.Point.Y + z), p.SpeedType, p.CanXYZGanged, 0));
                    }
                    else if (slotBase.OperatePlane == OperatePlaneFlags.XNegative)
                    {
                        list4PanelBased.Add(new MachiningSpeedPoint(new Vector3(panelMaxX - p.Point.Z - offdist, p.Point.X, p.Point.Y + z), p.SpeedType, p.CanXYZGanged, 0));
                    }
                    else
                    {
                        list4PanelBased.Add(p); //follow clock wise   for Z, 
                    }
                }
                return list4PanelBased;
            }
        }
        /// <summary>
        /// 切边处理
        /// </summary>
        /// <returns></returns>
        private static List<OperatePlaneFlags> GetOutFaceForSlot(CBaseSlot slotBase, double panelMaxX, double panelMinX, double panelMaxY, double panelMinY, double panelheight)
        {
            // The slot's side edges lie half its width from the start point; an edge within 0.1 of
            // a panel bound marks that face as reached.
            var offset = slotBase.Width * 0.5;
            var listResult = new List<OperatePlaneFlags>();
            if (slotBase.OperatePlane == OperatePlaneFlags.ZNegative ||
                    slotBase.OperatePlane == OperatePlaneFlags.ZPositive)
            {
                // A slot running along Y is tested against the X edges, one running along X
                // against the Y edges.
                if (MathHelper.IsEqual(slotBase.StartPoint.X, slotBase.EndPoint.X, 0.1))
                {
                    // Example: start X 590, width 20 and panelMaxX 600 give 590 + 10 = 600, so
                    // XNegative is added. A slot matching both bounds yields two flags, and a
                    // slanted slot yields none.
                    if (MathHelper.IsEqual(slotBase.StartPoint.X + offset, panelMaxX, 0.1))
                    {
                        listResult.Add(OperatePlaneFlags.XNegative);
                    }
                    if (MathHelper.IsEqual(slotBase.StartPoint.X - offset, panelMinX, 0.1))
                    {
                        listResult.Add(OperatePlaneFlags.XPositive);
                    }
                }
                else if (MathHelper.IsEqual(slotBase.StartPoint.Y, slotBase.EndPoint.Y, 0.1))
                {
                    if (MathHelper.IsEqual(slotBase.StartPoint.Y + offset, panelMaxY, 0.1))
                    {
                        listResult.Add(OperatePlaneFlags.YNegative);
                    }
                    if (MathHelper.IsEqual(slotBase.StartPoint.Y - offset, panelMinY, 0.1))
                    {
                        listResult.Add(OperatePlaneFlags.YPositive);
                    }
                }
            }
            else
            {



                // For side-face slots the width is tested against the thickness: Z + offset on
                // panelheight adds ZPositive, and Z - offset on 0 adds ZNegative.
                if (MathHelper.IsEqual(slotBase.StartPoint.Z + offset, panelheight, 0.1))
                {
                    listResult.Add(OperatePlaneFlags.ZPositive);
                }



                if (MathHelper.IsEqual(slotBase.StartPoint.Z - offset, 0, 0.1))
                {
                    listResult.Add(OperatePlaneFlags.ZNegative);
                }
            }
            return listResult;
        }


        /// <summary>
        /// Stacks the given path once per depth step, turning local points into cut moves whose Z
        /// is the pass depth.
        /// </summary>
        private static List<MachiningSpeedPoint> GetMachinePosForDepth(List<Vector3> machiningSpeedPoints, GlobalProcessParamUtil paramStation, CBaseSlot slotBase, CTool slotTool, double panelheight, bool canReverse)
        {
            var listResult = new List<MachiningSpeedPoint>();

            // tempListPoints is the caller's list, so the in-place reversal below also changes the
            // caller's list.
            var tempListPoints = machiningSpeedPoints;

            // isPanel is false for top or bottom faces and true for side faces; it only selects
            // which cut depth GetCutDepthForTool returns.
            bool isPanel = true;
            if (slotBase.OperatePlane == OperatePlaneFlags.ZNegative ||
                slotBase.OperatePlane == OperatePlaneFlags.ZPositive)
            {
                isPanel = false;
            }
            double CurrMillDepth = 0;
            double cutDepth = CommonPosUtil.GetCutDepthForTool(slotTool, paramStation, isPanel);
            var wholeDepth = slotBase.Depth;
            // Passes step down by cutDepth, with the last one clamped to the full depth: Depth 18
            // and cutDepth 5 give 4 passes at 5, 10, 15 and 18. Depth 0 gives no passes and an
            // empty result.
            int currCutCount = (int)Math.Ceiling(wholeDepth / cutDepth);

            for (int i = 0; i < currCutCount; i++)
            {
                CurrMillDepth += cutDepth;
                if (CurrMillDepth > wholeDepth)
                {
                    CurrMillDepth = wholeDepth;
                }
                // ZPositive measures depth down from the panel top; every other face measures it
                // from zero.
                Vector3 coordi = slotBase.OperatePlane == OperatePlaneFlags.ZPositive ? new Vector3(0, 0, panelheight - CurrMillDepth) : new Vector3(0, 0, CurrMillDepth);


                // With canReverse, each pass after the first runs opposite to the one before, so
                // the direction alternates.
                if (canReverse && i > 0)
                {
                    tempListPoints.Reverse();
                }
                tempListPoints.ForEach(p =>
                {
                    {
                        listResult.Add(new MachiningSpeedPoint(p + coordi, SpeedType.Cut, false, 0));
                    }
                });
            }


            // Only the very first point is rapid, so the moves between passes are cut moves.
            if (listResult.Count > 0)
            {
                listResult[0] = new MachiningSpeedPoint(listResult[0].Point, SpeedType.Rapid, listResult[0].CanXYZGanged, 0);
            }

            return listResult;
        }
    }
}
