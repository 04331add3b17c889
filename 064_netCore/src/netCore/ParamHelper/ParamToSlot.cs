/*
 * Converts between the editable slot parameters (CSlotParam) and a slot placed on a panel
 * (CBaseSlot), in both directions, and supplies the length, offset and outline helpers those
 * conversions use. GetSlotFromParam sends oblique slots to ParamToObliqueSlot. For all other slots
 * it works out the two end lengths, either through the ratio path or through GetBuckleLenL and
 * GetBuckleLenR, then runs UpdateSlotLen and, when asked, UpdateOffset, before it places the start
 * and end points against the panel bounds and builds the outline with GetSlotPoints.
 * GetParamFromBaseSlot goes the other way: it reads face, direction, offset and end lengths back
 * from a slot's end points and the panel bounds. The other public methods project an outline onto
 * a view face, choose machining groups by source type, and derive an edge-slot code or a
 * reverse-direction flag from positions.
 */
using netCore.Model;
using netCore.netMap;
using netDxf.Entities;
using netHole;
using netHoleModel;
using netModel.Enum;
using netModel.netG;
using System;
using netCore.Geo;
using netDxf;
using netToolLib;
using System.Collections.Generic;
using System.Linq;
using Obledex.Phoenix.LogService;
using netModel.netHole;
namespace netCore.ParamHelper
{
    //槽的参数 转换成 槽对象
    public class ParamToSlot
    {
        /// <summary>
        /// Returns oldCam with canCreate false when the parameter is null. Otherwise canCreate
        /// starts true and is cleared only by the customised-hypotenuse checks below or by what
        /// ParamToObliqueSlot does on the inclined path; the L-type path leaves it true. When
        /// oldCam is supplied, its identity, edge-slot type, advanced settings and parent links
        /// carry over, so the rebuilt slot replaces the old one under the same GuIdCode.
        /// </summary>
        public static CBaseSlot GetSlotFromParam(CSlotParam slotParamSource, CBaseSlot oldCam, CBasePanel panel, ref bool canCreate)
        {
            if (slotParamSource == null)
            {
                // The old slot object goes into the error message. The caller gets oldCam back,
                // which may itself be null.
                Log.Error(oldCam + "\r\n CSlotParam is Null");
                canCreate = false;
                return oldCam;
            }
            canCreate = true;
            // Every later write (depth, end lengths, SlotLen, Offset, MachineId) goes to this
            // slotParam, not to slotParamSource.
            var slotParam = ObjectHelper.DeepCopy(slotParamSource);
            //斜面槽 当做贯穿切割槽 但可以选择加工面
            if (slotParam.ObliqueFace == OperatePlaneFlags.U || slotParam.ObliqueFace == OperatePlaneFlags.D)
            {
                //特殊斜面槽
                return ParamToObliqueSlot.GetInclinedSlotFromParam(panel, slotParam, oldCam, ref canCreate);
            }
            else if (slotParam.ObliqueFace == OperatePlaneFlags.B || slotParam.ObliqueFace == OperatePlaneFlags.F || slotParam.ObliqueFace == OperatePlaneFlags.L || slotParam.ObliqueFace == OperatePlaneFlags.R)
            {
                //L型槽
                return ParamToObliqueSlot.GetObliqueSlotFromParam(panel, slotParam, oldCam);
            }
            // Only slots whose ObliqueFace is none of U, D, B, F, L or R reach this point. U and D
            // go to the inclined builder and the other four go to the L-type builder above.
            CBaseSlot Camentity = new CBaseSlot();
            // ParamObj is the same slotParam instance that the following steps keep editing.
            // GetSlotPoints at the end therefore reads the final BuckleLen, SlotLen and Offset
            // values through it.
            Camentity.ParamObj = slotParam;
            Camentity.OperatePlane = slotParam.Face;
            //提取参数中深度
            Camentity.Depth = slotParam.Depth;
            Camentity.Width = slotParam.Width;
            Camentity.CornerRadius = slotParam.Radius;
            Camentity.ForwardOrBackwardMilling = slotParam.ForwardOrBackwardMilling;
            Camentity.ProcessingSpeed = slotParam.ProcessingSpeed;
            Camentity.DownSpeed = slotParam.DownSpeed;
            Camentity.NeedSideSlot = slotParam.NeedSideSlot;

            //CamEntity的GuIdCode应该用已经存在的
            if ((oldCam != null))
            {
                // The advanced-setting fields are assigned straight from oldCam, so a rebuilt slot
                // keeps its settings without touching the parameter object.
                Camentity.GuIdCode = oldCam.GuIdCode;
                Camentity.AddedEdgeSlotType = oldCam.AddedEdgeSlotType;
                Camentity.DustCoverDisabled = oldCam.DustCoverDisabled;
                Camentity.AdvanceSettingEnable = oldCam.AdvanceSettingEnable;
                Camentity.AdvanceSetting = oldCam.AdvanceSetting;
                Camentity.AdvanceSettingList = oldCam.AdvanceSettingList;
            }
            else
            {
                // A new slot takes MachineId as its GUID when one is set. Otherwise GuIdCode keeps
                // the value the CBaseSlot constructor gave it.
                if (!string.IsNullOrEmpty(slotParam.MachineId))
                {
                    //添加槽 自动识别槽参数的 GUID
                    Camentity.GuIdCode = slotParam.MachineId;
                }
            }

            // In this method AddedEdgeSlotType is only ever set from oldCam, so this branch
            // applies when an existing edge slot is rebuilt. Both the parameter and the slot are
            // then forced to the full panel thickness, replacing the Depth copied above.
            if (Camentity.AddedEdgeSlotType > 0)
            {
                //添加余边槽的深度格外设定为板件厚度
                slotParam.Depth = panel.Thickness;
                Camentity.Depth = panel.Thickness;
            }

            // MachineId is synced to the chosen GUID, and the slot starts as its own parent with
            // MachineStyle Slot. The oldCam block at the end overwrites these parent fields and
            // MachineStyle when an existing slot is edited.
            slotParam.MachineId = Camentity.GuIdCode;
            Camentity.ParentMainGuIdCode = Camentity.GuIdCode;
            Camentity.ParentGuIdCode = Camentity.GuIdCode;
            Camentity.MachineStyle = MachineStyleEnum.Slot;

            // The three tool numbers are copied as they are. ToolsList receives only the non-empty
            // ones, in the order main, clear-edge, inner.
            Camentity.ToolNo = slotParam.ToolNum;
            Camentity.ToolNoClearEdge = slotParam.ToolNoClearEdge;
            Camentity.InnerSlotToolNo = slotParam.InnerToolNum;
            if (!string.IsNullOrEmpty(slotParam.ToolNum))
            {
                Camentity.ToolsList.Add(slotParam.ToolNum);
            }
            if (!string.IsNullOrEmpty(slotParam.ToolNoClearEdge))
            {
                Camentity.ToolsList.Add(slotParam.ToolNoClearEdge);
            }
            if (!string.IsNullOrEmpty(slotParam.InnerToolNum))
            {
                Camentity.ToolsList.Add(slotParam.InnerToolNum);
            }

            // Passed to the length helpers to override the hypotenuse. It stays null in this
            // method, so the helpers measure slotParam.HypotenuseStartEndPoint.
            Tuple<Vector2, Vector2> reCalHypotenuseStartEndPoint = null;
            // A customised hypotenuse slot needs both end points and an orientation from
            // GetIsSameClockDirection. If either is missing, the partly filled slot is returned
            // with canCreate false.
            if (slotParam.IsHypotenuseCustomize)
            {
                //定制斜边槽
                if (slotParam.HypotenuseStartEndPoint == null)
                {
                    canCreate = false;
                    return Camentity;
                }
                var startEndPoint = slotParam.HypotenuseStartEndPoint.Item1;
                var endStartPoint = slotParam.HypotenuseStartEndPoint.Item2;
                // Only the XY positions of the panel outline are passed to
                // GetIsSameClockDirection, together with the hypotenuse pair.
                var panelVertexList = panel.Vertexes.Select(p => p.Position).ToList();
                var clockDirectionResult = GeoMathUtil.GetIsSameClockDirection(slotParam.HypotenuseStartEndPoint, panelVertexList);
                if (!clockDirectionResult.Item1 && !clockDirectionResult.Item2.HasValue)
                {
                    canCreate = false;
                    return Camentity;
                }
                // Item2 becomes the isReverseDir flag for GetPerpendicularVector, which produces
                // HypotenuseVector from the two hypotenuse points.
                var isReverseDir = clockDirectionResult.Item2.Value;
                Camentity.IsHypotenuseCustomize = true;
                Camentity.HypotenuseVector = GeoMathUtil.GetPerpendicularVector(startEndPoint, endStartPoint, isReverseDir);
            }

            // The panel bounds used to pin slots to an edge face and to measure offsets and end
            // lengths from panel edges.
            var maxX = panel.MaxX;
            var maxY = panel.MaxY;
            var minX = panel.MinX;
            var minY = panel.MinY;

            // buckleLenL is the distance kept free before the slot start, and buckleLenR the
            // distance after the slot end, along the slot's run.
            double buckleLenL = 0;
            double buckleLenR = 0;
            // In ratio mode the slot length stays fixed and the slot centre keeps its relative
            // position along the run.
            if (slotParam.ChangeableFactor == ChangeableFactor.BuckleAndSlotCenterRatio)
            {
                //计算出A B C 长度
                double RatioOfARightReal = (slotParam.BuckleLenL + slotParam.SlotLen * 0.5) / (slotParam.BuckleLenL + slotParam.BuckleLenR + slotParam.SlotLen);
                // When all three lengths are zero, 0/0 gives NaN, and the slot is then centred.
                if (double.IsNaN(RatioOfARightReal))
                {
                    RatioOfARightReal = 0.5;
                }
                // If no run branch matches, or the slot is longer than the run, both end lengths
                // stay 0.
                GetBuckleLenLForRatio(ref buckleLenL, ref buckleLenR, RatioOfARightReal, slotParam, panel.Length, panel.Width, reCalHypotenuseStartEndPoint);
            }
            else
            {
                // The other factors keep the stored end lengths. The exception is that one side is
                // recomputed from the run when ChangeableFactor fixes the slot length and the
                // opposite end.
                buckleLenL = GetBuckleLenL(slotParam, panel.Length, panel.Width, reCalHypotenuseStartEndPoint);
                buckleLenR = GetBuckleLenR(slotParam, panel.Length, panel.Width, reCalHypotenuseStartEndPoint);
            }
            // The resolved end lengths must be written back before UpdateSlotLen, which derives
            // SlotLen from them.
            slotParam.BuckleLenL = buckleLenL;
            slotParam.BuckleLenR = buckleLenR;

            // SlotLen becomes the run minus both end lengths. For example, an 800 run with ends of
            // 100 and 200 gives 500.
            UpdateSlotLen(slotParam, panel);

            // IsDistanceMiddle replaces Offset with half the cross dimension, plus any spacing,
            // before the points are placed.
            if (slotParam.IsDistanceMiddle)
            {
                UpdateOffset(slotParam, panel);
            }

            if (slotParam.IsHypotenuseCustomize)
            {
                //斜边 
                var tmpHypotenuse = reCalHypotenuseStartEndPoint ?? slotParam.HypotenuseStartEndPoint;
                var tmpStart = tmpHypotenuse.Item1;
                var tmpEnd = tmpHypotenuse.Item2;
                // The start lies BuckleLenL along the hypotenuse from its first point, and the end
                // lies BuckleLenR back from its second point. Only X and Y come from the line.
                var HypotenuseSlotStart = GeoMathUtil.GetPointOnLine(tmpStart, tmpEnd, slotParam.BuckleLenL);
                var HypotenuseSlotEnd = GeoMathUtil.GetPointOnLine(tmpEnd, tmpStart, slotParam.BuckleLenR);
                Camentity.StartPoint.X = HypotenuseSlotStart.X;
                Camentity.StartPoint.Y = HypotenuseSlotStart.Y;
                Camentity.EndPoint.X = HypotenuseSlotEnd.X;
                Camentity.EndPoint.Y = HypotenuseSlotEnd.Y;
                // Z is measured down from the top face for Direction U and up from the bottom face
                // for D. Any other Direction leaves Z unchanged.
                if (slotParam.Direction == OperatePlaneFlags.U)
                {
                    Camentity.StartPoint.Z = panel.Thickness - slotParam.Offset;
                    Camentity.EndPoint.Z = panel.Thickness - slotParam.Offset;
                }
                else if (slotParam.Direction == OperatePlaneFlags.D)
                {
                    Camentity.StartPoint.Z = slotParam.Offset;
                    Camentity.EndPoint.Z = slotParam.Offset;
                }

                // CenterHypotenuse is the XY midpoint of the placed start and end points.
                Camentity.CenterHypotenuse = new Vector2((Camentity.StartPoint.X+Camentity.EndPoint.X)*0.5,(Camentity.StartPoint.Y+Camentity.EndPoint.Y)*0.5);
            }
            else
            {
                // This pins a non-hypotenuse slot to its operating face. B and F lie on the minY
                // and maxY edges and run along X; L and R lie on minX and maxX and run along Y.
                switch (slotParam.Face)
                {
                    // Top and bottom faces only set Z here. Their X and Y come from the Direction
                    // and ArrowFace correction below.
                    case OperatePlaneFlags.U:
                        Camentity.StartPoint.Z = panel.Thickness;
                        Camentity.EndPoint.Z = Camentity.StartPoint.Z;
                        break;
                    case OperatePlaneFlags.D:
                        Camentity.StartPoint.Z = 0;
                        Camentity.EndPoint.Z = Camentity.StartPoint.Z;
                        break;
                    case OperatePlaneFlags.B:
                        Camentity.StartPoint.Y = minY;
                        Camentity.EndPoint.Y = minY;
                        // ArrowFace L starts on the minX side. With minX 0, maxX 800 and ends of
                        // 100 and 200, start X is 100 and end X is 600; any other ArrowFace runs
                        // from 700 down to 200.
                        if (slotParam.ArrowFace == OperatePlaneFlags.L)
                        {
                            Camentity.StartPoint.X = minX + buckleLenL;
                            Camentity.EndPoint.X = maxX - buckleLenR;
                        }
                        else
                        {
                            Camentity.StartPoint.X = maxX - buckleLenL;
                            Camentity.EndPoint.X = minX + buckleLenR;
                        }
                        break;
                    // The front face mirrors the back face, but on the maxY edge.
                    case OperatePlaneFlags.F:
                        Camentity.StartPoint.Y = maxY;
                        Camentity.EndPoint.Y = maxY;
                        if (slotParam.ArrowFace == OperatePlaneFlags.L)
                        {
                            Camentity.StartPoint.X = minX + buckleLenL;
                            Camentity.EndPoint.X = maxX - buckleLenR;
                        }
                        else
                        {
                            Camentity.StartPoint.X = maxX - buckleLenL;
                            Camentity.EndPoint.X = minX + buckleLenR;
                        }
                        break;
                    case OperatePlaneFlags.L:
                        Camentity.StartPoint.X = minX;
                        Camentity.EndPoint.X = minX;
                        // On L and R faces, ArrowFace B starts from minY; any other value starts
                        // from maxY.
                        if (slotParam.ArrowFace == OperatePlaneFlags.B)
                        {
                            Camentity.StartPoint.Y = minY + buckleLenL;
                            Camentity.EndPoint.Y = maxY - buckleLenR;
                        }
                        else
                        {
                            Camentity.StartPoint.Y = maxY - buckleLenL;
                            Camentity.EndPoint.Y = minY + buckleLenR;
                        }
                        break;
                    // The right face mirrors the left face, but on the maxX edge.
                    case OperatePlaneFlags.R:
                        Camentity.StartPoint.X = maxX;
                        Camentity.EndPoint.X = maxX;
                        if (slotParam.ArrowFace == OperatePlaneFlags.B)
                        {
                            Camentity.StartPoint.Y = minY + buckleLenL;
                            Camentity.EndPoint.Y = maxY - buckleLenR;
                        }
                        else
                        {
                            Camentity.StartPoint.Y = maxY - buckleLenL;
                            Camentity.EndPoint.Y = minY + buckleLenR;
                        }
                        break;

                }
                //侧孔槽 修正位置
                if (slotParam.CurFace == OperatePlaneFlags.U || slotParam.CurFace == OperatePlaneFlags.D)
                {
                    // On top and bottom faces, Direction fixes the cross coordinate at Offset in
                    // from that edge, and ArrowFace then lays out the run from the end lengths.
                    // Example: Direction R with maxX 800 and Offset 50 puts X at 750; ArrowFace F
                    // with minY 0, maxY 600 and ends 100 and 200 runs Y from 500 down to 200.
                    if (slotParam.Direction == OperatePlaneFlags.B)
                    {
                        Camentity.StartPoint.Y = minY + slotParam.Offset;
                        Camentity.EndPoint.Y = minY + slotParam.Offset;
                    }
                    else if (slotParam.Direction == OperatePlaneFlags.F)
                    {
                        Camentity.StartPoint.Y = maxY - slotParam.Offset;
                        Camentity.EndPoint.Y = maxY - slotParam.Offset;
                    }
                    else if (slotParam.Direction == OperatePlaneFlags.L)
                    {
                        Camentity.StartPoint.X = minX + slotParam.Offset;
                        Camentity.EndPoint.X = minX + slotParam.Offset;
                    }
                    else if (slotParam.Direction == OperatePlaneFlags.R)
                    {
                        Camentity.StartPoint.X = maxX - slotParam.Offset;
                        Camentity.EndPoint.X = maxX - slotParam.Offset;
                    }

                    if (slotParam.ArrowFace == OperatePlaneFlags.B)
                    {
                        Camentity.StartPoint.Y = minY + buckleLenL;
                        Camentity.EndPoint.Y = maxY - buckleLenR;
                    }
                    else if (slotParam.ArrowFace == OperatePlaneFlags.F)
                    {
                        Camentity.StartPoint.Y = maxY - buckleLenL;
                        Camentity.EndPoint.Y = minY + buckleLenR;
                    }
                    else if (slotParam.ArrowFace == OperatePlaneFlags.L)
                    {
                        Camentity.StartPoint.X = minX + buckleLenL;
                        Camentity.EndPoint.X = maxX - buckleLenR;
                    }
                    else if (slotParam.ArrowFace == OperatePlaneFlags.R)
                    {
                        Camentity.StartPoint.X = maxX - buckleLenL;
                        Camentity.EndPoint.X = minX + buckleLenR;
                    }
                }
                else
                {
                    // On side faces, a non-zero SideSlotCenter replaces the coordinate that the
                    // face switch set from the edge: Y for B and F, X for L and R. Vector2.Zero
                    // means no centre was stored.
                    if (!Vector2.Equals(Vector2.Zero, slotParam.SideSlotCenter))
                    {
                        //第三面 代替XY的中间值
                        switch (slotParam.Face)
                        {
                            case OperatePlaneFlags.B:
                            case OperatePlaneFlags.F:
                                Camentity.StartPoint.Y = slotParam.SideSlotCenter.Y;
                                Camentity.EndPoint.Y = slotParam.SideSlotCenter.Y;
                                break;
                            case OperatePlaneFlags.L:
                            case OperatePlaneFlags.R:
                                Camentity.StartPoint.X = slotParam.SideSlotCenter.X;
                                Camentity.EndPoint.X = slotParam.SideSlotCenter.X;
                                break;
                        }
                    }

                    // Depth into the side face is set through Z. Example: thickness 18 and Offset
                    // 5 give Z 13 for Direction U and Z 5 for Direction D.
                    if (slotParam.Direction == OperatePlaneFlags.U)
                    {
                        Camentity.StartPoint.Z = panel.Thickness - slotParam.Offset;
                        Camentity.EndPoint.Z = panel.Thickness - slotParam.Offset;
                    }
                    else if (slotParam.Direction == OperatePlaneFlags.D)
                    {
                        Camentity.StartPoint.Z = slotParam.Offset;
                        Camentity.EndPoint.Z = slotParam.Offset;
                    }
                }
                // IsVertical chooses between the two slot types. Hypotenuse slots skip this and
                // keep their existing SlotType.
                Camentity.SlotType = slotParam.IsVertical ? SlotTypeFlags.VerticalSlot : SlotTypeFlags.PCRSlot;
            }
            // The outline is rebuilt only after every coordinate correction above, because
            // GetSlotPoints reads the final start, end and ParamObj.
            Camentity.Points.Clear();
            Camentity.Points = GetSlotPoints(Camentity.ParamObj, Camentity.StartPoint, Camentity.EndPoint, Camentity.Width);

            // The corner vertices are computed from the finished Camentity and appended to
            // Vertexes.
            var tmpRCornerVertexes = GeoMapHelper.GetSlotCircleCornerVertexesFromParam(Camentity);
            Camentity.Vertexes.AddRange(tmpRCornerVertexes);

            // A status is set here only when IsProcess is false. Otherwise ProcessStatus keeps the
            // slot's initial value.
            if (!slotParam.IsProcess)
            {
                //1 设置深度工序为未加工
                Camentity.ProcessStatus = ProcessFlags.UnProcessed;
            }

            // This runs last, so an existing slot's parent binding, source type and MachineStyle
            // replace the self-parent links and the Slot style set earlier.
            if (oldCam != null)
            {
                Camentity.BindParentCamObj = oldCam.BindParentCamObj;
                Camentity.ParentGuIdCode = oldCam.ParentGuIdCode;
                Camentity.ParentMainGuIdCode = oldCam.ParentMainGuIdCode;
                Camentity.ParentSourceType = oldCam.ParentSourceType;
                Camentity.MachineStyle = oldCam.MachineStyle;
            }
            return Camentity;
        }
        // 把 槽对象 的 参数 提取出来
        public static CSlotParam GetParamFromBaseSlot(CBaseSlot originSlot, CBasePanel panel)
        {
            // Returns null unless the slot runs parallel to X or Y within 0.1 and its ObliqueFace
            // is one of the handled sets. The arrow and end-length rules match the placement rules
            // in GetSlotFromParam, so a slot converted here and back lands on the same points.
            CSlotParam slotparam = new CSlotParam();
            slotparam.IsProcess = !originSlot.IsUnprocessed;
            var mv_nPanelMaxX = panel.MaxX;
            var mv_nPanelMinX = panel.MinX;
            var mv_nPanelMaxY = panel.MaxY;
            var mv_nPanelMinY = panel.MinY;

            // MachineId carries the slot GUID, which GetSlotFromParam reuses as GuIdCode when no
            // oldCam is supplied.
            slotparam.MachineId = originSlot.GuIdCode;
            #region  Judge

            bool IsValidSlot = false;
            // Three shapes are handled: no oblique face, oblique U or D (inclined), and oblique B,
            // F, L or R (L-type). Any other ObliqueFace leaves IsValidSlot false.
            if (originSlot.ObliqueFace == OperatePlaneFlags.None)
            {
                if ((originSlot.OperatePlane == OperatePlaneFlags.U || originSlot.OperatePlane == OperatePlaneFlags.D))
                {
                    slotparam.Face = originSlot.OperatePlane;
                    slotparam.CurFace = originSlot.OperatePlane;

                    // A top or bottom slot whose X stays constant within 0.1 runs along Y.
                    // Direction is the nearer X edge and Offset is the distance to it. Example:
                    // MinX 0, MaxX 600 and X 550 give 50 < 550, so Direction R and Offset 50; a
                    // slot exactly at the centre goes to L.
                    if (MathHelper.IsEqual(originSlot.StartPoint.X, originSlot.EndPoint.X, 0.1))
                    {
                        IsValidSlot = true;
                        if (((mv_nPanelMaxX - originSlot.StartPoint.X) < (originSlot.StartPoint.X - mv_nPanelMinX)))
                        {
                            slotparam.Direction = OperatePlaneFlags.R;
                            slotparam.Offset = mv_nPanelMaxX - originSlot.StartPoint.X;
                        }
                        else
                        {
                            slotparam.Direction = OperatePlaneFlags.L;
                            slotparam.Offset = originSlot.StartPoint.X - mv_nPanelMinX;
                        }
                    }
                    else if (MathHelper.IsEqual(originSlot.StartPoint.Y, originSlot.EndPoint.Y, 0.1))
                    {
                        // The same nearest-edge rule, for a slot running along X: the nearer Y
                        // edge gives F or B.
                        IsValidSlot = true;
                        if (((mv_nPanelMaxY - originSlot.StartPoint.Y) < (originSlot.StartPoint.Y - mv_nPanelMinY)))
                        {
                            slotparam.Direction = OperatePlaneFlags.F;
                            slotparam.Offset = mv_nPanelMaxY - originSlot.StartPoint.Y;
                        }
                        else
                        {
                            slotparam.Direction = OperatePlaneFlags.B;
                            slotparam.Offset = originSlot.StartPoint.Y - mv_nPanelMinY;
                        }
                    }
                }
                else
                {
                    // Side-face slots store Direction U with Offset measured down from the top.
                    // They keep their XY midpoint as SideSlotCenter so GetSlotFromParam can
                    // restore the position.
                    slotparam.Face = originSlot.OperatePlane;
                    slotparam.CurFace = originSlot.OperatePlane;
                    slotparam.Direction = OperatePlaneFlags.U;
                    slotparam.Offset = panel.Thickness - originSlot.StartPoint.Z;
                    // Vector3.MidPoint gives the slot centre; only its X and Y are kept.
                    var tmpSlotCenter = Vector3.MidPoint(originSlot.StartPoint, originSlot.EndPoint);
                    slotparam.SideSlotCenter.X = tmpSlotCenter.X;
                    slotparam.SideSlotCenter.Y = tmpSlotCenter.Y;
                }
                //箭头指向
                if (MathHelper.IsEqual(originSlot.StartPoint.X, originSlot.EndPoint.X, 0.1))
                {
                    // If the start lies above the end on Y, ArrowFace is F and BuckleLenL is
                    // measured from MaxY; otherwise ArrowFace is B and it is measured from MinY.
                    // Example: MinY 0, MaxY 600, start Y 500 and end Y 200 give F with ends of 100
                    // and 200.
                    IsValidSlot = true;
                    if (originSlot.StartPoint.Y > originSlot.EndPoint.Y)
                    {
                        slotparam.ArrowFace = OperatePlaneFlags.F;
                        slotparam.BuckleLenL = mv_nPanelMaxY - originSlot.StartPoint.Y;
                        slotparam.BuckleLenR = originSlot.EndPoint.Y - mv_nPanelMinY;
                    }
                    else
                    {
                        slotparam.ArrowFace = OperatePlaneFlags.B;
                        slotparam.BuckleLenL = originSlot.StartPoint.Y - mv_nPanelMinY;
                        slotparam.BuckleLenR = mv_nPanelMaxY - originSlot.EndPoint.Y;
                    }
                }
                else if (MathHelper.IsEqual(originSlot.StartPoint.Y, originSlot.EndPoint.Y, 0.1))
                {
                    // Along X, a start to the right of the end gives ArrowFace R, measured from
                    // MaxX; otherwise L, measured from MinX. A degenerate slot whose X and Y both
                    // match takes the X branch above.
                    IsValidSlot = true;
                    if (originSlot.StartPoint.X > originSlot.EndPoint.X)
                    {
                        slotparam.ArrowFace = OperatePlaneFlags.R;
                        slotparam.BuckleLenL = mv_nPanelMaxX - originSlot.StartPoint.X;
                        slotparam.BuckleLenR = originSlot.EndPoint.X - mv_nPanelMinX;
                    }
                    else
                    {
                        slotparam.ArrowFace = OperatePlaneFlags.L;
                        slotparam.BuckleLenL = originSlot.StartPoint.X - mv_nPanelMinX;
                        slotparam.BuckleLenR = mv_nPanelMaxX - originSlot.EndPoint.X;
                    }
                }

                slotparam.Width = originSlot.Width;
                slotparam.Depth = originSlot.Depth;
                slotparam.Radius = originSlot.CornerRadius;
                slotparam.ToolNum = originSlot.ToolNo;
                slotparam.ToolNoClearEdge = originSlot.ToolNoClearEdge;
                slotparam.ObliqueFace = originSlot.ObliqueFace;

                //切换侧孔的位置
                if ((slotparam.CurFace == OperatePlaneFlags.U || slotparam.CurFace == OperatePlaneFlags.D) &&
                    (slotparam.Direction == OperatePlaneFlags.L || slotparam.Direction == OperatePlaneFlags.R) ||
                    (slotparam.CurFace == OperatePlaneFlags.L || slotparam.CurFace == OperatePlaneFlags.R))
                {
                    // && binds tighter than ||. IsVertical is therefore true for a top or bottom
                    // slot with Direction L or R, and for any slot whose face is L or R.
                    slotparam.IsVertical = true;
                }
                else
                {
                    slotparam.IsVertical = false;
                }
            }
            else if (originSlot.ObliqueFace == OperatePlaneFlags.U || originSlot.ObliqueFace == OperatePlaneFlags.D)
            {
                // Inclined slots copy ObliqueFace into Direction and take Offset as the raw start
                // Z, without the nearest-edge test used above.
                slotparam.IsObliqueSlot = true;

                slotparam.Face = originSlot.OperatePlane;
                slotparam.CurFace = originSlot.OperatePlane;

                slotparam.Direction = originSlot.ObliqueFace;
                slotparam.Offset = originSlot.StartPoint.Z;

                //箭头指向
                if (MathHelper.IsEqual(originSlot.StartPoint.X, originSlot.EndPoint.X, 0.1))
                {
                    IsValidSlot = true;
                    if (originSlot.StartPoint.Y > originSlot.EndPoint.Y)
                    {
                        slotparam.ArrowFace = OperatePlaneFlags.F;
                        slotparam.BuckleLenL = mv_nPanelMaxY - originSlot.StartPoint.Y;
                        slotparam.BuckleLenR = originSlot.EndPoint.Y - mv_nPanelMinY;
                    }
                    else
                    {
                        slotparam.ArrowFace = OperatePlaneFlags.B;
                        slotparam.BuckleLenL = originSlot.StartPoint.Y - mv_nPanelMinY;
                        slotparam.BuckleLenR = mv_nPanelMaxY - originSlot.EndPoint.Y;
                    }
                }
                else if (MathHelper.IsEqual(originSlot.StartPoint.Y, originSlot.EndPoint.Y, 0.1))
                {
                    IsValidSlot = true;
                    if (originSlot.StartPoint.X > originSlot.EndPoint.X)
                    {
                        slotparam.ArrowFace = OperatePlaneFlags.R;
                        slotparam.BuckleLenL = mv_nPanelMaxX - originSlot.StartPoint.X;
                        slotparam.BuckleLenR = originSlot.EndPoint.X - mv_nPanelMinX;
                    }
                    else
                    {
                        slotparam.ArrowFace = OperatePlaneFlags.L;
                        slotparam.BuckleLenL = originSlot.StartPoint.X - mv_nPanelMinX;
                        slotparam.BuckleLenR = mv_nPanelMaxX - originSlot.EndPoint.X;
                    }
                }

                slotparam.Width = originSlot.Width;
                slotparam.Depth = originSlot.Depth;
                slotparam.Radius = originSlot.CornerRadius;
                slotparam.ToolNum = originSlot.ToolNo;
                slotparam.ToolNoClearEdge = originSlot.ToolNoClearEdge;
                slotparam.ObliqueFace = originSlot.ObliqueFace;

                // For inclined slots, only an L or R face counts as vertical.
                if (slotparam.CurFace == OperatePlaneFlags.L || slotparam.CurFace == OperatePlaneFlags.R)
                {
                    slotparam.IsVertical = true;
                }
                else
                {
                    slotparam.IsVertical = false;
                }
            }
            else if (originSlot.ObliqueFace == OperatePlaneFlags.F || originSlot.ObliqueFace == OperatePlaneFlags.B || originSlot.ObliqueFace == OperatePlaneFlags.L || originSlot.ObliqueFace == OperatePlaneFlags.R)
            {
                // For top and bottom faces, L-type slots read the nearest edge and the arrow
                // within the same axis test, instead of in two separate blocks.
                slotparam.IsObliqueFace = true;
                if ((originSlot.OperatePlane == OperatePlaneFlags.U || originSlot.OperatePlane == OperatePlaneFlags.D))
                {
                    slotparam.Face = originSlot.OperatePlane;
                    slotparam.CurFace = originSlot.OperatePlane;

                    if (MathHelper.IsEqual(originSlot.StartPoint.X, originSlot.EndPoint.X, 0.1))
                    {
                        IsValidSlot = true;
                        if (((mv_nPanelMaxX - originSlot.StartPoint.X) < (originSlot.StartPoint.X - mv_nPanelMinX)))
                        {
                            slotparam.Direction = OperatePlaneFlags.R;
                            slotparam.Offset = mv_nPanelMaxX - originSlot.StartPoint.X;
                        }
                        else
                        {
                            slotparam.Direction = OperatePlaneFlags.L;
                            slotparam.Offset = originSlot.StartPoint.X - mv_nPanelMinX;
                        }
                        if (originSlot.StartPoint.Y > originSlot.EndPoint.Y)
                        {
                            slotparam.ArrowFace = OperatePlaneFlags.F;
                            slotparam.BuckleLenL = mv_nPanelMaxY - originSlot.StartPoint.Y;
                            slotparam.BuckleLenR = originSlot.EndPoint.Y - mv_nPanelMinY;
                        }
                        else
                        {
                            slotparam.ArrowFace = OperatePlaneFlags.B;
                            slotparam.BuckleLenL = originSlot.StartPoint.Y - mv_nPanelMinY;
                            slotparam.BuckleLenR = mv_nPanelMaxY - originSlot.EndPoint.Y;
                        }
                    }
                    else if (MathHelper.IsEqual(originSlot.StartPoint.Y, originSlot.EndPoint.Y, 0.1))
                    {
                        IsValidSlot = true;
                        if (((mv_nPanelMaxY - originSlot.StartPoint.Y) < (originSlot.StartPoint.Y - mv_nPanelMinY)))
                        {
                            slotparam.Direction = OperatePlaneFlags.F;
                            slotparam.Offset = mv_nPanelMaxY - originSlot.StartPoint.Y;
                        }
                        else
                        {
                            slotparam.Direction = OperatePlaneFlags.B;
                            slotparam.Offset = originSlot.StartPoint.Y - mv_nPanelMinY;
                        }
                        if (originSlot.StartPoint.X > originSlot.EndPoint.X)
                        {
                            slotparam.ArrowFace = OperatePlaneFlags.R;
                            slotparam.BuckleLenL = mv_nPanelMaxX - originSlot.StartPoint.X;
                            slotparam.BuckleLenR = originSlot.EndPoint.X - mv_nPanelMinX;
                        }
                        else
                        {
                            slotparam.ArrowFace = OperatePlaneFlags.L;
                            slotparam.BuckleLenL = originSlot.StartPoint.X - mv_nPanelMinX;
                            slotparam.BuckleLenR = mv_nPanelMaxX - originSlot.EndPoint.X;
                        }
                    }
                }
                else
                {
                    // L-type slots on a side face measure Offset from the top like plain side
                    // slots, but they store no SideSlotCenter.
                    slotparam.Face = originSlot.OperatePlane;
                    slotparam.CurFace = originSlot.OperatePlane;
                    slotparam.Direction = OperatePlaneFlags.U;
                    slotparam.Offset = panel.Thickness - originSlot.StartPoint.Z;
                    //箭头指向
                    if (MathHelper.IsEqual(originSlot.StartPoint.X, originSlot.EndPoint.X, 0.1))
                    {
                        IsValidSlot = true;
                        if (originSlot.StartPoint.Y > originSlot.EndPoint.Y)
                        {
                            slotparam.ArrowFace = OperatePlaneFlags.F;
                            slotparam.BuckleLenL = mv_nPanelMaxY - originSlot.StartPoint.Y;
                            slotparam.BuckleLenR = originSlot.EndPoint.Y - mv_nPanelMinY;
                        }
                        else
                        {
                            slotparam.ArrowFace = OperatePlaneFlags.B;
                            slotparam.BuckleLenL = originSlot.StartPoint.Y - mv_nPanelMinY;
                            slotparam.BuckleLenR = mv_nPanelMaxY - originSlot.EndPoint.Y;
                        }
                    }
                    else if (MathHelper.IsEqual(originSlot.StartPoint.Y, originSlot.EndPoint.Y, 0.1))
                    {
                        IsValidSlot = true;
                        if (originSlot.StartPoint.X > originSlot.EndPoint.X)
                        {
                            slotparam.ArrowFace = OperatePlaneFlags.R;
                            slotparam.BuckleLenL = mv_nPanelMaxX - originSlot.StartPoint.X;
                            slotparam.BuckleLenR = originSlot.EndPoint.X - mv_nPanelMinX;
                        }
                        else
                        {
                            slotparam.ArrowFace = OperatePlaneFlags.L;
                            slotparam.BuckleLenL = originSlot.StartPoint.X - mv_nPanelMinX;
                            slotparam.BuckleLenR = mv_nPanelMaxX - originSlot.EndPoint.X;
                        }
                    }
                }
                slotparam.Width = originSlot.Width;
                slotparam.Depth = originSlot.Depth;
                slotparam.Radius = originSlot.CornerRadius;
                slotparam.ToolNum = originSlot.ToolNo;
                slotparam.ToolNoClearEdge = originSlot.ToolNoClearEdge;
                slotparam.ObliqueFace = originSlot.ObliqueFace;
                if (((slotparam.CurFace == OperatePlaneFlags.U || slotparam.CurFace == OperatePlaneFlags.D) &&
                     (slotparam.Direction == OperatePlaneFlags.R || slotparam.Direction == OperatePlaneFlags.L) ||
                    (slotparam.CurFace == OperatePlaneFlags.R || slotparam.CurFace == OperatePlaneFlags.L)))
                {
                    slotparam.IsVertical = true;
                }
                else
                {
                    slotparam.IsVertical = false;
                }
            }

            //优先设置为 剩余长度参数 版面比等信息
            if (originSlot.ParamObj != null)
            {
                // These four values cannot be read from the geometry. They come from the slot's
                // stored ParamObj when there is one and otherwise keep the CSlotParam defaults.
                slotparam.ChangeableFactor = originSlot.ParamObj.ChangeableFactor;
                slotparam.SlotLen = originSlot.ParamObj.SlotLen;
                slotparam.IsDistanceMiddle = originSlot.ParamObj.IsDistanceMiddle;
                slotparam.DepthLeave = originSlot.ParamObj.DepthLeave;
            }
            // The milling direction and the two speeds are copied for every shape, including the
            // ones that end up returning null.
            slotparam.ForwardOrBackwardMilling = originSlot.ForwardOrBackwardMilling;
            slotparam.ProcessingSpeed = originSlot.ProcessingSpeed;
            slotparam.DownSpeed = originSlot.DownSpeed;
            #endregion

            // Invalid covers a slot that is aligned with neither X nor Y within 0.1, and an
            // ObliqueFace outside the handled sets.
            if (IsValidSlot)
            {
                return slotparam;
            }
            else
            {
                return null;
            }
        }

        //获取加工类型
        public static List<CamObjectMachineType> GetMachineTypeList(netHole.CBaseSlot baseobjEntity, GlobalProcessParamUtil paramStation, List<MachineStyleEnum> listmachineStyle)
        {
            //转存方式处理
            List<CamObjectMachineType> listResult = new List<CamObjectMachineType>();
            // Appends to the caller's listmachineStyle in step with listResult, so the two lists
            // grow in the same order, one style per machining type. The stove and frame source
            // types need a non-empty ToolNoClearEdge; 门套框_锁扣 instead needs a
            // CDoorStraightenerParam source with the pre-inner slot active and its tool set. Every
            // other case returns an empty list and leaves listmachineStyle untouched.
            if (baseobjEntity.ParentSourceType == CamObjectType.边框)
            {
                if (!string.IsNullOrEmpty(baseobjEntity.ToolNoClearEdge))
                {
                    listResult.Add(CamObjectMachineType.侧面合模槽加工);
                    listResult.Add(CamObjectMachineType.路径开料最终合模加工);
                    listmachineStyle.Add(MachineStyleEnum.StoveDeepBarPressEdgeSlotGroup);
                    listmachineStyle.Add(MachineStyleEnum.StoveDeepBarPathFinalyClosingGroup);
                }
            }
            else if (baseobjEntity.ParentSourceType == CamObjectType.灶具槽)
            {
                if (!string.IsNullOrEmpty(baseobjEntity.ToolNoClearEdge))
                {
                    //暖碗面上两个槽
                    listResult.Add(CamObjectMachineType.侧面合模槽加工);
                    listResult.Add(CamObjectMachineType.路径开料最终合模加工);
                    listmachineStyle.Add(MachineStyleEnum.StoveWarmBowlSlotEdgeGroup);
                    listmachineStyle.Add(MachineStyleEnum.StoveWarmBowlSlotPathFinalyClosingGroup);
                }
            }
            else if (baseobjEntity.ParentSourceType == CamObjectType.灶具框左侧1和右侧2槽)
            {
                if (!string.IsNullOrEmpty(baseobjEntity.ToolNoClearEdge))
                {
                    listResult.Add(CamObjectMachineType.侧面合模槽加工);
                    listResult.Add(CamObjectMachineType.路径开料最终合模加工);
                    listmachineStyle.Add(MachineStyleEnum.StoveLeftSideSlotOrRightSide2SlotPressEdgeGroup);
                    listmachineStyle.Add(MachineStyleEnum.StoveLeftSideSlotOrRightSide2SlotProcessingModeSlotGroup);
                }
            }
            else if (baseobjEntity.ParentSourceType == CamObjectType.门套框_锁扣)
            {
                // The pattern match both checks the type of ParamSourceObj and binds it. A null or
                // any other type adds nothing.
                if (baseobjEntity.ParamSourceObj is CDoorStraightenerParam lockSlotParam)
                {
                    if (lockSlotParam.IsPreInnerSlotActive && !string.IsNullOrEmpty(lockSlotParam.PreInnerSlotToolNo))
                    {
                        //锁扣预铣凸台加工分组
                        listResult.Add(CamObjectMachineType.预铣门套锁扣槽加工); listResult.Add(CamObjectMachineType.门套框锁扣预铣凸台加工);
                        listmachineStyle.Add(MachineStyleEnum.DoorStraightenerPreInnerSlotGroup); listmachineStyle.Add(MachineStyleEnum.DoorStraightenerPreInnerSlotProtuberanceGroup);
                    }
                }
            }
            else if (baseobjEntity.ParentSourceType == CamObjectType.灶具框右侧1和左侧2槽)
            {
                if (!string.IsNullOrEmpty(baseobjEntity.ToolNoClearEdge))
                {
                    listResult.Add(CamObjectMachineType.侧面合模槽加工);
                    listResult.Add(CamObjectMachineType.路径开料最终合模加工);
                    listmachineStyle.Add(MachineStyleEnum.StoveRightSideSlotOrLeftSide2SlotPressEdgeGroup);
                    listmachineStyle.Add(MachineStyleEnum.StoveRightSideSlotOrLeftSide2SlotProcessingModeSlotGroup);
                }
            }
            return listResult;
        }

        //根据槽的参数生成 槽的点坐标
        public static List<LwPolylineVertex> GetSlotVertexesFromParam(CBaseSlot newSlot, OperatePlaneFlags destShowFace = OperatePlaneFlags.None)
        {
            // destShowFace None draws the outline on the slot's own OperatePlane. Any other face
            // projects the outline onto that view.
            var listResult = new List<LwPolylineVertex>();
            var curShowFace = destShowFace == OperatePlaneFlags.None ? newSlot.OperatePlane : destShowFace;
            var midPointList = CamObjectHelper.GetSlotPoints(curShowFace, newSlot.SlotType, newSlot.StartPoint, newSlot.EndPoint, newSlot.Width);
            // A non-empty outline is closed by appending a copy of its first point.
            if (midPointList.Count > 0)
            {
                midPointList.Add(new Vector3(midPointList[0].X, midPointList[0].Y, midPointList[0].Z));
            }

            //加工面显示在 2D面中
            if (curShowFace == OperatePlaneFlags.U || curShowFace == OperatePlaneFlags.D)
            {
                // Top and bottom views keep X and Y, front and back views use X and Z, and left
                // and right views use Y and Z. Any other show face leaves the list empty.
                midPointList.ForEach(o =>
                {
                    listResult.Add(new LwPolylineVertex(o.X, o.Y));
                });
            }
            else if (curShowFace == OperatePlaneFlags.B || curShowFace == OperatePlaneFlags.F)
            {
                midPointList.ForEach(o =>
                {
                    listResult.Add(new LwPolylineVertex(o.X, o.Z));
                });

            }
            else if (curShowFace == OperatePlaneFlags.L || curShowFace == OperatePlaneFlags.R)
            {
                midPointList.ForEach(o =>
                {
                    listResult.Add(new LwPolylineVertex(o.Y, o.Z));
                });
            }

            //20171201 修正 包括斜边槽
            if (!GeoMathUtil.IsPolygonAntiClockWise(listResult.Select(p => p.Position).ToList()))
            {
                // Reversing gives anticlockwise winding and also moves the closing copy, so the
                // polygon stays closed.
                listResult.Reverse();
            }

            #region 最后 槽模式 参数不为0的 需要 增加 槽的 2侧附加点
            // The first four vertices are read first and then passed one at a time, with the list,
            // to InsertRCornerToVertexes. This path needs the outline to have at least four
            // vertices.
            if (newSlot.CornerRadius > 0)
            {
                var circleCenterPoint1 = listResult[0];
                var circleCenterPoint2 = listResult[1];
                var circleCenterPoint3 = listResult[2];
                var circleCenterPoint4 = listResult[3];
                GeoMapHelper.InsertRCornerToVertexes(listResult, circleCenterPoint1, newSlot.CornerRadius);
                GeoMapHelper.InsertRCornerToVertexes(listResult, circleCenterPoint2, newSlot.CornerRadius);
                GeoMapHelper.InsertRCornerToVertexes(listResult, circleCenterPoint3, newSlot.CornerRadius);
                GeoMapHelper.InsertRCornerToVertexes(listResult, circleCenterPoint4, newSlot.CornerRadius);
            }
            #endregion
            return listResult;
        }


        /// <summary>
        /// Returns addedEdgeSlotType unchanged when it is already positive or the face is not top
        /// or bottom. Otherwise a slot whose bounds cross a panel edge gets a code for that side:
        /// running along X, crossing below panelYMin gives 4 (2 when isSidePressYLargerThanPawY is
        /// false) and crossing above panelYMax gives the other of that pair. Example: isHorByX
        /// true, flag true, slotYMin −5 and panelYMin 0 return 4.
        /// </summary>
        public static int UpdateSelfEdgeSlotType(int addedEdgeSlotType, bool isHorByX, bool isSidePressYLargerThanPawY, OperatePlaneFlags curFace, double slotXMin, double slotXMax, double slotYMin, double slotYMax,
            double panelXMin, double panelXMax, double panelYMin, double panelYMax)
        {
            //侧面槽  根据侧面槽 的位置 确定 
            if (addedEdgeSlotType <= 0
                && (curFace == OperatePlaneFlags.U || curFace == OperatePlaneFlags.D))
            {
                // isHorByX chooses which pair of panel edges is checked. The low side is tested
                // first, and a slot crossing neither edge keeps the incoming value.
                if (isHorByX)
                {
                    if (slotYMin < panelYMin)
                    {
                        addedEdgeSlotType = isSidePressYLargerThanPawY ? 4 : 2;
                    }
                    else if (slotYMax > panelYMax)
                    {
                        addedEdgeSlotType = isSidePressYLargerThanPawY ? 2 : 4;
                    }
                }
                else
                {
                    // Along Y, crossing left of panelXMin gives 3 and crossing right of panelXMax
                    // gives 1; the isSidePressYLargerThanPawY flag has no effect here.
                    if (slotXMin < panelXMin)
                    {
                        addedEdgeSlotType = 3;
                    }
                    else if (slotXMax > panelXMax)
                    {
                        addedEdgeSlotType = 1;
                    }
                }
            }

            return addedEdgeSlotType;
        }

        /// <summary>
        /// True is returned only for a top or bottom slot whose setting for its axis is 3 or 4 and
        /// whose start-to-end direction matches the case listed for its half of the panel. Along X
        /// below panelCenter.Y, 3 matches a run toward +X and 4 a run toward −X; along Y left of
        /// panelCenter.X, 3 matches a run toward −Y and 4 a run toward +Y. The opposite halves swap
        /// the pairing, and equal start and end coordinates never return true.
        /// </summary>
        public static bool IsReverseDirByParamSlotProcessingSettedDirThreeFour(int horXSlotProcessingSettedDir,int horYSlotProcessingSettedDir, OperatePlaneFlags curFace, bool isHorByX, Vector3 startPoint, Vector3 endPoint, Vector3 panelCenter)
        {
            //侧面槽  根据侧面槽 的位置 确定 
            if (curFace != OperatePlaneFlags.U && curFace != OperatePlaneFlags.D)
            {
                return false;
            }

            //curFace在上下面
            if (isHorByX)
            {
                // Along X, any setting other than 3 or 4 leaves the slot direction as it is.
                if (horXSlotProcessingSettedDir != 3 && horXSlotProcessingSettedDir != 4)
                {
                    return false;
                } 

                // Only the start point decides the half. A start exactly on the centre line counts
                // as the upper half.
                if (startPoint.Y < panelCenter.Y)
                {
                    if ((horXSlotProcessingSettedDir == 3 && startPoint.X < endPoint.X) || (horXSlotProcessingSettedDir == 4 && startPoint.X > endPoint.X))
                    {
                        return true;
                    }

                    return false;
                }

                // In the upper half the pairing of 3 and 4 with the run direction is the opposite
                // of the lower half.
                if ((horXSlotProcessingSettedDir == 3 && startPoint.X > endPoint.X) || (horXSlotProcessingSettedDir == 4 && startPoint.X < endPoint.X))
                {
                    return true;
                }

                return false;
            }

            // Slots running along Y are judged by the separate horYSlotProcessingSettedDir
            // setting.
            if (horYSlotProcessingSettedDir != 3 && horYSlotProcessingSettedDir != 4)
            {
                return false;
            }

            // A start strictly left of centre X uses this test; a start on or right of the centre
            // falls through to the mirrored test below.
            if (startPoint.X < panelCenter.X)
            {
                if ((horYSlotProcessingSettedDir == 3 && startPoint.Y > endPoint.Y) || (horYSlotProcessingSettedDir == 4 && startPoint.Y < endPoint.Y))
                {
                    return true;
                }

                return false;
            }

            if ((horYSlotProcessingSettedDir == 3 && startPoint.Y < endPoint.Y) || (horYSlotProcessingSettedDir == 4 && startPoint.Y > endPoint.Y))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds the four corners of a straight slot of the given width around its centre line,
        /// ordered start-minus, start-plus, end-plus, end-minus along the widening axis. Hypotenuse
        /// and side-face slots widen in Z; top and bottom slots widen in X for Direction L or R and
        /// in Y otherwise. Example: top face, Direction B, start (100,50,18), end (600,50,18) and
        /// width 8 give Y 46 and 54 at each end. Any CurFace outside U, D, B, F, L and R returns an
        /// empty list.
        /// </summary>
        private static List<Vector3> GetSlotPoints(CSlotParam paramObj, Vector3 startPoint, Vector3 endPoint, double slotwidth)
        {
            List<Vector3> midPointList = new List<Vector3>();
            if (paramObj.IsHypotenuseCustomize)
            {
                //定制斜边槽
                midPointList.Add(new Vector3(startPoint.X, startPoint.Y, startPoint.Z - slotwidth / 2));
                midPointList.Add(new Vector3(startPoint.X, startPoint.Y, startPoint.Z + slotwidth / 2));
                midPointList.Add(new Vector3(endPoint.X, endPoint.Y, endPoint.Z + slotwidth / 2));
                midPointList.Add(new Vector3(endPoint.X, endPoint.Y, endPoint.Z - slotwidth / 2));
            }
            else
            {
                switch (paramObj.CurFace)
                {
                    case OperatePlaneFlags.B:
                    case OperatePlaneFlags.F:
                    case OperatePlaneFlags.L:
                    case OperatePlaneFlags.R:
                        midPointList.Add(new Vector3(startPoint.X, startPoint.Y, startPoint.Z - slotwidth / 2));
                        midPointList.Add(new Vector3(startPoint.X, startPoint.Y, startPoint.Z + slotwidth / 2));
                        midPointList.Add(new Vector3(endPoint.X, endPoint.Y, endPoint.Z + slotwidth / 2));
                        midPointList.Add(new Vector3(endPoint.X, endPoint.Y, endPoint.Z - slotwidth / 2));

                        break;
                    case OperatePlaneFlags.U:
                    case OperatePlaneFlags.D:
                        {
                            if (paramObj.Direction == OperatePlaneFlags.R || paramObj.Direction == OperatePlaneFlags.L)
                            {
                                //侧孔槽 反向处理 xy一致
                                midPointList.Add(new Vector3(startPoint.X - slotwidth / 2, startPoint.Y, startPoint.Z));
                                midPointList.Add(new Vector3(startPoint.X + slotwidth / 2, startPoint.Y, startPoint.Z));
                                midPointList.Add(new Vector3(endPoint.X + slotwidth / 2, endPoint.Y, endPoint.Z));
                                midPointList.Add(new Vector3(endPoint.X - slotwidth / 2, endPoint.Y, endPoint.Z));
                            }
                            else
                            {
                                midPointList.Add(new Vector3(startPoint.X, startPoint.Y - slotwidth / 2, startPoint.Z));
                                midPointList.Add(new Vector3(startPoint.X, startPoint.Y + slotwidth / 2, startPoint.Z));
                                midPointList.Add(new Vector3(endPoint.X, endPoint.Y + slotwidth / 2, endPoint.Z));
                                midPointList.Add(new Vector3(endPoint.X, endPoint.Y - slotwidth / 2, endPoint.Z));
                            }
                        }
                        break;
                }
            }

            return midPointList;
        }

        /// <summary>
        /// Starts from the stored BuckleLenL and recomputes it only for SlotLenAndBuckleRRatio: the
        /// left end takes what the run leaves after SlotLen and BuckleLenR. The run is the
        /// hypotenuse length, the panel width for Direction L or R, the panel length for Direction
        /// B or F, and is then chosen by CurFace for side faces. Example: length 800, SlotLen 500
        /// and BuckleLenR 100 give 200; a negative remainder keeps the stored value.
        /// </summary>
        public static double GetBuckleLenL(CSlotParam camParam, double panelLength, double panelWidth, Tuple<Vector2, Vector2> hypotenuseStartEndPoint = null)
        {//计算BuckLenL
            var resultBuckleLenL = camParam.BuckleLenL;
            if (camParam.ChangeableFactor == ChangeableFactor.SlotLenAndBuckleRRatio)
            {
                //计算左侧 燕尾距离
                if (camParam.IsHypotenuseCustomize)
                {
                    // When an override pair is given, it replaces the stored hypotenuse for
                    // measuring the run.
                    var tmpHypotenuse = hypotenuseStartEndPoint ?? camParam.HypotenuseStartEndPoint;
                    var tmpStart = tmpHypotenuse.Item1;
                    var tmpEnd = tmpHypotenuse.Item2;
                    double hypotenuseLen = Vector2.Distance(tmpStart, tmpEnd);
                    var resultPanelRemain = hypotenuseLen - camParam.SlotLen - camParam.BuckleLenR;
                    if (resultPanelRemain >= 0)
                    {
                        resultBuckleLenL = resultPanelRemain;
                    }
                }
                else if (camParam.Direction == OperatePlaneFlags.L || camParam.Direction == OperatePlaneFlags.R)
                {
                    //当板件整体长是 顺序槽长度+燕尾距离
                    var resultPanelRemain = panelWidth - camParam.SlotLen - camParam.BuckleLenR;
                    if (resultPanelRemain >= 0)
                    {
                        resultBuckleLenL = resultPanelRemain;
                    }
                }
                else if (camParam.Direction == OperatePlaneFlags.B || camParam.Direction == OperatePlaneFlags.F)
                {
                    var resultPanelRemain = panelLength - camParam.SlotLen - camParam.BuckleLenR;
                    if (resultPanelRemain >= 0)
                    {
                        resultBuckleLenL = resultPanelRemain;
                    }
                }
                else if (camParam.CurFace == OperatePlaneFlags.B || camParam.CurFace == OperatePlaneFlags.F)
                {
                    var resultPanelRemain = panelLength - camParam.SlotLen - camParam.BuckleLenR;
                    if (resultPanelRemain >= 0)
                    {
                        resultBuckleLenL = resultPanelRemain;
                    }
                }
                else if (camParam.CurFace == OperatePlaneFlags.L || camParam.CurFace == OperatePlaneFlags.R)
                {
                    var resultPanelRemain = panelWidth - camParam.SlotLen - camParam.BuckleLenR;
                    if (resultPanelRemain >= 0)
                    {
                        resultBuckleLenL = resultPanelRemain;
                    }
                }
            }
            return resultBuckleLenL;
        }

        /// <summary>
        /// Places a slot of fixed SlotLen so that its centre lands at ratio of the run: buckleLenL
        /// = run × ratio − SlotLen/2, and buckleLenR = run − SlotLen − buckleLenL. The run is
        /// chosen in the same order as in GetBuckleLenL. Both refs keep their incoming values when
        /// SlotLen exceeds the run beyond the tolerance or when no branch applies.
        /// </summary>
        private static void GetBuckleLenLForRatio(ref double buckleLenL, ref double buckleLenR, double ratio, CSlotParam camParam, double panelLength, double panelWidth, Tuple<Vector2, Vector2> hypotenuseStartEndPoint = null)
        { //槽长比  作为ABC格式信息存储
            if (camParam.IsHypotenuseCustomize)
            {
                var tmpHypotenuse = hypotenuseStartEndPoint ?? camParam.HypotenuseStartEndPoint;
                var tmpStart = tmpHypotenuse.Item1;
                var tmpEnd = tmpHypotenuse.Item2;
                double hypotenuseLen = Vector2.Distance(tmpStart, tmpEnd);
                // The small negative tolerance still accepts a slot exactly as long as the run
                // despite rounding. At ratio 0.5 such a slot gets two zero ends.
                if (hypotenuseLen - camParam.SlotLen >= -0.00005)
                {
                    buckleLenL = hypotenuseLen * ratio - camParam.SlotLen / 2;
                    buckleLenR = hypotenuseLen - camParam.SlotLen - buckleLenL;
                }
            }
            else if (camParam.Direction == OperatePlaneFlags.L || camParam.Direction == OperatePlaneFlags.R)
            {
                if (panelWidth - camParam.SlotLen >= -0.00005)
                {
                    buckleLenL = panelWidth * ratio - camParam.SlotLen / 2;
                    buckleLenR = panelWidth - camParam.SlotLen - buckleLenL;
                }
            }
            else if (camParam.Direction == OperatePlaneFlags.B || camParam.Direction == OperatePlaneFlags.F)
            {
                if (panelLength - camParam.SlotLen >= -0.00005)
                {
                    buckleLenL = panelLength * ratio - camParam.SlotLen / 2;
                    buckleLenR = panelLength - camParam.SlotLen - buckleLenL;
                }
            }
            else if (camParam.CurFace == OperatePlaneFlags.B || camParam.CurFace == OperatePlaneFlags.F)
            {
                if (panelLength - camParam.SlotLen >= -0.00005)
                {
                    buckleLenL = panelLength * ratio - camParam.SlotLen / 2;
                    buckleLenR = panelLength - camParam.SlotLen - buckleLenL;
                }
            }
            else if (camParam.CurFace == OperatePlaneFlags.L || camParam.CurFace == OperatePlaneFlags.R)
            {
                if (panelWidth - camParam.SlotLen >= -0.00005)
                {
                    buckleLenL = panelWidth * ratio - camParam.SlotLen / 2;
                    buckleLenR = panelWidth - camParam.SlotLen - buckleLenL;
                }
            }
        }

        /// <summary>
        /// Mirror of GetBuckleLenL, used only for SlotLenAndBuckleLRatio: the right end becomes the
        /// run minus SlotLen and the stored BuckleLenL. Example: Direction L, width 600, SlotLen
        /// 400 and BuckleLenL 50 give 150; a negative remainder keeps the stored value.
        /// </summary>
        public static double GetBuckleLenR(CSlotParam camParam, double panelLength, double panelWidth, Tuple<Vector2, Vector2> hypotenuseStartEndPoint = null)
        {//计算 buckleLenR
            var resultBuckleLenR = camParam.BuckleLenR;
            if (camParam.ChangeableFactor == ChangeableFactor.SlotLenAndBuckleLRatio)
            {
                //计算右侧 燕尾距离
                if (camParam.IsHypotenuseCustomize)
                {
                    var tmpHypotenuse = hypotenuseStartEndPoint ?? camParam.HypotenuseStartEndPoint;
                    var tmpStart = tmpHypotenuse.Item1;
                    var tmpEnd = tmpHypotenuse.Item2;
                    double hypotenuseLen = Vector2.Distance(tmpStart, tmpEnd);
                    var resultPanelRemain = hypotenuseLen - camParam.SlotLen - camParam.BuckleLenL;
                    if (resultPanelRemain >= 0)
                    {
                        resultBuckleLenR = resultPanelRemain;
                    }
                }
                else if (camParam.Direction == OperatePlaneFlags.L || camParam.Direction == OperatePlaneFlags.R)
                {
                    //当板件整体长是 顺序槽长度+燕尾距离
                    var resultPanelRemain = panelWidth - camParam.SlotLen - camParam.BuckleLenL;
                    if (resultPanelRemain >= 0)
                    {
                        resultBuckleLenR = resultPanelRemain;
                    }
                }
                else if (camParam.Direction == OperatePlaneFlags.B || camParam.Direction == OperatePlaneFlags.F)
                {
                    var resultPanelRemain = panelLength - camParam.SlotLen - camParam.BuckleLenL;
                    if (resultPanelRemain >= 0)
                    {
                        resultBuckleLenR = resultPanelRemain;
                    }
                }
                else if (camParam.CurFace == OperatePlaneFlags.B || camParam.CurFace == OperatePlaneFlags.F)
                {
                    var resultPanelRemain = panelLength - camParam.SlotLen - camParam.BuckleLenL;
                    if (resultPanelRemain >= 0)
                    {
                        resultBuckleLenR = resultPanelRemain;
                    }
                }
                else if (camParam.CurFace == OperatePlaneFlags.L || camParam.CurFace == OperatePlaneFlags.R)
                {
                    var resultPanelRemain = panelWidth - camParam.SlotLen - camParam.BuckleLenL;
                    if (resultPanelRemain >= 0)
                    {
                        resultBuckleLenR = resultPanelRemain;
                    }
                }
            }
            return resultBuckleLenR;
        }

        /// <summary>
        /// Centres the slot by setting Offset to half its cross dimension. That dimension is the
        /// thickness for hypotenuse and side-face slots, the width for top and bottom slots with
        /// Direction F or B, the length for Direction L or R, and the width as the fallback.
        /// Example: width 600 gives Offset 300.
        /// </summary>
        public static void UpdateOffset(CSlotParam camParam, CBasePanel curPanel)
        {

            var tmpOffset = curPanel.Width;
            if (camParam.IsHypotenuseCustomize)
            {
                // Hypotenuse slots are placed in Z through Offset, so half the thickness centres
                // them through the panel.
                tmpOffset = curPanel.Thickness;
            }
            else if (camParam.CurFace == OperatePlaneFlags.U || camParam.CurFace == OperatePlaneFlags.D)
            {
                if (camParam.Direction == OperatePlaneFlags.F || camParam.Direction == OperatePlaneFlags.B)
                {
                    tmpOffset = curPanel.Width;
                }
                else if (camParam.Direction == OperatePlaneFlags.L || camParam.Direction == OperatePlaneFlags.R)
                {
                    tmpOffset = curPanel.Length;
                }
            }
            else
            {
                // Side-face slots also take their Z from Offset, so half the thickness centres
                // them in depth.
                tmpOffset = curPanel.Thickness;
            }
            camParam.Offset = tmpOffset / 2;

            // Top and bottom slots with both SpaceNum and SpaceBetweenSlot positive are pushed
            // further from the edge. Example: width 600, SpaceNum 2 and spacing 20 give 300 + 40 =
            // 340.
            if (camParam.CurFace == OperatePlaneFlags.D || camParam.CurFace == OperatePlaneFlags.U)
            {
                if (camParam.SpaceNum > 0 && camParam.SpaceBetweenSlot > 0)
                {
                    //补偿值 为 正数  真正数 在开料半径不够的情况下 才会被使用
                    camParam.Offset = tmpOffset / 2 + camParam.SpaceNum * camParam.SpaceBetweenSlot;
                }
            }
        }

        /// <summary>
        /// Derives SlotLen from the run minus both end lengths, so it must run after BuckleLenL and
        /// BuckleLenR are resolved. The run is chosen by Direction first and then by CurFace; if
        /// neither gives a run, SlotLen becomes 0.
        /// </summary>
        public static void UpdateSlotLen(CSlotParam EditSlotParam, CBasePanel curPanel)
        {


            // A customised hypotenuse slot without end points leaves SlotLen as it was.
            if (EditSlotParam.IsHypotenuseCustomize)
            {
                if (EditSlotParam.HypotenuseStartEndPoint != null)
                {
                    var startPoint = EditSlotParam.HypotenuseStartEndPoint.Item1;
                    var endPoint = EditSlotParam.HypotenuseStartEndPoint.Item2;
                    //定费斜边槽
                    var hypotenuseLen = Vector2.Distance(startPoint, endPoint);
                    // Example: a hypotenuse from (0,0) to (300,400) is 500 long, and ends of 50
                    // and 100 leave SlotLen 350.
                    EditSlotParam.SlotLen = hypotenuseLen - EditSlotParam.BuckleLenL - EditSlotParam.BuckleLenR;
                }
            }
            else
            {
                if (EditSlotParam.Direction == OperatePlaneFlags.B || EditSlotParam.Direction == OperatePlaneFlags.F)
                {
                    // Direction B or F means the slot runs along X, so the panel length is the
                    // run. Direction L or R, below, uses the width.
                    EditSlotParam.SlotLen = curPanel.Length - EditSlotParam.BuckleLenL - EditSlotParam.BuckleLenR;
                }
                else if (EditSlotParam.Direction == OperatePlaneFlags.L || EditSlotParam.Direction == OperatePlaneFlags.R)
                {
                    EditSlotParam.SlotLen = curPanel.Width - EditSlotParam.BuckleLenL - EditSlotParam.BuckleLenR;
                }
                else if (EditSlotParam.CurFace == OperatePlaneFlags.B || EditSlotParam.CurFace == OperatePlaneFlags.F)
                {
                    EditSlotParam.SlotLen = curPanel.Length - EditSlotParam.BuckleLenL - EditSlotParam.BuckleLenR;
                }
                else if (EditSlotParam.CurFace == OperatePlaneFlags.L || EditSlotParam.CurFace == OperatePlaneFlags.R)
                {
                    EditSlotParam.SlotLen = curPanel.Width - EditSlotParam.BuckleLenL - EditSlotParam.BuckleLenR;
                }
                else
                {
                    EditSlotParam.SlotLen = 0;
                }
            } 
        }
    }
}
