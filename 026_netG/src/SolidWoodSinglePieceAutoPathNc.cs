/*
 * Turns a set of part outlines on a solid-wood plate into an NC program and writes it to a file.
 * GenNc first splits the outlines into Y layers of about the configured layer height. For each
 * layer it repeatedly picks the next outline by distance from a base point on the layer's lowest
 * Y, and UpdateGenIDByCurPolyline may swap in an outline lying under the chosen one. For each
 * outline it emits approach moves, the G01 contour and retreat moves. Between layers PushAction
 * advances the material on the U axis and adds to a running push distance that every later Y
 * coordinate is reduced by, and after the last layer an optional end flattening pass runs. Line
 * numbers pass through every helper as one shared ref counter, and piece numbers with their start
 * points are stored back into the parameter dictionary.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using netCore;
using netDxf;
using netMap;
using netModel;

namespace netG
{
    /// <summary>
    /// 上机多组合件优化Nc生成
    /// </summary>
    public class SolidWoodSinglePieceAutoPathNc
    {
        #region 下料机总控流程
        /// <summary>
        /// 上机多组合件优化Nc生成
        /// </summary>
        /// <param name="processParams">输入参数</param>
        /// <param name="ncPath">nc路径</param>
        /// <param name="msg">消息</param>
        /// <param name="stringBuilder">正文</param>
        /// <param name="iNo">Nc行认</param>
        /// <returns>生成Nc成功</returns>
        public static bool GenNc(Dictionary<string, dynamic> processParams, string ncPath, ref string msg, ref StringBuilder stringBuilder, ref int iNo)
        {
            // Stays false when the directory is missing; otherwise it takes the result of the file
            // write at the end.
            bool flagGenNc = false;

            // The directory is checked before anything is appended, so a bad path leaves
            // stringBuilder and iNo untouched.
            if (!FileHelper.IsExistDirectory(Path.GetDirectoryName(ncPath)))
            {
                msg = Obledex.Phoenix.Localization.Localizer.LS("netMap.Log.NcCodeFilePathNoExsit", "指定nc代码生成文件路径不存在: ") + ncPath;
                return flagGenNc;
            }

            // Header lines M199, M200, spindle stop M05 and the tool select. Every emitted line
            // takes the next value of iNo, which the caller sees afterwards because it is passed
            // by ref.
            stringBuilder.AppendLine("N" + (iNo++) + " M199");
            stringBuilder.AppendLine("N" + (iNo++) + " M200");
            stringBuilder.AppendLine("N" + (iNo++) + " M05");
            stringBuilder.AppendLine(string.Format("N{0} T{1}", iNo++, processParams["CutToolNo"]));
           
            // At least one outline is needed, because Min on an empty list throws
            // InvalidOperationException. The layering loop below removes outlines from allPolys as
            // it assigns them.
            List<CPolyline> allPolys = processParams["WorkpieceAuto"];//所有多边形组
            double allMinY = allPolys.Min(l => l.Points.Min(p => p.Y));//取多边形最小Y坐标
            double pieceLayerHeight =processParams["PieceLayerHeight"];
            double curAllowMaxY = 0.0;//当前切割层允许的最大Y坐标边界
            Dictionary<string, Vector3> rightLineNoPos;//右下写字位置
            // Each entry is one layer: the outlines cut before the next material push.
            List<List<CPolyline>> divideAllPolyLayers = new List<List<CPolyline>>();//按照加工片形成的图形层

            #region 计算分层
            //计算分层
            while (allPolys.Count>0)
            {
                // Each pass builds one layer. Example with layer height 100 and lowest Y 0: the
                // limit is 99. Outline A spanning Y 0..150 is taken because it touches the lowest
                // Y, B spanning 10..80 because it ends below 99, and C spanning 50..120 stays. The
                // new lowest Y is then 50, so B (starting at 10) is kept. Had B spanned 60..90, it
                // would go back to allPolys because it starts above 50.
                List<CPolyline> divideOutPolys =new List<CPolyline>();
                //计算当前切割层允许的最大Y坐标边界
                curAllowMaxY = allMinY + pieceLayerHeight - 1;
                //取当前切割层允许的多边形加入
                //最低的多边形即使超出层高也加入当前层，保证每层都有进展
                divideOutPolys = allPolys.FindAll(t => t.Points.Max(p=>p.Y) < curAllowMaxY || t.Points.Min(p => p.Y) <= allMinY);//当前切片层剩余多边形组
                 //移除已切割的边角料Y坐标无关的多边形
                allPolys.RemoveAll(t => divideOutPolys.Contains(t));
                if (allPolys.Count>0)
                {
                    allMinY = allPolys.Min(t => t.Points.Min(p=>p.Y)); //当前剩余多边形最小Y坐标
                }
                else
                {
                    // With nothing left, PlateLength stands in as the lowest Y, so only an outline
                    // starting above PlateLength would be pulled back below.
                    allMinY = processParams["PlateLength"];
                }
                //移除跨层多边形
                for (int i = divideOutPolys.Count - 1;  i>=0; i--)
                {
                    // An outline starting above the lowest remaining outline waits for a later
                    // layer, so each layer holds nothing that begins higher than what is left. The
                    // outlines that touched the old lowest Y start below the new lowest Y of the
                    // remainder, so they stay, and each pass takes at least one outline while
                    // others remain.
                    if (divideOutPolys[i].Points.Min(p=>p.Y)>allMinY)//超出剩余层的集合
                    {
                        allPolys.Add(divideOutPolys[i]);//当前剩余层集合
                        divideOutPolys.Remove(divideOutPolys[i]);  
                    }
                }
                //添加当前切割层图形
                if (divideOutPolys.Count > 0)
                {
                    divideAllPolyLayers.Add(divideOutPolys);
                }
            }
            #endregion

            //生成NC
            double allPushDis = 0;//总下推距离
            // Maps a piece number such as "2_5" (layer, then a running count over all layers) to
            // the first point of its cut path.
            rightLineNoPos = new Dictionary<string, Vector3>();//右侧写字坐标
            int iLineNoIndex = 0;
            for (int i = 0; i < divideAllPolyLayers.Count; i++)//组合件多个切片层
            {
                #region 1.处理第一个切片的Y坐标
                if (i == 0)
                {
                    // Only the first layer's top Y is published, taken before any push.
                    processParams["FirstPointY"] = divideAllPolyLayers[0].Max(t => t.Points.Max(p => p.Y));//第一层的最大Y坐标
                }
                #endregion

                // G90 is re-issued at every layer start because PushAction switches to incremental
                // G91 for the U move.
                stringBuilder.AppendLine("N" + (iNo++) + " G90");//绝对坐标
                stringBuilder.AppendLine("N" + (iNo++) + " M201");//运动轴开始工作需求

                // Layer bounds: the minimum Y is the base line for picking outlines, and the
                // maximum drives the Y move and the push after the layer.
                double curPieceMaxY = 0;
                double curPieceMinY = 0;

                if (divideAllPolyLayers[i].Count > 0)
                {
                    curPieceMaxY = divideAllPolyLayers[i].Max(t => t.Points.Max(p => p.Y));//取当前裁片的最大Y坐标
                    curPieceMinY = divideAllPolyLayers[i].Min(t => t.Points.Min(p => p.Y));//取当前裁片的最小Y坐标
                }

                bool isFirst = true;//第一个铣头点
                Vector3 startPtV = Vector3.NaN;//开始切割点,第一层切割的开始点
                // Both maps are keyed by GenID and hold bounding-box corners. In left-to-right
                // mode the down point is (min X, min Y) and the up point is (max X, max Y).
                Dictionary<int, Vector3> upPoints = new Dictionary<int, Vector3>();//上点集合（结束切割点）
                Dictionary<int, Vector3> pointsDic = new Dictionary<int, Vector3>();//临时点集合
                if (processParams["LeftCutDirection"])//顺时针(左->右)
                {
                    foreach (CPolyline poly in divideAllPolyLayers[i])//求出每个多边形的下点
                    {
                        double downX = poly.Points.Min(p => p.X);
                        double downY = poly.Points.Min(p => p.Y);
                        // Add throws ArgumentException if two outlines in one layer share a GenID.
                        pointsDic.Add(poly.GenID, new Vector3(downX, downY, 0));

                        double upX = poly.Points.Max(p => p.X);
                        double upY = poly.Points.Max(p => p.Y);
                        upPoints.Add(poly.GenID, new Vector3(upX, upY, 0));
                    }

                    while (pointsDic.Count > 0)
                    {
                        // The base point sits at the smallest remaining down-point X on the
                        // layer's lowest Y, so cutting advances left to right. The down point
                        // nearest to it picks the outline. For example, base (100, 0) with down
                        // points 7:(100, 20) and 9:(100, 5) picks 9.
                        double xVal = pointsDic.Values.Min(v => v.X);
                        Vector3 basePoint = new Vector3(xVal, curPieceMinY, 0);//下推最小Y坐标所在的图形开始铣的X位置
                        if (isFirst)
                        {
                            startPtV = basePoint;
                        }
                        isFirst = false;

                        int genID = GetMinGenID(basePoint, pointsDic);

                        CPolyline curPolyline = divideAllPolyLayers[i].Find(t => t.GenID == genID);

                        //基点切割线段处有图形
                        genID = UpdateGenIDByCurPolyline(basePoint, pointsDic, upPoints, genID, divideAllPolyLayers[i], curPolyline);
                        // The lookup is repeated because UpdateGenIDByCurPolyline may return a
                        // different outline. That outline is then dropped from the layer list so
                        // later nesting checks no longer see it.
                        curPolyline = divideAllPolyLayers[i].Find(t => t.GenID == genID);

                        divideAllPolyLayers[i].RemoveAll(t => t.GenID == genID);

                        //构造多边形循环切割路径点
                        int basePointIndex = 0;
                        double dis = double.MaxValue;
                        double disTemp = 0.0;
                        // Finds the vertex closest to the base point; on equal distances the
                        // lowest index wins because the comparison is strict.
                        for (int j = 0; j < curPolyline.Points.Count(); j++)
                        {
                            disTemp = Vector3.Distance(curPolyline.Points[j], basePoint);
                            if (dis > disTemp)
                            {
                                basePointIndex = j;
                                dis = disTemp;
                            }
                        }

                        List<Vector3> pathPoints = new List<Vector3>();
                        // Rotates the outline to start at that vertex: from it to the last point,
                        // then from index 1 back up to it, then the start point once more.
                        // Reversing for AntiClockWise false keeps the same start, because the
                        // start point is also the last entry.
                        pathPoints.AddRange(curPolyline.Points.GetRange(basePointIndex, curPolyline.Points.Count() - basePointIndex));
                        pathPoints.AddRange(curPolyline.Points.GetRange(1, basePointIndex));
                        pathPoints.Add(pathPoints[0]);

                        if (!processParams["AntiClockWise"])
                        {
                            pathPoints.Reverse();
                        }

                        // The counter is not reset per layer, so piece numbers keep counting
                        // across the whole plate.
                        string pieceNo = (i + 1) + "_" + (++iLineNoIndex);
                        rightLineNoPos.Add(pieceNo, pathPoints[0]);
                        #region Nc
                        stringBuilder.AppendLine(string.Format("// PieceNo:" + pieceNo));

                        // The approach point uses the path's start X with the outline's bottom Y.
                        // The tool also returns here after the contour.
                        basePoint = new Vector3(pathPoints[0].X, pointsDic[genID].Y, 0);
                        // Lowest bottom Y among outlines still to cut in this layer, including the
                        // current one, because it is removed only after its code is written.
                        // MoveXYSafePosIn makes the X move at this Y.
                        double minY = pointsDic.Min(p => p.Value.Y);//取剩余切割图形中的最小坐标值
                        MoveXYSafePosIn(processParams, allPushDis, basePoint, minY, ref stringBuilder, ref iNo);//全部图形安全移入位置
                        GenPathNormalOrder(processParams, allPushDis, pathPoints, ref stringBuilder, ref iNo);
                        MoveXYSafePosOut(processParams, allPushDis, basePoint, ref stringBuilder, ref iNo);//归还切割位置
                        MoveToSafePosWait(processParams, allPushDis, pointsDic[genID], ref stringBuilder, ref iNo);

                        // Removing the down point last keeps pointsDic[genID] valid for the calls
                        // above, and the while loop ends once every outline of the layer is cut.
                        pointsDic.Remove(genID);
                        #endregion

                    }
                }
                else//逆时针(右->左)
                {
                    foreach (CPolyline poly in divideAllPolyLayers[i])//求出每个多边形的下点
                    {
                        // Mirrored corners: the down point takes max X and the up point min X, so
                        // picking the largest X makes cutting advance right to left.
                        double downX = poly.Points.Max(p => p.X);
                        double downY = poly.Points.Min(p => p.Y);
                        pointsDic.Add(poly.GenID, new Vector3(downX, downY, 0));

                        double upX = poly.Points.Min(p => p.X);
                        double upY = poly.Points.Max(p => p.Y);
                        upPoints.Add(poly.GenID, new Vector3(upX, upY, 0));
                    }

                    //从多边形的下点取X值最大点，然后按铣刀方向重建切割路径
                    //然后将图形的切割路径连接起来形成完整的循环切割路径
                    while (pointsDic.Count > 0)
                    {
                        double xVal = pointsDic.Values.Max(v => v.X);
                        Vector3 basePoint = new Vector3(xVal, curPieceMinY, 0);//下推最小Y坐标所在的图形开始铣的X位置
                        if (isFirst)
                        {
                            startPtV = basePoint;
                        }
                        isFirst = false;

                        int genID = GetMinGenID(basePoint, pointsDic);

                        CPolyline curPolyline = divideAllPolyLayers[i].Find(t => t.GenID == genID);
                        // Same nesting check, vertex rotation and code emission as the
                        // left-to-right branch.
                        genID = UpdateGenIDByCurPolyline(basePoint, pointsDic, upPoints, genID, divideAllPolyLayers[i], curPolyline);
                        curPolyline = divideAllPolyLayers[i].Find(t => t.GenID == genID);
                        divideAllPolyLayers[i].RemoveAll(t => t.GenID == genID);

                        int baseIndex = 0;
                        double distanceMin = double.MaxValue;
                        double distanceTemp = 0.0;
                        for (int j = 0; j < curPolyline.Points.Count(); j++)
                        {
                            distanceTemp = Vector3.Distance(curPolyline.Points[j], basePoint);
                            if (distanceMin > distanceTemp)
                            {
                                baseIndex = j;
                                distanceMin = distanceTemp;
                            }
                        }

                        List<Vector3> pathPoints = new List<Vector3>();
                        pathPoints.AddRange(curPolyline.Points.GetRange(baseIndex, curPolyline.Points.Count() - baseIndex));
                        pathPoints.AddRange(curPolyline.Points.GetRange(1, baseIndex));
                        pathPoints.Add(pathPoints[0]);

                        if (!processParams["AntiClockWise"])
                        {
                            pathPoints.Reverse();
                        }

                        #region Nc
                        string pieceNo = (i + 1) + "_" + (++iLineNoIndex);
                        rightLineNoPos.Add(pieceNo, pathPoints[0]);
                        stringBuilder.AppendLine(string.Format("// PieceNo:" + pieceNo));

                        basePoint = new Vector3(pathPoints[0].X, pointsDic[genID].Y, 0);
                        double minY = pointsDic.Min(p => p.Value.Y);//取剩余切割图形中的最小坐标值
                        MoveXYSafePosIn(processParams, allPushDis, basePoint, minY, ref stringBuilder, ref iNo);//全部图形安全移入位置
                        GenPathNormalOrder(processParams, allPushDis, pathPoints, ref stringBuilder, ref iNo);//多边形最大 X 坐标在切割
                        MoveXYSafePosOut(processParams, allPushDis, basePoint, ref stringBuilder, ref iNo);//归还切割位置
                        MoveToSafePosWait(processParams, allPushDis, pointsDic[genID], ref stringBuilder, ref iNo);

                        pointsDic.Remove(genID);
                        #endregion
                    }
                }

                // Between layers: Y moves to the lower of the next layer's bottom and this layer's
                // top, minus the push so far, and then an optional X sweep and the push follow.
                if (i < divideAllPolyLayers.Count - 1)//形成当前件的切割图形后处理是否需要推片
                {
                    List<CPolyline> sPolyList = divideAllPolyLayers[i + 1];//下一次切割的图形链表
                    double nextAllMinY = sPolyList.Min(t => t.Points.Min(p => p.Y));//取下一次切割图形的最小Y坐标

                    // Example: if this layer tops at 300 and the next starts at 250, Y goes to 250
                    // - allPushDis. If the next started at 320, Y would go to 300 - allPushDis.
                    if (nextAllMinY < curPieceMaxY)
                    {
                        NcCode.LinearMoveYFeed(nextAllMinY - allPushDis, processParams["PlateApproachingYSpeed"], iNo++, ref stringBuilder);//快速移动Y至切割位置
                    }
                    else
                    {
                        NcCode.LinearMoveYFeed(curPieceMaxY - allPushDis, processParams["PlateApproachingYSpeed"], iNo++, ref stringBuilder);//快速移动Y至切割位置
                    }

                    // With the U axis, X feeds past one SolidWood side by its safety distance and
                    // then returns rapidly past the other side. The cut direction decides which
                    // side comes first.
                    if (processParams["IsUseU"])
                    {
                        if (processParams["LeftCutDirection"])
                        {
                            NcCode.LinearMoveXFeed(processParams["SolidWoodRightX"] + processParams["RightSaftyDis"], processParams["G01Speed"], iNo++, ref stringBuilder);
                            NcCode.LinearMoveX(processParams["SolidWoodLeftX"] - processParams["LeftSaftyDis"], iNo++, ref stringBuilder);
                        }
                        else
                        {
                            NcCode.LinearMoveXFeed(processParams["SolidWoodLeftX"] - processParams["LeftSaftyDis"], processParams["G01Speed"], iNo++, ref stringBuilder);
                            NcCode.LinearMoveX(processParams["SolidWoodRightX"] + processParams["RightSaftyDis"], iNo++, ref stringBuilder);
                        }
                    }

                    // The push length is measured from the next layer's top, not its bottom.
                    double nextPieceMaxY = sPolyList.Max(t => t.Points.Max(p=>p.Y));//取下一层所有多边形的最大Y坐标
                    PushAction(processParams["IsUseU"], nextPieceMaxY, curPieceMaxY, ref allPushDis, ref stringBuilder, ref iNo);
                }
                else//下刀位进行U推出动作，材料进行位置还原
                {
                    // The last layer gets no push. The end flattening pass starts at the plate
                    // edge on the side where this cut direction finishes.
                    if (processParams["LeftCutDirection"])
                    {
                        EndFlatFromPlateRight(processParams, allPushDis, curPieceMaxY, ref stringBuilder, ref iNo);
                    }
                    else//逆时针
                    {
                        EndFlatFromPlateLeft(processParams, allPushDis, curPieceMaxY, ref stringBuilder, ref iNo);
                    }
                }
            }

            // Piece numbers and their start points go back to the caller through processParams;
            // LineNoes lists the same keys as the map.
            processParams["RightLineNoPos"] = rightLineNoPos;
            processParams["LineNoes"] = rightLineNoPos.Keys.ToList();//把排好的切割序列加到参数表里去  

            // M207 and program end M30 close the program before it is written. The method returns
            // the writer's result, and msg is passed through to it.
            stringBuilder.AppendLine(string.Format("N{0} M207", iNo++));
            stringBuilder.AppendLine("N" + (iNo++) + " M30");

            flagGenNc = NcFileHelper.WriteNcFile(ncPath, stringBuilder, ref msg);
            return flagGenNc;
        }

        #endregion


        #region
        /// <summary>
        /// 生产路径数据
        /// </summary>
        /// <param name="processParams">参数字典</param>
        /// <param name="allPushDis">下推距离</param>
        /// <param name="pathPoints">切割点</param>
        /// <param name="stringBuilder">正文</param>
        /// <param name="iNo">行号</param>
        private static void GenPathNormalOrder(Dictionary<string, dynamic> processParams, double allPushDis, List<Vector3> pathPoints, ref StringBuilder stringBuilder, ref int iNo)
        {
            string line = string.Empty;

            // Each path point becomes one G01 line at the G01Speed feed, with Y reduced by the
            // total push so coordinates follow the moved material. For example, Y 520 with a push
            // of 220 prints Y300.0000.
            for (int i = 0; i < pathPoints.Count; i++)
            {
                line = string.Format("N{0} G01 X{1} Y{2} F{3}",
                        iNo++, pathPoints[i].X.ToString("0.0000"), (pathPoints[i].Y - allPushDis).ToString("0.0000"), processParams["G01Speed"]);
                stringBuilder.AppendLine(line);
            }
        }
        #endregion

        #region 推片

        /// <summary>
        /// U轴推出动作
        /// </summary>
        /// <param name="isUseUAxis">是否使用U轴</param>
        /// <param name="nextMaxY">撤料板推出的片是取的下一层的最大Y坐标，防止下次切割的过程中铣到第一层的U轴垫片</param>
        /// <param name="preMaxY">当前图形层最大Y坐标</param>
        /// <param name="allPushDis">总的下推距离</param>
        /// <param name="stringBuilder">正文</param>
        /// <param name="iNo">行认</param>
        private static void PushAction(bool isUseUAxis, double nextMaxY, double preMaxY, ref double allPushDis, ref StringBuilder stringBuilder, ref int iNo)
        {
            // The push length is the next layer's top minus this layer's top, e.g. 520 - 300 =
            // 220. Without the U axis it is 0, so allPushDis is unchanged. M202 is written in both
            // cases, the U move only with the axis.
            double pushDis = isUseUAxis ? (nextMaxY - preMaxY) : 0;
            allPushDis += pushDis;
            stringBuilder.AppendLine("N" + (iNo++) + " M202");
            if (isUseUAxis)
            {
                // G91 makes the U value a relative move; GenNc restores G90 at the next layer
                // start.
                stringBuilder.AppendLine("N" + (iNo++) + " G91 G00 U" + pushDis.ToString("0.0000"));
            }
        }
        #endregion

        #region 结束的工作动作
        /// <summary>
        /// 铣下片区域铣完成后的一些动作
        /// </summary>
        /// <param name="processParams">参数字典</param>
        /// <param name="allPushDis">下推距离</param>
        /// <param name="preMaxY">当前图形层最大Y坐标</param>
        /// <param name="stringBuilder">正文</param>
        /// <param name="iNo">行号</param>
        private static void EndFlatFromPlateLeft(Dictionary<string, dynamic> processParams, double allPushDis, double preMaxY, ref StringBuilder stringBuilder, ref int iNo)
        {
            // Runs only with IsEnableEndFlat set. Y returns to the last layer's top corrected by
            // the push, X moves to the left SolidWood edge at approach speed, and then it feeds
            // past the right edge by RightSaftyDis.
            if (processParams["IsEnableEndFlat"])//全部切完加工片，铣出垫片之前,Y需要归位
            {
                NcCode.LinearMoveYFeed(preMaxY - allPushDis, processParams["PlateApproachingYSpeed"], iNo++, ref stringBuilder);//快速移动Y至基材加工处
                NcCode.LinearMoveXFeed(processParams["SolidWoodLeftX"], processParams["PlateApproachingSpeed"], iNo++, ref stringBuilder);//快速移动至撤料板左边缘
                NcCode.LinearMoveXFeed(processParams["SolidWoodRightX"] + processParams["RightSaftyDis"], processParams["G01Speed"], iNo++, ref stringBuilder);//快速移动X至垫片区域
            }            
        }

        /// <summary>
        /// 铣下片区域铣完成后的一些动作
        /// </summary>
        /// <param name="processParams">参数字典</param>
        /// <param name="allPushDis">下推距离</param>
        /// <param name="preMaxY">当前图形层最大Y坐标</param>
        /// <param name="stringBuilder">正文</param>
        /// <param name="iNo">行号</param>
        private static void EndFlatFromPlateRight(Dictionary<string, dynamic> processParams, double allPushDis, double preMaxY, ref StringBuilder stringBuilder, ref int iNo)
        {
            // Mirror of EndFlatFromPlateLeft: it starts at the right edge and feeds past the left
            // edge by LeftSaftyDis.
            if (processParams["IsEnableEndFlat"])//全部切完加工片，铣出垫片之前,Y需要归位
            {
                NcCode.LinearMoveYFeed(preMaxY - allPushDis, processParams["PlateApproachingYSpeed"], iNo++, ref stringBuilder);//快速移动Y至基材加工处
                NcCode.LinearMoveXFeed(processParams["SolidWoodRightX"], processParams["PlateApproachingSpeed"], iNo++, ref stringBuilder);//快速移动至撤料板右边缘

                NcCode.LinearMoveXFeed(processParams["SolidWoodLeftX"] - processParams["LeftSaftyDis"], processParams["G01Speed"], iNo++, ref stringBuilder);//快速移动X至垫片区域
            }           
        }

        #endregion

        #region 每个多边形的子过程
        /// <summary>
        /// 安全坐标移入
        /// </summary>
        /// <param name="processParams">参数字典</param>
        /// <param name="allPushDis">下推距离</param>
        /// <param name="destPtV">目标坐标</param>
        /// <param name="minY">当前多边形存在的最低坐标值</param>
        /// <param name="stringBuilder">正文</param>
        /// <param name="iNo">行号</param>
        private static void MoveXYSafePosIn(Dictionary<string, dynamic> processParams, double allPushDis, Vector3 destPtV, double minY, ref StringBuilder stringBuilder, ref int iNo)
        {

            // The order matters: Y first goes to the lowest remaining outline bottom, then X to
            // the target, then Y to the target. Each Y is corrected by the push, so the X travel
            // happens at minY rather than at the target Y.
            NcCode.LinearMoveYFeed(minY - allPushDis, processParams["PlateApproachingYSpeed"], iNo++, ref stringBuilder);//下推最大Y
            NcCode.LinearMoveXFeed(destPtV.X, processParams["G01Speed"], iNo++, ref stringBuilder);//X坐标对准铣刀方向
            NcCode.LinearMoveYFeed(destPtV.Y - allPushDis, processParams["PlateApproachingYSpeed"], iNo++, ref stringBuilder);//下推Y坐标对准  
        }

        /// <summary>
        /// 安全坐标移出
        /// </summary>
        /// <param name="processParams">参数字典</param>
        /// <param name="allPushDis">下推距离</param>
        /// <param name="destPtV">目标坐标</param>
        /// <param name="stringBuilder">正文</param>
        /// <param name="iNo">行号</param>
        private static void MoveXYSafePosOut(Dictionary<string, dynamic> processParams, double allPushDis, Vector3 destPtV, ref StringBuilder stringBuilder, ref int iNo)
        {
            // Y first, then X, returning to the approach point after the contour.
            NcCode.LinearMoveYFeed(destPtV.Y - allPushDis, processParams["PlateApproachingYSpeed"], iNo++, ref stringBuilder);
            NcCode.LinearMoveXFeed(destPtV.X, processParams["G01Speed"], iNo++, ref stringBuilder);
        }

        /// <summary>
        /// 暂停等待切割头到位
        /// </summary>
        /// <param name="processParams">参数字典</param>
        /// <param name="allPushDis">下推距离</param>
        /// <param name="destPtV">目标坐标</param>
        /// <param name="stringBuilder">正文</param>
        /// <param name="iNo">行号</param>
        private static void MoveToSafePosWait(Dictionary<string, dynamic> processParams, double allPushDis, Vector3 destPtV, ref StringBuilder stringBuilder, ref int iNo)
        {
            // Writes an M00 program stop only when AutoPause is set; otherwise nothing is written
            // and iNo is unchanged.
            if (processParams["AutoPause"])
            {
                stringBuilder.AppendLine("N" + (iNo++) + " M00");
            }
        }
        #endregion

        #region 切割顺序乱影响
        /// <summary>
        /// 根基当前选中的多边形获取下一零件的切割铣刀靠近点
        /// </summary>
        /// <param name="basePoint">当前选中零件的进刀靠近点</param>
        /// <param name="downPoints">全部零件的下刀点集合</param>
        /// <param name="upPoints">全部零件的上刀点（切割点）集合</param>
        /// <param name="genID">全部零件的原始ID</param>
        /// <param name="polyList">全部零件集合</param>
        /// <param name="curPolyline">当前要切割的零件</param>
        /// <returns>下一刀切割的零件ID</returns>
        internal static int UpdateGenIDByCurPolyline(Vector3 basePoint, Dictionary<int, Vector3> downPoints,
            Dictionary<int, Vector3> upPoints, int genID, List<CPolyline> polyList, CPolyline curPolyline)
        {
            //起始铣刀切割线、，要么出现线穿过多边形重合，要么进入零件，要么没有任何关系
            double maxX = curPolyline.Points.Max(p => p.X);
            // Only min X, max X and max Y of the chosen outline's bounding box are used.
            double minX = curPolyline.Points.Min(p => p.X);
            double maxY = curPolyline.Points.Max(p => p.Y);

            Dictionary <int, Vector3> pointsDic = new Dictionary<int, Vector3>();
            //1.求出以X base坐标和Y max坐标建立线，这条线垂直于X轴正方向
            foreach (CPolyline poly in polyList)
            {
                // Another outline qualifies only if its down and up points both lie strictly
                // inside this X range and below the top. Because the up point holds that outline's
                // max Y, its whole box lies below the chosen outline's top.
                if (poly.GenID != genID)//全部多边形中不是自己的多边形
                {
                    // Outlines still in the layer list have entries in both maps, so these lookups
                    // succeed.
                    Vector3 downP = downPoints[poly.GenID];//对急多边形的下点
                    Vector3 upP = upPoints[poly.GenID];//对应多边形的上点
                                                       //2.求出这个线和多边形的切点，找和Y Base坐标最近的多边形下点
                    if (downP.X<maxX && downP.X >minX && upP.X <maxX && upP.X >minX && downP.Y < maxY && upP.Y < maxY)
                    {
                        // A vertical segment at the candidate's box centre runs from the base line
                        // up to the chosen outline's top and is tested against the chosen outline.
                        // For example, with the chosen outline spanning X 0..400 with top 300 and
                        // a candidate box 100..200 by 50..150, the segment runs at X 150. A
                        // reported crossing at Y 250, above the candidate's bottom 50, adds the
                        // candidate.
                        Vector3 centreP = Vector3.MidPoint(downP, upP);//中点坐标
                        List<Vector3> checkPoints = new List<Vector3>();//90度正交线
                        checkPoints.Add(new Vector3(centreP.X, basePoint.Y, 0));
                        checkPoints.Add(new Vector3(centreP.X, maxY, 0));
                        Vector2 interPoint = new Vector2();
                        if (netCore.netMap.GeoMathUtil.LineIntersect(curPolyline.Points, checkPoints, ref interPoint) && interPoint.Y > downP.Y)
                        {
                            pointsDic.Add(poly.GenID, downPoints[poly.GenID]);
                        }
                    }
                }
            }
            //根据Base坐标从多边形下刀缩写中查找Y值最小的多边形，并返回当前图形的ID值
            if (pointsDic.Count > 0)
            {
                // The candidate nearest the base point replaces the chosen outline. The check runs
                // once, so the winner is not re-tested against the other candidates; with no
                // candidate the original ID is kept.
                return GetMinGenID(basePoint, pointsDic);
            }
            
            return genID;
        }

        #endregion

        #region 切割顺序依赖距离
        /// <summary>
        /// 根据距离确定下一个切割位置
        /// </summary>
        /// <param name="basePoint">当前切割位置坐标值</param>
        /// <param name="downPoints">b切割多边形集合</param>
        /// <returns>下次切割的多边形ID</returns>
        internal static int GetMinGenID(Vector3 basePoint, Dictionary<int, Vector3> downPoints)
        {
            // A linear scan for the smallest Euclidean distance. Ties keep the first entry in
            // enumeration order because the comparison is strict, and an empty map returns -1.
            // Example: base (0, 0) with entries 5:(30, 40) at 50 and 7:(10, 10) at about 14.1
            // gives 7.
            double dis = double.MaxValue;
            double disTemp = 0;
            int genID = -1;
            foreach (KeyValuePair<int, Vector3> pair in downPoints)
            {
                disTemp = Vector3.Distance(pair.Value, basePoint);
                if (dis > disTemp)
                {
                    genID = pair.Key;
                    dis = disTemp;
                }
            }
            return genID;
        }
        #endregion
    }
}
