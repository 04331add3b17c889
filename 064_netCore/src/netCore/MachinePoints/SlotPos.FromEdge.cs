using netCore.ParamHelper;
using netCore.Util;
using netDxf;
using netG;
using netHole;
using netModel.Attachment;
using netModel.Enum;
using netToolLib;
using NceCrcHelper;
using System;
using System.Collections.Generic;
using System.Linq;
using Obledex.Phoenix.Localization;

namespace netCore.MachinePoints
{
    public partial class SlotPos
    {


        private static List<MachiningSpeedPoint> GetMachiningSpeedPointsFormEdge(CBaseSlot slotBase, double panelMaxX, double panelMinX, double panelMaxY, double panelMinY, Model.GlobalProcessParamUtil paramStation, double panelheight, CTool slotTool, BaseCamObject SourceObject = null, bool advanceEnable = false, AdvanceSettingEntity advanceSetting = null)
        {
            List<OperatePlaneFlags> list = GetOutFaceForSlot(slotBase, panelMaxX, panelMinX, panelMaxY, panelMinY, panelheight);
            double diameter = slotTool.Diameter;
            double num = diameter * 0.5;
            double num2 = slotBase.InnerToolDiameter * 0.5;
            List<Vector3> list2 = netMap.GeoMapHelper.LwPolylineToPolyline(ParamToSlot.GetSlotVertexesFromParam(slotBase, OperatePlaneFlags.中表面), true, true);
            // The outline is made anticlockwise first, so the G42/G41 choice below sets the side
            // of the tool.
            if (!netMap.GeoMathUtil.IsPolygonAntiClockWise(list2))
            {
                list2.Reverse();
            }


            NceCrcApi.crc_t crc_t = NceCrcApi.crc_t.G42;
            bool flag = true;
            int forwardOrBackwardMilling = slotBase.ForwardOrBackwardMilling;
            // Only side slots with a milling direction set can change direction. 右表面 and 后表面 start
            // out reversed, and a value of 2 flips the choice again. A reversed choice switches
            // compensation to G41 and reverses the outline to match.
            if (slotBase.IsSide && forwardOrBackwardMilling > 0)
            {
                OperatePlaneFlags operatePlane = slotBase.OperatePlane;
                if (operatePlane == OperatePlaneFlags.右表面 || operatePlane == OperatePlaneFlags.后表面)
                {
                    flag = false;
                }
                if (forwardOrBackwardMilling == 2)
                {
                    flag = !flag;
                }
                if (!flag)
                {
                    crc_t = NceCrcApi.crc_t.G41;
                    list2.Reverse();
                }
            }
            bool flag2 = false;
            Vector3 ptCrc = Vector3.NaN;
            // A non-empty list means the slot opens through a panel face. The outline is then cut
            // once along its compensated edge, with no clearing passes and no lead-in points.
            if (list.Count > 0)
            {
                // A top or bottom slot that opens through an edge yields no points here.
                if (slotBase.OperatePlane == OperatePlaneFlags.上表面 || slotBase.OperatePlane == OperatePlaneFlags.下表面)
                {
                    return new List<MachiningSpeedPoint>();
                }
                int num3 = 0;
                bool flag3 = false;
                for (int i = 0; i < list2.Count; i++)
                {
                    Vector3 vector = list2[i];
                    // Vertices lying on the panel height or on zero are pushed out by the tool
                    // radius. The cutter then clears the open edge instead of stopping tangent to
                    // it.
                    if (MathHelper.IsEqual(vector.Y, panelheight, 5E-05))
                    {
                        flag3 = true;
                        list2[i] = new Vector3(vector.X, vector.Y + num, 0.0);
                    }
                    vector = list2[i];
                    if (MathHelper.IsEqual(vector.Y, 0.0, 5E-05))
                    {
                        list2[i] = new Vector3(vector.X, vector.Y - num, 0.0);
                    }
                }
                // The start index is the first vertex pushed past the top edge, or else the first
                // pushed below zero. Starting there makes the cut enter from outside the panel.
                if (flag3)
                {
                    for (int j = 0; j < list2.Count; j++)
                    {
                        Vector3 vector2 = list2[j];
                        if (MathHelper.IsEqual(vector2.Y, panelheight + num, 5E-05))
                        {
                            num3 = j;
                            break;
                        }
                    }
                }
                else
                {
                    for (int k = 0; k < list2.Count; k++)
                    {
                        Vector3 vector3 = list2[k];
                        if (MathHelper.IsEqual(vector3.Y, 0.0 - num, 5E-05))
                        {
                            num3 = k;
                            break;
                        }
                    }
                }
                if (num3 > 0)
                {
                    List<Vector3> list3 = new List<Vector3>();
                    // The rotation leaves out the last vertex and adds the start vertex again at
                    // the end. The rotated outline stays closed without a doubled point.
                    for (int l = num3; l < list2.Count - 1; l++)
                    {
                        list3.Add(list2[l]);
                    }
                    for (int m = 0; m <= num3; m++)
                    {
                        list3.Add(list2[m]);
                    }
                    list2 = list3;
                }
                List<Vector3> list4 = netMap.GeoMathUtil.PoylinePtVsDoCrc(list2, crc_t, num, NceCrcApi.insert_t.Insert, false);
                // A compensated outline with one point or fewer means the tool cannot fit the
                // slot.
                if (list4.Count <= 1)
                {
                    throw new CamException(Localizer.LS("netG.CamException", "捕捉到Cam异常！") + "\r\n" + "SlotEdge MachinePosition", string.Empty);
                }
                double cutLengthForDiameter = CommonPosUtil.GetCutLengthForDiameter(slotTool.Diameter, paramStation.SlotToolSpacing, false);
                list2 = list4;
                List<Vector3> machiningSpeedPoints = new List<Vector3>();
                if (list4.Count > 1)
                {
                    list4.ForEach(delegate (Vector3 p)
                    {
                        machiningSpeedPoints.Add(p);
                    });
                }


                List<MachiningSpeedPoint> machinePosForDepth = GetMachinePosForDepth(machiningSpeedPoints, paramStation, slotBase, slotTool, panelheight, false, advanceEnable, advanceSetting);
                double zComp = slotBase.GetZComp(paramStation.PanelHeightComp);
                List<MachiningSpeedPoint> list5 = new List<MachiningSpeedPoint>();
                foreach (MachiningSpeedPoint item in machinePosForDepth)
                {
                    if (slotBase.OperatePlane == OperatePlaneFlags.右表面)
                    {
                        // Side-face points are mapped into machine coordinates. Local Z becomes
                        // the offset into the panel from the opposite edge. Local Y becomes
                        // machine Z plus the panel-height compensation. Local X stays X on the 左/右
                        // faces and becomes Y on the 前/后 faces.
                        list5.Add(new MachiningSpeedPoint(new Vector3(item.Point.X, panelMinY + item.Point.Z, item.Point.Y + zComp), item.SpeedType, item.CanXYZGanged));
                    }
                    else if (slotBase.OperatePlane == OperatePlaneFlags.左表面)
                    {
                        list5.Add(new MachiningSpeedPoint(new Vector3(item.Point.X, panelMaxY - item.Point.Z, item.Point.Y + zComp), item.SpeedType, item.CanXYZGanged));
                    }
                    else if (slotBase.OperatePlane == OperatePlaneFlags.前表面)
                    {
                        list5.Add(new MachiningSpeedPoint(new Vector3(panelMinX + item.Point.Z, item.Point.X, item.Point.Y + zComp), item.SpeedType, item.CanXYZGanged));
                    }
                    else if (slotBase.OperatePlane == OperatePlaneFlags.后表面)
                    {
                        list5.Add(new MachiningSpeedPoint(new Vector3(panelMaxX - item.Point.Z, item.Point.X, item.Point.Y + zComp), item.SpeedType, item.CanXYZGanged));
                    }
                    else
                    {
                        list5.Add(item);
                    }
                }
                return list5;
            }
            List<Vector3> list6 = netMap.GeoMathUtil.PoylinePtVsDoCrc(list2, crc_t, num, NceCrcApi.insert_t.Insert, false);
            if (list6.Count <= 1)
            {
                throw new CamException(Localizer.LS("netG.CamException", "捕捉到Cam异常！") + "\r\n" + "SlotEdge MachinePosition", string.Empty);
            }
            flag2 = true;
            // ptCrc is the centre of the outline's bounding box, taken before compensation. It is
            // used for the lead-in and lead-out points added at line 225.
            ptCrc.X = (list2.Min((Vector3 o) => o.X) + list2.Max((Vector3 o) => o.X)) * 0.5;
            ptCrc.Y = (list2.Min((Vector3 o) => o.Y) + list2.Max((Vector3 o) => o.Y)) * 0.5;


            // The clearing budget is the inner radius minus its 45-degree projection minus one
            // tool diameter. With an inner diameter of 60 and a 6 mm tool, 30 - 21.21 - 6 = 2.79,
            // so passes continue until that budget falls to zero or below. With an inner diameter
            // of 20 the budget is negative and no clearing pass is made.
            double num4 = num2 - num2 / Math.Sqrt(2.0) - diameter;
            double cutLengthForDiameter2 = CommonPosUtil.GetCutLengthForDiameter(slotTool.Diameter, paramStation.SlotToolSpacing, false);
            List<List<Vector3>> list7 = new List<List<Vector3>>();
            list2 = list6;
            int num6 = 100;
            // This loop is capped at 100 passes, and it also stops when an offset collapses to one
            // point or fewer. Either limit ends it even if the budget is still positive.
            while (num6 > 0 && num4 > 0.0)
            {
                list2 = netMap.GeoMathUtil.PoylinePtVsDoCrc(list2, crc_t, cutLengthForDiameter2, NceCrcApi.insert_t.Insert, false);
                if (list2.Count <= 1)
                {
                    break;
                }
                list7.Add(list2);
                num4 -= cutLengthForDiameter2;
                num6--;
            }

            List<Vector3> machiningSpeedPoints2 = new List<Vector3>();
            if (list7.Count > 0)
            {
                // The offsets are built outward-in from the finish contour. Reversing them cuts
                // the innermost ring first, so the finish contour in list6 is appended last.
                list7.Reverse();
                for (int n = 0; n < list7.Count; n++)
                {
                    list7[n].ForEach(delegate (Vector3 p)
                    {
                        machiningSpeedPoints2.Add(p);
                    });
                }
            }
            if (list6.Count > 1)
            {
                list6.ForEach(delegate (Vector3 p)
                {
                    machiningSpeedPoints2.Add(p);
                });
            }

            List<MachiningSpeedPoint> list8 = GetMachinePosForDepth(machiningSpeedPoints2, paramStation, slotBase, slotTool, panelheight, false, advanceEnable, advanceSetting);
            double zComp2 = slotBase.GetZComp(paramStation.PanelHeightComp);
            // The extra offset applies only to a side slot whose source is a 暗铰链 door hinge. In
            // every other case it stays zero.
            double num7 = 0.0;
            if (SourceObject != null && SourceObject.ParamSourceObj != null)
            {
                if (SourceObject.ParamSourceObj is CDoorHingeParam)
                {
                    CDoorHingeParam cDoorHingeParam = SourceObject.ParamSourceObj as CDoorHingeParam;
                    if (cDoorHingeParam.HingeType == HingeTypeEnum.暗铰链 && slotBase.IsSide)
                    {
                        num7 = cDoorHingeParam.OffsetDistance;
                    }
                }
            }
            if (flag2 && list8.Count > 0)
            {
                Vector3 point = list8[0].Point;
                SpeedType speedType = list8[0].SpeedType;
                Vector3 point2 = list8[list8.Count - 1].Point;
                // One point is added before the path and one after it. Each is placed half a tool
                // diameter from an end of the path, along a direction set by the end point and
                // ptCrc. Each keeps its end's Z. The added start point is marked as not
                // XYZ-ganged.
                Vector2 extendPosByDistanceDirection = DeviceHelper.GetExtendPosByDistanceDirection(new Vector2(point2.X, point2.Y), new Vector2(ptCrc.X, ptCrc.Y), diameter * 0.5);
                Vector3 item2 = new Vector3(extendPosByDistanceDirection.X, extendPosByDistanceDirection.Y, point2.Z);
                list8.Add(new MachiningSpeedPoint(item2));
                Vector2 extendPosByDistanceDirection2 = DeviceHelper.GetExtendPosByDistanceDirection(new Vector2(point.X, point.Y), new Vector2(ptCrc.X, ptCrc.Y), diameter * 0.5);
                Vector3 item3 = new Vector3(extendPosByDistanceDirection2.X, extendPosByDistanceDirection2.Y, point.Z);
                list8.Insert(0, new MachiningSpeedPoint(item3, speedType, false));
            }
            List<MachiningSpeedPoint> list9 = new List<MachiningSpeedPoint>();
            foreach (MachiningSpeedPoint item4 in list8)
            {
                if (slotBase.OperatePlane == OperatePlaneFlags.右表面)
                {
                    // The hinge offset pushes each point further along the same direction as the
                    // depth on every side face.
                    list9.Add(new MachiningSpeedPoint(new Vector3(item4.Point.X, panelMinY + item4.Point.Z + num7, item4.Point.Y + zComp2), item4.SpeedType, item4.CanXYZGanged));
                }
                else if (slotBase.OperatePlane == OperatePlaneFlags.左表面)
                {
                    list9.Add(new MachiningSpeedPoint(new Vector3(item4.Point.X, panelMaxY - item4.Point.Z - num7, item4.Point.Y + zComp2), item4.SpeedType, item4.CanXYZGanged));
                }
                else if (slotBase.OperatePlane == OperatePlaneFlags.前表面)
                {
                    list9.Add(new MachiningSpeedPoint(new Vector3(panelMinX + item4.Point.Z + num7, item4.Point.X, item4.Point.Y + zComp2), item4.SpeedType, item4.CanXYZGanged));
                }
                else if (slotBase.OperatePlane == OperatePlaneFlags.后表面)
                {
                    list9.Add(new MachiningSpeedPoint(new Vector3(panelMaxX - item4.Point.Z - num7, item4.Point.X, item4.Point.Y + zComp2), item4.SpeedType, item4.CanXYZGanged));
                }
                else
                {
                    list9.Add(item4);
                }
            }
            return list9;
        }
        /// <summary>
        /// 获得线条的外面
        /// </summary>
        private static List<OperatePlaneFlags> GetOutFaceForSlot(CBaseSlot slotBase, double panelMaxX, double panelMinX, double panelMaxY, double panelMinY, double panelheight)
        {
            // num is half the slot width. A slot whose edge lands within 0.1 of a panel boundary
            // is treated as opening onto that face.
            double num = slotBase.Width * 0.5;
            List<OperatePlaneFlags> list = new List<OperatePlaneFlags>();
            if (slotBase.OperatePlane == OperatePlaneFlags.上表面 || slotBase.OperatePlane == OperatePlaneFlags.下表面)
            {
                if (MathHelper.IsEqual(slotBase.StartPoint.X, slotBase.EndPoint.X, 0.1))
                {
                    if (MathHelper.IsEqual(slotBase.StartPoint.X + num, panelMaxX, 0.1))
                    {
                        list.Add(OperatePlaneFlags.后表面);
                    }
                    if (MathHelper.IsEqual(slotBase.StartPoint.X - num, panelMinX, 0.1))
                    {
                        list.Add(OperatePlaneFlags.前表面);
                    }
                }
                else if (MathHelper.IsEqual(slotBase.StartPoint.Y, slotBase.EndPoint.Y, 0.1))
                {
                    if (MathHelper.IsEqual(slotBase.StartPoint.Y + num, panelMaxY, 0.1))
                    {
                        list.Add(OperatePlaneFlags.左表面);
                    }
                    if (MathHelper.IsEqual(slotBase.StartPoint.Y - num, panelMinY, 0.1))
                    {
                        list.Add(OperatePlaneFlags.右表面);
                    }
                }
            }
            else
            {
                  // For side slots, only the top and bottom faces are tested, against panelheight
                  // and zero.
                  if (MathHelper.IsEqual(slotBase.StartPoint.Z + num, panelheight, 0.1))
                {
                    list.Add(OperatePlaneFlags.上表面);
                }
                if (MathHelper.IsEqual(slotBase.StartPoint.Z - num, 0.0, 0.1))
                {
                    list.Add(OperatePlaneFlags.下表面);
                }
            }
            return list;
        }

        private static List<MachiningSpeedPoint> GetMachinePosForDepth(List<Vector3> machiningSpeedPoints, Model.GlobalProcessParamUtil paramStation, CBaseSlot slotBase, CTool slotTool, double panelheight, bool canReverse, bool advanceEnable = false, AdvanceSettingEntity advanceSetting = null)
        {
            List<MachiningSpeedPoint> list = new List<MachiningSpeedPoint>();
            List<Vector3> list2 = machiningSpeedPoints;
            // Only top and bottom slots count as not inner when the cut depth is chosen.
            bool isInnerSlot = true;
            if (slotBase.OperatePlane == OperatePlaneFlags.上表面 || slotBase.OperatePlane == OperatePlaneFlags.下表面)
            {
                isInnerSlot = false;
            }
            double num = 0.0;
            double cutDepthForTool = CommonPosUtil.GetCutDepthForTool(slotTool, paramStation, isInnerSlot, false, advanceEnable, advanceSetting);
            double newCutDeepth = cutDepthForTool;
            // FirstMachingDepth is honoured only when it is positive and below
            // SingleMaxMachingDepth. Otherwise the first step equals every other step.
            if (advanceEnable && advanceSetting != null && advanceSetting.FirstMachingDepth > 0.0 && advanceSetting.FirstMachingDepth < advanceSetting.SingleMaxMachingDepth)
            {
                newCutDeepth = advanceSetting.FirstMachingDepth;
            }

            double depth = slotBase.Depth;
            int num2 = 1;
            if (depth > newCutDeepth)
            {
                // The first step may use the shallower FirstMachingDepth, and every later step
                // uses the tool's cut depth. With depth 18, first step 5 and step 6: 1 + ceil(13 /
                // 6) = 4 levels at 5, 11, 17 and 18. The last level is clamped at line 344.
                num2 += (int)Math.Ceiling((depth - newCutDeepth) / cutDepthForTool);
            }
            for (int i = 0; i < num2; i++)
            {
                if (i == 0)
                {
                    num += newCutDeepth;
                }
                else
                {
                    num += cutDepthForTool;
                }
                if (num > depth)
                {
                    num = depth;
                }
                // On 上表面 the depth is measured down from the panel height. On every other plane it
                // is measured up from zero.
                Vector3 vector = (slotBase.OperatePlane == OperatePlaneFlags.上表面) ? new Vector3(0.0, 0.0, panelheight - num) : new Vector3(0.0, 0.0, num);
                // canReverse reverses the shared input list in place on every level after the
                // first, so a caller's list is changed by this call.
                if (canReverse && i > 0)
                {
                    list2.Reverse();
                }

                for (int j = 0; j < list2.Count; j++)
                {
                    if (j == 0)
                    {
                        // The first point of each depth level is LINE and the rest are LOAD. Every
                        // level therefore starts with a separate positioning move.
                        list.Add(new MachiningSpeedPoint(list2[j] + vector, SpeedType.LINE));
                    }
                    else
                    {
                        list.Add(new MachiningSpeedPoint(list2[j] + vector, SpeedType.LOAD));
                    }
                }
            }
            return list;
        }
    }
}
