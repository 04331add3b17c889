/*
 * Generates ordered tool-path points for an L-shaped door-board feature cut into a rectangular
 * panel, each point tagged with a speed type and a feed, in one of two styles picked by
 * GetMachiningSpeedPoints. Both style builders turn Direction and ArrowFace into a base corner and
 * two unit axis vectors, then size a working rectangle. They ask GetMachingPointsByVec for nested
 * rectangular loops repeated over Z passes and, depending on IsCornerFirst, ask
 * GetMachingPointsCutDiagonalByVec for four corner-chamfer segments, each emitted by
 * AddMachineForBrokenSlowByLine. Sub-lists are joined by a lift to SafeDist above the panel top
 * and a travel move, which becomes FastMove when CommonHelper.GetToolMoveIsOutPanel returns true.
 * Cutting Z is written as panel thickness minus the depth reached, so a depth beyond the thickness
 * gives a negative Z.
 */
using Clipper2Lib;
using netCore.Model;
using netCore.netMap;
using netDxf;
using netG;
using netModel.Enum;
using netModel.netHole;
using netToolLib;
using Obledex.Phoenix.Localization;
using System;
using System.Collections.Generic;
using System.Linq;

namespace netCore.MachinePoints
{
    /// <summary>
    /// Holds no state: every member is static and each call builds fresh point lists, so calls are
    /// independent of each other.
    /// </summary>
    public class SkeletonDoorBoardLPos
    {
        /// <summary>
        /// Dispatches on machineStyle only; handleTool becomes the single tool for every point
        /// produced, and the four panel bounds plus panelheight are passed through unchanged to the
        /// style builder.
        /// </summary>
        public static List<MachiningSpeedPoint> GetMachiningSpeedPoints(GlobalProcessParamUtil paramStation, CTool handleTool, CBaseSkeletonDoorBoardL baseCamObj, MachineStyleEnum machineStyle, double panelheight, double panelMaxX, double panelMinX, double panelMaxY, double panelMinY)
        {
            if (machineStyle == MachineStyleEnum.DoorBoardLShape)
            {
                return GetMachiningSpeedPointsForShape(paramStation, handleTool, baseCamObj, panelheight, panelMaxX, panelMinX, panelMaxY, panelMinY);
            }
            else if (machineStyle == MachineStyleEnum.DoorBoardLCut)
            {
                return GetMachiningSpeedPointsForCut(paramStation, handleTool, baseCamObj, panelheight, panelMaxX, panelMinX, panelMaxY, panelMinY);
            }
            // Any style other than the two L-board styles yields an empty list rather than null,
            // so callers can iterate the result without a check.
            return new List<MachiningSpeedPoint>();
        }
        /// <summary>
        /// Builds up to four sub-paths (corner chamfers, line slot, line face slot, board slot) and
        /// concatenates them in that order, inserting a safe-height lift and a travel move at every
        /// join and a final lift at the end.
        /// </summary>
        private static List<MachiningSpeedPoint> GetMachiningSpeedPointsForShape(GlobalProcessParamUtil paramStation, CTool tool, CBaseSkeletonDoorBoardL baseCamObj, double panelheight, double panelMaxX, double panelMinX, double panelMaxY, double panelMinY)
        {
            ///异形铰边
            CSkeletonDoorBoardLParam camParam = baseCamObj.ParamObj;

            // Each switch below sets only the coordinate of its own axis, so both coordinates of
            // the base point are filled only when Direction and ArrowFace lie on different axes.
            // Example: Direction Left and ArrowFace Down give base (panelMinX, panelMinY),
            // vectToLen (1,0) and vectToWidth (0,1), both pointing into the panel.
            Vector2 vecBasePoint = Vector2.NaN;
            Vector2 vectToLen = Vector2.Zero;
            Vector2 vectToWidth = Vector2.Zero;
            Vector2 operateVec = Vector2.Zero;
            // Direction picks the axis and sign of vectToLen and the panel edge that supplies one
            // base coordinate; each vector points away from the edge it names, e.g. Up gives -Y
            // starting at panelMaxY.
            switch (camParam.Direction)
            {
                case OperatePlaneFlags.Down:
                    operateVec.Y = 1;
                    vectToLen.Y = 1;
                    vecBasePoint.Y = panelMinY;
                    break;
                case OperatePlaneFlags.Up:
                    operateVec.Y = -1;
                    vectToLen.Y = -1;
                    vecBasePoint.Y = panelMaxY;
                    break;
                case OperatePlaneFlags.Left:
                    operateVec.X = 1;
                    vectToLen.X = 1;
                    vecBasePoint.X = panelMinX;
                    break;
                case OperatePlaneFlags.Right:
                    operateVec.X = -1;
                    vectToLen.X = -1;
                    vecBasePoint.X = panelMaxX;
                    break;
                default:
                    break;
            }
            // ArrowFace fills the other axis the same way, giving vectToWidth and the second base
            // coordinate.
            switch (camParam.ArrowFace)
            {
                case OperatePlaneFlags.Down:
                    operateVec.Y = 1;
                    vectToWidth.Y = 1;
                    vecBasePoint.Y = panelMinY;
                    break;
                case OperatePlaneFlags.Up:
                    operateVec.Y = -1;
                    vectToWidth.Y = -1;
                    vecBasePoint.Y = panelMaxY;
                    break;
                case OperatePlaneFlags.Left:
                    operateVec.X = 1;
                    vectToWidth.X = 1;
                    vecBasePoint.X = panelMinX;
                    break;
                case OperatePlaneFlags.Right:
                    operateVec.X = -1;
                    vectToWidth.X = -1;
                    vecBasePoint.X = panelMaxX;
                    break;
                default:
                    break;
            }
            operateVec.Normalize();

            // Only used below to size needCutPreWidth for the board slot.
            double handleToolR = tool.Diameter * 0.5;

            double cutToolD = camParam.CutToolDiameter;

            // The CutToolDiameter parameter is a fallback: when the global tool list holds a tool
            // numbered CutToolNo, that tool's diameter wins. Exists is checked first, so
            // FirstOrDefault cannot return null here.
            if (CTool.Tools.Exists(o=>o.Number== camParam.CutToolNo))
            {
                cutToolD = CTool.Tools.FirstOrDefault(o=>o.Number == camParam.CutToolNo).Diameter;
            }
            double length;
            double width;
            // With BindPanelLengthAndWidth the rectangle is the whole panel. Because the calls
            // below pass vectToWidth into the callee's length slot, length must be the extent
            // along the ArrowFace axis: Direction Left or Right puts ArrowFace on Y, so length is
            // the Y extent.
            if (camParam.BindPanelLengthAndWidth)
            {
                if (camParam.Direction==OperatePlaneFlags.Left|| camParam.Direction == OperatePlaneFlags.Right)
                {
                    length = panelMaxY - panelMinY;
                    width = panelMaxX - panelMinX;
                }
                else {
                    length = panelMaxX - panelMinX;
                    width = panelMaxY - panelMinY;
                }
            }
            else {
                // Otherwise the rectangle is the board plus the stacked margin on both sides.
                // Example: BoardLen 500, LineFaceWidth 10, LineSlotWidth 5, cut tool 6, Trimming 1
                // gives 500 + 2 × 22 = 544.
                length = camParam.BoardLen + 2 * (camParam.LineFaceWidth + camParam.LineSlotWidth + cutToolD + camParam.Trimming);
                width = camParam.BoardWidth + 2 * (camParam.LineFaceWidth + camParam.LineSlotWidth + cutToolD + camParam.Trimming);
            }
            
           
         
            // Passed as the cut depth, so LineSlotHeight is the material left under the slot:
            // panel 18 and LineSlotHeight 5 give depth 13 and a final Z of 5.
            double boardSlotHeight = panelheight - camParam.LineSlotHeight;
            // Total width the line slot band must clear, including trimming.
            double boardSlotWidth = camParam.LineSlotWidth + camParam.Trimming;

            int cutDirection = camParam.CutDirection;
            // A zero bias starts the line slot band right at the rectangle edge; the callee allows
            // the edge-clearing loops only when biasWidth is not positive.
            double biasWidth = 0;
            double needCutPreWidth = 0;

            double subPreToolD = 0;
            // When the tool is wider than the band, the excess becomes the callee's
            // needCutPreWidth. Example: tool 10, band 6 gives 4, so the callee starts 4 outside
            // the rectangle, widens the band to 10 and makes one loop whose inner tool edge lands
            // exactly 6 inside.
            if (tool.Diameter > boardSlotWidth)
            {
                subPreToolD = tool.Diameter - boardSlotWidth;
            }

            // The width vector is passed as the callee's length vector and vice versa; the line
            // slot is the only call with needClearEdge true.
            List<MachiningSpeedPoint> slotPointsWithClear = GetMachingPointsByVec(paramStation, vecBasePoint, vectToWidth, vectToLen,
                length, width, biasWidth, subPreToolD,
                panelheight, panelMaxX, panelMinX, panelMaxY, panelMinY,
                boardSlotWidth, boardSlotHeight, tool, cutDirection,
                true, camParam.ClearEdgeThickness, camParam.ClearEdgeSpeed);


            List<MachiningSpeedPoint> slotFacePointsWithClear = new List<MachiningSpeedPoint>();
            // The face band exists only when LineFaceHeight lies strictly between zero and the
            // thickness; otherwise the list stays empty and its join block below is skipped.
            if (camParam.LineFaceHeight > 0 && camParam.LineFaceHeight < panelheight)
            {
                boardSlotHeight = panelheight - camParam.LineFaceHeight;
                // Offsets the face band so it starts where the line slot band ends.
                biasWidth = camParam.LineSlotWidth + camParam.Trimming;

                slotFacePointsWithClear = GetMachingPointsByVec(paramStation, vecBasePoint, vectToWidth, vectToLen,
                     length, width, biasWidth, 0,
                    panelheight, panelMaxX, panelMinX, panelMaxY, panelMinY,
                    camParam.LineFaceWidth, boardSlotHeight, tool, cutDirection,
                    false, camParam.ClearEdgeThickness, camParam.ClearEdgeSpeed);
            }
           
            // Board slot depth, read the same way: BoardSlotHeight is the material left below it.
            boardSlotHeight = panelheight - camParam.BoardSlotHeight;

            // (1 − 1/√2)·r is the gap between a circle's 45° point and the corner of its bounding
            // square; for r = 5 that is about 1.464. It is capped at the cut tool diameter.
            needCutPreWidth = (1 - 1 / Math.Sqrt(2)) * handleToolR;
            if (needCutPreWidth > cutToolD)
            {
                needCutPreWidth = cutToolD;
            }

            // A tool wider than the board slot overrides the corner value with the excess: tool 10
            // and BoardSlotWidth 8 give 2 instead of 1.464.
            if (tool.Diameter > camParam.BoardSlotWidth)
            {
                needCutPreWidth = tool.Diameter - camParam.BoardSlotWidth;
            }
            // Places the board slot band past the face band, the line slot band, one cut-tool
            // width and the trimming, the same margin used for the unbound rectangle size.
            biasWidth = camParam.LineFaceWidth + camParam.LineSlotWidth + cutToolD + camParam.Trimming;


            List<MachiningSpeedPoint> boardPointsWithClear = GetMachingPointsByVec(paramStation, vecBasePoint, vectToWidth, vectToLen,
                   length, width, biasWidth, needCutPreWidth,
                  panelheight, panelMaxX, panelMinX, panelMaxY, panelMinY,
                  camParam.BoardSlotWidth, boardSlotHeight, tool, cutDirection,
                  false, camParam.ClearEdgeThickness, camParam.ClearEdgeSpeed
                  );

            // Points are flattened to Z 0 before this is added, so every lift lands at SafeDist
            // above the panel top.
            Vector3 toolHeightVec = new Vector3(0, 0, tool.SafeDist + panelheight);

            List<MachiningSpeedPoint> shapePointsWithClear = new List<MachiningSpeedPoint>();
            // The chamfer bias leaves out the cut tool diameter that the board slot bias includes.
            biasWidth = camParam.LineFaceWidth + camParam.LineSlotWidth + camParam.Trimming;
            // Corner chamfers are produced here only when IsCornerFirst is true; the cut style
            // produces them only when it is false.
            if (camParam.IsCornerFirst)
            {
                shapePointsWithClear.AddRange(
                   GetMachingPointsCutDiagonalByVec(paramStation, vecBasePoint, vectToWidth, vectToLen,
                              length, width, biasWidth, camParam.ChamferBias,
                              camParam.Trimming, camParam.SlowType, tool, camParam.LeftHeight,
                              camParam.CutSpeed, cutDirection,
                              camParam.SlowLen, camParam.SlowSpeed, panelheight, panelMaxX, panelMinX, panelMaxY, panelMinY));
            }

            List<MachiningSpeedPoint> result = new List<MachiningSpeedPoint>();
            MachiningSpeedPoint start;
            Vector3 startP;
            // The chamfer block opens with a SafeLocate above its first point at FeedSpeed and
            // closes with a SlotMoveDis lift at MachingSpeed, so the next block starts from safe
            // height.
            if (shapePointsWithClear.Count > 0)
            {
                start = shapePointsWithClear[0];
                startP = start.Point;
                Vector3 startXYSafeDisP = new Vector3(startP.X, startP.Y, 0) + toolHeightVec;
                result.Add(new MachiningSpeedPoint(startXYSafeDisP, SpeedType.SafeLocate, true, tool.FeedSpeed));
                result.AddRange(shapePointsWithClear);
                MachiningSpeedPoint end = result[result.Count - 1];
                Vector3 endP = end.Point;
                Vector3 endXYSafeDisP = new Vector3(endP.X, endP.Y, 0) + toolHeightVec;
                result.Add(new MachiningSpeedPoint(endXYSafeDisP, SpeedType.SlotMoveDis, true, tool.MachingSpeed));
            }

            // Joining pattern shared by the blocks below: lift above the last point, then travel
            // above the block's first point, as FastMove with the flag false and speed 0 when the
            // helper reports true, else SlotMoveDis at MachingSpeed.
            if (slotPointsWithClear.Count > 0)
            {
                if (result.Count > 0)
                {
                    MachiningSpeedPoint end = result[result.Count - 1];
                    Vector3 endP = end.Point;
                    Vector3 sourStartXYSafeDisP = new Vector3(endP.X, endP.Y, 0) + toolHeightVec;
                    result.Add(new MachiningSpeedPoint(sourStartXYSafeDisP, SpeedType.SafeLocate, true, tool.FeedSpeed));
                    start = slotPointsWithClear[0];
                    endP = start.Point;
                    Vector3 destStartXYSafeDisP = new Vector3(endP.X, endP.Y, 0) + toolHeightVec;

                    if (CommonHelper.GetToolMoveIsOutPanel(sourStartXYSafeDisP, destStartXYSafeDisP, tool,
                        panelMaxX, panelMinX, panelMaxY, panelMinY,
                        panelheight, OperatePlaneFlags.UpDown))
                    {
                        result.Add(new MachiningSpeedPoint(destStartXYSafeDisP, SpeedType.FastMove, false, 0));
                    }
                    else
                    {
                        result.Add(new MachiningSpeedPoint(destStartXYSafeDisP, SpeedType.SlotMoveDis, true, tool.MachingSpeed));
                    }
                }
                else
                {
                    // With no chamfer block before it, the slot block opens with a SlotMoveDis
                    // positioning point rather than SafeLocate.
                    start = slotPointsWithClear[0];
                    startP = start.Point;
                    result.Add(new MachiningSpeedPoint(new Vector3(startP.X, startP.Y, 0) + toolHeightVec,
                        SpeedType.SlotMoveDis, true,
                        tool.MachingSpeed));
                }
                result.AddRange(slotPointsWithClear);
            }
            //添加面槽加工点
            if (slotFacePointsWithClear.Count > 0)
            {
                // Same join as the line slot, except the lift itself is SlotMoveDis at
                // MachingSpeed instead of SafeLocate at FeedSpeed.
                if (result.Count > 0)
                {
                    MachiningSpeedPoint end = result[result.Count - 1];
                    Vector3 endP = end.Point;
                    Vector3 sourStartXYSafeDisP = new Vector3(endP.X, endP.Y, 0) + toolHeightVec;
                    result.Add(new MachiningSpeedPoint(sourStartXYSafeDisP, SpeedType.SlotMoveDis, true, tool.MachingSpeed));
                    start = slotFacePointsWithClear[0];
                    endP = start.Point;
                    Vector3 destStartXYSafeDisP = new Vector3(endP.X, endP.Y, 0) + toolHeightVec;

                    if (CommonHelper.GetToolMoveIsOutPanel(sourStartXYSafeDisP, destStartXYSafeDisP, tool,
                        panelMaxX, panelMinX, panelMaxY, panelMinY,
                        panelheight, OperatePlaneFlags.UpDown))
                    {
                        result.Add(new MachiningSpeedPoint(destStartXYSafeDisP, SpeedType.FastMove, false, 0));
                    }
                    else
                    {
                        result.Add(new MachiningSpeedPoint(destStartXYSafeDisP, SpeedType.SlotMoveDis, true, tool.MachingSpeed));
                    }
                }
                else
                {
                    start = slotFacePointsWithClear[0];
                    startP = start.Point;
                    result.Add(new MachiningSpeedPoint(new Vector3(startP.X, startP.Y, 0) + toolHeightVec,
                        SpeedType.SlotMoveDis, true,
                        tool.MachingSpeed));
                }
                result.AddRange(slotFacePointsWithClear);
            }
            // The board slot always lifts first. When earlier points exist, the travel is rapid if
            // the helper flags the move, and at machining speed otherwise.
            if (boardPointsWithClear.Count > 0)
            {
                Vector3 p;
                Vector3 xySafeDisP;
                if (result.Count > 0)
                {
                    MachiningSpeedPoint end = result[result.Count - 1];
                    Vector3 endP = end.Point;
                    result.Add(new MachiningSpeedPoint(new Vector3(endP.X, endP.Y, 0) + toolHeightVec, SpeedType.SafeLocate, true, tool.FeedSpeed));
                }
                start = boardPointsWithClear[0];
                p = start.Point;
                xySafeDisP = new Vector3(p.X, p.Y, 0) + toolHeightVec;
                if (result.Count > 0)
                {
                    // start is rebound to the lift point just added, so the out-of-panel test
                    // measures the travel from the lift to above the board slot start.
                    start = result[result.Count - 1];
                    if (CommonHelper.GetToolMoveIsOutPanel(start.Point, xySafeDisP, tool, panelMaxX, panelMinX, panelMaxY, panelMinY, panelheight, OperatePlaneFlags.UpDown))
                    {
                        result.Add(new MachiningSpeedPoint(xySafeDisP, SpeedType.FastMove, false, 0));
                    }
                    else
                    {
                        result.Add(new MachiningSpeedPoint(xySafeDisP, SpeedType.SlotMoveDis, true, tool.MachingSpeed));
                    }
                }
                else
                {
                    result.Add(new MachiningSpeedPoint(xySafeDisP, SpeedType.SlotMoveDis, true, tool.MachingSpeed));
                }
                result.AddRange(boardPointsWithClear);
            }
            // A closing lift at FeedSpeed leaves the tool at safe height above the last cut point;
            // an empty result stays empty.
            if (result.Count > 0)
            {
                MachiningSpeedPoint end = result[result.Count - 1];
                Vector3 endP = end.Point;
                result.Add(new MachiningSpeedPoint(new Vector3(endP.X, endP.Y, 0) + toolHeightVec, SpeedType.SafeLocate, true, tool.FeedSpeed));
            }




            return result;
        }

        
        /// <summary>
        /// 通用点位计算
        /// </summary>
        /// <param name="vecBasePoint">基点</param>
        /// <param name="vectToLen">长度方向 0,1的单位向量</param>
        /// <param name="vectToWidth">宽度方向 0,1的单位向量</param>
        /// <param name="length">加工图形的长度</param>
        /// <param name="width">加工图形的宽度</param>
        /// <param name="biasWidth">加工位置到边界的距离</param>
        /// <param name="needCutPreWidth">是否需要向左下方进行预加工</param>
        /// <param name="panelheight">板材厚度</param>
        /// <param name="panelMaxX">板子最大x</param>
        /// <param name="panelMinX">板子最小x</param>
        /// <param name="panelMaxY">板子最大y</param>
        /// <param name="panelMinY">板子最小y</param>
        /// <param name="cutWidth">单次进刀宽度</param>
        /// <param name="cutDepth">加工深度</param>
        /// <param name="tool">配置刀具</param>
        /// <param name="cutdirection">进刀方式，1 顺时针 2逆时针</param>
        /// <param name="needClearEdge">是否需要清边</param>
        /// <param name="clearEdgeWidth">清边宽度</param>
        /// <param name="clearEdgeSpeed">清边速度</param>
        /// <param name="needHoleIn">是否需要切入</param>
        /// <param name="hasCutDepthPre">是否已经预加工深度</param>
        /// <param name="cutSpeed">加工速度</param>
        public static List<MachiningSpeedPoint> GetMachingPointsByVec(GlobalProcessParamUtil paramStation, 
            Vector2 vecBasePoint, Vector2 vectToLen, Vector2 vectToWidth, 
            double length, double width, 
             double biasWidth, double needCutPreWidth,
            double panelheight, double panelMaxX, double panelMinX, double panelMaxY, double panelMinY,
            double cutWidth, double cutDepth, CTool tool,
            int cutdirection,
            bool needClearEdge,
            double clearEdgeWidth, double clearEdgeSpeed,
            bool needHoleIn=false,
            double hasCutDepthPre=0,double cutSpeed=0)
        {
            // The first loop's band width is the full tool diameter; later loops advance by
            // preCutLength, the step CommonPosUtil derives from the diameter and the
            // SlotToolSpacing setting.
            double toolR = tool.Diameter * 0.5;
            double cutLength = tool.Diameter;

            double preCutLength = CommonPosUtil.GetCutLengthForDiameter(tool.Diameter, paramStation.SlotToolSpacing, true);





            // Edge clearing runs only for a band starting at the rectangle edge (biasWidth not
            // positive) and with a positive clearEdgeWidth, whatever the caller asked.
            if (biasWidth>0)
            {
                needClearEdge = false;
            }
            if (clearEdgeWidth<=0)
            {
                needClearEdge = false;
            }

         

         
            List<Vector3> holeInPoints = new List<Vector3>();
            List<List<Vector3>> clearPoints = new List<List<Vector3>>();
            List<List<Vector3>> facePoints = new List<List<Vector3>>();

            double cutd = 0;
            // Clearing loops start one tool radius outside the base corner on both axes and step
            // inward by at most toolR until clearEdgeWidth is reached; the 0.00005 tolerance stops
            // a rounding-only extra loop. Example: width 7 and toolR 3 give loops at 3, 6 and 7.
            if (needClearEdge)
            {
                double preBiasWidth = clearEdgeWidth;
                double subDealWidth = preBiasWidth;
                if (preBiasWidth > toolR)
                {
                    subDealWidth = toolR;
                }
                Vector2 start = GeoMathUtil.MovePointAlongVector(vecBasePoint, -vectToLen, toolR);
                start = GeoMathUtil.MovePointAlongVector(start, -vectToWidth, toolR);
                Vector2 starCirBG = GeoMathUtil.MovePointAlongVector(start, vectToWidth, (width + toolR + toolR));
                while (cutd < preBiasWidth - 0.00005)
                {
                    cutd = cutd + subDealWidth;
                    if (cutd > preBiasWidth)
                    {
                        cutd = preBiasWidth;
                    }
                    // p1 sits on the outer line of the far width side, so each loop enters from
                    // the outside boundary, runs the inset rectangle through startMove, endmove
                    // and p3, and ends at p4, cutd below p1.
                    Vector2 p1 = GeoMathUtil.MovePointAlongVector(starCirBG, vectToLen, cutd);

                    Vector2 startMove = GeoMathUtil.MovePointAlongVector(start, vectToLen, cutd);
                    startMove = GeoMathUtil.MovePointAlongVector(startMove, vectToWidth, cutd);

                    Vector2 endmove = GeoMathUtil.MovePointAlongVector(startMove, vectToLen, (length + toolR + toolR - cutd - cutd));

                    Vector2 p3 = GeoMathUtil.MovePointAlongVector(endmove, vectToWidth, (width + toolR + toolR - cutd - cutd));
                    Vector2 p4 = GeoMathUtil.MovePointAlongVector(p1, -vectToWidth, cutd);
                    List<Vector3> des = new List<Vector3>();
                    des.Add(new Vector3(p1.X,p1.Y, 0));
                    des.Add(new Vector3(startMove.X, startMove.Y, 0));
                    des.Add(new Vector3(endmove.X, endmove.Y, 0));
                    des.Add(new Vector3(p3.X, p3.Y, 0));
                    des.Add(new Vector3(p4.X, p4.Y, 0));

                    clearPoints.Add(des);
                }
            }
            // Plunge points are the four corners of the rectangle inset by biasWidth, in the order
            // base corner, width side, length side, opposite corner.
            if (needHoleIn)
            {

                Vector2 start = GeoMathUtil.MovePointAlongVector(vecBasePoint, vectToLen, biasWidth);
                start = GeoMathUtil.MovePointAlongVector(start, vectToWidth, biasWidth);

                double drillLen = length - biasWidth - biasWidth;
                double drillWidth = width - biasWidth - biasWidth;

                Vector2 holeInOption2 = GeoMathUtil.MovePointAlongVector(start, vectToWidth, drillWidth);
                Vector2 holeInOption3 = GeoMathUtil.MovePointAlongVector(start, vectToLen, drillLen);
                Vector2 holeInOption1 = GeoMathUtil.MovePointAlongVector(holeInOption3, vectToWidth, drillWidth);
                holeInPoints.Add(new Vector3(start.X, start.Y, 0));
                holeInPoints.Add(new Vector3(holeInOption2.X, holeInOption2.Y, 0));//邻边
                holeInPoints.Add(new Vector3(holeInOption3.X, holeInOption3.Y, 0));
                holeInPoints.Add(new Vector3(holeInOption1.X, holeInOption1.Y, 0));
            }

            // subW is the outer boundary of the loop band; a positive needCutPreWidth pulls it
            // outward. Example: length 544, biasWidth 22 and needCutPreWidth 2 give subW 20 and
            // subLen 504.
            double subW = biasWidth - needCutPreWidth;

            double subLen = length - subW - subW;
            double subWid = width - subW - subW;

            double sloatW = cutWidth + needCutPreWidth;

            Vector2 start2 = GeoMathUtil.MovePointAlongVector(vecBasePoint, vectToLen, subW);
            start2 = GeoMathUtil.MovePointAlongVector(start2, vectToWidth, subW);
            // The first loop's centre is toolR inside start2 on both axes, so its outer tool edge
            // follows the subW rectangle and its sides are shortened by one diameter.
            Vector2 holeInPoint2 = GeoMathUtil.MovePointAlongVector(start2, vectToLen, toolR);
            holeInPoint2 = GeoMathUtil.MovePointAlongVector(holeInPoint2, vectToWidth, toolR);


            Vector2 vecToWid1 = GeoMathUtil.MovePointAlongVector(holeInPoint2, vectToWidth, subWid - cutLength);
            Vector2 vecToLen1 = GeoMathUtil.MovePointAlongVector(holeInPoint2, vectToLen, subLen - cutLength);
            Vector2 vecToWidLen = GeoMathUtil.MovePointAlongVector(vecToLen1, vectToWidth, subWid - cutLength);

            double lenCan = cutLength;

            List<Vector3> firstPoints = new List<Vector3>();
            firstPoints.Add(new Vector3(holeInPoint2.X, holeInPoint2.Y, 0));
            firstPoints.Add(new Vector3(vecToWid1.X, vecToWid1.Y, 0));
            firstPoints.Add(new Vector3(vecToWidLen.X, vecToWidLen.Y, 0));
            firstPoints.Add(new Vector3(vecToLen1.X, vecToLen1.Y, 0));
            facePoints.Add(firstPoints);

            // Each later loop moves the centre to lenCan − toolR, keeping the inner tool edge at
            // lenCan from the boundary; lenCan is capped at sloatW and maxCul allows at most 100
            // extra loops. Example: tool 10, sloatW 22, step 8 give lenCan 10, 18, 22, i.e.
            // centres at 5, 13, 17.
            int maxCul = 0;
            while (lenCan < sloatW - 0.00005&&maxCul<100)
            {
                lenCan = lenCan + preCutLength;
                maxCul++;

                
                if (lenCan> sloatW)
                {
                    lenCan = sloatW;
                }
                Vector2 newstart = GeoMathUtil.MovePointAlongVector(start2, vectToLen, lenCan - toolR);
                newstart = GeoMathUtil.MovePointAlongVector(newstart, vectToWidth, lenCan - toolR);
                Vector2 newwid = GeoMathUtil.MovePointAlongVector(newstart, vectToWidth, subWid - (lenCan - toolR) * 2);
                Vector2 newlen = GeoMathUtil.MovePointAlongVector(newstart, vectToLen, subLen - (lenCan - toolR) * 2);
                Vector2 newWidLen = GeoMathUtil.MovePointAlongVector(newlen, vectToWidth, subWid - (lenCan - toolR) * 2);

                List<Vector3> normalPoints = new List<Vector3>();
                normalPoints.Add(new Vector3(newstart.X,newstart.Y,0));
                normalPoints.Add(new Vector3(newwid.X, newwid.Y, 0));
                normalPoints.Add(new Vector3(newWidLen.X, newWidLen.Y, 0));
                normalPoints.Add(new Vector3(newlen.X, newlen.Y,0));
                facePoints.Add(normalPoints);
            }

            // cutSpeed replaces the tool's machining speed only when positive and either passes
            // continue below an already cut depth or the target goes deeper than the panel.
            // machingCutDepth starts at hasCutDepthPre so the first pass steps below what is
            // already cut.
            double machingSpeed = tool.MachingSpeed;
            double machingCutDepth = 0;
            if (hasCutDepthPre > 0)
            {
                machingCutDepth = hasCutDepthPre;
                if (cutSpeed > 0)
                {
                    machingSpeed = cutSpeed;
                }
            }
            else if (cutDepth > panelheight)
            {
                if (cutSpeed > 0)
                {
                    machingSpeed = cutSpeed;
                }
            }

            // Depth per Z pass comes from CommonPosUtil for this tool.
            double cutOneZDeep = CommonPosUtil.GetCutDepthForTool(tool,paramStation,false,false,false,null);

            List<MachiningSpeedPoint> result = new List<MachiningSpeedPoint>();

            double toollenxDis = tool.SafeDist;
            // Example: cutDepth 13 and step 5 give 3 passes at 5, 10 and 13 (the last clamped);
            // with hasCutDepthPre 12 and cutDepth 18.5 there are 2 passes at 17 and 18.5.
            int cutNum = (int)Math.Ceiling((cutDepth - hasCutDepthPre) / cutOneZDeep);
            Vector3 toolFacexDis = new Vector3(0, 0, toollenxDis + panelheight);

            bool startstandPointLine = false;
            // For each plunge corner the tool lifts, travels above it and then goes straight to
            // full cutDepth as a SafeLocate at FeedSpeed. The flag set afterwards forces one
            // lift-and-travel before the first face loop.
            if (holeInPoints.Count > 0)
            {
                Vector3 faceHeight = new Vector3(0, 0, panelheight - cutDepth);
                for (int j = 0; j < holeInPoints.Count; j++)
                {
                    if (result.Count>0)
                    {
                        MachiningSpeedPoint start = result[result.Count - 1];
                        Vector3 startP = start.Point;
                        Vector3 sourStartXYSafeDisP = new Vector3(startP.X, startP.Y, 0) + toolFacexDis;
                        result.Add(new MachiningSpeedPoint(sourStartXYSafeDisP, SpeedType.SafeLocate, true, tool.FeedSpeed));
                        Vector3 destp = holeInPoints[j];

                        Vector3 destStartXYSafeDisP = new Vector3(destp.X, destp.Y, 0) + toolFacexDis;
                        if (CommonHelper.GetToolMoveIsOutPanel(sourStartXYSafeDisP, destStartXYSafeDisP, tool,
                           panelMaxX, panelMinX, panelMaxY, panelMinY,
                            panelheight, OperatePlaneFlags.UpDown))
                        {
                            result.Add(new MachiningSpeedPoint(destStartXYSafeDisP, SpeedType.FastMove, false, 0));
                        }
                        else
                        {
                            result.Add(new MachiningSpeedPoint(destStartXYSafeDisP, SpeedType.SlotMoveDis, true, machingSpeed));
                        }
                    }

                    result.Add(new MachiningSpeedPoint(new Vector3(holeInPoints[j].X, holeInPoints[j].Y, 0) + faceHeight, SpeedType.SafeLocate, true, tool.FeedSpeed));
                }
                startstandPointLine = true;
            }


            // Within each pass the clearing loops run before the face loops, all at the same Z.
            for (int i = 0; i < cutNum; i++)
            {
                machingCutDepth += cutOneZDeep;
                if (machingCutDepth > cutDepth)
                {
                    machingCutDepth = cutDepth;
                }
                Vector3 faceHeight = new Vector3(0, 0, panelheight - machingCutDepth);

                for (int j = 0; j < clearPoints.Count; j++)
                {
                    List<Vector3> tempPoints = clearPoints[j];
                    // cutdirection 1 asks for clockwise and 2 for anticlockwise; other values keep
                    // the built order. Reverse acts on the stored loop, so later passes find it
                    // already in the wanted order and leave it as is.
                    if (GeoMathUtil.IsPolygonAntiClockWise(tempPoints))
                    {
                        if (cutdirection == 1)//顺时针  我们的图是逆时针  需要反转
                        {
                            tempPoints.Reverse();
                        }

                    }
                    else if (cutdirection == 2)//逆时针// 反转
                    {
                        tempPoints.Reverse();
                    }

                    // Between clearing loops the lift is SlotMoveDis at machining speed; clearing
                    // moves use CutForClear at clearEdgeSpeed. A clearing loop emitted into an
                    // empty result gets no approach point.
                    if (result.Count > 0)
                    {
                        MachiningSpeedPoint start = result[result.Count - 1];
                        Vector3 startP = start.Point;
                        Vector3 sourStartXYSafeDisP = new Vector3(startP.X, startP.Y, 0) + toolFacexDis;
                        result.Add(new MachiningSpeedPoint(sourStartXYSafeDisP, SpeedType.SlotMoveDis, true, machingSpeed));
                        Vector3 destp = tempPoints[0];

                        Vector3 destStartXYSafeDisP = new Vector3(destp.X, destp.Y, 0) + toolFacexDis;
                        if (CommonHelper.GetToolMoveIsOutPanel(sourStartXYSafeDisP, destStartXYSafeDisP, tool,
                           panelMaxX, panelMinX, panelMaxY, panelMinY,
                            panelheight, OperatePlaneFlags.UpDown))
                        {
                            result.Add(new MachiningSpeedPoint(destStartXYSafeDisP, SpeedType.FastMove, false, 0));
                        }
                        else
                        {
                            result.Add(new MachiningSpeedPoint(destStartXYSafeDisP, SpeedType.SlotMoveDis, true, machingSpeed));
                        }
                    }


                    for (int k = 0; k < tempPoints.Count; k++)
                    {
                        result.Add(new MachiningSpeedPoint(new Vector3(tempPoints[k].X, tempPoints[k].Y, 0) + faceHeight,
                            SpeedType.CutForClear, true, clearEdgeSpeed));
                    }


                  
                }

                for (int j = 0; j < facePoints.Count; j++)
                {
                    List<Vector3> tempPoints = facePoints[j];
                    if (GeoMathUtil.IsPolygonAntiClockWise(tempPoints))
                    {
                        if (cutdirection == 1)//顺时针  我们的图是逆时针  需要反转
                        {
                            tempPoints.Reverse();
                        }

                    }
                    else if (cutdirection == 2)//逆时针// 反转
                    {
                        tempPoints.Reverse();
                    }

                    if (result.Count > 0)
                    {
                       // GetListSortByNearest returns a rotated copy starting at the vertex
                       // nearest the last emitted point, so consecutive loops and passes link with
                       // the shortest move at depth instead of a lift.
                       tempPoints= GetListSortByNearest(tempPoints, result[result.Count - 1].Point);
                    }

                    // Only the first face loop after the plunge corners is approached from safe
                    // height; the flag is then cleared.
                    if (startstandPointLine)//是否需要补充当前坐标到切割点的移动线路
                    {

                        if (result.Count > 0)
                        {
                            MachiningSpeedPoint start = result[result.Count - 1];
                            Vector3 startP = start.Point;
                            Vector3 sourStartXYSafeDisP = new Vector3(startP.X, startP.Y, 0) + toolFacexDis;
                            result.Add(new MachiningSpeedPoint(sourStartXYSafeDisP, SpeedType.SafeLocate, true, tool.FeedSpeed));
                            Vector3 destp = tempPoints[0];

                            Vector3 destStartXYSafeDisP = new Vector3(destp.X, destp.Y, 0) + toolFacexDis;
                            if (CommonHelper.GetToolMoveIsOutPanel(sourStartXYSafeDisP, destStartXYSafeDisP, tool,
                                panelMaxX, panelMinX, panelMaxY, panelMinY,
                                panelheight, OperatePlaneFlags.UpDown))
                            {
                                result.Add(new MachiningSpeedPoint(destStartXYSafeDisP, SpeedType.FastMove, false, 0));
                            }
                            else
                            {
                                result.Add(new MachiningSpeedPoint(destStartXYSafeDisP, SpeedType.SlotMoveDis, true, machingSpeed));
                            }

                        }




                        startstandPointLine = false;
                    }
                    // Appending the first vertex closes the rectangle. The first vertex is tagged
                    // SafeLocate at FeedSpeed and the rest SlotMoveDis at the chosen machining
                    // speed.
                    tempPoints.Add(tempPoints[0]);
                    for (int k = 0; k < tempPoints.Count; k++)//加工连接
                    {

                        if (k == 0)
                        {
                            result.Add(new MachiningSpeedPoint(new Vector3(tempPoints[k].X, tempPoints[k].Y, 0) + faceHeight, SpeedType.SafeLocate, true, tool.FeedSpeed));
                        }
                        else
                        {
                            result.Add(new MachiningSpeedPoint(new Vector3(tempPoints[k].X, tempPoints[k].Y, 0) + faceHeight, SpeedType.SlotMoveDis, true, machingSpeed));
                        }
                    }
                }



            }

            return result;
        }

        /// <summary>
        /// Rotates the list to start at the point nearest prePoint by XY distance, keeping cyclic
        /// order. Example: [A, B, C, D] with C nearest gives [C, D, A, B]. Ties keep the earlier
        /// index, and an empty list returns empty.
        /// </summary>
        private static List<Vector3> GetListSortByNearest(List<Vector3> list,Vector3 prePoint)
        {
            List<Vector3> result = new List<Vector3>();
            double dis = 99999999.0;
            int index = 0;
            for (int i = 0; i < list.Count; i++)
            {
                double curdis = Vector3.DistanceXY(list[i], prePoint);
                if (curdis< dis)
                {
                    dis = curdis;
                    index = i;
                }
            }
            if (index==0)
            {
                result.AddRange(list);
            }
            else
            {
                result.AddRange(list.Skip(index).Take(list.Count-index));
                result.AddRange(list.Take(index));
            }
            return result;
        }

        /// <summary>
        /// 对角线切割加工坐标
        /// </summary>
        public static List<MachiningSpeedPoint> GetMachingPointsCutDiagonalByVec(GlobalProcessParamUtil paramStation,
            Vector2 vecBasePoint, Vector2 vectToLen, Vector2 vectToWidth,
            double length, double width,
            double biasWidth, double chamferBias, double trimming, int slowType, CTool tool,
            double leftHeight, double cutSpeed, int cutdirection, double slowLen, double slowSpeed,
            double panelheight, double panelMaxX, double panelMinX, double panelMaxY, double panelMinY)
        {
            // vec1 grows the working rectangle by toolR − trimming on each side; temp is its outer
            // base corner.
            double toolR = tool.Diameter * 0.5;

            double toollenxDis = tool.SafeDist;

            List<Vector3> path1 = new List<Vector3>();


            List<Vector3> path2 = new List<Vector3>();
            List<Vector3> path3 = new List<Vector3>();
            List<Vector3> path4 = new List<Vector3>();

            double vec1 = toolR - trimming;
            Vector2 temp = GeoMathUtil.MovePointAlongVector(vecBasePoint, -vectToLen, vec1);

            temp = GeoMathUtil.MovePointAlongVector(temp, -vectToWidth, vec1);
            // Chamfer leg measured from the grown corner. Example: toolR 3, trimming 1, biasWidth
            // 16, chamferBias 0 give vec1 2 and biasLineInto 32 + 2 + 3 × (2 − √2) ≈ 35.76.
            double biasLineInto = biasWidth * 2 + vec1 + toolR * (2 - Math.Sqrt(2)) + chamferBias;
           
            // temp2 and temp3 are the chamfer ends across the base corner; the pairs temp5/temp6,
            // temp9/temp7 and temp11/temp10 cut the far-length, far-width and opposite corners
            // with the same leg vec1 + biasLineInto.
            Vector2 temp2 = GeoMathUtil.MovePointAlongVector(temp, vectToLen, vec1 + biasLineInto);
            Vector2 temp3 = GeoMathUtil.MovePointAlongVector(temp, vectToWidth, vec1 + biasLineInto);

            Vector2 temp5 = GeoMathUtil.MovePointAlongVector(temp, vectToLen, length - biasLineInto + vec1);
            Vector2 temp6 = GeoMathUtil.MovePointAlongVector(temp3, vectToLen, length + vec1 + vec1);
            Vector2 temp7 = GeoMathUtil.MovePointAlongVector(temp2, vectToWidth, width + vec1 + vec1);

            Vector2 temp9 = GeoMathUtil.MovePointAlongVector(temp, vectToWidth, width - biasLineInto + vec1);
            Vector2 temp10 = GeoMathUtil.MovePointAlongVector(temp6, vectToWidth, width - biasLineInto*2);
            Vector2 temp11 = GeoMathUtil.MovePointAlongVector(temp5, vectToWidth, width + vec1 + vec1);

            path2.Add(new Vector3(temp6.X, temp6.Y, 0));
            path2.Add(new Vector3(temp5.X, temp5.Y, 0));

            path1.Add(new Vector3(temp2.X, temp2.Y, 0));
            path1.Add(new Vector3(temp3.X, temp3.Y, 0));

            path3.Add(new Vector3(temp9.X, temp9.Y, 0));
            path3.Add(new Vector3(temp7.X, temp7.Y, 0));

            path4.Add(new Vector3(temp11.X, temp11.Y, 0));
            path4.Add(new Vector3(temp10.X, temp10.Y, 0));
            // Order path1, path3, path4, path2 visits the corners around the rectangle. With eight
            // points, reversing the list keeps the same pairs at indexes 0-1, 2-3, 4-5 and 6-7 but
            // flips each segment and the visiting order.
            List<Vector3> listtemp = new List<Vector3>();
            listtemp.AddRange(path1);
            listtemp.AddRange(path3);
            listtemp.AddRange(path4);
            listtemp.AddRange(path2);
            if (GeoMathUtil.IsPolygonAntiClockWise(listtemp))
            {
                if (cutdirection == 1)//顺时针  我们的图是逆时针  需要反转
                {
                    listtemp.Reverse();
                }

            }
            else if (cutdirection == 2)//逆时针// 反转
            {
                listtemp.Reverse();
            }



            List<MachiningSpeedPoint> result = new List<MachiningSpeedPoint>();

            // One pass through the panel, or two when leftHeight is positive: the first stops
            // leftHeight above the bottom and the last goes through by AdditionalDepth. Example:
            // panel 18, leftHeight 6, AdditionalDepth 0.5 give depths 12 and 18.5, i.e. Z 6 and
            // −0.5.
            int leftheightDriPanelCut = 1;//1刀或者2刀 如果有下图形也需要是2刀

            if (leftHeight > 0)
            {
                leftheightDriPanelCut++;
            }
            for (int kk = 0; kk < leftheightDriPanelCut; kk++)
            {
                double cutDepth = kk == leftheightDriPanelCut - 1 ? panelheight + paramStation.AdditionalDepth : panelheight - leftHeight;
                double machingSpeed = tool.MachingSpeed;
                // cutSpeed, when positive, applies only to the last (through) pass.
                if (cutSpeed > 0 && kk == leftheightDriPanelCut - 1)
                {
                    machingSpeed = cutSpeed;
                }



                // With slowType 1 and a positive slowLen, each segment first gets a slow entry
                // run; only the first of the four is marked first.
                if (slowType == 1 && slowLen > 0)//断续加工
                {
                    AddMachineForBrokenSlowByLine(result, listtemp.Take(2).ToList(), cutDepth, tool, machingSpeed, panelheight, true, true, slowLen, slowSpeed, panelMaxX, panelMinX, panelMaxY, panelMinY);
                    AddMachineForBrokenSlowByLine(result, listtemp.Skip(2).Take(2).ToList(), cutDepth, tool, machingSpeed, panelheight, true, false, slowLen, slowSpeed, panelMaxX, panelMinX, panelMaxY, panelMinY);
                    AddMachineForBrokenSlowByLine(result, listtemp.Skip(4).Take(2).ToList(), cutDepth, tool, machingSpeed, panelheight, true, false, slowLen, slowSpeed, panelMaxX, panelMinX, panelMaxY, panelMinY);
                    AddMachineForBrokenSlowByLine(result, listtemp.Skip(6).Take(2).ToList(), cutDepth, tool, machingSpeed, panelheight, true, false, slowLen, slowSpeed, panelMaxX, panelMinX, panelMaxY, panelMinY);
                }

                // Each full segment is marked first here, so each gets its own lift and travel
                // before cutting.
                AddMachineForBrokenSlowByLine(result, listtemp.Take(2).ToList(), cutDepth, tool, machingSpeed, panelheight, false, true, slowLen, slowSpeed, panelMaxX, panelMinX, panelMaxY, panelMinY);
                AddMachineForBrokenSlowByLine(result, listtemp.Skip(2).Take(2).ToList(), cutDepth, tool, machingSpeed, panelheight, false, true, slowLen, slowSpeed, panelMaxX, panelMinX, panelMaxY, panelMinY);
                AddMachineForBrokenSlowByLine(result, listtemp.Skip(4).Take(2).ToList(), cutDepth, tool, machingSpeed, panelheight, false, true, slowLen, slowSpeed, panelMaxX, panelMinX, panelMaxY, panelMinY);
                AddMachineForBrokenSlowByLine(result, listtemp.Skip(6).Take(2).ToList(), cutDepth, tool, machingSpeed, panelheight, false, true, slowLen, slowSpeed, panelMaxX, panelMinX, panelMaxY, panelMinY);

                // With trimming, the four segments are cut again with slowLen 0, so their slow
                // stretches collapse to zero length; only the first lifts, and the others follow
                // on at depth from the previous end.
                if (trimming > 0)
                {
                    AddMachineForBrokenSlowByLine(result, listtemp.Take(2).ToList(), cutDepth, tool, machingSpeed, panelheight, false, true, 0, slowSpeed, panelMaxX, panelMinX, panelMaxY, panelMinY);
                    AddMachineForBrokenSlowByLine(result, listtemp.Skip(2).Take(2).ToList(), cutDepth, tool, machingSpeed, panelheight, false, false, 0, slowSpeed, panelMaxX, panelMinX, panelMaxY, panelMinY);
                    AddMachineForBrokenSlowByLine(result, listtemp.Skip(4).Take(2).ToList(), cutDepth, tool, machingSpeed, panelheight, false, false, 0, slowSpeed, panelMaxX, panelMinX, panelMaxY, panelMinY);
                    AddMachineForBrokenSlowByLine(result, listtemp.Skip(6).Take(2).ToList(), cutDepth, tool, machingSpeed, panelheight, false, false, 0, slowSpeed, panelMaxX, panelMinX, panelMaxY, panelMinY);
                }
            }
            return result;
        }

        /// <summary>
        /// 断续加工功能
        /// </summary>
        private static void AddMachineForBrokenSlowByLine(List<MachiningSpeedPoint> machinePointList,
            List<Vector3> vectListtempLine1, double cutDepth, CTool tool, 
            double destMachingSpeed, double panelheight,bool isBroken,bool isfirst,
            double slowLen, double slowSpeed,
            double panelMaxX, double panelMinX, double panelMaxY, double panelMinY)
        {
            // Lifts go to SafeDist above the panel top, and cutting points to thickness minus
            // cutDepth.
            double toollenxDis = tool.SafeDist;

            Vector3 toollenxDisZ = new Vector3(0, 0, toollenxDis + panelheight);

            Vector3 shapeZ = new Vector3(0, 0, panelheight - cutDepth);

            // The entry point comes from GeoMathUtil.GetProLongPoint using both segment ends and a
            // distance of diameter/√2 (about 4.243 for a 6 mm tool); the tool travels above it at
            // safe height when the list already holds points.
            if (isBroken)//减速插入
            {
                double halfToolD = tool.Diameter / Math.Sqrt(2);
                Vector3 intoP = GeoMathUtil.GetProLongPoint(vectListtempLine1[1], vectListtempLine1[0], halfToolD);

                if (machinePointList.Count > 0)
                {
                    MachiningSpeedPoint start = machinePointList[machinePointList.Count - 1];
                    Vector3 sourStartP = start.Point;
                    Vector3 sourStartXYSafeDisP = new Vector3(sourStartP.X, sourStartP.Y, 0) + toollenxDisZ;
                    machinePointList.Add(new MachiningSpeedPoint(sourStartXYSafeDisP, SpeedType.SafeLocate, true, tool.FeedSpeed));

                    Vector3 destp = intoP;

                    Vector3 destStartXYSafeDisP = new Vector3(destp.X, destp.Y, 0) + toollenxDisZ;
                    if (CommonHelper.GetToolMoveIsOutPanel(sourStartXYSafeDisP, destStartXYSafeDisP, tool,
                        panelMaxX, panelMinX, panelMaxY, panelMinY,
                        panelheight, OperatePlaneFlags.UpDown))
                    {
                        machinePointList.Add(new MachiningSpeedPoint(destStartXYSafeDisP, SpeedType.FastMove, false, 0));
                    }
                    else
                    {
                        machinePointList.Add(new MachiningSpeedPoint(destStartXYSafeDisP, SpeedType.SlotMoveDis, true, destMachingSpeed));
                    }
                }


                // When the last point already sits at this depth (within 0.1), the entry is a
                // CutForClear at machining speed so the tool stays down; otherwise it is a
                // SafeLocate at FeedSpeed.
                SpeedType inSpeedType = SpeedType.SafeLocate;
                double inspeed = tool.FeedSpeed;
                if (machinePointList.Count > 0)
                {
                    MachiningSpeedPoint start = machinePointList[machinePointList.Count - 1];
                    if (Math.Abs(start.Point.Z - shapeZ.Z) < 0.1)
                    {
                        inSpeedType = SpeedType.CutForClear;
                        inspeed = destMachingSpeed;
                    }
                }

                // The slow CutSlowToSlot run covers slowLen + diameter/√2 from the entry point, or
                // ends at the segment start when that start is not farther than this.
                if (Vector3.Distance(intoP, vectListtempLine1[0]) > slowLen + halfToolD)
                {

                    Vector2 vectToLen = GeoMathUtil.GetVectorFromPoints(vectListtempLine1[1], vectListtempLine1[0]);

                    Vector3 slowCutStart = GeoMathUtil.MovePointAlongVector(intoP, vectToLen, slowLen+ halfToolD);

                    machinePointList.Add(new MachiningSpeedPoint(new Vector3(intoP.X, intoP.Y, 0) + shapeZ, inSpeedType, true, inspeed));
                    machinePointList.Add(new MachiningSpeedPoint(new Vector3(slowCutStart.X, slowCutStart.Y, 0) + shapeZ, SpeedType.CutSlowToSlot, true, slowSpeed));
             
                }
                else
                {
                    machinePointList.Add(new MachiningSpeedPoint(new Vector3(intoP.X, intoP.Y, 0) + shapeZ, inSpeedType, true, inspeed));
                    machinePointList.Add(new MachiningSpeedPoint(new Vector3(vectListtempLine1[0].X, vectListtempLine1[0].Y, 0) + shapeZ, SpeedType.CutSlowToSlot, true, slowSpeed));
                }
            }
            else
            {
                // Only a segment marked first lifts and travels above its start; the others
                // continue from wherever the list ends.
                if (isfirst)
                {
                    if (machinePointList.Count > 0)
                    {
                        MachiningSpeedPoint start = machinePointList[machinePointList.Count - 1];
                        Vector3 sourStartP = start.Point;
                        Vector3 sourStartXYSafeDisP = new Vector3(sourStartP.X, sourStartP.Y, 0) + toollenxDisZ;
                        machinePointList.Add(new MachiningSpeedPoint(sourStartXYSafeDisP, SpeedType.SafeLocate, true, tool.FeedSpeed));

                        Vector3 destp = vectListtempLine1[0];

                        Vector3 destStartXYSafeDisP = new Vector3(destp.X, destp.Y, 0) + toollenxDisZ;
                        if (CommonHelper.GetToolMoveIsOutPanel(sourStartXYSafeDisP, destStartXYSafeDisP, tool,
                            panelMaxX, panelMinX, panelMaxY, panelMinY,
                            panelheight, OperatePlaneFlags.UpDown))
                        {
                            machinePointList.Add(new MachiningSpeedPoint(destStartXYSafeDisP, SpeedType.FastMove, false, 0));
                        }
                        else
                        {
                            machinePointList.Add(new MachiningSpeedPoint(destStartXYSafeDisP, SpeedType.SlotMoveDis, true, destMachingSpeed));
                        }
                    }
                }

                SpeedType inSpeedType = SpeedType.SafeLocate;
                double inspeed = tool.FeedSpeed;
                if (machinePointList.Count > 0)
                {
                    if (Math.Abs(machinePointList[machinePointList.Count - 1].Point.Z - shapeZ.Z) < 0.1)
                    {
                        inSpeedType = SpeedType.CutForClear;
                        inspeed = destMachingSpeed;
                    }
                }


                // A segment longer than twice slowLen gets four points: start, slow to slowLen in,
                // machining speed to slowLen before the end, slow to the end. Example: length 100
                // and slowLen 10 give 0, 10, 90, 100. Shorter segments run slowly end to end.
                if (Vector3.Distance(vectListtempLine1[1], vectListtempLine1[0]) > slowLen + slowLen)
                {
                    Vector2 vectToLen = GeoMathUtil.GetVectorFromPoints(vectListtempLine1[0], vectListtempLine1[1]);
                    Vector3 etartCut = GeoMathUtil.MovePointAlongVector(vectListtempLine1[0], vectToLen, slowLen);
                    Vector3 etartSlowCut = GeoMathUtil.MovePointAlongVector(vectListtempLine1[1], -vectToLen, slowLen);

                    machinePointList.Add(new MachiningSpeedPoint(new Vector3(vectListtempLine1[0].X, vectListtempLine1[0].Y, 0) + shapeZ, inSpeedType, true, inspeed));
                    machinePointList.Add(new MachiningSpeedPoint(new Vector3(etartCut.X, etartCut.Y, 0) + shapeZ, SpeedType.CutSlowToSlot, true, slowSpeed));
                    machinePointList.Add(new MachiningSpeedPoint(new Vector3(etartSlowCut.X, etartSlowCut.Y, 0) + shapeZ, SpeedType.SlotMoveCut, true, destMachingSpeed));
                    machinePointList.Add(new MachiningSpeedPoint(new Vector3(vectListtempLine1[1].X, vectListtempLine1[1].Y, 0) + shapeZ, SpeedType.CutSlowToSlot, true, slowSpeed));
                }
                else
                {
                    machinePointList.Add(new MachiningSpeedPoint(new Vector3(vectListtempLine1[0].X, vectListtempLine1[0].Y, 0) + shapeZ, inSpeedType, true, inspeed));
                    machinePointList.Add(new MachiningSpeedPoint(new Vector3(vectListtempLine1[1].X, vectListtempLine1[1].Y, 0) + shapeZ, SpeedType.CutSlowToSlot, true, slowSpeed));
                }
            }
        }

        /// <summary>
        /// Cut style: a slot band loop taken either through the panel or to LeftHeight and then on
        /// through, plus corner chamfers when IsCornerFirst is false; chamfers come first, then the
        /// slot, then the deeper slot passes.
        /// </summary>
        private static List<MachiningSpeedPoint> GetMachiningSpeedPointsForCut(GlobalProcessParamUtil paramStation, CTool tool, CBaseSkeletonDoorBoardL baseCamObj, double panelheight, double panelMaxX, double panelMinX, double panelMaxY, double panelMinY)
        {
            ///异形铰边
            CSkeletonDoorBoardLParam camParam = baseCamObj.ParamObj;

            Vector2 vecBasePoint = Vector2.NaN;
            Vector2 vectToLen = Vector2.Zero;
            Vector2 vectToWidth = Vector2.Zero;
            Vector2 operateVec = Vector2.Zero;
            switch (camParam.Direction)
            {
                case OperatePlaneFlags.Down:
                    operateVec.Y = 1;
                    vectToLen.Y = 1;
                    vecBasePoint.Y = panelMinY;
                    break;
                case OperatePlaneFlags.Up:
                    operateVec.Y = -1;
                    vectToLen.Y = -1;
                    vecBasePoint.Y = panelMaxY;
                    break;
                case OperatePlaneFlags.Left:
                    operateVec.X = 1;
                    vectToLen.X = 1;
                    vecBasePoint.X = panelMinX;
                    break;
                case OperatePlaneFlags.Right:
                    operateVec.X = -1;
                    vectToLen.X = -1;
                    vecBasePoint.X = panelMaxX;
                    break;
                default:
                    break;
            }
            switch (camParam.ArrowFace)
            {
                case OperatePlaneFlags.Down:
                    operateVec.Y = 1;
                    vectToWidth.Y = 1;
                    vecBasePoint.Y = panelMinY;
                    break;
                case OperatePlaneFlags.Up:
                    operateVec.Y = -1;
                    vectToWidth.Y = -1;
                    vecBasePoint.Y = panelMaxY;
                    break;
                case OperatePlaneFlags.Left:
                    operateVec.X = 1;
                    vectToWidth.X = 1;
                    vecBasePoint.X = panelMinX;
                    break;
                case OperatePlaneFlags.Right:
                    operateVec.X = -1;
                    vectToWidth.X = -1;
                    vecBasePoint.X = panelMaxX;
                    break;
                default:
                    break;
            }
            operateVec.Normalize();

            // This style sizes the unbound rectangle with the handle tool diameter, not a separate
            // cut tool.
            double toolD = tool.Diameter;

            double length;
            double width;
            if (camParam.BindPanelLengthAndWidth)
            {
                if (camParam.Direction == OperatePlaneFlags.Left || camParam.Direction == OperatePlaneFlags.Right)
                {
                    length = panelMaxY - panelMinY;
                    width = panelMaxX - panelMinX;
                }
                else
                {
                    length = panelMaxX - panelMinX;
                    width = panelMaxY - panelMinY;
                }
            }
            else
            {
                length = camParam.BoardLen + 2 * (camParam.LineFaceWidth + camParam.LineSlotWidth + toolD + camParam.Trimming);
                width = camParam.BoardWidth + 2 * (camParam.LineFaceWidth + camParam.LineSlotWidth + toolD + camParam.Trimming);
            }

            // Depth of the first slot call: stop LeftHeight above the bottom, or go through by
            // AdditionalDepth when LeftHeight is zero. Example: panel 18 and LeftHeight 6 give 12.
            double panelHeight = camParam.LeftHeight > 0 ? panelheight - camParam.LeftHeight : panelheight + paramStation.AdditionalDepth;
            double biasWidth = camParam.LineFaceWidth + camParam.LineSlotWidth + camParam.Trimming;

            int cutDirection = camParam.CutDirection;

            // 铰边边槽加工
            double bidWidth = camParam.ChamferBias;
            double triming = camParam.Trimming;
            // cutWidth equals the tool diameter and needCutPreWidth is 0, so each pass is a single
            // loop; cutSpeed takes effect only when this depth exceeds the panel.
            List<MachiningSpeedPoint> slotPoints = GetMachingPointsByVec(paramStation, vecBasePoint, vectToWidth, vectToLen,
                 length, width, biasWidth, 0,
                panelheight, panelMaxX, panelMinX, panelMaxY, panelMinY,
                toolD, panelHeight, tool, cutDirection,
                false, camParam.ClearEdgeThickness, camParam.ClearEdgeSpeed,false,0, camParam.CutSpeed);

            // cuth keeps the first depth; the second call starts its passes below it
            // (hasCutDepthPre) and runs to through depth, using cutSpeed. Example: depths 12 then
            // 18.5 with a 5 mm step give passes 5, 10, 12 and then 17, 18.5.
            var cuth = panelHeight;
            panelHeight = panelheight + paramStation.AdditionalDepth;
            
            List<MachiningSpeedPoint> slotPointsFace = new List<MachiningSpeedPoint>();
          
            if (camParam.LeftHeight > 0)
            {
                slotPointsFace = GetMachingPointsByVec(paramStation, vecBasePoint, vectToWidth, vectToLen,
                 length, width, biasWidth, 0,
                panelheight, panelMaxX, panelMinX, panelMaxY, panelMinY,
                toolD, panelHeight, tool, cutDirection,
                false, camParam.ClearEdgeThickness, camParam.ClearEdgeSpeed, false, cuth, camParam.CutSpeed);
            }
          
            biasWidth = camParam.LineFaceWidth + camParam.LineSlotWidth + triming;

            //异形边槽加工
            List<MachiningSpeedPoint> shapePoints = new List<MachiningSpeedPoint>();
            if (!camParam.IsCornerFirst)
            {
                shapePoints.AddRange(
                   GetMachingPointsCutDiagonalByVec(paramStation, vecBasePoint, vectToWidth, vectToLen,
                              length, width, biasWidth, bidWidth,
                              triming, camParam.SlowType, tool, camParam.LeftHeight,
                              camParam.CutSpeed, cutDirection,
                              camParam.SlowLen, camParam.SlowSpeed, panelheight, panelMaxX, panelMinX, panelMaxY, panelMinY));
            }

            Vector3 toolHeightVec = new Vector3(0, 0, tool.SafeDist + panelheight);

            List<MachiningSpeedPoint> result = new List<MachiningSpeedPoint>();
            MachiningSpeedPoint start;
            Vector3 startP;

            // Nothing precedes the chamfer block, so it opens with a SafeLocate above its first
            // point at FeedSpeed.
            if (shapePoints.Count > 0)
            {
                if (result.Count > 0)
                {
                    start = result[result.Count - 1];
                    startP = start.Point;
                    Vector3 sourStartXYSafeDisP = new Vector3(startP.X, startP.Y, 0) + toolHeightVec;
                    result.Add(new MachiningSpeedPoint(sourStartXYSafeDisP, SpeedType.SlotMoveDis, true, tool.MachingSpeed));
                    start = shapePoints[0];
                    startP = start.Point;
                    Vector3 destStartXYSafeDisP = new Vector3(startP.X, startP.Y, 0) + toolHeightVec;

                    if (CommonHelper.GetToolMoveIsOutPanel(sourStartXYSafeDisP, destStartXYSafeDisP, tool,
                        panelMaxX, panelMinX, panelMaxY, panelMinY,
                        panelheight, OperatePlaneFlags.UpDown))
                    {
                        result.Add(new MachiningSpeedPoint(destStartXYSafeDisP, SpeedType.FastMove, false, 0));
                    }
                    else
                    {
                        result.Add(new MachiningSpeedPoint(destStartXYSafeDisP, SpeedType.SlotMoveDis, true, tool.MachingSpeed));
                    }
                }
                else
                {
                    start = shapePoints[0];
                    startP = start.Point;
                    Vector3 sourStartXYSafeDisP = new Vector3(startP.X, startP.Y, 0) + toolHeightVec;
                    result.Add(new MachiningSpeedPoint(sourStartXYSafeDisP, SpeedType.SafeLocate, true, tool.FeedSpeed));
                }
                result.AddRange(shapePoints);
            }
            // After the chamfers, the slot block gets the usual lift and travel; with no chamfers
            // it is appended without an approach point, so the path opens with the slot's own
            // first point at depth.
            if (slotPoints.Count > 0)
            {
                if (result.Count > 0)
                {
                    start = result[result.Count - 1];
                    startP = start.Point;
                    Vector3 sourStartXYSafeDisP = new Vector3(startP.X, startP.Y, 0) + toolHeightVec;
                    result.Add(new MachiningSpeedPoint(sourStartXYSafeDisP, SpeedType.SafeLocate, true, tool.FeedSpeed));
                    start = slotPoints[0];
                    startP = start.Point;
                    Vector3 destStartXYSafeDisP = new Vector3(startP.X, startP.Y, 0) + toolHeightVec;

                    if (CommonHelper.GetToolMoveIsOutPanel(sourStartXYSafeDisP, destStartXYSafeDisP, tool,
                        panelMaxX, panelMinX, panelMaxY, panelMinY,
                        panelheight, OperatePlaneFlags.UpDown))
                    {
                        result.Add(new MachiningSpeedPoint(destStartXYSafeDisP, SpeedType.FastMove, false,0));
                    }
                    else
                    {
                        result.Add(new MachiningSpeedPoint(destStartXYSafeDisP, SpeedType.SlotMoveDis, true, tool.MachingSpeed));
                    }
                }
                result.AddRange(slotPoints);

                // The deeper passes follow the slot points directly with no lift, so the tool
                // stays in the same rectangle while going down.
                if (slotPointsFace.Count > 0)
                {
                    result.AddRange(slotPointsFace);
                }
            }
           
            //结束点
            if (result.Count > 0)
            {
                // The final lift leaves the tool at safe height above the last point of the path.
                MachiningSpeedPoint end = result[result.Count - 1];
                Vector3 endP = end.Point;
                Vector3 endXYSafeDisP = new Vector3(endP.X, endP.Y, 0) + toolHeightVec;
                result.Add(new MachiningSpeedPoint(endXYSafeDisP, SpeedType.SafeLocate, true, tool.FeedSpeed));
            }
            return result;
        }

    }
}
