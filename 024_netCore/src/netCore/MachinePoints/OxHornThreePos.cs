/*
 * Builds the tool path for a handle cut as a list of MachiningSpeedPoint. The path depends on the
 * inherited machineStyle, with one routine for a single cut and two routines that mill in stepped
 * layers. Each routine gets the panel, contour and hole parameters from GetVertexesFromParam and
 * makes the contour anticlockwise. It then extends the contour by the side-avoid distance, offsets
 * it by the tool radius, clips it to the panel and turns it into points. The routines read
 * inherited state (handleTool, paramStation, camParamSource, doorhandleBase), and
 * CheckParamHasValue runs first. Points are computed for a DirLeft direction and rotated to
 * camParamSource.Direction at the end.
 */
using netCore.netMap;
using netCore.RotatePanel;
using netCore.Util;
using netDxf;
using netDxf.Entities;
using netG;
using netHole;
using netModel;
using netModel.Enum;
using netModel.netHole;
using netToolLib;
using System.Collections.Generic;
using System.Linq;
using System;
using static NceCrcHelper.NceCrcApi;
using Obledex.Phoenix.Localization;

namespace netCore.MachinePoints
{
    /// <summary>
    /// Each routine works in a frame where the handle direction is DirLeft and rotates its result
    /// only when camParamSource.Direction is a different direction.
    /// </summary>
    public class OxHornThreePos : BaseHandlePos
    {
         /// <summary>
        /// 获取锁其他三桂去
        /// </summary>
        /// <returns></returns>
        public override List<MachiningSpeedPoint> GetMachingPoints()
        {

            // Runs before the style checks, so parameter validation comes ahead of any geometry
            // work.
            CheckParamHasValue();

            //锁其他无框三桂
            if (machineStyle == MachineStyleEnum.OxHornThreeClearEdgeHandle)
            {
                // The single-pass routine writes only G1 points at cutting depth and adds no
                // approach or retreat moves.
                return GetMachingPointsClearEdge();
            }
            //锁其他有框三桂窄 
            if (machineStyle == MachineStyleEnum.Zsq3OxNarrowFudai || machineStyle == MachineStyleEnum.Zsq3OxHorn)
            {
                // The two narrow style values share one routine that mills the front contour in
                // repeated inward passes.
                return GetMachingPointsNarrow();
            }
            //锁其他有框三桂宽
            if (machineStyle == MachineStyleEnum.Zsq3OxWideFudai || machineStyle == MachineStyleEnum.OxHornThreeWidth)
            {
                // The two wide style values share one routine that steps the back-side contour
                // inward until it reaches the depth of the front contour.
                return GetMachingPointsWide();
            }
            // Any other style returns an empty list instead of throwing, so the caller gets no
            // points for it.
            return new List<MachiningSpeedPoint>();
        }

        /// <summary>
        /// Gets the back-side contour from the shared ox-horn helper; GetMachingPointsWide calls
        /// this with the Zsq3OxWideFudai style.
        /// </summary>
        public override List<LwPolylineVertex> GetVertexesFromBackSide(PanelSimpleForRotate tempPanel, CDoorHandleParam tempParam, MachineStyleEnum styleEnum,HandleViewType handleVertexType)
        {
            return GetOxhornTwoFromParamInBack(tempParam,  tempPanel,  styleEnum,  handleVertexType);
        }

        #region 锁其他无框三桂 
        /// <summary>
        /// 锁其他无框三桂 
        /// </summary>
        /// <returns></returns>
        private List<MachiningSpeedPoint> GetMachingPointsClearEdge()
        {
            // Item1 is the panel used for bounds and rotation, Item2 is the contour, and Item3
            // holds the hole parameters such as depth, face and direction.
            var lws = GetVertexesFromParam(true, MachineStyleEnum.Zsq3OxWideFudai, HandleViewType.secondLevel);
            var lwVertexInFront = GeoMapHelper.LwPolylineToPolyline(lws.Item2, false, true);
            var tempPanel = lws.Item1;
            var tempParam = lws.Item3;
            var RealThickness = tempPanel.Thickness;
            double maxX = tempPanel.MaxX;
            double minX = tempPanel.MinX;
            double maxY = tempPanel.MaxY;
            double minY = tempPanel.MinY;
            var panelLength = tempPanel.Length;
            var panelWidth = tempPanel.Width;
            List<LwPolylineVertex> listHandleBase = new List<LwPolylineVertex>();


            // The contour is made anticlockwise so that the offset from PoylinePtVsDoCrc falls on
            // the same side every time.
            if (!GeoMathUtil.IsPolygonAntiClockWise(lwVertexInFront))
            {
                lwVertexInFront.Reverse();
            }


            double ToolDia = handleTool.Diameter;
            int ToolCount = handleTool.Number;
            double frontsafedis = handleTool.SafeDist;
            var HoleDepth = tempParam.Depth;
            var HoleDirection = tempParam.Direction;
            var HoleCurFace = tempParam.CurFace;
            var HoleArrowFace = tempParam.ArrowFace;

            crc_t crcType = crc_t.NO_CRC;
            double dbAddSafelength = CommonHelper.GetSideAvoidDistance(handleTool, paramStation, false);
            // The contour is passed to the extend step twice, with modes 1 and 2, using the
            // side-avoid distance and the panel bounds. Their return values are not kept, and the
            // offset below reads the same list.
            DeviceHelper.GetExtendMillingVertexByDistance(lwVertexInFront, dbAddSafelength, ToolDia, maxX, minX, maxY, minY, 1, false);
            DeviceHelper.GetExtendMillingVertexByDistance(lwVertexInFront, dbAddSafelength, ToolDia, maxX, minX, maxY, minY, 2, false);
            List<List<Vector3>> InternalEnvelope = new List<List<Vector3>>();
            List<Vector3> VertexOfPolylineGen;
            // Offsets the contour by the tool radius (ToolDia / 2) and joins corners with arcs,
            // which gives the path of the tool centre.
            VertexOfPolylineGen = GeoMathUtil.PoylinePtVsDoCrc(lwVertexInFront, crcType, (double)(ToolDia / 2), insert_t.CRC_LINKING_ARC, false);
            double toolHalfDia = ToolDia * 0.5;
            Dictionary<OperatePlaneFlags, double> env = new Dictionary<OperatePlaneFlags, double>();
            // The top-face margin is the tool radius plus the side-avoid distance;
            // GetPointsInPanelRange uses it to clip the path at the panel edges.
            env.Add(OperatePlaneFlags.CurFaceTopPanel, ToolDia * 0.5 + dbAddSafelength);
            List<Vector3> beginLine = HandlesCommonUtil.GetPointsInPanelRange(VertexOfPolylineGen, maxX, minX, maxY, minY, env, toolHalfDia);
            // Cutting depth in Z depends on which face is cut. For the bottom face with thickness
            // 18 and depth 5, Z = 13; for any other face Z = 5.
            Vector3 ZCoor = ((BaseParam3D)doorhandleBase.ParamObj).CurFace == OperatePlaneFlags.CurFaceBottomPanel ? new Vector3(0, 0, RealThickness - tempParam.Depth) : new Vector3(0, 0, tempParam.Depth);
            Vector3 safeLowPoint = ((BaseParam3D)doorhandleBase.ParamObj).CurFace == OperatePlaneFlags.CurFaceBottomPanel ? new Vector3(0, 0, RealThickness + handleTool.SafeDist) : new Vector3(0, 0, -handleTool.SafeDist);
            var pointRes = new List<MachiningSpeedPoint>();
            // Every clipped point becomes a G1 move at that depth, with the Z offset added to a
            // flat copy of the point.
            beginLine.ForEach(p => pointRes.Add(new MachiningSpeedPoint(new Vector3(p.X, p.Y, 0) + ZCoor, SpeedType.G1, false)));

            // 转化为宽角度加工点
            if (camParamSource.Direction != OperatePlaneFlags.DirLeft)
            {
                // 获取指定角度的值
                double rangle =  RotateCommon.GetRangleFromDirection(OperatePlaneFlags.DirLeft, camParamSource.Direction);
                // Item2 of the rotation result holds the rotated points; Item1 is not used here.
                var ress = RotateCommon.GetRotateAngleForMachinePoints(rangle, tempPanel, pointRes);
                pointRes = ress.Item2;
            }
            return pointRes;
        }
        /// <summary>
        /// 战三桂窄 锁其他三桂
        /// </summary>
        /// <returns></returns>
        private List<MachiningSpeedPoint> GetMachingPointsNarrow()
        {
            // Same inputs as the single-pass routine, but the contour is fetched with the
            // Zsq3OxNarrowFudai style.
            var lws = GetVertexesFromParam(true, MachineStyleEnum.Zsq3OxNarrowFudai, HandleViewType.secondLevel);
            var tempPanel = lws.Item1;
            var tempParam = lws.Item3;
            var lwVertexInFront = GeoMapHelper.LwPolylineToPolyline(lws.Item2, false, true);
            var RealThickness = tempPanel.Thickness;
            var x_max = tempPanel.MaxX;
            var x_min = tempPanel.MinX;
            var y_max = tempPanel.MaxY;
            var y_min = tempPanel.MinY;
            var panelLength = tempPanel.Length;
            var panelWidth = tempPanel.Width;
            List<LwPolylineVertex> listBackSide = new List<LwPolylineVertex>();
            List<LwPolylineVertex> listHandleBase = new List<LwPolylineVertex>();

            if (!GeoMathUtil.IsPolygonAntiClockWise(lwVertexInFront))
                lwVertexInFront.Reverse();


            var ToolDia = handleTool.Diameter;
            var ToolCount = handleTool.Number;
            var frontsafedis = handleTool.SafeDist;
            var holeDepth = tempParam.Depth;
            var holeDirection = tempParam.Direction;
            var holeCurFace = tempParam.CurFace;
            var holeArrowFace = tempParam.ArrowFace;
            // The retract clearance (flag true) is kept apart from the side-avoid distance (flag
            // false) and is used later to place the final and approach points.
            double dbFeedBackSafelength = CommonHelper.GetSideAvoidDistance(handleTool, paramStation, true);
            var dblcxbxcHomeTool = 0.0;
            List<MachiningSpeedPoint> minRangleMachingPoint = new List<MachiningSpeedPoint>();
            crc_t crcType = crc_t.NO_CRC;
            double dbAddSafelength = CommonHelper.GetSideAvoidDistance(handleTool, paramStation, false);
            //单层板
            DeviceHelper.GetExtendMillingVertexByDistance(lwVertexInFront, dbAddSafelength, ToolDia, x_max, x_min, y_max, y_min, 1, false);
            DeviceHelper.GetExtendMillingVertexByDistance(lwVertexInFront, dbAddSafelength, ToolDia, x_max, x_min, y_max, y_min, 2, false);
            // The depth of each inward pass comes from the tool diameter and SlotToolSpacing. A
            // positive HandleToolMaxFeedLength caps it: 20 with a cap of 15 gives 15, and a cap of
            // 0 leaves 20.
            dblcxbxcHomeTool = CommonPosUtil.GetCutLengthForDiameter(ToolDia, paramStation.SlotToolSpacing);
            if (paramStation.HandleToolMaxFeedLength > 0 && paramStation.HandleToolMaxFeedLength < dblcxbxcHomeTool)
                dblcxbxcHomeTool = paramStation.HandleToolMaxFeedLength;

            // 1.获取整圆参数
            // 原始板材点  倒圆点  每一轮的点集合                //Item1 原始点位  Item2 倒圆后的点位 Item3 第二第三层次内圈的点位 整圆点
            List<Tuple<List<Vector3>, List<Vector3>, List<Vector3>>> integralPoints = null;
            List<List<Vector3>> allEnvelopes = new List<List<Vector3>>();
            List<Vector3> VertexOfPolylineGen,
                VertexOfPolylineOrginal;//倒过圆点，原始点
            // VertexOfPolylineGen starts as the same list as the first offset path and is replaced
            // by each deeper pass. VertexOfPolylineOrginal stays the outer contour.
            VertexOfPolylineOrginal = GeoMathUtil.PoylinePtVsDoCrc(lwVertexInFront, crcType, (ToolDia / 2), insert_t.CRC_LINKING_ARC, false);
            VertexOfPolylineGen = VertexOfPolylineOrginal;

            double toolHalfDia = ToolDia / 2.0;
            double toolAndAddDia = ToolDia * 0.5;
            Dictionary<OperatePlaneFlags, double> env = new Dictionary<OperatePlaneFlags, double>();
            env.Add(OperatePlaneFlags.CurFaceTopPanel, toolHalfDia);
            // With fewer than two offset points there is nothing to mill, and the else branch
            // throws a CamException.
            if (VertexOfPolylineGen.Count > 1)
            {
                env.Clear();
                // Machining direction 0 clips with the tool radius only; any other value adds the
                // side-avoid distance. This choice only affects the first distanceToSide
                // measurement.
                if (CommonPosUtil.GetMachineDirectionForHandle(handleTool, paramStation, tempParam.MachingDirection) == 0)
                {
                    env.Clear();
                    env.Add(OperatePlaneFlags.CurFaceTopPanel, toolHalfDia);
                }
                else
                {
                    env.Clear();
                    env.Add(OperatePlaneFlags.CurFaceTopPanel, toolHalfDia + dbAddSafelength);
                }
                // distanceToSide is the largest distance of the clipped outer path from the panel
                // side, measured in the hole direction.
                double distanceToSide = DeviceHelper.GetDistanceToSideMax(HandlesCommonUtil.GetPointsInPanelRange(VertexOfPolylineOrginal, x_max, x_min, y_max, y_min, env, toolHalfDia), holeDirection, x_max, x_min, y_max,y_min);

                // The layered passes are only attempted when this distance plus the tool radius is
                // positive.
                if (distanceToSide + toolAndAddDia > 0)
                {
                    double tempmin = 0;
                    //求出第二层次的距离
                    {
                        env.Clear();
                        env.Add(OperatePlaneFlags.CurFaceTopPanel, dbAddSafelength + toolHalfDia);
                        var tempPanelPoints = HandlesCommonUtil.GetPointsInPanelRange(VertexOfPolylineOrginal, x_max, x_min, y_max, y_min, env, toolHalfDia);
                        // GetRangeListTuple returns integralPoints for the final point build and
                        // writes tempmin through ref. toolAndAddDia then becomes tool radius minus
                        // tempmin, so a positive tempmin makes it smaller than toolHalfDia.
                        integralPoints = HandlesCommonUtil.GetRangeListTuple(tempParam, handleTool, paramStation, tempPanelPoints, tempPanel, tempParam.Direction, ref tempmin);
                        toolAndAddDia = toolHalfDia - tempmin;
                        var FirstHalfDistance = distanceToSide;
                        var Integral_dblGaoDu = FirstHalfDistance;  //加工铣刀长度
                        // The loop runs at most 100 passes and stops early when the offset path
                        // has collapsed to two points or fewer.
                        int i = 100;
                        List<Vector3> temppoints = new List<Vector3>();
                        while ((i > 0) && (VertexOfPolylineGen.Count > 2))
                        {
                            i--;
                            var tmpcutdis = dblcxbxcHomeTool; bool tmpbrk = false;
                            Integral_dblGaoDu = DeviceHelper.GetDistanceToSideMax(VertexOfPolylineGen, holeDirection, x_max, x_min, y_max, y_min);
                            // Remaining reach is distance plus toolAndAddDia. Within 0.00005 above
                            // the cut length it counts as converged and the loop stops, and above
                            // that a full cut length is taken. Between 0.00005 and the cut length,
                            // the remaining distance is cut only when toolAndAddDia is not reduced
                            // and the distance is at least half the cut length. Example with cut
                            // length 20 and radius 4: a distance of 30 steps 20, then 10 steps 10,
                            // and 6 stops.
                            if ((Integral_dblGaoDu + toolAndAddDia >= dblcxbxcHomeTool))     //加工铣刀长度 
                            {
                                if (Integral_dblGaoDu + toolAndAddDia <= dblcxbxcHomeTool + 0.00005)//收敛
                                { tmpbrk = true; }
                                else
                                { tmpcutdis = dblcxbxcHomeTool; }
                            }
                            else if ((Integral_dblGaoDu + toolAndAddDia < dblcxbxcHomeTool) && (Integral_dblGaoDu + toolAndAddDia > 0.00005))
                            {
                                if (toolAndAddDia < toolHalfDia)
                                { tmpbrk = true; }
                                else if (Integral_dblGaoDu < dblcxbxcHomeTool * 0.5)
                                { tmpbrk = true; }
                                else
                                {
                                    tmpcutdis = Integral_dblGaoDu;
                                }
                            }
                            else { tmpbrk = true; }
                            if (tmpbrk) { break; }
                            // If offsetting by the full step collapses the path to one point or
                            // none, a half step is tried once.
                            temppoints = GeoMathUtil.PoylinePtVsDoCrc(VertexOfPolylineGen, crcType, tmpcutdis, insert_t.CRC_LINKING_ARC, false);
                            if (temppoints.Count <= 1)
                                temppoints = GeoMathUtil.PoylinePtVsDoCrc(VertexOfPolylineGen, crcType, tmpcutdis * 0.5, insert_t.CRC_LINKING_ARC, false);
                            // An accepted pass replaces the working path and is clipped with the
                            // tool radius only before it is stored as an inner envelope.
                            if (temppoints.Count > 1)
                            {
                                env.Clear();
                                env.Add(OperatePlaneFlags.CurFaceTopPanel, toolHalfDia);
                                VertexOfPolylineGen = temppoints;
                                List<Vector3> tempRange = HandlesCommonUtil.GetPointsInPanelRange(VertexOfPolylineGen, x_max, x_min, y_max, y_min, env, toolHalfDia);
                                allEnvelopes.Add(tempRange);
                            }
                            else if (temppoints.Count == 1)
                                break;
                            // The same stop rules are applied again after the pass, so the loop
                            // ends before computing an offset that is not needed.
                            Integral_dblGaoDu = DeviceHelper.GetDistanceToSideMax(VertexOfPolylineGen, holeDirection, x_max, x_min, y_max,y_min);
                            tmpbrk = false;
                            if (Integral_dblGaoDu + toolAndAddDia >= dblcxbxcHomeTool)
                            {
                                if (Integral_dblGaoDu + toolAndAddDia <= dblcxbxcHomeTool + 0.00005)//收敛
                                    break;
                            }
                            else if ((Integral_dblGaoDu + toolAndAddDia < dblcxbxcHomeTool) && (Integral_dblGaoDu + toolAndAddDia > 0.00005))
                            {
                                if (toolAndAddDia < toolHalfDia || Integral_dblGaoDu < dblcxbxcHomeTool * 0.5)
                                    break;
                            }
                            else { break; }
                        }
                    }
                }
                // 外圈一刀切
                if (VertexOfPolylineOrginal.Count > 1)
                {
                    env.Clear();
                    env.Add(OperatePlaneFlags.CurFaceTopPanel, dbAddSafelength + ToolDia * 0.5);
                    VertexOfPolylineOrginal = HandlesCommonUtil.GetPointsInPanelRange(VertexOfPolylineOrginal, x_max, x_min, y_max, y_min, env, toolHalfDia);
                }
            }
            else//第一条线为空则为错误
            {
                throw new CamException(Localizer.LS("netG.CamException", "捕捉到Cam异常！") + "\r\nToolsPositionError:Wide and Narrow", "");
            }

            //generateData
            minRangleMachingPoint = HandlesCommonUtil.GetMachingSpeedPointInLevel(doorhandleBase, tempParam, paramStation, VertexOfPolylineOrginal, allEnvelopes, holeCurFace, holeDepth, tempPanel, handleTool, null, integralPoints);
            var listRes = minRangleMachingPoint;



            //赋值拿到的上一个点的位置 
            var secLast = listRes[listRes.Count - 1].Point;
            if (secLast.Y < y_max + dbFeedBackSafelength)
            {
                secLast.Y = y_max + dbFeedBackSafelength;
                listRes.Add(new MachiningSpeedPoint(secLast, listRes[listRes.Count - 1].SpeedType, false));
            }


            // 战三桂锁其他表面定位
            Vector3 tempPoint = new Vector3(Double.NaN, Double.NaN, Double.NaN);

            if (listRes.Count > 0)
                tempPoint = listRes[listRes.Count - 1].Point;
            else
            { throw new CamException(Localizer.LS("netG.CamException", "捕捉到Cam异常！") + "\r\nToolsPositionError:Wide and Narrow No points", ""); }
            var firstPoint = listRes[0].Point;
            var lastPoint = listRes[listRes.Count - 1].Point;
            // Both end points are moved to the retract-safe position for the hole direction using
            // the retract clearance.
            lastPoint = CommonPosUtil.GetSafePositionForFeedBackTool(lastPoint, x_max, x_min, y_max, y_min, dbFeedBackSafelength, tempParam.Direction);
            firstPoint = CommonPosUtil.GetSafePositionForFeedBackTool(firstPoint, x_max, x_min, y_max, y_min, dbFeedBackSafelength, tempParam.Direction);
            // A G0 approach point is inserted only when the safe start differs from the first
            // point by more than the 0.1 tolerance. The G0 retreat is added at the end in every
            // case.
            if (!(listRes[0].Point).Equals(firstPoint, 0.1))
            {
                listRes.Insert(0, new MachiningSpeedPoint(firstPoint, SpeedType.G0, false));
            }
            listRes.Add(new MachiningSpeedPoint(lastPoint, SpeedType.G0, false));

            //根据前面的角度决定加工点是否反向
            // 转化为宽角度加工点
            if (camParamSource.Direction != OperatePlaneFlags.DirLeft)
            {
                // 获取指定角度的值
                double rangle = RotateCommon.GetRangleFromDirection(OperatePlaneFlags.DirLeft, camParamSource.Direction);
                // Rotation is applied after the approach and retreat points are added, so they
                // turn together with the cut.
                var ress = RotateCommon.GetRotateAngleForMachinePoints(rangle, tempPanel, listRes);
                listRes = ress.Item2;
            }
            return listRes;
        }

        /// <summary>
        /// 战三桂宽
        /// </summary>
        /// <returns></returns>
        private List<MachiningSpeedPoint> GetMachingPointsWide()
        {

            // The front contour is fetched with the narrow style, and the back contour is built
            // from the same panel and parameters with the wide style.
            var lwsss = GetVertexesFromParam(true, MachineStyleEnum.Zsq3OxNarrowFudai, HandleViewType.secondLevel);
            var tempPanel = lwsss.Item1;
            var tempParam = lwsss.Item3;
            var lwVertexInFront = GeoMapHelper.LwPolylineToPolyline(lwsss.Item2, false, true);
            var lwsVertexInBack = GeoMapHelper.LwPolylineToPolyline(GetVertexesFromBackSide(tempPanel, tempParam, MachineStyleEnum.Zsq3OxWideFudai, HandleViewType.secondLevel), false, true);
            var RealThickness = tempPanel.Thickness;
            var x_max = tempPanel.MaxX;
            var x_min = tempPanel.MinX;
            var y_max = tempPanel.MaxY;
            var y_min = tempPanel.MinY;
            var panelLength = tempPanel.Length;
            var panelWidth = tempPanel.Width;

            // Both contours are made anticlockwise so that their offsets and intersection tests
            // use the same orientation.
            if (!GeoMathUtil.IsPolygonAntiClockWise(lwVertexInFront))
                lwVertexInFront.Reverse();
            if (!GeoMathUtil.IsPolygonAntiClockWise(lwsVertexInBack))
                lwsVertexInBack.Reverse();



            var ToolDia = handleTool.Diameter;
            var ToolCount = handleTool.Number;
            var frontsafedis = handleTool.SafeDist;
            var holeDepth = tempParam.Depth;
            var holeDirection = tempParam.Direction;
            var holeCurFace = tempParam.CurFace;
            var holeArrowFace = tempParam.ArrowFace;
            var dblcxbxcHomeTool = 0.0;
            crc_t crcType = crc_t.NO_CRC;
            double dbAddSafelength = CommonHelper.GetSideAvoidDistance(handleTool, paramStation, false);
            //单层板
            DeviceHelper.GetExtendMillingVertexByDistance(lwVertexInFront, dbAddSafelength, ToolDia, x_max, x_min, y_max, y_min, 1, false);
            DeviceHelper.GetExtendMillingVertexByDistance(lwVertexInFront, dbAddSafelength, ToolDia, x_max, x_min, y_max, y_min, 2, false);
            //反面
            DeviceHelper.GetExtendMillingVertexByDistance(lwsVertexInBack, dbAddSafelength, ToolDia, x_max, x_min, y_max, y_min, 1, false);
            DeviceHelper.GetExtendMillingVertexByDistance(lwsVertexInBack, dbAddSafelength, ToolDia, x_max, x_min, y_max, y_min, 2, false);
            // The pass depth is computed and capped exactly as in the narrow routine.
            dblcxbxcHomeTool = CommonPosUtil.GetCutLengthForDiameter(ToolDia, paramStation.SlotToolSpacing);
            if (paramStation.HandleToolMaxFeedLength > 0 && paramStation.HandleToolMaxFeedLength < dblcxbxcHomeTool)
                dblcxbxcHomeTool = paramStation.HandleToolMaxFeedLength;

            var lstVertex_InFrontPaned = new List<List<Vector3>>();
            List<List<Vector3>> InternalEnvelopeForBegin = new List<List<Vector3>>();

            List<Vector3> linProcessPointRem,
            linPointForInFrontIteration,
         linPointForInBackIteration;

            //过刀点
            linPointForInFrontIteration = GeoMathUtil.PoylinePtVsDoCrc(lwVertexInFront, crcType, ToolDia / 2, insert_t.CRC_LINKING_ARC, false);
            linPointForInBackIteration = GeoMathUtil.PoylinePtVsDoCrc(lwsVertexInBack, crcType, ToolDia / 2, insert_t.CRC_LINKING_ARC, false);

            // The back-side offset path is kept as the outer contour for the single outside cut.
            // linPointForInBackIteration is replaced pass by pass.
            linProcessPointRem = linPointForInBackIteration;

            var dblAddcutterbit = ToolDia * 0.5;
            double toolHalfDia = ToolDia * 0.5;
            Dictionary<OperatePlaneFlags, double> env = new Dictionary<OperatePlaneFlags, double>();
            env.Add(OperatePlaneFlags.CurFaceTopPanel, toolHalfDia);
            // Both offset paths need at least two points; otherwise a CamException is thrown.
            if (linProcessPointRem.Count > 1 && linPointForInFrontIteration.Count > 1)

            {
                // Starting depth: the largest distance to the panel side of the clipped back
                // offset path.
                double dblMinDistanceToSide =
                  DeviceHelper
                  .GetDistanceToSideMax(
                  HandlesCommonUtil.GetPointsInPanelRange(linPointForInBackIteration, x_max, x_min, y_max, y_min, env, toolHalfDia)
                  , holeDirection, x_max, x_min, y_max, y_min);
                var inBackCurContour = new List<Vector3>();

                // Despite its name, inBackCurContour holds the clipped front offset path. Its
                // distance to the side (temdistanceNarrow) is the depth the back passes work
                // towards.
                inBackCurContour = HandlesCommonUtil.GetPointsInPanelRange(linPointForInFrontIteration, x_max, x_min, y_max, y_min, env, toolHalfDia);
                var tempInFrontDis = DeviceHelper.GetDistanceToSideMax(inBackCurContour, holeDirection, x_max, x_min, y_max, y_min);
                var temdistanceNarrow = tempInFrontDis;
                DeviceHelper.GetDistanceToSideMax(HandlesCommonUtil.GetPointsInPanelRange(lwVertexInFront, x_max, x_min, y_max, y_min, env, toolHalfDia), holeDirection, x_max, x_min, y_max, y_min);



                double dblMinDisatancceToSam = dblMinDistanceToSide;
                // Inward passes start only if the starting depth plus the tool radius is positive.
                if (dblMinDisatancceToSam + dblAddcutterbit > 0)//做宽处理
                {
                    //求出第二层次的距离

                    int i = 100;
                    var tempBackContour = new List<Vector3>();
                    //在第二层次的时候 
                    bool tmpbrk1 = false;

                    // At most 100 passes, and only while the back path still has more than two
                    // points.
                    while ((i > 0) && (linPointForInBackIteration.Count > 2) && !tmpbrk1)
                    {
                        i--;
                        var curDis = dblcxbxcHomeTool; bool tmpbrk = false;
                        dblMinDisatancceToSam = DeviceHelper.GetDistanceToSideMax(linPointForInBackIteration, holeDirection, x_max, x_min, y_max, y_min);

                        //限制分段加工长度的处理
                        if ((dblMinDisatancceToSam + dblAddcutterbit >= dblcxbxcHomeTool))      //如果具备整刀加工条件
                        { curDis = dblcxbxcHomeTool; }
                        else if ((dblMinDisatancceToSam + dblAddcutterbit < dblcxbxcHomeTool) && (dblMinDisatancceToSam + dblAddcutterbit > 0.00005))
                        {
                            if (dblMinDisatancceToSam < dblcxbxcHomeTool * 0.5)
                            { tmpbrk = true; }
                            else
                            {
                                curDis = dblMinDisatancceToSam;
                            }
                        }
                        else { tmpbrk = true; }
                        if (tmpbrk) { break; }
                        // Offsets the back path by the step and retries once with half the step
                        // when the full step collapses it.
                        var temppoints = GeoMathUtil.PoylinePtVsDoCrc(linPointForInBackIteration, crcType, curDis, insert_t.CRC_LINKING_ARC, false);
                        if (temppoints.Count <= 1)
                            temppoints = GeoMathUtil.PoylinePtVsDoCrc(linPointForInBackIteration, crcType, curDis * 0.5, insert_t.CRC_LINKING_ARC, false);
                        if (temppoints.Count > 1)
                        {
                            env.Clear();
                            env.Add(OperatePlaneFlags.CurFaceTopPanel, dblAddcutterbit);
                            linPointForInBackIteration = temppoints;
                            var tempRange = HandlesCommonUtil.GetPointsInPanelRange(linPointForInBackIteration, x_max, x_min, y_max, y_min, env, toolHalfDia);
                            // Each new back pass is checked for intersections with the front
                            // contour, end points included.
                            if (linPointForInBackIteration.Count > 1 && inBackCurContour.Count > 1)
                            {
                                var tempBackDis = DeviceHelper.GetDistanceToSideMax(linPointForInBackIteration, holeDirection, x_max, x_min, y_max, y_min);
                                var arc_intersects = GeoMathUtil.LineIntersectContainTerminal(linPointForInBackIteration, inBackCurContour);
                                // With no intersections, the loop stops once the front depth is at
                                // least the back depth, and that pass is not stored. Example:
                                // front 30 and back 28 stops here; front 30 and back 32 keeps the
                                // pass.
                                if (arc_intersects.Count == 0)
                                {
                                    if (temdistanceNarrow >= tempBackDis)
                                    { break; }
                                    linPointForInBackIteration = temppoints;
                                }
                                else
                                {
                                    // When the paths intersect, the loop stops only if the depths
                                    // are exactly equal and every intersection lies
                                    // temdistanceNarrow below y_max within 0.00005. In any other
                                    // case the pass is kept.
                                    if ((temdistanceNarrow) == tempBackDis)
                                    {
                                        if (arc_intersects.All(o => GeoMathUtil.CompareDouble(y_max - o.Item2.Y, temdistanceNarrow, 0.00005)))
                                        {
                                            break;
                                        }
                                    }
                                    linPointForInBackIteration = temppoints;
                                }
                                // Only passes that leave points inside the panel range are stored
                                // as envelopes.
                                if (tempRange.Count > 0)
                                    InternalEnvelopeForBegin.Add(tempRange);
                            }
                        }
                        else if (temppoints.Count == 1)
                            break;

                        // The stop rules are checked again after the pass, as in the narrow
                        // routine.
                        dblMinDisatancceToSam = DeviceHelper.GetDistanceToSideMax(linPointForInBackIteration, holeDirection, x_max, x_min, y_max, y_min);
                        tmpbrk = false;
                        if (dblMinDisatancceToSam + dblAddcutterbit < dblcxbxcHomeTool)
                        {
                            if (dblMinDisatancceToSam + dblAddcutterbit > 0.00005)
                            {
                                if (dblMinDisatancceToSam < dblcxbxcHomeTool * 0.5)
                                { break; }
                            }
                            else { break; }
                        }

                    }
                }
                // The outer back contour is clipped with the side-avoid margin for the single
                // outside cut.
                if (linProcessPointRem.Count > 1)
                {//外圈一刀切
                    env.Clear();
                    env.Add(OperatePlaneFlags.CurFaceTopPanel, dbAddSafelength + ToolDia * 0.5);
                    linProcessPointRem = HandlesCommonUtil.GetPointsInPanelRange(linProcessPointRem, x_max, x_min, y_max, y_min, env, toolHalfDia);
                }

            }
            else//第一条线为空则为错误
            {
                throw new CamException(Localizer.LS("netG.CamException", "捕捉到Cam异常！") + "\r\nToolsPositionError:Wide and Narrow", "");
            }
            // Builds the points from the outer back contour and the stored inner envelopes,
            // passing an empty list and no integralPoints.
            var minRangleMachingPoint = HandlesCommonUtil.GetMachingSpeedPointInLevel(doorhandleBase, tempParam, paramStation, linProcessPointRem, InternalEnvelopeForBegin, holeCurFace, holeDepth, tempPanel, handleTool, new List<Vector3>(), null);

            // An empty result is reported as a CamException before any end point is read.
            if (minRangleMachingPoint.Count <= 0)
            {
                throw new CamException(Localizer.LS("netG.CamException", "捕捉到Cam异常！") + "\r\nToolsPositionError:Wide and Narrow No points", "");
            }
            var firstPoint = minRangleMachingPoint[0].Point;
            var lastPoint = minRangleMachingPoint[minRangleMachingPoint.Count - 1].Point;
            // Here the tool diameter, not the retract clearance, is passed as the distance for the
            // safe end positions.
            lastPoint = CommonPosUtil.GetSafePositionForFeedBackTool(lastPoint, x_max, x_min, y_max, y_min, ToolDia, tempParam.Direction);
            firstPoint = CommonPosUtil.GetSafePositionForFeedBackTool(firstPoint, x_max, x_min, y_max, y_min, ToolDia, tempParam.Direction);
            // As in the narrow routine, an approach is inserted only beyond the 0.1 tolerance, and
            // a G0 retreat is appended in every case.
            if (!(minRangleMachingPoint[0].Point).Equals(firstPoint, 0.1))
            {
                minRangleMachingPoint.Insert(0, new MachiningSpeedPoint(firstPoint, SpeedType.G0, false));
            }
            minRangleMachingPoint.Add(new MachiningSpeedPoint(lastPoint, SpeedType.G0, false));
            //根据前面的角度决定加工点是否反向
            // 转化为宽角度加工点
            if (camParamSource.Direction != OperatePlaneFlags.DirLeft)
            {
                // 获取指定角度的值
                var sansss = RotateCommon.GetRotateAngleForMachinePoints(RotateCommon.GetRangleFromDirection(OperatePlaneFlags.DirLeft, camParamSource.Direction), tempPanel, minRangleMachingPoint);
                minRangleMachingPoint = sansss.Item2;
            }

            return minRangleMachingPoint;
        }

       #endregion
    }
}
