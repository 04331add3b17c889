/*
 * Builds special-slot machining objects and parameter records from door hinge, door lock and
 * ordinary slot inputs on a rectangular panel. The two slot builders deep-copy the source
 * parameters, carry identity fields over from an optional previous slot, then work out 2D outline
 * vertices and paired 3D points at the surface and at depth. Hinge outlines come from a position
 * object obtained through a factory, while the lock label outline is an ellipse centred by
 * GetCenterEllipseForDoorLock. The remaining methods convert hinges or plain slots into
 * SpecialSlotParam, list the machining styles a special slot runs, and check whether tools have
 * been chosen.
 */
using netCore.MachinePoints;
using netCore.MachinePoints.SpecialSlot;
using netCore.Model;
using netCore.netMap;
using netCore.Util;
using netDxf;
using netDxf.Entities;
using netHole;
using netHoleModel;
using netModel;
using netModel.Enum;
using netModel.netG;
using netModel.netHole.BasePanelHoleSlot;
using netToolLib;
using System;
using System.Collections.Generic;
using System.Linq;

namespace netCore.ParamHelper
{
    /// <summary>
    /// Stateless static helpers; nothing is shared between calls except the panel and parameter
    /// objects passed in.
    /// </summary>
    public class ParamToSpecialSlot
    {
        #region 门铰链转特殊槽
        /// <summary>
        /// 门铰链转特殊槽
        /// </summary>
        /// <param name="hingeParamSource"></param>
        /// <param name="panel"></param>
        /// <param name="oldSlot"></param>
        /// <returns></returns>
        public static CBaseSpecialSlot GetSpecialSlotFromHingeParam(CDoorHingeParam hingeParamSource, CBasePanel panel, CBaseSpecialSlot oldSlot = null)
        {
            // Work on a deep copy so that the slot's ParamObj is detached from the caller's hinge
            // parameters.
            CDoorHingeParam doorHingeParam = (CDoorHingeParam)hingeParamSource.DeepCopy();

            CBaseSpecialSlot slot = new CBaseSpecialSlot();
            // The style defaults to the down-cut furniture slot; only a milled hinge type switches
            // it to the rung style. For hinge types other than the two checked here, SlotType is
            // left at the value CBaseSpecialSlot gives it.
            MachineStyleEnum slotStyle = MachineStyleEnum.SPECIALHOLE_FURNITURE_DOWN;
            if (doorHingeParam.HingeType == HingeTypeEnum.铣型)
            {
                slotStyle = MachineStyleEnum.SPECIALHOLE_FURNITURE_RUNG;
                slot.SlotType = SpecialSlotEnum.FURNITURE_RUNG;
            }
            else if (doorHingeParam.HingeType == HingeTypeEnum.特殊铰链)
            {
                slotStyle = MachineStyleEnum.SPECIALHOLE_FURNITURE_DOWN;
                slot.SlotType = SpecialSlotEnum.FURNITURE_DOWN;
            }
            slot.ParamObj = doorHingeParam;
            // A top or bottom machining face wins; otherwise the slot sits on the hinge's side
            // Direction. This choice decides which point-building branch runs further down.
            if (doorHingeParam.CurMachiningFace == OperatePlaneFlags.上表面 || doorHingeParam.CurMachiningFace == OperatePlaneFlags.下表面)
            {
                slot.OperatePlane = doorHingeParam.CurMachiningFace;
            }
            else
            {
                slot.OperatePlane = doorHingeParam.Direction;
            }


            // When a previous slot is given, its ids, parent links, machine style and parent
            // source type are kept so the rebuilt slot replaces it in place. Without one, ids come
            // from the parameters only if they are non-empty, and MachineStyle is not set here.
            if (oldSlot != null)
            {
                slot.GuIdCode = oldSlot.GuIdCode;
                slot.ClearEdgeGuId = oldSlot.ClearEdgeGuId;
                slot.BindParentCamObj = oldSlot.BindParentCamObj;
                slot.ParentGuIdCode = oldSlot.ParentGuIdCode;
                slot.ParentMainGuIdCode = oldSlot.ParentMainGuIdCode;
                slot.MachineStyle = oldSlot.MachineStyle;
                slot.ParentSourceType = oldSlot.ParentSourceType;
            }
            else
            {
                if (!string.IsNullOrEmpty(doorHingeParam.SpecialSlotId))
                {
                    slot.GuIdCode = doorHingeParam.SpecialSlotId;
                }
                if (!string.IsNullOrEmpty(doorHingeParam.SpecialSlotClearEdgeId))
                {
                    slot.ClearEdgeGuId = doorHingeParam.SpecialSlotClearEdgeId;
                }
            }
            slot.Depth = doorHingeParam.Depth;
            // The two flags mirror each other: processed gives ProcessFlags.None, not processed
            // gives Undone.
            slot.IsUnprocessed = !doorHingeParam.IsProcess;
            slot.ProcessStatus = doorHingeParam.IsProcess ? ProcessFlags.None : ProcessFlags.Undone;
            slot.ToolNo = doorHingeParam.ToolNo;
            slot.ToolNoClearEdge = doorHingeParam.ToolNoClearEdge;
            slot.ForwardOrBackwardMilling = doorHingeParam.ForwardOrBackwardMilling;

            // Both tool numbers are added to ToolsList at most once each and only when non-empty,
            // so an identical main and clear-edge tool shows up once.
            if (!string.IsNullOrEmpty(doorHingeParam.ToolNo) && !slot.ToolsList.Contains(doorHingeParam.ToolNo))
            {
                slot.ToolsList.Add(doorHingeParam.ToolNo);
            }
            if (!string.IsNullOrEmpty(doorHingeParam.ToolNoClearEdge) && !slot.ToolsList.Contains(doorHingeParam.ToolNoClearEdge))
            {
                slot.ToolsList.Add(doorHingeParam.ToolNoClearEdge);
            }
            // This overwrites any value copied from oldSlot, so the result is always unbound from
            // its parent object.
            slot.BindParentCamObj = false;

            PanelSimpleForRotate tempPanel = null;
            // Panel bounds are packed into a simple panel; note the constructor order is MaxX,
            // MinX, MaxY, MinY.
            PanelSimpleForRotate tempPanelNew = new PanelSimpleForRotate(panel.Length, panel.Width, panel.Thickness, panel.MaxX, panel.MinX, panel.MaxY, panel.MinY);
            List<Vector3> mainPointsNew = new List<Vector3>();

            //点定位(转换坐标以及是否需要重新生成中心线列表)
            if (slot.OperatePlane == OperatePlaneFlags.上表面 ||
                slot.OperatePlane == OperatePlaneFlags.下表面)
            {
                // Top and bottom slots are laid out on the hinge's Direction; side slots are
                // always laid out as seen from the back face and mapped onto the real face later.
                // Item1 is the panel used for that layout and feeds the side-face mapping below.
                var tuple = GetVertexesFromBackSide(tempPanelNew, doorHingeParam, slotStyle, SpacialSlotViewVertexType.Main, doorHingeParam.Direction);
                slot.Vertexes.AddRange(tuple.Item2);
                tempPanel = tuple.Item1;
            }
            else
            {
                var tuple = GetVertexesFromBackSide(tempPanelNew, doorHingeParam, slotStyle, SpacialSlotViewVertexType.Main, OperatePlaneFlags.后表面);
                slot.Vertexes.AddRange(tuple.Item2);
                tempPanel = tuple.Item1;
            }


            mainPointsNew = new List<Vector3>();
            // Each 2D vertex yields two points, surface first and then bottom. Example: thickness
            // 18 and depth 12 on the top face give z = 18 and z = 6.
            if (slot.OperatePlane == OperatePlaneFlags.上表面)
            {
                for (int i = 0; i < slot.Vertexes.Count; i++)
                {
                    Vector2 tempXYPoint = slot.Vertexes[i].Position;
                    mainPointsNew.Add(new Vector3(tempXYPoint.X, tempXYPoint.Y, tempPanelNew.Thickness));
                    mainPointsNew.Add(new Vector3(tempXYPoint.X, tempXYPoint.Y, tempPanelNew.Thickness - slot.Depth));
                }
            }
            else if (slot.OperatePlane == OperatePlaneFlags.下表面)
            {
                // On the bottom face the surface is z = 0 and the slot rises to z = Depth.
                for (int i = 0; i < slot.Vertexes.Count; i++)
                {
                    Vector2 tempXYPoint = slot.Vertexes[i].Position;
                    mainPointsNew.Add(new Vector3(tempXYPoint.X, tempXYPoint.Y, 0d));
                    mainPointsNew.Add(new Vector3(tempXYPoint.X, tempXYPoint.Y, slot.Depth));
                }
            }
            else if (slot.OperatePlane == OperatePlaneFlags.左表面
                || slot.OperatePlane == OperatePlaneFlags.右表面
                || slot.OperatePlane == OperatePlaneFlags.前表面
                || slot.OperatePlane == OperatePlaneFlags.后表面
                )
            {
                // baseOffset is the slot's plane coordinate measured inward from the chosen side.
                // Example: back face with MinY 0 and offset 37 gives 37; right face with MaxX 600
                // gives 563.
                Double offset = doorHingeParam.OffsetDistance;
                Double baseOffset = 0;
                switch (slot.OperatePlane)
                {
                    case OperatePlaneFlags.后表面:
                        baseOffset = panel.MinY + offset;
                        break;
                    case OperatePlaneFlags.前表面:
                        baseOffset = panel.MaxY - offset;
                        break;
                    case OperatePlaneFlags.左表面:
                        baseOffset = panel.MinX + offset;
                        break;
                    case OperatePlaneFlags.右表面:
                        baseOffset = panel.MaxX - offset;
                        break;
                }
                for (int i = 0; i < slot.Vertexes.Count; i++)
                {
                    Vector2 tempXYPoint = slot.Vertexes[i].Position;
                    // Inside this branch the plane is always a side face, so every vertex goes
                    // through the else path.
                    if (slot.OperatePlane == OperatePlaneFlags.下表面 || slot.OperatePlane == OperatePlaneFlags.上表面)
                    {
                        mainPointsNew.Add(GeoMathUtil.GetVector3FromVertexByFaceNormal(
                            OperatePlaneUtil.GetNormalByOperatePlane(slot.OperatePlane), baseOffset, -slot.Depth,
                            tempXYPoint, 0, tempPanel.MinX, tempPanel.MinY, tempPanel.MaxX, tempPanel.MaxY));
                    }
                    else
                    {
                        // Each vertex is mapped from back-face layout to the actual side face,
                        // using both the layout panel and the real panel bounds; the first point
                        // is at -Depth and the second at the surface (0), the reverse order of the
                        // top and bottom branches.
                        mainPointsNew.Add(GeoMathUtil.GetVector3FromVertexByFaceNormal(
                            OperatePlaneFlags.后表面, slot.OperatePlane, baseOffset, -slot.Depth,
                            tempXYPoint, 0, tempPanel.MinX, tempPanel.MinY, tempPanel.MaxX, tempPanel.MaxY, tempPanelNew.MinX, tempPanelNew.MinY, tempPanelNew.MaxX, tempPanelNew.MaxY, tempPanel.Width, tempPanel.Length));
                        mainPointsNew.Add(GeoMathUtil.GetVector3FromVertexByFaceNormal(
                            OperatePlaneFlags.后表面, slot.OperatePlane, baseOffset, 0,
                            tempXYPoint, 0, tempPanel.MinX, tempPanel.MinY, tempPanel.MaxX, tempPanel.MaxY, tempPanelNew.MinX, tempPanelNew.MinY, tempPanelNew.MaxX, tempPanelNew.MaxY, tempPanel.Width, tempPanel.Length));
                    }
                }
            }
            // If OperatePlane is none of the six faces, MainPoints ends up empty.
            slot.MainPoints = mainPointsNew;
            return slot;
        }
        #endregion

        #region 门锁转特殊槽
        /// <summary>
        /// 门锁转特殊槽
        /// </summary>
        /// <param name="oldParamSource"></param>
        /// <param name="panel"></param>
        /// <param name="oldSlot"></param>
        /// <returns></returns>
        public static CBaseSpecialSlot GetSpecialSlotFromLockParamForLabel(CDoorLockParam oldParamSource, CBasePanel panel, CBaseSpecialSlot oldSlot = null)
        {
            // Deep copy keeps the caller's lock parameters unchanged by later edits to ParamObj.
            CDoorLockParam doorLockParam = (CDoorLockParam)oldParamSource.DeepCopy();
            CBaseSpecialSlot slot = new CBaseSpecialSlot();
            slot.MachineStyle = MachineStyleEnum.SPECIALHOLE_LOCK_LABEL;
            slot.SlotType = SpecialSlotEnum.LOCK_LABEL_HOLE;
            slot.OperatePlane = doorLockParam.Direction;
            // A previous slot supplies ids, parent links, style and advanced settings;
            // MachineStyle set above is then replaced by the old one. Without it, only a non-empty
            // LabelHoleMachineId is used as the slot id.
            if (oldSlot != null)
            {
                slot.GuIdCode = oldSlot.GuIdCode;
                slot.ClearEdgeGuId = oldSlot.ClearEdgeGuId;
                slot.BindParentCamObj = oldSlot.BindParentCamObj;
                slot.ParentGuIdCode = oldSlot.ParentGuIdCode;
                slot.ParentMainGuIdCode = oldSlot.ParentMainGuIdCode;
                slot.MachineStyle = oldSlot.MachineStyle;
                slot.ParentSourceType = oldSlot.ParentSourceType;
                slot.AdvanceSettingEnable = oldSlot.AdvanceSettingEnable;
                slot.AdvanceSetting = oldSlot.AdvanceSetting;
                slot.AdvanceSettingList = oldSlot.AdvanceSettingList;
            }
            else if (!string.IsNullOrEmpty(doorLockParam.LabelHoleMachineId))
            {
                slot.GuIdCode = doorLockParam.LabelHoleMachineId;
            }
            slot.ParamObj = doorLockParam;

            slot.Depth = doorLockParam.LabelHoleDepth;
            slot.IsUnprocessed = !doorLockParam.IsProcess;
            slot.ProcessStatus = doorLockParam.IsProcess ? ProcessFlags.None : ProcessFlags.Undone;
            slot.ToolNo = doorLockParam.LabelHoleToolNumber;
            // Milling direction is fixed to 0 for the label hole rather than read from the
            // parameters.
            slot.ForwardOrBackwardMilling = 0;

            if (!string.IsNullOrEmpty(doorLockParam.LabelHoleToolNumber) && !slot.ToolsList.Contains(doorLockParam.LabelHoleToolNumber))
            {
                slot.ToolsList.Add(doorLockParam.LabelHoleToolNumber);
            }
            slot.BindParentCamObj = false;

            PanelSimpleForRotate tempPanelNew = new PanelSimpleForRotate(panel.Length, panel.Width, panel.Thickness, panel.MaxX, panel.MinX, panel.MaxY, panel.MinY);

            #region 椭圆
            //测试凹坑的位置
            Double ellipseLengthHalf = doorLockParam.LabelHoleLength;
            // LabelHoleLength and LabelHoleWidth go unscaled into the ellipse builder, while the
            // corner points below use half of each.
            Double ellipseWidthHalf = doorLockParam.LabelHoleWidth;
            Vector3 tempCenterVector = GetCenterEllipseForDoorLock(doorLockParam, tempPanelNew.Thickness, tempPanelNew.MaxX, tempPanelNew.MinX, tempPanelNew.MaxY, tempPanelNew.MinY);
            // The ellipse is drawn in the face's own 2D frame: (X, Z) for front and back faces,
            // (Y, Z) for left and right faces.
            Vector3 tempHoleCenterVector = new Vector3(tempCenterVector.X, tempCenterVector.Z, 0);
            if (doorLockParam.Direction == OperatePlaneFlags.左表面 || doorLockParam.Direction == OperatePlaneFlags.右表面)
            {
                tempHoleCenterVector = new Vector3(tempCenterVector.Y, tempCenterVector.Z, 0);
            }
            List<LwPolylineVertex> listRectgleLw = LineHelper.GetLwPolylineVerticesEllipse(ellipseLengthHalf, ellipseWidthHalf, 0f, tempHoleCenterVector);
            //矩形2D顶点坐标
            slot.Vertexes.AddRange(listRectgleLw);
            // The same vertex list is stored both as the slot outline and, keyed by style with the
            // label depth, as the display outline.
            slot.DicVertexesForShow.Add(MachineStyleEnum.SPECIALHOLE_LOCK_LABEL, new Tuple<Double, List<LwPolylineVertex>>(doorLockParam.LabelHoleDepth, listRectgleLw));

            List<Vector3> mainPointsNew = new List<Vector3>();
            //2D顶点转3D坐标点集（中心线）
            List<Vector3> listReCt2D_3D = GeoMapHelper.LwPolylineToPolyline(
                listRectgleLw, true, true);
            // Each 2D point is lifted back into 3D on the face plane: left/right faces fix X at
            // the centre and take Y,Z from the 2D point; other faces fix Y and take X,Z.
            for (int i = 0; i < listReCt2D_3D.Count; i++)
            {
                if (doorLockParam.Direction == OperatePlaneFlags.左表面 || doorLockParam.Direction == OperatePlaneFlags.右表面)
                    listReCt2D_3D[i] = new Vector3(tempCenterVector.X, listReCt2D_3D[i].X, listReCt2D_3D[i].Y);
                else
                    listReCt2D_3D[i] = new Vector3(listReCt2D_3D[i].X, tempCenterVector.Y, listReCt2D_3D[i].Y);
            }
            mainPointsNew = new List<Vector3>();
            List<Vector3> reCtHalf = new List<Vector3>();
            // These surface points become slot.Points, the edge point set, at the end.
            reCtHalf.AddRange(listReCt2D_3D);
            Double ellipseLengthHalf2 = doorLockParam.LabelHoleLength * 0.5;
            Double ellipseWidthHalf2 = doorLockParam.LabelHoleWidth * 0.5;
            Double depth = doorLockParam.LabelHoleDepth;

            ///4个侧面外沿
            List<Vector3> listLocalCenterVectors = new List<Vector3>();
            // Four corner points of a rectangle of half length by half width around the centre,
            // lying in the face plane. Example: centre X 300, Z 9, length 20, width 10 gives X 290
            // and 310, Z 4 and 14.
            if (doorLockParam.Direction == OperatePlaneFlags.后表面 ||
                doorLockParam.Direction == OperatePlaneFlags.前表面)
            {
                Vector3 tempVectorTL = new Vector3(
                       tempCenterVector.X - ellipseLengthHalf2,
                       tempCenterVector.Y,
                       tempCenterVector.Z - ellipseWidthHalf2);
                Vector3 tempVectorTR = new Vector3(
                       tempCenterVector.X + ellipseLengthHalf2,
                       tempCenterVector.Y,
                       tempCenterVector.Z - ellipseWidthHalf2);
                Vector3 tempVectorDR = new Vector3(
                       tempCenterVector.X + ellipseLengthHalf2,
                       tempCenterVector.Y,
                       tempCenterVector.Z + ellipseWidthHalf2);
                Vector3 tempVectorDL = new Vector3(
                       tempCenterVector.X - ellipseLengthHalf2,
                       tempCenterVector.Y,
                       tempCenterVector.Z + ellipseWidthHalf2);
                listLocalCenterVectors.Add(tempVectorTL);
                listLocalCenterVectors.Add(tempVectorTR);
                listLocalCenterVectors.Add(tempVectorDR);
                listLocalCenterVectors.Add(tempVectorDL);
            }
            else if (doorLockParam.Direction == OperatePlaneFlags.左表面 ||
                doorLockParam.Direction == OperatePlaneFlags.右表面)
            {
                Vector3 tempVectorTL = new Vector3(
                       tempCenterVector.X,
                       tempCenterVector.Y - ellipseLengthHalf2,
                       tempCenterVector.Z - ellipseWidthHalf2);
                Vector3 tempVectorTR = new Vector3(
                       tempCenterVector.X,
                       tempCenterVector.Y + ellipseLengthHalf2,
                       tempCenterVector.Z - ellipseWidthHalf2);
                Vector3 tempVectorDR = new Vector3(
                       tempCenterVector.X,
                       tempCenterVector.Y + ellipseLengthHalf2,
                       tempCenterVector.Z + ellipseWidthHalf2);
                Vector3 tempVectorDL = new Vector3(
                       tempCenterVector.X,
                       tempCenterVector.Y - ellipseLengthHalf2,
                       tempCenterVector.Z + ellipseWidthHalf2);
                listLocalCenterVectors.Add(tempVectorTL);
                listLocalCenterVectors.Add(tempVectorTR);
                listLocalCenterVectors.Add(tempVectorDR);
                listLocalCenterVectors.Add(tempVectorDL);
            }

            #region 后表面加工
            // Each corner is paired with a point pushed Depth into the panel: +Y from the back, -Y
            // from the front, +X from the left, -X from the right. For a top or bottom Direction
            // no corners exist and MainPoints is empty.
            if (doorLockParam.Direction == OperatePlaneFlags.后表面)
            {
                foreach (Vector3 tempVector in listLocalCenterVectors)
                {
                    mainPointsNew.Add(tempVector);
                    mainPointsNew.Add(new Vector3(tempVector.X, tempVector.Y + depth, tempVector.Z));
                }
            }

            #endregion
            #region 前表面加工
            else if (doorLockParam.Direction == OperatePlaneFlags.前表面)
            {
                foreach (Vector3 tempVector in listLocalCenterVectors)
                {
                    mainPointsNew.Add(tempVector);
                    mainPointsNew.Add(new Vector3(tempVector.X, tempVector.Y - depth, tempVector.Z));
                }
            }
            #endregion
            #region 左表面加工
            else if (doorLockParam.Direction == OperatePlaneFlags.左表面)
            {
                foreach (Vector3 tempVector in listLocalCenterVectors)
                {
                    mainPointsNew.Add(tempVector);
                    mainPointsNew.Add(new Vector3(tempVector.X + depth, tempVector.Y, tempVector.Z));
                }
            }
            #endregion
            #region 右表面加工
            else if (doorLockParam.Direction == OperatePlaneFlags.右表面)
            {
                foreach (Vector3 tempVector in listLocalCenterVectors)
                {
                    mainPointsNew.Add(tempVector);
                    mainPointsNew.Add(new Vector3(tempVector.X - depth, tempVector.Y, tempVector.Z));
                }
            }
            #endregion

            //重生成main点集
            slot.MainPoints = mainPointsNew;
            #endregion

            #region 边缘点集
            slot.Points = reCtHalf;
            #endregion

            return slot;
        }

        #endregion

        #region 门铰链参数转特殊槽参数通用
        /// <summary>
        /// 门铰链参数转特殊槽参数通用
        /// </summary>
        /// <param name="hingeParamSource"></param>
        /// <param name="panelLength"></param>
        /// <param name="panelWidth"></param>
        /// <returns></returns>
        public static SpecialSlotParam GetSpecialSlotFromNormalHinge(CDoorHingeParam hingeParamSource,
                                                                          Double panelLength, Double panelWidth)
        {
            // Copies hinge fields one for one into a generic special-slot parameter record; the
            // panel sizes are not read.
            SpecialSlotParam newHoleParam = new SpecialSlotParam();
            //特殊槽 > 加工面
            newHoleParam.ArrowFace = hingeParamSource.ArrowFace;
            newHoleParam.BrokenSkinSpeed = hingeParamSource.BrokenSkinSpeed;
            newHoleParam.BrokenSkinThickness = hingeParamSource.BrokenSkinThickness;
            newHoleParam.CleanEdgeDirection = hingeParamSource.CleanEdgeDirection;
            newHoleParam.ClearEdgeSpeed = hingeParamSource.ClearEdgeSpeed;
            newHoleParam.ClearEdgeThickness = hingeParamSource.ClearEdgeThickness;
            // With no machining face set, the face is taken from Direction and the arrow face side
            // from CurFace.
            if (hingeParamSource.CurMachiningFace == OperatePlaneFlags.UNKNOWN)
            {
                //特殊槽 > 光边
                newHoleParam.CurFace = hingeParamSource.Direction;
                //特殊槽 > 光边后的加工面
                newHoleParam.Direction = hingeParamSource.CurFace;
            }
            else
            {
                //特殊槽 > 加工面
                newHoleParam.CurFace = hingeParamSource.CurMachiningFace;
                //特殊槽 > 光边
                newHoleParam.Direction = hingeParamSource.Direction;
            }
            //特殊槽 > 铰间距(原始)
            newHoleParam.ArrowDistance = hingeParamSource.DistanceXUp;
            //特殊槽 > 中轴底部偏移量
            newHoleParam.DirectionDistance = 0;
            newHoleParam.ShapeType = 0;
            newHoleParam.Depth = hingeParamSource.Depth;
            // Direction is reassigned to the hinge Direction here in every case, so only the
            // CurFace choice above changes the result.
            newHoleParam.Direction = hingeParamSource.Direction;
            newHoleParam.ForwardOrBackwardMilling = hingeParamSource.ForwardOrBackwardMilling;
            newHoleParam.Length = hingeParamSource.Length;
            newHoleParam.MachineId = hingeParamSource.MachineId;
            newHoleParam.OffsetDistance = hingeParamSource.OffsetDistance;
            newHoleParam.Radius = hingeParamSource.Radius;
            newHoleParam.ToolNo = hingeParamSource.ToolNo;
            newHoleParam.ToolNoClearEdge = hingeParamSource.ToolNoClearEdge;
            newHoleParam.Width = hingeParamSource.Width;
            return newHoleParam;
        }
        #endregion

        #region 由槽转特殊槽参数
        /// <summary>
        /// 由槽转特殊槽参数
        /// </summary>
        /// <param name="slotSource"></param>
        /// <param name="panelMaxX"></param>
        /// <param name="panelMinX"></param>
        /// <param name="panelMaxY"></param>
        /// <param name="panelMinY"></param>
        /// <param name="panelHeight"></param>
        /// <returns></returns>
        public static SpecialSlotParam GetSpecialSlotFromSlot(CBaseSlot slotSource,
                                                                                    Double panelMaxX, Double panelMinX, Double panelMaxY, Double panelMinY, Double panelHeight)
        {
            // Describes a plain straight slot as a special slot: which edge face it opens onto
            // (Direction), how wide it is measured from that edge, and where it starts along the
            // edge (ArrowFace plus ArrowDistance).
            SpecialSlotParam newHoleParam = new SpecialSlotParam();
            //特殊槽 > 加工面
            newHoleParam.CurFace = slotSource.OperatePlane;

            if (slotSource.OperatePlane == OperatePlaneFlags.上表面 || slotSource.OperatePlane == OperatePlaneFlags.下表面)
            {
                // Equal X means the slot runs along Y. A slot counts as touching an edge when its
                // side is within 0.1 of the panel bound. Example: MaxX 600, X 595, width 12 gives
                // 601 > 599.9, so Direction is right and Width = 600 - 589 = 11.
                if (MathHelper.IsEqual(slotSource.StartPoint.X, slotSource.EndPoint.X))
                {
                    if (slotSource.EndPoint.X + slotSource.Width * 0.5 > panelMaxX - 0.1)
                    {
                        newHoleParam.Direction = OperatePlaneFlags.右表面;
                        newHoleParam.Width = panelMaxX - (slotSource.EndPoint.X - slotSource.Width * 0.5);
                    }
                    else if (slotSource.EndPoint.X - slotSource.Width * 0.5 < panelMinX + 0.1)
                    {
                        newHoleParam.Direction = OperatePlaneFlags.左表面;
                        newHoleParam.Width = (slotSource.EndPoint.X + slotSource.Width * 0.5) - panelMinX;
                    }

                    // Both branches measure from the back face to the smaller Y of start and end,
                    // so the distance does not depend on the slot's drawing direction.
                    if (slotSource.EndPoint.Y > slotSource.StartPoint.Y)
                    {
                        newHoleParam.ArrowFace = OperatePlaneFlags.后表面;
                        newHoleParam.ArrowDistance = slotSource.StartPoint.Y - panelMinY;
                    }
                    else
                    {
                        newHoleParam.ArrowFace = OperatePlaneFlags.后表面;
                        newHoleParam.ArrowDistance = slotSource.EndPoint.Y - panelMinY;
                    }
                }
                else if (MathHelper.IsEqual(slotSource.StartPoint.Y, slotSource.EndPoint.Y))
                {
                    // Same test for a slot running along X, checked against the front and back
                    // edges; the distance is taken from the left face to the smaller X.
                    if (slotSource.EndPoint.Y + slotSource.Width * 0.5 > panelMaxY - 0.1)
                    {
                        newHoleParam.Direction = OperatePlaneFlags.前表面;
                        newHoleParam.Width = panelMaxY - (slotSource.EndPoint.Y - slotSource.Width * 0.5);
                    }
                    else if (slotSource.EndPoint.Y - slotSource.Width * 0.5 < panelMinY + 0.1)
                    {
                        newHoleParam.Direction = OperatePlaneFlags.后表面;
                        newHoleParam.Width = (slotSource.EndPoint.Y + slotSource.Width * 0.5) - panelMinY;
                    }

                    if (slotSource.EndPoint.X > slotSource.StartPoint.X)
                    {
                        newHoleParam.ArrowFace = OperatePlaneFlags.左表面;
                        newHoleParam.ArrowDistance = slotSource.StartPoint.X - panelMinX;
                    }
                    else
                    {
                        newHoleParam.ArrowFace = OperatePlaneFlags.左表面;
                        newHoleParam.ArrowDistance = slotSource.EndPoint.X - panelMinX;
                    }
                }
            }
            else
            {
                // On a side face the slot is tested against the top (panelHeight) and bottom (0)
                // in Z. Example: height 18, Z 15, width 8 gives 19 > 17.9, so top with Width 18 -
                // 11 = 7.
                if (slotSource.EndPoint.Z + slotSource.Width * 0.5 > panelHeight - 0.1)
                {
                    newHoleParam.Direction = OperatePlaneFlags.上表面;
                    newHoleParam.Width = panelHeight - (slotSource.EndPoint.Z - slotSource.Width * 0.5);
                }
                else if (slotSource.EndPoint.Z - slotSource.Width * 0.5 < 0.1)
                {
                    newHoleParam.Direction = OperatePlaneFlags.下表面;
                    newHoleParam.Width = (slotSource.EndPoint.Z + slotSource.Width * 0.5);
                }

                if (newHoleParam.CurFace == OperatePlaneFlags.左表面 || newHoleParam.CurFace == OperatePlaneFlags.右表面)
                {
                    // Here a 0.1 tolerance decides the direction; with nearly equal Y the end
                    // point is used.
                    if (slotSource.EndPoint.Y > slotSource.StartPoint.Y + 0.1)
                    {
                        newHoleParam.ArrowFace = OperatePlaneFlags.后表面;
                        newHoleParam.ArrowDistance = slotSource.StartPoint.Y - panelMinY;
                    }
                    else
                    {
                        newHoleParam.ArrowFace = OperatePlaneFlags.后表面;
                        newHoleParam.ArrowDistance = slotSource.EndPoint.Y - panelMinY;
                    }
                }
                else if (newHoleParam.CurFace == OperatePlaneFlags.前表面 || newHoleParam.CurFace == OperatePlaneFlags.后表面)
                {
                    if (slotSource.EndPoint.X > slotSource.StartPoint.X + 0.1)
                    {
                        newHoleParam.ArrowFace = OperatePlaneFlags.左表面;
                        newHoleParam.ArrowDistance = slotSource.StartPoint.X - panelMinX;
                    }
                    else
                    {
                        newHoleParam.ArrowFace = OperatePlaneFlags.左表面;
                        newHoleParam.ArrowDistance = slotSource.EndPoint.X - panelMinX;
                    }
                }

            }
            // A width at or below zero, which can come from a slot that touches no edge or is not
            // axis-aligned, is raised to 0.1.
            if (newHoleParam.Width <= 0)
            {
                newHoleParam.Width = 0.1;
            }
            newHoleParam.ForwardOrBackwardMilling = slotSource.ForwardOrBackwardMilling;
            // Parameters from the slot's own ParamObj win; otherwise they are read from the slot,
            // and the length is its span along X when the Y values match, else along Y. Example:
            // start (100, 50), end (400, 50) gives 300.
            if (slotSource.ParamObj != null)
            {
                //自由路径参数
                //特殊槽 > 光边方向
                newHoleParam.BrokenSkinSpeed = slotSource.ParamObj.BrokenSkinSpeed;
                newHoleParam.BrokenSkinThickness = slotSource.ParamObj.BrokenSkinThickness;
                newHoleParam.NeedSideSlot = slotSource.ParamObj.NeedSideSlot;

                newHoleParam.CleanEdgeDirection = slotSource.ParamObj.CleanEdgeDirection;
                newHoleParam.ClearEdgeSpeed = slotSource.ParamObj.ClearEdgeSpeed;
                newHoleParam.ClearEdgeThickness = slotSource.ParamObj.ClearEdgeThickness;
                //特殊槽 > 沿加工面方向上的长度
                newHoleParam.Length = slotSource.ParamObj.SlotLen;
                //特殊槽 > MachineID
                newHoleParam.MachineId = slotSource.ParamObj.MachineId;
            }
            else
            {
                newHoleParam.NeedSideSlot = slotSource.NeedSideSlot;
                newHoleParam.BrokenSkinSpeed = slotSource.BrokenSkinSpeed;
                newHoleParam.BrokenSkinThickness = slotSource.BrokenSkinThickness;
                newHoleParam.CleanEdgeDirection = slotSource.CleanEdgeDirection;
                newHoleParam.ClearEdgeSpeed = slotSource.ClearEdgeSpeed;
                newHoleParam.ClearEdgeThickness = slotSource.ClearEdgeThickness;
                //特殊槽 > 沿加工面方向上的长度
                if (MathHelper.IsEqual(slotSource.StartPoint.Y, slotSource.EndPoint.Y))
                {
                    newHoleParam.Length = Math.Abs(slotSource.StartPoint.X - slotSource.EndPoint.X);
                }
                else
                {
                    newHoleParam.Length = Math.Abs(slotSource.StartPoint.Y - slotSource.EndPoint.Y);
                }
                //特殊槽 > MachineID
                newHoleParam.MachineId = slotSource.GuIdCode;
            }

            //特殊槽 > 中轴底部偏移量
            newHoleParam.DirectionDistance = 0d;
            // Shape, axis offset and edge offset are fixed to 0; depth, radius and tools come
            // straight from the slot.
            newHoleParam.ShapeType = 0;
            newHoleParam.Depth = slotSource.Depth;
            newHoleParam.OffsetDistance = 0;
            newHoleParam.Radius = slotSource.CornerRadius;
            newHoleParam.ToolNo = slotSource.ToolNo;
            newHoleParam.ToolNoClearEdge = slotSource.ToolNoClearEdge;
            return newHoleParam;
        }
        #endregion

        #region 获取顶点信息辅助函数

        /// <summary>
        /// Returns the label-hole centre in panel coordinates: Z from the machining face, the edge
        /// coordinate from Direction and the position along the edge from ArrowFace.
        /// </summary>
        public static Vector3 GetCenterEllipseForDoorLock(CDoorLockParam doorHoleParam,
                                                                                         Double panelHeight, Double panelMaxX, Double panelMinX, Double panelMaxY,
            Double panelMinY)
        {
            Vector3 vector3Result = new Vector3(0d);
            // Top face: Z is the bottom distance plus half the hole width. Bottom face: it is
            // mirrored from panelHeight. Any other face leaves Z at 0.
            if (doorHoleParam.CurFace == OperatePlaneFlags.上表面)
            {
                vector3Result.Z = doorHoleParam.LabelHoleOutDownDistanceZ + doorHoleParam.LabelHoleWidth * 0.5;
            }
            else if (doorHoleParam.CurFace == OperatePlaneFlags.下表面)
            {
                vector3Result.Z = panelHeight - doorHoleParam.LabelHoleOutDownDistanceZ - doorHoleParam.LabelHoleWidth * 0.5;
            }

            // Places the centre on the panel edge named by Direction; the other horizontal
            // coordinate stays 0 until ArrowFace sets it.
            switch (doorHoleParam.Direction)
            {
                case OperatePlaneFlags.后表面:
                    vector3Result.Y = panelMinY;
                    break;
                case OperatePlaneFlags.前表面:
                    vector3Result.Y = panelMaxY;
                    break;
                case OperatePlaneFlags.左表面:
                    vector3Result.X = panelMinX;
                    break;
                case OperatePlaneFlags.右表面:
                    vector3Result.X = panelMaxX;
                    break;
                default:
                    break;
            }
            // Distance is measured from the edge opposite the arrow face to the near end of the
            // hole, then half the length is added. Example: back arrow face, MaxY 500, distance
            // 100, length 40 gives Y = 500 - 100 - 20 = 380.
            switch (doorHoleParam.ArrowFace)
            {
                case OperatePlaneFlags.后表面:
                    vector3Result.Y = panelMaxY - doorHoleParam.LabelHoleDistanceXDown - doorHoleParam.LabelHoleLength * 0.5;
                    break;
                case OperatePlaneFlags.前表面:
                    vector3Result.Y = panelMinY + doorHoleParam.LabelHoleDistanceXDown + doorHoleParam.LabelHoleLength * 0.5;
                    break;
                case OperatePlaneFlags.左表面:
                    vector3Result.X = panelMaxX - doorHoleParam.LabelHoleDistanceXDown - doorHoleParam.LabelHoleLength * 0.5;
                    break;
                case OperatePlaneFlags.右表面:
                    vector3Result.X = panelMinX + doorHoleParam.LabelHoleDistanceXDown + doorHoleParam.LabelHoleLength * 0.5;
                    break;
                default:
                    break;
            }
            return vector3Result;
        }
        #endregion

        /// <summary>
        /// Maps the machine style to a slot type (unknown styles fall back to down-cut), gets the
        /// matching position object from SpecialPosFactory, hands it the parameters through a
        /// dynamic cast, the style and the panel, and returns its vertices for the requested view
        /// and target face. The callers in this class use only Item1 and Item2 of the result.
        /// </summary>
        private static Tuple<PanelSimpleForRotate, List<LwPolylineVertex>, Object> GetVertexesFromBackSide(PanelSimpleForRotate tempPanel, Object tempParam, MachineStyleEnum styleEnum, SpacialSlotViewVertexType VertexType = default(SpacialSlotViewVertexType), OperatePlaneFlags targetFace = OperatePlaneFlags.前表面)
        {
            Tuple<PanelSimpleForRotate, List<LwPolylineVertex>, Object> t = null;
            SpecialSlotEnum tempType = SpecialSlotEnum.FURNITURE_DOWN;
            if (styleEnum == MachineStyleEnum.SPECIALHOLE_FURNITURE_RUNG)
            {
                tempType = SpecialSlotEnum.FURNITURE_RUNG;
            }
            else if (styleEnum == MachineStyleEnum.SPECIALHOLE_LOCK_LABEL)
            {
                tempType = SpecialSlotEnum.LOCK_LABEL_HOLE;
            }
            BaseSpecialSlotPos pos = SpecialPosFactory.GetSpecialSlotPos(tempType);
            pos.ParamSource = (dynamic)tempParam;
            pos.machineStyle = styleEnum;
            pos.panelSimple = tempPanel;
            t = pos.GetVertexesFromParam(VertexType, targetFace);
            return t;
        }

        #region 类型加工方式类型列表

        /// <summary>
        /// Lists the machining styles a special slot runs in order. Hinge slots get their main
        /// style, followed by a task-end style only when a clear-edge tool is set; lock label holes
        /// get their label style. Any other parent or slot type yields an empty list.
        /// </summary>
        public static List<MachineStyleEnum> GetMachineTypeListForSpecialSlot(
            CBaseSpecialSlot baseobjEntity, GlobalProcessParamUtil paramStation)
        {
            List<MachineStyleEnum> result = new List<MachineStyleEnum>();
            if (baseobjEntity.ParentSourceType == CamObjectType.InstallHinge)
            {
                if (baseobjEntity.SlotType == SpecialSlotEnum.FURNITURE_DOWN)
                {
                    if (!string.IsNullOrEmpty(baseobjEntity.ParamObj.ToolNoClearEdge))
                    {
                        result.Add(MachineStyleEnum.SPECIALHOLE_FURNITURE_DOWN);
                        result.Add(MachineStyleEnum.SPECIALHOLE_BASECOLLECTIONSURPLUS_TASKEND);
                    }
                    else
                    {
                        result.Add(MachineStyleEnum.SPECIALHOLE_FURNITURE_DOWN);
                    }

                }
                else if (baseobjEntity.SlotType == SpecialSlotEnum.FURNITURE_RUNG)
                {
                    if (!string.IsNullOrEmpty(baseobjEntity.ParamObj.ToolNoClearEdge))
                    {
                        result.Add(MachineStyleEnum.SPECIALHOLE_FURNITURE_RUNG);
                        result.Add(MachineStyleEnum.SPECIALHOLE_TASKEND);
                    }
                    else
                    {
                        result.Add(MachineStyleEnum.SPECIALHOLE_FURNITURE_RUNG);
                    }
                }
            }
            else if (baseobjEntity.ParentSourceType == CamObjectType.InstallLock)
            {
                if (baseobjEntity.SlotType == SpecialSlotEnum.LOCK_LABEL_HOLE)
                {
                    result.Add(MachineStyleEnum.SPECIALHOLE_LOCK_LABEL);
                }
            }
            return result;
        }
        #endregion

        #region 对外函数接口，不暴露参数原对象

        /// <summary>
        /// 函数或槽信息是否已经选择了刀具
        /// </summary>
        /// <param name="doorHinge"></param>
        /// <returns></returns>
        public static Boolean HasSelectedTools(CBaseSpecialSlot doorHinge)
        {
            // A null slot counts as having tools; only a slot whose ToolNo is null or empty
            // returns false.
            if (doorHinge != null)
            {
                if (string.IsNullOrEmpty(doorHinge.ToolNo))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Special hinges need a main tool and, when a pre-slot is wanted, a pre-slot tool. For
        /// every hinge type each hole must also have a tool; with no holes, and for other hinge
        /// types, the result is true.
        /// </summary>
        public static Boolean HasSelectedTools(CDoorHingeParam doorHingeParam)
        {
            //导板底槽不允许为空
            if (doorHingeParam.HingeType == netModel.Enum.HingeTypeEnum.特殊铰链)
            {
                if (string.IsNullOrEmpty(doorHingeParam.ToolNo))
                {
                    return false;
                }
                if (doorHingeParam.NeedPreSlot && string.IsNullOrEmpty(doorHingeParam.PreSlotToolNo))
                {
                    return false;
                }
            }
            foreach (CDoorHingeHoleParam doorhingeParam in doorHingeParam.Holes)
            {
                if (string.IsNullOrEmpty(doorhingeParam.ToolNo))
                {
                    return false;
                }
            }
            return true;
        }
        #endregion
    }
}
