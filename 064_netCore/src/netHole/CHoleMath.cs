/*
 * Rotates and mirrors a panel in place: its outline, its length, width and grain, its face state,
 * its edge-banding string and every machining-feature list it carries. RotatePanel and MirrorPanel
 * first transform the outline vertices. Then, for each feature list, they deep-copy the list,
 * clear the panel's list and refill it from a per-type helper such as RotateHoles or
 * RotateObliqueHoles. A rotation turns about an axis through the origin by rAngle and then shifts
 * by a delta vector; a mirror reflects about a centre built from the quadrant and the panel size.
 * Hole faces are remapped through 90°, 180° or 270° tables picked from the angle. IsBigHole
 * separately checks a hole against the shared tool list.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using netDxf;
using netDxf.Entities;
using netHole;
using netHoleModel;
using netMap;
using netToolLib;
using netModel.netHole;

namespace netHole
{
    /// <summary>
    /// 封装板件倒角、旋转、镜像操作
    /// </summary>
    public partial class CHoleMath
    {
        #region 倒角操作
        /// <summary>
        /// Cycles the four comma-separated edge entries in place, repeating count times. One
        /// forward step (isAngleOverZero true) turns [a,b,c,d] into [c,d,b,a]. One backward step
        /// turns [a,b,c,d] into [d,c,a,b] and exactly undoes a forward step, so three forward steps
        /// equal one backward step. The array must hold at least four entries.
        /// </summary>
        static void RoteEdgeWithUnitZ(string[] edges, int count, bool isAngleOverZero)
        {
            if (isAngleOverZero)
            {
                for (int i = 0; i < count; i++)
                {
                    var tmpEdge = edges[0];
                    edges[0] = edges[2];
                    edges[2] = edges[1];
                    edges[1] = edges[3];
                    edges[3] = tmpEdge;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    var tmpEdge = edges[0];
                    edges[0] = edges[3];
                    edges[3] = edges[1];
                    edges[1] = edges[2];
                    edges[2] = tmpEdge;
                }
            }

        }
        #endregion

        #region 旋转板件操作

        /// <summary>
        /// 旋转板件
        /// </summary>
        /// <param name="panel">目标板件</param>
        /// <param name="rAngle">绕normal转动的角度</param>
        /// <param name="normal">转动轴中心方向</param>
        /// <param name="coorAxisAngle">板件自身转动方向</param>
        public static void RotatePanel(CBasePanel panel, double rAngle, Vector3 normal, double coorAxisAngle, Vector3 delPtV)
        {
            // A negative turn is taken as the same positive turn (-π/2 as 3π/2), so every face
            // mapping below picks the branch that matches the real rotation.
            if (rAngle < 0) rAngle += 2 * System.Math.PI;
            // Exact double comparison, so the flag is true only when coorAxisAngle is exactly π/2
            // or 3π/2. UpdatePanelPosType receives it together with the already normalised angle.
            bool isRadianWidthBetweenPiFactor = coorAxisAngle == System.Math.PI / 2 || coorAxisAngle == System.Math.PI / 2 + System.Math.PI;
            panel.PanelPosState = UpdatePanelPosType(normal, panel.PanelPosState, isRadianWidthBetweenPiFactor, rAngle);

            // Any angle other than exactly π swaps length and width, including zero. A half turn
            // keeps the footprint. Grain flips between the width and length flags; any other grain
            // value is kept.
            if (!rAngle.Equals(System.Math.PI))
            {
                var tmpV = panel.Length;
                panel.Length = panel.Width;
                panel.Width = tmpV;
                if (panel.Grain == GrainTypeFlags.WidthAsGrain)
                {
                    panel.Grain = GrainTypeFlags.LengthAsGrain;
                }
                else if (panel.Grain == GrainTypeFlags.LengthAsGrain)
                {
                    panel.Grain = GrainTypeFlags.WidthAsGrain;
                }
            }

            // Each vertex is lifted to Z=0, rotated about normal through the origin, shifted by
            // delPtV, and its Z is dropped. Example: normal +Z, π/2, vertex (100,0) becomes
            // (0,100) plus the delta.
            var tmpv3 = Vector3.Zero;
            for (int j = 0; j < panel.Vertexes.Count; j++)
            {
                // tmpv3 is reused and still holds the previous vertex's rotated Z, so Z must be
                // reset before each rotation.
                tmpv3.Z = 0;
                tmpv3.X = panel.Vertexes[j].Position.X;
                tmpv3.Y = panel.Vertexes[j].Position.Y;
                tmpv3 = MathHelper.RotateAboutAxis(tmpv3, normal, rAngle) + delPtV;
                panel.Vertexes[j].Position = new Vector2(tmpv3.X, tmpv3.Y);
            }
            // Turning about an axis other than ±Z flips the outline over, which reverses its
            // winding seen from +Z. The vertex order is therefore reversed to restore the original
            // direction.
            if (!normal.Equals(Vector3.UnitZ) && (!normal.Equals(-Vector3.UnitZ)))
            {
                List<LwPolylineVertex> tmpUpperOutLineVertexes = new List<LwPolylineVertex>();
                for (int j = 0; j < panel.Vertexes.Count; j++)
                {
                    LwPolylineVertex item = new LwPolylineVertex(panel.Vertexes[j].Position);
                    // A bulge belongs to the segment that starts at its vertex. After reversal,
                    // the segment that now starts at vertex j is the old segment from j-1, so it
                    // takes that bulge; vertex 0 takes the last vertex's bulge, which closes the
                    // loop. Flipping the outline and reversing the traversal each invert the arc
                    // direction, so the bulge sign stays unchanged.
                    if (j > 0 && panel.Vertexes[j - 1].Bulge != 0)
                    {
                        item.Bulge = panel.Vertexes[j - 1].Bulge;
                    }
                    else if (j == 0 && panel.Vertexes[panel.Vertexes.Count - 1].Bulge != 0)
                    {
                        item.Bulge = panel.Vertexes[panel.Vertexes.Count - 1].Bulge;
                    }
                    tmpUpperOutLineVertexes.Insert(0, item);
                }
                panel.Vertexes.Clear();
                panel.Vertexes.AddRange(tmpUpperOutLineVertexes);
            }

            // The copy is needed because the panel's list is cleared before the helper reads the
            // holes; passing panel.Holes directly would hand the helper an empty list.
            List<CBaseHole> holes = netCore.ObjectHelper.DeepCopy(panel.Holes);
            panel.Holes.Clear();
            panel.Holes.AddRange(RotateHoles(holes, normal, rAngle, delPtV));

            List<CBaseSlot> slots = netCore.ObjectHelper.DeepCopy(panel.Slots);
            panel.Slots.Clear();
            panel.Slots.AddRange(RotateSlotsForParam(slots, normal, rAngle, delPtV, panel));

            List<CBaseMilling> tmpMillings = netCore.ObjectHelper.DeepCopy(panel.Millings);
            panel.Millings.Clear();
            panel.Millings.AddRange(RotateMillings(tmpMillings, normal, rAngle, delPtV, panel));

            // A null optional list is replaced by an empty one so later code can use it. Holes,
            // Slots, Millings, Lamellos and Locks are used here without this check.
            if (panel.ObjCollection != null)
            {
                List<BaseCamObject> curObjs = netCore.ObjectHelper.DeepCopy(panel.ObjCollection);
                panel.ObjCollection.Clear();
                panel.ObjCollection.AddRange(RotateObjCollection(curObjs, normal, rAngle, delPtV, panel));
            }
            else
            {
                panel.ObjCollection = new List<BaseCamObject>();
            }

            if (panel.ObliqueSlots != null)
            {
                List<CBaseObliqueSlot> obliqueSlots = netCore.ObjectHelper.DeepCopy(panel.ObliqueSlots);
                panel.ObliqueSlots.Clear();
                panel.ObliqueSlots.AddRange(RotateObliqueSlots(obliqueSlots, normal, rAngle, delPtV, panel));
            }
            else
            {
                panel.ObliqueSlots = new List<CBaseObliqueSlot>();
            }

            if (panel.ObliqueHoles != null)
            {
                List<CBaseObliqueHole> obliqueBaseHoles = netCore.ObjectHelper.DeepCopy(panel.ObliqueHoles);
                panel.ObliqueHoles.Clear();
                panel.ObliqueHoles.AddRange(RotateObliqueHoles(obliqueBaseHoles, normal, rAngle, delPtV, panel));
            }
            else
            {
                panel.ObliqueHoles = new List<CBaseObliqueHole>();
            }

            if (panel.DoorHandles != null)
            {
                List<CBaseDoorHandle> doorHandles = netCore.ObjectHelper.DeepCopy(panel.DoorHandles);
                panel.DoorHandles.Clear();
                panel.DoorHandles.AddRange(RotateDoorHandles(doorHandles, normal, rAngle, delPtV, panel));
            }
            else
            {
                panel.DoorHandles = new List<CBaseDoorHandle>();
            }

            if (panel.DoorGemels != null)
            {
                List<CBaseDoorGemel> doorGemels = netCore.ObjectHelper.DeepCopy(panel.DoorGemels);
                panel.DoorGemels.Clear();
                panel.DoorGemels.AddRange(RotateDoorGemels(doorGemels, normal, rAngle, delPtV));
            }
            else
            {
                panel.DoorGemels = new List<CBaseDoorGemel>();
            }

            if (panel.DoorKeyHoles != null)
            {
                List<CBaseDoorKeyHole> doorKeyHole = netCore.ObjectHelper.DeepCopy(panel.DoorKeyHoles);
                panel.DoorKeyHoles.Clear();
                panel.DoorKeyHoles.AddRange(RotateDoorKeyHoles(doorKeyHole, normal, rAngle, delPtV, panel));
            }
            else
            {
                panel.DoorKeyHoles = new List<CBaseDoorKeyHole>();
            }

            if (panel.DoorHinges != null)
            {
                List<CBaseDoorHinge> doorHinges = netCore.ObjectHelper.DeepCopy(panel.DoorHinges);
                panel.DoorHinges.Clear();
                panel.DoorHinges.AddRange(RotateDoorHinges(doorHinges, normal, rAngle, delPtV, panel));
            }
            else
            {
                panel.DoorHinges = new List<CBaseDoorHinge>();
            }

            List<CBaseLamello> lamellos = netCore.ObjectHelper.DeepCopy(panel.Lamellos);
            panel.Lamellos.Clear();
            panel.Lamellos.AddRange(RotateLamellos(lamellos, normal, rAngle, delPtV, panel));

            List<CBaseLock> tmpLocks = netCore.ObjectHelper.DeepCopy(panel.Locks);
            panel.Locks.Clear();
            panel.Locks.AddRange(RotateLocks(tmpLocks, normal, rAngle, delPtV, panel));

            // With no edge string the method ends here, after every feature has already been
            // rotated.
            if (panel.EdgeFBLR == null)
            {
                return;
            }
            var edges = panel.EdgeFBLR.Split(',');
            // An edge string that does not split into exactly four parts is left as it is.
            if (edges.Length == 4)
            {
                // About +Z: π/2 is one forward cycle and 3π/2 is three forward cycles. π is two
                // backward cycles, which swaps entries 0↔1 and 2↔3, e.g. "a,b,c,d" becomes
                // "b,a,d,c".
                if (normal.Equals(Vector3.UnitZ))
                {
                    if (rAngle.Equals(System.Math.PI / 2))
                    {
                        RoteEdgeWithUnitZ(edges, 1, true);
                    }
                    if (rAngle.Equals(System.Math.PI / 2 + System.Math.PI))
                    {
                        RoteEdgeWithUnitZ(edges, 3, true);
                    }
                    if (rAngle.Equals(-System.Math.PI / 2))
                    {
                        RoteEdgeWithUnitZ(edges, 1, false);
                    }
                    if (rAngle.Equals(System.Math.Abs(System.Math.PI)))
                    {
                        RoteEdgeWithUnitZ(edges, 2, false);
                    }
                }
                else if (normal.Equals(Vector3.UnitY))
                {
                    // Turning about Y swaps entries 2 and 3 and turning about X swaps entries 0
                    // and 1, whatever the angle. About -Z or any other axis, the order is kept.
                    RoteEdgeWithUnitY(edges);
                }
                else if (normal.Equals(Vector3.UnitX))
                {
                    RoteEdgeWithUnitX(edges);
                }
                // The string is rebuilt by appending each entry and putting a comma in front once
                // the string already has text.
                panel.EdgeFBLR = "";
                for (int j = 0; j < edges.Length; j++)
                {
                    if (!string.IsNullOrEmpty(panel.EdgeFBLR))
                    {
                        panel.EdgeFBLR += ",";
                    }
                    panel.EdgeFBLR += edges[j];
                }
            }
        }

        /// <summary>
        /// Swaps the third and fourth edge entries in place; an array of any other length than four
        /// is left untouched.
        /// </summary>
        static void RoteEdgeWithUnitY(string[] edges)
        {
            if (edges.Length != 4)
            {
                return;
            }
            var tmpV = edges[2];
            edges[2] = edges[3];
            edges[3] = tmpV;
        }

        /// <summary>
        /// Swaps the first and second edge entries in place; an array of any other length than four
        /// is left untouched.
        /// </summary>
        static void RoteEdgeWithUnitX(string[] edges)
        {
            if (edges.Length != 4)
            {
                return;
            }
            var tmpV = edges[0];
            edges[0] = edges[1];
            edges[1] = tmpV;
        }
        #endregion

        #region 镜像操作
        /// <summary>
        /// 封装镜像操作
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="curQuadrant"></param>
        /// <param name="mirrorPlane"></param>
        public static void MirrorPanel(CBasePanel panel, netHoleModel.Quadrant curQuadrant, netHoleModel.MirrorPlane mirrorPlane)
        {
            // The mirror centre is the panel's midpoint, with signs set by the quadrant. Quadrant1
            // gives (-L/2, W/2), Quadrant2 gives (-L/2, -W/2), Quadrant3 gives (L/2, -W/2), and
            // Quadrant4 or any other value gives (L/2, W/2).
            Vector3 Vcenter = new Vector3();
            switch (curQuadrant)
            {
                case netHoleModel.Quadrant.Quadrant1:
                    Vcenter.X = -panel.Length / 2;
                    Vcenter.Y = panel.Width / 2;
                    break;
                case netHoleModel.Quadrant.Quadrant2:
                    Vcenter.X = -panel.Length / 2;
                    Vcenter.Y = -panel.Width / 2;
                    break;
                case netHoleModel.Quadrant.Quadrant3:
                    Vcenter.X = panel.Length / 2;
                    Vcenter.Y = -panel.Width / 2;
                    break;
                case netHoleModel.Quadrant.Quadrant4:
                default:
                    Vcenter.X = panel.Length / 2;
                    Vcenter.Y = panel.Width / 2;
                    break;
            }
            // The outline is two-dimensional and never uses this Z; the helpers receive it with
            // the rest of the centre.
            Vcenter.Z = panel.Thickness / 2;

            List<LwPolylineVertex> tmpUpperOutLineVertexes = new List<LwPolylineVertex>();
            Vector2 tmpV = Vector2.Zero;
            for (int j = 0; j < panel.Vertexes.Count; j++)
            {
                tmpV = panel.Vertexes[j].Position;
                // Reflection about the centre line. For XAxis, x becomes 2·cx − x: with Quadrant4
                // and length 600, cx is 300, so x=0 becomes 600 and x=600 becomes 0. For YAxis, y
                // becomes 2·cy − y.
                switch (mirrorPlane)
                {
                    case netHoleModel.MirrorPlane.XAxis:
                        tmpV.X = Vcenter.X * 2 - tmpV.X;
                        break;
                    case netHoleModel.MirrorPlane.YAxis:
                        tmpV.Y = Vcenter.Y * 2 - tmpV.Y;
                        break;
                    case netHoleModel.MirrorPlane.ZAxis:
                    // ZAxis leaves positions unchanged, yet the order below is still reversed and
                    // the bulges are still shifted.
                    default:
                        break;
                }
                LwPolylineVertex item = new LwPolylineVertex(tmpV);
                // The bulge handover matches RotatePanel. Here reversal happens for every plane,
                // because a reflection always inverts the winding.
                if (j > 0 && panel.Vertexes[j - 1].Bulge != 0)
                {
                    item.Bulge = panel.Vertexes[j - 1].Bulge;
                }
                else if (j == 0 && panel.Vertexes[panel.Vertexes.Count - 1].Bulge != 0)
                {
                    item.Bulge = panel.Vertexes[panel.Vertexes.Count - 1].Bulge;
                }
                tmpUpperOutLineVertexes.Insert(0, item);
            }
            panel.Vertexes.Clear();
            panel.Vertexes.AddRange(tmpUpperOutLineVertexes);

            // Unlike RotatePanel, none of the lists below is checked for null, so every feature
            // list must exist before mirroring.
            List<CBaseHole> holes = netCore.ObjectHelper.DeepCopy(panel.Holes);
            panel.Holes.Clear();
            panel.Holes.AddRange(MirrorHoles(holes, Vcenter, mirrorPlane));

            List<CBaseSlot> slots = netCore.ObjectHelper.DeepCopy(panel.Slots);
            panel.Slots.Clear();
            panel.Slots.AddRange(MirrorSlotLsForParam(slots, Vcenter, mirrorPlane, panel));

            List<CBaseMilling> millings = netCore.ObjectHelper.DeepCopy(panel.Millings);
            panel.Millings.Clear();
            panel.Millings.AddRange(MirrorMillings(millings, Vcenter, mirrorPlane, panel));

            List<BaseCamObject> objs = netCore.ObjectHelper.DeepCopy(panel.ObjCollection);
            panel.ObjCollection.Clear();
            panel.ObjCollection.AddRange(MirrorObjCollections(objs, mirrorPlane, panel, Vcenter));

            List<CBaseObliqueSlot> obliqueSlots = netCore.ObjectHelper.DeepCopy(panel.ObliqueSlots);
            panel.ObliqueSlots.Clear();
            panel.ObliqueSlots.AddRange(MirrorObliqueSlots(obliqueSlots, mirrorPlane, panel, Vcenter));

            List<CBaseObliqueHole> obliqueBaseHoles = netCore.ObjectHelper.DeepCopy(panel.ObliqueHoles);
            panel.ObliqueHoles.Clear();
            panel.ObliqueHoles.AddRange(MirrorObliqueHoles(obliqueBaseHoles, Vcenter, mirrorPlane, panel));

            List<CBaseDoorHandle> doorHandles = netCore.ObjectHelper.DeepCopy(panel.DoorHandles);
            panel.DoorHandles.Clear();
            panel.DoorHandles.AddRange(MirrorDoorHandles(doorHandles, Vcenter, mirrorPlane, panel));

            List<CBaseDoorGemel> doorGemels = netCore.ObjectHelper.DeepCopy(panel.DoorGemels);
            panel.DoorGemels.Clear();
            panel.DoorGemels.AddRange(MirrorDoorGemels(doorGemels, Vcenter, mirrorPlane));

            List<CBaseDoorKeyHole> doorKeyHoles = netCore.ObjectHelper.DeepCopy(panel.DoorKeyHoles);
            panel.DoorKeyHoles.Clear();
            panel.DoorKeyHoles.AddRange(MirrorDoorKeyHoles(doorKeyHoles, Vcenter, mirrorPlane, panel));

            List<CBaseDoorHinge> doorHinges = netCore.ObjectHelper.DeepCopy(panel.DoorHinges);
            panel.DoorHinges.Clear();
            panel.DoorHinges.AddRange(MirrorDoorHinges(doorHinges, Vcenter, mirrorPlane, panel));

            List<CBaseLamello> lamellos = netCore.ObjectHelper.DeepCopy(panel.Lamellos);
            panel.Lamellos.Clear();
            panel.Lamellos.AddRange(MirrorLamellos(lamellos, Vcenter, mirrorPlane, panel));

            List<CBaseLock> locks = netCore.ObjectHelper.DeepCopy(panel.Locks);
            panel.Locks.Clear();
            panel.Locks.AddRange(MirrorLocks(locks, Vcenter, mirrorPlane, panel));
        }
        #endregion

        /// <summary>
        /// Returns true only for a hole on the ZPositive or ZNegative face when three conditions
        /// hold: no non-spindle tool matches it, a spindle tool exists, and the hole's diameter is
        /// at least the spindle's. Example: spindle 6, a 35 hole on ZPositive and no 35 drill for
        /// that face gives true; a 5 hole gives false.
        /// </summary>
        public static bool IsBigHole(CBaseHole hole)
        {
            // A match needs exactly equal diameter and the same operate plane; one matching drill
            // is enough to make the hole not big.
            foreach (CTool curTool in CTool.Tools.FindAll(p => p.ToolType != "SPINDLE"))
            {
                if (curTool.Diameter == hole.Diameter && curTool.OperatePlane == hole.OperatePlane)
                {
                    return false;
                }
            }
            // Only the first tool typed "SPINDLE" is used as the reference.
            CTool spindle = CTool.Tools.Find(p => p.ToolType == "SPINDLE");
            // Both Z faces apply the same spindle test; a hole on any other face is never big.
            if (hole.OperatePlane == OperatePlaneFlags.ZPositive)
            {
                if (spindle == null || hole.Diameter < spindle.Diameter)
                {
                    return false;
                }
            }
            else if (hole.OperatePlane == OperatePlaneFlags.ZNegative)
            {
                if (spindle == null || hole.Diameter < spindle.Diameter)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 旋转参数化孔
        /// </summary>
        /// <param name="oldHoles"></param>
        /// <param name="normal"></param>
        /// <param name="rAngle"></param>
        /// <returns></returns>
        static List<CBaseHole> RotateHoles(List<CBaseHole> oldHoles, Vector3 normal, double rAngle, Vector3 deltaPtV)
        {
            var rs = new List<CBaseHole>();
            // The axis flag derived from normal selects the row of each face-mapping table below.
            netToolLib.OperatePlaneFlags rotateAxis = GetRotateAxis(normal);
            foreach (var item in oldHoles)
            {
                CBaseHole tmpHole = netCore.ObjectHelper.DeepCopy(item);
                // The centre turns about the axis through the origin and is then shifted; the
                // faces are mapped from the input hole's values into the copy.
                tmpHole.CenterPoint = netDxf.MathHelper.RotateAboutAxis(item.CenterPoint, normal, rAngle) + deltaPtV;
                // Every angle above π uses the 270° face mapping, every angle below π uses the 90°
                // mapping, and exactly π uses the half-turn mapping. RotatePanel has already made
                // a negative angle positive.
                if (rAngle > System.Math.PI)  // 逆时针270度 转云  绕轴normal（X轴或Y轴）旋转270度   正X轴绕轴normal（X轴或Y轴）旋转270度为负Y轴；正Y轴绕轴normal旋转270度为正X轴。
                {
                    tmpHole.OperatePlane = ChangeOtherOperateTypeBy270D(rotateAxis, item.OperatePlane);
                    tmpHole.AnchorFace = ChangeOtherOperateTypeBy270D(rotateAxis, item.AnchorFace);                    
                }
                else if (rAngle < System.Math.PI)  // 顺时针90度
                {
                    tmpHole.OperatePlane = ChangeOtherOperateTypeBy90D(rotateAxis, item.OperatePlane);
                    tmpHole.AnchorFace = ChangeOtherOperateTypeBy90D(rotateAxis, item.AnchorFace);
                }
                else //180度
                {
                    tmpHole.OperatePlane = ChangeOtherOperateType(rotateAxis, item.OperatePlane);
                    tmpHole.AnchorFace = ChangeOtherOperateType(rotateAxis, item.AnchorFace);
                }
                // The hypotenuse vector is a direction, so it is rotated but not shifted, and only
                // for customised holes.
                if(tmpHole.IsHypotenuseCustomize)
                {
                    tmpHole.HypotenuseVector = MathHelper.RotateAboutAxis(tmpHole.HypotenuseVector, normal, rAngle);
                }
                // Called with false on each rotated hole after its geometry and faces are set.
                ObjCollectionUtil.RatateMirrorCamObjectSuffix(tmpHole, false);
                rs.Add(tmpHole);
            }
            return rs;
        }

        /// <summary>
        /// Rotates each point about normal through the origin and then shifts it by deltaPtV. The
        /// results come back as a new list in the same order.
        /// </summary>
        static List<Vector3> RotateVectors(List<Vector3> oldVector3s, Vector3 normal, double rAngle, Vector3 deltaPtV)
        {
            List<Vector3> rs = new List<Vector3>();
            foreach (var item in oldVector3s)
            {
                Vector3 tmpV = MathHelper.RotateAboutAxis(netCore.ObjectHelper.DeepCopy(item), normal, rAngle);
                tmpV = tmpV + deltaPtV;
                rs.Add(tmpV);
            }
            return rs;
        }

        /// <summary>
        /// Oblique holes map three faces with the same angle-based tables as plain holes. Their
        /// bottom centre is moved along with the main centre, so the hole's axis turns with the
        /// panel.
        /// </summary>
        static List<CBaseObliqueHole> RotateObliqueHoles(List<CBaseObliqueHole> oldObliqueHoles, Vector3 normal, double rAngle, Vector3 deltaPtV, CBasePanel panel)
        {
            var rs = new List<CBaseObliqueHole>();
            netToolLib.OperatePlaneFlags rotateAxis = GetRotateAxis(normal);
            foreach (var item in oldObliqueHoles)
            {
                CBaseObliqueHole tmpOHole = netCore.ObjectHelper.DeepCopy(item);
                // The centre is rotated without the shift here; the delta is added after the face
                // mapping, which gives the same point as rotating and shifting together.
                tmpOHole.CenterPoint = netDxf.MathHelper.RotateAboutAxis(item.CenterPoint, normal, rAngle);
                if(rAngle > System.Math.PI)
                {
                    tmpOHole.OperatePlane = ChangeOtherOperateTypeBy270D(rotateAxis, item.OperatePlane);
                    tmpOHole.ObliqueFace2 = ChangeOtherOperateTypeBy270D(rotateAxis, item.ObliqueFace2);
                    tmpOHole.ObliqueFace = ChangeOtherOperateTypeBy270D(rotateAxis, item.ObliqueFace);
                }
                else if (rAngle < System.Math.PI)
                {
                    tmpOHole.OperatePlane = ChangeOtherOperateTypeBy90D(rotateAxis, item.OperatePlane);
                    tmpOHole.ObliqueFace2 = ChangeOtherOperateTypeBy90D(rotateAxis, item.ObliqueFace2);
                    tmpOHole.ObliqueFace = ChangeOtherOperateTypeBy90D(rotateAxis, item.ObliqueFace);
                }
                else
                {
                    tmpOHole.OperatePlane = ChangeOtherOperateType(rotateAxis, item.OperatePlane);
                    tmpOHole.ObliqueFace2 = ChangeOtherOperateType(rotateAxis, item.ObliqueFace2);
                    tmpOHole.ObliqueFace = ChangeOtherOperateType(rotateAxis, item.ObliqueFace);
                }
                tmpOHole.CenterPoint += deltaPtV;
                tmpOHole.BottomCenterPoint = netDxf.MathHelper.RotateAboutAxis(item.BottomCenterPoint, normal, rAngle) + deltaPtV;

                if (tmpOHole.IsHypotenuseCustomize)
                {
                    // With a parameter object, the geometry is rebuilt from parameters rather than
                    // patched. The hypotenuse endpoints are rotated and shifted first, and at a
                    // half turn the direction flags are inverted. These updates are written onto
                    // item's ParamObj, which the rebuild then reads.
                    if (item.ParamObj != null)
                    {
                        item.ParamObj.HypotenuseStartEndPoint = ChangeRotateHypotenusePoints(normal, rAngle, deltaPtV, item.ParamObj.HypotenuseStartEndPoint);
                        // At π, IsClockWise is toggled. IsClockWiseBottom swaps 1↔2, and any other
                        // value is left unchanged.
                        if (MathHelper.IsEqual(rAngle, System.Math.PI))
                        {
                            if (item.ParamObj.IsClockWise)
                            {
                                item.ParamObj.IsClockWise = false;
                            }
                            else if (!item.ParamObj.IsClockWise)
                            {
                                item.ParamObj.IsClockWise = true;
                            }
                            if (item.ParamObj.IsClockWiseBottom == 1)
                            {
                                item.ParamObj.IsClockWiseBottom = 2;
                            }
                            else if (item.ParamObj.IsClockWiseBottom == 2)
                            {
                                item.ParamObj.IsClockWiseBottom = 1;
                            }
                        }
                        bool isRs = false;
                        // The rebuild receives the panel after RotatePanel has swapped its size
                        // and rotated its outline, so it works against the rotated panel. When
                        // isRs comes back true, the rebuilt hole replaces the rotated copy as a
                        // whole, including its centre and faces.
                        CBaseObliqueHole edgeHypotenueBaseObliqueHole = netCore.ParamHelper.ParamToObliqueHole.GetHypotenuseHoleFromParam(panel, item.ParamObj, item, ref isRs);
                        if (isRs)
                        {
                            tmpOHole = edgeHypotenueBaseObliqueHole;
                        }                        
                    }
                    else
                    {
                        // Without parameters, the 2D vector is turned a quarter turn in the XY
                        // plane. Above π, (x,y) becomes (y,−x), so (1,0) becomes (0,−1). Below π,
                        // (x,y) becomes (−y,x), so (1,0) becomes (0,1).
                        if (rAngle > System.Math.PI)
                        {
                            tmpOHole.HypotenuseVector = new netDxf.Vector2(tmpOHole.HypotenuseVector.Y, -tmpOHole.HypotenuseVector.X);
                        }
                        else if (rAngle < System.Math.PI)
                        {
                            tmpOHole.HypotenuseVector = new netDxf.Vector2(-tmpOHole.HypotenuseVector.Y, tmpOHole.HypotenuseVector.X);
                        }
                        else
                        {
                            // At exactly π the vector is reflected with GetSymmetricVector, using
                            // the X and Y parts of normal.
                            tmpOHole.HypotenuseVector = netCore.netMap.GeoMathUtil.GetSymmetricVector(tmpOHole.HypotenuseVector, new netDxf.Vector2(normal.X, normal.Y));
                        }
                    }
                }

                // The suffix call applies to whichever hole is added, the rotated copy or the
                // rebuilt one.
                ObjCollectionUtil.RatateMirrorCamObjectSuffix(tmpOHole, false);
                rs.Add(tmpOHole);
            }
            return rs;
        }

    }
}
