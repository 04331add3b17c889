/*
 * Builds a numbered NC program for cutting planned polylines on a machine with two Z axes, then
 * writes it to a file. GenPolylinePointsNc pairs each left-to-right path with a right-to-left
 * return path by matching end points. GenClosedPolylinePointsNc pairs two polyline lists by index.
 * In every region, both methods call GetDoubleZPositionData to turn the comma-separated Z1/Z2
 * settings into two matching lists, and they repeat the whole cut once for each Z pair. Between
 * regions they feed by a U distance taken from the rise in highest Y between consecutive return
 * paths, and they subtract the running total of that feed from every later Y.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Globalization;
using netDxf;
using netMap;
using System.IO;
using netCore;


namespace netG
{
    /// <summary>
    /// The class has no fields. Each method builds its program in a local StringBuilder and passes
    /// it to NcFileHelper.WriteNcFile, which reports failure through msg.
    /// </summary>
    public class CSolidWoodDoubleZNc
    {

        /// <summary>
        /// 将规划好折线段的通过nc代码格式输出
        /// </summary>
        /// <param name="map"></param>
        /// <param name="leftToRigth"></param>
        /// <param name="rightToLeft"></param>
        /// <param name="leftPtV"></param>
        /// <param name="rightPtV"></param>
        /// <param name="ncPath">nc代码生成文件路径</param>
        /// <param name="msg"></param>
        /// <returns></returns>
        public bool GenPolylinePointsNc(IxneNia map, List<CFeature> leftToRigth, List<CFeature> rightToLeft, List<Vector3> leftPtV, List<Vector3> rightPtV, string ncPath, ref string msg)
        {
            // Returns false with msg set when the map has no features or the output folder does
            // not exist. leftToRigth must hold at least one feature whose Shape is a CPolyline,
            // because index 0 is read and dereferenced without a check.
            bool ret = false;
            if (map.Features.Count < 1)
            {
                msg = Obledex.Phoenix.Localization.Localizer.LS("netMap.Log.NoGeo", "没有图元。");
                return ret;
            }

            if (!FileHelper.IsExistDirectory(Path.GetDirectoryName(ncPath)))
            {
                msg = Obledex.Phoenix.Localization.Localizer.LS("netMap.Log.NcCodeFilePathNoExsit", "指定nc代码生成文件路径不存在: ") + ncPath;
                return ret;
            }

            StringBuilder ncStrbl = new StringBuilder();
            bool isRightReturn = false;//右侧返回,左侧返回参数
            bool isFirstTime = true;//第一次进刀标志
            double deepUpDis = 0;//下刀距离，上一个折线段右侧最高点左侧对应产品底平面产品逆X方向距离
            double processedDis = 0;//已经加工距离
            int ncCodeIndex = 0;//nc代码格式行号从1 到 4294967295

            CPolyline firstPolyline = leftToRigth[0].Shape as CPolyline;

            // The last point of a left-to-right path is kept as leftEndPtV and its first point as
            // rightEndPtV. Links between paths are found by comparing points with Vector3.Equals.
            Vector3 leftEndPtV = firstPolyline.Points[firstPolyline.Points.Count - 1];
            Vector3 rightEndPtV = firstPolyline.Points[0];

            // isRightReturn is false when the path's end point appears in rightPtV, so a
            // right-to-left path can continue from it. Otherwise the return goes back over the
            // same polyline.
            if (rightPtV.FindIndex(p => p.Equals(leftEndPtV)) >= 0)
            {
                isRightReturn = false;
            }
            else
            {
                isRightReturn = true;
            }

            // roadMaxY starts at 0, so it ends up as the largest Y of the chosen path but never
            // below 0. This scan repeats the first iteration of the loop below, and here its
            // result only feeds the opening rapid move.
            double roadMaxY = 0;
            CPolyline rightPolyline = new CPolyline();
            if (!isRightReturn)
            {
                for (int i = 0; i < rightToLeft.Count; i++)
                {
                    rightPolyline = rightToLeft[i].Shape as CPolyline;
                    Vector3 pts = rightPolyline.Points[0];
                    // Only the first right-to-left path that starts at this end point is used. If
                    // its far end is not in leftPtV, rightEndPtV falls back to the left path's
                    // start and the height is taken from the left path instead.
                    if (pts.Equals(leftEndPtV))
                    {
                        rightEndPtV = rightPolyline.Points[rightPolyline.Points.Count - 1];
                        if (leftPtV.FindIndex(p => p.Equals(rightEndPtV)) >= 0)
                        {
                            for (int j = 0; j < rightPolyline.Points.Count; j++)
                            {
                                if (roadMaxY < rightPolyline.Points[j].Y)
                                {
                                    roadMaxY = rightPolyline.Points[j].Y;
                                }
                            }
                        }
                        else
                        {
                            rightEndPtV = firstPolyline.Points[0];
                            for (int j = 0; j < firstPolyline.Points.Count; j++)
                            {
                                if (roadMaxY < firstPolyline.Points[j].Y)
                                {
                                    roadMaxY = firstPolyline.Points[j].Y;
                                }
                            }
                        }
                        break;
                    }
                }
            }
            else
            {
                for (int i = 0; i < firstPolyline.Points.Count; i++)
                {
                    if (roadMaxY < firstPolyline.Points[i].Y)
                    {
                        roadMaxY = firstPolyline.Points[i].Y;
                    }
                }
            }


            // Every block gets the next N number, so the program starts at N1 and numbering runs
            // on without gaps across all regions and passes.
            ncCodeIndex++;
            //Global -> modal (一般安全指令),运行参数安全检查. (修 改)                            
            ncStrbl.AppendLine("N" + ncCodeIndex.ToString() + " M199");
            //刀具半径补偿（左补偿）
            ncCodeIndex++;
            ncStrbl.AppendLine("N" + ncCodeIndex.ToString() + " G42 D1");
            ncCodeIndex++;
            // Incremental rapid move away from the part before work starts. Example:
            // LeftRightSaftyDis 5, roadMaxY 50 and ToolRadius 3 give "G91 G00 X-5 Y-56".
            ncStrbl.AppendLine("N" + ncCodeIndex.ToString() + " G91 G00  X" + (-map.ProcessParams["LeftRightSaftyDis"]).ToString(CultureInfo.InvariantCulture) + " Y" + Math.Round(-roadMaxY - map.ProcessParams["ToolRadius"] * 2, 6).ToString(CultureInfo.InvariantCulture));
            ncCodeIndex++;
            ncStrbl.AppendLine("N" + ncCodeIndex.ToString() + " M200");

            // Each left-to-right feature is one cutting region. All Y values written for it are
            // lowered by processedDis, the total infeed from earlier regions.
            for (int k = 0; k < leftToRigth.Count; k++)
            {
                #region 左区域
                firstPolyline = leftToRigth[k].Shape as CPolyline;
                leftEndPtV = firstPolyline.Points[firstPolyline.Points.Count - 1];
                rightEndPtV = firstPolyline.Points[0];

                //重新计算左右侧远离激光头的垂直距离以及右侧区域离底部参考线高度

                if (rightPtV.FindIndex(p => p.Equals(leftEndPtV)) >= 0)
                {
                    isRightReturn = false;
                }
                else
                {
                    isRightReturn = true;
                }

                roadMaxY = 0;
                rightPolyline = new CPolyline();
                // isLeftEnd is set only when a return path starts at this end but does not lead
                // back into leftPtV. In that case the left path is retraced instead of following a
                // return path.
                bool isLeftEnd = false;//是否是左边切割路径区域进入右边返回的区域
                if (!isRightReturn)
                {
                    for (int i = 0; i < rightToLeft.Count; i++)
                    {
                        rightPolyline = rightToLeft[i].Shape as CPolyline;
                        Vector3 pts = rightPolyline.Points[0];
                        if (pts.Equals(leftEndPtV))
                        {
                            rightEndPtV = rightPolyline.Points[rightPolyline.Points.Count - 1];
                            if (leftPtV.FindIndex(p => p.Equals(rightEndPtV)) >= 0)
                            {
                                isLeftEnd = false;
                                for (int j = 0; j < rightPolyline.Points.Count; j++)
                                {
                                    if (roadMaxY < rightPolyline.Points[j].Y)
                                    {
                                        roadMaxY = rightPolyline.Points[j].Y;
                                    }
                                }
                            }
                            else
                            {
                                rightEndPtV = firstPolyline.Points[0];
                                isLeftEnd = true;
                                for (int j = 0; j < firstPolyline.Points.Count; j++)
                                {
                                    if (roadMaxY < firstPolyline.Points[j].Y)
                                    {
                                        roadMaxY = firstPolyline.Points[j].Y;
                                    }
                                }
                            }
                            break;
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < firstPolyline.Points.Count; i++)
                    {
                        if (roadMaxY < firstPolyline.Points[i].Y)
                        {
                            roadMaxY = firstPolyline.Points[i].Y;
                        }
                    }
                }

                //双Z轴转换工作杆下刀到待加工产品的表面
                if (isFirstTime)
                {
                    ncCodeIndex++;
                    ncStrbl.AppendLine("N" + ncCodeIndex.ToString() + " M201");
                }


                List<double> z1Position = new List<double>();
                List<double> z2Position = new List<double>();
                // The Z settings are parsed again for every region. If they are empty or
                // unbalanced, the method stops with msg set and writes no file, even when earlier
                // regions were already built.
                if (!GetDoubleZPositionData(map, out z1Position, out z2Position))
                {
                    msg = Obledex.Phoenix.Localization.Localizer.LS("netMap.Log.PleaseCheckDoubleZParam", "请检查，确保双Z参数配置的正确性。");
                    return false;
                }
                // The cut is repeated once per Z pair. Example: Z1 "0,-5" and Z2 "10,20" give "G90
                // G01 Z1=0 Z2=10" and a full pass, then "G53 G90 G01 Z2=20", "G90 G01 Z1=-5" and a
                // second pass. The last pair moves Z2 and Z1 in separate blocks, with G53 on the
                // Z2 block.
                for (int n = 0; n < z1Position.Count; n++)
                {
                    if (n < z1Position.Count - 1)
                    {
                        ncCodeIndex++;
                        ncStrbl.AppendLine("N" + ncCodeIndex.ToString() + " G90 G01 Z1=" + z1Position[n].ToString(CultureInfo.InvariantCulture) + " Z2=" + z2Position[n].ToString(CultureInfo.InvariantCulture));
                    }
                    else if (n == z1Position.Count - 1)
                    {
                        ncCodeIndex++;
                        ncStrbl.AppendLine("N" + ncCodeIndex.ToString() + " G53 G90 G01 Z2=" + z2Position[n].ToString(CultureInfo.InvariantCulture));
                        ncCodeIndex++;
                        ncStrbl.AppendLine("N" + ncCodeIndex.ToString() + " G90 G01 Z1=" + z1Position[n].ToString(CultureInfo.InvariantCulture));

                    }

                    //折线段左边作路径
                    ncCodeIndex++;
                    // The entry point sits LeftRightSaftyDis lower in X than the path's first
                    // point, at that point's shifted Y. The tool therefore reaches the path from
                    // outside it.
                    ncStrbl.AppendLine("N" + ncCodeIndex.ToString() + " G90 G01 X" + Math.Round(firstPolyline.Points[0].X - map.ProcessParams["LeftRightSaftyDis"], 6).ToString(CultureInfo.InvariantCulture) + " Y" + Math.Round(firstPolyline.Points[0].Y - processedDis, 6).ToString(CultureInfo.InvariantCulture));
                    for (int i = 0; i < firstPolyline.Points.Count; i++)
                    {
                        ncCodeIndex++;
                        ncStrbl.AppendLine("N" + ncCodeIndex.ToString() + " G01 X" + Math.Round(firstPolyline.Points[i].X, 6).ToString(CultureInfo.InvariantCulture) + " Y" + Math.Round(firstPolyline.Points[i].Y - processedDis, 6).ToString(CultureInfo.InvariantCulture));
                    }

                    //走直线到达折线右端
                    if (!isRightReturn)
                    {
                        // Both branches write the same block: a move to the path's end point,
                        // pulled back by LeftRightSaftyDis in X.
                        ncCodeIndex++;
                        ncStrbl.AppendLine("N" + ncCodeIndex.ToString() + " G01 X" + Math.Round(leftEndPtV.X - map.ProcessParams["LeftRightSaftyDis"], 6).ToString(CultureInfo.InvariantCulture) + " Y" + Math.Round(leftEndPtV.Y - processedDis, 6).ToString(CultureInfo.InvariantCulture));
                    }
                    else
                    {
                        ncCodeIndex++;
                        ncStrbl.AppendLine("N" + ncCodeIndex.ToString() + " G01 X" + Math.Round(leftEndPtV.X - map.ProcessParams["LeftRightSaftyDis"], 6).ToString(CultureInfo.InvariantCulture) + " Y" + Math.Round(leftEndPtV.Y - processedDis, 6).ToString(CultureInfo.InvariantCulture));
                    }
                    //走右边段折线段，回到左边切割开始区域
                    if (!isLeftEnd)//如果不是左边与右边路径相交，一般相交路径是2条折线偶数数量
                    {
                        // When isRightReturn is true, rightPolyline is the new CPolyline created
                        // for this region. This loop then traces whatever points that instance
                        // holds.
                        for (int i = 0; i < rightPolyline.Points.Count; i++)
                        {
                            ncCodeIndex++;
                            ncStrbl.AppendLine("N" + ncCodeIndex.ToString() + " G01 X" + Math.Round(rightPolyline.Points[i].X, 6).ToString(CultureInfo.InvariantCulture) + " Y" + Math.Round(rightPolyline.Points[i].Y - processedDis, 6).ToString(CultureInfo.InvariantCulture));
                        }
                    }
                    else
                    {
                        // With isLeftEnd set, the left path is written a second time in the same
                        // direction, with the same shifted Y values.
                        for (int i = 0; i < firstPolyline.Points.Count; i++)
                        {
                            ncCodeIndex++;
                            ncStrbl.AppendLine("N" + ncCodeIndex.ToString() + " G01 X" + Math.Round(firstPolyline.Points[i].X, 6).ToString(CultureInfo.InvariantCulture) + " Y" + Math.Round(firstPolyline.Points[i].Y - processedDis, 6).ToString(CultureInfo.InvariantCulture));
                        }
                    }

                    //走直线，继续下一个线段的裁切
                    ncCodeIndex++;
                    // Each pass ends at rightEndPtV, pulled back by LeftRightSaftyDis in X. The
                    // next Z pair or region starts from there.
                    ncStrbl.AppendLine("N" + ncCodeIndex.ToString() + " G01 X" + Math.Round(rightEndPtV.X - map.ProcessParams["LeftRightSaftyDis"], 6).ToString(CultureInfo.InvariantCulture) + " Y" + Math.Round(rightEndPtV.Y - processedDis, 6).ToString(CultureInfo.InvariantCulture));
                }

                ncCodeIndex++;
                // After all Z pairs, Z1 returns to its first listed position. z1Position has at
                // least one entry here, because splitting a non-empty string yields at least one
                // part.
                ncStrbl.AppendLine("N" + ncCodeIndex.ToString() + " G90 G01 Z1=" + z1Position[0].ToString(CultureInfo.InvariantCulture));

                if (isFirstTime)
                {
                    ncCodeIndex++;
                    ncStrbl.AppendLine("N" + ncCodeIndex.ToString() + " M202");
                }


                #endregion
                // k indexes leftToRigth but is compared with the count of rightToLeft. If
                // rightToLeft is shorter, every region from that index on takes the end branch and
                // gets no infeed.
                if (k < rightToLeft.Count - 1)
                {
                    //重新计算左右侧远离激光头的垂直距离以及右侧区域离底部参考线高度
                    double rightToLeftMaxY = 0;
                    // rightPolyline is the return path found for this region by end-point
                    // matching, which need not be rightToLeft[k]. Its highest Y is compared with
                    // the highest Y of rightToLeft[k + 1]; both scans start from 0.
                    for (int i = 0; i < rightPolyline.Points.Count; i++)
                    {
                        if (rightToLeftMaxY < rightPolyline.Points[i].Y)
                        {
                            rightToLeftMaxY = rightPolyline.Points[i].Y;
                        }
                    }

                    double rightToLeftNextMaxY = 0;
                    CPolyline rightNextPolyline = rightToLeft[k + 1].Shape as CPolyline;
                    for (int i = 0; i < rightNextPolyline.Points.Count; i++)
                    {
                        if (rightToLeftNextMaxY < rightNextPolyline.Points[i].Y)
                        {
                            rightToLeftNextMaxY = rightNextPolyline.Points[i].Y;
                        }
                    }
                    //右侧下刀点
                    deepUpDis = rightToLeftNextMaxY - rightToLeftMaxY;
                    //由于刀具后面有个粗的钻头，需要让刀具下探部分考虑钻头直径
                    deepUpDis = deepUpDis + map.ProcessParams["ToolRadius"] * 2;


                    // Example: current highest Y 40, next 65 and ToolRadius 3 give deepUpDis 25 +
                    // 6 = 31. processedDis grows from 0 to 31, so every Y in the next region is
                    // written 31 lower.
                    processedDis = processedDis + deepUpDis;

                    //下刀到下个区域
                    ncCodeIndex++;
                    // G91 makes this U move incremental. The next region's first Z block starts
                    // with G90, which restores absolute mode before any X or Y is sent.
                    ncStrbl.AppendLine("N" + ncCodeIndex.ToString() + " G91 G00 U" + Math.Round(deepUpDis, 6).ToString(CultureInfo.InvariantCulture));

                }
                else
                {
                    //末端铣平
                    if (map.ProcessParams["IsEnableEndFlat"])
                    {
                        // End flattening rises to two tool radii above the region's shifted
                        // roadMaxY, then crosses in X to LeftRightSaftyDis past the first point of
                        // rightPtV. rightPtV must be non-empty when this option is on.
                        ncCodeIndex++;
                        ncStrbl.AppendLine("N" + ncCodeIndex.ToString() + " G01 Y" + Math.Round(roadMaxY - processedDis + map.ProcessParams["ToolRadius"] * 2, 6).ToString(CultureInfo.InvariantCulture));
                        ncCodeIndex++;
                        ncStrbl.AppendLine("N" + ncCodeIndex.ToString() + " G01 X" + Math.Round(rightPtV[0].X + map.ProcessParams["LeftRightSaftyDis"], 6).ToString(CultureInfo.InvariantCulture));
                    }
                }

            }

            ncCodeIndex++;
            // Cancels the compensation selected by G42 in the header, then ends the program with
            // M30.
            ncStrbl.AppendLine("N" + ncCodeIndex.ToString() + " G40");

            #region m30附加功能
            // Program end The positioning establishes the working origin
            ncCodeIndex++;
            ncStrbl.AppendLine("N" + ncCodeIndex.ToString() + " M30");

            #endregion

            // The method's result and any error text come from WriteNcFile.
            ret = NcFileHelper.WriteNcFile(ncPath, ncStrbl, ref msg);


            return ret;
        }


        /// <summary>
        /// 将规划好闭合折线段的通过nc代码格式输出
        /// </summary>
        /// <param name="map"></param>
        /// <param name="leftToRigth"></param>
        /// <param name="rightToLeft"></param>
        /// <param name="ncPath">nc代码生成文件路径</param>
        /// <param name="msg"></param>
        /// <returns></returns>
        public bool GenClosedPolylinePointsNc(IxneNia map, List<CPolyline> leftToRigth, List<CPolyline> rightToLeft, string ncPath, ref string msg)
        {
            // Unlike the open-path variant, this method does not check map.Features. Both lists
            // must be non-empty and the same length, because path i of one is always paired with
            // path i of the other.
            bool ret = false;
            if (rightToLeft.Count < 1 || leftToRigth.Count < 1)
            {
                msg = Obledex.Phoenix.Localization.Localizer.LS("netMap.Log.NoGeo", "没有图元。");
                return ret;
            }

            if (leftToRigth.Count != rightToLeft.Count)
            {
                msg = Obledex.Phoenix.Localization.Localizer.LS("netMap.Log.GeoCanotBack", "图元不能返回。");
                return ret;
            }

            if (!FileHelper.IsExistDirectory(Path.GetDirectoryName(ncPath)))
            {
                msg = Obledex.Phoenix.Localization.Localizer.LS("netMap.Log.NcCodeFilePathNoExsit", "指定nc代码生成文件路径不存在: ") + ncPath;
                return ret;
            }

            StringBuilder ncStrbl = new StringBuilder();

            List<Vector3> rightPtsList = CGeoUtil.DeepCopy(rightToLeft[0].Points);
            rightPtsList = rightPtsList.OrderBy(p => p.Y).ToList();
            double rightMaxY = rightPtsList[rightPtsList.Count - 1].Y;
            double belowYDis = 0;
            double doubleProcessedDis = 0;


            double deepUpDis = 0;//下刀距离，上一个折线段右侧最高点左侧对应产品底平面产品逆X方向距离
            int ncCodeIndex = 0;//nc代码格式行号从1 到 4294967295



            CPolyline firstPolyline = null;
            CPolyline nextPolyline = null;


            // Each index is one region. Every region is wrapped in its own M201 and M202, and no
            // M199/M200 header is written.
            for (int i = 0; i < leftToRigth.Count; i++)
            {
                firstPolyline = leftToRigth[i];
                nextPolyline = rightToLeft[i];

                //Global -> modal (一般安全指令),运行参数安全检查. (修 改)                            
                ncCodeIndex++;
                ncStrbl.AppendLine("N" + ncCodeIndex.ToString() + " M201");

                /////双Z轴转换，工作杆下刀到待加工产品的表面
                List<double> z1Position = new List<double>();
                List<double> z2Position = new List<double>();
                if (!GetDoubleZPositionData(map, out z1Position, out z2Position))
                {
                    msg = Obledex.Phoenix.Localization.Localizer.LS("netMap.Log.PleaseCheckDoubleZParam", "请检查，确保双Z参数配置的正确性。");
                    return false;
                }
                // The Z handling matches the open-path method: one full pass per Z pair, with the
                // last pair moving Z2 under G53 before Z1.
                for (int n = 0; n < z1Position.Count; n++)
                {
                    if (n < z1Position.Count - 1)
                    {
                        ncCodeIndex++;
                        ncStrbl.AppendLine("N" + ncCodeIndex.ToString() + " G90 G01 Z1=" + z1Position[n].ToString(CultureInfo.InvariantCulture) + " Z2=" + z2Position[n].ToString(CultureInfo.InvariantCulture));
                    }
                    else if (n == z1Position.Count - 1)
                    {
                        ncCodeIndex++;
                        ncStrbl.AppendLine("N" + ncCodeIndex.ToString() + " G53 G90 G01 Z2=" + z2Position[n].ToString(CultureInfo.InvariantCulture));
                        ncCodeIndex++;
                        ncStrbl.AppendLine("N" + ncCodeIndex.ToString() + " G90 G01 Z1=" + z1Position[n].ToString(CultureInfo.InvariantCulture));

                    }

                    //折线段左边作路径
                    ncCodeIndex++;
                    // Only X is sent on the approach, so Y stays where the previous move left it.
                    // Compensation is switched on just before the traced points.
                    ncStrbl.AppendLine("N" + ncCodeIndex.ToString() + " G90 G01 X" + Math.Round(firstPolyline.Points[0].X - map.ProcessParams["LeftRightSaftyDis"], 6).ToString(CultureInfo.InvariantCulture));
                    //刀具半径补偿（左补偿）
                    ncCodeIndex++;
                    ncStrbl.AppendLine("N" + ncCodeIndex.ToString() + " G42 D1");

                    for (int j = 0; j < firstPolyline.Points.Count; j++)
                    {
                        ncCodeIndex++;
                        ncStrbl.AppendLine("N" + ncCodeIndex.ToString() + " G01 X" + Math.Round(firstPolyline.Points[j].X, 6).ToString(CultureInfo.InvariantCulture) + " Y" + Math.Round(firstPolyline.Points[j].Y - doubleProcessedDis, 6).ToString(CultureInfo.InvariantCulture));
                    }
                    //取消刀具半径补偿
                    ncCodeIndex++;
                    // Compensation is turned off after each traced polyline. The crossing moves
                    // between the two paths therefore run without it.
                    ncStrbl.AppendLine("N" + ncCodeIndex.ToString() + " G40");

                    //走直线到达折线右端
                    ncCodeIndex++;
                    // The crossing to the return path changes only X: it goes to the left path's
                    // last X less LeftRightSaftyDis, keeping the last traced Y.
                    ncStrbl.AppendLine("N" + ncCodeIndex.ToString() + " G01 X" + Math.Round(firstPolyline.Points[firstPolyline.Points.Count - 1].X - map.ProcessParams["LeftRightSaftyDis"], 6).ToString(CultureInfo.InvariantCulture));

                    //刀具半径补偿（左补偿）
                    ncCodeIndex++;
                    ncStrbl.AppendLine("N" + ncCodeIndex.ToString() + " G42 D1");

                    // The return path is traced with the same Y shift as the left path, under a
                    // freshly selected G42 D1.
                    for (int j = 0; j < nextPolyline.Points.Count; j++)
                    {
                        ncCodeIndex++;
                        ncStrbl.AppendLine("N" + ncCodeIndex.ToString() + " G01 X" + Math.Round(nextPolyline.Points[j].X, 6).ToString(CultureInfo.InvariantCulture) + " Y" + Math.Round(nextPolyline.Points[j].Y - doubleProcessedDis, 6).ToString(CultureInfo.InvariantCulture));
                    }

                    //取消刀具半径补偿
                    ncCodeIndex++;
                    ncStrbl.AppendLine("N" + ncCodeIndex.ToString() + " G40");

                    //走直线，继续下一个线段的裁切
                    ncCodeIndex++;
                    // The pass ends LeftRightSaftyDis short of the return path's last X, with Y
                    // unchanged.
                    ncStrbl.AppendLine("N" + ncCodeIndex.ToString() + " G01 X" + Math.Round(nextPolyline.Points[nextPolyline.Points.Count - 1].X - map.ProcessParams["LeftRightSaftyDis"], 6).ToString(CultureInfo.InvariantCulture));
                }

                ncCodeIndex++;
                // Z1 goes back to its first listed position once all Z pairs are cut.
                ncStrbl.AppendLine("N" + ncCodeIndex.ToString() + " G90 G01 Z1=" + z1Position[0].ToString(CultureInfo.InvariantCulture));

                //Global -> modal (一般安全指令),运行参数安全检查. (修 改)                            
                ncCodeIndex++;
                ncStrbl.AppendLine("N" + ncCodeIndex.ToString() + " M202");


                // The infeed uses rightToLeft[i] directly, not a matched path. The highest Y comes
                // from sorting a copy of the points by Y and taking the last one.
                if (i < rightToLeft.Count - 1)
                {
                    //又是【路径切换】 首先计算平移距离
                    rightPtsList = CGeoUtil.DeepCopy(rightToLeft[i].Points);
                    rightPtsList = rightPtsList.OrderBy(p => p.Y).ToList();

                    double nowRightMaxY = rightPtsList[rightPtsList.Count - 1].Y;

                    List<Vector3> nextRightPtsList = CGeoUtil.DeepCopy(rightToLeft[i + 1].Points);
                    nextRightPtsList = nextRightPtsList.OrderBy(p => p.Y).ToList();

                    double nextRightMaxY = nextRightPtsList[nextRightPtsList.Count - 1].Y;

                    belowYDis = nextRightMaxY - nowRightMaxY;

                    deepUpDis = belowYDis + map.ProcessParams["ToolRadius"] * 2;

                    // Example: current highest Y 10, next 22 and ToolRadius 2 give deepUpDis 12 +
                    // 4 = 16. Every Y in the following region is then written 16 lower than
                    // before.
                    doubleProcessedDis = doubleProcessedDis + deepUpDis;

                    ncCodeIndex++;
                    // Incremental infeed. The next region's Z blocks begin with G90, which returns
                    // to absolute coordinates.
                    ncStrbl.AppendLine("N" + ncCodeIndex.ToString() + " G91 G00 U" + Math.Round(deepUpDis, 6).ToString(CultureInfo.InvariantCulture));

                }
            }


            #region m30附加功能
            // Program end The positioning establishes the working origin
            ncCodeIndex++;
            // No final G40 is written here, because every traced polyline already ends with one.
            ncStrbl.AppendLine("N" + ncCodeIndex.ToString() + " M30");

            #endregion

            // The result and msg come from WriteNcFile.
            ret = NcFileHelper.WriteNcFile(ncPath, ncStrbl, ref msg);


            return ret;
        }

        /// <summary>
        /// 获取双Z轴转换时的Z1与Z2坐标数据
        /// </summary>
        /// <param name="map"></param>
        /// <param name="z1Position"></param>
        /// <param name="z2Position"></param>
        /// <returns></returns>
        public bool GetDoubleZPositionData(IxneNia map, out List<double> z1Position, out List<double> z2Position)
        {
            // Both lists are always assigned. They stay empty whenever the method returns false.
            z1Position = new List<double>();
            z2Position = new List<double>();

            // Returns false when either coordinate setting is an empty string. The callers then
            // stop without writing a file.
            if (map.ProcessParams["Z1CoordinatesString"].Equals(string.Empty) || map.ProcessParams["Z2CoordinatesString"].Equals(string.Empty))
            {
                return false;
            }

            char[] splitChar = { ',' };

            // Values are split on commas only, so a value cannot itself contain a comma decimal
            // separator.
            string[] z1Part = map.ProcessParams["Z1CoordinatesString"].Split(splitChar);

            string[] z2Part = map.ProcessParams["Z2CoordinatesString"].Split(splitChar);

            // Equal counts guarantee that every index into z1Position is also valid for z2Position
            // in the callers.
            if (z1Part.Length != z2Part.Length)
            {
                return false;
            }

            for (int i = 0; i < z1Part.Length; i++)
            {
                z1Position.Add(Convert.ToDouble(z1Part[i]));
            }

            for (int i = 0; i < z2Part.Length; i++)
            {
                z2Position.Add(Convert.ToDouble(z2Part[i]));
            }

            // Example: "0,-5" and "10,20" give z1Position [0, -5] and z2Position [10, 20].
            return true;
        }

    }
}
