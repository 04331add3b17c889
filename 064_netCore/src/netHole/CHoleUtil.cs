/*
 * Static helpers that prepare a panel's holes for machining. One group maps an operate face or a
 * face number to a unit normal. Another splits a through hole into two blind halves drilled from
 * opposite faces and tags the halves with identifiers. Others test whether a hole lies inside
 * another hole or a slot, sort holes into rotation penalty categories that GetDebuctVal totals
 * through GetScoresHoles, and check output settings and tool availability in the CanMaching
 * methods and RemoveHoleInNoMaching. Several methods write back into the holes they receive:
 * identifiers, child lists, tool numbers, status messages and flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using netDxf;
using netHoleModel;
using netToolLib;
using netHole;
using netModel;
using netModel.Enum;
using netModel.Attachment;
using netModel.Param;
using netModel.netG;
using DrillService;
using netG;
using netCore;
using netCore.netMap;
using netCore.Model;
using netCore.Util;
using netModel.netHole;
using MapGObj = netCore.MapGObj;

namespace netHole
{
    /// <summary>
    /// All members are static and the class declares no fields. Callers pass in the panel, holes
    /// and parameter object, and some members also read static tables such as CTool.Tools and
    /// DustCoverObjTypeDic.
    /// </summary>
    public class CHoleUtil
    {
        /// <summary>
        /// 根据操作面将法向量单位化
        /// </summary>
        /// <param name="operatePlane"></param>
        /// <returns></returns>
        public static Vector3 ConvertToEntityObjectNoraml(OperatePlaneFlags operatePlane)
        {
            // The starting value is +Z, so Front, ThroughTop and any face not listed in the switch
            // all come out as +Z.
            Vector3 ret = Vector3.UnitZ;

            // Top and Bottom map to -Y and +Y, Left and Right to -X and +X, and ThroughBottom to
            // -Z. GetNormalVecFromSpecialSlot uses the opposite signs for the four side faces, so
            // the two methods can't stand in for each other.
            switch (operatePlane)
            {
                case OperatePlaneFlags.Top:
                    ret = -Vector3.UnitY;
                    break;
                case OperatePlaneFlags.Bottom:
                    ret = Vector3.UnitY;
                    break;
                case OperatePlaneFlags.Left:
                    ret = -Vector3.UnitX;
                    break;
                case OperatePlaneFlags.Right:
                    ret = Vector3.UnitX;
                    break;
                case OperatePlaneFlags.ThroughBottom:
                    ret = -Vector3.UnitZ;
                    break;
                case OperatePlaneFlags.Front:
                default:
                    ret = Vector3.UnitZ;
                    break;
            }
            return ret;
        }

        /// <summary>
        /// 专用槽为了需要特殊处理面
        /// </summary>
        public static Vector3 GetNormalVecFromSpecialSlot(OperatePlaneFlags operatePlane)
        {
            // Pairs each face with the same axis as ConvertToEntityObjectNoraml, but flips the
            // sign for Top, Bottom, Left and Right (Top gives +Y here and -Y there). ThroughBottom
            // still gives -Z, and every other face gives +Z.
            Vector3 ret = Vector3.UnitZ;

            switch (operatePlane)
            {
                case OperatePlaneFlags.Top:
                    ret = Vector3.UnitY;
                    break;
                case OperatePlaneFlags.Bottom:
                    ret = -Vector3.UnitY;
                    break;
                case OperatePlaneFlags.Left:
                    ret = Vector3.UnitX;
                    break;
                case OperatePlaneFlags.Right:
                    ret = -Vector3.UnitX;
                    break;
                case OperatePlaneFlags.ThroughBottom:
                    ret = -Vector3.UnitZ;
                    break;
                case OperatePlaneFlags.Front:
                    ret = Vector3.UnitZ;
                    break;
                default:
                    ret = Vector3.UnitZ;
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Maps a numeric face id to a unit normal: 1 gives +Y, 2 gives -Y, 3 gives +X, 4 gives -X
        /// and 6 gives -Z. 5, 0 and any other number give +Z.
        /// </summary>
        public static Vector3 ConvertNumberToEntityObjectNoraml(int faceId)
        {
            Vector3 ret = Vector3.UnitZ;

            switch (faceId)
            {
                case 1:
                    ret = Vector3.UnitY;
                    break;
                case 2:
                    ret = -Vector3.UnitY;
                    break;
                case 3:
                    ret = Vector3.UnitX;
                    break;
                case 4:
                    ret = -Vector3.UnitX;
                    break;
                case 6:
                    ret = -Vector3.UnitZ;
                    break;
                case 5:
                default:
                    ret = Vector3.UnitZ;
                    break;
            }
            return ret;
        }

        /// <summary>
        /// 判断是否为通孔
        /// </summary>
        /// <param name="cadHole"></param>
        /// <param name="panel"></param>
        /// <param name="paramStation"></param>
        /// <returns></returns>
        static bool IsThroughHole(CBaseHole cadHole, CBasePanel panel, GlobalProcessParamUtil paramStation)
        {
            // A hole counts as through when its type is UnRecognized and its depth reaches the
            // panel thickness within 0.00005; the sign of Thickness is ignored. Example: thickness
            // 18 gives a threshold of 17.99995, so depth 18 or 17.99996 qualifies and 17.9 does
            // not.
            if (cadHole.HoleType == HoleTypeFlags.UnRecognized &&
                cadHole.Depth >= System.Math.Abs(panel.Thickness) - 0.00005)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Applies the same through-hole test as IsThroughHole, but returns true only when the
        /// station has IsThroughHolePart set. ThroughHoleDisintergrateForDoor uses it to decide
        /// whether to split.
        /// </summary>
        public static bool NeedSplitHoleForDoor(CBaseHole cadHole, CBasePanel panel, GlobalProcessParamUtil paramStation)
        {
            if (paramStation.IsThroughHolePart && cadHole.HoleType == HoleTypeFlags.UnRecognized &&
                cadHole.Depth >= System.Math.Abs(panel.Thickness) - 0.00005)
            {
                return true;
            }
            return false;
        }
        #region 打通孔分解
        /// <summary>
        /// 通孔分解为上下两个盲孔
        /// </summary>
        /// <param name="cadHole"></param>
        /// <param name="panel"></param>
        /// <param name="paramStation"></param>
        /// <returns></returns>
        public static List<CBaseHole> ThroughHoleDisintergrate(CBaseHole cadHole, CBasePanel panel, GlobalProcessParamUtil paramStation)
        {
            List<CBaseHole> ret = new List<CBaseHole>();
            // Stays false for any hole that isn't through. Such holes come back as a one-element
            // list holding the caller's own instance.
            bool isSplited = false;
            if (IsThroughHole(cadHole, panel, paramStation))
            {
                // With IsThroughHolePart set, a hole that needs milling for this panel width, face
                // and diameter is split only when IsThroughSlotMilling is on. A drillable hole is
                // split by default.
                if (paramStation.IsThroughHolePart)
                {
                    if (DeviceHelper.PanelHoleNeedToolMilling(paramStation, panel.Width, cadHole.OperatePlane, cadHole.Diameter))
                    {
                        if (paramStation.IsThroughSlotMilling)
                        {
                            isSplited = true;
                        }
                    }
                    else
                    {
                        // Drillable through holes are split unless one of the matching drill tools
                        // below can take the hole in one pass.
                        isSplited = true;
                        // A candidate is a drill tool on the hole's face whose MachingDepth
                        // exceeds the hole depth and whose diameter matches within 0.1. Any
                        // candidate whose number is a key of ThroughHoleToolNumberAndHeadLength
                        // cancels the split.
                        List<CTool> existsTools = DeviceHelper.GetAvailableTools(false, paramStation).FindAll(t => t.OperatePlane == cadHole.OperatePlane
                            && t.MachingDepth > cadHole.Depth && GeoMathUtil.CompareDouble(t.Diameter, cadHole.Diameter, 0.1)
                            && DeviceHelper.IsDrillHoleTool(t.ToolType, cadHole.OperatePlane));
                        if (existsTools != null)
                        {
                            foreach (CTool tool in existsTools)
                            {
                                if (paramStation.ThroughHoleToolNumberAndHeadLength.ContainsKey(tool.Number))
                                {
                                    isSplited = false;
                                    break;
                                }
                            }
                        }


                    }
                }
                else
                {
                    // Without IsThroughHolePart the rule is stricter. The hole is split only if at
                    // least one candidate exists and none of them is listed in
                    // ThroughHoleToolNumberAndHeadLength. With no candidate at all the hole stays
                    // whole, whereas the branch above splits in that case.
                    List<CTool> existsTools = DeviceHelper.GetAvailableTools(false, paramStation).FindAll(t => t.OperatePlane == cadHole.OperatePlane
                      && t.MachingDepth > cadHole.Depth && GeoMathUtil.CompareDouble(t.Diameter, cadHole.Diameter, 0.1)
                      && DeviceHelper.IsDrillHoleTool(t.ToolType, cadHole.OperatePlane));
                    if (existsTools != null && existsTools.Count > 0)
                    {
                        isSplited = true;
                        foreach (CTool tool in existsTools)
                        {
                            if (paramStation.ThroughHoleToolNumberAndHeadLength.ContainsKey(tool.Number))
                            {
                                isSplited = false;
                                break;
                            }
                        }
                    }
                }
            }
            if (isSplited)
            {
                // Both halves are deep copies, so the caller's hole keeps its values apart from
                // GuIdCodeDown. The top copy keeps the original GuIdCode.
                CBaseHole cadHoleTop = ObjectHelper.DeepCopy(cadHole);
                CBaseHole cadHoleBottom = ObjectHelper.DeepCopy(cadHole);
                // Each half gets half the thickness plus ThroughHoleAddDepth, so the two overlap
                // in the middle. Example: thickness 18 with an added depth of 0.1 gives two holes
                // 9.1 deep that overlap by 0.2.
                cadHoleTop.Depth = System.Math.Abs(panel.Thickness) / 2 + paramStation.ThroughHoleAddDepth; //为了在板上多钻0.1预防有些板无倒角
                cadHoleTop.OperatePlane = OperatePlaneFlags.ThroughTop;
                // The top half starts at Z 0 on ThroughTop and the bottom half at Z equal to
                // Thickness on ThroughBottom, so each is drilled from its own face.
                cadHoleTop.CenterPoint.Z = 0;
                cadHoleBottom.Depth = System.Math.Abs(panel.Thickness) / 2 + paramStation.ThroughHoleAddDepth;//为了在板上多钻0.1预防有些板无倒角
                cadHoleBottom.OperatePlane = OperatePlaneFlags.ThroughBottom;
                cadHoleBottom.CenterPoint.Z = panel.Thickness;
                // The bottom half needs its own identifier. It gets a fresh GUID in 32-digit "N"
                // format unless the input already carries GuIdCodeDown.
                cadHoleBottom.GuIdCode = System.Guid.NewGuid().ToString("N");
                if (!string.IsNullOrEmpty(cadHole.GuIdCodeDown))
                {
                    cadHoleBottom.GuIdCode = cadHole.GuIdCodeDown;
                }
                else
                {
                    // Storing the new id on the input means a later split of the same hole reuses
                    // it, so the bottom half keeps one identifier across calls.
                    cadHole.GuIdCodeDown = cadHoleBottom.GuIdCode;
                }
                ret.Add(cadHoleTop);
                ret.Add(cadHoleBottom);
            }
            else
            {
                // An unsplit hole is returned as the same object, not a copy, so changes to it
                // reach the caller's panel.
                ret.Add(cadHole);
            }
            return ret;
        }

        /// <summary>
        /// 封闭门板 分解为两个盲孔
        /// </summary>
        /// <param name="cadHole"></param>
        /// <param name="panel"></param>
        /// <param name="paramStation"></param>
        /// <returns></returns>
        public static List<CBaseHole> ThroughHoleDisintergrateForDoor(CBaseHole cadHole, CBasePanel panel, GlobalProcessParamUtil paramStation)
        {
            // Children are cleared before the deep copies so the halves carry no nested children.
            // A hole that isn't split also ends with HoleChildren null.
            cadHole.HoleChildren = null;
            List<CBaseHole> ret = new List<CBaseHole>();
            if (NeedSplitHoleForDoor(cadHole, panel, paramStation))
            {
                cadHole.HoleChildren = null;
                CBaseHole cadHoleTop = ObjectHelper.DeepCopy(cadHole);
                CBaseHole cadHoleBottom = ObjectHelper.DeepCopy(cadHole);
                cadHoleTop.Depth = System.Math.Abs(panel.Thickness) / 2 + paramStation.ThroughHoleAddDepth; //为了在板上多钻0.1预防有些板无倒角
                cadHoleTop.OperatePlane = OperatePlaneFlags.ThroughTop;
                cadHoleTop.MachineStyle = MachineStyleEnum.TopCutDoorWall;
                cadHoleTop.CenterPoint.Z = 0;
                // Both halves point back to the original through ParentGuIdCode and keep its
                // ParentMainGuIdCode.
                cadHoleTop.ParentGuIdCode = cadHole.GuIdCode;
                cadHoleTop.ParentMainGuIdCode = cadHole.ParentMainGuIdCode;
                // The top half reuses the original's GuIdCode by default. If the panel's
                // CamMachingSort holds an entry for this main id, this parent id and
                // TopCutDoorWall, that entry's SubMachingId is used instead.
                string holeGuidTop = cadHole.GuIdCode;
                List<MachingSortEntity> camMachingSort = new List<MachingSortEntity>();
                // A null CamMachingSort is treated as an empty list, so only the default ids
                // apply.
                if (panel.CamMachingSort != null)
                {
                    camMachingSort = panel.CamMachingSort;
                }
                if (camMachingSort.Count > 0 && camMachingSort.Exists(o => o.BaseMachingId == cadHole.ParentMainGuIdCode
                    && o.ParentMachingId == cadHole.GuIdCode && o.MachineStyle == MachineStyleEnum.TopCutDoorWall))
                {
                    // FirstOrDefault can't return null here, because Exists has just confirmed a
                    // match on the same conditions.
                    holeGuidTop = camMachingSort.FirstOrDefault(o => o.BaseMachingId == cadHole.ParentMainGuIdCode
                    && o.ParentMachingId == cadHole.GuIdCode && o.MachineStyle == MachineStyleEnum.TopCutDoorWall).SubMachingId;
                }
                cadHoleTop.GuIdCode = holeGuidTop;
                cadHoleBottom.Depth = System.Math.Abs(panel.Thickness) / 2 + paramStation.ThroughHoleAddDepth;//为了在板上多钻0.1预防有些板无倒角
                cadHoleBottom.OperatePlane = OperatePlaneFlags.ThroughBottom;
                cadHoleBottom.MachineStyle = MachineStyleEnum.BottomCutDoorWall;
                cadHoleBottom.CenterPoint.Z = panel.Thickness;
                cadHoleBottom.ParentGuIdCode = cadHole.GuIdCode;
                cadHoleBottom.ParentMainGuIdCode = cadHole.ParentMainGuIdCode;
                // The bottom id is chosen in this order: a matching BottomCutDoorWall entry in
                // CamMachingSort, then an existing GuIdCodeDown, then a fresh GUID.
                string holeGuidBottom = Guid.NewGuid().ToString("N");
                if (!string.IsNullOrEmpty(cadHole.GuIdCodeDown))
                {
                    holeGuidBottom = cadHole.GuIdCodeDown;
                }
                if (camMachingSort.Count > 0 && camMachingSort.Exists(o => o.BaseMachingId == cadHole.ParentMainGuIdCode
                    && o.ParentMachingId == cadHole.GuIdCode && o.MachineStyle == MachineStyleEnum.BottomCutDoorWall))
                {
                    holeGuidBottom = camMachingSort.FirstOrDefault(o => o.BaseMachingId == cadHole.ParentMainGuIdCode
                    && o.ParentMachingId == cadHole.GuIdCode && o.MachineStyle == MachineStyleEnum.BottomCutDoorWall).SubMachingId;
                }
                cadHoleBottom.GuIdCode = holeGuidBottom;
                // Unlike ThroughHoleDisintergrate, GuIdCodeDown is overwritten on every split, so
                // it always names the bottom half just built.
                cadHole.GuIdCodeDown = cadHoleBottom.GuIdCode;
                ret.Add(cadHoleTop);
                ret.Add(cadHoleBottom);
                // HoleChildren holds the same two instances that are returned, so later edits to
                // the returned halves show through the parent.
                cadHole.HoleChildren = new List<CBaseHole>();
                cadHole.HoleChildren.AddRange(ret);
            }
            else
            {
                ret.Add(cadHole);
            }
            return ret;
        }

        #endregion

        #region 孔在孔里判断
        /// <summary>
        /// 孔在孔里判断
        /// </summary>
        /// <param name="hole"></param>
        /// <param name="holeCampare"></param>
        /// <param name="panelThickness"></param>
        /// <returns></returns>
        public static bool IsHoleInHole(CBaseHole hole, CBaseHole holeCampare, double panelThickness)
        {
            // A hole that is unprocessed is never reported as contained, and never as a container.
            if (hole.IsUnprocessed || holeCampare.IsUnprocessed)
            {
                return false;
            }
            // Centre distance in 3D, used in the same-face case further down.
            double distance = (hole.CenterPoint - holeCampare.CenterPoint).Modulus();
            // Holes on different faces can only nest when both are vertical (ThroughTop or
            // ThroughBottom). Every other face mismatch returns false.
            if (hole.OperatePlane != holeCampare.OperatePlane)
            {
                if (hole.OperatePlane == OperatePlaneFlags.ThroughTop || hole.OperatePlane == OperatePlaneFlags.ThroughBottom)
                {
                    if (holeCampare.OperatePlane == OperatePlaneFlags.ThroughTop || holeCampare.OperatePlane == OperatePlaneFlags.ThroughBottom)
                    {
                        // For a vertical pair only the XY distance counts, so a difference in Z
                        // between the two faces does not prevent a match.
                        distance = Vector2.Distance(new Vector2(hole.CenterPoint.X, hole.CenterPoint.Y), new Vector2(holeCampare.CenterPoint.X, holeCampare.CenterPoint.Y));
                        // Three conditions must hold: the inner circle fits within the outer, the
                        // outer hole is within 0.1 of the panel thickness in depth, and the inner
                        // hole is no deeper than the outer plus 0.1. Example: outer diameter 35
                        // and inner 5 allow up to 15.00005 between centres. If the inner hole is
                        // the wider one, the bound goes negative and no real offset passes.
                        if (distance <= (holeCampare.Diameter - hole.Diameter) / 2 + 0.00005
                    && holeCampare.Depth > panelThickness - 0.1
                    && hole.Depth < holeCampare.Depth + 0.1)
                        {
                            return true;
                        }
                    }

                }

                return false;
            }

            // On the same face, the inner hole may be neither deeper nor wider than the other.
            if (hole.Depth > holeCampare.Depth || hole.Diameter > holeCampare.Diameter)
            {
                return false;
            }
            // Containment uses a 0.00005 tolerance. Diameters 10 and 5 allow 2.50005 between
            // centres, so an offset of 2.5 passes and 2.6 fails.
            if (distance <= (holeCampare.Diameter - hole.Diameter) / 2 + 0.00005)
            {
                return true;
            }
            return false;
        }
        #endregion

        #region 孔在槽里判断

        /// <summary>
        /// 孔在槽里判断
        /// </summary>
        /// <param name="hole"></param>
        /// <param name="slot"></param>
        /// <returns></returns>
        public static bool IsHoleInSlot(CBaseHole hole, CBaseSlot slot)
        {
            // Follows the same unprocessed rule as IsHoleInHole.
            if (hole.IsUnprocessed || slot.IsUnprocessed)
            {
                return false;
            }

            // The hole must be on the slot's face and no deeper than the slot.
            if (hole.OperatePlane != slot.OperatePlane || hole.Depth > slot.Depth)
            {
                return false;
            }
            // The hole is treated as its square bounding box, with sides equal to its diameter, on
            // two axes that start as X and Y.
            double ptValueMin1 = hole.CenterPoint.X - hole.Diameter * 0.5;
            double ptValueMax1 = hole.CenterPoint.X + hole.Diameter * 0.5;
            double ptValueMin2 = hole.CenterPoint.Y - hole.Diameter * 0.5;
            double ptValueMax2 = hole.CenterPoint.Y + hole.Diameter * 0.5;
            // The default slot box is for a slot running along X. X spans between the two end
            // points, and Y is the start point's Y plus or minus half the width, so only
            // StartPoint sets the cross-axis position.
            double valueMin1 = Math.Min(slot.StartPoint.X, slot.EndPoint.X);
            double valueMax1 = Math.Max(slot.StartPoint.X, slot.EndPoint.X);
            double valueMin2 = slot.StartPoint.Y - slot.Width * 0.5;
            double valueMax2 = slot.StartPoint.Y + slot.Width * 0.5;
            // A vertical slot swaps the roles. X becomes the start X plus or minus half the width,
            // and Y spans between the end points.
            if (slot.SlotType == SlotTypeFlags.Vertical)//竖槽
            {
                valueMin1 = slot.StartPoint.X - slot.Width * 0.5;
                valueMax1 = slot.StartPoint.X + slot.Width * 0.5;
                valueMin2 = Math.Min(slot.StartPoint.Y, slot.EndPoint.Y);
                valueMax2 = Math.Max(slot.StartPoint.Y, slot.EndPoint.Y);
            }
            // For Top and Bottom holes Z replaces Y, and for Left and Right holes Z replaces X. In
            // both cases the slot's Z band is its start Z plus or minus half the width. Any other
            // face keeps X and Y.
            switch (hole.OperatePlane)
            {
                case OperatePlaneFlags.Top:
                case OperatePlaneFlags.Bottom:
                    ptValueMin2 = hole.CenterPoint.Z - hole.Diameter * 0.5;
                    ptValueMax2 = hole.CenterPoint.Z + hole.Diameter * 0.5;
                    valueMin2 = slot.StartPoint.Z - slot.Width * 0.5;
                    valueMax2 = slot.StartPoint.Z + slot.Width * 0.5;
                    break;
                case OperatePlaneFlags.Left:
                case OperatePlaneFlags.Right:
                    ptValueMin1 = hole.CenterPoint.Z - hole.Diameter * 0.5;
                    ptValueMax1 = hole.CenterPoint.Z + hole.Diameter * 0.5;
                    valueMin1 = slot.StartPoint.Z - slot.Width * 0.5;
                    valueMax1 = slot.StartPoint.Z + slot.Width * 0.5;
                    break;
                default:
                    break;
            }

            // All four box edges must lie within the slot box. Example: a slot along X from 0 to
            // 100 at Y 50 with width 10 spans Y 45 to 55. A hole at (20, 50) with diameter 8 spans
            // X 16 to 24 and Y 46 to 54, so it counts as inside.
            if (CommonHelper.IsValueInRange(ptValueMin1, valueMin1, valueMax1) &&
                    CommonHelper.IsValueInRange(ptValueMax1, valueMin1, valueMax1) &&
                    CommonHelper.IsValueInRange(ptValueMin2, valueMin2, valueMax2) &&
                    CommonHelper.IsValueInRange(ptValueMax2, valueMin2, valueMax2))
            {
                return true;
            }

            return false;
        }
        #endregion

        /// <summary>
        /// 获取可以旋转的进度条
        /// </summary>
        /// <returns></returns>
        public static Dictionary<PanelRotateScoreType, List<CBaseHole>> GetRotateScoreTypeHoles(PanelRotateScoreType stype, OperatePlaneFlags pawFace, CBasePanel panel, GlobalProcessParamUtil paramStation, double pawwidth, double ZPlusLimit, ref bool hasneartop, bool canrepeat = true)
        {
            // The result always carries five keys: DrillhullAndZPositive, Y,
            // DrillholeAndYPositive, BottomDrillhole and RightXForward, each possibly empty. A
            // category is filled only when stype is Max or that category's own type, so any other
            // stype returns five empty lists.
            Dictionary<PanelRotateScoreType, List<CBaseHole>> ret = new Dictionary<PanelRotateScoreType, List<CBaseHole>>();
            var holdY = new List<CBaseHole>();
            var overPawWidth = new List<CBaseHole>();
            var bigHoles54 = new List<CBaseHole>();
            var over3050Lines = new List<CBaseHole>();
            var drillHoll = new List<CBaseHole>();
            // yBal is -Width/2 when the paw is on Bottom and +Width/2 otherwise. xBal is
            // -Length/2.
            double yBal = pawFace == OperatePlaneFlags.Bottom ? (-panel.Width / 2) : (panel.Width / 2);
            double xBal = -panel.Length / 2;
            for (int i = 0; i < panel.Holes.Count; i++)
            {
                // Invalid, Deleted and shallow holes (depth at or below HolesFilterDepth) are
                // skipped entirely, including the hasneartop check at the end of the loop.
                if (panel.Holes[i].ProcessStatus == ProcessFlags.Invalid || panel.Holes[i].ProcessStatus == ProcessFlags.Deleted || panel.Holes[i].Depth <= paramStation.HolesFilterDepth)
                    continue;
                if (stype == PanelRotateScoreType.Max || stype == PanelRotateScoreType.DrillhullAndZPositive)
                {
                    //垂直钻 底部竖排 孔垂真深度 底部铳头（优先级锯片 最大的）   4 + 3.5
                    //垂直钻 底部竖排  刀具  20 - 17
                    var tools = CTool.Tools.FindAll(t => t.OperatePlane == OperatePlaneFlags.ThroughBottom && t.Diameter < panel.Holes[i].Diameter + 0.1);
                    double findDiameter = 0;
                    bool hasSawblade = false, hasDrillholl = false;
                    double drillholldepth = 0;
                    if (tools != null && tools.Count > 0)
                    {
                        hasDrillholl = tools.FindIndex(t => t.ToolType == VisualType.ThroughDrill.ToString()) >= 0;
                        // After sorting widest first, the widest tool supplies the diameter to
                        // compare, its ZOff as the depth already covered, and whether it is a
                        // spindle tool. A ThroughDrill anywhere among the candidates rules this
                        // category out.
                        tools = tools.ToList().OrderByDescending(t => t.Diameter).ToList();
                        findDiameter = tools[0].Diameter;
                        drillholldepth = tools[0].ZOff;
                        hasSawblade = ToolsUtil.IsSpindleTool(tools[0]);
                    }
                    // A ThroughBottom hole lands here only when four conditions hold: no
                    // ThroughDrill exists, the widest candidate is a spindle tool, the hole is at
                    // least that tool's diameter minus 0.1, and its depth beyond ZOff exceeds
                    // ZPlusLimit. Example: depth 15, ZOff 3 and limit 10 give 12 > 10, so the hole
                    // is added.
                    if (!hasDrillholl && hasSawblade && panel.Holes[i].OperatePlane == OperatePlaneFlags.ThroughBottom && panel.Holes[i].Diameter > findDiameter - 0.1)//优先级孔深最大  工具直径最大 功能是否有锯片 
                    {
                        if (panel.Holes[i].Depth - drillholldepth > ZPlusLimit)
                        {
                            holdY.Add(panel.Holes[i]);
                            // With canrepeat false, a hole goes only into the first category that
                            // takes it. With the default true, it can appear in several lists and
                            // is penalised once per list.
                            if (!canrepeat)
                                continue;
                        }
                    }
                }
                #region 大于pawwidth mm 的孔 放上侧点孔  优先
                if (stype == PanelRotateScoreType.Max || stype == PanelRotateScoreType.Y)
                {
                    // A hole on the paw face itself always falls into the Y category.
                    if (pawFace == panel.Holes[i].OperatePlane)
                    {
                        overPawWidth.Add(panel.Holes[i]);
                        if (!canrepeat)
                            continue;
                    }
                    else
                    {
                        // The margin beside the paw is PawVerSafeDistance by default. Imported
                        // wooden pin holes replace it with the entry keyed by the diameter rounded
                        // to a whole number (7.6 gives key "8"; a missing key makes the Dictionary
                        // indexer throw). A label-based distance for holes with a LabelName takes
                        // precedence over both.
                        double safeDistance = paramStation.PawVerSafeDistance;
                        if (panel.Holes[i].IsImportWoodenPinHole)
                        {
                            string key = System.Math.Round(panel.Holes[i].Diameter).ToString();
                            safeDistance = paramStation.PullRivetPawAllSafeDistanceDic[key].Item3;
                        }
                        //屏蔽孔，带条码孔处理
                        if (panel.Holes[i].LabelName.Length > 0)
                        {
                            safeDistance = paramStation.GetLabelPawSafeDistance(panel.Holes[i].RAngle).Item3;
                        }
                        // The limit y is pawwidth plus the margin. ThroughBottom holes raise it to
                        // the absolute value of GetSDrillAvoidCoor when that is larger.
                        double y = pawwidth + safeDistance;
                        if (panel.Holes[i].OperatePlane == OperatePlaneFlags.ThroughBottom)
                        {
                            double minyy = CommonHelper.GetSDrillAvoidCoor(paramStation);
                            minyy = Math.Abs(minyy);
                            if (minyy > pawwidth + safeDistance)
                            {
                                y = minyy;
                            }
                        }
                        // With the paw on Bottom, a hole is caught when its upper edge (Y plus
                        // radius) lies above -y. Otherwise it is caught when its lower edge (Y
                        // minus radius) lies below y. Example for the second case with y at 50: a
                        // hole of diameter 8 at Y 52 reaches down to 48 and is caught, while one
                        // at Y 55 reaches 51 and is not.
                        if (pawFace == OperatePlaneFlags.Bottom)
                        {
                            if (panel.Holes[i].CenterPoint.Y + panel.Holes[i].Diameter / 2 > -y)
                            {
                                overPawWidth.Add(panel.Holes[i]);
                                if (!canrepeat)
                                    continue;
                            }
                        }
                        else
                        {
                            if (panel.Holes[i].CenterPoint.Y - panel.Holes[i].Diameter / 2 < y)
                            {
                                overPawWidth.Add(panel.Holes[i]);
                                if (!canrepeat)
                                    continue;
                            }
                        }
                    }
                }
                #endregion
                #region 大于5.2mm 的孔 放上侧点孔
                if (stype == PanelRotateScoreType.Max || stype == PanelRotateScoreType.DrillholeAndYPositive)
                {
                    // Big holes, as judged by CHoleMath.IsBigHole, count when the centre lies on
                    // the inner side of yBal: Y > -Width/2 with the paw on Bottom, and Y < Width/2
                    // otherwise.
                    if (CHoleMath.IsBigHole(panel.Holes[i]))
                    {
                        double y = panel.Holes[i].CenterPoint.Y;
                        if (pawFace == OperatePlaneFlags.Bottom)
                        {
                            if (y > yBal)
                            {
                                bigHoles54.Add(panel.Holes[i]);
                                if (!canrepeat)
                                    continue;
                            }
                        }
                        else
                        {
                            if (y < yBal)
                            {
                                bigHoles54.Add(panel.Holes[i]);
                                if (!canrepeat)
                                    continue;
                            }
                        }
                    }
                }
                #endregion
                #region 小于pawWidth 上侧点孔
                if (stype == PanelRotateScoreType.Max || stype == PanelRotateScoreType.BottomDrillhole)
                {
                    // Every ThroughBottom hole goes into this category, whatever its position.
                    if (panel.Holes[i].OperatePlane == OperatePlaneFlags.ThroughBottom)
                    {
                        drillHoll.Add(panel.Holes[i]);
                        if (!canrepeat)
                            continue;
                    }
                }
                #endregion
                #region 右侧小板抛掷限制
                if (stype == PanelRotateScoreType.Max || stype == PanelRotateScoreType.RightXForward)
                {
                    // RightXForward collects holes on Left with the paw on Bottom, or on Right
                    // otherwise. In both cases it also collects ThroughTop holes whose centre X is
                    // below -Length/2.
                    if (pawFace == OperatePlaneFlags.Bottom)
                    {
                        if (panel.Holes[i].OperatePlane == OperatePlaneFlags.Left)
                        {
                            over3050Lines.Add(panel.Holes[i]);
                            if (!canrepeat)
                                continue;
                        }
                        if (panel.Holes[i].OperatePlane == OperatePlaneFlags.ThroughTop && panel.Holes[i].CenterPoint.X < xBal)
                        {
                            over3050Lines.Add(panel.Holes[i]);
                            if (!canrepeat)
                                continue;
                        }
                    }
                    else
                    {
                        if (panel.Holes[i].OperatePlane == OperatePlaneFlags.Right)
                        {
                            over3050Lines.Add(panel.Holes[i]);
                            if (!canrepeat)
                                continue;
                        }
                        if (panel.Holes[i].OperatePlane == OperatePlaneFlags.ThroughTop && panel.Holes[i].CenterPoint.X < xBal)
                        {
                            over3050Lines.Add(panel.Holes[i]);
                            if (!canrepeat)
                                continue;
                        }
                    }
                }
                #endregion
                // hasneartop is only ever switched on, never reset, so a true value passed in
                // stays true. Holes that left the loop early through continue are not checked.
                if (!hasneartop && panel.Holes[i].CenterPoint.X > -panel.Length / 2)
                {
                    hasneartop = true;
                }
            }
            // GetDebuctVal later sums whichever of these lists are non-empty.
            ret.Add(PanelRotateScoreType.DrillhullAndZPositive, holdY);
            ret.Add(PanelRotateScoreType.Y, overPawWidth);
            ret.Add(PanelRotateScoreType.DrillholeAndYPositive, bigHoles54);
            ret.Add(PanelRotateScoreType.BottomDrillhole, drillHoll);//底部钻孔替换原来的底部钻头包括底部钻孔、钻头、平头铣刀
            ret.Add(PanelRotateScoreType.RightXForward, over3050Lines);
            return ret;
        }

        /// <summary>
        /// 获取可以旋转的进度条   遇到3.5 -5 -4 +1
        /// </summary>
        /// <returns></returns>
        public static Dictionary<Hole35RotateRuleType, List<CBaseHole>> GetRotateScoreTypeHoles35(GlobalProcessParamUtil paramStation, OperatePlaneFlags pawFace, CBasePanel panel)
        {
            // Returns an empty dictionary unless the panel has at least one hole with a diameter
            // above 34.9 and up to 35.1 and a status of Unknown or Completed.
            Dictionary<Hole35RotateRuleType, List<CBaseHole>> ret = new Dictionary<Hole35RotateRuleType, List<CBaseHole>>();
            if (!panel.Holes.Exists(O => O.Diameter > 34.9 && O.Diameter <= 35.1 && (O.ProcessStatus == ProcessFlags.Unknown || O.ProcessStatus == ProcessFlags.Completed)))
            {
                return ret;
            }
            double yBal = pawFace == OperatePlaneFlags.Bottom ? (-panel.Width / 2) : (panel.Width / 2);
            double xBal = -panel.Length / 2;
            // The loop then takes every hole in that diameter range and drops only Invalid and
            // Deleted ones. Any other status is grouped.
            var holes35 = panel.Holes.Where(O => O.Diameter > 34.9 && O.Diameter <= 35.1).ToList();
            for (int i = 0; i < holes35.Count; i++)
            {
                if (holes35[i].ProcessStatus == ProcessFlags.Invalid || holes35[i].ProcessStatus == ProcessFlags.Deleted)
                    continue;
                // Holes on faces other than ThroughTop and ThroughBottom keep Invalid and are
                // still stored under the Invalid key.
                Hole35RotateRuleType ruleType = Hole35RotateRuleType.Invalid;
                // ThroughTop holes map to the Front rules and ThroughBottom holes to the Left
                // rules. With the paw on Bottom, Y below -Width/2 gives the 45 rule and any other
                // Y gives 54. With any other paw face, Y below Width/2 gives 54 and any other Y
                // gives 45.
                if (holes35[i].OperatePlane == OperatePlaneFlags.ThroughTop)
                {
                    if (holes35[i].CenterPoint.Y < yBal)
                    {
                        if (pawFace == OperatePlaneFlags.Bottom)
                        {
                            ruleType = Hole35RotateRuleType.Front45;
                        }

                        else
                        {
                            ruleType = Hole35RotateRuleType.Front54;
                        }
                    }
                    else
                    {
                        if (pawFace == OperatePlaneFlags.Bottom)
                        {
                            ruleType = Hole35RotateRuleType.Front54;
                        }
                        else
                        {
                            ruleType = Hole35RotateRuleType.Front45;
                        }
                    }
                }
                else if (holes35[i].OperatePlane == OperatePlaneFlags.ThroughBottom)
                {
                    if (holes35[i].CenterPoint.Y < yBal)
                    {
                        if (pawFace == OperatePlaneFlags.Bottom)
                        {
                            ruleType = Hole35RotateRuleType.Left45;
                        }

                        else
                        {
                            ruleType = Hole35RotateRuleType.Left54;
                        }
                    }
                    else
                    {
                        if (pawFace == OperatePlaneFlags.Bottom)
                        {
                            ruleType = Hole35RotateRuleType.Left54;
                        }
                        else
                        {
                            ruleType = Hole35RotateRuleType.Left45;
                        }
                    }
                }
                // Lists are created on first use, so only rule types that actually occur appear as
                // keys.
                if (!ret.Keys.Contains(ruleType))
                {
                    ret.Add(ruleType, new List<CBaseHole>());
                }
                ret[ruleType].Add(holes35[i]);
            }
            return ret;
        }

        /// <summary>
        /// panel 是否有厚度上10mm以下的横孔
        /// </summary>
        /// <param name="paramStation"></param>
        /// <param name="panel"></param>
        /// <returns></returns>
        public static bool HasOverHorHoles(GlobalProcessParamUtil paramStation, CBasePanel panel)
        {
            // True when a side-face hole (Top, Left, Right or Bottom, with status Unknown or
            // Completed) lies lower in Z than the thickness minus MaxHorMaxDistanceToTop minus
            // 0.1. Example: thickness 18 and a limit of 10 flag any such hole with Z below 7.9.
            return panel.Holes.Exists(o => ((o.OperatePlane == OperatePlaneFlags.Top || o.OperatePlane == OperatePlaneFlags.Left || o.OperatePlane == OperatePlaneFlags.Right || o.OperatePlane == OperatePlaneFlags.Bottom) &&
            o.CenterPoint.Z < panel.Thickness - paramStation.MaxHorMaxDistanceToTop - 0.1 && (o.ProcessStatus == ProcessFlags.Unknown || o.ProcessStatus == ProcessFlags.Completed)));
        }

        /// <summary>
        /// 计算各类势能
        /// </summary>
        /// <param name="scoretype"></param>
        /// <param name="holes"></param>
        /// <returns></returns>
        public static double GetScoresHoles(PanelRotateScoreType scoretype, List<CBaseHole> holes, double panellength, GlobalProcessParamUtil paramStation)
        {
            double ret = 0;
            // A null or empty list scores 0 for any category.
            if (holes == null || holes.Count == 0)
            {
                return ret;
            }
            // DrillhullAndZPositive is by far the heaviest penalty, at -6,000,000 per hole, so a
            // single such hole outweighs any realistic count of the others.
            if (scoretype == PanelRotateScoreType.DrillhullAndZPositive)
            {
                ret = holes.Count * (-6000000);
            }
            else if (scoretype == PanelRotateScoreType.Y)
            {
                foreach (var item in holes)
                {
                    // In the Y category, a ThroughBottom hole costs -300,000 when the panel is
                    // shorter than three paw lengths. Every other hole costs -3,000.
                    if (panellength < paramStation.PawLength * 3 && item.OperatePlane == OperatePlaneFlags.ThroughBottom)
                    {
                        ret += (-300000);//当没有锯片时且有钻排 打钻孔需翻面打通
                    }
                    else
                    {
                        ret += (-3000);
                    }

                }

            }
            else if (scoretype == PanelRotateScoreType.DrillholeAndYPositive)
            {
                ret = holes.Count * (-100);
            }
            else if (scoretype == PanelRotateScoreType.RightXForward)
            {
                // RightXForward holes on any face other than ThroughTop cost a flat -30.
                // ThroughTop holes cost -30 scaled by how far the centre lies past -Length/2.
                // Example: length 1000 gives bs -500, and a centre at X -600 yields |2 × 100 /
                // -500| = 0.4, so the hole costs -12. ThroughTop holes at or right of bs add
                // nothing.
                foreach (var item in holes)
                {
                    if (item.OperatePlane != OperatePlaneFlags.ThroughTop)
                    {
                        ret += (-30);
                    }
                    else
                    {
                        double bs = -panellength / 2;
                        if (item.CenterPoint.X < bs)
                        {
                            ret += System.Math.Abs(2 * (bs - item.CenterPoint.X) / bs) * (-30);
                        }
                    }
                }
            }
            else if (scoretype == PanelRotateScoreType.no35)
            {
                // no35 is the only positive score, at +100 per hole. Types without a branch score
                // 0.
                ret = holes.Count * 100;
            }
            else if (scoretype == PanelRotateScoreType.BottomDrillhole)
            {
                ret = holes.Count * (-100);
            }
            return ret;
        }

        /// <summary>
        /// 计算各类势能总和
        /// </summary>
        /// <param name="dics"></param>
        /// <returns></returns>
        public static double GetDebuctVal(Dictionary<PanelRotateScoreType, List<CBaseHole>> dics, double panellength, GlobalProcessParamUtil paramStation)
        {
            double ret = 0;
            // A null dictionary or one with no keys gives 0. Each non-empty list adds its
            // GetScoresHoles score, so the total is 0 or negative unless a no35 list is present.
            if (dics != null && dics.Keys.Count > 0)
            {
                foreach (var item in dics.Keys)
                {
                    if (dics[item] != null && dics[item].Count > 0)
                    {
                        ret += GetScoresHoles(item, dics[item], panellength, paramStation);
                    }
                }

            }
            return ret;
        }

        /// <summary>
        /// 是否有设备可以打孔
        /// </summary>
        /// <param name="paramholes"></param>
        /// <param name="sixSideDrillGlobalParams"></param>
        /// <param name="paramtools"></param>
        /// <returns></returns>
        public static bool CanMaching(List<CBaseHole> paramholes, GlobalProcessParamUtil sixSideDrillGlobalParams, List<CTool> paramtools, CBasePanel panel)
        {
            // Process parameters are read through dynamic, and each output flag counts as on only
            // when it equals 1. HorHoleCenterToPanelConcaveAngelSafeDistance falls back to 21 when
            // its key is absent.
            dynamic processParams = sixSideDrillGlobalParams.ProcessParames;
            bool IsOutputVerHoles = processParams["IsOutputVerHoles"] == 1;
            bool IsOutputVerHolesBack = processParams["IsOutputVerHolesBack"] == 1;
            bool IsOutputHorHoles = processParams["IsOutputHorHoles"] == 1;
            double coorMinus = processParams.ContainsKey("HorHoleCenterToPanelConcaveAngelSafeDistance") ? processParams["HorHoleCenterToPanelConcaveAngelSafeDistance"] : 21;

            // Works on a filtered list that leaves out deleted holes, holes on faces whose output
            // is off, Cylinder holes when IsOutputHorHoles is off, and holes shallower than
            // HolesFilterDepth. The remaining hole objects are the caller's own and are modified
            // below.
            List<CBaseHole> holes = paramholes.FindAll(o => o.ProcessStatus != ProcessFlags.Deleted
                    && (IsOutputVerHoles || o.OperatePlane != OperatePlaneFlags.ThroughTop)
                     && (IsOutputVerHolesBack || o.OperatePlane != OperatePlaneFlags.ThroughBottom)
                     && (IsOutputHorHoles || o.HoleType != HoleTypeFlags.Cylinder)
                     && sixSideDrillGlobalParams.HolesFilterDepth <= o.Depth);

            if (!string.IsNullOrEmpty(sixSideDrillGlobalParams.HolesFilterDiameters))
            {
                // The filter string is a comma list, and full-width commas count as commas. Blank,
                // unparsable or non-positive entries are ignored. Each value removes holes within
                // 0.1 either side, exclusive: "5,8" drops diameters strictly between 4.9 and 5.1
                // or between 7.9 and 8.1.
                foreach (string item in sixSideDrillGlobalParams.HolesFilterDiameters.Replace("，", ",").Split(','))
                {
                    if (!string.IsNullOrEmpty(item))
                    {
                        double doublediameter = 0;
                        double.TryParse(item, out doublediameter);
                        if (doublediameter > 0)
                        {
                            holes.RemoveAll(h => doublediameter - 0.1 < h.Diameter && doublediameter + 0.1 > h.Diameter);
                        }
                    }
                }
            }

            bool coorQuadrantPuls360b = false;
            // The PlusForth and PlusThird quadrants set the flag that is passed on to
            // RemoveOutLimitYTools.
            if ((int)processParams["CoorQuadrant"] == (int)CoorQuadrantEnum.PlusForth || processParams["CoorQuadrant"] == (int)CoorQuadrantEnum.PlusThird)
            {
                coorQuadrantPuls360b = true;
            }
            else
            {
                coorQuadrantPuls360b = false;
            }

            foreach (var entity in holes)
            {
                // Each hole is stamped with the station's IsFilterNoToolHole setting. While it is
                // on, the no-tool and edge checks below don't fail the panel.
                entity.IsFilterForNoTool = sixSideDrillGlobalParams.IsFilterNoToolHole;
                HoleCraftType craft = HoleCraftType.Invalid;
                // The Y span handed to the tool limit check is the centre plus or minus the
                // radius. Top holes instead run from Y up to Y plus depth, and Bottom holes from Y
                // minus depth up to Y.
                double valueMin = entity.CenterPoint.Y - entity.Diameter * 0.5;
                double valueMax = entity.CenterPoint.Y + entity.Diameter * 0.5;
                if (entity.OperatePlane == OperatePlaneFlags.Top)
                {
                    valueMax = entity.CenterPoint.Y + entity.Depth;
                    valueMin = entity.CenterPoint.Y;
                }
                else if (entity.OperatePlane == OperatePlaneFlags.Bottom)
                {
                    valueMax = entity.CenterPoint.Y;
                    valueMin = entity.CenterPoint.Y - entity.Depth;
                }

                // The Z bounds are set only for vertical holes. For ThroughTop, zBiggerLimit is
                // Thickness minus depth and zSamllerLimit is Thickness. For ThroughBottom they are
                // 0 and the depth. Other faces pass null.
                double? zBiggerLimit = null;
                double? zSamllerLimit = null;
                if (entity.OperatePlane == OperatePlaneFlags.ThroughTop)
                {
                    zSamllerLimit = panel.Thickness;
                    zBiggerLimit = panel.Thickness - entity.Depth;
                }
                else if (entity.OperatePlane == OperatePlaneFlags.ThroughBottom)
                {
                    zSamllerLimit = entity.Depth;
                    zBiggerLimit = 0;
                }
                List<CTool> tools = new List<CTool>();
                // Door-wall stations ask ToolsForObj for candidate tools. An empty result fails
                // the panel at once, whatever IsFilterNoToolHole says.
                if (sixSideDrillGlobalParams.IsDoorWallStyle)
                {
                    //小排钻
                    tools = MapGObj.ToolsForObj.GetToolsForHole(paramtools, sixSideDrillGlobalParams, entity.OperatePlane, entity.Diameter, entity.Depth, panel.Width, panel.Length);

                    if (tools == null || tools.Count < 1)
                    {
                        return false;
                    }
                    // Drill tools take precedence. When any exists, only drill tools are kept;
                    // otherwise the hole is milled with whatever tools were found.
                    if (tools.Exists(o => DeviceHelper.IsDrillHoleTool(o.ToolType, entity.OperatePlane)))
                    {
                        tools = tools.FindAll(o => DeviceHelper.IsDrillHoleTool(o.ToolType, entity.OperatePlane));
                        // Drill craft is set only for non-vertical holes whose centre lies in the
                        // panel outline within 0.1. Vertical holes and holes outside the outline
                        // keep Invalid and skip the edge-distance check at the end.
                        if (entity.OperatePlane != OperatePlaneFlags.ThroughTop && entity.OperatePlane != OperatePlaneFlags.ThroughBottom)
                        {
                            if (CPanelUtil.IsInPanel(panel, entity.CenterPoint.X, entity.CenterPoint.Y, 0.1))
                            {
                                craft = HoleCraftType.Drill;
                            }
                        }
                    }
                    else
                    {
                        craft = HoleCraftType.Milling;
                    }
                }
                else
                {
                    // Other stations pick the craft from the tool list. A drill tool on the same
                    // face with a diameter within 0.1 means drilling, again only for in-panel
                    // non-vertical holes. Failing that, a big-hole tool no wider than the hole
                    // means milling.
                    if (paramtools.FindIndex(t => t.OperatePlane == entity.OperatePlane && GeoMathUtil.CompareDouble(t.Diameter, entity.Diameter, 0.1) && ToolsUtil.IsDrillHoleTool(entity.OperatePlane, t.ToolType)) >= 0)
                    {
                        if (entity.OperatePlane != OperatePlaneFlags.ThroughTop && entity.OperatePlane != OperatePlaneFlags.ThroughBottom)
                        {
                            if (CPanelUtil.IsInPanel(panel, entity.CenterPoint.X, entity.CenterPoint.Y, 0.1))
                            {
                                craft = HoleCraftType.Drill;
                            }
                        }
                    }
                    else if (paramtools.FindIndex(t => t.OperatePlane == entity.OperatePlane && t.Diameter <= entity.Diameter && ToolsUtil.IsBigHoleTool(t)) >= 0)
                    {
                        craft = HoleCraftType.Milling;
                    }
                    // The tool list follows the craft: big-hole tools for milling, and matching
                    // drill tools for everything else. The drill list can be empty.
                    tools = craft == HoleCraftType.Milling
                        ? paramtools.FindAll(t => t.OperatePlane == entity.OperatePlane && t.Diameter <= entity.Diameter && ToolsUtil.IsBigHoleTool(t))
                        : paramtools.FindAll(t => t.OperatePlane == entity.OperatePlane && GeoMathUtil.CompareDouble(t.Diameter, entity.Diameter, 0.1) && ToolsUtil.IsDrillHoleTool(entity.OperatePlane, t.ToolType));
                }

                // Having no tool fails the panel unless IsFilterNoToolHole is on, in which case
                // the checks go on.
                if (tools == null || tools.Count < 1)
                {
                    if (!sixSideDrillGlobalParams.IsFilterNoToolHole)
                    {
                        return false;
                    }
                }
                if (tools.Count < 1)
                {
                    //标准孔处理金刚石竖钻Z向高度问题
                    if (craft == HoleCraftType.Milling && entity.OperatePlane == OperatePlaneFlags.ThroughTop && entity.Depth >= panel.Thickness)
                    {
                        tools = paramtools.FindAll(t => t.OperatePlane == OperatePlaneFlags.ThroughBottom && t.Diameter <= entity.Diameter && ToolsUtil.IsBigHoleTool(t));
                        if (tools == null || tools.Count < 1)
                        {
                            if (!sixSideDrillGlobalParams.IsFilterNoToolHole)
                            {
                                return false;
                            }
                        }
                        ToolsLimitHelper.RemoveOutLimitYTools(tools, sixSideDrillGlobalParams, coorQuadrantPuls360b, entity.OperatePlane, valueMin, valueMax, panel.Width, zBiggerLimit, zSamllerLimit, entity.SourceType, entity.ParentSourceType);
                    }
                    if (tools == null || tools.Count < 1)
                    {
                        if (!sixSideDrillGlobalParams.IsFilterNoToolHole)
                        {
                            return false;
                        }
                    }
                }
                // For drilled side holes, the panel outline is checked near the drilling path.
                if (craft == HoleCraftType.Drill)
                {
                    // Half-width of the test band across the hole axis, taken from the process
                    // parameter or defaulting to 21.
                    double minEdgeDistance = coorMinus;
                    // Panel extremes under the names used here: tBottomY is the largest vertex X,
                    // tBottomX the smallest X, tTopY the largest Y and tTopX the smallest Y.
                    var tBottomY = panel.Vertexes.Max(v=>v.Position.X);
                    var tBottomX = panel.Vertexes.Min(v=>v.Position.X);
                    var tTopY = panel.Vertexes.Max(v=>v.Position.Y);
                    var tTopX = panel.Vertexes.Min(v=>v.Position.Y);

                    List<Vector2> locps = new List<Vector2>();

                    // Builds a closed five-point rectangle, first point repeated, that is twice
                    // minEdgeDistance wide across the hole. Along the drilling direction it runs
                    // from the centre offset by depth past the panel's far extreme by depth. Top
                    // runs from Y plus depth to the smallest Y minus depth, Bottom from Y minus
                    // depth to the largest Y plus depth, Right from X minus depth to the largest X
                    // plus depth, and Left from the smallest X minus depth to X plus depth. Other
                    // faces leave it empty.
                    switch (entity.OperatePlane)
                    {
                        case OperatePlaneFlags.Top:
                            locps.Add(new Vector2(entity.CenterPoint.X - minEdgeDistance, tTopX - entity.Depth ));
                            locps.Add(new Vector2(entity.CenterPoint.X + minEdgeDistance, tTopX - entity.Depth ));
                            locps.Add(new Vector2(entity.CenterPoint.X + minEdgeDistance,entity.CenterPoint.Y + entity.Depth));
                            locps.Add(new Vector2(entity.CenterPoint.X - minEdgeDistance,entity.CenterPoint.Y + entity.Depth));
                            locps.Add(new Vector2(entity.CenterPoint.X - minEdgeDistance, tTopX - entity.Depth));
                            break;
                        case OperatePlaneFlags.Bottom:
                            locps.Add(new Vector2(entity.CenterPoint.X - minEdgeDistance, entity.CenterPoint.Y - entity.Depth));
                            locps.Add(new Vector2(entity.CenterPoint.X + minEdgeDistance, entity.CenterPoint.Y - entity.Depth));
                            locps.Add(new Vector2(entity.CenterPoint.X + minEdgeDistance, tTopY + entity.Depth));
                            locps.Add(new Vector2(entity.CenterPoint.X - minEdgeDistance, tTopY + entity.Depth));
                            locps.Add(new Vector2(entity.CenterPoint.X - minEdgeDistance, entity.CenterPoint.Y - entity.Depth));
                            break;
                        case OperatePlaneFlags.Right:
                            locps.Add(new Vector2(entity.CenterPoint.X - entity.Depth,entity.CenterPoint.Y - minEdgeDistance));
                            locps.Add(new Vector2(tBottomY + entity.Depth, entity.CenterPoint.Y - minEdgeDistance));
                            locps.Add(new Vector2(tBottomY + entity.Depth,entity.CenterPoint.Y + minEdgeDistance));
                            locps.Add(new Vector2(entity.CenterPoint.X - entity.Depth,entity.CenterPoint.Y + minEdgeDistance));
                            locps.Add(new Vector2(entity.CenterPoint.X - entity.Depth,entity.CenterPoint.Y - minEdgeDistance));
                            break;
                        case OperatePlaneFlags.Left:
                            locps.Add(new Vector2(tBottomX - entity.Depth, entity.CenterPoint.Y - minEdgeDistance));
                            locps.Add(new Vector2(entity.CenterPoint.X + entity.Depth, entity.CenterPoint.Y - minEdgeDistance));
                            locps.Add(new Vector2(entity.CenterPoint.X + entity.Depth,entity.CenterPoint.Y + minEdgeDistance));
                            locps.Add(new Vector2(tBottomX - entity.Depth, entity.CenterPoint.Y + minEdgeDistance));
                            locps.Add(new Vector2(tBottomX - entity.Depth, entity.CenterPoint.Y - minEdgeDistance));
                            break;
                        default:
                            break;
                    }

                    // Counts the panel vertices from index 1 onward that fall inside the
                    // rectangle. More than two fails the panel unless IsFilterNoToolHole is on.
                    // Example: with minEdgeDistance 21, a Right hole at Y 100 tests the band from
                    // Y 79 to 121.
                    int countin = 0;
                    for (int j = 1; j < panel.Vertexes.Count; j++)
                    {
                        if (GeoMathUtil.PointInPolygon(panel.Vertexes[j].Position, locps))
                        {
                            countin++;
                        }
                    }
                    if (countin > 2)
                    {
                        if (!sixSideDrillGlobalParams.IsFilterNoToolHole)
                        {
                            return false;
                        }
                    }
                }

            }
            // Reaching the end means every remaining hole passed. An empty filtered list also
            // returns true.
            return true;
        }

        /// <summary>
        /// 封闭门板设备是否有工具可打孔
        /// </summary>
        /// <returns></returns>
        public static bool CanMachingForDoor(CBaseHole entity, GlobalProcessParamUtil paramStation, CBasePanel panel, AxisTripLimitEntity tripLimitEntity)
        {
            // The tool number is used only as a prefix in the error messages and is empty when the
            // hole has none assigned.
            string toolNumber = "";
            if (!string.IsNullOrEmpty(entity.ToolNo))
            {
                toolNumber = entity.ToolNo;
            }
            // The hole's assigned tool number, if any, goes to GetToolsForHole in the
            // disabletoolnumbers list.
            List<string> disabletoolnumbers = new List<string>();
            if (entity != null && !string.IsNullOrEmpty(entity.ToolNo))
            {
                disabletoolnumbers.Add(entity.ToolNo);
            }

            List<CTool> tools = MapGObj.ToolsForObj.GetToolsForHole(CTool.Tools, paramStation, entity.OperatePlane, entity.Diameter, entity.Depth, panel.Width, panel.Length, false, disabletoolnumbers);
            // An empty result only records CannotFindTool here, once per reason key. The decision
            // to fail comes after the side-face step.
            if (tools == null || tools.Count < 1)
            {
                if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.CannotFindTool))
                {
                    entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.CannotFindTool, netModel.Tips.CTips.CannotFindTool);
                }
            }
            if (entity.OperatePlane == OperatePlaneFlags.Top || entity.OperatePlane == OperatePlaneFlags.Left
                || entity.OperatePlane == OperatePlaneFlags.Right || entity.OperatePlane == OperatePlaneFlags.Bottom)
            {
                // For side-face holes, the candidates are passed to GetToolsFromSideMinZFace
                // together with the hole's lowest Z, the centre Z minus the radius. Example: Z 9
                // with diameter 8 gives 5.
                if (tools.Count > 0)
                {
                    //斜度设备备选的侧面工具的Z坐标也越界
                    double zBiggerestLimits = entity.CenterPoint.Z - (entity.Diameter * 0.5);
                    MapGObj.ToolsForObj.GetToolsFromSideMinZFace(paramStation, tools, entity.OperatePlane, zBiggerestLimits);
                }
            }
            if (tools == null || tools.Count < 1)
            {
                // MachineStatus and MachineStatusErrorMsg are set only while the status is still
                // Normal, so the first reason found is kept. The dictionary collects every reason,
                // each key once.
                if (entity.MachineStatus == CanNotMachineReasonType.Normal)
                {
                    entity.MachineStatus = CanNotMachineReasonType.NoTool;
                    entity.MachineStatusErrorMsg = netModel.Tips.CTips.CannotFindTool;
                }
                if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.CantFindToolForParams))
                {
                    // This message carries a ":MinZForTools" suffix, which tells it apart from the
                    // CannotFindTool entry recorded earlier.
                    entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.CantFindToolForParams, toolNumber + " " + netModel.Tips.CTips.CannotFindToolForParam + ":MinZForTools");
                }
                return false;
            }

            //先过滤出可用的工具
            ToolsLimitHelper.RemoveOutLimitToolsForDoor(tools, entity, paramStation, panel, tripLimitEntity);
            // After RemoveOutLimitToolsForDoor, a hole with an assigned tool number fails when
            // that tool is no longer among the candidates. It records NoTool along with both the
            // set-tool and the out-of-limit messages.
            if (tools != null && entity.ToolNo != null && !string.IsNullOrEmpty(entity.ToolNo))
            {
                if (!tools.Exists(o => o.Number == entity.ToolNo))
                {
                    if (entity.MachineStatus == CanNotMachineReasonType.Normal)
                    {
                        entity.MachineStatus = CanNotMachineReasonType.NoTool;
                        entity.MachineStatusErrorMsg = netModel.Tips.CTips.CannotFindToolForLimit;
                    }
                    if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.CannotFindToolForSetTool))
                    {
                        entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.CannotFindToolForSetTool, toolNumber + " " + netModel.Tips.CTips.CannotFindToolSetToolError);
                    }
                    if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.ToolOutLimit))
                    {
                        entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.ToolOutLimit, toolNumber + " " + netModel.Tips.CTips.CannotFindToolForLimit);
                    }
                    return false;
                }
            }
            else
            {
                // Without an assigned number, an empty candidate list after the limits gives
                // NoParames rather than NoTool.
                if (tools == null || tools.Count < 1)
                {
                    if (entity.MachineStatus == CanNotMachineReasonType.Normal)
                    {
                        entity.MachineStatus = CanNotMachineReasonType.NoParames;
                        entity.MachineStatusErrorMsg = netModel.Tips.CTips.CannotFindToolForLimit;
                    }
                    if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.ToolOutLimit))
                    {
                        entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.ToolOutLimit, toolNumber + " " + netModel.Tips.CTips.CannotFindToolForLimit);
                    }
                    return false;
                }
                else
                {
                    if (!string.IsNullOrEmpty(entity.ToolNo))
                    {
                        if (!tools.Exists(o => o.Number == entity.ToolNo))
                        {
                            entity.MachineStatus = CanNotMachineReasonType.NoTool;
                            entity.MachineStatusErrorMsg = netModel.Tips.CTips.CannotFindTool;
                            if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.CannotFindToolForSetTool))
                            {
                                entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.CannotFindToolForSetTool, toolNumber + " " + netModel.Tips.CTips.CannotFindToolSetToolError);
                            }

                            return false;
                        }
                    }
                    else
                    {
                        //公共孔没有设置指定工具号
                        if (entity.ParentSourceType == CamObjectType.CommonPackageHoleType && DeviceTypeHelper.IsDoorWallDevice(paramStation.DeviceTypeAll))
                        {
                            //单个封闭门板没有指定工具号（新需求）
                            entity.MachineStatus = CanNotMachineReasonType.NoTool;
                            // Here the status is overwritten to NoTool even if an earlier reason
                            // was set, unlike the Normal-only checks above. Common package holes
                            // on door-wall devices must carry an explicit tool number.
                            entity.MachineStatusErrorMsg = netModel.Tips.CTips.CannotFindToolForNoneSetTool;
                            if (!entity.MachineStatusErrorMsgDic.ContainsKey(CanNotMachineReasonEnum.CannotFindToolForNoneSetTool))
                            {
                                entity.MachineStatusErrorMsgDic.Add(CanNotMachineReasonEnum.CannotFindToolForNoneSetTool, toolNumber + " " + netModel.Tips.CTips.CannotFindToolForNoneSetTool);
                            }
                            return false;
                        }
                        // Otherwise the widest remaining tool is chosen and written into the
                        // hole's ToolNo, so a successful call can also assign the tool.
                        tools = tools. OrderByDescending(t => t.Diameter).ToList();
                        entity.ToolNo = tools[0].Number;
                    }
                }

            }
            // ToolsList gains the chosen or assigned number only once.
            if(!entity.ToolsList.Contains(entity.ToolNo))
                entity.ToolsList.Add(entity.ToolNo);
            return true;
        }

        /// <summary>
        /// 从可加工的数据排除一些不处理对象
        /// </summary>
        /// <param name="list"></param>
        public static void RemoveHoleInNoMaching(List<CBaseHole> list, GlobalProcessParamUtil paramStation)
        {
            // Removes holes in place from the caller's list, using station properties rather than
            // the ProcessParames dictionary that CanMaching reads. Unlike CanMaching, it does not
            // drop Deleted holes.
            if (!paramStation.IsOutputVerHoles)
            {
                list.RemoveAll(h => h.OperatePlane == OperatePlaneFlags.ThroughTop);
            }
            if (!paramStation.IsOutputVerHolesBack)
            {
                list.RemoveAll(h => h.OperatePlane == OperatePlaneFlags.ThroughBottom);
            }
            // A zero or negative HolesFilterDepth turns the depth filter off. Otherwise holes
            // strictly shallower are removed, and a hole exactly at the limit stays.
            if (paramStation.HolesFilterDepth > 0)
            {
                list.RemoveAll(h => h.Depth < paramStation.HolesFilterDepth);
            }
            if (!string.IsNullOrEmpty(paramStation.HolesFilterDiameters))
            {
                // Uses the same diameter filter as CanMaching: full-width commas are accepted, and
                // each positive value removes diameters within 0.1 either side, exclusive.
                foreach (string item in paramStation.HolesFilterDiameters.Replace("，", ",").Split(','))
                {
                    if (!string.IsNullOrEmpty(item))
                    {
                        double doublediameter = 0;
                        double.TryParse(item, out doublediameter);
                        if (doublediameter > 0)
                        {
                            list.RemoveAll(h => doublediameter - 0.1 < h.Diameter && doublediameter + 0.1 > h.Diameter);
                        }
                    }
                }
            }
            // Cylinder holes are removed only when IsOutputHorHoles is off, and this step runs
            // after the depth and diameter filters.
            if (!paramStation.IsOutputHorHoles)
            {
                list.RemoveAll(h => h.HoleType == HoleTypeFlags.Cylinder);
            }
        }

        /// <summary>
        /// Sets DustCoverDisabled on the hole, first resetting it to false so a result from an
        /// earlier call never lingers.
        /// </summary>
        public static void IsNeedDustCoverDisabled(CBaseHole itemObj, Dictionary<CamObjectType, List<DustCoverDistableInfo>> dustCoverDistableDic)
        {
            itemObj.DustCoverDisabled = false;
            List<DustCoverDistableInfo> dustCoverDistableList = new List<DustCoverDistableInfo>();

            CamObjectType sourceType;
            // The lookup key is ParentSourceType when it isn't -1, otherwise ObjectType when that
            // isn't -1. A parent type missing from the dictionary leaves the rule list empty
            // rather than falling back to ObjectType.
            if ((int)itemObj.ParentSourceType != -1)
            {
                sourceType =itemObj.ParentSourceType;
                if (dustCoverDistableDic.ContainsKey(sourceType))
                {
                    dustCoverDistableList = dustCoverDistableDic[sourceType];
                }
            }
            else
            {
                sourceType = itemObj.ObjectType;
                if ((int)sourceType != -1 && dustCoverDistableDic.ContainsKey(sourceType))
                {
                    dustCoverDistableList = dustCoverDistableDic[sourceType];
                }
            }

            // isobliqueNone is fixed at false, so the oblique types always come from the false
            // entry of DicObliqueContainTypes.
            bool isobliqueNone = false;

            List<int> DicFaceType = new List<int>();
            List<int> DicObliqueType = new List<int>();
            // A missing face entry or oblique entry leaves an empty list, and the flag then stays
            // false.
            if (DustCoverObjTypeDic.DicFaceTypes.ContainsKey(itemObj.OperatePlane))
            {
                DicFaceType = DustCoverObjTypeDic.DicFaceTypes[itemObj.OperatePlane];
            }
            if (DustCoverObjTypeDic.DicObliqueContainTypes.ContainsKey(isobliqueNone))
            {
                DicObliqueType = DustCoverObjTypeDic.DicObliqueContainTypes[isobliqueNone];
            }

            // The cover is disabled when any rule for this source type has a FaceType allowed for
            // the hole's face and an ObliqueContain value allowed by the false entry.
            if (dustCoverDistableList.Exists(o => DicFaceType.Contains(o.FaceType) && DicObliqueType.Contains(o.ObliqueContain)))
            {
                itemObj.DustCoverDisabled = true;
            }
        }
    }
}
