/*
 * Builds a door-board skeleton machining object from a panel and a parameter set, together with
 * the nested rectangular slot outlines it displays. GetSkeletonDoorBoardTFromParam copies the
 * parameters and sets the status, tool and identity fields. It then calls GetLwPolyLineFromParam,
 * which sizes the overall frame and places its lower-left corner through
 * GetSkeletonDownLeftXYByDirectionArrow. That method then steps inward by growing offsets to build
 * four outlines with GetSlotFourVertexes, each paired with a depth. The other helpers give
 * alternative outlines (four separate closed strips, or a plain rectangle) and check that both
 * tool numbers are filled in.
 */
using netModel.netHole;
using System;
using System.Collections.Generic;
using System.Linq;
using netHole;
using netHoleModel;
using netModel.Enum;
using netToolLib;
using netDxf;
using netDxf.Entities;
using netModel;

namespace netCore.ParamHelper
{
    /// <summary>
    /// Stateless holder of static helpers; nothing is shared between calls.
    /// </summary>
    public class ParamToSkeletonT
    {
        /// <summary>
        /// 根据面板和参数，生成单头三角骨格 支持新增和修改
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="skeletonDoorBoardTP"></param>
        /// <param name="oldSkeletonDoorBoardT"></param>
        /// <returns></returns>
        public static CBaseSkeletonDoorBoardT GetSkeletonDoorBoardTFromParam(CBasePanel panel, CSkeletonDoorBoardTParam skeletonDoorBoardTP,
            CBaseSkeletonDoorBoardT oldSkeletonDoorBoardT=null)
        {
            // Panel bounds and sizes are read once and passed down; the length and width only
            // matter when the frame is bound to the panel.
            double minX = panel.MinX;
            double minY = panel.MinY;
            double maxX = panel.MaxX;
            double maxY = panel.MaxY;
            double thickness = panel.Thickness;
            double length = panel.Length;
            double width = panel.Width;

            CBaseSkeletonDoorBoardT skeletonDoorBoardT = new CBaseSkeletonDoorBoardT();
            // The MachineId and MachineIdDic writes below go to this copy, and it is the copy that
            // ends up in ParamObj.
            CSkeletonDoorBoardTParam skeletonTParam = ObjectHelper.DeepCopy(skeletonDoorBoardTP);


            skeletonDoorBoardT.OperatePlane = skeletonTParam.CurFace;
            skeletonDoorBoardT.IsUnprocessed = !skeletonTParam.IsProcess;
            // IsProcess true gives UnProcess with IsUnprocessed false; IsProcess false gives
            // NotGenerateToolPath with IsUnprocessed true.
            skeletonDoorBoardT.ProcessStatus = skeletonTParam.IsProcess ? ProcessFlags.UnProcess : ProcessFlags.NotGenerateToolPath;
            skeletonDoorBoardT.ToolNo = skeletonTParam.ToolNo;
            // The Contains check stops the same tool number from being listed twice at this point.
            if (!string.IsNullOrEmpty(skeletonTParam.ToolNo) && !skeletonDoorBoardT.ToolsList.Contains(skeletonTParam.ToolNo))
            {
                skeletonDoorBoardT.ToolsList.Add(skeletonTParam.ToolNo);
            }
            skeletonDoorBoardT.BindParentCamObj = false;
            if (oldSkeletonDoorBoardT != null)
            {
                skeletonDoorBoardT.GuIdCode = oldSkeletonDoorBoardT.GuIdCode;
            }

            // Identity precedence: the old object's code first, then the parameter's MachineId,
            // otherwise whatever value the constructor gave GuIdCode; the result is written back
            // so parameter and object share one id.
            if (oldSkeletonDoorBoardT != null)
            {
                skeletonDoorBoardT.GuIdCode = oldSkeletonDoorBoardT.GuIdCode;
            }
            else if (!string.IsNullOrEmpty(skeletonTParam.MachineId))
            {
                skeletonDoorBoardT.GuIdCode = skeletonTParam.MachineId;
            }
            skeletonTParam.MachineId = skeletonDoorBoardT.GuIdCode;

            // Entries are added only when the key is missing, so ids already stored under either
            // key survive a rebuild; the TurningKnifeSlot id is a new GUID in "N" format (32 hex
            // digits, no hyphens).
            if (!skeletonTParam.MachineIdDic.ContainsKey(MachineStyleEnum.Inner_PCSkeleton))
            {
                skeletonTParam.MachineIdDic.Add(MachineStyleEnum.Inner_PCSkeleton, skeletonDoorBoardT.GuIdCode);
            }

            if (!skeletonTParam.MachineIdDic.ContainsKey(MachineStyleEnum.TurningKnifeSlot))
            {
                skeletonTParam.MachineIdDic.Add(MachineStyleEnum.TurningKnifeSlot, Guid.NewGuid().ToString("N"));
            }
            skeletonDoorBoardT.ParentGuIdCode = skeletonDoorBoardT.GuIdCode;//parent赋值 不然打不了坐标
            skeletonDoorBoardT.ParentMainGuIdCode = skeletonDoorBoardT.GuIdCode;
            skeletonDoorBoardT.MachineStyle = MachineStyleEnum.SkeletonDoorBoardT;

            // Outline layers are built from the copied parameters, so the geometry matches what is
            // stored in ParamObj.
            skeletonDoorBoardT.DicVertexesForShow = GetLwPolyLineFromParam(skeletonTParam, length, width,
               thickness, maxX, minX, maxY, minY);

            if (!string.IsNullOrEmpty(skeletonTParam.ToolNo))
            {
                skeletonDoorBoardT.ToolsList.Add(skeletonTParam.ToolNo);
            }
            // When editing, the old object's identity, parent links, binding flag and parent
            // source type override the self-parenting set above, so the rebuilt object keeps its
            // place under the same parent.
            if (oldSkeletonDoorBoardT != null)
            {
                skeletonDoorBoardT.GuIdCode = oldSkeletonDoorBoardT.GuIdCode;
                skeletonDoorBoardT.ParentGuIdCode = oldSkeletonDoorBoardT.ParentGuIdCode;
                skeletonDoorBoardT.ParentMainGuIdCode = oldSkeletonDoorBoardT.ParentMainGuIdCode;
                skeletonDoorBoardT.BindParentCamObj = oldSkeletonDoorBoardT.BindParentCamObj;
                skeletonDoorBoardT.ParentSourceType= oldSkeletonDoorBoardT.ParentSourceType;
            }


            skeletonDoorBoardT.ParamObj = skeletonTParam;
            return skeletonDoorBoardT;
        }

        /// <summary>
        /// Returns four layers keyed 1 to 4: outer line slot, inner line slot, board slot and the
        /// cutter strip. Each value is (panel thickness minus that layer's height, closed outline
        /// vertices), so the first item is the remaining material level for that layer.
        /// </summary>
        private static Dictionary<int, Tuple<double, List<LwPolylineVertex>>> GetLwPolyLineFromParam(
            CSkeletonDoorBoardTParam param, double panelLength,
            double panelWidth, double panelThickness, double panelMaxX,
            double panelMinX, double panelMaxY, double panelMinY)
        {
            Dictionary<int, Tuple<double, List<LwPolylineVertex>>> ret = new Dictionary<int, Tuple<double, List<LwPolylineVertex>>>();

            /// 线槽分一层  中间分一层 板槽分一层
            /// 如果绑定板件尺寸分两种情况
            /// 和孔搭配 直接绑定板件尺寸
            /// 单独做骨格 
            /// 以板件长为X如果进方向为Y
            /// 1.绑定板件则正好铺满板件
            /// 
            double allXLen = 0;
            double allYLen = 0;
            // Bound case: a 600 x 400 panel with TTrimming 2 gives a 596 x 396 frame. Unbound
            // case: a 500 x 300 board with cutter 6, inner 3, outer 4 and face 5 adds 2 x 18 to
            // each side, giving 536 x 336.
            if (param.BindPanelLengthAndWidth)
            {
                allXLen = panelLength - 2 * param.TTrimming;
                allYLen = panelWidth - 2 * param.TTrimming;
            }
            else
            {
                double oldLen = param.TBoardLen;
                double oldWidth = param.TBoardWidth;
                // For Left or Right directions the board length and width are swapped, so the X
                // size is always taken from oldLen.
                if (param.Direction == OperatePlaneFlags.Left || param.Direction == OperatePlaneFlags.Right)
                {
                    //交换宽 长方便后面取值
                    oldLen = param.TBoardWidth;
                    oldWidth = param.TBoardLen;
                }

                //计算出整体骨格长宽 不绑定板件
                allXLen = oldLen + 2 * param.CutToolDiameter + 2 * param.TLineInnerWidth + 2 * param.TLineOuterWidth + 2 * param.TLineFaceWidth;
                allYLen = oldWidth + 2 * param.CutToolDiameter + 2 * param.TLineInnerWidth + 2 * param.TLineOuterWidth + 2 * param.TLineFaceWidth;
            }
            //得到左下角坐标点 根据箭头方向
            var leftDownXYLineOuter = GetSkeletonDownLeftXYByDirectionArrow(param, allXLen, allYLen, panelMaxX,
                panelMinX, panelMaxY, panelMinY);


            // Layer 1 is the full frame with a strip as wide as TLineOuterWidth.
            var lineOuterList = GetSlotFourVertexes(allXLen, allYLen, leftDownXYLineOuter, param.TLineOuterWidth);
            ret.Add(1, new Tuple<double, List<LwPolylineVertex>>((panelThickness - param.TLineSlotHeight), lineOuterList));

            // Inner line slot sits inside the outer strip and the face band; with outer 4 and face
            // 5 the offset is 9, so a 536-wide frame gives 518, starting 9 in from the corner.
            double lineInnerOffset = param.TLineOuterWidth + param.TLineFaceWidth;
            var lineInnerXLen = allXLen - 2 * lineInnerOffset;
            var lineInnerYLen = allYLen - 2 * lineInnerOffset;
            //第一步原点偏移
            var lineInnerStart = new Vector2(leftDownXYLineOuter.X + lineInnerOffset, leftDownXYLineOuter.Y + lineInnerOffset);
            var lineInnerList = GetSlotFourVertexes(lineInnerXLen, lineInnerYLen, lineInnerStart, param.TLineInnerWidth);
            ret.Add(2, new Tuple<double, List<LwPolylineVertex>>((panelThickness - param.TLineSlotInnerHeight), lineInnerList));
            // The board slot is inset past the outer, face, inner and cutter bands plus the board
            // edge; with the example values and edge 2 the offset is 20, giving 496 x 296.
            double boardOffset = param.TLineOuterWidth + param.TLineFaceWidth + param.TLineInnerWidth +
                       param.CutToolDiameter + param.TBoardEdgeWidth;
            var boardXLen = allXLen - 2 * boardOffset;
            var boardYLen = allYLen - 2 * boardOffset;
            //第一步原点偏移
            var boardStart = new Vector2(leftDownXYLineOuter.X + boardOffset, leftDownXYLineOuter.Y + boardOffset);
            var boardList = GetSlotFourVertexes(boardXLen, boardYLen, boardStart, param.TBoardSlotWidth);
            ret.Add(3, new Tuple<double, List<LwPolylineVertex>>((panelThickness - param.TBoardSlotHeight), boardList));

            // The cutter strip starts right where the inner line slot ends: with the example
            // values the inner slot spans 9 to 12 and this strip spans 12 to 18, leaving the 2
            // edge before the board slot at 20.
            double leftOffset = param.TLineOuterWidth + param.TLineFaceWidth + param.TLineInnerWidth;
            var leftXLen = allXLen - 2 * leftOffset;
            var leftYLen = allYLen - 2 * leftOffset;
            //第一步原点偏移
            var leftStart = new Vector2(leftDownXYLineOuter.X + leftOffset, leftDownXYLineOuter.Y + leftOffset);
            var leftList = GetSlotFourVertexes(leftXLen, leftYLen, leftStart, param.CutToolDiameter);
            ret.Add(4, new Tuple<double, List<LwPolylineVertex>>((panelThickness - param.TLeftHeight), leftList));


            return ret;
        }

        /// <summary>
        /// 线头 重叠头算法接合 接合点都设在横线上  重叠错开
        /// </summary>
        /// <param name="allXLen"></param>
        /// <param name="allYLen"></param>
        /// <param name="leftDownXYLineOuter"></param>
        /// <param name="width"></param>
        /// <returns></returns>
        public static List<LwPolylineVertex> GetSlotFourVertexes(double allXLen, double allYLen,
          Vector2 leftDownXYLineOuter, double width)
        {
            // Eleven vertices in one path: the outer rectangle counterclockwise, then down the
            // left edge to (x, y+width), then the inner rectangle inset by width clockwise, then
            // back along y+width and closed at the start. For a 536 x 336 frame at (0,0) with
            // width 4, the inner corners are (4,4), (4,332), (532,332) and (532,4). A width of 0
            // makes the inner path lie on the outer one.
            return new List<LwPolylineVertex>()
            {
                //第二步通过原点确定外围线的围绕坐标点 逆时针
                new LwPolylineVertex(leftDownXYLineOuter.X, leftDownXYLineOuter.Y),
                new LwPolylineVertex(leftDownXYLineOuter.X+allXLen, leftDownXYLineOuter.Y),
                new LwPolylineVertex(leftDownXYLineOuter.X+allXLen, leftDownXYLineOuter.Y+allYLen),
                new LwPolylineVertex(leftDownXYLineOuter.X, leftDownXYLineOuter.Y+allYLen),
                new LwPolylineVertex(leftDownXYLineOuter.X, leftDownXYLineOuter.Y+width),
                new LwPolylineVertex(leftDownXYLineOuter.X+width, leftDownXYLineOuter.Y+width),
                new LwPolylineVertex(leftDownXYLineOuter.X+width, leftDownXYLineOuter.Y+allYLen-width),
                new LwPolylineVertex(leftDownXYLineOuter.X+allXLen-width, leftDownXYLineOuter.Y+allYLen-width),
                new LwPolylineVertex(leftDownXYLineOuter.X+allXLen-width, leftDownXYLineOuter.Y+width),
                new LwPolylineVertex(leftDownXYLineOuter.X, leftDownXYLineOuter.Y+width),
                new LwPolylineVertex(leftDownXYLineOuter.X, leftDownXYLineOuter.Y)
            };
        }


        /// <summary>
        /// 线头 独立算法 接合点不统一 各线独立完成闭合 重叠错开
        /// </summary>
        /// <param name="allXLen"></param>
        /// <param name="allYLen"></param>
        /// <param name="leftDownXYLineOuter"></param>
        /// <param name="width"></param>
        /// <returns></returns>
        public static List<List<LwPolylineVertex>> GetSlotListFourVertexes(double allXLen, double allYLen,
            Vector2 leftDownXYLineOuter, double width)
        {
           // Each strip is a separate closed five-point polyline running the full length of its
           // side, so every w x w corner square is covered by two strips.
           List <List<LwPolylineVertex>>  ret=new List<List<LwPolylineVertex>>();

            var strip = new List<LwPolylineVertex>();

            /// <summary>
            /// 四个外角
            /// </summary>
            LwPolylineVertex p1 = new LwPolylineVertex(leftDownXYLineOuter.X, leftDownXYLineOuter.Y);
            LwPolylineVertex p2 = new LwPolylineVertex(leftDownXYLineOuter.X + allXLen, leftDownXYLineOuter.Y);
            LwPolylineVertex p3 = new LwPolylineVertex(leftDownXYLineOuter.X + allXLen, leftDownXYLineOuter.Y + allYLen);
            LwPolylineVertex p4 = new LwPolylineVertex(leftDownXYLineOuter.X, leftDownXYLineOuter.Y + allYLen);

            /// <summary>
            /// 四个内角
            /// </summary>
            LwPolylineVertex p5 = new LwPolylineVertex(leftDownXYLineOuter.X, leftDownXYLineOuter.Y + width);
            LwPolylineVertex p6 = new LwPolylineVertex(leftDownXYLineOuter.X + width, leftDownXYLineOuter.Y);
            LwPolylineVertex p7 = new LwPolylineVertex(leftDownXYLineOuter.X + width, leftDownXYLineOuter.Y + allYLen);
            LwPolylineVertex p8 = new LwPolylineVertex(leftDownXYLineOuter.X, leftDownXYLineOuter.Y + allYLen - width);

            /// <summary>
            /// 另外四个角
            /// </summary>
            LwPolylineVertex p9 = new LwPolylineVertex(leftDownXYLineOuter.X + allXLen, leftDownXYLineOuter.Y + allYLen - width);
            LwPolylineVertex p10 = new LwPolylineVertex(leftDownXYLineOuter.X + allXLen - width, leftDownXYLineOuter.Y + allYLen);
            LwPolylineVertex p11 = new LwPolylineVertex(leftDownXYLineOuter.X + allXLen - width, leftDownXYLineOuter.Y);
            LwPolylineVertex p12 = new LwPolylineVertex(leftDownXYLineOuter.X + allXLen, leftDownXYLineOuter.Y + width);

            /// 左右边合并
            strip.Add(p1);
            strip.Add(p6);
            strip.Add(p7);
            strip.Add(p4);
            strip.Add(p1);
            ret.Add(strip);

            /// 下上边合并
            strip = new List<LwPolylineVertex>();
            // Bottom strip: y to y+width across the full length, going up the left edge first.
            strip.Add(p1);
            strip.Add(p5);
            strip.Add(p12);
            strip.Add(p2);
            strip.Add(p1);
            ret.Add(strip);

            /// 右左边合并
            strip = new List<LwPolylineVertex>();
            // Right strip: x+allXLen-width to x+allXLen across the full height.
            strip.Add(p2);
            strip.Add(p11);
            strip.Add(p10);
            strip.Add(p3);
            strip.Add(p2);
            ret.Add(strip);
            /// 上下边合并
            strip = new List<LwPolylineVertex>();
            // Top strip: y+allYLen-width to y+allYLen across the full length.
            strip.Add(p3);
            strip.Add(p9);
            strip.Add(p8);
            strip.Add(p4);
            strip.Add(p3);
            ret.Add(strip);

            return ret;

        }
        public static List<LwPolylineVertex> GetSlotBoardVertexes(double allXLen, double allYLen,
            Vector2 leftDownXYLineOuter)
        {
            // Plain closed rectangle with five points: the first corner is repeated to close it,
            // and there is no inner inset.
            return new List<LwPolylineVertex>()
            {
                //第二步通过原点确定外围线的围绕坐标点 逆时针
                new LwPolylineVertex(leftDownXYLineOuter.X, leftDownXYLineOuter.Y),
                new LwPolylineVertex(leftDownXYLineOuter.X+allXLen, leftDownXYLineOuter.Y),
                new LwPolylineVertex(leftDownXYLineOuter.X+allXLen, leftDownXYLineOuter.Y+allYLen),
                new LwPolylineVertex(leftDownXYLineOuter.X, leftDownXYLineOuter.Y+allYLen),
                new LwPolylineVertex(leftDownXYLineOuter.X, leftDownXYLineOuter.Y)
            };
        }

        /// <summary>
        /// 根据箭头方向得到左下角开始点 参照对象为门芯板面板
        /// </summary>
        /// <param name="allXLen"></param>
        /// <param name="allYLen"></param>
        /// <returns></returns>
        public static Vector2 GetSkeletonDownLeftXYByDirectionArrow(CSkeletonDoorBoardTParam param, double allXLen,
            double allYLen, double panelMaxX, double panelMinX, double panelMaxY, double panelMinY)
        {
            // double.MaxValue stays in place for any Direction outside the four cases, or when
            // ArrowFace is not one of the two values checked for that direction; for example, Up
            // with ArrowFace Up leaves X at MaxValue.
            double newStartX = double.MaxValue;
            double newStartY = double.MaxValue;
            switch (param.Direction)
            {
                //往上
                case OperatePlaneFlags.Up:
                {
                    // Moving up anchors the frame to the panel bottom; ArrowFace picks the left or
                    // right edge for X.
                    newStartY = panelMinY + param.TTrimming;
                    if (param.ArrowFace == OperatePlaneFlags.Left)
                    {
                        newStartX = panelMinX + param.TTrimming;
                    }
                    else if (param.ArrowFace == OperatePlaneFlags.Right)
                    {
                        // Right-edge alignment: panelMaxX 1000, frame 536 and trim 2 give a start
                        // X of 462, so the frame ends 2 short of the edge.
                        newStartX = panelMaxX - allXLen - param.TTrimming;
                    }
                    break;
                }
                    //往下
                case OperatePlaneFlags.Down:
                {
                    // Moving down anchors the frame's top at panelMaxY minus trim, so its start Y
                    // is the top minus the frame height.
                    newStartY = panelMaxY - allYLen - param.TTrimming;
                    if (param.ArrowFace == OperatePlaneFlags.Left)
                    {
                        newStartX = panelMinX + param.TTrimming;
                    }
                    else if (param.ArrowFace == OperatePlaneFlags.Right)
                    {
                        newStartX = panelMaxX - allXLen - param.TTrimming;
                    }
                    break;
                }
                    //往左
                case OperatePlaneFlags.Left:
                {
                    // Moving left anchors X at the panel's left edge; ArrowFace Up or Down picks
                    // the bottom or top edge for Y.
                    newStartX = panelMinX + param.TTrimming;
                    if (param.ArrowFace == OperatePlaneFlags.Up)
                    {
                        newStartY = panelMinY + param.TTrimming;
                    }
                    else if (param.ArrowFace == OperatePlaneFlags.Down)
                    {
                        newStartY = panelMaxY - allYLen - param.TTrimming;
                    }
                    break;
                }
                    //往右
                case OperatePlaneFlags.Right:
                {
                    // Moving right anchors the frame's right side at panelMaxX minus trim;
                    // ArrowFace again picks the Y edge.
                    newStartX = panelMaxX - allXLen - param.TTrimming;
                    if (param.ArrowFace == OperatePlaneFlags.Up)
                    {
                        newStartY = panelMinY + param.TTrimming;
                    }
                    else if (param.ArrowFace == OperatePlaneFlags.Down)
                    {
                        newStartY = panelMaxY - allYLen - param.TTrimming;
                    }
                    break;
                }
            }

            return new Vector2(newStartX, newStartY);
        }

        /// <summary>
        /// True only when both ToolNo and CutToolNo are non-null and non-empty; a missing value in
        /// either one gives false.
        /// </summary>
        public static bool HasSelectedTools( CSkeletonDoorBoardTParam skeletonTParam)
        {
            if (string.IsNullOrEmpty(skeletonTParam.ToolNo))
                return false;
            if (string.IsNullOrEmpty(skeletonTParam.CutToolNo))
                return false;
           
            return true;
        }
    }
}
