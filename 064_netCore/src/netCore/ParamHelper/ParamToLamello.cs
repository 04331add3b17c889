/*
 * Turns one lamello parameter set into CAM objects for a panel: milled lamello slots and, for each
 * slot, optionally one straight or one oblique hole. GetLamelloFeaturesFromParam deep-copies the
 * input and splits it into one sub-parameter per slot position through GetParamSubSubParams, which
 * uses either custom points or spacing along an edge. It then hands each sub-parameter to
 * GetLamelloSubFromParam. That method builds the slot with ConvertParamToCLamello, drops it if it
 * lies outside the panel (unless it sits on a picked edge), and derives the hole from the slot's
 * center, face and normal. Machine ids are taken from MachineListForCreate by slot index, and the
 * ids the objects end up with are written back into each sub-parameter. Every slot and hole from
 * one call shares the same parent code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using netCore.Model;
using netCore.netMap;
using netDxf;
using netG;
using netHole;
using netHoleModel;
using netModel.Enum;
using netModel.netG;
using netModel.netHole.CreatingEditingParam;
using netToolLib;
using netModel.netHole;
using netModel.netUiData;


namespace netCore.ParamHelper
{
    /// <summary>
    /// 将锁板参数转化为CAM对象
    /// </summary>
    public class ParamToLamello
    {
        /// <summary>
        /// 通用锁板算法Item1为铣床锁板list，Item2为钻孔list，Item3为斜孔list
        /// </summary>
        /// <param name="paramStation"></param>
        /// <param name="panel"></param>
        /// <param name="param"></param>
        /// <param name="parentCode"></param>
        /// <returns></returns>
        public static Tuple<List<CBaseLamello>, List<CBaseHole>, List<CBaseObliqueHole>> GetLamelloFeaturesFromParam(
            GlobalProcessParamUtil paramStation, CBasePanel panel, LamelloParam param, string parentCode = "")
        {
            
            //深拷贝产生一个副本
            var paramCopy = ObjectHelper.DeepCopy(param);

            // The three result lists are filled from a deep copy, so all the id writes below land
            // on the copy and not on the caller's object. Holes are only added together with their
            // slot, and each slot adds at most one hole to one of the two hole lists. Index i of a
            // hole list therefore does not in general match index i of the slot list.
            var lamelloLst = new List<CBaseLamello>();

            var holeLst = new List<CBaseHole>();

            var holeObliqueLst = new List<CBaseObliqueHole>();

            // With no parent code given, a fresh GUID in its 32-digit form without hyphens becomes
            // the shared parent of every slot and hole made in this call.
            if (string.IsNullOrEmpty(parentCode))
            {
                //生产一个新的ID 作为父ID
                parentCode = Guid.NewGuid().ToString("N");
            }

            // The slot dimensions come either from the selected standard entry or from the custom
            // set. When that set is flagged incorrect, three empty lists are returned and nothing
            // is generated.
            var createParam = paramCopy.IsStandardDef
                ? paramCopy.Standards[paramCopy.StandardSelected]
                : paramCopy.Custom;

            if (!createParam.IsParamCorrect)
            {
                return new Tuple<List<CBaseLamello>, List<CBaseHole>, List<CBaseObliqueHole>>(lamelloLst, holeLst,
                    holeObliqueLst);
            }

            // currentCount is the slot index used to pick the matching entry of
            // MachineListForCreate. It advances once per sub-parameter, even for slots that are
            // later rejected, so the list is matched by position and not by success.
            var currentCount = 0;

            //获取第一组加工参数 试加工需要 自动生成的每个锁板加工参数可能不一样
            if (paramCopy.MachineListForCreate != null && paramCopy.MachineListForCreate.Count > currentCount)
            {
                // The first machine entry is written onto the copy before it is split, so every
                // sub-parameter starts out with these ids and the loop below overwrites them per
                // index. Without a list the ids are blanked, so each CAM object keeps the GuIdCode
                // it was constructed with and writes that back.
                var lamelloMachineEntity = paramCopy.MachineListForCreate[currentCount];
                paramCopy.MachineId = lamelloMachineEntity.MachineId;
                paramCopy.HoleMachineId = lamelloMachineEntity.HoleMachineId;
                paramCopy.ObliqueHoleMachineId = lamelloMachineEntity.ObliqueHoleMachineId;
            }
            else
            {
                paramCopy.MachineId = "";
                paramCopy.HoleMachineId = "";
                paramCopy.ObliqueHoleMachineId = "";
            }

            // Each sub-parameter is a deep copy of paramCopy with one slot position filled in.
            var paramSubLst = GetParamSubSubParams(panel, paramCopy);

            foreach (var para in paramSubLst)
            {
                // Entry i of MachineListForCreate supplies the ids of slot i. Slots past the end
                // of the list get empty ids.
                if (paramCopy.MachineListForCreate != null && paramCopy.MachineListForCreate.Count > currentCount)
                {
                    var lamelloMachineEntity = paramCopy.MachineListForCreate[currentCount];
                    para.MachineId = lamelloMachineEntity.MachineId;
                    para.HoleMachineId = lamelloMachineEntity.HoleMachineId;
                    para.ObliqueHoleMachineId = lamelloMachineEntity.ObliqueHoleMachineId;
                }
                else
                {
                    //再初始化生成新的ID，需要和上一步配置一致
                    para.MachineId = "";
                    para.HoleMachineId = "";
                    para.ObliqueHoleMachineId = "";
                }

                // Both the single-position sub-parameter and the whole copy are passed on. The
                // slot stores the first as ParamObj and the second as ParamSourceObj.
                var lamelloLstTemp = GetLamelloSubFromParam(para, panel, paramStation, parentCode, paramCopy);

                // Item1 is null when the size set is invalid, when the picked edge cannot be
                // matched, or when the slot lies outside the panel. Item2 and Item3 are then null
                // as well.
                if (lamelloLstTemp.Item1 != null)
                {
                    lamelloLst.Add(lamelloLstTemp.Item1);

                    if (lamelloLstTemp.Item2 != null)
                    {
                        holeLst.Add(lamelloLstTemp.Item2);
                    }

                    if (lamelloLstTemp.Item3 != null)
                    {
                        holeObliqueLst.Add(lamelloLstTemp.Item3);
                    }
                }

                currentCount++;
            }

            return new Tuple<List<CBaseLamello>, List<CBaseHole>, List<CBaseObliqueHole>>(lamelloLst, holeLst,
                holeObliqueLst);
        }

        /// <summary>
        /// 获取所有子参数
        /// 当类型不为自定义 原点位置为非自定义位置时
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        private static List<LamelloParam> GetAllSubParams(CBasePanel panel, LamelloParam param)
        {
            // Expands a spacing- or count-based parameter into one deep copy per slot, each with
            // DistanceXUp set to that slot's distance from the start of the edge being filled.
            // Only Amount (including MJ3425, which is turned into Amount) and Span produce more
            // than one slot. Any other create type yields just the first slot.
            var resLst = new List<LamelloParam>();
            //总水平尺寸
            var totalLength = panel.Length;
            // The length being filled is the picked edge for a customized hypotenuse, the panel
            // width when the arrow face is LeftFront or RightBack, and the panel length otherwise.
            // A customized hypotenuse with no start/end points keeps the panel length.
            if (param.IsHypotenuseCustomize)
            {
                if (param.HypotenuseStartEndPoint != null)
                {
                    var start = param.HypotenuseStartEndPoint.Item1;
                    var end = param.HypotenuseStartEndPoint.Item2;
                    totalLength = Vector2.Distance(start, end);
                }
            }
            else
            {
                if (param.ArrowFace == OperatePlaneFlags.LeftFront ||
                    param.ArrowFace == OperatePlaneFlags.RightBack)
                {
                    totalLength = panel.Width;
                }
            }

            // sep starts as the configured spacing and is only replaced when a count of three or
            // more is requested.
            var sep = param.SpaceBetweenHole;
            double upDist;
            if (param.IsHypotenuseCustomize)
            {
                upDist = param.SideOffset;
            }
            else
            {
                // upDist is the start offset. On a picked edge it is the side offset; otherwise
                // the helper picks it from face, direction, arrow face and the X, Y and side
                // offsets.
                upDist = DirectionArrowFaceHelper.GetUpDistanceXByDirectionArrowFace(param.CurFace, param.Direction,
                    param.ArrowFace, param.XOffset, param.YOffset, param.SideOffset);
            }

            //可配置部分总长度
            var spareLength = totalLength - upDist - param.DistanceXDown;

            // spareLength, computed above, is the stretch between the start offset and
            // DistanceXDown that the first and last slots of a counted layout span.
            var amount = param.Amount;
            var createType = param.CreateType;
            //判断锁板数量 是不是长度获取
            if (createType == (int)LamelloCreateType.MJ3425)
            {
                // In MJ3425 mode the count comes from LengthSetBox. The first row with LengthMin <
                // totalLength <= LengthMax wins. If no row fits, the last row in list order whose
                // LengthMax is below totalLength is used. With no rows at all the count stays 2.
                // For example, rows (0,600]→2 and (600,1200]→3 with a length of 1500 match no
                // range, so the fallback picks the second row and the count is 3.
                createType = (int)LamelloCreateType.Amount;
                amount = 2;
                if (param.LengthSetBox != null && param.LengthSetBox.Count > 0)
                {
                    if (param.LengthSetBox.Exists(o => o.LengthMin < totalLength && o.LengthMax >= totalLength))
                    {
                        amount = param.LengthSetBox.Find(o => o.LengthMin < totalLength && o.LengthMax >= totalLength)
                            .Num;
                    }
                    else if (param.LengthSetBox.Exists(o => o.LengthMax < totalLength))
                    {
                        amount = param.LengthSetBox.FindLast(o => o.LengthMax < totalLength).Num;
                    }
                }
            }

            if (createType == (int)LamelloCreateType.Amount && amount >= 3)
            {
                // With three or more slots the spacing is chosen so that the first and last slots
                // span spareLength. Length 1000, start 50, DistanceXDown 50 and 4 slots give 900 /
                // 3 = 300, which places slots at 50, 350, 650 and 950.
                sep = spareLength / (amount - 1);
            }

            //首个锁板
            var firstParam = ObjectHelper.DeepCopy(param);
            // The first slot always sits at the start offset, whatever the create type.
            firstParam.DistanceXUp = upDist;
            resLst.Add(firstParam);


            // curLength is the next candidate position, one spacing after the first slot.
            var curLength = upDist = upDist + sep;

            // Span fills up to the very end of the edge and ignores DistanceXDown, while Amount
            // stops DistanceXDown short of the end. A Span example: length 1000, start 50 and
            // spacing 300 give 50, 350, 650 and 950; the next candidate, 1250, is past the end.
            var downDist = createType == (int)LamelloCreateType.Span ? 0 : param.DistanceXDown;
            //尾部位置
            var endLength = totalLength - downDist;

            // A zero or negative spacing adds no middle slots. For Span, the loop would otherwise
            // never get curLength past endLength.
            if (sep > 0)
            {
                if (createType == (int)LamelloCreateType.Amount && amount >= 3 ||
                    createType == (int)LamelloCreateType.Span)
                {
                    // The test is strictly less than, so a slot that lands exactly on endLength is
                    // not made here. For Amount the loop also stops after amount - 1 slots and the
                    // last slot is added separately below, which keeps it from being added twice
                    // when rounding leaves curLength just under endLength.
                    while (curLength < endLength &&
                           !(createType == (int)LamelloCreateType.Amount && resLst.Count >= amount - 1))
                    {
                        var subParam = ObjectHelper.DeepCopy(param);
                        subParam.DistanceXUp = curLength;
                        resLst.Add(subParam);
                        curLength += sep;
                    }
                }
            }

            // Amount always ends with a slot exactly DistanceXDown before the end. A count below 3
            // adds no middle slots, so it yields just the first slot and this last one.
            if (createType == (int)LamelloCreateType.Amount)
            {
                var fixedDistance = totalLength - downDist;
                var subParam = ObjectHelper.DeepCopy(param);
                subParam.DistanceXUp = fixedDistance;
                resLst.Add(subParam);
            }

            return resLst;
        }


        /// <summary>
        /// 获取工艺参数拆解为子参数
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        public static List<LamelloParam> GetParamSubSubParams(CBasePanel panel, LamelloParam param)
        {
            // CustomPoint positions come straight from the user's lists; every other create type
            // is laid out along the edge.
            if (param.CreateType == (int)LamelloCreateType.CustomPoint)
            {
                return GetCustomSubParams(param);
            }

            return GetAllSubParams(panel, param);
        }

        /// <summary>
        /// 获取自定义的子参数
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static List<LamelloParam> GetCustomSubParams(LamelloParam param)
        {
            // Makes one deep copy per custom position: first every position measured from the
            // start (DistanceXUp), then every position measured from the end (isDownPos with
            // DistanceXDown). Both coordinate lists must be non-null because Select is called on
            // them directly; an empty list just adds nothing.
            var resLst = new List<LamelloParam>();

            var distanceX = new List<double>();
            distanceX.AddRange(param.CustomerPosCoors.Select(c => c.Position));
            for (int i = 0; i < distanceX.Count; i++)
            {
                var subParam = ObjectHelper.DeepCopy(param);
                subParam.DistanceXUp = distanceX[i];
                resLst.Add(subParam);
            }

            var distanceXDowns = new List<double>();
            distanceXDowns.AddRange(param.CustomerDownPosCoors.Select(c => c.PositionDown));
            for (int i = 0; i < distanceXDowns.Count; i++)
            {
                var subParam = ObjectHelper.DeepCopy(param);
                // isDownPos tells ConvertParamToCLamello to measure this slot from the far end of
                // the edge, using DistanceXDown.
                subParam.isDownPos = true;
                subParam.DistanceXDown = distanceXDowns[i];
                resLst.Add(subParam);
            }

            return resLst;
        }

        /// <summary>
        /// 获取锁板子Item1为铣床锁板，Item2为钻孔，Item3为斜孔
        /// </summary>
        /// <param name="param"></param>
        /// <param name="panel"></param>
        /// <param name="paramStation"></param>
        /// <param name="parentCode"></param>
        /// <returns></returns>
        public static Tuple<CBaseLamello, CBaseHole, CBaseObliqueHole> GetLamelloSubFromParam(LamelloParam param,
            CBasePanel panel, GlobalProcessParamUtil paramStation, string parentCode, LamelloParam lamelloParamSource)
        {
            //锁板对象
            var lamello = ConvertParamToCLamello(param, panel, parentCode, lamelloParamSource);
            // Returns (slot, straight hole, oblique hole) with at most one hole set. All three are
            // null when no slot can be built or kept.
            if (lamello == null)
            {
                return new Tuple<CBaseLamello, CBaseHole, CBaseObliqueHole>(null, null, null);
            }

            //自定义锁板不判断区域
            if (!param.IsHypotenuseCustomize)
            {
                //检测锁板是否在区域内
                if (!IsLamelloInPlane(panel, lamello))
                {
                    // Only slots placed on the panel's own edges go through the bounds check. A
                    // slot on a picked hypotenuse is kept without it.
                    return new Tuple<CBaseLamello, CBaseHole, CBaseObliqueHole>(null, null, null);
                }
            }

            //正反面锁板或者属性页定义不创建孔
            if (param.IsCreateFrontOrBack || param.HoleType == 0 || paramStation == null)
            {
                // Top/bottom-face slots, a hole type of 0, or a missing station config give the
                // slot without any hole.
                return new Tuple<CBaseLamello, CBaseHole, CBaseObliqueHole>(lamello, null, null);
            }


            // IsOblique selects an angled hole coming from the slot's edge; otherwise a straight
            // hole is drilled from the top or bottom face. Either way the hole is flagged as
            // belonging to a lamello.
            if (param.IsOblique)
            {
                //锁板孔
                var holeObl = GetObliqueHoleForLamello(paramStation, panel, param, lamello);
                holeObl.IsLamelloRelated = true;
                return new Tuple<CBaseLamello, CBaseHole, CBaseObliqueHole>(lamello, null, holeObl);
            }
            else
            {
                //锁板孔
                var hole = GetHoleForLamello(paramStation, panel, param, lamello);
                hole.IsLamelloRelated = true;
                return new Tuple<CBaseLamello, CBaseHole, CBaseObliqueHole>(lamello, hole, null);
            }
        }

        /// <summary>
        /// 转换参数为锁板
        /// </summary>
        /// <param name="param"></param>
        /// <param name="panel"></param>
        /// <param name="parentCode"></param>
        /// <returns></returns>
        public static CBaseLamello ConvertParamToCLamello(LamelloParam param, CBasePanel panel, string parentCode,
            LamelloParam lamelloParamSource)
        {
            // Builds one milled slot from a single-position sub-parameter: its size comes from the
            // active standard or custom set, its face from CurFace, and its center from the panel
            // bounds or from a picked edge. Returns null when the size set is flagged incorrect,
            // or for a picked edge that has no start/end points or matches no outline edge.
            var createParam = param.IsStandardDef
                ? param.Standards[param.StandardSelected]
                : param.Custom;

            if (!createParam.IsParamCorrect)
            {
                return null;
            }

            var thickness = panel.Thickness;

            var lamello = new CBaseLamello();

            // A preset machine id replaces the slot's own GuIdCode. Either way, the final id is
            // written back to the parameter, so the parameter records which slot it produced.
            if (!string.IsNullOrEmpty(param.MachineId))
            {
                lamello.GuIdCode = param.MachineId;
            }

            param.MachineId = lamello.GuIdCode;
            // Length, width, depth (from MaxDepth) and jumping distance come from the active set
            // chosen above; the tool comes from the parameter itself.
            lamello.Length = createParam.Length;
            lamello.Depth = createParam.MaxDepth;
            lamello.Width = createParam.Width;
            lamello.JumpingDistance = createParam.JumpingDistance;
            lamello.ToolNo = param.ToolNo;

            // Main parent and direct parent are the same code, so all slots from one call sit side
            // by side under one group.
            lamello.ParentMainGuIdCode = parentCode;
            lamello.ParentGuIdCode = parentCode;

            lamello.ParamSourceObj = lamelloParamSource;
            lamello.MachineStyle = MachineStyleEnum.Mill;
            //锁板参数
            lamello.ParamObj = param;
            lamello.BindParentCamObj = true;

            if (!string.IsNullOrEmpty(param.ToolNo))
            {
                lamello.ToolsList.Add(param.ToolNo);
            }

            lamello.OperatePlane = param.CurFace;
            // offsetX and offsetY are read only in the branch where Direction differs from
            // CurFace. Top/bottom slots take XOffset and YOffset directly. Edge slots put
            // SideOffset into X for LeftFront/RightBack faces and into Y for LeftFace/RightFace
            // faces. A picked edge leaves both at 0.
            double offsetX = 0, offsetY = 0;

            if (param.IsCreateFrontOrBack)
            {
                offsetX = param.XOffset;
                offsetY = param.YOffset;
            }
            else if (!param.IsHypotenuseCustomize)
            {
                if (lamello.OperatePlane == OperatePlaneFlags.LeftFront ||
                    lamello.OperatePlane == OperatePlaneFlags.RightBack)
                {
                    offsetX = param.SideOffset;
                }
                else if (lamello.OperatePlane == OperatePlaneFlags.LeftFace ||
                         lamello.OperatePlane == OperatePlaneFlags.RightFace)
                {
                    offsetY = param.SideOffset;
                }
            }

            // The center starts at the origin. Each branch below sets only the coordinates it
            // determines, and Z is set afterwards.
            lamello.CenterPoint = new Vector3();
            if (param.IsHypotenuseCustomize)
            {
                if (param.HypotenuseStartEndPoint == null)
                {
                    return null;
                }

                // The outline's winding decides which side of the picked edge the normal points
                // to. isClockWise holds the result of IsPolygonAntiClockWise and is passed on
                // either unchanged or flipped.
                var plistOriginal = panel.Vertexes.Select(p => p.Position).ToList();
                bool isClockWise = GeoMathUtil.IsPolygonAntiClockWise(plistOriginal);
                var start = param.HypotenuseStartEndPoint.Item1;
                var end = param.HypotenuseStartEndPoint.Item2;
                bool? isFirstTwo = null;
                // The start and end points must match an adjacent vertex pair within 0.1, in
                // either order. The closing edge from the last vertex back to the first is tested
                // as well.
                for (int i = 0; i < plistOriginal.Count; i++)
                {
                    if (Vector2.Distance(start, plistOriginal[i]) < 0.1 &&
                        Vector2.Distance(end, plistOriginal[(i + 1) % plistOriginal.Count]) < 0.1)
                    {
                        isFirstTwo = true;
                        break;
                    }

                    if (Vector2.Distance(start, plistOriginal[(i + 1) % plistOriginal.Count]) < 0.1 &&
                        Vector2.Distance(end, plistOriginal[i]) < 0.1)
                    {
                        isFirstTwo = false;
                        break;
                    }
                }

                // If no adjacent vertex pair matches, the picked points are not an outline edge,
                // and no slot is made.
                if (isFirstTwo == null)
                {
                    return null;
                }

                // When the picked points run against the vertex order (end matches vertex i, start
                // matches vertex i+1), the winding flag is inverted before the perpendicular of
                // start→end is taken.
                if (isFirstTwo == false)
                {
                    isClockWise = !isClockWise;
                }

                lamello.IsHypotenuseCustomize = true;
                // HypotenuseVector is reused later to shift oblique slots and both kinds of holes
                // along this normal.
                lamello.HypotenuseVector = GeoMathUtil.GetPerpendicularVector(start, end, isClockWise);

                //如果未选择反面，则距离设置按照顺时针方向来；相反，按照逆时针方向
                Vector2 points;
                // Up positions are measured from start toward end, and down positions from end
                // back toward start. On a 600-long edge, DistanceXUp 100 and DistanceXDown 100
                // land 100 from each end.
                if (!param.isDownPos)
                {
                    points = GeoMathUtil.GetPointOnLine(start, end, param.DistanceXUp);
                }
                else
                {
                    points = GeoMathUtil.GetPointOnLine(end, start, param.DistanceXDown);
                }

                lamello.CenterPoint.X = points.X;
                lamello.CenterPoint.Y = points.Y;
            }
            else
            {
                //面和方向相同 不管朝左下朝右上
                if (param.Direction == param.CurFace &&
                    (param.Direction == OperatePlaneFlags.LeftFront ||
                     param.Direction == OperatePlaneFlags.RightBack ||
                     param.Direction == OperatePlaneFlags.LeftFace ||
                     param.Direction == OperatePlaneFlags.RightFace))
                {
                    // Here face equals direction on one of the four edges. The slot sits exactly
                    // on that edge (MinY, MaxY, MinX or MaxX) with no inward offset, and the arrow
                    // face then sets the position along the edge.
                    if (param.Direction == OperatePlaneFlags.LeftFront)
                    {
                        lamello.CenterPoint.Y = panel.MinY;
                    }
                    else if (param.Direction == OperatePlaneFlags.RightBack)
                    {
                        lamello.CenterPoint.Y = panel.MaxY;
                    }
                    else if (param.Direction == OperatePlaneFlags.LeftFace)
                    {
                        lamello.CenterPoint.X = panel.MinX;
                    }
                    else if (param.Direction == OperatePlaneFlags.RightFace)
                    {
                        lamello.CenterPoint.X = panel.MaxX;
                    }

                    // ArrowFace picks the side the along-edge distance is measured from, and
                    // isDownPos switches to the opposite side. For a panel spanning X 0..800,
                    // LeftFace with DistanceXUp 100 gives X 100, and a down position with
                    // DistanceXDown 100 gives X 700. RightFace mirrors this.
                    if (param.ArrowFace == OperatePlaneFlags.LeftFront)
                    {
                        if (!param.isDownPos)
                        {
                            lamello.CenterPoint.Y = panel.MinY + param.DistanceXUp;
                        }
                        else
                        {
                            lamello.CenterPoint.Y = panel.MaxY - param.DistanceXDown;
                        }
                    }
                    else if (param.ArrowFace == OperatePlaneFlags.RightBack)
                    {
                        if (!param.isDownPos)
                        {
                            lamello.CenterPoint.Y = panel.MaxY - param.DistanceXUp;
                        }
                        else
                        {
                            lamello.CenterPoint.Y = panel.MinY + param.DistanceXDown;
                        }
                    }
                    else if (param.ArrowFace == OperatePlaneFlags.LeftFace)
                    {
                        if (!param.isDownPos)
                        {
                            lamello.CenterPoint.X = panel.MinX + param.DistanceXUp;
                        }
                        else
                        {
                            lamello.CenterPoint.X = panel.MaxX - param.DistanceXDown;
                        }
                    }
                    else if (param.ArrowFace == OperatePlaneFlags.RightFace)
                    {
                        if (!param.isDownPos)
                        {
                            lamello.CenterPoint.X = panel.MaxX - param.DistanceXUp;
                        }
                        else
                        {
                            lamello.CenterPoint.X = panel.MinX + param.DistanceXDown;
                        }
                    }
                }
                else
                {
                    //不相同的面和方向
                    if (param.Direction == OperatePlaneFlags.LeftFront)
                    {
                        // Here face and direction differ. The edge coordinate is the side named by
                        // Direction plus offsetY or offsetX, subtracted for the MaxY and MaxX
                        // sides. The arrow face then sets the along-edge position by the same
                        // rules as above.
                        lamello.CenterPoint.Y = panel.MinY + offsetY;
                    }
                    else if (param.Direction == OperatePlaneFlags.RightBack)
                    {
                        lamello.CenterPoint.Y = panel.MaxY - offsetY;
                    }
                    else if (param.Direction == OperatePlaneFlags.LeftFace)
                    {
                        lamello.CenterPoint.X = panel.MinX + offsetX;
                    }
                    else if (param.Direction == OperatePlaneFlags.RightFace)
                    {
                        lamello.CenterPoint.X = panel.MaxX - offsetX;
                    }

                    if (param.ArrowFace == OperatePlaneFlags.LeftFront)
                    {
                        if (!param.isDownPos)
                        {
                            lamello.CenterPoint.Y = panel.MinY + param.DistanceXUp;
                        }
                        else
                        {
                            lamello.CenterPoint.Y = panel.MaxY - param.DistanceXDown;
                        }
                    }
                    else if (param.ArrowFace == OperatePlaneFlags.RightBack)
                    {
                        if (!param.isDownPos)
                        {
                            lamello.CenterPoint.Y = panel.MaxY - param.DistanceXUp;
                        }
                        else
                        {
                            lamello.CenterPoint.Y = panel.MinY + param.DistanceXDown;
                        }
                    }
                    else if (param.ArrowFace == OperatePlaneFlags.LeftFace)
                    {
                        if (!param.isDownPos)
                        {
                            lamello.CenterPoint.X = panel.MinX + param.DistanceXUp;
                        }
                        else
                        {
                            lamello.CenterPoint.X = panel.MaxX - param.DistanceXDown;
                        }
                    }
                    else if (param.ArrowFace == OperatePlaneFlags.RightFace)
                    {
                        if (!param.isDownPos)
                        {
                            lamello.CenterPoint.X = panel.MaxX - param.DistanceXUp;
                        }
                        else
                        {
                            lamello.CenterPoint.X = panel.MinX + param.DistanceXDown;
                        }
                    }
                }
            }


            // A parameter marked not to be processed gives the slot ConfigA0NotWill; otherwise the
            // slot keeps its default status.
            lamello.ProcessStatus = param.IsProcess ? lamello.ProcessStatus : ProcessFlags.ConfigA0NotWill;


            if (param.IsCreateFrontOrBack)
            {
                // Top/bottom slots get a lying direction (LamelloLong when IsDirX) and sit on the
                // face surface. With a positive thickness, Z is the thickness on the top face and
                // 0 otherwise. With a non-positive thickness, the bottom face gets 0 and any other
                // face gets the thickness value.
                lamello.Direction = param.IsDirX ? LamelloDirType.LamelloLong : LamelloDirType.LamelloShort;

                if (thickness > 0)
                {
                    lamello.CenterPoint.Z = param.CurFace == OperatePlaneFlags.UpFace ? thickness : 0;
                }
                else
                {
                    lamello.CenterPoint.Z = param.CurFace == OperatePlaneFlags.DownFace ? 0 : thickness;
                }
            }
            else
            {
                // Edge slots take their height from ZCoor. With DownFace as datum, Z is thickness
                // − ZCoor, so thickness 18 and ZCoor 8 give 10; otherwise Z is 8.
                if (param.ZDirDatumFace == OperatePlaneFlags.DownFace)
                {
                    lamello.CenterPoint.Z = thickness - param.ZCoor;
                }
                else
                {
                    lamello.CenterPoint.Z = param.ZCoor;
                }

                if (param.IsOblique)
                {
                
                    // Oblique slots are moved sideways by ZCoor − ObliqueSurfaceHeight: along the
                    // picked-edge normal, or by +Y, −Y, +X or −X for LeftFront, RightBack,
                    // LeftFace or RightFace. With ZCoor 8 and height 3 the shift is 5. The datum
                    // only changes ObliqueFace; the shift is the same in both branches.
                    lamello.ObliqueSurfaceHeight = param.ObliqueSurfaceHeight;
                    if (param.ZDirDatumFace == OperatePlaneFlags.DownFace)
                    {
                        lamello.ObliqueFace = OperatePlaneFlags.DownFace;
                        if (param.IsHypotenuseCustomize)
                        {
                            lamello.CenterPoint.X += (param.ZCoor - param.ObliqueSurfaceHeight) *
                                                     lamello.HypotenuseVector.X;
                            lamello.CenterPoint.Y += (param.ZCoor - param.ObliqueSurfaceHeight) *
                                                     lamello.HypotenuseVector.Y;
                        }
                        else
                        {
                            // Faces other than the four edges match no case and are not shifted.
                            switch (lamello.OperatePlane)
                            {
                                case OperatePlaneFlags.LeftFront:
                                    lamello.CenterPoint.Y += param.ZCoor - param.ObliqueSurfaceHeight;
                                    break;
                                case OperatePlaneFlags.RightBack:
                                    lamello.CenterPoint.Y -= param.ZCoor - param.ObliqueSurfaceHeight;
                                    break;
                                case OperatePlaneFlags.LeftFace:
                                    lamello.CenterPoint.X += param.ZCoor - param.ObliqueSurfaceHeight;
                                    break;
                                case OperatePlaneFlags.RightFace:
                                    lamello.CenterPoint.X -= param.ZCoor - param.ObliqueSurfaceHeight;
                                    break;
                            }
                        }
                    }
                    else
                    {
                        lamello.ObliqueFace = OperatePlaneFlags.UpFace;
                        if (param.IsHypotenuseCustomize)
                        {
                            lamello.CenterPoint.X += (param.ZCoor - param.ObliqueSurfaceHeight) *
                                                     lamello.HypotenuseVector.X;
                            lamello.CenterPoint.Y += (param.ZCoor - param.ObliqueSurfaceHeight) *
                                                     lamello.HypotenuseVector.Y;
                        }
                        else
                        {
                            switch (lamello.OperatePlane)
                            {
                                case OperatePlaneFlags.LeftFront:
                                    lamello.CenterPoint.Y += param.ZCoor - param.ObliqueSurfaceHeight;
                                    break;
                                case OperatePlaneFlags.RightBack:
                                    lamello.CenterPoint.Y -= param.ZCoor - param.ObliqueSurfaceHeight;
                                    break;
                                case OperatePlaneFlags.LeftFace:
                                    lamello.CenterPoint.X += param.ZCoor - param.ObliqueSurfaceHeight;
                                    break;
                                case OperatePlaneFlags.RightFace:
                                    lamello.CenterPoint.X -= param.ZCoor - param.ObliqueSurfaceHeight;
                                    break;
                            }
                        }
                    }
                }
            }

            return lamello;
        }


        //获取与锁板 对应的斜孔
        private static CBaseObliqueHole GetObliqueHoleForLamello(GlobalProcessParamUtil paramStation,
            CBasePanel panel,
            LamelloParam param, CBaseLamello lamello)
        {
            // Builds the angled hole that meets an oblique slot, starting from the slot's center,
            // parent code and normal. It takes ObliqueHoleMachineId as its id when one is set, and
            // writes its final id back to the parameter.
            var holeObl = new CBaseObliqueHole();
            holeObl.HoleType = HoleTypeFlags.None;

            if (!string.IsNullOrEmpty(param.ObliqueHoleMachineId))
            {
                holeObl.GuIdCode = param.ObliqueHoleMachineId;
            }

            param.ObliqueHoleMachineId = holeObl.GuIdCode;

            //锁板的位置面
            var camFaceLamello = lamello.OperatePlane;
            //直接获取锁板中心点 坐标根据孔边离孔绝对中心高度来计算 这里是圆形孔 直接这么计算
            var pos = lamello.CenterPoint;

            // The hole joins the slot's group: its parent, main parent and related id are all the
            // slot's parent code, and its source type marks it as coming from a lamello parameter.
            var parentCode = lamello.ParentGuIdCode;

            holeObl.ParentMainGuIdCode = parentCode;
            holeObl.BindParentCamObj = true;
            holeObl.ParentGuIdCode = parentCode;
            holeObl.RelatedId = parentCode;
            holeObl.MachineStyle = MachineStyleEnum.ObliqueHole;
            holeObl.ParentSourceType = CamObjectType.LamelloParam;
            holeObl.CenterPoint = pos;
            holeObl.Diameter = param.HoleDiameter;
            holeObl.ProcessStatus = param.IsProcess ? holeObl.ProcessStatus : ProcessFlags.ConfigA0NotWill;

            //设定面
            if (param.HoleType == 1)
            {
                // HoleType 1 drills from the top face, entering at Z = thickness (0 for a
                // non-positive thickness). Any other non-zero type drills from the bottom face, at
                // Z 0 (or −thickness).
                holeObl.OperatePlane = OperatePlaneFlags.UpFace;
                holeObl.CenterPoint.Z = panel.Thickness > 0 ? panel.Thickness : 0;
            }
            else
            {
                holeObl.OperatePlane = OperatePlaneFlags.DownFace;
                holeObl.CenterPoint.Z = panel.Thickness > 0 ? 0 : -panel.Thickness;
            }

            //深度=(板厚-孔离板面距离)*1.414+偏移距离
            holeObl.Depth = (panel.Thickness - param.ZCoor) * Math.Sqrt(2) + param.Custom.HoleOffset;

            //孔和锁板另外一个平面中心的偏移量 偏移后通过算取工艺库中锁孔的徐振度算出锁板与孔边的距离
            if (param.IsHypotenuseCustomize)
            {
                // The depth set above is (thickness − ZCoor)·√2 + HoleOffset; thickness 18, ZCoor
                // 8 and HoleOffset 2 give about 16.14. The entry point is then moved horizontally
                // by HoleOffset·√2 + (thickness − ZCoor), here about 12.83, along the slot's
                // normal.
                holeObl.IsHypotenuseCustomize = true;
                holeObl.CenterPoint.Y += (param.Custom.HoleOffset * Math.Sqrt(2) + (panel.Thickness - param.ZCoor)) *
                                         lamello.HypotenuseVector.Y;
                holeObl.CenterPoint.X += (param.Custom.HoleOffset * Math.Sqrt(2) + (panel.Thickness - param.ZCoor)) *
                                         lamello.HypotenuseVector.X;
                holeObl.HypotenuseVector = lamello.HypotenuseVector;
            }
            else
            {
                // On outline edges the entry point moves along one axis, and the hole is given the
                // opposite face as its ObliqueFace: LeftFront moves +Y and gets RightBack,
                // RightBack moves −Y and gets LeftFront, LeftFace moves +X and gets RightFace,
                // RightFace moves −X and gets LeftFace.
                if (camFaceLamello == OperatePlaneFlags.LeftFront)
                {
                    holeObl.CenterPoint.Y += param.Custom.HoleOffset * Math.Sqrt(2) + (panel.Thickness - param.ZCoor);
                    holeObl.ObliqueFace = OperatePlaneFlags.RightBack;
                }
                else if (camFaceLamello == OperatePlaneFlags.RightBack)
                {
                    holeObl.CenterPoint.Y -= param.Custom.HoleOffset * Math.Sqrt(2) + (panel.Thickness - param.ZCoor);
                    holeObl.ObliqueFace = OperatePlaneFlags.LeftFront;
                }
                else if (camFaceLamello == OperatePlaneFlags.LeftFace)
                {
                    holeObl.CenterPoint.X += param.Custom.HoleOffset * Math.Sqrt(2) + (panel.Thickness - param.ZCoor);
                    holeObl.ObliqueFace = OperatePlaneFlags.RightFace;
                }
                else if (camFaceLamello == OperatePlaneFlags.RightFace)
                {
                    holeObl.CenterPoint.X -= param.Custom.HoleOffset * Math.Sqrt(2) + (panel.Thickness - param.ZCoor);
                    holeObl.ObliqueFace = OperatePlaneFlags.LeftFace;
                }
            }

            //注意:机床类型为门板Wall的情况
            if (DeviceTypeHelper.IsDoorWallDevice(paramStation.DeviceTypeAll))
            {
                // When IsDoorWallDevice is true, an explicit ToolNoForLockHole wins. Otherwise the
                // tool comes from the comma-separated ObliqueHoleToolNumber, indexed by
                // ObliqueFace (LeftFront 0, RightBack 1, LeftFace 2, RightFace 3) and prefixed
                // with T. With "3,4,5,6" and ObliqueFace RightBack this gives T4.
                if (!string.IsNullOrEmpty(param.ToolNoForLockHole))
                {
                    holeObl.ToolNo = param.ToolNoForLockHole;
                }
                else
                {
                    var toolLst = paramStation.ObliqueHoleToolNumber.Split(',').ToList();
                    //给予刀具默认值
                    var toolDefault = "T";
                    switch (holeObl.ObliqueFace)
                    {
                        case OperatePlaneFlags.LeftFront:
                            if (toolLst.Count > 0)
                            {
                                toolDefault += toolLst[0];
                            }

                            break;
                        case OperatePlaneFlags.RightBack:
                            if (toolLst.Count > 1)
                            {
                                toolDefault += toolLst[1];
                            }

                            break;
                        case OperatePlaneFlags.LeftFace:
                            if (toolLst.Count > 2)
                            {
                                toolDefault += toolLst[2];
                            }

                            break;
                        case OperatePlaneFlags.RightFace:
                            if (toolLst.Count > 3)
                            {
                                toolDefault += toolLst[3];
                            }

                            break;
                    }

                    // A bare "T" (entry missing or empty, or any other face) or "T0" means no
                    // tool, so ToolNo is left empty.
                    holeObl.ToolNo = toolDefault.Length > 1 && toolDefault != "T0" ? toolDefault : string.Empty;
                }
            }
            else if (DeviceTypeHelper.IsPTPAndDoorWallDevice(paramStation.DeviceTypeAll))
            {
                // For IsPTPAndDoorWallDevice only an explicit ToolNoForLockHole is set. Any other
                // device leaves ToolNo untouched.
                if (!string.IsNullOrEmpty(param.ToolNoForLockHole))
                {
                    holeObl.ToolNo = param.ToolNoForLockHole;
                }
            }

            return holeObl;
        }


        //获取与锁板对应的孔
        private static CBaseHole GetHoleForLamello(GlobalProcessParamUtil paramStation, CBasePanel panel,
            LamelloParam param, CBaseLamello lamello)
        {
            // Builds the straight hole for a slot. Id, grouping and status work as for the oblique
            // hole, but this hole is drilled vertically from the top or bottom face and offset
            // only by HoleOffset.
            var hole = new CBaseHole();
            hole.HoleType = HoleTypeFlags.None;

            if (!string.IsNullOrEmpty(param.HoleMachineId))
            {
                hole.GuIdCode = param.HoleMachineId;
            }

            param.HoleMachineId = hole.GuIdCode;

            //锁板的位置面
            var camFaceLamello = lamello.OperatePlane;
            //直接获取锁板中心点 坐标根据孔边离孔绝对中心高度来计算 这里是圆形孔 直接这么计算
            var pos = lamello.CenterPoint;

            var parentCode = lamello.ParentGuIdCode;

            hole.ParentGuIdCode = parentCode;
            hole.RelatedId = parentCode;
            hole.BindParentCamObj = true;
            hole.ParentMainGuIdCode = parentCode;
            hole.MachineStyle = MachineStyleEnum.Hole;
            hole.ParentSourceType = CamObjectType.LamelloParam;
            hole.CenterPoint = pos;
            hole.Diameter = param.HoleDiameter;

            hole.ProcessStatus = param.IsProcess ? hole.ProcessStatus : ProcessFlags.ConfigA0NotWill;

            //设定面
            if (param.HoleType == 1)
            {
                // Depth runs from the chosen face to the slot's height ZCoor: thickness 18 and
                // ZCoor 8 give 10 from the top and 8 from the bottom. With a non-positive
                // thickness the depths become −ZCoor and ZCoor − thickness.
                hole.OperatePlane = OperatePlaneFlags.UpFace;
                hole.Depth = panel.Thickness > 0 ? panel.Thickness - param.ZCoor : -param.ZCoor;
                hole.CenterPoint.Z = panel.Thickness > 0 ? panel.Thickness : 0;
            }
            else
            {
                hole.OperatePlane = OperatePlaneFlags.DownFace;
                hole.Depth = panel.Thickness > 0 ? param.ZCoor : param.ZCoor - panel.Thickness;
                hole.CenterPoint.Z = panel.Thickness > 0 ? 0 : -panel.Thickness;
            }

            //孔和锁板另外一个平面中心的偏移量 偏移后通过算取工艺库中锁孔的徐振度算出锁板与孔边的距离
            if (param.IsHypotenuseCustomize)
            {
                // On a picked edge the hole moves HoleOffset along the slot's normal; a normal of
                // (0,1) and an offset of 5 move it +5 in Y.
                hole.CenterPoint.Y += param.Custom.HoleOffset * lamello.HypotenuseVector.Y;
                hole.CenterPoint.X += param.Custom.HoleOffset * lamello.HypotenuseVector.X;
            }
            else
            {
                // On outline edges the shift is +Y, −Y, +X or −X for LeftFront, RightBack,
                // LeftFace or RightFace, matching the oblique case. Other faces are not shifted.
                if (camFaceLamello == OperatePlaneFlags.LeftFront)
                {
                    hole.CenterPoint.Y += param.Custom.HoleOffset;
                }
                else if (camFaceLamello == OperatePlaneFlags.RightBack)
                {
                    hole.CenterPoint.Y -= param.Custom.HoleOffset;
                }
                else if (camFaceLamello == OperatePlaneFlags.LeftFace)
                {
                    hole.CenterPoint.X += param.Custom.HoleOffset;
                }
                else if (camFaceLamello == OperatePlaneFlags.RightFace)
                {
                    hole.CenterPoint.X -= param.Custom.HoleOffset;
                }
            }

            //注意:机床类型为门板Wall的情况
            if (DeviceTypeHelper.IsDoorWallDevice(paramStation.DeviceTypeAll))
            {
                // When IsDoorWallDevice is true, the tool is always marked as set: either the
                // explicit ToolNoForLockHole, or "T" plus LamelloHoleToolNumber. "T" or "T0" is
                // turned into an empty tool, yet IsSetTool is still true. Other devices set a tool
                // only when one is given explicitly.
                if (!string.IsNullOrEmpty(param.ToolNoForLockHole))
                {
                    hole.ToolNo = param.ToolNoForLockHole;
                    hole.IsSetTool = true;
                }
                else
                {
                    var toolDefault = "T" + paramStation.LamelloHoleToolNumber;
                    hole.ToolNo = toolDefault.Length > 1 && toolDefault != "T0" ? toolDefault : string.Empty;
                    hole.IsSetTool = true;
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(param.ToolNoForLockHole))
                {
                    hole.ToolNo = param.ToolNoForLockHole;
                    hole.IsSetTool = true;
                }
            }

            return hole;
        }

        /// <summary>
        /// 锁板是否在区域内
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="lamello"></param>
        /// <returns></returns>
        public static bool IsLamelloInPlane(CBasePanel panel, CBaseLamello lamello)
        {
            // Tests whether a slot fits the panel by checking two opposite corners of its box,
            // center ± half extents, with GeoMapHelper for the slot's face; both corners must
            // pass. Faces not handled below keep zero extents, so for them only the center point
            // is tested.
            var ps = new List<Vector3>();

            var halfD = new Vector3(0, 0, 0);
            //按照水平位置来分析判断
            if (lamello.OperatePlane == OperatePlaneFlags.UpFace ||
                lamello.OperatePlane == OperatePlaneFlags.DownFace)
            {
                // On top/bottom faces, LamelloLong puts the length along X and the width along Y;
                // any other direction swaps them. On the four edges the width runs along Z.
                if (lamello.Direction == LamelloDirType.LamelloLong)
                {
                    halfD.X = lamello.Length / 2;
                    halfD.Y = lamello.Width / 2;
                }
                else
                {
                    halfD.X = lamello.Width / 2;
                    halfD.Y = lamello.Length / 2;
                }
            }
            else if (lamello.OperatePlane == OperatePlaneFlags.LeftFront ||
                     lamello.OperatePlane == OperatePlaneFlags.RightBack)
            {
                halfD.X = lamello.Length / 2;
                halfD.Z = lamello.Width / 2;
            }
            else if (lamello.OperatePlane == OperatePlaneFlags.LeftFace ||
                     lamello.OperatePlane == OperatePlaneFlags.RightFace)
            {
                halfD.Y = lamello.Length / 2;
                halfD.Z = lamello.Width / 2;
            }

            // A slot 50 long and 4 wide on LeftFront, centered at (100, 0, 9), is tested at (125,
            // 0, 11) and (75, 0, 7).
            ps.Add(lamello.CenterPoint + halfD);
            ps.Add(lamello.CenterPoint - halfD);
            var isIn = true;
            foreach (var p in ps)
            {
                if (!GeoMapHelper.IsPtFInActualPlaneXY(panel, p, lamello.OperatePlane))
                {
                    isIn = false;
                    break;
                }
            }

            return isIn;
        }
    }
}
