/*
 * Turns one milling outline into the ordered list of tool positions, each tagged with a speed
 * type, for a single tool on a panel. It first decides which side of the panel is cut and offsets
 * the outline by the tool radius through GeoMathUtil. For pockets it also builds a zig-zag
 * clearing path: scan lines are intersected with an offset boundary and joined along it. It then
 * repeats the paths for every depth layer, reversing them on alternate layers, and stitches the
 * layer segments together with lift-and-move points. Finally it adds pocket extension points,
 * reverse-side end points and contour speeds. The caller's millingVertexs list is changed in place
 * (reversed, trimmed and extended), and a class-level flag is consumed on each call.
 */
using netCore.Enum;
using netCore.IDataIO;
using netCore.IDeviceIO;
using netCore.Model;
using System;
using System.Collections.Generic;
using netDxf;
using System.Linq;
using netHoleLib.Util;
using netCore.netMap;
using netModel;
using netModel.Dto;
using netModel.DAO.MoldDAO.PanelData;
using netToolLib;
using netModel.Tool;
using netModel.Enum;
using netHole;
using netHoleModel;
using System.Drawing;
using netModel.netG;
using netG;
using netDxf.Entities;
using netModel.Model;
using netCore.Log;
using NceCrcHelper;
using static NceCrcHelper.NceCrcApi;
using netCore.Vision;
using netCore.MachinePoints;
using netModel.DAO.MoldDAO.ToolDAO;

namespace netCore.Util
{
    public partial class DeviceHelper
    {
        /// <summary>
        /// Returns an empty list only when no segment produced any point. millingVertexs must be
        /// non-empty, because index 0 and Max/Min are taken from it before any check. A pocket
        /// outline is expected to be closed, and on the final corner/edge layer at least two
        /// vertices must remain after trimming.
        /// </summary>
        public static List<MachiningSpeedPoint> GetMillingMachiningPoints(List<Vector3> millingVertexs, ToolOffset toolOffset, bool isPocket, double depth, bool isCornerOrEdgeMilling, bool isSingleClamp, double panelMaxX, double panelMinX, double panelMaxY, double panelMinY, netCore.Model.GlobalProcessParamUtil paramStation, bool IsNeedReverse, bool CanReverse, double panelheight, bool isoutmilling, netToolLib.CTool machineTool, CamObjectType objSouceType, CBaseMilling baseMilling = null, ToolMachineFaceEnum machineFace = ToolMachineFaceEnum.face0)
        {
            // panelWidth/panelHeight are the X/Y extents of the panel; panelheight (lower-case h,
            // a parameter) is the thickness that every Z value below is built from, so the two
            // must not be swapped.
            double panelWidth = panelMaxX - panelMinX;
            double panelHeight = panelMaxY - panelMinY;
            Vector3 panelCenter = new Vector3((panelMaxX + panelMinX) / 2, (panelMaxY + panelMinY) / 2, 0);
            OperatePlaneFlags _operatePlane = machineTool.OperatePlane;
            // IsReverse starts true for every operate plane except 05 and 06.
            bool IsReverse = !(_operatePlane == OperatePlaneFlags.OperatePlane05 || _operatePlane == OperatePlaneFlags.OperatePlane06);
            // An explicit face overrides the plane: face0 keeps the plane-based value, face5
            // forces the non-reverse side, face6 also gives false, and any other face gives true.
            switch (machineFace)
            {
                case ToolMachineFaceEnum.face0:
                    break;
                case ToolMachineFaceEnum.face5:
                    IsReverse = false;
                    break;
                default:
                    IsReverse = machineFace != ToolMachineFaceEnum.face6;
                    break;
            }
            double safeDist = machineTool.SafeDist;
            double diameter = machineTool.Diameter;
            // For NC-data sources the diameter is reduced by a tiny fixed amount; every radius
            // offset, scan limit and distance test below uses this reduced value.
            if (objSouceType == CamObjectType.NcData)
            {
                diameter = diameter - 0.00009999999747378752;
            }
            bool isWorkAreaEdgeContain = false;
            List<Vector3> compensationMillCutPath = new List<Vector3>();
            List<Vector3> millingCenterPoint = new List<Vector3>();
            List<Vector3> pocketCutPath = new List<Vector3>();
            // A closed outline (first and last vertex within 0.1) counts as deep milling; this
            // flag is only used later to gate the leading-edge entry point.
            bool IsDeepMilling = Vector3.Distance(millingVertexs[0], millingVertexs[millingVertexs.Count - 1]) < 0.1;
            bool IsMillRotateForLongMilling = true;
            //针对铣坡口: 由于毛边余量为0, 会被判定为深铣. 但实际意义为非深铣, 需单独处理:不反转铣削列表
            if (isoutmilling && (paramStation.OutMillingMachingType == (int)netModel.Enum.MillingMachingType.SkinStyle4 || paramStation.OutMillingMachingType == (int)netModel.Enum.MillingMachingType.SkinStyle3 || paramStation.OutMillingMachingType == (int)netModel.Enum.MillingMachingType.SkinStyle2))
            {
                IsMillRotateForLongMilling = false;
            }
            else
            {
                IsMillRotateForLongMilling = CanReverse;
            }



            // Set for pockets further down; when still true at the end, extension points toward
            // the pocket box centre are added around the whole path.
            bool IsOpenRangeMilling = false; // 开区域铣
            // Offset side reused on the final corner/edge layer; it keeps CRC_LEFT unless the
            // pocket or outline branch below changes it.
            NceCrcHelper.NceCrcApi.crc_t crc = NceCrcHelper.NceCrcApi.crc_t.CRC_LEFT;

            bool IsPocketHasBigWidth = false;
            Vector3 pocketCenterCompensation = Vector3.NaN;

            // Bounding box of the outline, used both for the pocket scan limits and to test which
            // panel edges the pocket touches.
            double maxPocketX = millingVertexs.Max(p => p.X);
            double minPocketX = millingVertexs.Min(p => p.X);
            double maxPocketY = millingVertexs.Max(p => p.Y);
            double minPocketY = millingVertexs.Min(p => p.Y);

            if (isPocket)
            {
                bool poly = false;

                // 铣削必须逆时针同向  false顺时针 true逆时针
                if (!GeoMathUtil.IsPolygonAntiClockWise(millingVertexs))
                {
                    millingVertexs.Reverse();
                    poly = true;
                }

                //口袋补偿
                IsOpenRangeMilling = true;
                // Embedded-triangle and triangle-keyhole pockets skip the final extension points.
                if (baseMilling != null)
                {

                    if (baseMilling.MachineStyle == MachineStyleEnum.EmbeddedTriangle || baseMilling.MachineStyle == MachineStyleEnum.TriangleKeyHole)
                    {
                        IsOpenRangeMilling = false;
                    }

                }


                //计算口袋中心点compensation
                pocketCenterCompensation.X = (minPocketX + maxPocketX) * 0.5;
                pocketCenterCompensation.Y = (minPocketY + maxPocketY) * 0.5;

                // True only when the pocket's box stays at least 0.1 inside all four panel edges,
                // i.e. the pocket touches no edge.
                IsPocketHasBigWidth = maxPocketX < panelMaxX - 0.1 && minPocketX > panelMinX + 0.1 && maxPocketY < panelMaxY - 0.1 && minPocketY > panelMinY + 0.1;

                // IsYReverse picks the scan direction: true means horizontal lines stepping in Y,
                // false means vertical lines stepping in X. IsXAdd is the sign of the step along
                // whichever axis the lines advance on, and IsYAdd decides in which order the hits
                // on each line are kept.
                bool IsYReverse = false;
                bool IsXAdd = true;
                bool IsYAdd = true;

                // Oblique tools use horizontal lines when the pocket is wider than it is tall,
                // e.g. a 200 x 50 box gives IsYReverse true.
                if (machineTool.IsOblique)   // 斜刀
                {
                    IsYReverse = maxPocketX - minPocketX > maxPocketY - minPocketY;
                }
                else if (IsReverse)
                {
                    IsYReverse = true;
                    IsYAdd = minPocketX < panelMinX + 0.1;
                }
                else if (!IsPocketHasBigWidth && maxPocketX < panelMaxX - 0.1 && minPocketX > panelMinX + 0.1)
                {
                    IsYReverse = false;
                    IsYAdd = minPocketY < panelMinY + 0.1;

                }
                else if (!IsPocketHasBigWidth && maxPocketY < panelMaxY - 0.1 && minPocketY > panelMinY + 0.1)
                {
                    IsYAdd = minPocketX < panelMinX + 0.1;
                }
                else if (!IsPocketHasBigWidth)
                {
                    if (maxPocketX > panelMaxX - 0.1 && minPocketY < panelMinY + 0.1)
                    {
                        IsYAdd = false;
                    }
                    else if (maxPocketX > panelMaxX - 0.1 && maxPocketY > panelMaxY - 0.1)
                    {
                        IsXAdd = false;
                        IsYAdd = false;
                    }
                    else if (minPocketX < panelMinX + 0.1 && maxPocketY > panelMaxY - 0.1)
                    {
                        IsXAdd = false;
                    }
                }
                else
                {
                    if (objSouceType == CamObjectType.Door && IsReverse)
                    {
                        IsYReverse = false;
                    }
                    else
                    {
                        // Interior pocket: scan lines run along the longer side of the box.
                        IsYReverse = maxPocketX - minPocketX > maxPocketY - minPocketY;
                    }
                }


                List<Vector3> midLine = new List<Vector3>();
                List<Tuple<int, Vector2>> ListDic = new List<Tuple<int, Vector2>>();
                List<List<Tuple<int, Vector2>>> end = new List<List<Tuple<int, Vector2>>>();
                compensationMillCutPath = new List<Vector3>(); // 补偿后刀路
                millingCenterPoint = new List<Vector3>();      // 中心点刀路

                //口袋崩损 全加圆弧补偿
                crc_t cutMillToolCompensation = crc_t.CRC_LEFT;//中间交点径路//方向要与加工列表方向一致
                // Only an interior pocket takes the requested offset side; PathLine gives
                // CRC_ERROR, and pockets touching an edge keep CRC_LEFT.
                if (IsPocketHasBigWidth)
                {
                    switch (toolOffset)
                    {

                        case ToolOffset.LeftOffset:
                            cutMillToolCompensation = poly ? crc_t.CRC_RIGHT : crc_t.CRC_LEFT; break;
                        case ToolOffset.RightOffset:
                            cutMillToolCompensation = poly ? crc_t.CRC_LEFT : crc_t.CRC_RIGHT; break;
                        case ToolOffset.PathLine:
                            cutMillToolCompensation = crc_t.CRC_ERROR; break;
                    }
                }
                crc = cutMillToolCompensation;

                #region 向刀具方向偏置一个刀径//反向要铣削区域补偿//从定位到崩损区的最远距离到刀具中心线
                // With CRC_LEFT the scan boundary is pushed out by radius plus min(1, radius), so
                // it lies beyond the centre path. For diameter 6 that is 3 + 1 = 4, while the
                // centre path is offset by 3.
                if (cutMillToolCompensation == crc_t.CRC_LEFT)
                {
                    double distanceMinToMillDiameterRadius = diameter / 2.0 + Math.Min(1, diameter / 2.0);
                    compensationMillCutPath = GeoMathUtil.PoylinePtVsDoCrc(millingVertexs, cutMillToolCompensation, distanceMinToMillDiameterRadius);//崩损区域:谁偏置补偿圆弧
                    millingCenterPoint = GeoMathUtil.PoylinePtVsDoCrc(millingVertexs, cutMillToolCompensation, diameter / 2.0); //补偿刀路
                }
                else if (cutMillToolCompensation == crc_t.CRC_RIGHT)
                {
                    compensationMillCutPath = millingVertexs;
                    millingCenterPoint = GeoMathUtil.PoylinePtVsDoCrc(millingVertexs, cutMillToolCompensation, diameter / 2.0);
                }
                else
                {
                    compensationMillCutPath = GeoMathUtil.PoylinePtVsDoCrc(millingVertexs, crc_t.CRC_LEFT, diameter / 2.0);
                    millingCenterPoint = millingVertexs;
                }

                // Step between scan lines, taken from the diameter and SlotToolSpacing; it is
                // negated so that lines advance toward the lower coordinate when IsXAdd is false.
                double x = CommonPosUtil.GetCutLengthForDiameter(diameter, paramStation.SlotToolSpacing, false);

                if (!IsXAdd)
                {
                    x = -x;
                }

                //打圆OR正铣

                #region 【打圆】

                if (IsYReverse)  //X方向铣削, 刀路自底向上铣
                {
                    // Last allowed line position, one radius inside the far edge of the box; for
                    // maxPocketY 100 and diameter 6 this is 97.
                    double YMaxPocketY = IsXAdd ? maxPocketY - diameter / 2.0 : minPocketY + diameter / 2.0; //求出计算实际铣削最大边界

                    //相当于逆时针Y的开始位置,右加左减
                    Vector3 center = new Vector3(panelMinX - 100.0, IsXAdd ? minPocketY + diameter / 2.0 : maxPocketY - diameter / 2.0, 0);// panelMinX纯粹为了与铣削模块交点
                    Vector3 center2 = new Vector3(panelMaxX + 100.0, center.Y, 0);
                    //center.y 开始位置

                    center.Y += x;
                    center2.Y += x;
                    while (IsXAdd && center.Y < YMaxPocketY || !IsXAdd && center.Y > YMaxPocketY)
                    {
                        // 判断刀路与合并POLY的交点是否存在, 不存在加刀半径继续寻找
                        midLine = new List<Vector3> { center, center2 };
                        ListDic = GeoMathUtil.LineIntersect(compensationMillCutPath, midLine);

                        // When a line near the limit (within half a diameter of it) misses the
                        // boundary, it is retried at limit minus radius minus 0.1. With limit 97
                        // and diameter 6, a line at 95 with at most one hit is retried at 93.9.
                        if (ListDic.Count <= 1 && ((IsXAdd && center.Y < YMaxPocketY && (center.Y >= YMaxPocketY - diameter / 2.0)) || (!IsXAdd && center.Y > YMaxPocketY && (center.Y < YMaxPocketY + diameter / 2.0))))
                        {
                            Vector3 center3 = center;//这对点是最靠近 YMaxPocketY的那对点
                            Vector3 center4 = center2;
                            center3.Y = IsXAdd ? YMaxPocketY - diameter / 2.0 - 0.1 : YMaxPocketY + diameter / 2.0 + 0.1;
                            center4.Y = center3.Y;
                            midLine = new List<Vector3> { center3, center4 };
                            ListDic = GeoMathUtil.LineIntersect(compensationMillCutPath, midLine);
                        }

                        // Lines with fewer than two hits are dropped. The hits are ordered by X,
                        // ascending when IsYAdd and descending otherwise, so both ends of every
                        // kept line are consistent for the zig-zag.
                        if (ListDic.Count > 1)
                        {
                            if ((IsYAdd ? ListDic[0].Item2.X > ListDic[ListDic.Count - 1].Item2.X : ListDic[0].Item2.X < ListDic[ListDic.Count - 1].Item2.X))
                            {
                                ListDic.Reverse();
                            }
                            end.Add(ListDic);
                        }

                        center.Y += x;
                        center2.Y += x;
                    }
                }
                #endregion

                #region  【正铣】
                else
                {
                    // Mirror of the horizontal case: vertical lines advance in X between one
                    // radius inside each edge of the box.
                    double XMaxPocketX = IsXAdd ? maxPocketX - diameter / 2.0 : minPocketX + diameter / 2.0;
                    // IsXAdd:右。
                    Vector3 center = new Vector3(IsXAdd ? minPocketX + diameter / 2.0 : maxPocketX - diameter / 2.0, panelMinY - 100.0, 0);
                    Vector3 center2 = new Vector3(center.X, panelMaxY + 100.0, 0);

                    center.X += x;
                    center2.X += x;

                    while (IsXAdd && center.X < XMaxPocketX || !IsXAdd && center.X > XMaxPocketX)
                    {
                        // 判断刀路与合并POLY的交点是否存在, 不存在加刀半径继续寻找
                        midLine = new List<Vector3> { center, center2 };
                        ListDic = GeoMathUtil.LineIntersect(compensationMillCutPath, midLine);

                        // Same near-limit retry as the horizontal case, applied to X.
                        if (ListDic.Count <= 1 && ((IsXAdd && center.X < XMaxPocketX && (center.X >= XMaxPocketX - diameter / 2.0)) || (!IsXAdd && center.X > XMaxPocketX && (center.X < XMaxPocketX + diameter / 2.0))))
                        {

                            Vector3 center3 = center;//这对点是最靠近 XMaxPocketX的那对点
                            Vector3 center4 = center2;
                            center3.X = IsXAdd ? XMaxPocketX - diameter / 2.0 - 0.1 : XMaxPocketX + diameter / 2.0 + 0.1;
                            center4.X = center3.X;
                            midLine = new List<Vector3> { center3, center4 };
                            ListDic = GeoMathUtil.LineIntersect(compensationMillCutPath, midLine);


                        }

                        // Hits are ordered by Y, ascending when IsYAdd and descending otherwise.
                        if (ListDic.Count > 1)
                        {
                            if ((IsYAdd ? ListDic[0].Item2.Y > ListDic[ListDic.Count - 1].Item2.Y : ListDic[0].Item2.Y < ListDic[ListDic.Count - 1].Item2.Y))
                            {
                                ListDic.Reverse();
                            }
                            end.Add(ListDic);
                        }

                        center.X += x;
                        center2.X += x;

                    }
                }
                #endregion

                #region 【口袋刀路生成, 样条圆,另一个打圆或正铣边界】
                // A single kept line makes the whole clearing path its first two hits.
                if (end.Count == 1) // 口袋边空间特别大或几乎为正方形,所有样条点在一个边上
                {
                    // 边加刀路, 口袋方向与宽度无关
                    pocketCutPath.Add(new Vector3(end[0][0].Item2.X, end[0][0].Item2.Y, 0.0));
                    pocketCutPath.Add(new Vector3(end[0][1].Item2.X, end[0][1].Item2.Y, 0.0));
                }
                else if (end.Count > 1) // 口袋长宽差异大或欠缺 需加样条得到弧形工艺
                {
                    // Zig-zag: the path starts at hit [0] of the first line. Even steps follow the
                    // boundary from hit [1] of line i to hit [1] of line i+1, and odd steps from
                    // [0] to [0]. The last line contributes its free end. With three lines this
                    // gives L0[0], boundary L0[1] to L1[1], boundary L1[0] to L2[0], then L2[1].
                    // Hits beyond the first two on a line are not used.
                    for (int i = 0; i < end.Count - 1; i++)
                    {
                        // 首部加刀路, 口袋长宽无关
                        if (i == 0)
                        {
                            pocketCutPath.Add(new Vector3(end[i][0].Item2.X, end[i][0].Item2.Y, 0.0));
                        }

                        // 正反切算法外 口袋长宽无关
                        if (i % 2 == 0)
                        {
                            pocketCutPath.AddRange(GeoMathUtil.GetSplitPoints(compensationMillCutPath, end[i][1], end[i + 1][1], IsYReverse, IsXAdd));
                            if (i == end.Count - 2)
                            {
                                pocketCutPath.Add(new Vector3(end[i + 1][0].Item2.X, end[i + 1][0].Item2.Y, 0.0));
                            }
                        }
                        else
                        {
                            pocketCutPath.AddRange(GeoMathUtil.GetSplitPoints(compensationMillCutPath, end[i][0], end[i + 1][0], IsYReverse, IsXAdd));
                            if (i == end.Count - 2)
                            {
                                pocketCutPath.Add(new Vector3(end[i + 1][1].Item2.X, end[i + 1][1].Item2.Y, 0.0));
                            }
                        }
                    }
                }
                #endregion
            }
            else
            {
                // Open (non-pocket) outline: an optional reversal, with left/right swapped when
                // reversed so the offset stays on the same material side.
                if (IsNeedReverse)
                {
                    millingVertexs.Reverse();
                }

                NceCrcApi.crc_t crcTemp = NceCrcApi.crc_t.CRC_LEFT;
                switch (toolOffset)
                {
                    case ToolOffset.LeftOffset:
                        crcTemp = IsNeedReverse ? crc_t.CRC_RIGHT : crc_t.CRC_LEFT;
                        break;
                    case ToolOffset.RightOffset:
                        crcTemp = IsNeedReverse ? crc_t.CRC_LEFT : crc_t.CRC_RIGHT;
                        break;
                }
                crc = crcTemp;//方向要与加工列表方向一致
                //刀路不偏置, 因为模块主体铣完呢, 直接铣外部, 所以模块主体偏置减小误差
                millingCenterPoint = (toolOffset == ToolOffset.PathLine) ? millingVertexs : GeoMathUtil.PoylinePtVsDoCrc(millingVertexs, crcTemp, diameter / 2);
            }
            #endregion

            double accAmountDepth = 0;
            double config_cutDepth = 0;
            double config_additionalDepth = 0;
            // Extra depth past the panel is added only on the non-reverse side and only when the
            // cut reaches the full thickness; keyholes use their own value.
            if (IsReverse == false && depth >= panelheight)
            {
                config_additionalDepth = paramStation.AdditionalDepth;
                if (objSouceType == CamObjectType.KeyHole)
                {
                    config_additionalDepth = paramStation.AdditionalDepthKeyHole;
                }
            }
            //斜模块孔余量为0，否则过切
            if (IshypotenuseSideHole)
            {
                config_additionalDepth = 0;
                //只能用一次
                IshypotenuseSideHole = false;
            }

            config_cutDepth = CommonPosUtil.GetCutDepthForTool(machineTool, paramStation, IsReverse, isSingleClamp);//车削深度

            #region 所有分层深度的列表
            // Number of layers, e.g. depth 18 plus 0.5 extra with a 6 mm layer gives ceil(18.5 /
            // 6) = 4.
            int CutFreq = (int)Math.Ceiling((double)(depth + config_additionalDepth) / config_cutDepth);//多少次铣削 = 总深度 / 分层深度(ceil向上取正)

            List<MachiningSpeedPoint> machinePositionsSub = new List<MachiningSpeedPoint>();
            List<List<MachiningSpeedPoint>> machinePositions = new List<List<MachiningSpeedPoint>>();//每层的点集, 插进入
            List<MachiningSpeedPoint> machinePositionsSubIn = new List<MachiningSpeedPoint>();
            List<MachiningSpeedPoint> machinePositionsSubOut = new List<MachiningSpeedPoint>();
            List<MachiningSpeedPoint> machinePointArea = new List<MachiningSpeedPoint>();

            // Set only on the final layer of a skin-style-4 pocket that touches an edge; it makes
            // the two AREA points in machinePointArea go in front of all segments.
            bool canOneMillCHangLastFreqPos = false;//长铣新增逻辑

            // Cleared when a leading-edge point is inserted; that turns off the lift-and-move
            // transitions between all segments in the stitching loop, not just those of one layer.
            bool isNeedEntryPtForEvery = true;
            // Z of the previous layer, used to place the leading-edge point of later layers.
            double zCoorCache = 0;
            for (int i = 0; i < CutFreq; i++)
            {
                // Depth grows by one layer and is clamped to the total on the last pass; the
                // example above gives 6, 12, 18, 18.5.
                accAmountDepth += config_cutDepth;
                if (accAmountDepth > depth + config_additionalDepth)
                {
                    accAmountDepth = depth + config_additionalDepth;
                }
                // On plane 05 depth is measured down from the top face (panelheight minus depth),
                // otherwise up from Z 0.
                Vector3 zCoor = _operatePlane == OperatePlaneFlags.OperatePlane05 ? new Vector3(0, 0, panelheight - accAmountDepth) : new Vector3(0, 0, accAmountDepth);

                // zCoorXY always works out to the safe height outside the face being cut:
                // panelheight + safeDist on plane 05 and -safeDist otherwise, whatever the layer.
                Vector3 zCoorXY = _operatePlane == OperatePlaneFlags.OperatePlane05 ? new Vector3(0, 0, zCoor.Z + accAmountDepth + safeDist) : new Vector3(0, 0, zCoor.Z - accAmountDepth - safeDist);

                // An explicit face replaces the plane-based Z: face5 counts from the top, every
                // other face from Z 0.
                if (machineFace != ToolMachineFaceEnum.face0)
                {
                    zCoor = machineFace == ToolMachineFaceEnum.face5 ? new Vector3(0, 0, panelheight - accAmountDepth) : new Vector3(0, 0, accAmountDepth);
                    zCoorXY = machineFace == ToolMachineFaceEnum.face5 ? new Vector3(0, 0, zCoor.Z + accAmountDepth + safeDist) : new Vector3(0, 0, zCoor.Z - accAmountDepth - safeDist);
                }

                #region 求刀路列表
                if (isPocket)//内
                {
                    // Reverse-side pockets get a groove segment for this depth; the other side
                    // appends its edge segments straight into machinePositions. Both may set
                    // isWorkAreaEdgeContain, which later forces transitions and suppresses the
                    // leading extension point.
                    if (IsReverse)
                    {
                        List<MachiningSpeedPoint> groove = GetMillingPointsForEdgeSideAdd(millingVertexs, machineTool, accAmountDepth, panelHeight, ref isWorkAreaEdgeContain);

                        if (groove.Count > 0)
                        {
                            machinePositions.Add(groove);
                        }
                    }
                    else
                    {
                        ExcuteCloseEdgePosition(machinePositions, IsReverse, baseMilling, panelWidth, panelHeight, panelheight, millingVertexs, machineTool, panelMaxX, panelMinX, panelMaxY, panelMinY, accAmountDepth, ref isWorkAreaEdgeContain);
                    }

                    // From the second layer on, a point raised by UpHeightForLamination is
                    // appended after the last point of the previous segment. It goes toward +Z on
                    // plane 05 or face5 and toward -Z otherwise.
                    if (i > 0 && paramStation.UpHeightForLamination > 0)
                    {                        
                        Vector3 vector = _operatePlane == OperatePlaneFlags.OperatePlane05 ? new Vector3(0, 0, paramStation.UpHeightForLamination) : new Vector3(0, 0, -paramStation.UpHeightForLamination);
                        switch (machineFace)
                        {
                            case ToolMachineFaceEnum.face0:
                                break;
                            case ToolMachineFaceEnum.face5:
                                vector = new Vector3(0, 0, paramStation.UpHeightForLamination);
                                break;
                            default:
                                vector = new Vector3(0, 0, -paramStation.UpHeightForLamination);
                                break;
                        }
                        if (machinePositions.Count > 0 && machinePositions[machinePositions.Count - 1].Count > 0)
                        {
                            Vector3 preCoor = machinePositions[machinePositions.Count - 1][machinePositions[machinePositions.Count - 1].Count - 1].Point;
                            //多加了一次入点
                            machinePositions[machinePositions.Count - 1].Add(new MachiningSpeedPoint(preCoor + vector, SpeedType.CUT));
                        }

                    }
                    // Reversing the same list on every layer after the first makes layers 0, 2, 4
                    // run forward and layers 1, 3 run backward.
                    if (IsMillRotateForLongMilling)
                    {
                        if(i > 0)
                        {
                            //多次铣削内部刀路正反切只能有一次反切 0 1 2 3 0 ...
                            pocketCutPath.Reverse(); 
                        }
                         // 深铣只有先正后反才是正确的抵消
                    }

                    // The zig-zag at this layer's Z becomes its own segment; GetRange copies it
                    // because the working list is cleared and reused.
                    pocketCutPath.ForEach(p =>
                    {
                        machinePositionsSubIn.Add(new MachiningSpeedPoint(p + zCoor, SpeedType.CUT));
                    });

                    if (machinePositionsSubIn.Count > 0)
                    {
                        machinePositions.Add(machinePositionsSubIn.GetRange(0, machinePositionsSubIn.Count));
                        machinePositionsSubIn.Clear();
                    }



                    List<Vector3> pp = new List<Vector3>();
                    // The contour pass runs on every layer except the final layer of corner/edge
                    // milling, which uses the trimmed outline instead.
                    if (i < CutFreq - 1 || (i == CutFreq - 1 && !isCornerOrEdgeMilling))
                    {
                        int ppPos = -1;
                        // Start point: the end of the zig-zag, or the contour's own first point
                        // when there is no zig-zag.
                        Vector3 ppv = pocketCutPath.Count > 0 ? pocketCutPath[pocketCutPath.Count - 1] : millingCenterPoint[0];
                        double minDistance = double.MaxValue;
                        for (int i2 = 0; i2 < millingCenterPoint.Count; i2++)
                        {
                            double distance = Vector3.Distance(ppv, millingCenterPoint[i2]);
                            if (distance < minDistance)
                            {
                                minDistance = distance;
                                ppPos = i2;
                            }
                        }
                        // The closed contour is rotated to start at its vertex nearest that point.
                        // Index 0 is skipped on the wrap because it duplicates the last vertex.
                        // For P0..P4 with nearest P2 the result is P2, P3, P4, P1, P2.
                        for (int i2 = 0; i2 < millingCenterPoint.Count; i2++)
                        {
                            if (i2 >= ppPos)
                            {
                                pp.Add(millingCenterPoint[i2]);
                            }
                        }
                        for (int i2 = 0; i2 < millingCenterPoint.Count; i2++)
                        {
                            if (i2 > 0 && i2 <= ppPos)
                            {
                                pp.Add(millingCenterPoint[i2]);
                            }
                        }
                        pp.ForEach(p =>
                        {
                            machinePositionsSubIn.Add(new MachiningSpeedPoint(p + zCoor, SpeedType.CUT));
                        });
                        if (machinePositionsSubIn.Count > 0)
                        {
                            machinePositions.Add(machinePositionsSubIn.GetRange(0, machinePositionsSubIn.Count));
                            machinePositionsSubIn.Clear();
                        }
                    }
                    else
                    {
                        //避免拐角重合到交点
                        millingVertexs.RemoveAt(0);

                        if (Math.Abs(millingVertexs[0].X - panelMinX) < 0.1 && Math.Abs(millingVertexs[0].Y - panelMinY) < 0.1 ||
                        Math.Abs(millingVertexs[0].X - panelMaxX) < 0.1 && Math.Abs(millingVertexs[0].Y - panelMinY) < 0.1 ||
                        Math.Abs(millingVertexs[0].X - panelMaxX) < 0.1 && Math.Abs(millingVertexs[0].Y - panelMaxY) < 0.1 ||
                        Math.Abs(millingVertexs[0].X - panelMinX) < 0.1 && Math.Abs(millingVertexs[0].Y - panelMaxY) < 0.1)
                        {
                            millingVertexs.RemoveAt(0);
                        }

                        if (paramStation.OutMillingMachingType == (int)netModel.Enum.MillingMachingType.BreakSkin)
                        {
                            #region 拆刀位点 非3-5类型
                            //丢失最后一个点
                            pp.AddRange(millingVertexs);
                            // BreakSkin: the outline is offset by one radius on the side stored in
                            // crc, or used as is for PathLine.
                            pp = toolOffset == ToolOffset.PathLine ? millingVertexs : GeoMathUtil.PoylinePtVsDoCrc(millingVertexs, crc, diameter / 2);
                            pp.ForEach(p =>
                            {
                                machinePositionsSubOut.Add(new MachiningSpeedPoint(p + zCoor, SpeedType.CUT));
                            });

                            if (machinePositionsSubOut.Count > 0)
                            {
                                machinePositions.Add(machinePositionsSubOut.GetRange(0, machinePositionsSubOut.Count));
                                machinePositionsSubOut.Clear();
                            }

                            #endregion
                        }
                        else
                        {
                            #region 3-5拆刀位点 改变外部铣削轨迹解决最后一层毛刺问题  A拐角 B向长宽偏置刀半径加该刀一个余量距离

                            // Skin style 4 on an edge-touching pocket: the end and start of the
                            // offset outline become two AREA points, placed in front of all
                            // segments after the loop.
                            if (!IsPocketHasBigWidth && isPocket && paramStation.OutMillingMachingType == (int)netModel.Enum.MillingMachingType.SkinStyle4)
                            {
                                List<Vector3> offsetVertexs = GeoMathUtil.PoylinePtVsDoCrc(millingVertexs, crc, diameter / 2);
                                if (offsetVertexs.Count > 0)
                                {
                                    canOneMillCHangLastFreqPos = true;

                                    machinePointArea.Add(new MachiningSpeedPoint(new Vector3(offsetVertexs[offsetVertexs.Count - 1].X, offsetVertexs[offsetVertexs.Count - 1].Y, 0.0) + zCoor, SpeedType.AREA));
                                    machinePointArea.Add(new MachiningSpeedPoint(new Vector3(offsetVertexs[0].X, offsetVertexs[0].Y, 0.0) + zCoor, SpeedType.AREA));
                                }
                            }
                            // The first segment is extended past the old first point by 10. With
                            // P1 = (0,0) and P0 = (-5,0), the direction is (-1,0) and the length
                            // 15, so P0 becomes (-15,0).
                            Vector3 max = millingVertexs[1];
                            Vector3 min = millingVertexs[0];

                            Vector3 vdis = min - max;
                            vdis.Normalize();
                            // 这是安全量，可以使用任何正值
                            vdis = vdis * (Vector3.Distance(min, max) + 10);
                            min = max + vdis;
                            //修改 首点
                            millingVertexs[0] = min;

                            // The same 10 extension is applied past the last point, along the last
                            // segment.
                            max = millingVertexs[millingVertexs.Count - 2];
                            min = millingVertexs[millingVertexs.Count - 1];
                            vdis = min - max;
                            vdis.Normalize();
                            // 这是安全量，可以使用任何正值
                            vdis = vdis * (Vector3.Distance(min, max) + 10);
                            min = max + vdis;
                            //修改 尾点
                            millingVertexs[millingVertexs.Count - 1] = min;

                            // This path always uses the left offset, not crc.
                            List<Vector3> newmillingVertexs = GeoMathUtil.PoylinePtVsDoCrc(millingVertexs, crc_t.CRC_LEFT, diameter / 2);



                            // Skin style 3: X is tested against -panelWidth..0, and Y against
                            // 0..panelHeight or -panelHeight..0 depending on
                            // IsSidePressYLargerThanPawY. First point on a Y edge and last on an X
                            // edge keeps the order and stops alternation. The opposite case also
                            // stops alternation and reverses both lists.
                            if (paramStation.OutMillingMachingType == (int)netModel.Enum.MillingMachingType.SkinStyle3)//一柱无毛刺 前一板槽边多铣一个刀半径.7月18号洁:与3柱无毛刺效果一样, 且铣削出的工件不与机器接触更安全
                            {
                                double firstBiasBoarder = millingVertexs[0].Y;
                                double endBiasBoarder = millingVertexs[millingVertexs.Count - 1].Y;
                                double firstBiasBoarder2 = millingVertexs[0].X;
                                double endBiasBoarder2 = millingVertexs[millingVertexs.Count - 1].X;

                                if (((paramStation.IsSidePressYLargerThanPawY && (firstBiasBoarder > panelHeight - 0.1 || firstBiasBoarder < 0.1))
                                   || (!paramStation.IsSidePressYLargerThanPawY && (firstBiasBoarder < -panelHeight + 0.1 || firstBiasBoarder > -0.1)))
                                   && (endBiasBoarder2 < -panelWidth + 0.1 || endBiasBoarder2 > -0.1)) //第一个点在左右边界上
                                {
                                    IsMillRotateForLongMilling = false;
                                }
                                else if (firstBiasBoarder2 < -panelWidth + 0.1 || firstBiasBoarder2 > -0.1)
                                {
                                    if ((paramStation.IsSidePressYLargerThanPawY && (endBiasBoarder > panelHeight - 0.1 || endBiasBoarder < 0.1))
                                        || (!paramStation.IsSidePressYLargerThanPawY && (endBiasBoarder < -panelHeight + 0.1 || endBiasBoarder > -0.1))) //第一个点在上下边界上
                                    {
                                        IsMillRotateForLongMilling = false;

                                        //翻转多义线执行顺序
                                        millingVertexs.Reverse();
                                        newmillingVertexs.Reverse();
                                    }
                                }

                            }

                            // Otherwise the direction is chosen so that the path starts at the end
                            // nearer to where the zig-zag finished.
                            if (IsMillRotateForLongMilling) //首尾判定
                            {
                                Vector3 tempFirstPt = pocketCutPath.Count > 0 ? pocketCutPath[pocketCutPath.Count - 1] : newmillingVertexs[0];
                                //1:释放点在大边附近
                                if (Vector3.Distance(newmillingVertexs[0], tempFirstPt) > Vector3.Distance(newmillingVertexs[newmillingVertexs.Count - 1], tempFirstPt))
                                {
                                    //翻转多义线执行顺序
                                    millingVertexs.Reverse();
                                    newmillingVertexs.Reverse();
                                }
                            }
                            netModel.Enum.MillingMachingType millingMachingType = (netModel.Enum.MillingMachingType)paramStation.OutMillingMachingType;

                            // The skin helper appends to machinePositionsSubOut, using zCoor for
                            // cutting and zCoorXY as the safe height.
                            AddBrokenSkinStyle1Or2MachingPoints(newmillingVertexs, zCoor, zCoorXY, machinePositionsSubOut, panelMaxX, panelMinX, panelMaxY, panelMinY, panelWidth, panelHeight, panelCenter, paramStation, diameter, millingMachingType);

                            if (machinePositionsSubIn.Count > 0)
                            {
                                machinePositions.Add(machinePositionsSubIn.GetRange(0, machinePositionsSubIn.Count));
                                machinePositionsSubIn.Clear();
                            }
                            if (machinePositionsSubOut.Count > 0)
                            {
                                machinePositions.Add(machinePositionsSubOut.GetRange(0, machinePositionsSubOut.Count));
                                machinePositionsSubOut.Clear();
                            }

                            #endregion
                        }
                    }
                }
                else
                {
                    // 终轨迹由1反向开始
                    // 通过上层分层计数量与异侧边界交点的次数，如为奇偶是刀路是否顺，反逆置

                    if (i == 0 && paramStation.OutMillingMachingType == (int)netModel.Enum.MillingMachingType.SkinStyle3)//一柱无毛刺 前一板槽边多铣一个刀半径 
                    {
                        double firstBiasBoarder = Math.Abs(millingVertexs[0].Y);
                        double endBiasBoarder = Math.Abs(millingVertexs[millingVertexs.Count - 1].Y);
                        double firstBiasBoarder2 = Math.Abs(millingVertexs[0].X);
                        double endBiasBoarder2 = Math.Abs(millingVertexs[millingVertexs.Count - 1].X);

                        //第一个点在左右边界上
                        if (
                            (firstBiasBoarder > panelHeight - 0.1 && firstBiasBoarder < panelHeight + 0.1 || firstBiasBoarder > -0.1 && firstBiasBoarder < 0.1) && (endBiasBoarder2 > panelWidth - 0.1 && endBiasBoarder2 < panelWidth + 0.1 || endBiasBoarder2 > -0.1 && endBiasBoarder2 < 0.1)
                            )
                        {
                            IsMillRotateForLongMilling = false;
                        }
                        else if (
                                (firstBiasBoarder2 > panelWidth - 0.1 && firstBiasBoarder2 < panelWidth + 0.1 || firstBiasBoarder2 > -0.1 && firstBiasBoarder2 < 0.1) && (endBiasBoarder > panelHeight - 0.1 && endBiasBoarder < panelHeight + 0.1 || endBiasBoarder > -0.1 && endBiasBoarder < 0.1)
                            )
                        {
                            IsMillRotateForLongMilling = false;
                            millingCenterPoint.Reverse();
                        }
                    }
                    // Alternate layers run the open path backward, as with the pocket path.
                    if (IsMillRotateForLongMilling)
                    {
                        if (i > 0) 
                        {
                            //mill只能有一次反切 0 1 2 3 0 019203019203 ...
                            millingCenterPoint.Reverse(); ; 
                        }
                         // 深铣只有先正后反才是正确的抵消
                    }

                    // Out-milling may reverse the path again on any layer when
                    // IsOutMillingNeedReverse says so; this works on top of the alternation above.
                    if (isoutmilling && IsOutMillingNeedReverse(millingCenterPoint, panelMaxX, panelMinX, panelMaxY, panelMinY))
                    {
                        millingCenterPoint.Reverse();
                    }

                    if (isoutmilling && paramStation.OutMillingMachingType != (int)netModel.Enum.MillingMachingType.BreakSkin)
                    {
                        netModel.Enum.MillingMachingType millingMachingType = (netModel.Enum.MillingMachingType)paramStation.OutMillingMachingType;
                        AddBrokenSkinStyle1Or2MachingPoints(millingCenterPoint, zCoor, zCoorXY, machinePositionsSub, panelMaxX, panelMinX, panelMaxY, panelMinY, panelWidth, panelHeight, panelCenter, paramStation, diameter, millingMachingType);
                    }
                    else
                    {
                        // Plain cut: each centre point at this layer's Z.
                        millingCenterPoint.ForEach(p => machinePositionsSub.Add(new MachiningSpeedPoint(p + zCoor, SpeedType.CUT)));
                    }

                    // 对非坑铣外部增加前导边
                    // 首铣外部才开启前导边模式
                    // panelheight到底需要多加一个切入位点的作用为：配合真空传感器强制放真空关闭 时间为 SetTime_AfterShutAir专用观察位
                    if (IsReverse == false && isoutmilling == false)
                    {

                        double value = paramStation.PlateContourCutPointDistance; // 开关由0控制
                        // The leading entry point is added only for a closed outline, a positive
                        // PlateContourCutPointDistance, and a depth reaching the full thickness
                        // minus 0.1.
                        if (IsDeepMilling && value > 0 && depth >= panelheight - 0.1)
                        {
                            Vector3 p = GetLeadingEdgePointCollection(machinePositionsSub, value);

                            //刀位点在顶面需要额外抬高相当于铣深
                            if ((machineTool.OperatePlane == OperatePlaneFlags.OperatePlane05 && machineFace == ToolMachineFaceEnum.face0)
                                    || machineFace == ToolMachineFaceEnum.face5)
                            {
                                p.Z = panelheight;//铣削z为0是应抬铣削厚度

                                if (i > 0)
                                {
                                    p.Z = zCoorCache;
                                }
                            }
                            machinePositionsSub.Insert(0, new MachiningSpeedPoint(p, SpeedType.CUT));
                            isNeedEntryPtForEvery = false;
                        }
                    }

                    // A copy goes in because machinePositionsSub is cleared for the next layer.
                    machinePositions.Add(machinePositionsSub.GetRange(0, machinePositionsSub.Count));//复制一份进去
                    machinePositionsSub.Clear();
                }
                zCoorCache = zCoor.Z;
                #endregion

            }
            #endregion

            // Retract height: panelheight + safeDist above the top face, or -safeDist below the
            // bottom; face5 and the other faces override it the same way as before.
            Vector3 zC = _operatePlane == OperatePlaneFlags.OperatePlane05 ? new Vector3(0, 0, panelheight + safeDist) : new Vector3(0, 0, -safeDist);
            switch (machineFace)
            {
                case ToolMachineFaceEnum.face0:
                    break;
                case ToolMachineFaceEnum.face5:
                    zC = new Vector3(0, 0, panelheight + safeDist);
                    break;
                default:
                    zC = new Vector3(0, 0, -safeDist);
                    break;
            }
            List<MachiningSpeedPoint> machinePositionsTransition = new List<MachiningSpeedPoint>();

            // The two AREA points end up as the first two segments, in stored order.
            if (canOneMillCHangLastFreqPos && machinePointArea.Count == 2) //口袋额外面铣削
            {
                machinePositions.Insert(0, new List<MachiningSpeedPoint> { machinePointArea[0] });
                machinePositions.Insert(1, new List<MachiningSpeedPoint> { machinePointArea[1] });
            }

            if (baseMilling != null && baseMilling.IsContour)
            {
                // For contours, any mill direction other than 2 reverses the points inside each
                // segment; the order of the segments stays the same.
                if (machineTool.MillDirection != 2)//非顺铣
                {
                    machinePositions.ForEach(s => s.Reverse());
                }
            }


            #region 增加抬刀点拼接所有点位集合
            for (int i = 0; i < machinePositions.Count; i++)
            {
                if (i > 0 && isNeedEntryPtForEvery)
                {
                    Vector3 endPoint = machinePositions[i - 1][machinePositions[i - 1].Count - 1].Point;
                    Vector3 startPoint = machinePositions[i][0].Point;

                    // No transition is added on the reverse side when the next segment starts
                    // within diameter + 0.1 in XY and no more than 0.1 higher, unless an edge
                    // contain was reported.
                    if (!IsReverse || !(Vector3.DistanceXY(endPoint, startPoint) < diameter + 0.1) || !(endPoint.Z < startPoint.Z + 0.1) || isWorkAreaEdgeContain)
                    {
                        // Also skipped when the start is within one diameter in XY and the end is
                        // already at or beyond the start toward the retract side. Otherwise the
                        // tool lifts to zC over the end point (AREA) and moves at zC over the next
                        // start.
                        if (!(Vector3.DistanceXY(endPoint, startPoint) < diameter && ((((machineFace == ToolMachineFaceEnum.face0 && _operatePlane == OperatePlaneFlags.OperatePlane05) || machineFace == ToolMachineFaceEnum.face5) && endPoint.Z > startPoint.Z - 0.1) || (((machineFace == ToolMachineFaceEnum.face0 && _operatePlane == OperatePlaneFlags.OperatePlane06) || machineFace == ToolMachineFaceEnum.face6) && endPoint.Z < startPoint.Z + 0.1))))
                        {
                            machinePositionsTransition.Add(new MachiningSpeedPoint(new Vector3(endPoint.X, endPoint.Y, 0.0) + zC, SpeedType.AREA));//抬刀点                   

                            if (paramStation.IsDoorWallStyle)
                            {
                                machinePositionsTransition.Add(new MachiningSpeedPoint(new Vector3(startPoint.X, startPoint.Y, 0.0) + zC, SpeedType.INPWort_in_OUTRInpos));
                            }
                            else
                            {
                                machinePositionsTransition.Add(new MachiningSpeedPoint(new Vector3(startPoint.X, startPoint.Y, 0.0) + zC, SpeedType.CUT));
                            }
                        }
                    }
                }

                machinePositionsTransition.AddRange(machinePositions[i]);
            }
            #endregion
            //口袋假补偿
            if (IsOpenRangeMilling && machinePositionsTransition.Count > 0)
            {                 

                Vector3 firstPos = machinePositionsTransition[0].Point; // 从下往上打时这是最高的点
                Vector3 lastPos = machinePositionsTransition[machinePositionsTransition.Count - 1].Point;
                // A point computed by GetExtendPosByDistanceDirection from the last position, the
                // box centre and half the diameter is appended at the last Z.
                Vector2 lastExtendPoint = GetExtendPosByDistanceDirection(new Vector2(lastPos.X, lastPos.Y), new Vector2(pocketCenterCompensation.X, pocketCenterCompensation.Y), diameter * 0.5);
                Vector3 lastExtendPointLinked = new Vector3(lastExtendPoint.X, lastExtendPoint.Y, lastPos.Z);
                machinePositionsTransition.Add(new MachiningSpeedPoint(lastExtendPointLinked, SpeedType.CUT));

                Vector2 firstExtendPoint = GetExtendPosByDistanceDirection(new Vector2(firstPos.X, firstPos.Y), new Vector2(pocketCenterCompensation.X, pocketCenterCompensation.Y), diameter * 0.5);
                Vector3 firstExtendPointLinked = new Vector3(firstExtendPoint.X, firstExtendPoint.Y, firstPos.Z);//该突兀出崩损弧的线段，是口袋补偿，会在后续加工撤回掉

                // The matching point before the first position is left out when the work area edge
                // is contained.
                if (!isWorkAreaEdgeContain)
                {
                    machinePositionsTransition.Insert(0, new MachiningSpeedPoint(firstExtendPointLinked, SpeedType.CUT));
                }

            }
            //外部增加轨迹补偿 为 简易版补偿
            if (IsReverse && machinePositionsTransition.Count > 0)
            {
                machinePositionsTransition.Insert(0, new MachiningSpeedPoint(new Vector3(machinePositionsTransition[0].Point.X, machinePositionsTransition[0].Point.Y, 0.0), SpeedType.CUT));
                machinePositionsTransition.Add(new MachiningSpeedPoint(new Vector3(machinePositionsTransition[machinePositionsTransition.Count - 1].Point.X, machinePositionsTransition[machinePositionsTransition.Count - 1].Point.Y, 0.0), SpeedType.CUT));
            }


            if (baseMilling != null && baseMilling.IsContour)
            {
                // Each element is read, given the tool's speed (or CutMillingSpeed when the tool
                // speed is about zero) and stored back into the list.
                for (var i = 0; i < machinePositionsTransition.Count; i++)
                {
                    MachiningSpeedPoint machiningSpeedPoint = machinePositionsTransition[i];
                    machiningSpeedPoint.MillingSpeed = Math.Abs(machineTool.MachingSpeed) < 0.00005 ? paramStation.CutMillingSpeed : machineTool.MachingSpeed;
                    machinePositionsTransition[i] = machiningSpeedPoint;
                }
            }
            if (machinePositionsTransition.Count > 0)
            {

                // The first point is always retagged AREA, keeping its CanXYZGanged value.
                machinePositionsTransition[0] = new MachiningSpeedPoint(machinePositionsTransition[0].Point, SpeedType.AREA, machinePositionsTransition[0].CanXYZGanged);

            }
            return machinePositionsTransition;


        }
    }
}
