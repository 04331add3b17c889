/*
 * Builds NC program text that cuts each polyline in downLines in one direction, appending numbered
 * blocks to the shared StringBuilder while iNo counts up across every call. For each line it
 * records a label, moves to a safe start beside the plate, emits M201, follows the path, retreats
 * below and to the side, and emits M202. When IsUseW is false, the gap to the next line is handled
 * by PushAction, which accumulates allPushDis. When IsUseW is true, helpers carry the current X
 * and Y through ref. The labels and start points are finally written back into processParams for
 * later use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using netDxf;
using netDxf.Blocks;
using Obledex.Phoenix.Framework;
using netG;
using NceCrcHelper;

namespace netG
{
    public partial class SolidWoodRightDownOriginNc
    {
                /// <summary>
                /// processParams values are read as dynamic, so LeftCutDirection, IsUseW and IsUseU
                /// must hold bools and ToolRadius and the safety distances numbers, or the
                /// conditions fail at run time. An empty downLines skips the loop and stores empty
                /// collections.
                /// </summary>
                private void GenPolylinePointsNcSingleLineU90OneDir(Dictionary<string, dynamic> processParams, List<List<Vector3>> downLines, ref StringBuilder stringBuilder, ref int iNo)
                {
                    double curPushDis = 0;
                    double allPushDis = 0;
                    List<Vector3> currPointList = new List<Vector3>();
                    Vector3 plateEndPoint = Vector3.Zero;
                    Vector3 plateStartPoint = Vector3.Zero;

                    Dictionary<string, Vector3> leftLineNoPos = new Dictionary<string, Vector3>();
                    Dictionary<string, Vector3> rightLineNoPos = new Dictionary<string, Vector3>();

                    List<string> lineNoes = new List<string>();

                    double curX = 0;
                    double curY = 0;

                    for (int j = 0; j < downLines.Count; j++)
                    {
                        // The inner list is taken by reference, so the Reverse below changes the
                        // caller's downLines in place.
                        currPointList = downLines[j];

                        if (!processParams["LeftCutDirection"])
                        {
                            // Reversing makes index 0 the first point cut when cutting from the
                            // right, so every later use of currPointList[0] and plateEndPoint
                            // follows cutting order.
                            currPointList.Reverse();
                        }

                        // An empty inner list throws here, since Count - 1 is -1.
                        plateEndPoint = currPointList[currPointList.Count - 1];

                        plateStartPoint = currPointList[0];

                        string lineNo = "";

                        // Labels are one-based with a fixed "_1" suffix, so j = 0 gives "1_1" and
                        // j = 2 gives "3_1". The labels stay unique, which keeps the
                        // Dictionary.Add calls below from throwing on a duplicate key.
                        lineNo = (j + 1).ToString() + "_1";

                        stringBuilder.AppendLine("// 1LineNo:" + lineNo);

                        lineNoes.Add(lineNo);

                        // Each label goes into only one of the two maps, chosen by cut direction,
                        // and stores the line's starting point after any reversal.
                        if (processParams["LeftCutDirection"])
                        {
                            leftLineNoPos.Add(lineNo, currPointList[0]);
                        }
                        else
                        {
                            rightLineNoPos.Add(lineNo, currPointList[0]);
                        }

                        // G90 is repeated before every line to put the control in absolute
                        // coordinates for the moves that follow.
                        stringBuilder.AppendLine("N" + iNo++ + " G90");

                        if (!processParams["IsUseW"])
                        {
                            if (processParams["IsUseU"])
                            {
                                stringBuilder.AppendLine("N" + iNo++ + " " + "M201");
                            }


                            if (processParams["LeftCutDirection"])
                            {
                                // allPushDis starts at 0 and is updated only by PushAction, so the
                                // first line is approached with no offset.
                                MoveXYToLeftSafePos(processParams, allPushDis, currPointList[0], ref stringBuilder, ref iNo, true);
                            }
                            else
                            {
                                MoveXYToRightSafePos(processParams, allPushDis, currPointList[0], ref stringBuilder, ref iNo, true);
                            }

                            if (!processParams["IsUseU"])
                            {
                                stringBuilder.AppendLine("N" + iNo++ + " " + "M201");
                            }

                            GenPathNormalOrder(processParams, allPushDis, currPointList, ref stringBuilder, ref iNo);

                            stringBuilder.AppendLine("// OneDir + 4 LineNo:" + lineNo);

                            if (processParams["LeftCutDirection"])
                            {
                                // The exit is on the side opposite the entry, at the last point of
                                // the line, because the cut runs one way across the plate.
                                MoveXYToRightSafePos(processParams, allPushDis, plateEndPoint, ref stringBuilder, ref iNo, false);
                            }
                            else
                            {
                                MoveXYToLeftSafePos(processParams, allPushDis, plateEndPoint, ref stringBuilder, ref iNo, false);
                            }

                            double minY = currPointList.Min(y => y.Y);

                            // Retreats below the lowest point of the line by four tool radii plus
                            // allPushDis. For example, minY 10, allPushDis 2 and radius 3 give Y-4.
                            stringBuilder.AppendLine("N" + iNo++ + " " + "G00 Y" + (minY - allPushDis - processParams["ToolRadius"] * 4).ToString("0.####"));

                            if (processParams["LeftCutDirection"])
                            {
                                double minX = currPointList.Min(p => p.X);

                                // Clears the leftmost point of the line by LeftSaftyDis. For
                                // example, minX 0 and LeftSaftyDis 15 give X-15. The "0.####"
                                // format writes at most four decimals.
                                stringBuilder.AppendLine("N" + iNo++ + " " + "G00 X" + (minX - processParams["LeftSaftyDis"]).ToString("0.####"));
                            }
                            else
                            {
                                double maxX = currPointList.Max(p => p.X);

                                // For example, maxX 500 and RightSaftyDis 20 give X520.
                                stringBuilder.AppendLine("N" + iNo++ + " " + "G00 X" + (maxX + processParams["RightSaftyDis"]).ToString("0.####"));
                            }

                            stringBuilder.AppendLine("N" + iNo++ + " " + "M202");

                            double maxY = currPointList.Max(v => v.Y);

                            if (j < downLines.Count - 1)
                            {
                                // The next line has not been reversed yet, but this does not
                                // matter, because its largest Y is the same in either order.
                                double nextMaxY = downLines[j + 1].Max(v => v.Y);

                                // PushAction receives the current and next top Y values and
                                // updates curPushDis and allPushDis by ref, so every later move in
                                // this method uses the new offset.
                                PushAction(processParams["IsUseU"], maxY, nextMaxY, ref curPushDis, ref allPushDis, ref stringBuilder, ref iNo);
                            }
                            else
                            {
                                if (processParams["LeftCutDirection"])
                                {
                                    // Only the last line ends with the flat-end routine, which
                                    // starts from this line's top Y and the total push distance.
                                    EndFlatFromPlateLeft(processParams, allPushDis, maxY, ref stringBuilder, ref iNo);
                                }
                                else
                                {
                                    EndFlatFromPlateRight(processParams, allPushDis, maxY, ref stringBuilder, ref iNo);
                                }

                            }
                        }
                        else
                        {
                            // The W reference curX/curY is taken only from the first line's start
                            // point. The called methods then carry curY forward through ref across
                            // all later lines.
                            if (j == 0)
                            {
                                curX = currPointList[0].X;
                                curY = currPointList[0].Y;
                            }

                            if (processParams["LeftCutDirection"])
                            {
                                MoveXYToLeftSafePosWithW(processParams, currPointList[0], ref stringBuilder, ref iNo, ref curY, true);
                            }
                            else
                            {
                                MoveXYToRightSafePosWithW(processParams, currPointList[0], ref stringBuilder, ref iNo, ref curY, true);
                            }

                            stringBuilder.AppendLine("N" + iNo++ + " " + "M201");

                            // curX and curY are updated by ref here, so the exit and retreat moves
                            // that follow start from where the path ended.
                            GenPathNormalOrderWithW(processParams, currPointList, ref stringBuilder, ref iNo, ref curX, ref curY);

                            stringBuilder.AppendLine("// OneDir + 4 LineNo:" + lineNo);

                            if (processParams["LeftCutDirection"])
                            {
                                MoveXYToRightSafePosWithW(processParams, plateEndPoint, ref stringBuilder, ref iNo, ref curY, false);
                            }
                            else
                            {
                                MoveXYToLeftSafePosWithW(processParams, plateEndPoint, ref stringBuilder, ref iNo, ref curY, false);
                            }

                            double minY = currPointList.Min(y => y.Y);

                            // Unlike the path without W, this retreat does not subtract allPushDis.
                            // allPushDis stays 0 in this branch, since PushAction is never called
                            // here.
                            MoveToYWithW(processParams, minY - processParams["ToolRadius"] * 4, ref stringBuilder, ref iNo, ref curY);

                            if (processParams["LeftCutDirection"])
                            {
                                double minX = currPointList.Min(p => p.X);

                                // AxisNameX supplies the X axis word in this branch, where the
                                // branch without W writes a literal "X".
                                stringBuilder.AppendLine("N" + iNo++ + " " + "G00 " + AxisNameX + (minX - processParams["LeftSaftyDis"]).ToString("0.####"));
                            }
                            else
                            {
                                double maxX = currPointList.Max(p => p.X);

                                stringBuilder.AppendLine("N" + iNo++ + " " + "G00 " + AxisNameX + (maxX + processParams["RightSaftyDis"]).ToString("0.####"));
                            }

                            double maxY = currPointList.Max(v => v.Y);

                            // Here only the last line takes an end step, and no push happens
                            // between lines. M202 is written after the end routine in this branch,
                            // whereas the branch without W writes it before.
                            if (j >= downLines.Count - 1)
                            {
                                if (processParams["LeftCutDirection"])
                                {
                                    EndFlatFromPlateLeftWithW(processParams, maxY, ref stringBuilder, ref iNo, ref curY);
                                }
                                else
                                {
                                    EndFlatFromPlateRightWithW(processParams, maxY, ref stringBuilder, ref iNo, ref curY);
                                }
                            }

                            stringBuilder.AppendLine("N" + iNo++ + " " + "M202");
                        }
                    }

                    // These assignments replace any earlier entries under the same keys, so
                    // processParams gives the labels and start points back to the caller after
                    // generation.
                    processParams["LeftLineNoPos"] = leftLineNoPos;

                    processParams["RightLineNoPos"] = rightLineNoPos;

                    processParams["LineNoes"] = lineNoes;
                }
    }
}
