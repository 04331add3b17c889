/*
 * Shifts, rebuilds or drops a panel's holes, fittings and machining after its length, width or
 * thickness change. Each free-standing feature (hole, lamello, oblique hole, unparameterised
 * milling) is moved by the offset between its nearest old boundary vertex and the new vertex with
 * the same face key. Any axis that still falls outside the new panel is rescaled in proportion to
 * the size change. Features that carry a parameter object (hinges, gemels, slots, locks, lamellos,
 * parameterised millings, door handles) are instead regenerated through their ParamTo* builders
 * against the resized panel. The panel's collections are edited in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using netDxf;
using netModel;
using System.Windows.Forms;
using netHole;
using netCore;
using netModel.netHole;
using netModel.netG;
using netDxf.Blocks;
using netDxf.IO;
using netDxf.Collections;
using netDxf.Graphs;

using Message = netModel.netHole.Message;
using Operation = netModel.netHole.Operation;
using netHoleModel;
using netCore.Model;
using netCore.ParamHelper;

namespace netHole
{
    /// <summary>
    /// 板件工具类
    /// </summary>
    public static partial class CPanelUtil
    {
        /// <summary>
        /// 板件尺寸变化后重新计算位置
        /// </summary>
        /// <param name="panelnew"></param>
        /// <param name="oldlength"></param>
        /// <param name="oldwidth"></param>
        /// <param name="oldthickness"></param>
        /// <param name="oldPanelCenter"></param>
        public static bool PanelChangeSize(CBasePanel panelnew, double oldlength, double oldwidth, double oldthickness, Vector3 oldPanelCenter, GlobalProcessParamUtil paramStation)
        {
            // Returns false and leaves the panel untouched when all three sizes compare exactly
            // equal as doubles. Any difference, however small, runs the full update and returns
            // true.
            if (panelnew.Length != oldlength || panelnew.Width != oldwidth || panelnew.Thickness != oldthickness)
            {
                // Boundary vertices of the old box (old sizes and old center) and of the new box
                // are built the same way, so that they can be paired by FaceKey. A feature is
                // later moved by the difference between its nearest old vertex and the new vertex
                // with the same key.
                List<PanelVertex> oldFace = GetPanelVertexes(oldlength, oldwidth, oldthickness, oldPanelCenter);

                //新板的边界点
                List<PanelVertex> listNewFace = GetPanelVertexes(panelnew.Length, panelnew.Width, panelnew.Thickness, panelnew.PanelCenter);

                // The X and Y limits come from the panel's actual outline vertices, not from
                // Length and Width. The Z limits assume the panel spans from 0 up to its
                // thickness.
                double panelMaxX = panelnew.Vertexes.Max(v => v.Position.X);
                double panelMinX = panelnew.Vertexes.Min(v => v.Position.X);

                double panelMaxY = panelnew.Vertexes.Max(v => v.Position.Y);
                double panelMinY = panelnew.Vertexes.Min(v => v.Position.Y);


                double limitMaxZ = panelnew.Thickness;
                double limitMinZ = 0;

                //新板的面key和边界（该板边界点在新板坐标系中表达）的对应的Dictionary
                Dictionary<PanelVertexFace, PanelVertex> dicFace_To_PanelVertex = new Dictionary<PanelVertexFace, PanelVertex>();
                // Dictionary.Add throws if two new vertices share a FaceKey, so GetPanelVertexes
                // must yield unique face keys. Every key returned for the old box must also exist
                // here, or the lookups below throw KeyNotFoundException.
                foreach (var faceInfo in listNewFace)
                {
                    dicFace_To_PanelVertex.Add(faceInfo.FaceKey, faceInfo);
                }

                if (panelnew.Holes.Count > 0)
                {
                    for (int i = 0; i < panelnew.Holes.Count; i++)
                    {
                        // Lamello-related holes are not moved here. The lamello pass below
                        // replaces or removes holes by their machine ids.
                        if (!panelnew.Holes[i].IsLamelloRelated)
                        {
                            var hole = panelnew.Holes[i];

                            //设计位置最近的面的边界,然后旧板最近边界和新板相同的边界与boderInfo 点相连
                            var nearestVertex = GetNearestVertex(hole.CenterPoint, oldFace);
                            // Example: if the nearest old vertex has X=600 and the new vertex with
                            // the same face key has X=800, a hole at X=550 moves to
                            // 550+800-600=750. It keeps its 50 distance from that edge. Y and Z
                            // are shifted the same way with the same vertex pair.
                            double holeX = hole.CenterPoint.X + dicFace_To_PanelVertex[nearestVertex.FaceKey].VertexPosition.X - nearestVertex.VertexPosition.X;
                            double holeY = hole.CenterPoint.Y + dicFace_To_PanelVertex[nearestVertex.FaceKey].VertexPosition.Y - nearestVertex.VertexPosition.Y;
                            double holeZ = hole.CenterPoint.Z + dicFace_To_PanelVertex[nearestVertex.FaceKey].VertexPosition.Z - nearestVertex.VertexPosition.Z;

                            // For the four thickness-face top planes, a hole marked IsZMiddle is
                            // recentred at half the new thickness. This happens before the
                            // inside-panel test, so the recentred Z is what gets checked.
                            if (hole.IsZMiddle)
                            {
                                if (hole.OperatePlane == netToolLib.OperatePlaneFlags.ET_FacingThicknessMinusXFaceTop
                                   || hole.OperatePlane == netToolLib.OperatePlaneFlags.ET_FacingThicknessMinusYFaceTop
                                   || hole.OperatePlane == netToolLib.OperatePlaneFlags.ET_FacingThicknessPlusXFaceTop
                                   || hole.OperatePlane == netToolLib.OperatePlaneFlags.ET_FacingThicknessPlusYFaceTop)
                                {
                                    holeZ = limitMaxZ * 0.5;
                                }
                            }


                            //如果板外，则根据设计的比例计算新的坐标位置
                            if (!IsInPanel(panelnew, holeX, holeY, holeZ, tolerance: 0.1))
                            {
                                // Each axis is handled on its own. Only an axis that lies beyond
                                // an edge, or within 0.1 inside it, is replaced, and the
                                // replacement scales the original coordinate, not the shifted one.
                                // Example: with the nearest vertex at X=0, a hole at X=550 stays
                                // at 550. If the new maximum X is 300, that is outside, so X
                                // becomes 550*300/600=275 for an old length of 600.
                                if (holeX < panelMinX + 0.1 || holeX > panelMaxX - 0.1)
                                {
                                    holeX = hole.CenterPoint.X * panelnew.Length / oldlength;
                                }
                                if (holeY < panelMinY + 0.1 || holeY > panelMaxY - 0.1)
                                {
                                    holeY = hole.CenterPoint.Y * panelnew.Width / oldwidth;
                                }
                                if (holeZ < limitMinZ + 0.1 || holeZ > limitMaxZ - 0.1)
                                {
                                    holeZ = hole.CenterPoint.Z * panelnew.Thickness / oldthickness;
                                }
                            }

                            // Coordinates are written back only after all three are settled, so
                            // each axis test above uses values from this pass alone.
                            hole.CenterPoint.X = holeX;
                            hole.CenterPoint.Y = holeY;
                            hole.CenterPoint.Z = holeZ;
                        }
                    }
                }

                //重新生成铰碗
                if (panelnew.DoorHinges.Count > 0)
                {
                    for (int i = 0; i < panelnew.DoorHinges.Count; i++)
                    {
                        // The hinge parameters are deep-copied before rebuilding, so the builder
                        // works on its own copy. It still receives the existing hinge and its
                        // parent id.
                        var paramHinge = (CDoorHingeParam)panelnew.DoorHinges[i].ParamObj.DeepCopy();
                        panelnew.DoorHinges[i] = ParamToDoorHinge.GetDoorHingeFromParamSub(paramHinge, panelnew, panelnew.DoorHinges[i].ParentGuIdCode, panelnew.DoorHinges[i]);
                    }
                }
                if (panelnew.DoorGemels.Count > 0)
                {
                    for (int i = 0; i < panelnew.DoorGemels.Count; i++)
                    {
                        // The gemel builder returns a list. Only its first element replaces the
                        // old gemel, and an empty result leaves the old gemel in place unchanged.
                        var paramGemel = (CDoorGemelParam)panelnew.DoorGemels[i].ParamObj.DeepCopy();
                        List<CBaseDoorGemel> gemel = ParamToDoorGemel.GetEditDoorGemelFromParamSub(panelnew, paramGemel, panelnew.DoorGemels[i], panelnew.DoorGemels[i].ParentGuIdCode);
                        if (gemel.Count > 0)
                        {
                            panelnew.DoorGemels[i] = gemel[0];
                        }
                    }
                }

                //重新生成扣槽
                if (panelnew.Slots.Count > 0)
                {
                    // The first pass runs backwards so that RemoveAt on a failed rebuild does not
                    // shift slots that have not been visited yet.
                    for (int i = panelnew.Slots.Count - 1; i >= 0; i--)
                    {
                        bool bCreateSucceeded = true;
                        var tempSlot = ParamToSlot.GetSlotFromParam(panelnew.Slots[i].ParamObj, panelnew.Slots[i], panelnew, ref bCreateSucceeded);

                        if (bCreateSucceeded)
                        {
                            panelnew.Slots[i] = tempSlot;
                        }
                        else
                        {
                            panelnew.Slots.RemoveAt(i);
                        }
                    }
                    // The second pass rebuilds every surviving slot once more from its own
                    // ParamObj, this time ignoring the success flag. Each slot is therefore built
                    // twice against the resized panel.
                    for (int i = 0; i < panelnew.Slots.Count; i++)
                    {
                        bool bCreateSucceeded = true;
                        panelnew.Slots[i] = ParamToSlot.GetSlotFromParam(panelnew.Slots[i].ParamObj, panelnew.Slots[i], panelnew, ref bCreateSucceeded);
                    }
                }

                if (panelnew.Lamellos.Count > 0)
                {
                    Dictionary<string, List<LamelloParam>> dicCreateLamello = new Dictionary<string, List<LamelloParam>>();
                    List<string> delLamello = new List<string>();
                    for (int i = 0; i < panelnew.Lamellos.Count; i++)
                    {
                        // Lamellos take one of three routes. CreateType 3 lamellos are rebuilt one
                        // by one. Those with a parent id and parameters are grouped by parent and
                        // regenerated together after the loop. All others are moved like holes.
                        if(panelnew.Lamellos[i].ParamObj != null && panelnew.Lamellos[i].ParamObj.CreateType == 3)
                        {
                            var lamelloPram = panelnew.Lamellos[i].ParamObj;
                            var tuple = ParamToLamello.GetLamelloSubFromParam(panelnew.Lamellos[i].ParamObj, panelnew, paramStation, panelnew.Lamellos[i].ParentMainGuIdCode);
                            if(tuple != null && tuple.Item1 != null)
                            {
                                // A rebuilt lamello is kept only if it still lies in the panel's
                                // plane. In that case its companion hole and oblique hole replace
                                // the existing entries whose GuIdCode matches the stored machine
                                // ids.
                                if (ParamToLamello.IsLamelloInPlane(panelnew, tuple.Item1))
                                {
                                    panelnew.Lamellos[i] = tuple.Item1;
                                    // FindIndex below cannot return -1 because Exists has just
                                    // confirmed a match. Only the first matching hole is replaced.
                                    if (tuple.Item2 != null && !string.IsNullOrEmpty(lamelloPram.HoleMachineId)
                                        && panelnew.Holes.Exists(o => o.GuIdCode == lamelloPram.HoleMachineId))
                                    {
                                        int holeIndex = panelnew.Holes.FindIndex(o => o.GuIdCode == lamelloPram.HoleMachineId);
                                        panelnew.Holes[holeIndex] = tuple.Item2;
                                    }
                                    if (tuple.Item3 != null && !string.IsNullOrEmpty(lamelloPram.ObliqueHoleMachineId)
                                        && panelnew.ObliqueHoles.Exists(o => o.GuIdCode == lamelloPram.ObliqueHoleMachineId))
                                    {
                                        int holeObliqueIndex = panelnew.ObliqueHoles.FindIndex(o => o.GuIdCode == lamelloPram.ObliqueHoleMachineId);
                                        panelnew.ObliqueHoles[holeObliqueIndex] = tuple.Item3;
                                    }
                                }
                                else
                                {
                                    // A rebuilt lamello that is out of plane is not removed yet,
                                    // because removing it would shift the indices of this loop.
                                    // Its id is queued for removal after the loop, while its
                                    // linked holes are deleted at once. Those holes are in lists
                                    // this loop does not index.
                                    delLamello.Add(tuple.Item1.GuIdCode);
                                    if (tuple.Item2 != null && !string.IsNullOrEmpty(lamelloPram.HoleMachineId)
                                        && panelnew.Holes.Exists(o => o.GuIdCode == lamelloPram.HoleMachineId))
                                    {
                                        panelnew.Holes.RemoveAll(o => o.GuIdCode == lamelloPram.HoleMachineId);
                                    }
                                    if (tuple.Item3 != null && !string.IsNullOrEmpty(lamelloPram.ObliqueHoleMachineId)
                                        && panelnew.ObliqueHoles.Exists(o => o.GuIdCode == lamelloPram.ObliqueHoleMachineId))
                                    {
                                        panelnew.ObliqueHoles.RemoveAll(o => o.GuIdCode == lamelloPram.ObliqueHoleMachineId);
                                    }
                                }
                            }
                        }
                        else if(!string.IsNullOrEmpty(panelnew.Lamellos[i].ParentMainGuIdCode) && panelnew.Lamellos[i].ParamObj != null)
                        {
                            // Grouped lamellos are only collected here. Regenerating them means
                            // removing every member of the group, which cannot be done while the
                            // loop indexes over Lamellos.
                            var lamelloPram = panelnew.Lamellos[i].ParamObj;
                            string dicKey = panelnew.Lamellos[i].ParentMainGuIdCode;
                            if (!dicCreateLamello.ContainsKey(dicKey))
                            {
                                dicCreateLamello.Add(dicKey, new List<LamelloParam>());
                            }
                            dicCreateLamello[dicKey].Add(lamelloPram);
                        }
                        else
                        {
                            // A lamello with no parent or no parameters gets the same
                            // nearest-vertex shift and per-axis proportional fallback as a plain
                            // hole.
                            var mLamello = panelnew.Lamellos[i];

                            //获取设计点最近的板边界点
                            var nearestVertex = GetNearestVertex(mLamello.CenterPoint, oldFace);
                            double mX = mLamello.CenterPoint.X + dicFace_To_PanelVertex[nearestVertex.FaceKey].VertexPosition.X - nearestVertex.VertexPosition.X;
                            double mY = mLamello.CenterPoint.Y + dicFace_To_PanelVertex[nearestVertex.FaceKey].VertexPosition.Y - nearestVertex.VertexPosition.Y;
                            double mZ = mLamello.CenterPoint.Z + dicFace_To_PanelVertex[nearestVertex.FaceKey].VertexPosition.Z - nearestVertex.VertexPosition.Z;

                            if (!IsInPanel(panelnew, mX, mY, mZ, tolerance: 0.1))
                            {
                                //不在新板内，按比例调整X,Y,Z
                                if (mX < panelMinX + 0.1 || mX > panelMaxX - 0.1)
                                {
                                    mX = mLamello.CenterPoint.X * panelnew.Length / oldlength;
                                }
                                if (mY < panelMinY + 0.1 || mY > panelMaxY - 0.1)
                                {
                                    mY = mLamello.CenterPoint.Y * panelnew.Width / oldwidth;
                                }
                                if (mZ < limitMinZ + 0.1 || mZ > limitMaxZ - 0.1)
                                {
                                    mZ = mLamello.CenterPoint.Z * panelnew.Thickness / oldthickness;
                                }
                            }

                            mLamello.CenterPoint.X = mX;
                            mLamello.CenterPoint.Y = mY;
                            mLamello.CenterPoint.Z = mZ;
                        }
                        

                        
                    }

                    // Each parent group is rebuilt as a whole. Old lamellos, holes and oblique
                    // holes carrying that parent id are all removed, then whatever the builder
                    // returns is appended.
                    if(dicCreateLamello != null && dicCreateLamello.Keys.Count > 0)
                    {
                        foreach (var dicKey in dicCreateLamello.Keys)
                        {
                            var pramList = dicCreateLamello[dicKey];
                            if (pramList.Count > 0)
                            {
                                // After sorting by DistanceXUp, the parameters with the smallest
                                // value serve as the template for the group. Example: members at
                                // DistanceXUp 300, 50 and 150 use the 50 one as template, and its
                                // machine list lists the ids in the order 50, 150, 300.
                                pramList = pramList.OrderBy(o => o.DistanceXUp).ToList();
                                var lamelloParam = pramList[0];
                                // This assigns a new list, so machine entries left from an earlier
                                // build of the template are replaced.
                                lamelloParam.MachineListForCreate = new List<LamelloMachineEntity>();
                                    //重新生成连接件
                                    for (int i = 0; i < pramList.Count; i++)
                                    {
                                        LamelloMachineEntity reLamelloMachine = new LamelloMachineEntity();
                                        reLamelloMachine.MachineId = pramList[i].MachineId;
                                        reLamelloMachine.HoleMachineId = pramList[i].HoleMachineId;
                                        reLamelloMachine.ObliqueHoleMachineId = pramList[i].ObliqueHoleMachineId;
                                        lamelloParam.MachineListForCreate.Add(reLamelloMachine);
                                    }
                                    // The builder runs before the old members are removed, so it
                                    // still sees the panel with the group's current lamellos and
                                    // holes present.
                                    var tmpLamellos = ParamToLamello.GetLamelloFeaturesFromParam(paramStation, panelnew, lamelloParam, dicKey);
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
                                    // Each of the three result parts is added only if it is not
                                    // null. A null part leaves that collection without any members
                                    // of this group, since they have already been removed.
                                    if(tmpLamellos.Item1 != null)
                                    {
                                        panelnew.Lamellos.AddRange(tmpLamellos.Item1);
                                    }
                                    if (tmpLamellos.Item2 != null)
                                    {
                                        panelnew.Holes.AddRange(tmpLamellos.Item2);
                                    }
                                    if (tmpLamellos.Item3 != null)
                                    {
                                        panelnew.ObliqueHoles.AddRange(tmpLamellos.Item3);
                                    }
                            }
                        }
                    }
                    
                    // Queued out-of-plane lamellos are removed last. Removal matches on the
                    // GuIdCode of the rebuilt lamello, so only entries whose id equals it are
                    // dropped.
                    if(delLamello.Count > 0)
                    {
                        panelnew.Lamellos.RemoveAll(o => delLamello.Contains(o.GuIdCode));
                    }
                }

                if (panelnew.Locks.Count > 0)
                {
                    //生成锁口
                    for (int i = 0; i < panelnew.Locks.Count; i++)
                    {
                        // The whole lock is deep-copied and handed to the builder with its own
                        // ParamObj. If the rebuild reports failure, the original lock stays in the
                        // list unchanged.
                        var tempLock = (CBaseLock)panelnew.Locks[i].DeepCopy();
                        bool bCreateSucceeded = true;
                        var tLock = ParamToLock.GetLockFromParam(panelnew, tempLock.ParamObj, tempLock, ref bCreateSucceeded);
                        if (bCreateSucceeded)
                        {
                            panelnew.Locks[i] = tLock;
                        }
                    }
                }

                if (panelnew.Millings.Count > 0)
                {
                    //生成铣槽
                    for (int i = 0; i < panelnew.Millings.Count; i++)
                    {
                        bool reCreate = false;
                        // A milling with pocket parameters is regenerated from a deep copy under
                        // its existing GuIdCode. This marks it as rebuilt so that the vertex shift
                        // below is skipped.
                        if (panelnew.Millings[i].MillingParam != null)
                        {
                            var tmpParam = (CPocketMillingParam)panelnew.Millings[i].MillingParam.DeepCopy();
                            // A side pocket set to sit at mid-distance gets its depth coordinate
                            // reset to half the new thickness before rebuilding.
                            if (tmpParam.IsSide && tmpParam.IsDistanceMiddle)
                            {
                                tmpParam.ZCoor = panelnew.Thickness * 0.5;
                            }

                            panelnew.Millings[i] = ParamToMilling.GetPocketMillingFromParam(panelnew, tmpParam, panelnew.Millings[i].GuIdCode);
                            reCreate = true;
                        }

                        //获取铣型最近的板边界点
                        var itemMilling = panelnew.Millings[i];
                        double xMin = itemMilling.Vertexes.Min(o => o.Position.X);
                        double xMax = itemMilling.Vertexes.Max(o => o.Position.X);
                        double yMin = itemMilling.Vertexes.Min(o => o.Position.Y);
                        double yMax = itemMilling.Vertexes.Max(o => o.Position.Y);

                        // The milling's reference point is the centre of its XY bounding box, with
                        // Z set to 0. This point chooses the boundary vertex whose offset moves
                        // every outline vertex.
                        Vector3 tempMillingCenter = new Vector3((xMin + xMax) / 2, (yMin + yMax) / 2, 0);

                        // A milling without parameters is translated rigidly. Every outline vertex
                        // gets the same XY offset, so its shape and size stay the same and only
                        // its position follows the nearest edge.
                        if (!reCreate)
                        {
                            var vertexMilling = GetNearestVertex(tempMillingCenter, oldFace);
                            for (int j = 0; j < itemMilling.Vertexes.Count; j++)
                            {
                                var mVertex = itemMilling.Vertexes[j];
                                double mX = mVertex.Position.X + dicFace_To_PanelVertex[vertexMilling.FaceKey].VertexPosition.X - vertexMilling.VertexPosition.X;
                                double mY = mVertex.Position.Y + dicFace_To_PanelVertex[vertexMilling.FaceKey].VertexPosition.Y - vertexMilling.VertexPosition.Y;
                                mVertex.Position = new Vector2(mX, mY);
                            }
                        }

                        // This runs for any milling with R-corner parameters, including one just
                        // rebuilt from pocket parameters, because it reads the current list entry.
                        if (panelnew.Millings[i].SideRCornerParam != null)
                        {
                            var tRCornerParam = (CSideRCornerParam)panelnew.Millings[i].SideRCornerParam.DeepCopy();
                            // A corner that sat on an old extreme within 0.00005 is moved to the
                            // matching new extreme. Example: with an old maximum X of 600 and a
                            // new one of 800, a corner at X=600 moves to 800. A corner not on an
                            // old extreme keeps its coordinate.
                            if (Math.Abs(tRCornerParam.Position.X - oldFace.Min(p => p.VertexPosition.X)) < 0.00005)
                            {
                                tRCornerParam.Position.X = listNewFace.Min(p => p.VertexPosition.X);
                            }
                            else if (Math.Abs(tRCornerParam.Position.X - oldFace.Max(p => p.VertexPosition.X)) < 0.00005)
                            {
                                tRCornerParam.Position.X = listNewFace.Max(p => p.VertexPosition.X);
                            }

                            if (Math.Abs(tRCornerParam.Position.Y - oldFace.Min(p => p.VertexPosition.Y)) < 0.00005)
                            {
                                tRCornerParam.Position.Y = listNewFace.Min(p => p.VertexPosition.Y);
                            }
                            else if (Math.Abs(tRCornerParam.Position.Y - oldFace.Max(p => p.VertexPosition.Y)) < 0.00005)
                            {
                                tRCornerParam.Position.Y = listNewFace.Max(p => p.VertexPosition.Y);
                            }

                            panelnew.Millings[i] = ParamToMilling.GetRCornerMillingFromParam(panelnew, tRCornerParam, panelnew.Millings[i].GuIdCode);
                        }
                    }
                }

                if (panelnew.ObliqueHoles.Count > 0)
                {
                    for (int i = 0; i < panelnew.ObliqueHoles.Count; i++)
                    {
                        //设计位置最近的面的边界,然后旧板最近边界和新板相同的边界与boderInfo 点相连
                        if (!panelnew.ObliqueHoles[i].IsLamelloRelated)
                        {
                            var oblhole = panelnew.ObliqueHoles[i];
                            var nearestHoleVertex = GetNearestVertex(oblhole.CenterPoint, oldFace);

                            double obliqueHoleX = oblhole.CenterPoint.X + dicFace_To_PanelVertex[nearestHoleVertex.FaceKey].VertexPosition.X - nearestHoleVertex.VertexPosition.X;
                            double obliqueHoleY = oblhole.CenterPoint.Y + dicFace_To_PanelVertex[nearestHoleVertex.FaceKey].VertexPosition.Y - nearestHoleVertex.VertexPosition.Y;
                            double obliqueHoleZ = oblhole.CenterPoint.Z + dicFace_To_PanelVertex[nearestHoleVertex.FaceKey].VertexPosition.Z - nearestHoleVertex.VertexPosition.Z;

                            // As with holes, only an axis outside the panel or within 0.1 of an
                            // edge is replaced. The replacement is its original coordinate scaled
                            // by the size ratio.
                            if (!IsInPanel(panelnew, obliqueHoleX, obliqueHoleY, obliqueHoleZ, tolerance: 0.1))
                            {
                                //不在新板内，按比例调整X,Y,Z
                                if (obliqueHoleX < panelMinX + 0.1 || obliqueHoleX > panelMaxX - 0.1)
                                {
                                    obliqueHoleX = oblhole.CenterPoint.X * panelnew.Length / oldlength;
                                }
                                if (obliqueHoleY < panelMinY + 0.1 || obliqueHoleY > panelMaxY - 0.1)
                                {
                                    obliqueHoleY = oblhole.CenterPoint.Y * panelnew.Width / oldwidth;
                                }
                                if (obliqueHoleZ < limitMinZ + 0.1 || obliqueHoleZ > limitMaxZ - 0.1)
                                {
                                    obliqueHoleZ = oblhole.CenterPoint.Z * panelnew.Thickness / oldthickness;
                                }
                            }

                            oblhole.CenterPoint.X = obliqueHoleX;
                            oblhole.CenterPoint.Y = obliqueHoleY;
                            oblhole.CenterPoint.Z = obliqueHoleZ;
                        }
                    }
                }

                //重新生成拉手
                if (panelnew.ObjCollection.Count > 0)
                {
                    for (int i = 0; i < panelnew.ObjCollection.Count; i++)
                    {
                        var obj = panelnew.ObjCollection[i];

                        // Only door-handle objects in the collection are rebuilt, each from a deep
                        // copy of itself and its ParamObj. Objects of other types keep their
                        // current geometry.
                        if (obj.ObjectType == CamObjectType.EDoorHandle)
                        {
                            var tempDoorHandle = (CBaseDoorHandle)((CBaseDoorHandle)obj).DeepCopy();
                            CBaseDoorHandle tmpDoorHandle = ParamToDoorHandle.GetDoorHandleFromParam(panelnew, tempDoorHandle.ParamObj, tempDoorHandle);
                            panelnew.ObjCollection[i] = (BaseCamObject)tmpDoorHandle;
                        }
                    }
                }
                // True means the sizes differed and every feature collection has been reprocessed
                // against the new sizes.
                return true;
            }
            // Reached only when length, width and thickness all equal the old values, in which
            // case nothing was modified.
            return false;
        }

   }
}
