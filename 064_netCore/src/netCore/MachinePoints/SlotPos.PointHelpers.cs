/*
 * Computes the points a slot cut is built from: the depth point, the safe point above it, the
 * offset for each step, and where a wide-slot cutter starts. Most point helpers take one of three
 * branches. A valid oblique normal means an inclined slot. A side object works on the Front, Back,
 * PanelLeft or other side faces. Anything else is cut from the top or bottom. Many results fill
 * only the coordinate along the depth axis and leave the others zero. GetMachiningSpeedPoints is
 * the public entry and hands off by machine type.
 */
using DrillService;
using netCore.Model;
using netDxf;
using netG;
using netHole;
using netModel;
using netModel.Attachment;
using netModel.Enum;
using netToolLib;
using System;
using System.Collections.Generic;
using System.Linq;


namespace netCore.MachinePoints
{
    public partial class SlotPos
    {
        /// <summary>
        /// 获取安全面的点
        /// </summary>
        /// <param name="cuttingDepthPoint"></param>
        /// <param name="cuttingDepth"></param>
        /// <param name="obliqueNormal"></param>
        /// <param name="Tool"></param>
        /// <param name="IsSideObject"></param>
        /// <returns></returns>
        private static Vector3 GetSafePlanePoint(Vector3 cuttingDepthPoint, double cuttingDepth, Vector3 obliqueNormal, CTool Tool, bool IsSideObject, OperatePlaneFlags curFace)
        {
            // Inclined slot: keep only the depth point's coordinates on axes where the normal has
            // a component, then move out along the normal by depth plus SafeDist. Example: normal
            // (0,0,1), depth point (10,20,5), depth 5, SafeDist 10 gives (0,0,5)+(0,0,15) =
            // (0,0,20).
            if (!Vector3.IsNaNOrZero(obliqueNormal))
            {
                return GetInclinedSlotBaseByObliqueNormal(obliqueNormal, cuttingDepthPoint) + obliqueNormal * (cuttingDepth + Tool.SafeDist);
            }
            else if (IsSideObject)
            {
                // Only the coordinate normal to the face is set, and it moves back out past the
                // depth point by depth plus SafeDist. Front goes toward smaller Y, Back toward
                // larger Y, PanelLeft toward smaller X. Any other face, PanelRight included, goes
                // toward larger X.
                switch (curFace)
                {
                    case OperatePlaneFlags.Front:
                        return new Vector3(0, cuttingDepthPoint.Y - cuttingDepth - Tool.SafeDist, 0);
                    case OperatePlaneFlags.Back:
                        return new Vector3(0, cuttingDepthPoint.Y + cuttingDepth + Tool.SafeDist, 0);
                    case OperatePlaneFlags.PanelLeft:
                        return new Vector3(cuttingDepthPoint.X - cuttingDepth - Tool.SafeDist, 0, 0);
                    default:
                        return new Vector3(cuttingDepthPoint.X + cuttingDepth + Tool.SafeDist, 0, 0);
                }
            }
            else
            {
                // Every non-Top face lowers Z and Top raises it. Example: Top on an 18 panel at
                // depth 5 has its depth point at Z 13, so SafeDist 10 gives 13+5+10 = 28, which is
                // panelHeight plus SafeDist.
                if (curFace != OperatePlaneFlags.Top)
                {
                    return new Vector3(0, 0, cuttingDepthPoint.Z - cuttingDepth - Tool.SafeDist);
                }
                else
                {
                    return new Vector3(0, 0, cuttingDepthPoint.Z + cuttingDepth + Tool.SafeDist);
                }
            }
        }

        /// <summary>
        /// 工艺合并或者沉头专用安全面计算
        /// </summary>
        /// <param name="position"></param>
        /// <param name="safePosition"></param>
        /// <param name="obliqueNormal"></param>
        /// <param name="IsSideObject"></param>
        /// <returns></returns>
        private static Vector3 GetSafePointForMerge(Vector3 position, Vector3 safePosition, Vector3 obliqueNormal, bool IsSideObject, OperatePlaneFlags curFace)
        {
            // In the oblique branch safePosition is added to position as an offset. In the other
            // branches it is read as absolute, and one of its axes replaces the matching axis of
            // position.
            if (!Vector3.IsNaNOrZero(obliqueNormal))
            {
                return position + safePosition;
            }
            else if (IsSideObject)
            {
                switch (curFace)
                {
                    case OperatePlaneFlags.Front:
                        // Front and Back both take Y from safePosition. PanelLeft and every other
                        // side face take X.
                        return new Vector3(position.X, safePosition.Y, position.Z);
                    case OperatePlaneFlags.Back:
                        return new Vector3(position.X, safePosition.Y, position.Z);
                    case OperatePlaneFlags.PanelLeft:
                        return new Vector3(safePosition.X, position.Y, position.Z);
                    default:
                        return new Vector3(safePosition.X, position.Y, position.Z);
                }
            }
            else
            {
                // Top or bottom work keeps the XY of the point and lifts only Z to the safe
                // height.
                return new Vector3(position.X, position.Y, safePosition.Z);
            }
        }

        /// <summary>
        /// 切割点位
        /// </summary>
        /// <param name="cuttingDepth"></param>
        /// <param name="obliqueNormal"></param>
        /// <param name="Tool"></param>
        /// <param name="startPoint"></param>
        /// <param name="IsSideObject"></param>
        /// <param name="curFace"></param>
        /// <param name="panelHeight"></param>
        /// <returns></returns>
        private static Vector3 GetCuttingDepthPoint(double cuttingDepth, Vector3 obliqueNormal, CTool Tool, Vector3 startPoint, bool IsSideObject, OperatePlaneFlags curFace, double panelHeight)
        {
            // Works out where the cut bottom lies, along the same axis the safe-plane helper later
            // backs out along.
            if (!Vector3.IsNaNOrZero(obliqueNormal))
            {
                // For a Dowel tool, each axis of the normal is turned into a 0/1 mask, and the
                // start point is masked before the depth offset is added. Example: normal
                // (0,0.707,0.707) gives mask (0,1,1), so the start X is dropped.
                if (Tool.ToolType == VisualType.Dowel.ToString())
                {
                    double x = Math.Abs(obliqueNormal.X) < 0.1 ? 0 : 1;
                    double y = Math.Abs(obliqueNormal.Y) < 0.1 ? 0 : 1;
                    double z = Math.Abs(obliqueNormal.Z) < 0.1 ? 0 : 1;
                    Vector3 temp2 = new Vector3(x, y, z);
                    return startPoint * temp2 + (-obliqueNormal * cuttingDepth);
                }
                else
                {
                    // Other tools get only the offset -normal*depth, with no start-point part.
                    return (-obliqueNormal * cuttingDepth);
                }
            }
            else if (IsSideObject)
            {
                // Moves into the panel, the opposite way to GetSafePlanePoint. Example: Front with
                // start Y 0 and depth 5 gives Y 5. The safe plane then sits at 5-5-SafeDist, which
                // is SafeDist outside the start face.
                switch (curFace)
                {
                    case OperatePlaneFlags.Front:
                        return new Vector3(0, startPoint.Y + cuttingDepth, 0);
                    case OperatePlaneFlags.Back:
                        return new Vector3(0, startPoint.Y - cuttingDepth, 0);
                    case OperatePlaneFlags.PanelLeft:
                        return new Vector3(startPoint.X + cuttingDepth, 0, 0);
                    default:
                        return new Vector3(startPoint.X - cuttingDepth, 0, 0);
                }
            }
            else
            {
                // Non-Top faces measure depth up from Z 0. Top measures down from panelHeight, so
                // a depth of 5 on an 18 panel gives Z 13.
                if (curFace != OperatePlaneFlags.Top)
                {
                    return new Vector3(0, 0, cuttingDepth);
                }
                else
                {
                    return new Vector3(0, 0, panelHeight - cuttingDepth);
                }
            }
        }

        /// <summary>
        /// 切出下一个点（深）
        /// </summary>
        /// <param name="perCuttingLength"></param>
        /// <param name="i"></param>
        /// <param name="isMintoMaxForUpDown"></param>
        /// <param name="isHorByX"></param>
        /// <param name="obliqueNormal"></param>
        /// <param name="obliqueZPlusNormal"></param>
        /// <param name="IsSideObject"></param>
        /// <returns></returns>
        private static Vector3 GetMovePoint(double perCuttingLength, int i, bool isMintoMaxForUpDown, bool isHorByX, Vector3 obliqueNormal, Vector3 obliqueZPlusNormal, bool IsSideObject)
        {
            // Offset for pass i, linear in i, so i = 0 gives the zero vector. Inclined slots step
            // along obliqueZPlusNormal, and side objects step in Z.
            if (!Vector3.IsNaNOrZero(obliqueNormal))
            {
                return obliqueZPlusNormal * perCuttingLength * i;
            }
            else if (IsSideObject)
            {
                return new Vector3(0, 0, perCuttingLength * i);
            }
            else
            {
                // A face slot running along X steps across in Y, otherwise across in X.
                // isMintoMaxForUpDown picks the sign: perCuttingLength 3, i 2 and false give -6.
                int direction = isMintoMaxForUpDown ? 1 : -1;
                if (isHorByX)
                {
                    return new Vector3(0, direction * perCuttingLength * i, 0);
                }
                else
                {
                    return new Vector3(direction * perCuttingLength * i, 0, 0);
                }
            }
        }

        /// <summary>
        /// 获取开槽时切槽刀的偏移向量
        /// </summary>
        /// <param name="isHorByX"></param>
        /// <param name="upDownSlotPanelEdgeSideFace"></param>
        /// <returns></returns>
        private static bool GetSlotCutToolOffsetDirection(bool isHorByX, OperatePlaneFlags upDownSlotPanelEdgeSideFace, GlobalProcessParamUtil paramStation)
        {
            // True means the cutter is compensated from the minimum side. It stays true unless a
            // case below clears it.
            bool isCompensation = true;
            if (isHorByX)
            {
                // With no edge face given, the global feed order decides: 1 gives true, 2 gives
                // false, and any other value keeps true.
                if (upDownSlotPanelEdgeSideFace == default(OperatePlaneFlags))
                {
                    if (paramStation.XDirectionWideSlotYAxisFeedOrder == 1)
                    {
                        isCompensation = true;
                    }
                    else if (paramStation.XDirectionWideSlotYAxisFeedOrder == 2)
                    {
                        isCompensation = false;
                    }
                }
                else if (upDownSlotPanelEdgeSideFace == OperatePlaneFlags.Back)
                {
                    isCompensation = false;
                }
            }
            else
            {
                if (upDownSlotPanelEdgeSideFace == default(OperatePlaneFlags))
                {
                    if (paramStation.YDirectionWideSlotXAxisFeedOrder == 1)
                    {
                        isCompensation = true;
                    }
                    else if (paramStation.YDirectionWideSlotXAxisFeedOrder == 2)
                    {
                        isCompensation = false;
                    }
                }
                else if (upDownSlotPanelEdgeSideFace == OperatePlaneFlags.PanelRight)
                {
                    isCompensation = false;
                }
            }

            return isCompensation;
        }

        /// <summary>
        /// 炉内门拉手开槽获取刀具的送刀方式：，
        /// </summary>
        /// <param name="paramStation"></param>
        /// <param name="camParam"></param>
        /// <returns></returns>
        private static int GetDoorStraightenerSingleSideFeedMethod(GlobalProcessParamUtil paramStation, CDoorStraightenerParam camParam)
        {
            // A negative door-straightener value means it is unset, so the global station setting
            // is used.
            if (camParam.SingleSideStraighterSlotFeedMethod < 0)
            {
                return paramStation.SingleSideStraighterSlotFeedMethod;
            }
            else
            {
                return camParam.SingleSideStraighterSlotFeedMethod;
            }
        }
        /// <summary>
        /// 根据斜刀向量获取斜槽底面的一个点
        /// </summary>
        /// <param name="obliqueNormal"></param>
        /// <param name="surfacePtV"></param>
        /// <returns></returns>
        private static Vector3 GetInclinedSlotBaseByObliqueNormal(Vector3 obliqueNormal, Vector3 surfacePtV)
        {
            // A NaN or zero normal has no inclined base, so the surface point is returned
            // unchanged.
            if (Vector3.IsNaNOrZero(obliqueNormal))
            {
                return surfacePtV;
            }
            Vector3 basePt = Vector3.Zero;
            // Each axis where the normal's component exceeds 0.0001 keeps the surface point's
            // coordinate. The other axes stay zero.
            if (Math.Abs(obliqueNormal.X) > 0.0001f)
            {
                basePt.X = surfacePtV.X;
            }

            if (Math.Abs(obliqueNormal.Y) > 0.0001f)
            {
                basePt.Y = surfacePtV.Y;
            }

            if (Math.Abs(obliqueNormal.Z) > 0.0001f)
            {
                basePt.Z = surfacePtV.Z;
            }
            return basePt;
        }

        private static double GetSlotCutToolOffsetBaseCoor(bool isHorByX, CTool Tool, GlobalProcessParamUtil paramStation, double YMin, double YMax, double XMin, double XMax)
        {
            // Centre coordinate of the first cutter pass, one radius in from the slot edge. Feed
            // order 2 starts from the maximum edge, and 1 or any other value from the minimum.
            // Example: YMin 100 and diameter 6 give 103.
            double basecoor = 0;
            var toolRadius = Tool.Diameter / 2;
            if (isHorByX)
            {
                if (paramStation.XDirectionWideSlotYAxisFeedOrder == 1)
                {
                    basecoor = YMin + toolRadius;
                }
                else if (paramStation.XDirectionWideSlotYAxisFeedOrder == 2)
                {
                    basecoor = YMax - toolRadius;
                }
                else
                {
                    basecoor = YMin + toolRadius;
                }
            }
            else
            {
                if (paramStation.YDirectionWideSlotXAxisFeedOrder == 1)
                {
                    basecoor = XMin + toolRadius;
                }
                else if (paramStation.YDirectionWideSlotXAxisFeedOrder == 2)
                {
                    basecoor = XMax - toolRadius;
                }
                else
                {
                    basecoor = XMin + toolRadius;
                }
            }

            return basecoor;
        }

        /// <summary> 让孔后开长槽完全切开 </summary>
        /// <param name="toolRadius"></param>
        /// <param name="slotLen"></param>
        /// <param name="slotWidth"></param>
        /// <param name="paramStation"></param>
        /// <param name="curFace"></param>
        /// <param name="tool"></param>
        /// <returns></returns>
        private static double GetInnerStartEndDistance(double toolRadius, double slotLen, double slotWidth, GlobalProcessParamUtil paramStation, OperatePlaneFlags curFace, CTool tool)
        {
            // Returns how far the tool centre stays in from each slot end. The full radius keeps
            // the cut inside the slot, and less lets the cut run past the ends. Mode 0 never
            // extends. Mode 2 skips side faces and mode 3 skips Top/Buttom. Other values and faces
            // fall through.
            if (paramStation.IsSlotNeedExpansion == 0) //无论什么情况下都不扩展
            {
                return toolRadius;
            }
            else if (paramStation.IsSlotNeedExpansion == 2)  //垂直侧槽不扩展
            {
                if (curFace == OperatePlaneFlags.Front || curFace == OperatePlaneFlags.Back || curFace == OperatePlaneFlags.PanelLeft || curFace == OperatePlaneFlags.PanelRight)
                {
                    return toolRadius;
                }
            }
            if (paramStation.IsSlotNeedExpansion == 3)  //平面槽不扩展 
            {
                if (curFace == OperatePlaneFlags.Top || curFace == OperatePlaneFlags.Buttom)
                {
                    return toolRadius;
                }
            }

            // If IsSlotExpansionRadius is set, the distance is 0 and the centre reaches the end,
            // so the cut extends one radius past it. Otherwise non-Dowel tools start at the full
            // radius.
            var distance = (!paramStation.IsSlotExpansionRadius && tool.ToolType != VisualType.Dowel.ToString()) ? toolRadius : 0;

            // Without radius expansion, the custom distance is clamped to 0..50 and taken off the
            // radius. This replaces the value above, Dowel tools included. Example: radius 4 with
            // custom 2 gives 2.
            if (!paramStation.IsSlotExpansionRadius)//按自定义输出槽头槽尾扩展距离
            {
                distance = toolRadius - Math.Min(Math.Max(paramStation.SlotExpansionCustomDistance, 0), 50);
            }

            // A slot no longer than the length threshold (+0.1) and wider than the width threshold
            // (-0.1) is not extended, whichever mode is set.
            if ((slotLen < paramStation.SlotLengthForNoSlotExpansion + 0.1) && (slotWidth > paramStation.SlotWidthForNoSlotExpansion - 0.1))//是否开孔后亲亲1mm槽不让扩张
            {
                distance = toolRadius;
            }

            // Both ends use the distance, so twice it must fit in the slot length. Example: radius
            // 4 in a slot of length 7.9 needs 8 and throws CannotFindToolForShortLen.
            if (distance * 2 > slotLen + 0.00005)
            {
                throw new CamException(netModel.Tips.CTips.CannotFindToolForShortLen, "");
            }
            return distance;
        }

        public static List<MachiningSpeedPoint> GetMachiningSpeedPoints(CBaseSlot slotBase, double panelMaxX, double panelMinX, double panelMaxY, double panelMinY, GlobalProcessParamUtil paramStation, double panelHeight, CTool slotTool, CamObjectMachineType machinetype, BaseCamObject SourceObject = null, bool advanceEnable = false, AdvanceSettingEntity advanceSetting = null)
        {
            // Default machining and EdgeMachining each go to their own builder, and only the edge
            // builder receives the advance settings. Any other machine type gets an empty list.
            if (machinetype == CamObjectMachineType.Default)
            {
                return GetMachiningSpeedPointsInner(slotBase, panelMaxX, panelMinX, panelMaxY, panelMinY, paramStation, panelHeight, slotTool, SourceObject);
            }
            else if (machinetype == CamObjectMachineType.EdgeMachining)
            {
                return GetMachiningSpeedPointsFormEdge(slotBase, panelMaxX, panelMinX, panelMaxY, panelMinY, paramStation, panelHeight, slotTool, SourceObject, advanceEnable, advanceSetting);
            }
            return new List<MachiningSpeedPoint>();
        }
    }

}
