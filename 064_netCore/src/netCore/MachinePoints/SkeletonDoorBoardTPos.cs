/*
 * Builds the ordered tool path, as a list of MachiningSpeedPoint, for a T-position feature on a
 * skeleton door board. MachineStyleEnum picks one of two builders. Each builder first takes a
 * start edge and two direction vectors from the parameter object's Direction and ArrowFace, then
 * works out the panel width and depth. It then asks SkeletonDoorBoardLPos for each section's
 * points, using that section's offset, cut width and depth. The sections are chained in a fixed
 * order: every hop between sections passes through a safe height above the panel, and a final lift
 * closes the path.
 */
using netG;
using netModel.netHole;
using System;
using System.Collections.Generic;
using System.Linq;
using netModel.Enum;
using netCore.Model;
using netDxf;
using netToolLib;

namespace netCore.MachinePoints
{
    /// <summary>
    /// 骨架门板T位(分线用)
    /// </summary>
    public class SkeletonDoorBoardTPos
    {
        /// <summary>
        /// Dispatches on machineStyle: 骨架门板T位_画线 goes to the slot-milling builder and 骨架门板T位_分板
        /// goes to the cutting builder. Callers must treat an empty list as "nothing to machine".
        /// </summary>
        public static List<MachiningSpeedPoint> GetMachiningSpeedPoints(GlobalProcessParamUtil paramStation, CTool handleTool,
            CBaseSkeletonDoorBoardT baseCamObj, MachineStyleEnum machineStyle, double panelheight, double panelMaxX, double panelMinX, double panelMaxY, double panelMinY)
        {
            // Both builders take the same panel bounds and height. The bounds are used to anchor
            // the path on a panel edge and to test whether a travel move between sections leaves
            // the panel.
            if (machineStyle == MachineStyleEnum.骨架门板T位_画线)
            {
                return GetMachiningSpeedPointsForShape(paramStation, handleTool, baseCamObj, panelheight,
                    panelMaxX, panelMinX, panelMaxY, panelMinY);
            }
            else if (machineStyle == MachineStyleEnum.骨架门板T位_分板)
            {
                return GetMachiningSpeedPointsForCut(paramStation, handleTool, baseCamObj, panelheight,
                    panelMaxX, panelMinX, panelMaxY, panelMinY);
            }
            else
            {
                // Any other style produces no points. The result is a new empty list, never null.
                return new List<MachiningSpeedPoint>();
            }
        }



        #region Shape

        /// <summary>
        /// 画线的情况
        /// </summary>
        /// <param name="paramStation"></param>
        /// <param name="tool"></param>
        /// <param name="baseCamObj"></param>
        /// <param name="panelheight"></param>
        /// <param name="panelMaxX"></param>
        /// <param name="panelMinX"></param>
        /// <param name="panelMaxY"></param>
        /// <param name="panelMinY"></param>
        /// <returns></returns>
        private static List<MachiningSpeedPoint> GetMachiningSpeedPointsForShape(GlobalProcessParamUtil paramStation, CTool tool,
            CBaseSkeletonDoorBoardT baseCamObj,
            double panelheight, double panelMaxX, double panelMinX, double panelMaxY, double panelMinY)
        {
            // machiningSpeeds starts empty and collects the whole path, section by section, in
            // emission order.
            List<MachiningSpeedPoint> machiningSpeeds = new List<MachiningSpeedPoint>();
            CSkeletonDoorBoardTParam camParam = baseCamObj.ParamObj;

            // pos starts as NaN in both coordinates. Direction fills one coordinate and ArrowFace
            // fills the other, each with a panel edge, so together they give the corner or edge
            // where every section's geometry is anchored.
            Vector2 pos = Vector2.NaN;//直线起始点（中点）
            Vector2 yOp = Vector2.Zero;//Y的移动方向
            Vector2 xOp = Vector2.Zero;//X的移动方向
            Vector2 vmove = Vector2.Zero;

            #region 设置基本方向

            #region direction
            // Direction sets xOp to a unit step along one axis and pins that axis of pos to the
            // opposite edge. For example, Bottom gives xOp = (0,1) and pos.Y = panelMinY, so the
            // path works upward from the bottom edge. The default case leaves xOp as zero.
            switch (camParam.Direction)
            {
                case OperatePlaneFlags.Bottom://↓
                    vmove.Y = 1;
                    xOp.Y = 1;
                    pos.Y = panelMinY;
                    break;
                case OperatePlaneFlags.Top://↑
                    vmove.Y = -1;
                    xOp.Y = -1;
                    pos.Y = panelMaxY;
                    break;
                case OperatePlaneFlags.Right://→
                    vmove.X = 1;
                    xOp.X = 1;
                    pos.X = panelMinX;
                    break;
                case OperatePlaneFlags.Left://←
                    vmove.X = -1;
                    xOp.X = -1;
                    pos.X = panelMaxX;
                    break;
                default:
                    break;
            }
            #endregion
            #region ArrowFace
            // ArrowFace does the same for yOp and the other coordinate of pos. It runs after
            // Direction, so if both name the same axis, the ArrowFace values for pos and vmove are
            // the ones kept.
            switch (camParam.ArrowFace)
            {
                case OperatePlaneFlags.Bottom://↓
                    vmove.Y = 1;
                    yOp.Y = 1;
                    pos.Y = panelMinY;
                    break;
                case OperatePlaneFlags.Top://↑
                    vmove.Y = -1;
                    yOp.Y = -1;
                    pos.Y = panelMaxY;
                    break;
                case OperatePlaneFlags.Right://→
                    vmove.X = 1;
                    yOp.X = 1;
                    pos.X = panelMinX;
                    break;
                case OperatePlaneFlags.Left://←
                    vmove.X = -1;
                    yOp.X = -1;
                    pos.X = panelMaxX;
                    break;
                default:
                    break;
            }
            #endregion
            vmove.Normalize();

            #endregion

            // toolRadius feeds only the clear-edge width for the board slot further down.
            double toolRadius = tool.Diameter * 0.5;

            // toolCutR holds a diameter: CutToolDiameter from the parameters, replaced by the
            // Diameter of the registered tool whose Number equals CutToolNo, when such a tool
            // exists.
            double toolCutR = camParam.CutToolDiameter;
            if (CTool.Tools.Exists(o => o.Number == camParam.CutToolNo))
            {
                toolCutR = CTool.Tools.FirstOrDefault(o => o.Number == camParam.CutToolNo).Diameter;
            }
            #region 板件宽度和深度

            double panelWidth;
            double panelDepth;
            // With BindPanelLengthAndWidth set, width and depth come from the real panel bounds.
            // Otherwise they are rebuilt from the T-board size plus the full band of face, inner,
            // outer, trimming and cut-tool width on both sides.
            if (camParam.BindPanelLengthAndWidth)
            {
                // For a Left or Right Direction the path runs along X, so width is the Y extent
                // and depth the X extent. Top, Bottom or any other value swaps them.
                if (camParam.Direction == OperatePlaneFlags.Left || camParam.Direction == OperatePlaneFlags.Right)
                {
                    panelWidth = panelMaxY - panelMinY;
                    panelDepth = panelMaxX - panelMinX;
                }
                else
                {
                    panelWidth = panelMaxX - panelMinX;
                    panelDepth = panelMaxY - panelMinY;
                }
            }
            else
            {
                // Worked example: TBoardLen 500, face 2, inner 3, outer 4, trimming 1, toolCutR 6
                // gives a band of 16 per side, so panelWidth = 500 + 16 × 2 = 532. panelDepth uses
                // TBoardWidth the same way.
                panelWidth = camParam.TBoardLen + (camParam.TLineFaceWidth + camParam.TLineInnerWidth + camParam.TLineOuterWidth + camParam.TTrimming + toolCutR) * 2;
                panelDepth = camParam.TBoardWidth + (camParam.TLineFaceWidth + camParam.TLineInnerWidth + camParam.TLineOuterWidth + camParam.TTrimming + toolCutR) * 2;
            }

            #endregion

            double depth = 0;

            double bias;
            //  厂家外槽
            depth = panelheight - camParam.TLineSlotHeight;//刀具切削深度
            // Outer slot: the depth passed is panelheight minus TLineSlotHeight, for example 18 −
            // 12 = 6. Its width covers the outer line plus the trimming, and its offset from the
            // anchor edge is 0.
            double outerSlotWidth = camParam.TLineOuterWidth + camParam.TTrimming;//外槽宽度

            int cutDirection = camParam.CutDirection;

            bias = 0;
            double clearEdge = 0;
            // When the tool is wider than the outer slot, the excess becomes the clear-edge width.
            // For example, tool 6 and slot 4 + 1 = 5 give clearEdge 1. A tool no wider than the
            // slot leaves it at 0.
            if (tool.Diameter > outerSlotWidth)
            {
                clearEdge = tool.Diameter - outerSlotWidth;
            }

            // This is the only section call that passes true for the flag after cutDirection, and
            // it passes the computed clearEdge. The remaining arguments are shared by every call:
            // anchor, direction vectors, panel size, bounds, tool and the clear-edge thickness and
            // speed.
            List<MachiningSpeedPoint> outerSlotPoints = SkeletonDoorBoardLPos.GetMachingPointsByVec(paramStation, pos, yOp, xOp, panelWidth, panelDepth, bias, clearEdge, panelheight,
            panelMaxX, panelMinX, panelMaxY, panelMinY,
                outerSlotWidth, depth, tool, cutDirection, true, camParam.ClearEdgeThickness, camParam.ClearEdgeSpeed);


            //  厂家外槽面
            List<MachiningSpeedPoint> aFaceMachiningPoints = new List<MachiningSpeedPoint>();
            // The outer-slot face is produced only when its height lies strictly between 0 and the
            // panel height. Otherwise aFaceMachiningPoints stays empty and is skipped when the
            // path is chained.
            if (camParam.TLineSlotFaceHeight > 0 && camParam.TLineSlotFaceHeight < panelheight)
            {
                depth = panelheight - camParam.TLineSlotFaceHeight;//刀具切削深度
                // The face sits just inside the outer slot, so its offset equals the outer slot
                // width (outer + trimming, for example 4 + 1 = 5). Its cut width is TLineFaceWidth
                // and it uses no clear edge.
                bias = camParam.TLineOuterWidth + camParam.TTrimming;//偏移量
                aFaceMachiningPoints = SkeletonDoorBoardLPos.GetMachingPointsByVec(paramStation, pos, yOp, xOp, panelWidth, panelDepth, bias, 0, panelheight,
                panelMaxX, panelMinX, panelMaxY, panelMinY,
                    camParam.TLineFaceWidth, depth, tool, cutDirection, false, camParam.ClearEdgeThickness, camParam.ClearEdgeSpeed);
            }


            //  内槽
            bias = camParam.TLineFaceWidth + camParam.TLineOuterWidth + camParam.TTrimming;
            // Inner slot: the offset steps past the outer slot and the face (for example 2 + 4 + 1
            // = 7). The cut width is TLineInnerWidth, and the depth is panelheight minus
            // TLineSlotInnerHeight.
            depth = panelheight - camParam.TLineSlotInnerHeight;//刀具切削深度

            List<MachiningSpeedPoint> innerSlotPoints = SkeletonDoorBoardLPos.GetMachingPointsByVec(paramStation, pos, yOp, xOp, panelWidth, panelDepth, bias, 0, panelheight,
            panelMaxX, panelMinX, panelMaxY, panelMinY,
                camParam.TLineInnerWidth, depth, tool, cutDirection, false, camParam.ClearEdgeThickness, camParam.ClearEdgeSpeed);

            //  拷贝板槽
            depth = panelheight - camParam.TBoardSlotHeight;//刀具切削深度
            // Board-slot clear edge: a positive TBoardEdgeWidth means no clear edge. Otherwise it
            // is (1 − 1/√2) × toolRadius, for example about 0.879 for a 6 mm tool. The next two
            // checks then adjust that value in order.
            if (camParam.TBoardEdgeWidth > 0)
            {
                clearEdge = 0;
            }
            else
            {
                clearEdge = (1 - 1 / Math.Sqrt(2)) * toolRadius;//清边切削宽度
            }
            // The clear edge is capped at toolCutR, then overridden by the tool's excess over
            // TBoardSlotWidth when the tool is wider than the slot. For example, tool 6 and slot 5
            // give 1, whatever the earlier value was.
            if (clearEdge > toolCutR)
            {
                clearEdge = toolCutR;//清边切削宽度
            }
            if (tool.Diameter > camParam.TBoardSlotWidth)
            {
                clearEdge = tool.Diameter - camParam.TBoardSlotWidth;
            }

            // The board slot starts beyond the whole line band, the board edge and the cut tool.
            // With the earlier numbers and edge 0: 2 + 3 + 4 + 0 + 1 + 6 = 16. This call alone
            // passes an extra trailing true.
            bias = camParam.TLineFaceWidth + camParam.TLineInnerWidth + camParam.TLineOuterWidth + camParam.TBoardEdgeWidth + camParam.TTrimming + toolCutR;//偏移量

            List<MachiningSpeedPoint> boardSlotPoints = SkeletonDoorBoardLPos.GetMachingPointsByVec(paramStation, pos, yOp, xOp, panelWidth, panelDepth, bias, clearEdge, panelheight,
            panelMaxX, panelMinX, panelMaxY, panelMinY,
                camParam.TBoardSlotWidth, depth, tool, cutDirection, false, camParam.ClearEdgeThickness, camParam.ClearEdgeSpeed, true);


            //  斜角
            Vector3 safeP = new Vector3(0, 0, tool.SafeDist + panelheight);
            // safeP has zero X and Y, so adding it to (x, y, 0) gives the point directly above (x,
            // y) at SafeDist above the panel top. All hops between sections travel at that height.
            List<MachiningSpeedPoint> chamferPoints = new List<MachiningSpeedPoint>();
            bias = camParam.TLineFaceWidth + camParam.TLineInnerWidth + camParam.TLineOuterWidth + camParam.TTrimming;
            // In this builder the chamfer is cut only when IsCornerFirst is set. The cutting
            // builder cuts it only when IsCornerFirst is clear, so each setting yields the chamfer
            // from exactly one of the two styles.
            if (camParam.IsCornerFirst)
            {
                chamferPoints.AddRange(SkeletonDoorBoardLPos.GetMachingPointsCutDiagonalByVec((paramStation), pos, yOp, xOp, panelWidth, panelDepth, bias,
                    camParam.TChamferBias, camParam.TTrimming, camParam.SlowType, tool, camParam.TLeftHeight, camParam.CutSpeed, cutDirection,
                    camParam.SlowLen, camParam.SlowSpeed, panelheight, panelMaxX, panelMinX, panelMaxY, panelMinY));
            }
            // Chaining pattern, repeated for every section below. If points already exist, lift
            // Fast to safe height above the last point. Then move above the section's first point:
            // an Up move at speed 0 when GetToolMoveIsOutPanel reports the travel leaves the
            // panel, otherwise a SlowSpeed move at MachingSpeed. Finally append the section's own
            // points.
            if (chamferPoints.Count > 0)
            {
                if (machiningSpeeds.Count > 0)
                {
                    var p1 = machiningSpeeds[machiningSpeeds.Count - 1].Point;
                    Vector3 startP = new Vector3(p1.X, p1.Y, 0) + safeP;
                    machiningSpeeds.Add(new MachiningSpeedPoint(startP, SpeedType.Fast, true,
                    tool.FeedSpeed));
                    var p2 = chamferPoints[0].Point;
                    Vector3 endP = new Vector3(p2.X, p2.Y, 0) + safeP;
                    if (CommonHelper.GetToolMoveIsOutPanel(startP, endP, tool, panelMaxX, panelMinX, panelMaxY, panelMinY, panelheight, OperatePlaneFlags.Front))
                    {
                        machiningSpeeds.Add(new MachiningSpeedPoint(endP, SpeedType.Up, false, 0));
                    }
                    else
                    {
                        machiningSpeeds.Add(new MachiningSpeedPoint(endP, SpeedType.SlowSpeed, true,
                        tool.MachingSpeed));
                    }
                }
                else
                {
                    // When the path is still empty, the only prefix is a Fast move to safe height
                    // above the chamfer's first point.
                    var p2 = chamferPoints[0].Point;
                    Vector3 endP = new Vector3(p2.X, p2.Y, 0) + safeP;
                    machiningSpeeds.Add(new MachiningSpeedPoint(endP, SpeedType.Fast, true,
                    tool.FeedSpeed));
                }
                machiningSpeeds.AddRange(chamferPoints);
            }

            //  拷贝面
            if (outerSlotPoints.Count > 0)
            {
                // The outer slot is emitted after the chamfer even though it was computed first.
                // Emission order is chamfer, outer slot, face, inner slot, board slot.
                if (machiningSpeeds.Count > 0)
                {
                    var p1 = machiningSpeeds[machiningSpeeds.Count - 1].Point;
                    Vector3 startP = new Vector3(p1.X, p1.Y, 0) + safeP;
                    machiningSpeeds.Add(new MachiningSpeedPoint(startP, SpeedType.Fast, true,
                     tool.FeedSpeed));
                    var p2 = outerSlotPoints[0].Point;
                    Vector3 endP = new Vector3(p2.X, p2.Y, 0) + safeP;
                    // 判断一下是否工具会移动出去板外
                    if (CommonHelper.GetToolMoveIsOutPanel(startP, endP, tool, panelMaxX, panelMinX, panelMaxY, panelMinY, panelheight, OperatePlaneFlags.Front))
                    {
                        machiningSpeeds.Add(new MachiningSpeedPoint(endP, SpeedType.Up, false, 0));
                    }
                    else
                    {
                        machiningSpeeds.Add(new MachiningSpeedPoint(endP, SpeedType.SlowSpeed, true,
                     tool.MachingSpeed));
                    }
                }
                else
                {
                    // With no earlier points, the approach above the outer slot's first point is a
                    // SlowSpeed move at MachingSpeed. Every other section's first approach is a
                    // Fast move at FeedSpeed.
                    var p2 = outerSlotPoints[0].Point;
                    Vector3 endP = new Vector3(p2.X, p2.Y, 0) + safeP;
                    machiningSpeeds.Add(new MachiningSpeedPoint(endP, SpeedType.SlowSpeed, true,
                     tool.MachingSpeed));
                }
                machiningSpeeds.AddRange(outerSlotPoints);
            }

            //  厂家外槽面
            if (aFaceMachiningPoints.Count > 0)
            {
                // The face is chained only after the outer slot, so its travel starts from
                // wherever the outer slot ended.
                if (machiningSpeeds.Count > 0)
                {
                    var p1 = machiningSpeeds[machiningSpeeds.Count - 1].Point;
                    Vector3 startP = new Vector3(p1.X, p1.Y, 0) + safeP;
                    machiningSpeeds.Add(new MachiningSpeedPoint(startP, SpeedType.Fast, true,
                     tool.FeedSpeed));
                    var p2 = aFaceMachiningPoints[0].Point;
                    Vector3 endP = new Vector3(p2.X, p2.Y, 0) + safeP;
                    // 判断一下是否工具会移动出去板外
                    if (CommonHelper.GetToolMoveIsOutPanel(startP, endP, tool, panelMaxX, panelMinX, panelMaxY, panelMinY, panelheight, OperatePlaneFlags.Front))
                    {
                        machiningSpeeds.Add(new MachiningSpeedPoint(endP, SpeedType.Up, false, 0));
                    }
                    else
                    {
                        machiningSpeeds.Add(new MachiningSpeedPoint(endP, SpeedType.SlowSpeed, true,
                     tool.MachingSpeed));
                    }
                }
                else
                {
                    var p2 = aFaceMachiningPoints[0].Point;
                    Vector3 endP = new Vector3(p2.X, p2.Y, 0) + safeP;
                    machiningSpeeds.Add(new MachiningSpeedPoint(endP, SpeedType.Fast, true,
                     tool.FeedSpeed));
                }
                machiningSpeeds.AddRange(aFaceMachiningPoints);
            }

            //  内槽
            if (innerSlotPoints.Count > 0)
            {
                // The inner slot follows the face, or follows the outer slot directly when the
                // face was skipped.
                if (machiningSpeeds.Count > 0)
                {
                    var p1 = machiningSpeeds[machiningSpeeds.Count - 1].Point;
                    Vector3 startP = new Vector3(p1.X, p1.Y, 0) + safeP;
                    machiningSpeeds.Add(new MachiningSpeedPoint(startP, SpeedType.Fast, true,
                     tool.FeedSpeed));
                    var p2 = innerSlotPoints[0].Point;
                    Vector3 endP = new Vector3(p2.X, p2.Y, 0) + safeP;
                    // 判断一下是否工具会移动出去板外
                    if (CommonHelper.GetToolMoveIsOutPanel(startP, endP, tool, panelMaxX, panelMinX, panelMaxY, panelMinY, panelheight, OperatePlaneFlags.Front))
                    {
                        machiningSpeeds.Add(new MachiningSpeedPoint(endP, SpeedType.Up, false, 0));
                    }
                    else
                    {
                        machiningSpeeds.Add(new MachiningSpeedPoint(endP, SpeedType.SlowSpeed, true,
                     tool.MachingSpeed));
                    }
                }
                else
                {
                    var p2 = innerSlotPoints[0].Point;
                    Vector3 endP = new Vector3(p2.X, p2.Y, 0) + safeP;
                    machiningSpeeds.Add(new MachiningSpeedPoint(endP, SpeedType.Fast, true,
                     tool.FeedSpeed));
                }
                machiningSpeeds.AddRange(innerSlotPoints);
            }

            //  拷贝板槽
            if (boardSlotPoints.Count > 0)
            {
                // The board slot is always chained last, so the final lift below starts from its
                // last point whenever it produced any.
                if (machiningSpeeds.Count > 0)
                {
                    var p1 = machiningSpeeds[machiningSpeeds.Count - 1].Point;
                    Vector3 startP = new Vector3(p1.X, p1.Y, 0) + safeP;
                    machiningSpeeds.Add(new MachiningSpeedPoint(startP, SpeedType.Fast, true,
                     tool.FeedSpeed));
                    var p2 = boardSlotPoints[0].Point;
                    Vector3 endP = new Vector3(p2.X, p2.Y, 0) + safeP;
                    // 判断一下是否工具会移动出去板外
                    if (CommonHelper.GetToolMoveIsOutPanel(startP, endP, tool, panelMaxX, panelMinX, panelMaxY, panelMinY, panelheight, OperatePlaneFlags.Front))
                    {
                        machiningSpeeds.Add(new MachiningSpeedPoint(endP, SpeedType.Up, false, 0));
                    }
                    else
                    {
                        machiningSpeeds.Add(new MachiningSpeedPoint(endP, SpeedType.SlowSpeed, true,
                     tool.MachingSpeed));
                    }
                }
                else
                {
                    var p2 = boardSlotPoints[0].Point;
                    Vector3 endP = new Vector3(p2.X, p2.Y, 0) + safeP;
                    machiningSpeeds.Add(new MachiningSpeedPoint(endP, SpeedType.Fast, true,
                     tool.FeedSpeed));
                }
                machiningSpeeds.AddRange(boardSlotPoints);
            }

            // When anything was produced, the path ends with a Fast lift to safe height above its
            // last point. An empty result gets no lift.
            if (machiningSpeeds.Count > 0)//抬刀
            {
                var p2 = machiningSpeeds[machiningSpeeds.Count - 1].Point;
                Vector3 endP = new Vector3(p2.X, p2.Y, 0) + safeP;
                machiningSpeeds.Add(new MachiningSpeedPoint(endP, SpeedType.Fast, true,
                     tool.FeedSpeed));
            }
            // The list can be empty when every section generator returned nothing.
            return machiningSpeeds;
        }

        #endregion


        #region Cut
        /// <summary>
        /// 分板的情况
        /// </summary>
        /// <param name="paramStation"></param>
        /// <param name="tool"></param>
        /// <param name="baseCamObj"></param>
        /// <param name="panelheight"></param>
        /// <param name="panelMaxX"></param>
        /// <param name="panelMinX"></param>
        /// <param name="panelMaxY"></param>
        /// <param name="panelMinY"></param>
        /// <returns></returns>
        private static List<MachiningSpeedPoint> GetMachiningSpeedPointsForCut(GlobalProcessParamUtil paramStation, CTool tool,
            CBaseSkeletonDoorBoardT baseCamObj,
            double panelheight, double panelMaxX, double panelMinX, double panelMaxY, double panelMinY)
        {
            // Cutting builder: the same anchor and direction setup as the slot builder, then one
            // or two body passes along the line band's outer boundary plus an optional chamfer.
            List<MachiningSpeedPoint> machiningSpeeds = new List<MachiningSpeedPoint>();
            CSkeletonDoorBoardTParam camParam = baseCamObj.ParamObj;

            Vector2 pos = Vector2.NaN;//直线起始点（中点）
            Vector2 yOp = Vector2.Zero;//Y的移动方向
            Vector2 xOp = Vector2.Zero;//X的移动方向
            Vector2 vmove = Vector2.Zero;

            #region 设置基本方向

            #region direction
            // Same rules as the slot builder: Bottom/Top pin pos.Y and set xOp on Y, and
            // Right/Left pin pos.X and set xOp on X.
            switch (camParam.Direction)
            {
                case OperatePlaneFlags.Bottom://↓
                    vmove.Y = 1;
                    xOp.Y = 1;
                    pos.Y = panelMinY;
                    break;
                case OperatePlaneFlags.Top://↑
                    vmove.Y = -1;
                    xOp.Y = -1;
                    pos.Y = panelMaxY;
                    break;
                case OperatePlaneFlags.Right://→
                    vmove.X = 1;
                    xOp.X = 1;
                    pos.X = panelMinX;
                    break;
                case OperatePlaneFlags.Left://←
                    vmove.X = -1;
                    xOp.X = -1;
                    pos.X = panelMaxX;
                    break;
                default:
                    break;
            }
            #endregion
            #region ArrowFace
            // ArrowFace sets yOp and the remaining coordinate of pos. It runs second, so it wins
            // on a shared axis.
            switch (camParam.ArrowFace)
            {
                case OperatePlaneFlags.Bottom://↓
                    vmove.Y = 1;
                    yOp.Y = 1;
                    pos.Y = panelMinY;
                    break;
                case OperatePlaneFlags.Top://↑
                    vmove.Y = -1;
                    yOp.Y = -1;
                    pos.Y = panelMaxY;
                    break;
                case OperatePlaneFlags.Right://→
                    vmove.X = 1;
                    yOp.X = 1;
                    pos.X = panelMinX;
                    break;
                case OperatePlaneFlags.Left://←
                    vmove.X = -1;
                    yOp.X = -1;
                    pos.X = panelMaxX;
                    break;
                default:
                    break;
            }
            #endregion
            vmove.Normalize();

            #endregion

            double toolRadius = tool.Diameter * 0.5;

            double panelWidth;
            double panelDepth;
            // Same width/depth rule as the slot builder. The unbound size uses the tool diameter
            // (toolRadius × 2) where the slot builder uses toolCutR. For example, band 2 + 3 + 4 +
            // 1 + 6 = 16 per side gives 500 + 32 = 532.
            if (camParam.BindPanelLengthAndWidth)
            {
                if (camParam.Direction == OperatePlaneFlags.Left || camParam.Direction == OperatePlaneFlags.Right)
                {
                    panelWidth = panelMaxY - panelMinY;
                    panelDepth = panelMaxX - panelMinX;
                }
                else
                {
                    panelWidth = panelMaxX - panelMinX;
                    panelDepth = panelMaxY - panelMinY;
                }
            }
            else
            {
                panelWidth = camParam.TBoardLen + (camParam.TLineFaceWidth + camParam.TLineInnerWidth + camParam.TLineOuterWidth + camParam.TTrimming + toolRadius * 2) * 2;
                panelDepth = camParam.TBoardWidth + (camParam.TLineFaceWidth + camParam.TLineInnerWidth + camParam.TLineOuterWidth + camParam.TTrimming + toolRadius * 2) * 2;
            }
            double depth = 0;

            double bias;

            //  切割主体
            depth = camParam.TLeftHeight > 0 ? panelheight - camParam.TLeftHeight : panelheight + paramStation.AdditionalDepth;//刀具切削深度
            // The body cut runs just outside the line band: offset = face + inner + outer +
            // trimming, for example 2 + 3 + 4 + 1 = 10. Its cut width is the tool diameter. For
            // depth, a positive TLeftHeight gives panelheight − TLeftHeight (18 − 2 = 16);
            // otherwise the full panelheight plus AdditionalDepth.
            bias = camParam.TLineFaceWidth + camParam.TLineInnerWidth + camParam.TLineOuterWidth + camParam.TTrimming;//偏移量

            int cutDirection = camParam.CutDirection;
            // For the chamfer, TChamferBias and TTrimming are passed in the positions where the
            // slot builder passes the same two parameters directly.
            double slotDepth = camParam.TChamferBias;
            double width = camParam.TTrimming;

            #region TLeftHeight==0
            //  第一刀
            List<MachiningSpeedPoint> firstPassPoints = SkeletonDoorBoardLPos.GetMachingPointsByVec(paramStation, pos, yOp, xOp, panelWidth, panelDepth, bias, 0, panelheight,
            panelMaxX, panelMinX, panelMaxY, panelMinY,
                toolRadius * 2, depth, tool, cutDirection, false, camParam.ClearEdgeThickness, camParam.ClearEdgeSpeed, false, 0, camParam.CutSpeed);

            // The first-pass depth is kept and handed to the second pass as its extra argument,
            // and the depth is reset to go fully through the panel plus AdditionalDepth. For
            // example, with TLeftHeight 2 on an 18 mm panel, the passes go to 16, then to 18 +
            // AdditionalDepth.
            double lastTlefHeight = depth;
            depth = panelheight + paramStation.AdditionalDepth;

            //  第二刀
            List<MachiningSpeedPoint> secondPassPoints = new List<MachiningSpeedPoint>();
            // A second pass exists only when TLeftHeight is positive. With TLeftHeight 0 the first
            // pass already reaches full depth and secondPassPoints stays empty.
            if (camParam.TLeftHeight > 0)
            {
                secondPassPoints = SkeletonDoorBoardLPos.GetMachingPointsByVec(paramStation, pos, yOp, xOp, panelWidth, panelDepth, bias, 0, panelheight,
                panelMaxX, panelMinX, panelMaxY, panelMinY,
                    toolRadius * 2, depth, tool, cutDirection, false, camParam.ClearEdgeThickness, camParam.ClearEdgeSpeed, false, lastTlefHeight, camParam.CutSpeed);
            }
            //  切割斜角
            List<MachiningSpeedPoint> chamferPoints = new List<MachiningSpeedPoint>();
            // The chamfer is cut here only when IsCornerFirst is clear. It is the complement of
            // the slot builder's condition.
            if (!camParam.IsCornerFirst)
            {
                chamferPoints.AddRange(SkeletonDoorBoardLPos.GetMachingPointsCutDiagonalByVec((paramStation), pos, yOp, xOp, panelWidth, panelDepth, bias,
                    slotDepth, width, camParam.SlowType, tool, camParam.TLeftHeight, camParam.CutSpeed, cutDirection,
                    camParam.SlowLen, camParam.SlowSpeed, panelheight, panelMaxX, panelMinX, panelMaxY, panelMinY));
            }
            #endregion

            // The chamfer, when present, always comes first. The path is still empty at this
            // point, so it gets a plain Fast approach, its points, and a Fast lift above its last
            // point, with no out-of-panel check.
            Vector3 safeP = new Vector3(0, 0, tool.SafeDist + panelheight);
            if (chamferPoints.Count > 0)
            {
                var p2 = chamferPoints[0].Point;
                Vector3 endP = new Vector3(p2.X, p2.Y, 0) + safeP;
                machiningSpeeds.Add(new MachiningSpeedPoint(endP, SpeedType.Fast, true,
                    tool.FeedSpeed));
                machiningSpeeds.AddRange(chamferPoints);

                var p1 = machiningSpeeds[machiningSpeeds.Count - 1].Point;
                Vector3 startP = new Vector3(p1.X, p1.Y, 0) + safeP;
                machiningSpeeds.Add(new MachiningSpeedPoint(startP, SpeedType.Fast, true,
                    tool.FeedSpeed));
            }


            // The first pass is chained with the same rule as in the slot builder: lift, then an
            // Up or SlowSpeed move above its first point, depending on GetToolMoveIsOutPanel.
            if (firstPassPoints.Count > 0)
            {
                if (machiningSpeeds.Count > 0)
                {
                    var p1 = machiningSpeeds[machiningSpeeds.Count - 1].Point;
                    Vector3 startP = new Vector3(p1.X, p1.Y, 0) + safeP;
                    machiningSpeeds.Add(new MachiningSpeedPoint(startP, SpeedType.Fast, true,
                    tool.FeedSpeed));
                    var p2 = firstPassPoints[0].Point;
                    Vector3 endP = new Vector3(p2.X, p2.Y, 0) + safeP;
                    // 判断一下是否工具会移动出去板外
                    if (CommonHelper.GetToolMoveIsOutPanel(startP, endP, tool, panelMaxX, panelMinX, panelMaxY, panelMinY, panelheight, OperatePlaneFlags.Front))
                    {
                        machiningSpeeds.Add(new MachiningSpeedPoint(endP, SpeedType.Up, false, 0));
                    }
                    else
                    {
                        machiningSpeeds.Add(new MachiningSpeedPoint(endP, SpeedType.SlowSpeed, true,
                    tool.MachingSpeed));
                    }
                }
                else
                {
                    // Without a chamfer, the first pass gets a single Fast approach at FeedSpeed
                    // to safe height above its first point.
                    var p2 = firstPassPoints[0].Point;
                    Vector3 endP = new Vector3(p2.X, p2.Y, 0) + safeP;
                    machiningSpeeds.Add(new MachiningSpeedPoint(endP, SpeedType.Fast, true,
                    tool.FeedSpeed));
                }

                machiningSpeeds.AddRange(firstPassPoints);
                // The second pass is appended straight after the first with no lift between them.
                // It is emitted only when the first pass produced points.
                if (secondPassPoints.Count > 0)
                {
                    machiningSpeeds.AddRange(secondPassPoints);
                }
            }

            // A closing Fast lift to safe height above the last point is added whenever the path
            // is non-empty.
            if (machiningSpeeds.Count > 0)//抬刀
            {
                var p2 = machiningSpeeds[machiningSpeeds.Count - 1].Point;
                Vector3 endP = new Vector3(p2.X, p2.Y, 0) + safeP;
                machiningSpeeds.Add(new MachiningSpeedPoint(endP, SpeedType.Fast, true,
                    tool.FeedSpeed));
            }
            // The result is empty when neither the chamfer nor the first pass produced points.
            return machiningSpeeds;
        }
        #endregion
    }
}
