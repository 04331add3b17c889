/*
 * Reflects a panel's slots and millings across an X, Y or Z plane through a reference point and
 * returns new objects, leaving the input lists' order but not always their length. Non-parametric
 * slots are deep-copied, and their points and normals are reflected. Their faces are swapped and
 * their outline is rebuilt from the new values. MirrorSlotLsForParam sends slots without a
 * parameter object to MirrorSlotLsOldSingle and regenerates the rest from mirrored parameters.
 * MirrorMillings reflects vertex outlines of Up/Down millings or remaps the face of others, then
 * updates rectangle or side R-corner parameters before recomputing bounds.
 * UpdateFaceArrowDirectionMirrorResult supplies the mirrored face, direction and arrow face for
 * both parametric paths.
 */
using netCore;
using netDxf;
using netDxf.Entities;
using netHoleModel;
using netToolLib;
using System;
using System.Collections.Generic;
using netModel.netHole;

namespace netHole
{
    /// <summary>
    /// 孔数学计算类
    /// </summary>
    public partial class CHoleMath
    {
        #region 孔槽镜像
        /// <summary>
        /// 镜像孔槽集合
        /// </summary>
        /// <param name="oldSlotLs">原始孔槽集合</param>
        /// <param name="refPtV">基准点</param>
        /// <param name="mirrorPlane">镜像平面</param>
        /// <returns>镜像孔槽集合</returns>
        private static List<CBaseSlot> MirrorSlotLs(List<CBaseSlot> oldSlotLs, Vector3 refPtV, MirrorPlane mirrorPlane)
        {
            // One deep copy per input slot is added, so the result has the same count and order as
            // the input; an empty input gives an empty list.
            List<CBaseSlot> newSlotLs = new List<CBaseSlot>();//镜像后孔槽集合
            // Scratch value for the point loops, where each element is read into p, changed and
            // stored back, since a list element of a value type can't be changed in place.
            Vector3 p = Vector3.Zero;

            //循环加工对象集合
            foreach (CBaseSlot slot in oldSlotLs)
            {
                CBaseSlot newSlot = ObjectHelper.DeepCopy(slot);

                // Each axis reflects a coordinate as 2 * ref - value; for example ref.X = 300 and
                // X = 100 gives 500, and a point on the plane (X = 300) stays put.
                switch (mirrorPlane)
                {
                    case MirrorPlane.XPlane:
                        {
                            newSlot.StartPoint.X = refPtV.X * 2 - newSlot.StartPoint.X;
                            newSlot.EndPoint.X = refPtV.X * 2 - newSlot.EndPoint.X;

                            // A NaN or zero normal is left as is; otherwise only the component
                            // along the mirror axis changes sign, so (0.6, 0, 0.8) across X
                            // becomes (-0.6, 0, 0.8).
                            if (!Vector3.IsNaNOrZero(newSlot.ObliqueNormal))
                            {
                                newSlot.ObliqueNormal.X *= -1;
                            }

                            for (int i = 0; i < newSlot.Points.Count; i++)
                            {
                                p = newSlot.Points[i];
                                p.X = refPtV.X * 2 - p.X;
                                newSlot.Points[i] = p;
                            }

                            // Across X only Front and Back trade places; any other face keeps its
                            // value.
                            if (newSlot.OperatePlane == OperatePlaneFlags.Front) newSlot.OperatePlane = OperatePlaneFlags.Back;
                            else if (newSlot.OperatePlane == OperatePlaneFlags.Back) newSlot.OperatePlane = OperatePlaneFlags.Front;
                        }
                        break;
                    case MirrorPlane.YPlane:
                        {
                            newSlot.StartPoint.Y = refPtV.Y * 2 - newSlot.StartPoint.Y;
                            newSlot.EndPoint.Y = refPtV.Y * 2 - newSlot.EndPoint.Y;

                            if (!Vector3.IsNaNOrZero(newSlot.ObliqueNormal))
                            {
                                newSlot.ObliqueNormal.Y *= -1;
                            }

                            for (int i = 0; i < newSlot.Points.Count; i++)
                            {
                                p = newSlot.Points[i];
                                p.Y = refPtV.Y * 2 - p.Y;
                                newSlot.Points[i] = p;
                            }

                            // Across Y only Left and Right trade places; any other face keeps its
                            // value.
                            if (newSlot.OperatePlane == OperatePlaneFlags.Left) newSlot.OperatePlane = OperatePlaneFlags.Right;
                            else if (newSlot.OperatePlane == OperatePlaneFlags.Right) newSlot.OperatePlane = OperatePlaneFlags.Left;
                        }
                        break;
                    case MirrorPlane.ZPlane:
                        {
                            newSlot.StartPoint.Z = refPtV.Z * 2 - newSlot.StartPoint.Z;
                            newSlot.EndPoint.Z = refPtV.Z * 2 - newSlot.EndPoint.Z;

                            if (!Vector3.IsNaNOrZero(newSlot.ObliqueNormal))
                            {
                                newSlot.ObliqueNormal.Z *= -1;
                            }

                            for (int i = 0; i < newSlot.Points.Count; i++)
                            {
                                p = newSlot.Points[i];
                                p.Z = refPtV.Z * 2 - p.Z;
                                newSlot.Points[i] = p;
                            }

                            // Across Z only Upper and Down trade places; any other face keeps its
                            // value.
                            if (newSlot.OperatePlane == OperatePlaneFlags.Upper) newSlot.OperatePlane = OperatePlaneFlags.Down;
                            else if (newSlot.OperatePlane == OperatePlaneFlags.Down) newSlot.OperatePlane = OperatePlaneFlags.Upper;
                        }
                        break;
                    // An unknown plane changes no coordinate, but the slot is still copied and its
                    // vertexes rebuilt below.
                    default:
                        break;
                }

                // The outline is regenerated from the mirrored start, end and points rather than
                // mirrored itself, so it always agrees with the new parameters.
                newSlot.Vertexes = netCore.netMap.GeoMapHelper.GetSlotCircleCornerVertexesFromParam(newSlot, false);

                newSlotLs.Add(newSlot);
            }

            return newSlotLs;
        }

        /// <summary>
        /// 镜像单个孔槽(非参数化)
        /// </summary>
        /// <param name="item">原始孔槽</param>
        /// <param name="refPtV">基准点</param>
        /// <param name="mirrorPlane">镜像平面</param>
        /// <returns>镜像后孔槽</returns>
        private static CBaseSlot MirrorSlotLsOldSingle(CBaseSlot item, Vector3 refPtV, MirrorPlane mirrorPlane)
        {
            Vector3 p = Vector3.Zero;
            // Does the same work as one pass of the MirrorSlotLs loop, for a single slot; the two
            // must be kept in step when either changes.
            CBaseSlot newSlot = ObjectHelper.DeepCopy(item);

            switch (mirrorPlane)
            {
                case MirrorPlane.XPlane:
                    {
                        newSlot.StartPoint.X = refPtV.X * 2 - newSlot.StartPoint.X;
                        newSlot.EndPoint.X = refPtV.X * 2 - newSlot.EndPoint.X;

                        if (!Vector3.IsNaNOrZero(newSlot.ObliqueNormal))
                        {
                            newSlot.ObliqueNormal.X *= -1;
                        }

                        for (int i = 0; i < newSlot.Points.Count; i++)
                        {
                            p = newSlot.Points[i];
                            p.X = refPtV.X * 2 - p.X;
                            newSlot.Points[i] = p;
                        }

                        if (newSlot.OperatePlane == OperatePlaneFlags.Front) newSlot.OperatePlane = OperatePlaneFlags.Back;
                        else if (newSlot.OperatePlane == OperatePlaneFlags.Back) newSlot.OperatePlane = OperatePlaneFlags.Front;
                    }
                    break;
                case MirrorPlane.YPlane:
                    {
                        newSlot.StartPoint.Y = refPtV.Y * 2 - newSlot.StartPoint.Y;
                        newSlot.EndPoint.Y = refPtV.Y * 2 - newSlot.EndPoint.Y;

                        if (!Vector3.IsNaNOrZero(newSlot.ObliqueNormal))
                        {
                            newSlot.ObliqueNormal.Y *= -1;
                        }

                        for (int i = 0; i < newSlot.Points.Count; i++)
                        {
                            p = newSlot.Points[i];
                            p.Y = refPtV.Y * 2 - p.Y;
                            newSlot.Points[i] = p;
                        }

                        if (newSlot.OperatePlane == OperatePlaneFlags.Left) newSlot.OperatePlane = OperatePlaneFlags.Right;
                        else if (newSlot.OperatePlane == OperatePlaneFlags.Right) newSlot.OperatePlane = OperatePlaneFlags.Left;
                    }
                    break;
                case MirrorPlane.ZPlane:
                    {
                        newSlot.StartPoint.Z = refPtV.Z * 2 - newSlot.StartPoint.Z;
                        newSlot.EndPoint.Z = refPtV.Z * 2 - newSlot.EndPoint.Z;

                        if (!Vector3.IsNaNOrZero(newSlot.ObliqueNormal))
                        {
                            newSlot.ObliqueNormal.Z *= -1;
                        }

                        for (int i = 0; i < newSlot.Points.Count; i++)
                        {
                            p = newSlot.Points[i];
                            p.Z = refPtV.Z * 2 - p.Z;
                            newSlot.Points[i] = p;
                        }

                        if (newSlot.OperatePlane == OperatePlaneFlags.Upper) newSlot.OperatePlane = OperatePlaneFlags.Down;
                        else if (newSlot.OperatePlane == OperatePlaneFlags.Down) newSlot.OperatePlane = OperatePlaneFlags.Upper;
                    }
                    break;
                default:
                    break;
            }

            // The vertexes are rebuilt after the switch so they reflect the mirrored start, end
            // and points.
            newSlot.Vertexes = netCore.netMap.GeoMapHelper.GetSlotCircleCornerVertexesFromParam(newSlot, false);

            return newSlot;
        }

        /// <summary>
        /// 镜像孔槽信息(参数化)
        /// </summary>
        /// <param name="oldSlotLs">原始孔槽集合</param>
        /// <param name="refPtV">孔槽基准点</param>
        /// <param name="mirrorPlane">镜像平面</param>
        /// <param name="panel">板件</param>
        /// <returns>镜像后孔槽集合</returns>
        private static List<CBaseSlot> MirrorSlotLsForParam(List<CBaseSlot> oldSlotLs, Vector3 refPtV, MirrorPlane mirrorPlane, CBasePanel panel)
        {
            List<CBaseSlot> newSlotLs = new List<CBaseSlot>();//镜像后孔槽集合
            Vector2 p = Vector2.Zero;

            //循环加工对象集合
            foreach (CBaseSlot slot in oldSlotLs)
            {
                CSlotParam oldParam = slot.ParamObj;
                // A slot without a parameter object is mirrored by coordinates instead and skips
                // the suffix update applied to regenerated slots below.
                if (oldParam == null)
                {
                    CBaseSlot mirrorSlot = MirrorSlotLsOldSingle(slot, refPtV, mirrorPlane);
                    newSlotLs.Add(mirrorSlot);
                    continue;
                }

                // Item1 is the mirrored current face, Item2 the mirrored direction and Item3 the
                // mirrored arrow face.
                Tuple<OperatePlaneFlags, OperatePlaneFlags, OperatePlaneFlags> mirrorResult = UpdateFaceArrowDirectionMirrorResult(mirrorPlane, oldParam.CurFace, oldParam.Direction, oldParam.ArrowFace);

                // The mirrored values are written onto the ParamObj instance taken from the input
                // slot, and that same instance is then passed to GetSlotFromParam.
                oldParam.Face = mirrorResult.Item1;
                oldParam.CurFace = mirrorResult.Item1;
                oldParam.Direction = mirrorResult.Item2;

                // For oblique faces or oblique slots the oblique face is kept equal to the new
                // direction.
                if (oldParam.IsObliqueFace || oldParam.IsObliqueSlot) oldParam.ObliqueFace = oldParam.Direction;

                oldParam.ArrowFace = mirrorResult.Item3;

                // A slot counts as vertical when its face is Before or After, or when it lies on
                // Up or Down and runs Before or After; for example face Up with direction Left
                // gives false.
                if (((oldParam.CurFace == OperatePlaneFlags.Up || oldParam.CurFace == OperatePlaneFlags.Down) && (oldParam.Direction == OperatePlaneFlags.Before || oldParam.Direction == OperatePlaneFlags.After)) ||
                    ((oldParam.CurFace == OperatePlaneFlags.Before || oldParam.CurFace == OperatePlaneFlags.After)))
                {
                    oldParam.IsVertical = true;
                }
                else oldParam.IsVertical = false;

                // A center within 0.0001 of zero on both axes is left at zero; any other center is
                // reflected through MirrorSingleFaceVector2.
                if (!Vector2.Equals(Vector2.Zero, oldParam.SideSlotCenter, 0.0001f))
                {
                    oldParam.SideSlotCenter = MirrorSingleFaceVector2(oldParam.SideSlotCenter, refPtV, mirrorPlane);
                }

                // Custom hypotenuse end points are reflected only when the customize flag is set.
                if (oldParam.IsHypotenuseCustomize)
                {
                    oldParam.HypotenuseStartEndPoint = UpdateHypotenusePoints(mirrorPlane, refPtV, oldParam.HypotenuseStartEndPoint);
                }

                bool canCreate = true;
                // The slot is rebuilt from the mirrored parameters. When canCreate comes back false the
                // slot is dropped, so the output can be shorter than the input.
                CBaseSlot newSlot = netCore.ParamHelper.ParamToSlot.GetSlotFromParam(oldParam, slot, panel, ref canCreate);
                if (canCreate)
                {
                    // Only slots that were actually created get the suffix update.
                    ObjCollectionUtil.RatateMirrorCamObjectSuffix(newSlot, true);
                    newSlotLs.Add(newSlot);
                }
            }

            return newSlotLs;
        }

        //译法：Mirror Milling 
        /// <summary>
        /// 镜像镜像铣铣槽集合
        /// </summary>
        /// <param name="oldMillings">原始铣槽集合</param>
        /// <param name="refPtV">基准点</param>
        /// <param name="mirrorPlane">镜像平面</param>
        /// <param name="panel">镜像板件</param>
        /// <returns>镜像后加工集合（镜像后的中心点，如果按正常计算，必然与原始点之间有一个偏移值，这个偏移值等于X向长度,
        /// 将X向镜像的值再中心点进行偏移，获取到的铣槽顶点数据与镜像后铣槽的顶点数据保持一致，但起点不一致）</returns>
        private static List<CBaseMilling> MirrorMillings(List<CBaseMilling> oldMillings, Vector3 refPtV, MirrorPlane mirrorPlane, CBasePanel panel)
        {
            List<CBaseMilling> newMillings = new List<CBaseMilling>();//镜像后加工对象集合
            Vector2 p = Vector2.Zero;

            //循环加工对象集合
            foreach (CBaseMilling milling in oldMillings)
            {
                // Set only when the X or Y branch prepends a vertex, which also means the vertex
                // list had at least one entry.
                bool isReverse = false;
                CBaseMilling newMillingSlot = ObjectHelper.DeepCopy(milling);
                List<LwPolylineVertex> newVertexes = new List<LwPolylineVertex>();
                // Only Up/Down millings hold an outline in the plane being reflected; for any
                // other face only the operate plane is remapped by MirrorSingleFace.
                if (milling.OperatePlane == OperatePlaneFlags.Up || milling.OperatePlane == OperatePlaneFlags.Down)
                {
                    for (int i = 0; i < newMillingSlot.Vertexes.Count; i++)
                    {
                        p = newMillingSlot.Vertexes[i].Position;
                        // X and Y reflect the 2D position with the same 2 * ref - value rule; Z
                        // leaves positions unchanged and only swaps Up and Down, which sets the
                        // same value on every vertex.
                        switch (mirrorPlane)
                        {
                            case MirrorPlane.XPlane:
                                {
                                    p.X = refPtV.X * 2 - p.X;
                                }
                                break;
                            case MirrorPlane.YPlane:
                                {
                                    p.Y = refPtV.Y * 2 - p.Y;
                                }
                                break;
                            case MirrorPlane.ZPlane:
                                {
                                    if (milling.OperatePlane == OperatePlaneFlags.Up)
                                        newMillingSlot.OperatePlane = OperatePlaneFlags.Down;
                                    else if (milling.OperatePlane == OperatePlaneFlags.Down)
                                        newMillingSlot.OperatePlane = OperatePlaneFlags.Up;
                                }
                                break;
                        }

                        LwPolylineVertex lwVertex = new LwPolylineVertex(p);
                        // Across Z the vertex order stays the same, so each vertex keeps its own
                        // bulge.
                        if (mirrorPlane == MirrorPlane.ZPlane)
                        {
                            lwVertex.Bulge = newMillingSlot.Vertexes[i].Bulge;
                            newVertexes.Add(lwVertex);
                        }
                        else
                        {
                            // Across X or Y each vertex is prepended, which reverses the order. A
                            // bulge belongs to the segment leaving its vertex, so new vertex i
                            // takes the bulge of old vertex i - 1, and vertex 0 takes the bulge of
                            // the last, closing segment. For A, B, C with an arc from B to C, the
                            // reversed list is C', B', A', and C' carries B's bulge. A reflection
                            // flips an arc's sense and reversing the path flips it back, so the
                            // sign is kept.
                            if (i > 0 && newMillingSlot.Vertexes[i - 1].Bulge != 0) lwVertex.Bulge = newMillingSlot.Vertexes[i - 1].Bulge;
                            else if (i == 0 && newMillingSlot.Vertexes[newMillingSlot.Vertexes.Count - 1].Bulge != 0) lwVertex.Bulge = newMillingSlot.Vertexes[newMillingSlot.Vertexes.Count - 1].Bulge;
                            newVertexes.Insert(0, lwVertex);
                            isReverse = true;
                        }
                    }

                    // SetVertexReverse is applied to the new list only when the original first and
                    // last positions differ by more than 0.0001; an empty list never reaches this
                    // index because isReverse stays false.
                    if (isReverse && !Vector2.Equals(newMillingSlot.Vertexes[0].Position, newMillingSlot.Vertexes[newMillingSlot.Vertexes.Count - 1].Position, 0.0001f))
                        netCore.netMap.GeoMapHelper.SetVertexReverse(newVertexes);

                    // The prepended list replaces the copied vertexes whatever the plane,
                    // including the order-preserving Z case.
                    newMillingSlot.Vertexes = newVertexes;
                }
                else newMillingSlot.OperatePlane = MirrorSingleFace(milling.OperatePlane, mirrorPlane);

                #region 如果为参数化铣槽，需要更新其铣槽参数
                // Parametric rectangle millings get their stored parameters mirrored as well, so
                // later regeneration matches the reflected outline.
                if (newMillingSlot.FromParamType == (int)MillingFromParamTypeFlags.Rectangle && newMillingSlot.MillingParam != null)
                {
                    Tuple<OperatePlaneFlags, OperatePlaneFlags, OperatePlaneFlags> mirrorResult = UpdateFaceArrowDirectionMirrorResult(mirrorPlane, newMillingSlot.MillingParam.CurFace, newMillingSlot.MillingParam.Direction, newMillingSlot.MillingParam.ArrowFace);
                    newMillingSlot.MillingParam.CurFace = mirrorResult.Item1;
                    newMillingSlot.MillingParam.Direction = mirrorResult.Item2;
                    newMillingSlot.MillingParam.ArrowFace = mirrorResult.Item3;
                    // The angle is reflected as 180 - Angle on every plane, so 30 becomes 150 and
                    // 90 stays 90.
                    newMillingSlot.MillingParam.Angle = 180 - newMillingSlot.MillingParam.Angle;
                    // Across X the corner radii swap 1 with 4 and 2 with 3; across Y they swap 1
                    // with 2 and 3 with 4; across Z they stay as they were.
                    if (mirrorPlane == MirrorPlane.XPlane)
                    {
                        double tempDouble = newMillingSlot.MillingParam.Radius1;
                        newMillingSlot.MillingParam.Radius1 = newMillingSlot.MillingParam.Radius4;
                        newMillingSlot.MillingParam.Radius4 = tempDouble;

                        double tempDouble2 = newMillingSlot.MillingParam.Radius3;
                        newMillingSlot.MillingParam.Radius3 = newMillingSlot.MillingParam.Radius2;
                        newMillingSlot.MillingParam.Radius2 = tempDouble2;
                    }
                    else if (mirrorPlane == MirrorPlane.YPlane)
                    {
                        double tempDouble = newMillingSlot.MillingParam.Radius1;
                        newMillingSlot.MillingParam.Radius1 = newMillingSlot.MillingParam.Radius2;
                        newMillingSlot.MillingParam.Radius2 = tempDouble;

                        double tempDouble2 = newMillingSlot.MillingParam.Radius3;
                        newMillingSlot.MillingParam.Radius3 = newMillingSlot.MillingParam.Radius4;
                        newMillingSlot.MillingParam.Radius4 = tempDouble2;
                    }

                    // Side millings, judged by the original milling, replace the mirrored outline
                    // with one regenerated from the updated rectangle parameters and the panel.
                    if (milling.IsSide)
                    {
                        newMillingSlot.Vertexes.Clear();
                        newMillingSlot.Vertexes.AddRange(netCore.netMap.GeoMapHelper.GetPocketMillingNewVertexesFromParam(newMillingSlot.MillingParam, panel));
                    }
                }
                else if (newMillingSlot.FromParamType == (int)MillingFromParamTypeFlags.SideRCorner && newMillingSlot.SideRCornerParam != null)
                {
                    // The face and direction come from the original milling's parameters and no
                    // arrow face is passed, so the third item of the result is not used.
                    Tuple<OperatePlaneFlags, OperatePlaneFlags, OperatePlaneFlags> mirrorResult = UpdateFaceArrowDirectionMirrorResult(mirrorPlane, milling.SideRCornerParam.ZDirDatumFace, milling.SideRCornerParam.Direction, OperatePlaneFlags.None);
                    newMillingSlot.SideRCornerParam.ZDirDatumFace = mirrorResult.Item1;
                    newMillingSlot.SideRCornerParam.Direction = mirrorResult.Item2;

                    // The corner position is reflected about the panel center rather than about
                    // refPtV.
                    newMillingSlot.SideRCornerParam.Position =
                        MirrorSingleFaceVector3(newMillingSlot.SideRCornerParam.Position, new Vector3(panel.PanelCenter.X, panel.PanelCenter.Y, panel.PanelCenter.Z), mirrorPlane);

                    // The outline is regenerated from the mirrored side R-corner parameters,
                    // replacing whatever the vertex step produced.
                    newMillingSlot.Vertexes = netCore.netMap.GeoMapHelper.GetSideRCornerNewVertexesFromParam(panel, newMillingSlot.SideRCornerParam);
                }
                #endregion
                // The max/min bounds are bound only after the outline is final, so this call must
                // stay after the parameter updates above.
                netCore.ParamHelper.ParamToMilling.GetAndBindMaxMinForMilling(newMillingSlot, panel);
                // Every milling gets the suffix update, unlike slots, where only regenerated ones
                // do.
                ObjCollectionUtil.RatateMirrorCamObjectSuffix(newMillingSlot, true);
                newMillings.Add(newMillingSlot);
            }

            return newMillings;
        }
        #endregion
    }
}
