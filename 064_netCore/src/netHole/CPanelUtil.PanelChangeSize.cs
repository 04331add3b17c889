/*
 * Moves or rebuilds each machining feature on a panel after its length, width or thickness has
 * changed. Loose holes, oblique holes and free lamellos are moved by the shift of their nearest
 * panel corner. When that shift puts a point outside the panel, the coordinate is scaled in
 * proportion instead. Hinges, gemels, slots, lamello groups, locks, pocket and corner millings,
 * and door handles are rebuilt from their stored parameter objects by the netCore.ParamHelper
 * builders. The panel is edited in place, and every step shares the old and new corner lists and
 * the outline bounds read at the start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using netDxf;
using netModel.netHole;
using netToolLib;
using netModel.netG;
using netDxf.Entities;
using netHoleModel;
using Clipper2Lib;
using netModel;
using netModel.netUiData;

namespace netHole
{
    public static partial class CPanelUtil
    {
        /// <summary>
        /// 修改板件大小
        /// </summary>
        /// <param name="panelnew">修改参数后的原板件</param>
        /// <param name="oldlength">之前的长度</param>
        /// <param name="oldwidth">之前的宽度</param>
        /// <param name="oldthickness">之前的厚度</param>
        /// <param name="paramStation">加工站</param>
        /// <returns>返回修改后是否成功</returns>
        public static bool PanelChangeSize(CBasePanel panelnew, double oldlength,
            double oldwidth, double oldthickness, Vector3 oldPanelCenter,
          netCore.Model.GlobalProcessParamUtil paramStation
           )
        {
            // Uses exact double comparison. The method does nothing and returns false unless at
            // least one dimension differs from its old value. A change of panel center alone
            // triggers no update.
            if (panelnew.Length != oldlength || panelnew.Width != oldwidth || panelnew.Thickness != oldthickness)
            {
                // Builds corner lists for the old box and the new box, with oldPanelCenter placing
                // the old one. Each old corner is paired with a new corner through its FaceKey,
                // which lets a feature keep its offset from the corner it sat nearest to.
                List<PanelVertex> panelOldVertex = GetPanelVertexes(oldlength, oldwidth, oldthickness, oldPanelCenter);
                List<PanelVertex> panelNewVertex = GetPanelVertexes(panelnew.Length, panelnew.Width, panelnew.Thickness, panelnew.PanelCenter);
                // The X and Y bounds come from panelnew.Vertexes as they are on entry, and all
                // later out-of-range checks use them. Max and Min need at least one vertex. The Z
                // bounds are simply 0 up to the new thickness.
                double maxX = panelnew.Vertexes.Max(v => v.Position.X);
                double minX = panelnew.Vertexes.Min(v => v.Position.X);
                double maxY = panelnew.Vertexes.Max(v => v.Position.Y);
                double minY = panelnew.Vertexes.Min(v => v.Position.Y);
                double maxZ = panelnew.Thickness;
                double minZ = 0;
                // Add throws if two new corners share a FaceKey, so the corner list must have
                // unique keys.
                Dictionary<PanelVertexFace, PanelVertex> newVertexByFace = new Dictionary<PanelVertexFace, PanelVertex>();
                foreach (PanelVertex pv in panelNewVertex)
                {
                    newVertexByFace.Add(pv.FaceKey, pv);
                }
                if (panelnew.Holes.Count > 0)
                {
                    for (int i = 0; i < panelnew.Holes.Count; i++)
                    {
                        // Lamello-related holes are skipped here and handled in the lamello step
                        // further down.
                        if (!panelnew.Holes[i].IsLamelloRelated)
                        {
                            CBaseHole bh = panelnew.Holes[i];
                            //原先的坐标点
                            PanelVertex nearPV = GetNearestVertex(bh.CenterPoint, panelOldVertex);
                            // The hole moves by the same amount as its nearest old corner, so it
                            // keeps its offset from that corner. Example: if the nearest old
                            // corner is at X=600 and its paired new corner is at X=800, a hole at
                            // X=550 moves to 550+800-600=750.
                            double zeroPointX = bh.CenterPoint.X + newVertexByFace[nearPV.FaceKey].VertexPosition.X - nearPV.VertexPosition.X;
                            double zeroPointY = bh.CenterPoint.Y + newVertexByFace[nearPV.FaceKey].VertexPosition.Y - nearPV.VertexPosition.Y;
                            double zeroPointZ = bh.CenterPoint.Z + newVertexByFace[nearPV.FaceKey].VertexPosition.Z - nearPV.VertexPosition.Z;

                            // Centered holes on a face plane are pinned to mid-thickness instead
                            // of shifted. For example, a thickness of 18 puts Z at 9.
                            if (bh.IsZMiddle)
                            {
                                if (bh.OperatePlane == OperatePlaneFlags.Operate_Plane_Top
                                    || bh.OperatePlane == OperatePlaneFlags.Operate_Plane_Bottom
                                    || bh.OperatePlane == OperatePlaneFlags.Operate_Plane_OperateSurface
                                    || bh.OperatePlane == OperatePlaneFlags.Operate_Plane_ReverseSurface
                                    )
                                {
                                    zeroPointZ = maxZ * 0.5;
                                }
                            }

                            // This is the fallback for a shifted point that lies outside the
                            // panel, using a 0.10 margin. Only axes whose value is within 0.10 of
                            // a bound, or beyond it, are rescaled from the original coordinate.
                            // The other axes keep their shifted value.
                            if (!IsInPanel(panelnew, zeroPointX, zeroPointY, zeroPointZ, 0.10))
                            {
                                if (zeroPointX < minX + 0.10 || zeroPointX > maxX - 0.10)
                                {
                                    // Scales in proportion. Example: with an old length of 600 and
                                    // a new length of 400, X=300 becomes 200. An old dimension of
                                    // zero gives an infinite or NaN coordinate.
                                    zeroPointX = bh.CenterPoint.X * panelnew.Length / oldlength;
                                }
                                if (zeroPointY < minY + 0.10 || zeroPointY > maxY - 0.10)
                                {
                                    zeroPointY = bh.CenterPoint.Y * panelnew.Width / oldwidth;
                                }
                                if (zeroPointZ < minZ + 0.10 || zeroPointZ > maxZ - 0.10)
                                {
                                    zeroPointZ = bh.CenterPoint.Z * panelnew.Thickness / oldthickness;
                                }
                            }
                            // CenterPoint is written field by field, so the hole object already in
                            // the list is changed rather than replaced.
                            bh.CenterPoint.X = zeroPointX;
                            bh.CenterPoint.Y = zeroPointY;
                            bh.CenterPoint.Z = zeroPointZ;
                        }
                    }
                }
                if (panelnew.DoorHinges.Count > 0)
                {
                    for (int i = 0; i < panelnew.DoorHinges.Count; i++)
                    {
                        // The hinge parameters are deep-copied, so the builder works on its own
                        // copy. The builder also receives the old hinge and its ParentGuIdCode.
                        // Its result replaces the hinge at the same index.
                        CDoorHingeParam param = netCore.ObjectHelper.DeepCopy(panelnew.DoorHinges[i].ParamObj);

                        panelnew.DoorHinges[i] = netCore.ParamHelper.ParamToDoorHinge.GetDoorHingeFromParamSub(
                            param, panelnew, panelnew.DoorHinges[i].ParentGuIdCode, panelnew.DoorHinges[i]);
                    }
                }
                if (panelnew.DoorGemels.Count > 0)
                {
                    for (int i = 0; i < panelnew.DoorGemels.Count; i++)
                    {
                        CDoorGemelParam param = netCore.ObjectHelper.DeepCopy(panelnew.DoorGemels[i].ParamObj);
                        List<CBaseDoorGemel> lists =
                            netCore.ParamHelper.ParamToDoorGemel.GetEditDoorGemelFromParamSub(panelnew, param, panelnew.DoorGemels[i], panelnew.DoorGemels[i].ParentGuIdCode);
                        // An empty result leaves the old gemel in place. When several gemels come
                        // back, only the first is kept.
                        if (lists.Count > 0)
                        {
                            panelnew.DoorGemels[i] = lists[0];
                        }
                    }
                }
                if (panelnew.Slots.Count > 0)
                {
                    // Walks backward so that RemoveAt on a slot that can no longer be created does
                    // not shift the indexes still to be visited.
                    for (int i = panelnew.Slots.Count - 1; i >= 0; i--)
                    {
                        bool canCreate = true;
                        // canCreate starts as true and is set by the builder. When it comes back
                        // false, the slot is dropped from the panel.
                        CBaseSlot slot = netCore.ParamHelper.ParamToSlot.GetSlotFromParam(panelnew.Slots[i].ParamObj, panelnew.Slots[i], panelnew, ref canCreate);
                        if (canCreate)
                        {
                            panelnew.Slots[i] = slot;
                        }
                        else
                        {
                            panelnew.Slots.RemoveAt(i);
                        }
                    }
                    // A second rebuild runs after all failed slots are gone, so each slot is built
                    // again against the final slot list. Its canCreate result is ignored, and nothing
                    // is removed here.
                    for (int i = 0; i < panelnew.Slots.Count; i++)
                    {
                        bool canCreate = true;
                        panelnew.Slots[i] = netCore.ParamHelper.ParamToSlot.GetSlotFromParam(panelnew.Slots[i].ParamObj, panelnew.Slots[i], panelnew, ref canCreate);
                    }
                }
                if (panelnew.Lamellos.Count > 0)
                {
                    // Lamellos fall into three cases. CreateType 3 items are rebuilt one by one.
                    // Items with both a parent code and parameters are collected per parent in
                    // dicLamello for a group rebuild. All others are shifted like loose holes.
                    // Removals wait until after this index loop, in delLamello and in the group
                    // step.
                    Dictionary<string, List<LamelloParam>> dicLamello = new Dictionary<string, List<LamelloParam>>();
                    List<string> delLamello = new List<string>();
                    for (int i = 0; i < panelnew.Lamellos.Count; i++)
                    {
                        if (panelnew.Lamellos[i].ParamObj != null && panelnew.Lamellos[i].ParamObj.CreateType == 3)
                        {
                            //属于斜边封边上的单机圆弧封边
                            LamelloParam param = panelnew.Lamellos[i].ParamObj;
                            Tuple<CBaseLamello, CBaseHole, CBaseObliqueHole> tuple =
                                netCore.ParamHelper.ParamToLamello.GetLamelloSubFromParam(panelnew.Lamellos[i].ParamObj,
                               panelnew, paramStation, panelnew.Lamellos[i].ParentMainGuIdCode, panelnew.Lamellos[i].ParamSourceObj);

                            // A null tuple, or a tuple with a null lamello, leaves the original
                            // lamello and its holes unchanged.
                            if (tuple != null && tuple.Item1 != null)
                            {
                                // If the rebuilt lamello lies in the panel, it replaces the old
                                // one at this index. Its hole and oblique hole replace the entries
                                // whose GuIdCode matches the ids stored in the parameters. If no
                                // entry matches, the new hole or oblique hole is dropped, not
                                // added.
                                if (netCore.ParamHelper.ParamToLamello.IsLamelloInPlane(panelnew, tuple.Item1))
                                {
                                    //部分没有超出，说明参数没有问题，保留原有机械加工参数
                                    panelnew.Lamellos[i] = tuple.Item1;
                                    if (tuple.Item2 != null
                                        && !string.IsNullOrEmpty(param.HoleMachineId)
                                        && panelnew.Holes.Exists(o => o.GuIdCode == param.HoleMachineId)
                                        )
                                    {
                                        int findIndex = panelnew.Holes.FindIndex(o => o.GuIdCode == param.HoleMachineId);
                                        panelnew.Holes[findIndex] = tuple.Item2;
                                    }
                                    if (tuple.Item3 != null
                                        && !string.IsNullOrEmpty(param.ObliqueHoleMachineId)
                                        && panelnew.ObliqueHoles.Exists(o => o.GuIdCode == param.ObliqueHoleMachineId)
                                        )
                                    {
                                        int findIndex = panelnew.ObliqueHoles.FindIndex(o => o.GuIdCode == param.ObliqueHoleMachineId);
                                        panelnew.ObliqueHoles[findIndex] = tuple.Item3;
                                    }
                                }
                                else
                                {
                                    //部分超出，说明参数有问题，要重新生成机械加工参数
                                    delLamello.Add(tuple.Item1.GuIdCode);
                                    // The lamello is queued for removal after the loop, by the
                                    // GuIdCode of the rebuilt object. Its linked hole and oblique
                                    // hole are removed at once, by the ids stored in the
                                    // parameters.
                                    if (tuple.Item2 != null
                                        && !string.IsNullOrEmpty(param.HoleMachineId)
                                        && panelnew.Holes.Exists(o => o.GuIdCode == param.HoleMachineId)
                                        )
                                    {
                                        panelnew.Holes.RemoveAll(o => o.GuIdCode == param.HoleMachineId);
                                    }
                                    if (tuple.Item3 != null
                                        && !string.IsNullOrEmpty(param.ObliqueHoleMachineId)
                                        && panelnew.ObliqueHoles.Exists(o => o.GuIdCode == param.ObliqueHoleMachineId)
                                        )
                                    {
                                        panelnew.ObliqueHoles.RemoveAll(o => o.GuIdCode == param.ObliqueHoleMachineId);
                                    }
                                }
                            }
                        }
                        else if (!string.IsNullOrEmpty(panelnew.Lamellos[i].ParentMainGuIdCode)
                            && panelnew.Lamellos[i].ParamObj != null)
                        {
                            // Only the parameters are gathered here. The lamellos themselves stay
                            // in the list until their parent group is rebuilt below.
                            LamelloParam param = panelnew.Lamellos[i].ParamObj;
                            string dicKey = panelnew.Lamellos[i].ParentMainGuIdCode;
                            if (!dicLamello.ContainsKey(dicKey))
                            {
                                dicLamello.Add(dicKey, new List<LamelloParam>());
                            }
                            dicLamello[dicKey].Add(param);
                        }
                        else
                        {
                            // Uses the same corner shift and fallback as for holes, but without
                            // the mid-thickness rule.
                            CBaseLamello lamello = panelnew.Lamellos[i];
                            //原先的坐标点
                            PanelVertex nearPV = GetNearestVertex(lamello.CenterPoint, panelOldVertex);
                            double zeroPointX = lamello.CenterPoint.X + newVertexByFace[nearPV.FaceKey].VertexPosition.X - nearPV.VertexPosition.X;
                            double zeroPointY = lamello.CenterPoint.Y + newVertexByFace[nearPV.FaceKey].VertexPosition.Y - nearPV.VertexPosition.Y;
                            double zeroPointZ = lamello.CenterPoint.Z + newVertexByFace[nearPV.FaceKey].VertexPosition.Z - nearPV.VertexPosition.Z;
                            if (!IsInPanel(panelnew, zeroPointX, zeroPointY, zeroPointZ, 0.10))
                            {
                                if (zeroPointX < minX + 0.10 || zeroPointX > maxX - 0.10)
                                {
                                    zeroPointX = lamello.CenterPoint.X * panelnew.Length / oldlength;
                                }
                                if (zeroPointY < minY + 0.10 || zeroPointY > maxY - 0.10)
                                {
                                    zeroPointY = lamello.CenterPoint.Y * panelnew.Width / oldwidth;
                                }
                                if (zeroPointZ < minZ + 0.10 || zeroPointZ > maxZ - 0.10)
                                {
                                    zeroPointZ = lamello.CenterPoint.Z * panelnew.Thickness / oldthickness;
                                }
                            }
                            lamello.CenterPoint.X = zeroPointX;
                            lamello.CenterPoint.Y = zeroPointY;
                            lamello.CenterPoint.Z = zeroPointZ;
                        }
                    }
                    if (dicLamello != null && dicLamello.Keys.Count > 0)
                    {
                        foreach (string dicKey in dicLamello.Keys)
                        {
                            List<LamelloParam> lamelloParams = dicLamello[dicKey];
                            if (lamelloParams.Count > 0)
                            {
                                // Sorting by DistanceXUp makes the lamello with the smallest value
                                // the template. Its MachineListForCreate is refilled with one
                                // entry per lamello of the group, in that sorted order. Each entry
                                // carries that lamello's machine, hole and oblique-hole ids into
                                // the rebuild.
                                lamelloParams = lamelloParams.OrderBy(o => o.DistanceXUp).ToList();
                                LamelloParam param = lamelloParams[0];  //只取第一个参数构建之前的机械加工对象
                                param.MachineListForCreate = new List<LamelloMachineEntity>();
                                for (int i = 0; i < lamelloParams.Count; i++)
                                {
                                    LamelloMachineEntity entity = new LamelloMachineEntity();
                                    entity.MachineId = lamelloParams[i].MachineId;
                                    entity.HoleMachineId = lamelloParams[i].HoleMachineId;
                                    entity.ObliqueHoleMachineId = lamelloParams[i].ObliqueHoleMachineId;
                                    param.MachineListForCreate.Add(entity);
                                }
                                // The group is generated while its old features still sit on the
                                // panel. Next, every lamello, hole and oblique hole with this
                                // parent code is removed. Only after that are the new features
                                // added, so the RemoveAll calls cannot catch them.
                                Tuple<List<CBaseLamello>, List<CBaseHole>, List<CBaseObliqueHole>> lamelloFeatures = netCore.ParamHelper.ParamToLamello.GetLamelloFeaturesFromParam(paramStation, panelnew, param, dicKey);
                                //移除与之对应的之前生成的机械加工参数
                                if (panelnew.Lamellos.Exists(o => o.ParentMainGuIdCode == dicKey))
                                {
                                    panelnew.Lamellos.RemoveAll(o => o.ParentMainGuIdCode == dicKey);
                                }
                                if (panelnew.Holes.Exists(o => o.ParentMainGuIdCode == dicKey))
                                {
                                    panelnew.Holes.RemoveAll(o => o.ParentMainGuIdCode == dicKey);
                                }
                                if (panelnew.ObliqueHoles.Exists(o => o.ParentMainGuIdCode == dicKey))
                                {
                                    panelnew.ObliqueHoles.RemoveAll(o => o.ParentMainGuIdCode == dicKey);
                                }
                                //增加新生成的机械加工参数
                                if (lamelloFeatures.Item1 != null)
                                {
                                    panelnew.Lamellos.AddRange(lamelloFeatures.Item1);
                                }
                                if (lamelloFeatures.Item2 != null)
                                {
                                    panelnew.Holes.AddRange(lamelloFeatures.Item2);
                                }
                                if (lamelloFeatures.Item3 != null)
                                {
                                    panelnew.ObliqueHoles.AddRange(lamelloFeatures.Item3);
                                }
                            }
                        }
                    }
                    // Removes, last of all, the CreateType 3 lamellos whose rebuild fell outside
                    // the plane.
                    if (delLamello.Count > 0)
                    {
                        panelnew.Lamellos.RemoveAll(o => delLamello.Contains(o.GuIdCode));
                    }
                }
                if (panelnew.Locks.Count > 0)
                {
                    for (int i = 0; i < panelnew.Locks.Count; i++)
                    {
                        // The whole lock is deep-copied, and the copy supplies both the parameters
                        // and the previous lock to the builder.
                        CBaseLock oldLock = netCore.ObjectHelper.DeepCopy(panelnew.Locks[i]);
                        bool conflicted = true;
                        CBaseLock newLock = netCore.ParamHelper.ParamToLock.GetLockFromParam(panelnew, oldLock.ParamObj, oldLock, ref conflicted);
                        // The lock at this index is replaced only when conflicted is still true
                        // after the call. Otherwise the old lock stays.
                        if (conflicted)
                        {
                            panelnew.Locks[i] = newLock;
                        }
                    }
                }
                if (panelnew.Millings.Count > 0)
                {
                    for (int i = 0; i < panelnew.Millings.Count; i++)
                    {
                        // isPocket records whether the milling was rebuilt from MillingParam. Only
                        // millings without it are moved by the corner shift below.
                        bool isPocket = false;
                        //先判断是否是凹形槽铣，然后重新生成铣槽机械加工
                        if (panelnew.Millings[i].MillingParam != null)
                        {
                            CPocketMillingParam millParam = netCore.ObjectHelper.DeepCopy(panelnew.Millings[i].MillingParam);
                            // Side pockets measured from the middle are set to half the new
                            // thickness before the rebuild.
                            if (millParam.IsSide && millParam.IsDistanceMiddle)
                            {
                                millParam.ZCoor = panelnew.Thickness * 0.5;
                            }
                            panelnew.Millings[i] = netCore.ParamHelper.ParamToMilling.GetPocketMillingFromParam(panelnew, millParam, panelnew.Millings[i].GuIdCode);
                            isPocket = true;
                        }
                        CBaseMilling milling = panelnew.Millings[i];
                        // Takes the center of the milling's XY bounding box, with Z set to 0, and
                        // uses it to pick the nearest old corner. The milling needs at least one
                        // vertex, or Min throws.
                        double millMinX = milling.Vertexes.Min(o => o.Position.X);
                        double millMaxX = milling.Vertexes.Max(o => o.Position.X);
                        double millMinY = milling.Vertexes.Min(o => o.Position.Y);
                        double millMaxY = milling.Vertexes.Max(o => o.Position.Y);
                        Vector3 millingCenter = new Vector3((millMinX + millMaxX) / 2, (millMinY + millMaxY) / 2, 0);
                        //不是凹行槽铣，表现是枷锁或者异形铣操作
                        if (!isPocket)
                        {
                            //需要考虑相对于角点的距离
                            //原先的坐标点
                            PanelVertex nearPV = GetNearestVertex(millingCenter, panelOldVertex);
                            // Every vertex moves by the same corner shift, so the contour is moved
                            // without changing its shape or size.
                            for (int j = 0; j < milling.Vertexes.Count; j++)
                            {
                                LwPolylineVertex vertex = milling.Vertexes[j];
                                double zeroPointX = vertex.Position.X + newVertexByFace[nearPV.FaceKey].VertexPosition.X - nearPV.VertexPosition.X;
                                double zeroPointY = vertex.Position.Y + newVertexByFace[nearPV.FaceKey].VertexPosition.Y - nearPV.VertexPosition.Y;
                                vertex.Position = new Vector2(zeroPointX, zeroPointY);
                            }
                        }
                        //成角隐藏在铣槽中的圆角，以后可能变化
                        if (panelnew.Millings[i].SideRCornerParam != null)
                        {
                            CSideRCornerParam param = netCore.ObjectHelper.DeepCopy(panelnew.Millings[i].SideRCornerParam);
                            // An R-corner lying on an old edge, within 5e-05, is snapped to the
                            // matching new edge. Example: if the old corners span X 0 to 600 and
                            // the new ones span 0 to 800, a corner at X=600 moves to 800. X and Y
                            // are handled separately, and a position on neither edge keeps its
                            // value.
                            if (Math.Abs(param.Position.X - panelOldVertex.Min(p => p.VertexPosition.X)) < 5e-05)
                            {
                                param.Position.X = panelNewVertex.Min(p => p.VertexPosition.X);
                            }
                            else if (Math.Abs(param.Position.X - panelOldVertex.Max(p => p.VertexPosition.X)) < 5e-05)
                            {
                                param.Position.X = panelNewVertex.Max(p => p.VertexPosition.X);
                            }

                            if (Math.Abs(param.Position.Y - panelOldVertex.Min(p => p.VertexPosition.Y)) < 5e-05)
                            {
                                param.Position.Y = panelNewVertex.Min(p => p.VertexPosition.Y);
                            }
                            else if (Math.Abs(param.Position.Y - panelOldVertex.Max(p => p.VertexPosition.Y)) < 5e-05)
                            {
                                param.Position.Y = panelNewVertex.Max(p => p.VertexPosition.Y);
                            }
                            // The R-corner milling is rebuilt with the old GuIdCode. It reads
                            // SideRCornerParam from the milling now at index i, which may already
                            // have been replaced by the pocket rebuild above.
                            panelnew.Millings[i] = netCore.ParamHelper.ParamToMilling.GetRCornerMillingFromParam(panelnew, param, panelnew.Millings[i].GuIdCode);
                        }
                    }
                }
                if (panelnew.ObliqueHoles.Count > 0)
                {
                    for (int i = 0; i < panelnew.ObliqueHoles.Count; i++)
                    {
                        // Oblique holes are moved like holes, but without the mid-thickness rule.
                        // Lamello-related ones are left to the lamello step.
                        if (!panelnew.ObliqueHoles[i].IsLamelloRelated)
                        {
                            CBaseObliqueHole bh = panelnew.ObliqueHoles[i];
                            //原先的坐标点
                            PanelVertex nearPV = GetNearestVertex(bh.CenterPoint, panelOldVertex);
                            double zeroPointX = bh.CenterPoint.X + newVertexByFace[nearPV.FaceKey].VertexPosition.X - nearPV.VertexPosition.X;
                            double zeroPointY = bh.CenterPoint.Y + newVertexByFace[nearPV.FaceKey].VertexPosition.Y - nearPV.VertexPosition.Y;
                            double zeroPointZ = bh.CenterPoint.Z + newVertexByFace[nearPV.FaceKey].VertexPosition.Z - nearPV.VertexPosition.Z;

                            if (!IsInPanel(panelnew, zeroPointX, zeroPointY, zeroPointZ, 0.10))
                            {
                                if (zeroPointX < minX + 0.10 || zeroPointX > maxX - 0.10)
                                {
                                    zeroPointX = bh.CenterPoint.X * panelnew.Length / oldlength;
                                }
                                if (zeroPointY < minY + 0.10 || zeroPointY > maxY - 0.10)
                                {
                                    zeroPointY = bh.CenterPoint.Y * panelnew.Width / oldwidth;
                                }
                                if (zeroPointZ < minZ + 0.10 || zeroPointZ > maxZ - 0.10)
                                {
                                    zeroPointZ = bh.CenterPoint.Z * panelnew.Thickness / oldthickness;
                                }

                            }
                            bh.CenterPoint.X = zeroPointX;
                            bh.CenterPoint.Y = zeroPointY;
                            bh.CenterPoint.Z = zeroPointZ;
                        }
                    }
                }
                //门把手
                if (panelnew.ObjCollection.Count > 0)
                {
                    for (int i = 0; i < panelnew.ObjCollection.Count; i++)
                    {
                        BaseCamObject doorObj = panelnew.ObjCollection[i];
                        // Only door handles are rebuilt; other objects in ObjCollection are left
                        // as they are. Each handle is deep-copied first, and its ParamObj drives
                        // the rebuild.
                        if (doorObj.ObjectType == CamObjectType.DoorHandle)
                        {
                            CBaseDoorHandle doorHandle = netCore.ObjectHelper.DeepCopy((CBaseDoorHandle)doorObj);
                            panelnew.ObjCollection[i] = netCore.ParamHelper.ParamToDoorHandle.GetDoorHandleFromParam(panelnew, doorHandle.ParamObj, doorHandle);
                        }
                    }
                }
                // True means the size changed and the features were processed, even if some slots
                // or lamellos were dropped along the way.
                return true;
            }
            return false;
        }
    }
}
