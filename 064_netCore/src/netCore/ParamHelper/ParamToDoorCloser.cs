/*
 * Turns a door-closer parameter object into a CBaseDoorCloser: a group of machining slots placed
 * on a panel. It also reports whether the tools those slots need have been chosen.
 * GetDoorClosersFromParamSub deep-copies the parameter and settles the closer's identifier. It
 * then builds one outer slot for CloserTypeEnum.大合页, or an outer slot, an inner slot and an
 * optional extension slot for CloserTypeEnum.小合页, using the two private slot builders. Each
 * builder takes the bounding box of the panel's vertices and offsets a slot inward along the edge
 * picked by Direction and ArrowFace. It sets the slot's height from the face picked by
 * ZDirDatumFace. Every child slot points back to the closer's GuIdCode, and the identifiers
 * finally used are written into the copied parameter stored as ParamObj. The two HasSelectedTools
 * overloads check for empty tool numbers, either on a built closer or on a raw parameter.
 */
using netCore.Geo;
using netCore.netMap;
using netHole;
using netHoleModel;
using netModel;
using netModel.Enum;
using netModel.netG;
using netToolLib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace netCore.ParamHelper
{
    /// <summary>
    /// Holds only static methods and keeps no state between calls, so every result depends only on
    /// the arguments passed in.
    /// </summary>
    public class ParamToDoorCloser
    {
        /// <summary>
        /// 根据合页参数，拆分为CBaseDoorCloser
        /// </summary>
        /// <param name="closerPar"></param>
        /// <param name="plane"></param>
        /// <returns></returns>
        public static CBaseDoorCloser GetDoorClosersFromParamSub(CDoorCloserParam closerPar, CBasePanel plane, CBaseDoorCloser itemOld = null)
        {
            // Works on a deep copy, so the identifiers written back below (MachineId,
            // OutMachineId, OutMachineIdClearEdge, InnerMachineId, MachineIdDic) land in the copy
            // kept as ParamObj, and the caller's parameter object is left untouched.
            var closerParm = ObjectHelper.DeepCopy(closerPar);
            var front = plane.Width;
            var back = plane.Length;
            var thick = plane.Thickness;
            CBaseDoorCloser closerTemp = new CBaseDoorCloser();
            // Identity priority: an existing closer's GuIdCode wins, then a non-empty MachineId
            // from the parameter, otherwise whatever GuIdCode a new CBaseDoorCloser starts with.
            // DustCoverDisabled is only carried over when an existing closer is given.
            if (itemOld != null)
            {
                closerTemp.GuIdCode = itemOld.GuIdCode;
                closerTemp.DustCoverDisabled = itemOld.DustCoverDisabled;//2024-12-04 add 暂时添加此属性解决除尘罩关闭但是生成NC数据还存在的问题
            }
            else if (!string.IsNullOrEmpty(closerPar.MachineId))
            {
                closerTemp.GuIdCode = closerPar.MachineId;
            }
            // Records the settled identifier in the copy, so the ParamObj of the result names the
            // same closer as its GuIdCode.
            closerParm.MachineId = closerTemp.GuIdCode;
            closerTemp.OperatePlane = closerParm.Direction;
            // The closer is its own parent and main parent; every child slot built below is
            // pointed at this same GuIdCode.
            closerTemp.ParentMainGuIdCode = closerTemp.GuIdCode;//2024-12-04 add
            closerTemp.ParentGuIdCode = closerTemp.GuIdCode;//2024-12-04 add
            // Only the two closer types build slots. Any other CloserType yields a closer with no
            // SlotOut, SlotInner or SlotExt, only ParamObj, ToolNo and ProcessStatus set at the
            // end.
            if (closerParm.CloserType == CloserTypeEnum.大合页)
            {
                // An empty guid leaves the slot's GuIdCode at its default, and isinner false makes
                // the builder use the outer Depth, Width and Length with no length offset.
                CBaseSlot slot = GetSlotFromDoorCloserParam(closerParm, "", plane, false);
                slot.ParentGuIdCode = closerTemp.GuIdCode;//2024-12-04 add
                slot.BindParentCamObj = true;//2024-12-04 add
                slot.ParentSourceType = CamObjectType.Group;//2024-12-04 add
                slot.ParentMainGuIdCode = closerTemp.GuIdCode;//2024-12-04 add
                // Only this outer slot also receives the clear-edge and broken-skin settings; the
                // 小合页 outer slot below gets just the two tool numbers.
                slot.ToolNo = closerParm.ToolNo;
                slot.ToolNoClearEdge = closerParm.ToolNoClearEdge;
                slot.MachineStyle = MachineStyleEnum.外合页;
                slot.CleanEdgeDirection = closerParm.CleanEdgeDirection;
                slot.ClearEdgeThickness = closerParm.ClearEdgeThickness;
                slot.ClearEdgeSpeed = closerParm.ClearEdgeSpeed;
                slot.BrokenSkinThickness = closerParm.BrokenSkinThickness;
                slot.BrokenSkinSpeed = closerParm.BrokenSkinSpeed;
                slot.IsClearAnglePrior = closerParm.IsClearAnglePrior;
                // The slot's ToolsList holds the main tool first, then the clear-edge tool unless
                // it is empty or the same number. For example ToolNo "T1" with ToolNoClearEdge
                // "T1" gives just ["T1"].
                if (!string.IsNullOrEmpty(closerParm.ToolNo))
                {
                    slot.ToolsList.Add(closerParm.ToolNo);
                }
                if (!string.IsNullOrEmpty(closerParm.ToolNoClearEdge) && !slot.ToolsList.Contains(closerParm.ToolNoClearEdge))
                {
                    slot.ToolsList.Add(closerParm.ToolNoClearEdge);
                }
                slot.ProcessStatus = closerParm.IsProcess ? ProcessFlags.Regular : ProcessFlags.ProcessOff;
                // The slot keeps the GuIdCode of the previous outer slot when one exists, else
                // takes a non-empty OutMachineId. In this branch ClearEdgeGuId is not carried
                // over.
                if (itemOld != null && itemOld.SlotOut != null)
                {
                    slot.GuIdCode = itemOld.SlotOut.GuIdCode;
                    slot.DustCoverDisabled = itemOld.SlotOut.DustCoverDisabled;//2024-12-04 add 暂时添加此属性解决除尘罩关闭但是生成NC数据还存在的问题
                }
                else if (!string.IsNullOrEmpty(closerPar.OutMachineId))
                {
                    slot.GuIdCode = closerPar.OutMachineId;
                }
                closerParm.OutMachineId = slot.GuIdCode;
                closerTemp.SlotOut = slot;
                closerTemp.OperatePlane = closerParm.Direction;
                // The closer's own ToolsList gathers its children's tools without duplicates;
                // these checks keep a tool number from appearing twice.
                if (!string.IsNullOrEmpty(closerParm.ToolNo) && !closerTemp.ToolsList.Contains(closerParm.ToolNo))
                {
                    closerTemp.ToolsList.Add(closerParm.ToolNo);
                }
                if (!string.IsNullOrEmpty(closerParm.ToolNoClearEdge) && !closerTemp.ToolsList.Contains(closerParm.ToolNoClearEdge))
                {
                    closerTemp.ToolsList.Add(closerParm.ToolNoClearEdge);
                }
            }
            else if (closerParm.CloserType == CloserTypeEnum.小合页)
            {
                CBaseSlot slot = GetSlotFromDoorCloserParam(closerParm, "", plane, false);
                slot.ParentGuIdCode = closerTemp.GuIdCode;//2024-12-04 add
                slot.BindParentCamObj = true;//2024-12-04 add
                slot.ParentSourceType = CamObjectType.Group;//2024-12-04 add
                slot.ParentMainGuIdCode = closerTemp.GuIdCode;//2024-12-04 add
                // Unlike the 大合页 branch, the edge-cleaning direction, thicknesses and speeds are
                // not copied onto this slot.
                slot.ToolNo = closerParm.ToolNo;
                slot.ToolNoClearEdge = closerParm.ToolNoClearEdge;
                slot.MachineStyle = MachineStyleEnum.外合页;
                if (!string.IsNullOrEmpty(closerParm.ToolNo))
                {
                    slot.ToolsList.Add(closerParm.ToolNo);
                }
                if (!string.IsNullOrEmpty(closerParm.ToolNoClearEdge) && !slot.ToolsList.Contains(closerParm.ToolNoClearEdge))
                {
                    slot.ToolsList.Add(closerParm.ToolNoClearEdge);
                }
                slot.ProcessStatus = closerParm.IsProcess ? ProcessFlags.Regular : ProcessFlags.ProcessOff;
                // Besides GuIdCode, this branch also keeps ClearEdgeGuId. Without a previous slot,
                // the two identifiers are taken from the parameter independently, each only when
                // non-empty.
                if (itemOld != null && itemOld.SlotOut != null)
                {
                    slot.GuIdCode = itemOld.SlotOut.GuIdCode;
                    slot.ClearEdgeGuId = itemOld.SlotOut.ClearEdgeGuId;
                    slot.DustCoverDisabled = itemOld.SlotOut.DustCoverDisabled;//2024-12-04 add 暂时添加此属性解决除尘罩关闭但是生成NC数据还存在的问题
                }
                else
                {
                    if (!string.IsNullOrEmpty(closerPar.OutMachineId))
                    {
                        slot.GuIdCode = closerPar.OutMachineId;
                    }
                    if (!string.IsNullOrEmpty(closerPar.OutMachineIdClearEdge))
                    {
                        slot.ClearEdgeGuId = closerPar.OutMachineIdClearEdge;
                    }
                }
                closerParm.OutMachineId = slot.GuIdCode;
                // The clear-edge identifier is written back only when a clear-edge tool is set, so
                // a closer without that tool leaves OutMachineIdClearEdge as it was in the copy.
                if (!string.IsNullOrEmpty(closerParm.ToolNoClearEdge))
                {
                    closerParm.OutMachineIdClearEdge = slot.ClearEdgeGuId;
                }
                closerTemp.SlotOut = slot;
                closerTemp.OperatePlane = closerParm.Direction;

                //小合页内孔
                CBaseSlot innslot = GetSlotFromDoorCloserParam(closerParm, "", plane, true);
                innslot.ParentGuIdCode = closerTemp.GuIdCode;//2024-12-04 add
                innslot.ParentMainGuIdCode = closerTemp.GuIdCode;//2024-12-04 add
                innslot.BindParentCamObj = true;//2024-12-04 add
                innslot.ParentSourceType = CamObjectType.Group;//2024-12-04 add
                innslot.ToolNo = closerParm.ToolNoInner;
                innslot.MachineStyle = MachineStyleEnum.内合页;
                if (!string.IsNullOrEmpty(closerParm.ToolNoInner))
                {
                    innslot.ToolsList.Add(closerParm.ToolNoInner);
                }
                innslot.ProcessStatus = closerParm.IsProcess ? ProcessFlags.Regular : ProcessFlags.ProcessOff;
                // Identity for the inner slot follows the same priority as the outer one, but
                // ClearEdgeGuId is only taken from a previous inner slot, never from the
                // parameter.
                if (itemOld != null && itemOld.SlotInner != null)
                {
                    innslot.GuIdCode = itemOld.SlotInner.GuIdCode;
                    innslot.ClearEdgeGuId = itemOld.SlotInner.ClearEdgeGuId;
                    innslot.DustCoverDisabled = itemOld.SlotInner.DustCoverDisabled;//2024-12-04 add 暂时添加此属性解决除尘罩关闭但是生成NC数据还存在的问题
                }
                else if (!string.IsNullOrEmpty(closerPar.InnerMachineId))
                {
                    innslot.GuIdCode = closerPar.InnerMachineId;
                }
                closerParm.InnerMachineId = innslot.GuIdCode;
                closerTemp.SlotInner = innslot;
                // Closer-level tools are collected in the order outer tool, clear-edge tool, inner
                // tool, with each added at most once.
                if (!string.IsNullOrEmpty(closerParm.ToolNo) && !closerTemp.ToolsList.Contains(closerParm.ToolNo))
                {
                    closerTemp.ToolsList.Add(closerParm.ToolNo);
                }
                if (!string.IsNullOrEmpty(closerParm.ToolNoClearEdge) && !closerTemp.ToolsList.Contains(closerParm.ToolNoClearEdge))
                {
                    closerTemp.ToolsList.Add(closerParm.ToolNoClearEdge);
                }
                if (!string.IsNullOrEmpty(closerParm.ToolNoInner) && !closerTemp.ToolsList.Contains(closerParm.ToolNoInner))
                {
                    closerTemp.ToolsList.Add(closerParm.ToolNoInner);
                }

                // The extension slot is built only after the closer's GuIdCode is final, because
                // the builder copies that value into the slot's parent links.
                if (closerParm.HasExtSlot)
                {
                    //拓展孔
                    CBaseSlot extSlot = ParamToDoorCloser.GetExtSlotFromDoorCloserParam(closerTemp, closerParm, plane);
                    // When the extension slot has vertices, its tools go into ToolsRangeList with
                    // the slot's XY bounding box rather than into ToolsList. The clear-edge tool
                    // gets the same box, and only when it is set.
                    if (extSlot.Vertexes != null && extSlot.Vertexes.Count > 0)
                    {
                        closerTemp.ToolsRangeList.Add(new ToolMachineRangeEntity()
                        {
                            ToolNo = extSlot.ToolNo,
                            MinY = extSlot.Vertexes.Min(o => o.Position.Y),
                            MaxY = extSlot.Vertexes.Max(o => o.Position.Y),
                            MinX = extSlot.Vertexes.Min(o => o.Position.X),
                            MaxX = extSlot.Vertexes.Max(o => o.Position.X),
                        });
                        if (!string.IsNullOrEmpty(closerParm.ExtSlotToolNoClearEdge))
                        {
                            closerTemp.ToolsRangeList.Add(new ToolMachineRangeEntity()
                            {
                                ToolNo = closerParm.ExtSlotToolNoClearEdge,
                                MinY = extSlot.Vertexes.Min(o => o.Position.Y),
                                MaxY = extSlot.Vertexes.Max(o => o.Position.Y),
                                MinX = extSlot.Vertexes.Min(o => o.Position.X),
                                MaxX = extSlot.Vertexes.Max(o => o.Position.X),
                            });
                        }
                    }
                    else
                    {
                        // With no vertices there is no box to record, so the extension tools are
                        // added to the closer's plain ToolsList instead.
                        if (!string.IsNullOrEmpty(closerParm.ExtSlotToolNo))
                        {
                            closerTemp.ToolsList.Add(closerParm.ExtSlotToolNo);
                        }
                        if (!string.IsNullOrEmpty(closerParm.ExtSlotToolNoClearEdge) && !slot.ToolsList.Contains(closerParm.ExtSlotToolNoClearEdge))
                        {
                            closerTemp.ToolsList.Add(closerParm.ExtSlotToolNoClearEdge);
                        }
                    }
                    closerTemp.SlotExt = extSlot;
                }
            }

            // ParamObj receives the copy holding all written-back identifiers, and the IsProcess
            // flag decides the closer's status in every branch, including the one for unhandled
            // types.
            closerTemp.ParamObj = closerParm;
            closerTemp.ToolNo = closerParm.ToolNo;
            closerTemp.ProcessStatus = closerParm.IsProcess ? ProcessFlags.Regular : ProcessFlags.ProcessOff;
            return closerTemp;
        }
        /// <summary>
        /// 获取槽
        /// </summary>
        /// <param name="CloserParam"></param>
        /// <param name="guid"></param>
        /// <param name="panel"></param>
        /// <param name="isinner"></param>
        /// <returns></returns>
        private static CBaseSlot GetSlotFromDoorCloserParam(CDoorCloserParam CloserParam, string guid, CBasePanel panel, bool isinner)
        {
            // Builds one straight slot along a panel edge from closer parameters, using the outer
            // or inner (isinner) dimensions. The caller still sets tools lists, parent links,
            // identity and final status.
            CBaseSlot slot = new CBaseSlot();
            slot.OperatePlane = CloserParam.Direction;

            slot.ParamSourceObj = CloserParam;
            if (!string.IsNullOrEmpty(guid))
            {
                slot.GuIdCode = guid;
            }

            // The panel's extent is taken as the bounding box of its vertex positions, so all
            // placement below is relative to these four values, not to Width or Length.
            var left = panel.Vertexes.Min(o => o.Position.X);
            var right = panel.Vertexes.Max(o => o.Position.X);
            var bottom = panel.Vertexes.Min(o => o.Position.Y);
            var top = panel.Vertexes.Max(o => o.Position.Y);

            var depth = CloserParam.Depth;
            var width = CloserParam.Width;
            var length = CloserParam.Length;
            // zBias is the slot centreline's distance from the datum face: the offset to the
            // slot's near side plus half its width. For example SideToDownPanel 5 and Width 10
            // give 15. The inner slot reuses this value, so it shares the outer slot's centreline
            // height.
            var zBias = CloserParam.SideToDownPanel + 0.5 * CloserParam.Width;
            double lengthBias = 0;

            var toolno = CloserParam.ToolNo;
            // The radius is always 0, so every slot built here gets CornerRadius 0.
            var radius = 0;
            if (isinner)
            {
                depth = CloserParam.DepthInner;
                width = CloserParam.WidthInner;
                length = CloserParam.LengthInner;
                // Centring offset for the inner slot. For example Length 100 and LengthInner 60
                // give (100 - 60) * 0.5 = 20, so 20 is left on each side. When IsNotSymmetry is
                // set, InnerToOutDistance replaces this as a direct offset from the outer slot's
                // start.
                lengthBias = (CloserParam.Length - CloserParam.LengthInner) * 0.5;
                toolno = CloserParam.ToolNoInner;
                if (CloserParam.IsNotSymmetry)
                {
                    lengthBias = CloserParam.InnerToOutDistance;//不对称时，离外合页距离
                }
            }
            slot.Depth = depth;
            slot.Width = width;
            slot.CornerRadius = radius;
            slot.ToolNo = toolno;
            slot.IsZMiddle = CloserParam.IsInMiddleZ;
            slot.ZReferenceFace = CloserParam.ZDirDatumFace;
            slot.ForwardOrBackwardMilling = CloserParam.ForwardOrBackwardMilling;
            // With Z负面, the height is measured down from the top of the panel's thickness. For
            // example Thickness 18 and zBias 15 give Z = 3, while Z正面 gives Z = 15. Any other
            // datum face leaves Z at its default.
            switch (CloserParam.ZDirDatumFace)
            {
                case OperatePlaneFlags.Z负面:
                    slot.StartPoint.Z = panel.Thickness - zBias;
                    slot.EndPoint.Z = slot.StartPoint.Z;
                    break;
                case OperatePlaneFlags.Z正面:
                    slot.StartPoint.Z = zBias;
                    slot.EndPoint.Z = slot.StartPoint.Z;
                    break;
            }
            // front stays 0, so the slot runs exactly on the chosen edge line: Y = bottom or top
            // for the front and back faces, X = left or right for the left and right faces.
            double front = 0;
            // Each of the eight Direction/ArrowFace pairs starts the slot DistanceXUp + lengthBias
            // in from the edge named by ArrowFace and ends length further inward. For example left
            // 0, DistanceXUp 50, lengthBias 20 and length 60 run X from 70 to 130. Pairs not
            // listed leave StartPoint and EndPoint unset.
            if (CloserParam.Direction == OperatePlaneFlags.前端面 && CloserParam.ArrowFace == OperatePlaneFlags.左边缘)
            {
                slot.StartPoint.X = left + CloserParam.DistanceXUp + lengthBias;
                slot.EndPoint.X = left + CloserParam.DistanceXUp + length + lengthBias;
                slot.StartPoint.Y = bottom + front;
                slot.EndPoint.Y = bottom + front;
            }
            else if (CloserParam.Direction == OperatePlaneFlags.前端面 && CloserParam.ArrowFace == OperatePlaneFlags.右边缘)
            {
                // Measured from the right edge, values are subtracted, so EndPoint has the smaller
                // X and the slot runs from right to left.
                slot.StartPoint.X = right - CloserParam.DistanceXUp - lengthBias;
                slot.EndPoint.X = right - CloserParam.DistanceXUp - length - lengthBias;
                slot.StartPoint.Y = bottom + front;
                slot.EndPoint.Y = bottom + front;
            }
            else if (CloserParam.Direction == OperatePlaneFlags.后端面 && CloserParam.ArrowFace == OperatePlaneFlags.左边缘)
            {
                slot.StartPoint.X = left + CloserParam.DistanceXUp + lengthBias;
                slot.EndPoint.X = left + CloserParam.DistanceXUp + length + lengthBias;
                slot.StartPoint.Y = top - front;
                slot.EndPoint.Y = top - front;
            }
            else if (CloserParam.Direction == OperatePlaneFlags.后端面 && CloserParam.ArrowFace == OperatePlaneFlags.右边缘)
            {
                slot.StartPoint.X = right - CloserParam.DistanceXUp - lengthBias;
                slot.EndPoint.X = right - CloserParam.DistanceXUp - length - lengthBias;
                slot.StartPoint.Y = top - front;
                slot.EndPoint.Y = top - front;
            }
            else if (CloserParam.Direction == OperatePlaneFlags.左端面 && CloserParam.ArrowFace == OperatePlaneFlags.前端面)
            {
                slot.StartPoint.X = left + front;
                slot.EndPoint.X = left + front;
                slot.StartPoint.Y = bottom + CloserParam.DistanceXUp + lengthBias;
                slot.EndPoint.Y = bottom + CloserParam.DistanceXUp + length + lengthBias;
            }
            else if (CloserParam.Direction == OperatePlaneFlags.左端面 && CloserParam.ArrowFace == OperatePlaneFlags.后端面)
            {
                slot.StartPoint.X = left + front;
                slot.EndPoint.X = left + front;
                slot.StartPoint.Y = top - CloserParam.DistanceXUp - lengthBias;
                slot.EndPoint.Y = top - CloserParam.DistanceXUp - length - lengthBias;
            }
            else if (CloserParam.Direction == OperatePlaneFlags.右端面 && CloserParam.ArrowFace == OperatePlaneFlags.前端面)
            {
                slot.StartPoint.X = right - front;
                slot.EndPoint.X = right - front;
                slot.StartPoint.Y = bottom + CloserParam.DistanceXUp + lengthBias;
                slot.EndPoint.Y = bottom + CloserParam.DistanceXUp + length + lengthBias;
            }
            else if (CloserParam.Direction == OperatePlaneFlags.右端面 && CloserParam.ArrowFace == OperatePlaneFlags.后端面)
            {
                slot.StartPoint.X = right - front;
                slot.EndPoint.X = right - front;
                slot.StartPoint.Y = top - CloserParam.DistanceXUp - lengthBias;
                slot.EndPoint.Y = top - CloserParam.DistanceXUp - length - lengthBias;
            }
            // Arrow faces on the left or right edge give Vertical slots; front or back faces give
            // Horizontal ones. Any other ArrowFace keeps the default SlotType.
            if (CloserParam.ArrowFace == OperatePlaneFlags.右边缘)
            {
                slot.SlotType = SlotTypeFlags.Vertical;
            }
            else if (CloserParam.ArrowFace == OperatePlaneFlags.左边缘)
            {
                slot.SlotType = SlotTypeFlags.Vertical;
            }
            else if (CloserParam.ArrowFace == OperatePlaneFlags.前端面)
            {
                slot.SlotType = SlotTypeFlags.Horizontal;
            }
            else if (CloserParam.ArrowFace == OperatePlaneFlags.后端面)
            {
                slot.SlotType = SlotTypeFlags.Horizontal;
            }
            slot.Points.Clear();
            // The outline points are rebuilt from the final start point, end point, width and slot
            // type, and the corner vertices derived from the slot are appended to Vertexes. Those
            // vertices later give the extension slot its tool range box.
            slot.Points = CamObjectHelper.GetSlotPoints(slot.OperatePlane, slot.SlotType, slot.StartPoint, slot.EndPoint, slot.Width);
            var vs = GeoMapHelper.GetSlotCircleCornerVertexesFromParam(slot, false);
            slot.Vertexes.AddRange(vs);
            // Marks a non-processed slot as off here as well, although callers set ProcessStatus
            // again from the same flag.
            if (!CloserParam.IsProcess)
            {
                slot.ProcessStatus = ProcessFlags.ProcessOff;
            }
            return slot;
        }
        /// <summary>
        /// 根据参数化对象获取小合页上下孔位辅助拓展槽  2024-12-13
        /// </summary>
        /// <param name="topCloser"></param>
        /// <param name="CloserParam"></param>
        /// <param name="panel"></param>
        /// <returns></returns>
        private static CBaseSlot GetExtSlotFromDoorCloserParam(CBaseDoorCloser topCloser, CDoorCloserParam CloserParam, CBasePanel panel)
        {
            // Builds the extension slot of a 小合页 with the same edge-placement scheme as the main
            // slots, but from the ExtSlot* dimensions and offsets and with no centring offset. It
            // also links the slot to topCloser and stores its identifiers in the parameter's
            // MachineIdDic.
            CBaseSlot slot = new CBaseSlot();
            slot.OperatePlane = CloserParam.Direction;
            // Extension identifiers come only from MachineIdDic, keyed by MachineStyleEnum.扩展孔表面加工
            // for the slot and 扩展孔去披锋 for edge cleaning. A missing dictionary or key leaves the
            // defaults.
            if (CloserParam.MachineIdDic != null && CloserParam.MachineIdDic.ContainsKey(MachineStyleEnum.扩展孔表面加工))
            {
                slot.GuIdCode = CloserParam.MachineIdDic[MachineStyleEnum.扩展孔表面加工];
            }
            if (CloserParam.MachineIdDic != null && CloserParam.MachineIdDic.ContainsKey(MachineStyleEnum.扩展孔去披锋))
            {
                slot.ClearEdgeGuId = CloserParam.MachineIdDic[MachineStyleEnum.扩展孔去披锋];
            }
            var left = panel.Vertexes.Min(o => o.Position.X);
            var right = panel.Vertexes.Max(o => o.Position.X);
            var bottom = panel.Vertexes.Min(o => o.Position.Y);
            var top = panel.Vertexes.Max(o => o.Position.Y);

            var depth = CloserParam.ExtSlotDepth;
            var width = CloserParam.ExtSlotWidth;
            var length = CloserParam.ExtSlotLength;
            // As for the main slots, the height is the offset plus half the width. For example
            // ExtSlotBiasWidth 3 and ExtSlotWidth 8 give zBias 7, and with Z负面 on an 18 thick
            // panel, Z = 11.
            var zBias = CloserParam.ExtSlotBiasWidth + 0.5 * width;
            var toolno = CloserParam.ExtSlotToolNo;
            var radius = 0;
            slot.Depth = depth;
            slot.Width = width;
            slot.CornerRadius = radius;
            slot.ToolNo = toolno;
            slot.ZReferenceFace = CloserParam.ZDirDatumFace;
            slot.ForwardOrBackwardMilling = CloserParam.ForwardOrBackwardMilling;
            switch (CloserParam.ZDirDatumFace)
            {
                case OperatePlaneFlags.Z负面:
                    slot.StartPoint.Z = panel.Thickness - zBias;
                    slot.EndPoint.Z = slot.StartPoint.Z;
                    break;
                case OperatePlaneFlags.Z正面:
                    slot.StartPoint.Z = zBias;
                    slot.EndPoint.Z = slot.StartPoint.Z;

                    break;
            }
            double front = 0;
            // The slot starts ExtSlotBiasLong in from the arrow-face edge and extends
            // ExtSlotLength inward. For example right 600, ExtSlotBiasLong 40 and length 30 run X
            // from 560 down to 530.
            if (CloserParam.Direction == OperatePlaneFlags.前端面 && CloserParam.ArrowFace == OperatePlaneFlags.左边缘)
            {
                slot.StartPoint.X = left + CloserParam.ExtSlotBiasLong;
                slot.EndPoint.X = left + CloserParam.ExtSlotBiasLong + length;
                slot.StartPoint.Y = bottom + front;
                slot.EndPoint.Y = bottom + front;
            }
            else if (CloserParam.Direction == OperatePlaneFlags.前端面 && CloserParam.ArrowFace == OperatePlaneFlags.右边缘)
            {
                slot.StartPoint.X = right - CloserParam.ExtSlotBiasLong;
                slot.EndPoint.X = right - CloserParam.ExtSlotBiasLong - length;
                slot.StartPoint.Y = bottom + front;
                slot.EndPoint.Y = bottom + front;
            }
            else if (CloserParam.Direction == OperatePlaneFlags.后端面 && CloserParam.ArrowFace == OperatePlaneFlags.左边缘)
            {
                slot.StartPoint.X = left + CloserParam.ExtSlotBiasLong;
                slot.EndPoint.X = left + CloserParam.ExtSlotBiasLong + length;
                slot.StartPoint.Y = top - front;
                slot.EndPoint.Y = top - front;
            }
            else if (CloserParam.Direction == OperatePlaneFlags.后端面 && CloserParam.ArrowFace == OperatePlaneFlags.右边缘)
            {
                slot.StartPoint.X = right - CloserParam.ExtSlotBiasLong;
                slot.EndPoint.X = right - CloserParam.ExtSlotBiasLong - length;
                slot.StartPoint.Y = top - front;
                slot.EndPoint.Y = top - front;
            }
            else if (CloserParam.Direction == OperatePlaneFlags.左端面 && CloserParam.ArrowFace == OperatePlaneFlags.前端面)
            {
                slot.StartPoint.X = left + front;
                slot.EndPoint.X = left + front;
                slot.StartPoint.Y = bottom + CloserParam.ExtSlotBiasLong;
                slot.EndPoint.Y = bottom + CloserParam.ExtSlotBiasLong + length;
            }
            else if (CloserParam.Direction == OperatePlaneFlags.左端面 && CloserParam.ArrowFace == OperatePlaneFlags.后端面)
            {
                slot.StartPoint.X = left + front;
                slot.EndPoint.X = left + front;
                slot.StartPoint.Y = top - CloserParam.ExtSlotBiasLong;
                slot.EndPoint.Y = top - CloserParam.ExtSlotBiasLong - length;
            }
            else if (CloserParam.Direction == OperatePlaneFlags.右端面 && CloserParam.ArrowFace == OperatePlaneFlags.前端面)
            {
                slot.StartPoint.X = right - front;
                slot.EndPoint.X = right - front;
                slot.StartPoint.Y = bottom + CloserParam.ExtSlotBiasLong;
                slot.EndPoint.Y = bottom + CloserParam.ExtSlotBiasLong + length;
            }
            else if (CloserParam.Direction == OperatePlaneFlags.右端面 && CloserParam.ArrowFace == OperatePlaneFlags.后端面)
            {
                slot.StartPoint.X = right - front;
                slot.EndPoint.X = right - front;
                slot.StartPoint.Y = top - CloserParam.ExtSlotBiasLong;
                slot.EndPoint.Y = top - CloserParam.ExtSlotBiasLong - length;
            }
            if (CloserParam.ArrowFace == OperatePlaneFlags.右边缘)
            {
                slot.SlotType = SlotTypeFlags.Vertical;
            }
            else if (CloserParam.ArrowFace == OperatePlaneFlags.左边缘)
            {
                slot.SlotType = SlotTypeFlags.Vertical;
            }
            else if (CloserParam.ArrowFace == OperatePlaneFlags.前端面)
            {
                slot.SlotType = SlotTypeFlags.Horizontal;
            }
            else if (CloserParam.ArrowFace == OperatePlaneFlags.后端面)
            {
                slot.SlotType = SlotTypeFlags.Horizontal;
            }
            slot.Points.Clear();
            slot.Points = CamObjectHelper.GetSlotPoints(slot.OperatePlane, slot.SlotType, slot.StartPoint, slot.EndPoint, slot.Width);
            var vs = GeoMapHelper.GetSlotCircleCornerVertexesFromParam(slot, false);
            slot.Vertexes.AddRange(vs);


            // The parent links use topCloser.GuIdCode, which the caller has already settled, so
            // the extension slot is grouped under the same closer as the outer and inner slots.
            slot.ParentGuIdCode = topCloser.GuIdCode;
            slot.BindParentCamObj = true;
            slot.ParentSourceType = CamObjectType.Group;
            slot.ParentMainGuIdCode = topCloser.GuIdCode;
            slot.ToolNo = CloserParam.ExtSlotToolNo;
            slot.ToolNoClearEdge = CloserParam.ExtSlotToolNoClearEdge;
            slot.MachineStyle = MachineStyleEnum.扩展孔表面加工;
            if (!string.IsNullOrEmpty(CloserParam.ExtSlotToolNo))
            {
                slot.ToolsList.Add(CloserParam.ExtSlotToolNo);
            }
            if (!string.IsNullOrEmpty(CloserParam.ExtSlotToolNoClearEdge) && !slot.ToolsList.Contains(CloserParam.ExtSlotToolNoClearEdge))
            {
                slot.ToolsList.Add(CloserParam.ExtSlotToolNoClearEdge);
            }
            slot.ProcessStatus = CloserParam.IsProcess ? ProcessFlags.Regular : ProcessFlags.ProcessOff;
            if (CloserParam.MachineIdDic != null && CloserParam.MachineIdDic.ContainsKey(MachineStyleEnum.扩展孔表面加工))
            {
                slot.GuIdCode = CloserParam.MachineIdDic[MachineStyleEnum.扩展孔表面加工];
            }
            if (CloserParam.MachineIdDic != null && CloserParam.MachineIdDic.ContainsKey(MachineStyleEnum.扩展孔去披锋))
            {
                slot.ClearEdgeGuId = CloserParam.MachineIdDic[MachineStyleEnum.扩展孔去披锋];
            }
            // The dictionary is created if absent, and the slot's GuIdCode is always stored under
            // the surface-machining key. The clear-edge identifier is stored only when an
            // extension clear-edge tool is set, mirroring how OutMachineIdClearEdge is handled.
            if (CloserParam.MachineIdDic == null) CloserParam.MachineIdDic = new Dictionary<MachineStyleEnum, string>();
            if (CloserParam.MachineIdDic.ContainsKey(MachineStyleEnum.扩展孔表面加工))
            {
                CloserParam.MachineIdDic[MachineStyleEnum.扩展孔表面加工] = slot.GuIdCode;
            }
            else
            {
                CloserParam.MachineIdDic.Add(MachineStyleEnum.扩展孔表面加工, slot.GuIdCode);
            }
            if (!string.IsNullOrEmpty(CloserParam.ExtSlotToolNoClearEdge))
            {
                if (CloserParam.MachineIdDic.ContainsKey(MachineStyleEnum.扩展孔去披锋))
                {
                    CloserParam.MachineIdDic[MachineStyleEnum.扩展孔去披锋] = slot.ClearEdgeGuId;
                }
                else if (!CloserParam.MachineIdDic.ContainsKey(MachineStyleEnum.扩展孔去披锋))
                {
                    CloserParam.MachineIdDic.Add(MachineStyleEnum.扩展孔去披锋, slot.ClearEdgeGuId);
                }
            }
            // The slot's own parameter object is derived from the finished geometry and the panel,
            // so it must run after placement and vertex generation.
            slot.ParamObj = ParamToSlot.GetParamFromBaseSlot(slot, panel);
            return slot;
        }
        /// <summary>
        /// 合页是否已全部选择刀具
        /// </summary>
        /// <param name="doorCloser"></param>
        /// <returns></returns>
        public static bool HasSelectedTools(CBaseDoorCloser doorCloser)
        {
            // ParamObj is read without a null check, so the closer must carry its parameter. A
            // missing child slot never counts as an unselected tool; only an existing slot with an
            // empty ToolNo does.
            if (doorCloser.ParamObj.CloserType == CloserTypeEnum.大合页)
            {
                if (doorCloser.SlotOut != null && string.IsNullOrEmpty(doorCloser.SlotOut.ToolNo))
                {
                    return false;
                }
            }
            else
            {
                // The outer-slot check applies to every type other than 大合页, while the inner and
                // extension checks apply only to 小合页, and the extension check only when HasExtSlot
                // is set.
                if (doorCloser.SlotOut != null && string.IsNullOrEmpty(doorCloser.SlotOut.ToolNo))
                {
                    return false;
                }
                if (doorCloser.ParamObj.CloserType == CloserTypeEnum.小合页 && doorCloser.SlotInner != null && string.IsNullOrEmpty(doorCloser.SlotInner.ToolNo))
                {
                    return false;
                }
                if (doorCloser.ParamObj.CloserType == CloserTypeEnum.小合页 && doorCloser.ParamObj.HasExtSlot && doorCloser.SlotExt != null && string.IsNullOrEmpty(doorCloser.SlotExt.ToolNo))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 合页是否已全部选择刀具
        /// </summary>
        /// <param name="doorCloserParam"></param>
        /// <returns></returns>
        public static bool HasSelectedTools(CDoorCloserParam doorCloserParam)
        {
            // Checks the raw parameter instead of built slots: 大合页 needs ToolNo; 小合页 needs ToolNo,
            // ToolNoInner and, when HasExtSlot is set, ExtSlotToolNo. Clear-edge tools are never
            // required, and any other CloserType returns true.
            if (doorCloserParam.CloserType == CloserTypeEnum.大合页)
            {
                if (string.IsNullOrEmpty(doorCloserParam.ToolNo))
                {
                    return false;
                }
            }
            else if (doorCloserParam.CloserType == CloserTypeEnum.小合页)
            {
                if (string.IsNullOrEmpty(doorCloserParam.ToolNo))
                {
                    return false;
                }
                if (string.IsNullOrEmpty(doorCloserParam.ToolNoInner))
                {
                    return false;
                }
                if (doorCloserParam.HasExtSlot)
                {
                    if (string.IsNullOrEmpty(doorCloserParam.ExtSlotToolNo))
                    {
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
