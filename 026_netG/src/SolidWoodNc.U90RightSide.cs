/*
 * Writes a CNC program that cuts a stack of outline layers, one pass per lower outline, and saves
 * it to ncPath. Each lower outline is reversed and cut from a point right of its first point. An
 * open outline then exits to the left, and may return along the upper outline that begins where it
 * ended. Between layers the U axis steps by the change in top Y of the upper outlines. The running
 * U offset is subtracted from every Y written, and a flat finishing pass can follow the last
 * layer. The method also stores FirstPointY in map.ProcessParams and returns the file writer's
 * result.
 */
using netCore;
using netDxf;
using netMap;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Obledex.Phoenix.Localization;

namespace netG
{
    public partial class SolidWoodNc
    {
        /// <summary>
        /// 生成U轴90度扫描提刀安全面在右侧的多段线NC代码
        /// </summary>
        public bool GenPolylinePointsNcU90RightSide(IxneNia map, List<List<SSWVector>> downLines, List<List<SSWVector>> upLines, string ncPath, ref string msg)
        {
            // Nothing sets this flag to true, so the early return for an empty feature list always
            // reports false.
            bool isSaveFileSucOrNoSelected = false;

            var features = map.Features;
            if (features.Count < 1)
            {
                msg = Localizer.LS("netMap.Log.NoGeo", "没有图元。");
                return isSaveFileSucOrNoSelected;
            }

            // Only the parent directory is checked; the file itself is created or overwritten
            // later by NcFileHelper.WriteNcFile.
            if (!FileHelper.IsExistDirectory(System.IO.Path.GetDirectoryName(ncPath)))//ncPath没有指定代码生成路径
            {
                msg = Localizer.LS("netMap.Log.NcCodeFilePathNoExsit", "指定nc代码生成文件路径不存在: ") + ncPath;
                return false;
            }

            var sb = new StringBuilder();
            // upLines must hold at least one non-empty outline, or indexing here and below throws
            // before any output is built.
            var firstLine = upLines[0];
            List<Vector3> uPoints = new List<Vector3>();
            foreach (var s in firstLine)
            {
                uPoints.Add(s.Vecter);
            }
            uPoints = uPoints.OrderBy(p => p.Y).ToList();
            // firstTopY is the highest Y on the first upper outline.
            double firstTopY = uPoints[uPoints.Count - 1].Y;

            // FirstPointY is only written into map.ProcessParams and is never read again in this
            // method, so it is a value left behind for callers of the map.
            if (firstLine.Count(s => s.WorkInOut != WorkInOutFlag.NoWorkInOut) > 0)
            {
                // With a lead-in or lead-out the first point is raised by 2.5 tool radii. For
                // example, ToolRadius 4 adds 10 to firstTopY.
                map.ProcessParams["FirstPointY"] = firstTopY + map.ProcessParams["ToolRadius"] * 2.5;
            }
            else
            {
                map.ProcessParams["FirstPointY"] = firstTopY;
            }
           
            // startU adds up every U step issued so far, and every Y written below is point Y
            // minus startU, so coordinates stay in the part's frame after the axis moves.
            double uStep = 0;//两层之间的间距
            double startU = 0;//U轴初始位置

            int sbLineIndex = 0;
            // Header: the absolute (G90) rapid U move to AnchorPointU sits between the M199 and
            // M200 codes and runs once, before any layer.
            sb.AppendLine($"N{sbLineIndex++} M199");
            sb.AppendLine($"N{sbLineIndex++} G90 G00 U" + map.ProcessParams["AnchorPointU"].ToString("0.0000", CultureInfo.InvariantCulture));
            sb.AppendLine($"N{sbLineIndex++} M200");

            List<SSWVector> downList = new List<SSWVector>();

            Vector3 sPoint = Vector3.Zero;
            Vector3 ePoint = Vector3.Zero;
            List<SSWVector> upList = new List<SSWVector>();
            bool isClosedLayer = false;
            // Reset on each layer and set only when the lower pass holds a WorkIn point; it then
            // forces the upper return pass and changes the U step and end flat height below.
            bool isHasUpEndPointDownStartPoint = false;
            string ncLine;
            for (int j = 0; j < downLines.Count; j++)
            {
                isHasUpEndPointDownStartPoint = false;
                downList = downLines[j];
                // List<T>.Reverse works in place, so each list in downLines is left reversed after
                // this call; calling the method twice on the same lists cuts them in the original
                // order.
                downList.Reverse();
                sPoint = downList[downList.Count - 1].Vecter;
                ePoint = downList[0].Vecter;
                // After reversal sPoint is where the lower pass ends and ePoint is where it
                // starts; equal endpoints mark a closed outline that needs no upper pass.
                isClosedLayer = sPoint.Equals(ePoint);
                if (!isClosedLayer)
                {
                    // Looks for the upper outline whose first point, after reversal, meets the
                    // start of this lower outline. Only a reversed copy of the matching list is
                    // used.
                    for (int k = 0; k < upLines.Count; k++)
                    {
                        // If no upper outline matches, upList keeps the previous layer's contents,
                        // or stays empty on the first layer.
                        var candidate = upLines[k];
                        if (candidate[candidate.Count - 1].Vecter.Equals(sPoint))
                        {
                            upList = new List<SSWVector>(candidate);
                            upList.Reverse();
                            break;
                        }
                    }
                }

                // Each layer is wrapped in M201 and M202; the first move goes to the first point
                // shifted right by RightSaftyDis at the same Y, so the tool always enters from the
                // right side.
                sb.AppendLine($"N{sbLineIndex++ } M201");
                ncLine = string.Format(CultureInfo.InvariantCulture, "N{0} G90 G01 X{1} Y{2}"
                    , sbLineIndex++
                    , (downList[0].Vecter.X + map.ProcessParams["RightSaftyDis"]).ToString("0.0000", CultureInfo.InvariantCulture)
                    , (downList[0].Vecter.Y - startU).ToString("0.0000", CultureInfo.InvariantCulture));
                sb.AppendLine(ncLine);

                // Feeds are set on the first two moves only: PlateApproachingSpeed on point 0,
                // G01Speed on point 1, and later moves keep the modal feed. G41 D1 comes before a
                // WorkIn point and G40 after a WorkOut point.
                for (int i = 0; i < downList.Count; i++)
                {
                    if (downList[i].WorkInOut == WorkInOutFlag.WorkIn)
                    {
                        sb.AppendLine($"N{sbLineIndex++ } G41 D1");
                        isHasUpEndPointDownStartPoint = true;
                    }

                    if (i == 0)
                    {
                        ncLine = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2} F{3}", sbLineIndex++, downList[i].Vecter.X.ToString("0.0000", CultureInfo.InvariantCulture), (downList[i].Vecter.Y - startU).ToString("0.0000", CultureInfo.InvariantCulture), map.ProcessParams["PlateApproachingSpeed"]);
                    }
                    else if (i == 1)
                    {
                        ncLine = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2} F{3}", sbLineIndex++, downList[i].Vecter.X.ToString("0.0000", CultureInfo.InvariantCulture), (downList[i].Vecter.Y - startU).ToString("0.0000", CultureInfo.InvariantCulture), map.ProcessParams["G01Speed"]);
                    }
                    else
                    {
                        ncLine = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2}", sbLineIndex++ , downList[i].Vecter.X.ToString("0.0000", CultureInfo.InvariantCulture), (downList[i].Vecter.Y - startU).ToString("0.0000", CultureInfo.InvariantCulture));
                    }
                    sb.AppendLine(ncLine);
                    if (downList[i].WorkInOut == WorkInOutFlag.WorkOut)
                    {
                        sb.AppendLine($"N{sbLineIndex++ } G40");
                    }
                }

                // A closed layer ends back at its right safety point, where it started.
                if (isClosedLayer)
                {
                    ncLine = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2}"
                        , sbLineIndex++
                        , (downList[0].Vecter.X + map.ProcessParams["RightSaftyDis"]).ToString("0.0000", CultureInfo.InvariantCulture)
                        , (downList[0].Vecter.Y - startU).ToString("0.0000", CultureInfo.InvariantCulture));
                    sb.AppendLine(ncLine);
                }
                else
                {
                    // An open layer leaves past its end point by LeftSaftyDis, at the same Y.
                    ncLine = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2}"
                        , sbLineIndex++
                        , (sPoint.X - map.ProcessParams["LeftSaftyDis"]).ToString("0.0000", CultureInfo.InvariantCulture)
                        , (sPoint.Y - startU).ToString("0.0000", CultureInfo.InvariantCulture));
                    sb.AppendLine(ncLine);

                    // The reversed upper outline starts at sPoint, so the tool cuts back along it
                    // from left to right with the same feed and compensation rules as the lower
                    // pass.
                    if ((bool)map.ProcessParams["Unline"] == true || isHasUpEndPointDownStartPoint == true)
                    {
                        for (int m = 0; m < upList.Count; m++)
                        {
                            if (upList[m].WorkInOut == WorkInOutFlag.WorkIn)
                            {
                                sb.AppendLine($"N{sbLineIndex++ } G41 D1");
                            }

                            if (m == 0)
                            {
                                ncLine = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2} F{3}", sbLineIndex++, upList[m].Vecter.X.ToString("0.0000", CultureInfo.InvariantCulture), (upList[m].Vecter.Y - startU).ToString("0.0000", CultureInfo.InvariantCulture), map.ProcessParams["PlateApproachingSpeed"]);
                            }
                            else if (m == 1)
                            {
                                ncLine = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2} F{3}", sbLineIndex++, upList[m].Vecter.X.ToString("0.0000", CultureInfo.InvariantCulture), (upList[m].Vecter.Y - startU).ToString("0.0000", CultureInfo.InvariantCulture), map.ProcessParams["G01Speed"]);
                            }
                            else
                            {
                                ncLine = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2}", sbLineIndex++, upList[m].Vecter.X.ToString("0.0000", CultureInfo.InvariantCulture), (upList[m].Vecter.Y - startU).ToString("0.0000", CultureInfo.InvariantCulture));
                            }
                            sb.AppendLine(ncLine);
                            if (upList[m].WorkInOut == WorkInOutFlag.WorkOut)
                            {
                                sb.AppendLine($"N{sbLineIndex++ } G40");
                            }
                        }

                        // ePoint is downList[0], so this returns to the layer's own entry point on
                        // the right.
                        ncLine = string.Format(CultureInfo.InvariantCulture, "N{0} G01 X{1} Y{2}"
                            , sbLineIndex++
                            , (ePoint.X + map.ProcessParams["RightSaftyDis"]).ToString("0.0000", CultureInfo.InvariantCulture)
                            , (ePoint.Y - startU).ToString("0.0000", CultureInfo.InvariantCulture));
                        sb.AppendLine(ncLine);
                    }
                    else
                    {
                        // Without an upper pass the tool rapids below the layer and then right.
                        // For example, lowestY 20, startU 5 and ToolRadius 3 give Y 20 − 5 − 12 =
                        // 3, then X at the entry point plus RightSaftyDis.
                        double lowestY = downList.Min(ii => ii.Vecter.Y);
                        sb.AppendLine("N" + sbLineIndex++ + " G00 Y" + (lowestY - startU - map.ProcessParams["ToolRadius"] * 4).ToString("0.0000", CultureInfo.InvariantCulture));
                        sb.AppendLine("N" + sbLineIndex++ + " G00 X" + (downList[0].Vecter.X + map.ProcessParams["RightSaftyDis"]).ToString("0.0000", CultureInfo.InvariantCulture));
                    }
                }
                sb.AppendLine($"N{sbLineIndex++ } M202");

                // The layer's top Y comes from the lower outline when it is closed, and from the
                // matched upper outline when it is open.
                uPoints.Clear();
                if (isClosedLayer)
                {
                    foreach (var s in downList)
                    {
                        uPoints.Add(s.Vecter);
                    }
                }
                else
                {
                    foreach (var s in upList)
                    {
                        uPoints.Add(s.Vecter);
                    }
                }
                uPoints = uPoints.OrderBy(p => p.Y).ToList();
                // This compares j with the count of upLines rather than downLines, so the
                // last-layer branch runs for every lower outline from index upLines.Count − 1 on.
                if (j < upLines.Count - 1)
                {
                    double layerTopY = uPoints[uPoints.Count - 1].Y;
                    var upLine = upLines[j + 1];
                    uPoints.Clear();
                    foreach (var s in upLine)
                    {
                        uPoints.Add(s.Vecter);
                    }
                    uPoints = uPoints.OrderBy(p => p.Y).ToList();
                    double nextUpLineTopY = uPoints[uPoints.Count - 1].Y;
                    // For example, layerTopY 50 and nextUpLineTopY 58 give uStep 8. If the tool
                    // made a lead-in on a layer without Unline and ToolRadius is 4, the step grows
                    // by 10 to 18.
                    uStep = nextUpLineTopY - layerTopY;
                    if ((bool)map.ProcessParams["Unline"] == false && isHasUpEndPointDownStartPoint == true)
                    {
                        uStep += map.ProcessParams["ToolRadius"] * 2.5;
                    }
                    startU = startU + uStep;
                    // startU is raised before this incremental (G91) rapid U move, so the next
                    // layer's Y values already subtract the new offset.
                    sb.AppendLine($"N{sbLineIndex++ } G91 G00 U" + uStep.ToString("0.0000", CultureInfo.InvariantCulture));
                }
                else
                {
                    // The optional end flat is cut at the last layer's top Y, from ePoint.X
                    // leftward.
                    if ((bool)map.ProcessParams["IsEnableEndFlat"] == true)
                    {
                        double layerTopY = uPoints[uPoints.Count - 1].Y;
                        if ((bool)map.ProcessParams["Unline"] == false && isHasUpEndPointDownStartPoint == true)
                        {
                            // When a lead-in was made without Unline, the flat is raised by 1.5
                            // tool radii. For example, ToolRadius 4 lifts it by 6.
                            sb.AppendLine($"N{sbLineIndex++ } G01 Y" + (layerTopY - startU + map.ProcessParams["ToolRadius"] * 1.5).ToString("0.0000", CultureInfo.InvariantCulture));
                        }
                        else
                        {
                            sb.AppendLine($"N{sbLineIndex++ } G01 Y{ (layerTopY - startU).ToString("0.0000", CultureInfo.InvariantCulture)}");
                        }

                        sb.AppendLine($"N{sbLineIndex++ } G01 X" + ePoint.X.ToString("0.0000", CultureInfo.InvariantCulture) + " F" + map.ProcessParams["PlateApproachingSpeed"]);
                        // The flat ends left of the last layer's start point, which is also the
                        // first point of its matched upper outline, or left of the leftmost point
                        // of a closed outline.
                        sb.AppendLine($"N{sbLineIndex++ } G01 X" + ((isClosedLayer ? downList.Min(v => v.Vecter.X) : sPoint.X) - map.ProcessParams["LeftSaftyDis"]).ToString("0.0000", CultureInfo.InvariantCulture) + " F" + map.ProcessParams["G01Speed"]);


                    }
                }
            }

            // M30 closes the program after all layers.
            sb.AppendLine($"N{sbLineIndex++ } M30");

            // The result of the file write becomes the method's return value, and msg carries any
            // message it reports.
            return NcFileHelper.WriteNcFile(ncPath, sb, ref msg);


        }


    }
}
