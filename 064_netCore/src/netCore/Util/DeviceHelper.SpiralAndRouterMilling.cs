/*
 * Builds ordered tool-point lists (MachiningSpeedPoint) for several milling jobs: edge-banding
 * side paths, short closing cuts along panel borders that the outline touches, ramped multi-layer
 * spiral milling, and router contour milling. GetCornerPoint supplies the corner-radius tangent
 * points that ExcuteCloseEdgePosition turns into those closing cuts. The methods follow one point
 * convention: cutting points are JOIN_MOVE, and clearance or positioning points are FLEX_Z_MOVE or
 * FLEX_ZXY_MOVE. The first point of a finished path is marked FLEX_ZXY_MOVE so the tool travels to
 * it before cutting. All methods are static and keep no state of their own. Results are either
 * returned or appended to a caller's list, and hasCloseEdge is passed in by ref.
 */
using Clipper2Lib;
using netModel.netG;
using netDxf;
using netToolLib;
using NceCrcHelper;
using netCore.Util;
using netCore.Model;
using netCore.netMap;
using netDxf.Entities;
using netG;
using netHole;
using netHoleModel;
using netCore.Attachment;
using netModel;
using netModel.Attachment;
using netMap;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Obledex.Phoenix.Localization;
using netCore.MachinePoints;
using static NceCrcHelper.NceCrcApi;

namespace netCore.Util
{
    public partial class DeviceHelper
    {
        /// <summary>
        /// 双侧封边走刀路径
        /// </summary>
        /// <param name="millingVertexs">线条</param>
        /// <param name="machineTool">刀具</param>
        /// <param name="cuttingDepth">走刀深度</param>
        /// <param name="panelwidth">板件宽度</param>
        /// <param name="hasCloseEdge">是否已经包含封边</param>
        /// <returns></returns>
        private static List<MachiningSpeedPoint> GetMillingPointsForEdgeSideAdd(List<Vector3> millingVertexs, CTool machineTool, double cuttingDepth, double panelwidth, ref bool hasCloseEdge)
        {
            //封边点小于2时，处理封边是还需要判断纵坐标;
            List<List<Vector3>> millingVertexsListNew = GetPointsForEdgeSideAdd(millingVertexs, machineTool, panelwidth);

            // Each group from GetPointsForEdgeSideAdd becomes a run of JOIN_MOVE cutting points
            // offset by cuttingDepth. Clearance points drop the vertex Z and sit at Z = -SafeDist,
            // the opposite sign from the cutting offset.
            var safeTop = machineTool.SafeDist;//取安全高
            Vector3 zSafeTop = new Vector3(0, 0, -safeTop);//安全高度偏移量
            Vector3 zCoor = new Vector3(0, 0, cuttingDepth);//Z每级加工偏移量
            List<MachiningSpeedPoint> machinePositionsEdgeList = new List<MachiningSpeedPoint>();

            foreach (var pListVertex in millingVertexsListNew)
            {
                // A bridge between groups is added only when something has already been emitted
                // and the next group has points. The tool rises over the last point, travels over
                // the next group's first point and resumes cutting, so separate edge pieces are
                // never joined by a cut. The first group gets no bridge, and an empty group adds
                // nothing.
                if (machinePositionsEdgeList.Count > 0 && pListVertex.Count > 0)
                {
                    //此处需要提起刀具避免刀具跳跃划伤板件
                    Vector3 curpt = machinePositionsEdgeList[machinePositionsEdgeList.Count - 1].Point;
                    Vector3 nextpt = pListVertex[0];
                    machinePositionsEdgeList.Add(new MachiningSpeedPoint(new Vector3(curpt.X, curpt.Y, 0) + zSafeTop, SpeedType.FLEX_Z_MOVE));
                    machinePositionsEdgeList.Add(new MachiningSpeedPoint(new Vector3(nextpt.X, nextpt.Y, 0) + zSafeTop, SpeedType.FLEX_Z_MOVE));
                }

                pListVertex.ForEach(pp =>
                {
                    machinePositionsEdgeList.Add(new MachiningSpeedPoint(pp + zCoor, SpeedType.JOIN_MOVE));
                });
            }
            //判断新生成的双侧封边是否需要闭合
            if (machinePositionsEdgeList.Count > 0)
            {
                //矩形封边，需要加提刀动作，因为要移动到左下点，后续根据hasCloseEdge判断是否和routeline闭合(加提刀抬起与后续的走刀位置点删除),不然中间的切刀会有抬起和下刀
                Vector3 firstpt = machinePositionsEdgeList[0].Point;
                // Example: groups [A,B] and [C,D] first give A,B,up(B),up(C),C,D. After this
                // insert and the trailing retract the list becomes
                // up(A),A,B,up(B),up(C),C,D,up(D).
                machinePositionsEdgeList.Insert(0, new MachiningSpeedPoint(new Vector3(firstpt.X, firstpt.Y, 0) + zSafeTop, SpeedType.FLEX_Z_MOVE));

                Vector3 lastpt = machinePositionsEdgeList[machinePositionsEdgeList.Count - 1].Point;
                machinePositionsEdgeList.Add(new MachiningSpeedPoint(new Vector3(lastpt.X, lastpt.Y, 0) + zSafeTop, SpeedType.FLEX_Z_MOVE));
            }
            if (machinePositionsEdgeList.Count > 0)
            {
                hasCloseEdge = true;
                // The lead-in retract inserted just above is removed again, so the list starts on
                // its first cutting point and ends on a retract. hasCloseEdge is only ever set to
                // true here, never back to false, and an empty result leaves it unchanged.
                machinePositionsEdgeList.RemoveAt(0);
            }
            return machinePositionsEdgeList;
        }

        /// <summary>
        /// Adds up to two straight cuts along panel edges that the outline touches. The "Ver" list
        /// runs along the top or bottom edge and the "Hor" list along the left or right edge. Each
        /// cut spans the two corner-radius tangent points, pulled inward by half the tool diameter.
        /// Both lists go onto the caller's machinePositionsList, Ver first, and hasCloseEdge is set
        /// when either is added.
        /// </summary>
        private static void ExcuteCloseEdgePosition(List<List<MachiningSpeedPoint>> machinePositionsList, bool isToolSideObj, CBaseMilling baseMilling, double panellength, double panelwidth, double panelheight,
            List<Vector3> millingVertexs, CTool machineTool, double panelMaxX, double panelMinX, double panelMaxY, double panelMinY, double cuttingDepth, ref bool hasCloseEdge)
        {
            var operatePlane = machineTool.OperatePlane;
            // On the Up plane heights count from the panel bottom, so depth is taken off
            // panelheight. On other planes the depth itself is the Z.
            Vector3 zCoor = operatePlane == OperatePlaneFlags.Up ? new Vector3(0, 0, panelheight - cuttingDepth) : new Vector3(0, 0, cuttingDepth);
            List<MachiningSpeedPoint> closeEdgePtListForHor = new List<MachiningSpeedPoint>();
            List<MachiningSpeedPoint> closeEdgePtListForVer = new List<MachiningSpeedPoint>();

            //先定义用到的点
            List<Vector3> closePointsList = new List<Vector3>();
            Vector2 ptVertex4InLeft = Vector2.NaN;
            Vector2 ptVertex1InLeft = Vector2.NaN;
            Vector2 ptVertex3InRight = Vector2.NaN;
            Vector2 ptVertex2InRight = Vector2.NaN;

            // These are the outline's bounding box; LINQ Max/Min throw InvalidOperationException
            // if millingVertexs is empty.
            double maxX = millingVertexs.Max(p => p.X);
            double minX = millingVertexs.Min(p => p.X);
            double maxY = millingVertexs.Max(p => p.Y);
            double minY = millingVertexs.Min(p => p.Y);
            double estimationMaxY = 0.0;
            double estimationMinY = 0.0;
            double estimationMinX = 0.0;
            double estimationMaxX = 0.0;
            //如果是特名件
            if (isToolSideObj)
            {
                // For a tool-side object the reference rectangle is the side face: Y spans
                // 0..panelheight, and X spans 0..panellength for Front/Back or 0..panelwidth for
                // Left/Right. For any other plane, or a null baseMilling, the width stays 0, so
                // the right-edge test matches only an outline whose maxX is near 0.
                double tmpPanelWidth = 0;
                if (baseMilling != null)
                {
                    switch (baseMilling.OperatePlane)
                    {
                        case OperatePlaneFlags.Front:
                        case OperatePlaneFlags.Back:
                            tmpPanelWidth = panellength;
                            break;
                        case OperatePlaneFlags.Left:
                        case OperatePlaneFlags.Right:
                            tmpPanelWidth = panelwidth;
                            break;
                    }
                }
                estimationMaxY = panelheight;
                estimationMinY = 0;
                estimationMinX = 0;
                estimationMaxX = tmpPanelWidth;
            }
            else
            {
                estimationMaxY = panelMaxY;
                estimationMinY = panelMinY;
                estimationMinX = panelMinX;
                estimationMaxX = panelMaxX;
            }

            // An edge counts as touched when the outline's extreme lies within 0.1 of the
            // reference extreme. Top is tested before bottom and left before right, so at most one
            // segment is produced per direction.
            if (Math.Abs(maxY - estimationMaxY) < 0.1)
            {
                ptVertex1InLeft = GetCornerPoint(millingVertexs, baseMilling, 0, OperatePlaneFlags.Back);
                ptVertex2InRight = GetCornerPoint(millingVertexs, baseMilling, 3, OperatePlaneFlags.Back);

                // Example: outline box X 0..600, Y 0..400 touching the top, uniform Radius 20,
                // diameter 6. GetCornerPoint gives (20,400) and (580,400), and after the
                // half-diameter pull-in the cut runs from (23,400) to (577,400).
                ptVertex1InLeft.X += machineTool.Diameter / 2;
                ptVertex2InRight.X -= machineTool.Diameter / 2;
            }
            else if (Math.Abs(minY - estimationMinY) < 0.1)
            {
                ptVertex1InLeft = GetCornerPoint(millingVertexs, baseMilling, 1, OperatePlaneFlags.Front);
                ptVertex2InRight = GetCornerPoint(millingVertexs, baseMilling, 2, OperatePlaneFlags.Front);

                ptVertex1InLeft.X += machineTool.Diameter / 2;
                ptVertex2InRight.X -= machineTool.Diameter / 2;
            }
            if (Math.Abs(minX - estimationMinX) < 0.1)
            {
                ptVertex4InLeft = GetCornerPoint(millingVertexs, baseMilling, 0, OperatePlaneFlags.Left);
                ptVertex3InRight = GetCornerPoint(millingVertexs, baseMilling, 1, OperatePlaneFlags.Left);

                // On a side edge, vertex4 is the upper tangent point and vertex3 the lower one.
                // Each is moved half a diameter toward the other along Y, e.g. (0,380) becomes
                // (0,377) with diameter 6.
                ptVertex4InLeft.Y -= machineTool.Diameter / 2;
                ptVertex3InRight.Y += machineTool.Diameter / 2;
            }
            else if (Math.Abs(maxX - estimationMaxX) < 0.1)
            {
                ptVertex4InLeft = GetCornerPoint(millingVertexs, baseMilling, 3, OperatePlaneFlags.Right);
                ptVertex3InRight = GetCornerPoint(millingVertexs, baseMilling, 2, OperatePlaneFlags.Right);

                ptVertex4InLeft.Y -= machineTool.Diameter / 2;
                ptVertex3InRight.Y += machineTool.Diameter / 2;
            }

            bool cornerExistsFlag = false;

            closePointsList.Clear();
            // GetCornerPoint returns NaN when baseMilling or its MillingParam is null, and NaN
            // survives the diameter offset. These checks therefore skip a side that was not
            // touched as well as one whose corners could not be resolved.
            if (!Vector2.IsNaN(ptVertex4InLeft) && !Vector2.IsNaN(ptVertex3InRight))
            {
                closePointsList.Add(new Vector3(ptVertex4InLeft.X, ptVertex4InLeft.Y, 0));
                closePointsList.Add(new Vector3(ptVertex3InRight.X, ptVertex3InRight.Y, 0));
            }
            if (closePointsList.Count > 0)
            {
                closePointsList.ForEach(p =>
                {
                    closeEdgePtListForHor.Add(new MachiningSpeedPoint(p + zCoor, SpeedType.JOIN_MOVE));
                });
                cornerExistsFlag = true;
            }
            closePointsList.Clear();
            if (!Vector2.IsNaN(ptVertex1InLeft) && !Vector2.IsNaN(ptVertex2InRight))
            {
                closePointsList.Add(new Vector3(ptVertex1InLeft.X, ptVertex1InLeft.Y, 0));
                closePointsList.Add(new Vector3(ptVertex2InRight.X, ptVertex2InRight.Y, 0));
            }
            if (closePointsList.Count > 0)
            {
                closePointsList.ForEach(p =>
                {
                    closeEdgePtListForVer.Add(new MachiningSpeedPoint(p + zCoor, SpeedType.JOIN_MOVE));
                });

                // With both cuts present, the Ver cut ends with a FLEX_ZXY_MOVE rise over its last
                // point, and the Hor cut starts with a FLEX_Z_MOVE from clearance over its first
                // point. Clearance is panelheight + SafeDist on the Up plane and -SafeDist
                // otherwise.
                if (cornerExistsFlag)
                {
                    //加提刀抬起与后续的走刀位置点删除
                    Vector3 zSafe = operatePlane == OperatePlaneFlags.Up ? new Vector3(0, 0, panelheight + machineTool.SafeDist) : new Vector3(0, 0, (-machineTool.SafeDist));
                    Vector3 endpt = closeEdgePtListForVer[closeEdgePtListForVer.Count - 1].Point;
                    closeEdgePtListForVer.Add(new MachiningSpeedPoint(new Vector3(endpt.X, endpt.Y, 0) + zSafe, SpeedType.FLEX_ZXY_MOVE));

                    //补充起始位置的加工路径
                    Vector3 firstpt = closeEdgePtListForHor[0].Point;
                    closeEdgePtListForHor.Insert(0, new MachiningSpeedPoint(new Vector3(firstpt.X, firstpt.Y, 0) + zSafe, SpeedType.FLEX_Z_MOVE));
                }
            }

            // Ver is appended before Hor so that the rise ending Ver leads straight into the
            // lead-in that starts Hor.
            if (closeEdgePtListForVer.Count > 0)
            {
                hasCloseEdge = true;
                machinePositionsList.Add(closeEdgePtListForVer);
            }
            if (closeEdgePtListForHor.Count > 0)
            {
                hasCloseEdge = true;
                machinePositionsList.Add(closeEdgePtListForHor);
            }
        }

        /// <summary>
        /// Returns the point where a rounded corner of the outline's bounding box meets one of its
        /// two edges. type chooses the corner: 0 is (minX,maxY) with radius 4, 1 is (minX,minY)
        /// with radius 1, 2 is (maxX,minY) with radius 2, and 3 is (maxX,maxY) with radius 3.
        /// direction chooses which edge the point lies on. It returns NaN when MillingParam is
        /// missing or type is outside 0..3.
        /// </summary>
        private static Vector2 GetCornerPoint(List<Vector3> millingVertexs, CBaseMilling baseMilling, int type, OperatePlaneFlags direction)
        {
            Vector2 retPoint = Vector2.NaN;
            if (baseMilling == null || baseMilling.MillingParam == null)
            {
                return Vector2.NaN;
            }

            double maxX = millingVertexs.Max(p => p.X);
            double minX = millingVertexs.Min(p => p.X);
            double maxY = millingVertexs.Max(p => p.Y);
            double minY = millingVertexs.Min(p => p.Y);
            double cornerRadius1 = 0, cornerRadius2 = 0, cornerRadius3 = 0, cornerRadius4 = 0;
            // With IsSinglySet, each corner slot asks GetBasePointForPocketRCorner which of four
            // fresh marker vertices belongs to that position, then reads the matching radius:
            // pt1→Radius4, pt2→Radius1, pt3→Radius2, pt4→Radius3. A slot that matches none keeps
            // radius 0. Otherwise all four corners share Radius.
            if (baseMilling.MillingParam.IsSinglySet)
            {
                LwPolylineVertex pt1 = new LwPolylineVertex();
                LwPolylineVertex pt2 = new LwPolylineVertex();
                LwPolylineVertex pt3 = new LwPolylineVertex();
                LwPolylineVertex pt4 = new LwPolylineVertex();
                var radiusList = new List<double>() { cornerRadius1, cornerRadius2, cornerRadius3, cornerRadius4 };
                for (int rpos = 1; rpos <= 4; rpos++)
                {
                    var tmp = GeoMapHelper.GetBasePointForPocketRCorner(rpos, pt1, pt2, pt3, pt4);
                    if (tmp == pt1)
                    {
                        radiusList[rpos - 1] = baseMilling.MillingParam.Radius4;
                    }
                    else if (tmp == pt2)
                    {
                        radiusList[rpos - 1] = baseMilling.MillingParam.Radius1;
                    }
                    else if (tmp == pt3)
                    {
                        radiusList[rpos - 1] = baseMilling.MillingParam.Radius2;
                    }
                    else if (tmp == pt4)
                    {
                        radiusList[rpos - 1] = baseMilling.MillingParam.Radius3;
                    }
                }
                cornerRadius1 = radiusList[0];
                cornerRadius2 = radiusList[1];
                cornerRadius3 = radiusList[2];
                cornerRadius4 = radiusList[3];
            }
            else
            {
                cornerRadius1 = baseMilling.MillingParam.Radius;
                cornerRadius2 = baseMilling.MillingParam.Radius;
                cornerRadius3 = baseMilling.MillingParam.Radius;
                cornerRadius4 = baseMilling.MillingParam.Radius;
            }
            //类型 
            switch (type)
            {
                case 0:
                    // For type 0, Back puts the point on the maxY edge, shifted right by the
                    // radius, and any other direction puts it on the minX edge, shifted down. With
                    // a 0..600 × 0..400 box and radius 20, Back gives (20,400) and otherwise
                    // (0,380).
                    if (direction == OperatePlaneFlags.Back)
                    {
                        retPoint = new Vector2(minX + cornerRadius4, maxY);
                    }
                    else
                    {
                        retPoint = new Vector2(minX, maxY - cornerRadius4);
                    }
                    break;
                case 1:
                    // For type 1, Front puts the point on the minY edge, shifted right, and any
                    // other direction puts it on the minX edge, shifted up.
                    if (direction == OperatePlaneFlags.Front)
                    {
                        retPoint = new Vector2(minX + cornerRadius1, minY);
                    }
                    else
                    {
                        retPoint = new Vector2(minX, minY + cornerRadius1);
                    }
                    break;
                case 2:
                    // For type 2, Right puts the point on the maxX edge, shifted up from minY, and
                    // any other direction puts it on the minY edge, shifted left from maxX.
                    if (direction == OperatePlaneFlags.Right)
                    {
                        retPoint = new Vector2(maxX, minY + cornerRadius2);
                    }
                    else
                    {
                        retPoint = new Vector2(maxX - cornerRadius2, minY);
                    }
                    break;
                case 3:
                    // For type 3, Right puts the point on the maxX edge, shifted down from maxY,
                    // and any other direction puts it on the maxY edge, shifted left from maxX.
                    if (direction == OperatePlaneFlags.Right)
                    {
                        retPoint = new Vector2(maxX, maxY - cornerRadius3);
                    }
                    else
                    {
                        retPoint = new Vector2(maxX - cornerRadius3, maxY);
                    }
                    break;
                default:
                    break;
            }
            return retPoint;
        }

        /// <summary>
        /// 敏飞铣刀铣刀螺旋铣型
        /// </summary>
        /// <param name="millingVertexs"></param>
        /// <param name="toolOffset">刀补</param>
        /// <param name="depth">走刀深度</param>
        /// <param name="paramStation"></param>
        /// <param name="machineTool"></param>
        /// <param name="panelHeight"></param>
        /// <param name="advanceSettingEnble">是否启用进阶设置</param>
        /// <param name="advanceSetting">进阶深度设置</param>
        /// <returns></returns>
        public static List<MachiningSpeedPoint> GetMillingSpiralCutMachiningPoints(List<Vector3> millingVertexs, ToolOffset toolOffset, double depth, GlobalProcessParamUtil paramStation, CTool machineTool, double panelHeight, CamObjectType objSouceType, Vector2 firstPoint, bool advanceSettingEnble = false, AdvanceSettingEntity advanceSetting = null)
        {
            // Builds a ramped multi-layer path. The compensated outline is tilted so its depth
            // grows by one cut step from start to end. The tilted copy is repeated one layer
            // deeper each time, with points clamped to the depth allowed in that layer. A last
            // group reruns the start of the path at full depth, and the groups are flattened into
            // one list.
            var machineToolOperateFace = machineTool.OperatePlane;
            var dia = machineTool.Diameter;
            //开发要求再刀补后的刀宽再减少0.0001
            dia = dia - 0.0001f;

            List<Vector3> vertextTemp = new List<Vector3>();
            //机床是左加工还是右加工,真空座都为左
            var enumLeftRight = crc_t.CRC_LEFT;
            //计算当前对象的刀补类型
            switch (toolOffset)
            {
                case ToolOffset.Right:
                    enumLeftRight = crc_t.CRC_RIGHT;
                    break;
                case ToolOffset.Left:
                    enumLeftRight = crc_t.CRC_LEFT;
                    break;
            }
            //若是路径线则暂时不处理刀补
            if (toolOffset == ToolOffset.Polyline)
            {
                vertextTemp = millingVertexs;
            }
            else
            {
                vertextTemp = GeoMathUtil.PoylinePtVsDoCrc(millingVertexs, enumLeftRight, dia / 2, insert_t.INSERT_NO, false);
            }
            //进刀深度
            double additionalCutDepth = 0d;
            //工艺库加工模块 -> 铣刀 -> 铣矩形口袋 进刀深度设定栏位
            // 铣矩形口袋类型 -》 铣型-》 铣型 - 》 铣刀 -》 进刀深度
            // 钻头类型 -》 钻孔，孔清孔 -  》 钻头 - 》 进刀深度
            additionalCutDepth = objSouceType == CamObjectType.KeyHole ? paramStation.AdditionalDepthKeyHole : paramStation.AdditionalDepth;

            //截刀距离
            var cutDepth = paramStation.MillingSpiralCutDistance;
            var firstLayerCutDepth = cutDepth;
            // The first layer may differ from the regular step: FirstMachingDepth is used only
            // when advance settings are enabled and its value is positive and below
            // SingleMaxMachingDepth.
            if (advanceSettingEnble && advanceSetting != null && advanceSetting.FirstMachingDepth > 0 && advanceSetting.FirstMachingDepth < advanceSetting.SingleMaxMachingDepth)
            {
                firstLayerCutDepth = advanceSetting.FirstMachingDepth;
            }
            // 层级
            double depthTotal = depth + additionalCutDepth;
            // Example: depth 18, extra 0.2, step 5, first layer 5. The total is 18.2, so layers =
            // 1 + ceil(13.2/5) = 4, reaching 5, 10, 15 and 18.2. A total at or below the first
            // layer gives one layer.
            int layers = 1;
            if (depthTotal > firstLayerCutDepth)
            {
                layers += (int)Math.Ceiling((depthTotal - firstLayerCutDepth) / cutDepth);
            }

            //线长度
            double lineTotalLength = 0d;
            // Maps each vertex index to the path length from the start up to that vertex; the ramp
            // below uses its share of the total length.
            Dictionary<int, double> vertextPositions = new Dictionary<int, double>();
            vertextPositions.Add(0, 0);
            for (int i = 1; i < vertextTemp.Count; i++)
            {
                lineTotalLength += Vector3.Distance(vertextTemp[i - 1], vertextTemp[i]);
                vertextPositions.Add(i, lineTotalLength);
            }
            //根据点的先后顺序在每个点Z上增加一定的量
            List<Vector3> vertextTempNow = new List<Vector3>();
            for (int i = 0; i < vertextTemp.Count; i++)
            {
                var pointCoor = vertextTemp[i];
                // Each vertex moves into the panel by (length so far / total length) × step,
                // subtracted on the Up plane and added otherwise. Example: total length 100 and
                // step 5 put the vertex at 40 two units deeper and the last vertex five deeper.
                // The ramp always uses the regular step, even when the first layer differs.
                pointCoor.Z = machineToolOperateFace == OperatePlaneFlags.Up ? pointCoor.Z - vertextPositions[i] / lineTotalLength * cutDepth : pointCoor.Z + vertextPositions[i] / lineTotalLength * cutDepth;
                vertextTempNow.Add(pointCoor);
            }


            List<MachiningSpeedPoint> machinePositionsSub = new List<MachiningSpeedPoint>();

            List<List<MachiningSpeedPoint>> machinePositionsList = new List<List<MachiningSpeedPoint>>();//加工点组
            // curCuttingDepth is the deepest depth allowed in the current layer. lastDeepCount
            // stays -1 until some point first exceeds that limit.
            var curCuttingDepth = 0d;
            Vector3 deepZCoor = Vector3.Zero;
            int lastDeepCount = -1;
            for (int layer = 0; layer < layers; layer++)
            {
                //每一层的高度
                if (layer == 0)
                {
                    curCuttingDepth += firstLayerCutDepth;
                }
                else
                {
                    curCuttingDepth += cutDepth;
                }
                if (curCuttingDepth > depth + additionalCutDepth)
                {
                    curCuttingDepth = depth + additionalCutDepth;
                }
                //每一层的偏移位移
                double layerStartDepth = layer == 0 ? 0 : firstLayerCutDepth + cutDepth * (layer - 1);
                Vector3 perZCoor = machineToolOperateFace == OperatePlaneFlags.Up ? new Vector3(0, 0, panelHeight - layerStartDepth) : new Vector3(0, 0, layerStartDepth);

                vertextTempNow.ForEach(p =>
                {
                    Vector3 targetPoint = p + perZCoor;
                    double point_cur_depth = 0;
                    //根据不同的刀具的工作台计算当前点的值
                    if (machineToolOperateFace == OperatePlaneFlags.Up)
                    {
                        point_cur_depth = panelHeight - targetPoint.Z;
                    }
                    else
                    {
                        point_cur_depth = targetPoint.Z;
                    }
                    // Depth is measured from the worked face: panelHeight - Z on the Up plane and
                    // Z itself otherwise. Points within the limit stay on the ramp, and deeper
                    // ones are flattened to the limit.
                    if (point_cur_depth <= curCuttingDepth)
                    {
                        machinePositionsSub.Add(new MachiningSpeedPoint(targetPoint, SpeedType.JOIN_MOVE, true));
                    }
                    else
                    {
                        // Only the first clamp ever recorded sets lastDeepCount, in whichever
                        // layer it happens. In the example the last layer ramps from 15 to 20, so
                        // clamping starts at the first vertex past 64% of the length, where
                        // (18.2-15)/5 = 0.64.
                        lastDeepCount = lastDeepCount >= 0 ? lastDeepCount : machinePositionsSub.Count;

                        deepZCoor = machineToolOperateFace == OperatePlaneFlags.Up ? new Vector3(0, 0, panelHeight - curCuttingDepth) : new Vector3(0, 0, curCuttingDepth);
                        targetPoint.Z = deepZCoor.Z;//layers加工最后一层的高度调整至目标点的高度

                        machinePositionsSub.Add(new MachiningSpeedPoint(targetPoint, SpeedType.JOIN_MOVE, true));
                    }
                });
                // GetRange copies the layer into a new list, so the Clear that follows does not
                // empty the stored group.
                machinePositionsList.Add(machinePositionsSub.GetRange(0, machinePositionsSub.Count));//每组坐标加入
                machinePositionsSub.Clear();
            }
            //处理最后一个点的高度
            deepZCoor = machineToolOperateFace == OperatePlaneFlags.Up ? new Vector3(0, 0, panelHeight - curCuttingDepth) : new Vector3(0, 0, curCuttingDepth);
            // The leveling pass uses the flat compensated path at the final depth and takes
            // vertices 0..lastDeepCount, from the start through the first clamped vertex. That
            // stretch was still ramping in the layer where the clamp began. If nothing was ever
            // clamped, lastDeepCount is -1 and no point is added.
            vertextTemp.ForEach(p =>
            {
                //补齐最后一层未到达目标深度的点
                if (machinePositionsSub.Count <= lastDeepCount)
                {
                    machinePositionsSub.Add(new MachiningSpeedPoint(p + deepZCoor, SpeedType.JOIN_MOVE, true));
                }
            });
            // This group may be empty, in which case it adds nothing to the flattened result.
            machinePositionsList.Add(machinePositionsSub.GetRange(0, machinePositionsSub.Count));//每组坐标加入
            machinePositionsSub.Clear();

            //将所有的加工结果加入集合
            List<MachiningSpeedPoint> machinePositions = new List<MachiningSpeedPoint>();

            for (int i = 0; i < machinePositionsList.Count; i++)
            {
                machinePositions.AddRange(machinePositionsList[i]);
            }
            if (machinePositions.Count > 0)
            {
                if (objSouceType == CamObjectType.KeyHole)
                {
                    //新增一个点统一孔槽的加工开始的坐标
                    MachiningSpeedPoint firstSpeedPoint = new MachiningSpeedPoint(new Vector3(firstPoint.X, firstPoint.Y, machinePositions[0].Point.Z), SpeedType.FLEX_ZXY_MOVE, machinePositions[0].CanXYZGanged);
                    machinePositions.Insert(0, firstSpeedPoint);
                }
                else
                {
                    // Non-keyhole paths keep their points and only retype the first one as
                    // FLEX_ZXY_MOVE, preserving its CanXYZGanged flag.
                    machinePositions[0] = new MachiningSpeedPoint(machinePositions[0].Point, SpeedType.FLEX_ZXY_MOVE, machinePositions[0].CanXYZGanged);
                }
            }

            return machinePositions;
        }

        /// <summary>
        /// Produces a single-depth routing path along the vertices, with optional cutter
        /// compensation and optional slow entry points. For Up-plane milling tools with layered
        /// routing enabled, the path is expanded into several passes that each start and end at
        /// clearance.
        /// </summary>
        public static List<MachiningSpeedPoint> GetRouterMillingMachiningPoints(List<Vector3> millingVertexs, double depth, double panelheight, CTool machineTool, ToolOffset toolOffset, GlobalProcessParamUtil paramStation, List<Vector3> panelOutlines)
        {
            //安全高度
            double safeDist = machineTool.SafeDist;
            //刀具直径
            double dia = machineTool.Diameter;
            //初始Z轴坐标          
            Vector3 zCoor = machineTool.OperatePlane == OperatePlaneFlags.Down ? new Vector3(0, 0, depth) : new Vector3(0, 0, panelheight - depth);

            //多点铣物料check取点集极值坐标看是否有同一个高度，若有 根据刀具的工作台计算高度错误导致不下刀
            double maxZ = millingVertexs.Max(v => v.Z);
            double minZ = millingVertexs.Min(v => v.Z);

            // Unless every vertex has Z 0, the vertices are taken to carry their own heights, so
            // the offset becomes ±depth added to each vertex Z. Example: vertices at Z 18 on the
            // Up plane with depth 5 give Z 13 without compensation.
            if (Math.Abs(maxZ) + Math.Abs(minZ) > 0)
            {
                zCoor = machineTool.OperatePlane == OperatePlaneFlags.Down ? new Vector3(0, 0, depth) : new Vector3(0, 0, -depth);
            }
            //铣轮廓物料点集
            List<MachiningSpeedPoint> machinePositions = new List<MachiningSpeedPoint>();
            var vertextTemp = millingVertexs;
            //机床是左加工还是右加工
            var enumLeftRight = crc_t.CRC_NULL;
            // Unlike the spiral method, any offset other than Right or Left means no compensation,
            // and vertextTemp remains the input list.
            if (toolOffset == ToolOffset.Right)
            {
                enumLeftRight = crc_t.CRC_RIGHT;
            }
            else if (toolOffset == ToolOffset.Left)
            {
                enumLeftRight = crc_t.CRC_LEFT;
            }


            if (enumLeftRight != crc_t.CRC_NULL)
            {
                //多点坐标高度差check
                if ((maxZ - minZ) > 0.1)
                {
                    throw new CamException(Localizer.LS("netG.CamException", "捕捉到Cam异常！") + "\r\n" + Localizer.LS("netMap.UI.VertexDoCrcError", "点集求刀补异常") + "\r\nInformation \r\n" + Localizer.LS("netG.DiffZPleseCheck", "刀路线中的点含有不同的Z轴坐标，无法进行刀具补偿，请检查！") + "\r\nminZ:" + minZ + " maxZ:" + maxZ, string.Empty);
                }

                // The helper fills vertextTemp by ref and returns false on failure. The exception
                // then reports the outline's bounding size, the tool diameter, the winding from
                // IsPolygonAntiClockWise and the compensation side.
                if (!GeoMathUtil.PoylinePtVsDoCrcJudgeException(millingVertexs, ref vertextTemp, enumLeftRight, dia / 2, insert_t.INSERT_NO))
                {
                    double pLength = 0;
                    double pWidth = 0;
                    if (millingVertexs.Count > 0)
                    {
                        pLength = millingVertexs.Max(o => o.X) - millingVertexs.Min(o => o.X);
                        pWidth = millingVertexs.Max(o => o.Y) - millingVertexs.Min(o => o.Y);
                    }

                    var clockwise = GeoMathUtil.IsPolygonAntiClockWise(millingVertexs);
                    throw new CamException(Localizer.LS("netG.CamException", "捕捉到Cam异常！") + "\r\n" + Localizer.LS("netMap.UI.VertexDoCrcError", "点集求刀补异常") + "\r\nInformation " +
                        " Length:" + pLength.ToString("0.00") + " Width:" + pWidth.ToString("0.00") + " Diameter:" + dia.ToString("0.00")
                        + "\r\nLine Direction:" + (clockwise ? Localizer.LS("MatrixControl.UI.ClockAnti", "逆时针") : Localizer.LS("MatrixControl.UI.ClockWise", "顺时针")) + " Machining Direction:"
                        + (enumLeftRight == crc_t.CRC_RIGHT ? Localizer.LS("netMap.UI.RightOnly", "右") : (enumLeftRight == crc_t.CRC_LEFT ? Localizer.LS("netMap.UI.LeftOnly", "左") : Localizer.LS("netMap.UI.NullOnly", "无"))), string.Empty);
                }
                // After compensation all points are placed at the depth offset from maxZ; the Z values were checked
                // above to agree within 0.1.
                zCoor = zCoor + new Vector3(0, 0, maxZ);
            }

            //入刀轨迹
            bool isInsertSlow = false;
            // Slow points are inserted always under RouteLineAll, and under RouteLineOut only when
            // a vertex of the possibly compensated path lies outside panelOutlines. Any other rule
            // value inserts none. When slow points are used, InsertSlowPointToRouteline fills
            // machinePositions with zCoor applied.
            switch ((RouteLineMxital)paramStation.RoutlineStartEndSlowRule)
            {
                case RouteLineMxital.RouteLineAll:
                    isInsertSlow = true;
                    break;

                case RouteLineMxital.RouteLineOut:
                    foreach (var point in vertextTemp)
                    {
                        if (!GeoMathUtil.PointInPolygon(point.X, point.Y, panelOutlines))
                        {
                            isInsertSlow = true;
                            break;
                        }
                    }
                    break;
            }

            if (isInsertSlow)
            {
                InsertSlowPointToRouteline(paramStation, vertextTemp, machinePositions, zCoor);
            }
            else
            {
                vertextTemp.ForEach(p =>
                {
                    machinePositions.Add(new MachiningSpeedPoint(p + zCoor, SpeedType.JOIN_MOVE));
                });
            }

            if (machinePositions.Count > 0)
            {
                // The first point becomes a FLEX_ZXY_MOVE positioning move and keeps its
                // CanXYZGanged flag.
                machinePositions[0] = new MachiningSpeedPoint(machinePositions[0].Point, SpeedType.FLEX_ZXY_MOVE, machinePositions[0].CanXYZGanged);
            }

            //只有双侧下刀才有的功能
            var curCuttingDepth = CommonPosUtil.GetCutDepthForTool(machineTool, paramStation, false, false, false, null);
            // Layering applies only to a MILLING_TOOL on the Up plane when
            // IsUpMillingToolCutterRouteLayerMachining is on. The depth must also exceed the
            // per-pass depth from GetCutDepthForTool by more than 0.1.
            if (machineTool.ToolType == "MILLING_TOOL" && machineTool.OperatePlane == OperatePlaneFlags.Up
                && depth - curCuttingDepth > 0.1 && paramStation.IsUpMillingToolCutterRouteLayerMachining)
            {
                List<MachiningSpeedPoint> machinePositionsList = new List<MachiningSpeedPoint>();
                var machinedDepth = 0d;
                while ((depth - machinedDepth) > 0.1)//确保有误差在进行抬刀
                {
                    // Each pass goes one step deeper unless the remainder after that step would be
                    // 0.1 or less; such a pass takes everything left. Example: depth 18 with step
                    // 5 gives passes at 5, 10, 15 and 18, while depth 10.05 gives 5 and then
                    // 10.05.
                    var curDepth = ((depth - (machinedDepth + curCuttingDepth)) > 0.1 ? curCuttingDepth : (depth - machinedDepth));
                    machinedDepth = machinedDepth + curDepth;
                    // Each pass starts over the path's first point at panelheight + safeDist. It
                    // then replaces every point's Z with panelheight - machinedDepth, marks the
                    // pass's first point FLEX_ZXY_MOVE, and ends with a rise over the last point.
                    machinePositionsList.Add(new MachiningSpeedPoint(new Vector3(machinePositions.First().Point.X, machinePositions.First().Point.Y, panelheight + safeDist), SpeedType.JOIN_MOVE));

                    List<MachiningSpeedPoint> partMachinePoints = machinePositions.Select(p => new MachiningSpeedPoint(new Vector3(p.Point.X, p.Point.Y, panelheight - machinedDepth), SpeedType.JOIN_MOVE)).ToList(); ;
                    partMachinePoints[0] = new MachiningSpeedPoint(partMachinePoints[0].Point, SpeedType.FLEX_ZXY_MOVE, partMachinePoints[0].CanXYZGanged);
                    machinePositionsList.AddRange(partMachinePoints);
                    machinePositionsList.Add(new MachiningSpeedPoint(new Vector3(machinePositionsList.Last().Point.X, machinePositionsList.Last().Point.Y, panelheight + safeDist), SpeedType.FLEX_ZXY_MOVE, machinePositions[0].CanXYZGanged));
                }

                return machinePositionsList;
            }
            else
            {
                // Without layering, the single-depth path built above is returned unchanged.
                return machinePositions;
            }
        }


    }
}
