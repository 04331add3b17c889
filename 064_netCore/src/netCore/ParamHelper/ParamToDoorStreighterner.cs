/*
 * Converts door-straightener parameter sets into slot-and-hole machining features on a panel, and
 * converts a slot back into parameters. GetDoorStraightenerFeaturedFromParam deep-copies the
 * parameters and builds the slot from the panel's bounding box. It then asks
 * GetHolesForStraightener for the holes and GetRectangleVertexesFromParam for the through-face
 * outline. Finally it links ids so the feature, slot, holes and stored parameter copy refer to
 * each other, reusing ids from an earlier feature when one is passed. GetStraightenerBySlot infers
 * parameters from an axis-aligned slot, and the two HasSelectedTools overloads check that required
 * tool numbers are filled in.
 */
using netDxf.Entities;
using netHole;
using netHoleModel;
using netModel.Enum;
using netToolLib;
using System;
using System.Collections.Generic;
using System.Linq;
using netCore.Geo;
using netCore.netMap;
using netModel.netHole;

namespace netCore.ParamHelper
{
    /// <summary>
    /// Static helper with no fields; every method works only on its arguments, so calls can be made
    /// in any order.
    /// </summary>
    public class ParamToDoorStreighterner
    {



        /// <summary>
        /// 弹开槽-门窗板
        /// </summary>
        /// <param name="doorStraightener">门窗板实体</param>
        /// <returns></returns>
        public static bool HasSelectedTools(CBaseDoorStraightener doorStraightener)
        {
            //判断槽
            if (doorStraightener.Slot != null && string.IsNullOrEmpty(doorStraightener.Slot.ToolNo))
            {
                // A slot that exists but has no tool number fails the check; a null slot is
                // treated as nothing to check and passes.
                return false;
            }

            //判断孔
            if (doorStraightener.Holes != null)
            {
                // Null or empty hole lists pass; otherwise the first hole with a null or empty
                // tool number makes the whole feature fail.
                if (doorStraightener.Holes.Count > 0)
                {
                    foreach (var hole in doorStraightener.Holes)
                    {
                        if (string.IsNullOrEmpty(hole.ToolNo))
                        {
                            return false;
                        }
                    }
                }
            }
            // Reached only when the slot, if present, and every hole carry a tool number.
            return true;
        }

        /// <summary>
        /// 弹开槽参数
        /// </summary>
        /// <param name="doorParam">门窗板弹开槽参数实体</param>
        /// <returns></returns>
        public static bool HasSelectedTools(CDoorStraightenerParam doorParam)
        {
            //判断槽
            if (string.IsNullOrEmpty(doorParam.ToolNo))
            {
                // The main slot tool is required in every case, whatever the straightener type.
                return false;
            }

            //判断孔
            if (doorParam.StraightenerType == 2)
            {
                // Only type 2 produces holes (see GetHolesForStraightener), so the hole tool is
                // demanded only for type 2 with a positive hole count.
                if (doorParam.StraitenerHolesAmount > 0)
                {
                    //如果有孔，判断是否选择了刀具
                    if (string.IsNullOrEmpty(doorParam.HoleToolNo))
                    {
                        return false;
                    }
                }
            }

            //判断底槽
            if (doorParam.IsPreInnerSlotActive)
            {
                // The bottom-slot tool is required only while the pre-inner slot is switched on;
                // otherwise its value is ignored.
                if (string.IsNullOrEmpty(doorParam.PreInnerSlotToolNo))
                {
                    return false;
                }
            }
            // True means every tool the parameters would actually use has a number.
            return true;
        }

        /// <summary>
        /// 根据弹开槽参数获取门窗板特征
        /// </summary>
        /// <returns></returns>
        public static CBaseDoorStraightener GetDoorStraightenerFeaturedFromParam(CBasePanel panel, CDoorStraightenerParam straightenerParamSource, CBaseDoorStraightener strOld = null)
        {
            // Works on a deep copy so the ids written back below (MachineId, SlotMachineId,
            // HoleMachineIds) do not alter the caller's parameter object.
            CDoorStraightenerParam paramCopy = ObjectHelper.DeepCopy(straightenerParamSource);
            CBaseDoorStraightener newStr = new CBaseDoorStraightener();

            // Feature id priority: the old feature's id first (re-generation keeps identity), then
            // MachineId from the parameters, else whatever the new object was created with.
            if (strOld != null)
            {
                newStr.GuIdCode = strOld.GuIdCode;
            }
            else if (!string.IsNullOrEmpty(paramCopy.MachineId))
            {
                newStr.GuIdCode = paramCopy.MachineId;
            }
            // Writes the chosen id back so the parameter copy stored in ParamObj points at this
            // feature.
            paramCopy.MachineId = newStr.GuIdCode;

            newStr.ParentMainGuIdCode = newStr.GuIdCode;
            newStr.ParentGuIdCode = newStr.ParentGuIdCode;

            CBaseSlot slot = new CBaseSlot();
            // Slot depth, width and face come straight from the parameters; corner radius is
            // forced to zero.
            slot.OperatePlane = paramCopy.CurFace;
            slot.Depth = paramCopy.Depth;
            slot.Width = paramCopy.Width;
            slot.CornerRadius = 0;
            switch (paramCopy.CurFace)
            {
                case OperatePlaneFlags.Top:
                    // Top-face slots sit at the panel's upper surface (Z = thickness) and
                    // bottom-face slots at Z = 0; any other face leaves Z as constructed.
                    slot.StartPoint.Z = panel.Thickness;
                    slot.EndPoint.Z = slot.StartPoint.Z;
                    break;
                case OperatePlaneFlags.Bottom:
                    slot.StartPoint.Z = 0;
                    slot.EndPoint.Z = slot.StartPoint.Z;
                    break;
            }

            // Bounding box of the panel outline; Min/Max throw on an empty vertex list, so the
            // panel must have at least one vertex.
            var minX = panel.Vertexes.Min(o => o.Position.X); //板最小X
            var maxX = panel.Vertexes.Max(o => o.Position.X); //板最大X
            var minY = panel.Vertexes.Min(o => o.Position.Y);//板最小Y
            var maxY = panel.Vertexes.Max(o => o.Position.Y);//板最大Y
            double distanceUp = 0;
            double distanceDown = 0;
            // Only type 2 keeps a gap at each end of the slot; for other types both distances stay
            // 0 and the slot runs from edge to edge.
            if (paramCopy.StraightenerType == 2)
            {
                distanceUp = paramCopy.UpDistance;
                distanceDown = paramCopy.DownDistance;
            }

            #region 计算槽的中心点坐标
            // Direction fixes the slot's centre line on the cross axis at DistanceY plus half the
            // width from one edge. Example: minX 0, DistanceY 40, Width 20, Right gives X = 0 + 40
            // + 10 = 50. Left with maxX 600 gives 600 - 40 - 10 = 550.
            switch (paramCopy.Direction)
            {
                case OperatePlaneFlags.Right:
                    slot.StartPoint.X = minX + paramCopy.DistanceY + paramCopy.Width / 2;
                    break;
                case OperatePlaneFlags.Left:
                    slot.StartPoint.X = maxX - paramCopy.DistanceY - paramCopy.Width / 2;
                    break;
                case OperatePlaneFlags.Up:
                    slot.StartPoint.Y = minY + paramCopy.DistanceY + paramCopy.Width / 2;
                    break;
                case OperatePlaneFlags.Down:
                    slot.StartPoint.Y = maxY - paramCopy.DistanceY - paramCopy.Width / 2;
                    break;
            }
            // Copies the centre line to the end point before ArrowFace overwrites the running
            // axis, so both ends share the cross-axis coordinate.
            slot.EndPoint.X = slot.StartPoint.X;
            slot.EndPoint.Y = slot.StartPoint.Y;

            // ArrowFace sets the running axis and which end is the start. Example: Up with minY 0,
            // maxY 500, UpDistance 100, DownDistance 50 gives start Y 100 and end Y 450, typed
            // Horizal. Left and Right run along X and are typed Vertical.
            switch (paramCopy.ArrowFace)
            {
                case OperatePlaneFlags.Left:
                    slot.StartPoint.X = maxX - distanceUp;
                    slot.EndPoint.X = minX + distanceDown;//230623更改
                    slot.SlotType = SlotTypeFlags.Vertical;
                    break;
                case OperatePlaneFlags.Right:
                    slot.StartPoint.X = minX + distanceUp;
                    slot.EndPoint.X = maxX - distanceDown;
                    slot.SlotType = SlotTypeFlags.Vertical;
                    break;
                case OperatePlaneFlags.Up:
                    slot.StartPoint.Y = minY + distanceUp;
                    slot.EndPoint.Y = maxY - distanceDown;
                    slot.SlotType = SlotTypeFlags.Horizal;
                    break;
                case OperatePlaneFlags.Down:
                    slot.StartPoint.Y = maxY - distanceUp;
                    slot.EndPoint.Y = minY + distanceDown;
                    slot.SlotType = SlotTypeFlags.Horizal;
                    break;
            }

            #endregion

            slot.Points.Clear();
            // Outline points are rebuilt from face, type, ends and width, then converted to a
            // polyline vertex list.
            slot.Points = CamObjectHelper.GetSlotPoints(slot.OperatePlane, slot.SlotType, slot.StartPoint, slot.EndPoint, slot.Width);
            slot.Vertexes = GeoMapHelper.GetSlotCircleCornerVertexesFromParam(slot, false);//转换成pline格式，圆弧是小直线补足的
            // IsProcess decides whether the slot is queued (UnProcessed) or left out (UnSelected);
            // holes use the same rule.
            slot.ProcessStatus = paramCopy.IsProcess
                ? ProcessFlags.UnProcessed
                : ProcessFlags.UnSelected;
            slot.ToolNo = paramCopy.ToolNo;
            // The slot tool is recorded on the slot's tool list and, when newly added there, on
            // the feature's list, avoiding duplicates in both.
            if (!string.IsNullOrEmpty(paramCopy.ToolNo)
                && !slot.ToolsList.Contains(paramCopy.ToolNo))
            {
                slot.ToolsList.Add(paramCopy.ToolNo);
                if (!newStr.ToolsList.Contains(paramCopy.ToolNo))
                {
                    newStr.ToolsList.Add(paramCopy.ToolNo);
                }
            }
            //中间槽底刀具
            if (paramCopy.IsPreInnerSlotActive)
            {
                if (!string.IsNullOrEmpty(paramCopy.PreInnerSlotToolNo))
                {
                    slot.ToolNoClearEdge = paramCopy.PreInnerSlotToolNo;
                    if (!slot.ToolsList.Contains(paramCopy.PreInnerSlotToolNo))
                    {
                        slot.ToolsList.Add(paramCopy.PreInnerSlotToolNo);
                    }
                    if (!newStr.ToolsList.Contains(paramCopy.PreInnerSlotToolNo))
                    {
                        newStr.ToolsList.Add(paramCopy.PreInnerSlotToolNo);
                    }
                }
            }

            //内槽要穿过的参数设定

            slot.VertexesForShowList.Clear();
            // Through-face outline is produced only when the option is on; otherwise the display
            // list stays cleared.
            if (paramCopy.IsThroughStraitenerActive)
            {
                slot.VertexesForShowList = GetRectangleVertexesFromParam(slot, paramCopy); 
            }

            // Holes are built from the finished slot geometry, so the slot's start and end points
            // must be final before this call.
            var holesList = GetHolesForStraightener(panel, slot, paramCopy);
            if (holesList.Count > 0)
            {
                // When any hole was generated, the hole tool is registered on the feature once.
                if (!newStr.ToolsList.Contains(paramCopy.HoleToolNo))
                {
                    newStr.ToolsList.Add(paramCopy.HoleToolNo);
                }
                //格式化孔槽
                for (int i = 0; i < holesList.Count; i++)
                {
                    var fromatHole = holesList[i];
                    // Hole ids are first taken by position from the ids saved in the parameters;
                    // holes beyond that list keep their fresh GUIDs.
                    if (paramCopy.HoleMachineIds != null
                        && paramCopy.HoleMachineIds.Count > i)
                    {
                        fromatHole.GuIdCode = paramCopy.HoleMachineIds[i];
                    }
                    // Every hole is re-parented to the feature and flagged to group and sort with
                    // the straightener slot.
                    fromatHole.ParentGuIdCode = newStr.GuIdCode;
                    fromatHole.ParentMainGuIdCode = newStr.ParentMainGuIdCode;
                    fromatHole.MachineStyle = MachineStyleEnum.StraightenerHole; //2023年5月27日
                    // Display order is 1-based in generation order: primary run first, then
                    // mirrored holes.
                    fromatHole.SortShowIndex = i + 1;
                    fromatHole.BindParentCamObj = true; //为了使弹开槽下孔成组 2023年5月30日

                    fromatHole.ParentSourceType = netModel.netG.CamObjectType.DoorStraightener;    //  为了中间槽孔和弹开槽的孔一起做排序  2023年6月13日
                }
            }

            //重构门板的消耗刀具的孔
            if (strOld != null
                && strOld.Holes != null
                && strOld.Holes.Count > 0
                && holesList != null
                && holesList.Count > 0)
            {
                // When regenerating, ids from the old feature's holes override by index, up to the
                // shorter of the two lists.
                for (int i = 0; i < holesList.Count && i < strOld.Holes.Count; i++)
                {
                    holesList[i].GuIdCode = strOld.Holes[i].GuIdCode;
                }
            }

            newStr.Holes.AddRange(holesList);



            //保证槽,按钮，原始参数的GuId一致
            slot.ParentGuIdCode = newStr.GuIdCode;
            // The slot shares the feature's parent ids, so the slot and its holes group under the
            // same straightener.
            slot.ParentMainGuIdCode = newStr.ParentMainGuIdCode;
            slot.MachineStyle = MachineStyleEnum.StraightenerSlot;//2023年5月27日
            slot.BindParentCamObj = true; //为了使弹开槽下孔成组 2023年5月30日

            slot.ParentSourceType = netModel.netG.CamObjectType.DoorStraightener;    //  为了中间槽孔和弹开槽的孔一起做排序  2023年6月13日

            // The snapshot is taken before the slot and hole ids are written back into paramCopy
            // below, so only the live ParamObj receives those later values.
            slot.ParamSourceObj = ObjectHelper.DeepCopy(paramCopy);

            if (strOld != null && strOld.Slot != null)
            {
                // Slot id and clear-edge id follow the same priority as the feature id: old
                // feature first, then ids stored in the parameters.
                slot.GuIdCode = strOld.Slot.GuIdCode;
                slot.ClearEdgeGuId = strOld.Slot.ClearEdgeGuId;
            }
            else
            {
                if (!string.IsNullOrEmpty(paramCopy.SlotMachineId))
                {
                    slot.GuIdCode = paramCopy.SlotMachineId;
                }
                if (!string.IsNullOrEmpty(paramCopy.SlotInnerMachineId))
                {
                    slot.ClearEdgeGuId = paramCopy.SlotInnerMachineId;
                }


            }

            // Writes the final slot and hole ids back into the parameters so a later rebuild from
            // ParamObj reuses them.
            paramCopy.SlotMachineId = slot.GuIdCode; //保证了新孔与源头参数相关联
            paramCopy.SlotInnerMachineId = slot.ClearEdgeGuId;
            // Reset first so a run that yields no holes stores an empty list rather than stale
            // ids.
            paramCopy.HoleMachineIds = new List<string>();
            if (holesList.Count > 0)
            {
                paramCopy.HoleMachineIds = holesList.Select((o => o.GuIdCode)).ToList();
            }


            newStr.Slot = slot;//保证了槽和门板的相互关联
            newStr.ParamObj = paramCopy;//将弹开槽参数与板关联

            // The feature takes its face and process state from the slot.
            newStr.OperatePlane = slot.OperatePlane;
            newStr.ProcessStatus = slot.ProcessStatus;

            return newStr;
        }

        /// <summary>
        /// 根据门板弹开槽自动生成孔
        /// </summary>
        /// <param name="newSlot">槽</param>
        /// <param name="straightenerParam">弹开槽参数</param>
        /// <returns></returns>

        private static List<CBaseHole> GetHolesForStraightener(CBasePanel panel, CBaseSlot newSlot, CDoorStraightenerParam straightenerParam)
        {
            // Returns an empty list for any type other than 2 and for a zero hole count.
            var holesList = new List<CBaseHole>();
            if (straightenerParam.StraightenerType != 2)
            {
                return holesList;
            }

            if (straightenerParam.StraitenerHolesAmount == 0)
            {
                return holesList;
            }

            // The first hole is the template; further holes are deep copies that differ only in
            // centre, id and process status.
            CBaseHole holeOne = new CBaseHole();//基础孔

            #region 孔中心点
            //初始化孔基础数值
            holeOne.CenterPoint = newSlot.StartPoint;
            holeOne.GuIdCode = Guid.NewGuid().ToString("N");
            holeOne.ParentGuIdCode = newSlot.GuIdCode;
            holeOne.ParentMainGuIdCode = newSlot.ParentMainGuIdCode;

            holeOne.MachineStyle = MachineStyleEnum.StraightenerHole;//2023年5月27日
            holeOne.ParentGuIdCode = newSlot.GuIdCode;
            holeOne.BindParentCamObj = false;

            //孔的起始坐标根据弹开槽方向转换
            switch (straightenerParam.ArrowFace)
            {
                // The first hole is offset from the slot start by StraitenerHoleDistance along the
                // running direction. Example: ArrowFace Up, start Y 100, distance 30 gives Y 130.
                case OperatePlaneFlags.Left:
                    holeOne.CenterPoint.X = holeOne.CenterPoint.X - straightenerParam.StraitenerHoleDistance;
                    break;
                case OperatePlaneFlags.Right:
                    holeOne.CenterPoint.X = holeOne.CenterPoint.X + straightenerParam.StraitenerHoleDistance;
                    break;
                case OperatePlaneFlags.Up:
                    holeOne.CenterPoint.Y = holeOne.CenterPoint.Y + straightenerParam.StraitenerHoleDistance;
                    break;
                case OperatePlaneFlags.Down:
                    holeOne.CenterPoint.Y = holeOne.CenterPoint.Y - straightenerParam.StraitenerHoleDistance;
                    break;
            }
            #endregion
            // MachineStyle set earlier is replaced here by the generic hole style; the caller sets
            // StraightenerHole again afterwards.
            holeOne.HoleType = HoleTypeFlags.Normal;
            holeOne.MachineStyle = MachineStyleEnum.Hole;
            holeOne.OperatePlane = newSlot.OperatePlane;
            // Top-face holes sit at the panel thickness (absolute value, rounded to 3 decimals);
            // every other face uses Z = 0.
            holeOne.CenterPoint.Z = holeOne.OperatePlane == OperatePlaneFlags.Top ? Math.Round(Math.Abs(panel.Thickness), 3) : 0;

            // If the first hole falls outside the panel, no holes are produced at all, including
            // the later and mirrored ones.
            if (!GeoMapHelper.IsPtFInActualPlaneXY(panel, holeOne.CenterPoint, holeOne.OperatePlane))
            {
                return holesList;
            }

            holeOne.Diameter = Math.Round(straightenerParam.StraitenerHoleDiameter, 3);
            holeOne.Depth = Math.Round(straightenerParam.StraitenerHolesDepth, 3);
            holeOne.ProcessStatus = straightenerParam.IsProcess
                ? ProcessFlags.UnProcessed
                : ProcessFlags.UnSelected;

            holeOne.ToolNo = straightenerParam.HoleToolNo;
            if (!string.IsNullOrEmpty(straightenerParam.HoleToolNo))
            {
                holeOne.ToolsList.Add(straightenerParam.HoleToolNo);
            }
            // IsSetTool is true only when a tool number exists and starts with T, checked
            // case-insensitively through ToUpper.
            holeOne.IsSetTool = !string.IsNullOrEmpty(holeOne.ToolNo) && holeOne.ToolNo.ToUpper().StartsWith("T"); //T 开头
            holesList.Add(holeOne);

            if (straightenerParam.StraitenerHolesAmount > 1)
            {
                // Hole i lies i × SpaceBetweenHole beyond the first. Example: first at Y 130,
                // spacing 200, amount 3 gives 130, 330, 530; with panel max Y 500 the 530 hole is
                // dropped and the loop goes on.
                for (int i = 1; i < straightenerParam.StraitenerHolesAmount; i++)
                {
                    //孔的起始坐标根据弹开槽方向转换
                    var holeCopy = ObjectHelper.DeepCopy(holeOne);
                    switch (straightenerParam.ArrowFace)
                    {
                        case OperatePlaneFlags.Left:
                            holeCopy.CenterPoint.X = holeCopy.CenterPoint.X - straightenerParam.SpaceBetweenHole * i;
                            break;
                        case OperatePlaneFlags.Right:
                            holeCopy.CenterPoint.X = holeCopy.CenterPoint.X + straightenerParam.SpaceBetweenHole * i;
                            break;
                        case OperatePlaneFlags.Up:
                            holeCopy.CenterPoint.Y = holeCopy.CenterPoint.Y + straightenerParam.SpaceBetweenHole * i;
                            break;
                        case OperatePlaneFlags.Down:
                            holeCopy.CenterPoint.Y = holeCopy.CenterPoint.Y - straightenerParam.SpaceBetweenHole * i;
                            break;
                    }

                    if (GeoMapHelper.IsPtFInActualPlaneXY(panel, holeCopy.CenterPoint, holeCopy.OperatePlane))
                    {
                        holeCopy.GuIdCode = Guid.NewGuid().ToString("N");
                        holeCopy.ProcessStatus = straightenerParam.IsProcess
                        ? ProcessFlags.UnProcessed
                        : ProcessFlags.UnSelected;
                        holesList.Add(holeCopy);
                    }
                }
            }

            //对槽两边都要打孔
            if (straightenerParam.SymmetrayHole)
            {
                // Mirrored holes are collected separately and appended after the loop, so the list
                // being iterated is not changed during iteration.
                var holeOffsetList = new List<CBaseHole>();
                foreach (var hole in holesList)
                {
                    var tmpHole = ObjectHelper.DeepCopy(hole);
                    switch (straightenerParam.ArrowFace)
                    {
                        //做个对称，超出板不算
                        case OperatePlaneFlags.Left:

                            // Reflects about the slot's midpoint: x' = start + end - x. Example:
                            // start 600, end 0, hole 570 gives 30.
                            tmpHole.CenterPoint.X = newSlot.EndPoint.X + newSlot.StartPoint.X - tmpHole.CenterPoint.X;
                            break;
                        case OperatePlaneFlags.Right:

                            tmpHole.CenterPoint.X = newSlot.EndPoint.X + newSlot.StartPoint.X - tmpHole.CenterPoint.X;
                            break;
                        case OperatePlaneFlags.Up:

                            tmpHole.CenterPoint.Y = newSlot.EndPoint.Y + newSlot.StartPoint.Y - tmpHole.CenterPoint.Y;

                            break;
                        case OperatePlaneFlags.Down:

                            tmpHole.CenterPoint.Y = newSlot.EndPoint.Y + newSlot.StartPoint.Y - tmpHole.CenterPoint.Y;
                            break;
                    }

                    // Mirrored holes outside the panel are dropped; kept ones get a new id and the
                    // process status.
                    if (GeoMapHelper.IsPtFInActualPlaneXY(panel, tmpHole.CenterPoint, tmpHole.OperatePlane))
                    {
                        tmpHole.GuIdCode = Guid.NewGuid().ToString("N");
                        tmpHole.ProcessStatus = straightenerParam.IsProcess
                       ? ProcessFlags.UnProcessed
                       : ProcessFlags.UnSelected;
                        // Skips a mirror whose centre lies strictly within one diameter on both
                        // axes of an existing primary hole, e.g. a hole at the slot midpoint
                        // mirroring onto itself. Earlier mirrored holes are not compared.
                        if (!holesList.Exists(
                            o => (o.CenterPoint.X > (tmpHole.CenterPoint.X - tmpHole.Diameter)
                                  && o.CenterPoint.X < (tmpHole.CenterPoint.X + tmpHole.Diameter))
                                 && (o.CenterPoint.Y > (tmpHole.CenterPoint.Y - tmpHole.Diameter)
                                     && o.CenterPoint.Y < (tmpHole.CenterPoint.Y + tmpHole.Diameter))
                                 )
                        )//排除可能重合的孔
                        {
                            holeOffsetList.Add(tmpHole);
                        }
                    }
                }

                if (holeOffsetList.Count > 0)
                {
                    holesList.AddRange(holeOffsetList);
                }
            }
            
            // Order is primary holes in spacing order, then their mirrors; the caller relies on
            // this order for index-based id reuse.
            return holesList;
        }

        /// <summary>
        /// 单独获取弹开槽穿过面的虚线坐标
        /// </summary>
        /// <param name="cBaseSlot"></param>
        /// <param name="cDoorStraightenerParam"></param>
        /// <returns></returns>
        private static List<Tuple<double, List<LwPolylineVertex>>> GetRectangleVertexesFromParam(CBaseSlot cBaseSlot,
            CDoorStraightenerParam cDoorStraightenerParam)
        {
            // Any head face that does not match the slot's axis leaves all four vertices
            // default-constructed.
            var vertexesRectangle = new List<LwPolylineVertex>();
            var startVertex = new LwPolylineVertex();
            var endVertex = new LwPolylineVertex();
            var vertex3 = new LwPolylineVertex();
            var vertex4 = new LwPolylineVertex();
            if (cBaseSlot.SlotType == SlotTypeFlags.Vertical)
            {
                //左面
                if (cDoorStraightenerParam.ThroughStraiteneHeadFace ==
                    OperatePlaneFlags.Left)
                {
                    // Vertical slots run along X; head face Left puts a strip of length
                    // HeadFaceMillingDepth at XMax, spanning the slot width. Example: XMax 600,
                    // depth 15, centre Y 300, width 20 gives (585,310), (600,310), (600,290),
                    // (585,290).
                    startVertex = new LwPolylineVertex(cBaseSlot.XMax - cDoorStraightenerParam.HeadFaceMillingDepth, cBaseSlot.StartPoint.Y + cBaseSlot.Width / 2);
                    endVertex = new LwPolylineVertex((cBaseSlot.XMax), cBaseSlot.StartPoint.Y + cBaseSlot.Width / 2);
                    vertex3 = new LwPolylineVertex(cBaseSlot.XMax, cBaseSlot.StartPoint.Y - cBaseSlot.Width / 2 );
                    vertex4 = new LwPolylineVertex(cBaseSlot.XMax - cDoorStraightenerParam.HeadFaceMillingDepth, cBaseSlot.StartPoint.Y - cBaseSlot.Width / 2);
                }
                else if (cDoorStraightenerParam.ThroughStraiteneHeadFace ==
                         OperatePlaneFlags.Right)
                {
                    // Head face Right mirrors the Left case at XMin, extending inward by the
                    // milling depth.
                    startVertex = new LwPolylineVertex((cBaseSlot.XMin), cBaseSlot.StartPoint.Y + cBaseSlot.Width / 2);
                    endVertex = new LwPolylineVertex(cBaseSlot.XMin + cDoorStraightenerParam.HeadFaceMillingDepth, cBaseSlot.StartPoint.Y +  cBaseSlot.Width / 2);
                    vertex3 = new LwPolylineVertex(cBaseSlot.XMin + cDoorStraightenerParam.HeadFaceMillingDepth, cBaseSlot.StartPoint.Y - cBaseSlot.Width / 2);
                    vertex4 = new LwPolylineVertex(cBaseSlot.XMin, cBaseSlot.StartPoint.Y - cBaseSlot.Width / 2);
                }
            }
            else
            {
                if (cDoorStraightenerParam.ThroughStraiteneHeadFace ==
                    OperatePlaneFlags.Up)
                {
                    // For slots running along Y, Up places the strip at YMin and Down at YMax,
                    // spanning the slot width around the centre X.
                    startVertex = new LwPolylineVertex(cBaseSlot.StartPoint.X - cBaseSlot.Width / 2,  cBaseSlot.YMin + cDoorStraightenerParam.HeadFaceMillingDepth);
                    endVertex = new LwPolylineVertex(cBaseSlot.StartPoint.X + cBaseSlot.Width / 2, cBaseSlot.YMin + cDoorStraightenerParam.HeadFaceMillingDepth);
                    vertex3 = new LwPolylineVertex(cBaseSlot.StartPoint.X + cBaseSlot.Width / 2, cBaseSlot.YMin);
                    vertex4 = new LwPolylineVertex(cBaseSlot.StartPoint.X - cBaseSlot.Width / 2,  cBaseSlot.YMin);
                }
                else if (cDoorStraightenerParam.ThroughStraiteneHeadFace ==
                         OperatePlaneFlags.Down)
                {
                    startVertex = new LwPolylineVertex(cBaseSlot.StartPoint.X - cBaseSlot.Width / 2, cBaseSlot.YMax);
                    endVertex = new LwPolylineVertex(cBaseSlot.StartPoint.X + cBaseSlot.Width / 2, cBaseSlot.YMax);
                    vertex3 = new LwPolylineVertex(cBaseSlot.StartPoint.X + cBaseSlot.Width / 2,  cBaseSlot.YMax - cDoorStraightenerParam.HeadFaceMillingDepth);
                    vertex4 = new LwPolylineVertex(cBaseSlot.StartPoint.X - cBaseSlot.Width / 2, cBaseSlot.YMax - cDoorStraightenerParam.HeadFaceMillingDepth);
                }
            }
          
            // Vertices are stored in the order start, end, third, fourth, tracing the rectangle
            // around its edge.
            vertexesRectangle.Add(startVertex);
            vertexesRectangle.Add(endVertex);
            vertexesRectangle.Add(vertex3);
            vertexesRectangle.Add(vertex4);
            // Returns one entry pairing the milling depth with its rectangle.
            return new List<Tuple<double, List<LwPolylineVertex>>>()
            { new Tuple<double,List<LwPolylineVertex>>(cDoorStraightenerParam.HeadFaceMillingDepth,vertexesRectangle) };
        }


        /// <summary>
        /// 弹开槽 通过槽反推参数
        /// </summary>
        /// <returns></returns>
        public static CDoorStraightenerParam GetStraightenerBySlot(CBasePanel panel, CBaseSlot slotSource)
        {
            // Inverse of GetDoorStraightenerFeaturedFromParam for axis-aligned slots; the input
            // slot is deep-copied and left unchanged.
            CDoorStraightenerParam retStraightenerParam = new CDoorStraightenerParam();
            CBaseSlot slot = ObjectHelper.DeepCopy(slotSource);

            //防止诧异表达退出
            if (slot.StartPoint.X < panel.MinX)
            {
                // Only the start point is clamped into the panel bounds; the end point is used as
                // given.
                slot.StartPoint.X = panel.MinX;
            }

            if (slot.StartPoint.Y < panel.MinY)
            {
                slot.StartPoint.Y = panel.MinY;
            }

            if (slot.StartPoint.X > panel.MaxX)
            {
                slot.StartPoint.X = panel.MaxX;
            }

            if (slot.StartPoint.Y > panel.MaxY)
            {
                slot.StartPoint.Y = panel.MaxY;
            }

            // Equal X at both ends (within 5e-05) means the slot runs along Y, so the nearer side
            // edge picks Direction and ArrowFace is always Down.
            if (CMathHelper.CompareDouble(slot.StartPoint.X, slot.EndPoint.X, 5e-05))
            {
                //水平方向槽
                if (slot.StartPoint.X - panel.MinX > panel.MaxX - slot.StartPoint.X)
                {
                    //右侧往左顶
                    retStraightenerParam.Direction = OperatePlaneFlags.Left;
                    // Example: panel X 0 to 600, slot X 550, width 20: 550 > 50, so Direction Left
                    // and DistanceY = 600 - 550 - 10 = 40. The forward build reproduces 600 - 40 -
                    // 10 = 550.
                    retStraightenerParam.ArrowFace = OperatePlaneFlags.Down;
                    retStraightenerParam.CurFace = slot.OperatePlane;
                    retStraightenerParam.Width = slot.Width;

                    retStraightenerParam.DistanceY = (panel.MaxX - slot.StartPoint.X) - slot.Width * 0.5;
                    retStraightenerParam.Depth = slot.Depth;
                    retStraightenerParam.ToolNo = slot.ToolNo;
                    // Starts as type 1 (full-length slot) and is upgraded below when the slot
                    // stops short of the panel edges.
                    retStraightenerParam.StraightenerType = 1;//单个弹开槽
                }
                else
                {
                    //左侧往右顶
                    retStraightenerParam.Direction = OperatePlaneFlags.Right;
                    retStraightenerParam.ArrowFace = OperatePlaneFlags.Down;
                    retStraightenerParam.CurFace = slot.OperatePlane;
                    retStraightenerParam.Width = slot.Width;

                    retStraightenerParam.DistanceY = slot.StartPoint.X - panel.MinX - slot.Width * 0.5;
                    retStraightenerParam.Depth = slot.Depth;
                    retStraightenerParam.ToolNo = slot.ToolNo;
                    retStraightenerParam.StraightenerType = 1;//单个弹开槽
                }

                //如果槽没有通过两面，则为门窗板弹开槽
                if (Math.Abs(slot.StartPoint.Y - slot.EndPoint.Y) < Math.Abs(panel.MaxY - panel.MinY) - 0.1)
                {
                    // A span shorter than the panel height by more than 0.1 becomes type 2; the
                    // end gaps are measured from the top and bottom edges to match ArrowFace Down.
                    // The hole count is set to 0, so a rebuild adds no holes.
                    retStraightenerParam.StraightenerType = 2;
                    retStraightenerParam.StraitenerHolesAmount = 0;
                    retStraightenerParam.UpDistance = Math.Abs(panel.MaxY - Math.Max(slot.StartPoint.Y, slot.EndPoint.Y));
                    retStraightenerParam.DownDistance = Math.Abs(Math.Min(slot.StartPoint.Y, slot.EndPoint.Y) - panel.MinY);
                }
            }
            else if (CMathHelper.CompareDouble(slot.StartPoint.Y, slot.EndPoint.Y, 5e-05))
            {
                // Equal Y at both ends means the slot runs along X; the nearer edge picks Up or
                // Down, and ArrowFace is always Right.
                if (slot.StartPoint.Y - panel.MinY > panel.MaxY - slot.StartPoint.Y)
                {
                    //上方往下顶
                    retStraightenerParam.Direction = OperatePlaneFlags.Down;
                    retStraightenerParam.ArrowFace = OperatePlaneFlags.Right;
                    retStraightenerParam.CurFace = slot.OperatePlane;
                    retStraightenerParam.Width = slot.Width;
                    retStraightenerParam.DistanceY = (panel.MaxY - slot.StartPoint.Y) - slot.Width * 0.5;
                    retStraightenerParam.Depth = slot.Depth;
                    retStraightenerParam.ToolNo = slot.ToolNo;
                    retStraightenerParam.StraightenerType = 1;//单个弹开槽
                }
                else
                {
                    //下方往上顶
                    retStraightenerParam.Direction = OperatePlaneFlags.Up;
                    retStraightenerParam.ArrowFace = OperatePlaneFlags.Right;
                    retStraightenerParam.CurFace = slot.OperatePlane;
                    retStraightenerParam.Width = slot.Width;
                    retStraightenerParam.DistanceY = slot.StartPoint.Y - panel.MinY - slot.Width * 0.5;
                    retStraightenerParam.Depth = slot.Depth;
                    retStraightenerParam.ToolNo = slot.ToolNo;
                    retStraightenerParam.StraightenerType = 1;//单个弹开槽
                }

                //如果槽没有通过两面，则为门窗板弹开槽
                if (Math.Abs(slot.StartPoint.X - slot.EndPoint.X) < Math.Abs(panel.MaxX - panel.MinX) - 0.1)
                {
                    // Type 2 as above; with ArrowFace Right, UpDistance is the gap from the left
                    // edge and DownDistance the gap from the right edge, matching the forward
                    // build.
                    retStraightenerParam.StraightenerType = 2;
                    retStraightenerParam.StraitenerHolesAmount = 0;
                    retStraightenerParam.UpDistance = Math.Abs(Math.Min(slot.StartPoint.X, slot.EndPoint.X) - panel.MinX);
                    retStraightenerParam.DownDistance = Math.Abs(panel.MaxX - Math.Max(slot.StartPoint.X, slot.EndPoint.X));
                }

            }
            else
            {
                // Slots that are not parallel to either axis cannot be expressed as these
                // parameters, so null is returned.
                return null;
            }


            return retStraightenerParam;
        }
    }
}
