/*
 * Builds NC program text that cuts polylines in passes. Each pass cuts the line from downLines,
 * crosses to the opposite side, cuts the matching line from upLines if there is one, and returns
 * to the first side. Every step appends to the same StringBuilder and takes block numbers from the
 * same iNo; both are passed by ref, so the numbering runs on through all helpers. Without W,
 * passes are separated by push actions; with W, the running position is carried in curX and curY.
 * An optional end flat closes the last pass, and the line tags and their start points are written
 * back into processParams.
 */
namespace netG
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using Obledex.Phoenix.Localization;
    using Obledex.Phoenix.Log;
    using netDxf;
    using netDxf.Entities;

    /// <summary>
    /// 板材右下角原点NC程序
    /// </summary>
    public partial class SolidWoodRightDownOriginNc
    {
        /// <summary>
        /// Pass i pairs downLines[i] with upLines[i]. When upLines is shorter, the remaining passes
        /// cut only their down line, and up lines beyond downLines.Count are never read.
        /// processParams values are dynamic, so LeftCutDirection, IsUseW, IsUseU and
        /// IsEnableEndFlat must hold booleans, or these conditions fail at run time.
        /// </summary>
        private void GenPolylinePointsNcSingleLineBack
            (
            Dictionary<string, dynamic> processParams,
            List<List<Vector3>> downLines,
            List<List<Vector3>> upLines,
            ref StringBuilder stringBuilder,
            ref Int32 iNo
            )
        {
            // Both start at zero and change only through PushAction, so the first pass runs with
            // no push offset.
            double curPushDis = 0;
            double allPushDis = 0;
            List<Vector3> firstCutLine = new List<Vector3>();
            List<Vector3> secondCutLine = new List<Vector3>();//向下的线
            Vector3 firstCutEnd = Vector3.Zero;
            Vector3 secondCutEnd = Vector3.Zero;
            // Maps each tag to the start point of its cut, split by the side that cut starts from;
            // the two cuts of a pass always land in opposite maps.
            Dictionary<string, Vector3> leftLinesNoPos = new Dictionary<string, Vector3>();
            Dictionary<string, Vector3> rightLinesNoPos = new Dictionary<string, Vector3>();
            // Gets the down tag of every pass and the up tag only when that pass has an up line,
            // e.g. two down lines and one up line give "1_1", "1_2", "2_1".
            List<string> lineNoes = new List<string>();

            // Read and updated only by the W branch.
            double curX = 0;
            double curY = 0;

            for (int i = 0; i < downLines.Count; i++)
            {
                // Each line needs at least one point: the last-element lookup below and the Max
                // calls in the end flat and push steps throw on an empty list.
                firstCutLine = downLines[i];

                // List.Reverse works in place, so the list held in downLines stays reversed after
                // this method returns.
                if (!processParams["LeftCutDirection"])
                {
                    firstCutLine.Reverse();
                }

                // Taken after any reversal, so firstCutEnd is the point where this cut ends. The move to
                // the third segment's start point is aimed at it.
                firstCutEnd = firstCutLine[firstCutLine.Count - 1];

                // The tag is the one-based pass number plus a suffix, e.g. i = 0 gives "1_1" for
                // the down cut and "1_2" for the up cut. Tags are therefore unique within one
                // call, and Dictionary.Add below never meets a duplicate key.
                string firstCutTag = (i + 1).ToString() + "_1";
                stringBuilder.AppendLine(string.Format(@"// 1LineNo:{0}", firstCutTag));
                lineNoes.Add(firstCutTag);

                if (processParams["LeftCutDirection"])
                {
                    leftLinesNoPos.Add(firstCutTag, firstCutLine[0]);
                }
                else
                {
                    rightLinesNoPos.Add(firstCutTag, firstCutLine[0]);
                }

                // Each block uses the current iNo and then increments it: with iNo = 10 this
                // writes "N10 G90" and leaves 11 for the next block. G90 is written for both
                // branches, before the W check.
                stringBuilder.AppendLine(string.Format(@"N{0} G90", iNo++));
                if (!processParams["IsUseW"])
                {
                    // With U, M201 comes before the safe move; without U it comes right after it,
                    // so exactly one M201 precedes the first cut either way.
                    if (processParams["IsUseU"])
                    {
                        stringBuilder.AppendLine(string.Format(@"N{0} M201", iNo++));
                    }

                    //回到更安全的位置
                    if (processParams["LeftCutDirection"])
                    {
                        MoveXYToLeftSafePos(processParams, allPushDis, firstCutLine[0],ref stringBuilder, ref iNo, true);
                    }
                    else
                    {
                        MoveXYToRightSafePos(processParams, allPushDis, firstCutLine[0],ref stringBuilder, ref iNo, true);
                    }

                    if (!processParams["IsUseU"])
                    {
                        stringBuilder.AppendLine(string.Format(@"N{0} M201", iNo++));
                    }

                    // Cuts the first line with the same push offset used for the approach move.
                    this.GenPathNormalOrder(processParams, allPushDis, firstCutLine, ref stringBuilder, ref iNo);

                    string secondCutTag = (i + 1).ToString() + "_2";

                    // The up tag is recorded only when this pass has an up line. A pass without
                    // one still crosses to the far side below.
                    if (i < upLines.Count)
                    {
                        stringBuilder.AppendLine(string.Format(@"// 2LineNo:{0}", secondCutTag));
                        lineNoes.Add(secondCutTag);
                    }

                    //第三条的起始点
                    if (processParams["LeftCutDirection"])
                    {
                        // Crosses to the side opposite the first cut's start, aiming at the first
                        // cut's end point.
                        MoveXYToRightSafePos(processParams, allPushDis, firstCutEnd, ref stringBuilder, ref iNo, false); 
                    }
                    else
                    {
                        MoveXYToLeftSafePos(processParams, allPushDis, firstCutEnd, ref stringBuilder, ref iNo, false);
                    }


                    if (i < upLines.Count)
                    {
                        secondCutLine = upLines[i];

                        // This condition is the inverse of the one used for the down line, so
                        // exactly one line of each pass is reversed. This also reverses upLines[i]
                        // in place.
                        if (processParams["LeftCutDirection"])
                        {
                            secondCutLine.Reverse();
                        }

                        // Taken after the reversal, so secondCutEnd is where this cut ends. The
                        // feed move that follows brings Y to this cut's start, less the push
                        // offset, at the approach speed.
                        secondCutEnd = secondCutLine[secondCutLine.Count - 1];

                        //向下的速度
                        NcCode.LinearMoveYFeed(secondCutLine[0].Y - allPushDis, processParams["PlateApproachingYSpeed"], iNo++, ref stringBuilder);

                        // The up tag is written a second time, now with the "1LineNo" prefix,
                        // right before its cut starts.
                        stringBuilder.AppendLine(string.Format(@"// 1LineNo:{0}", secondCutTag));
                        if (processParams["LeftCutDirection"])
                        {
                            rightLinesNoPos.Add(secondCutTag, secondCutLine[0]);
                        }
                        else
                        {
                            leftLinesNoPos.Add(secondCutTag, secondCutLine[0]);
                        }

                        stringBuilder.AppendLine(string.Format(@"N{0} M201", iNo++));
                        this.GenPathNormalOrder(processParams, allPushDis, secondCutLine, ref stringBuilder, ref iNo);

                        // After the up cut, the pass's down tag is written again as "4LineNo", and
                        // the tool returns to the side where the down cut started.
                        stringBuilder.AppendLine(string.Format(@"// 4LineNo:{0}", firstCutTag));


                        //第四段
                        if (processParams["LeftCutDirection"])
                        {
                            MoveXYToLeftSafePos(processParams, allPushDis, secondCutEnd, ref stringBuilder, ref iNo, false); 
                        }
                        else
                        {
                            MoveXYToRightSafePos(processParams, allPushDis, secondCutEnd, ref stringBuilder, ref iNo, false);
                        }
                    }

                    //端铣
                    if (i == upLines.Count - 1 && processParams["IsEnableEndFlat"] && upLines.Count == downLines.Count)
                    {
                        // With equal counts, this runs after the last up line (e.g. 3 and 3 give i
                        // = 2). The tool is then back on the down cut's starting side, so
                        // LeftCutDirection selects the left routine, and the largest Y of the up
                        // line is passed in.
                        double dMaxX = 0;
                        dMaxX = secondCutLine.Max(v => v.Y);
                        if (processParams["LeftCutDirection"])
                        {
                            this.EndFlatFromPlateLeft(processParams, allPushDis, dMaxX, ref stringBuilder, ref iNo);
                        }
                        else
                        {
                            EndFlatFromPlateRight(processParams, allPushDis, dMaxX, ref stringBuilder, ref iNo);
                        }
                    }
                    else if (i == downLines.Count - 1 && processParams["IsEnableEndFlat"] && upLines.Count != downLines.Count)
                    {
                        // When the last pass has no up line, the tool is still on the far side
                        // after the crossing move. The sides are therefore swapped relative to the
                        // branch above, and the largest Y of the down line is used.
                        double dMaxX = 0;
                        dMaxX = firstCutLine.Max(v => v.Y);
                        if (processParams["LeftCutDirection"])
                        {
                            EndFlatFromPlateRight(processParams, allPushDis, dMaxX, ref stringBuilder, ref iNo);
                        }
                        else
                        {
                            this.EndFlatFromPlateLeft(processParams, allPushDis, dMaxX, ref stringBuilder, ref iNo);
                        }
                    }
                    // M202 closes every pass, whether or not an end flat or push follows.
                    stringBuilder.AppendLine(string.Format(@"N{0} M202", iNo++));
                    //刀补的最大Y
                    if ((i == upLines.Count - 1 && upLines.Count != downLines.Count) || (i < upLines.Count - 1))
                    {
                        // secondCutLine still holds the second cut of this pass, because i <
                        // upLines.Count here.
                        double dMaxX = secondCutLine.Max(v => v.Y);
                        // Push runs between passes. With 3 down and 2 up lines, i = 0 uses
                        // upLines[1], i = 1 uses downLines[2], and i = 2 matches neither
                        // condition. With 3 and 3, i = 0 and 1 use upLines[i + 1], and the last
                        // pass gets the end flat instead. One of the two branches below always
                        // matches, because the enclosing condition requires one of them.
                        double dOffsetY = 0;
                        if (i == upLines.Count - 1 && upLines.Count != downLines.Count)
                        {
                            dOffsetY = downLines[i + 1].Max(v => v.Y);
                        }
                        else if (i < upLines.Count - 1)
                        {
                            dOffsetY = upLines[i + 1].Max(v => v.Y);
                        }
                        // PushAction advances curPushDis and allPushDis, and every later move and path in this
                        // method subtracts allPushDis. Later passes therefore depend on the pushes
                        // made before them.
                        PushAction(processParams["IsUseU"], dMaxX, dOffsetY, ref curPushDis, ref allPushDis, ref stringBuilder, ref iNo);
                    }
                }
                else
                {
                    // The running X/Y are seeded from the first point of the first line only.
                    // After that, curY is carried forward through the ref calls.
                    if (i == 0)
                    {
                        // The seed point comes from the line after any reversal above.
                        curX = firstCutLine[0].X;
                        curY = firstCutLine[0].Y;
                    }

                    //放在起始点最近的地方
                    if (processParams["LeftCutDirection"])
                    {
                        // The W safe moves take no push distance; they read and update curY by ref
                        // instead.
                        MoveXYToLeftSafePosWithW(processParams, firstCutLine[0], ref stringBuilder, ref iNo, ref curY, true);
                    }
                    else
                    {
                        MoveXYToRightSafePosWithW(processParams, firstCutLine[0], ref stringBuilder, ref iNo, ref curY, true);
                    }


                    // Unlike the branch without W, M201 always comes after the safe move here,
                    // with no U check.
                    stringBuilder.AppendLine(string.Format(@"N{0} M201", iNo++));
                    // The W path updates curX and curY by ref, so the following safe-position moves
                    // start from where this path ended.
                    GenPathNormalOrderWithW(processParams, firstCutLine, ref stringBuilder, ref iNo, ref curX, ref curY);

                    string secondCutTag = (i + 1).ToString() + "_2";

                    if (i < upLines.Count)
                    {
                        stringBuilder.AppendLine(string.Format(@"// 2LineNo:{0}", secondCutTag));
                        lineNoes.Add(secondCutTag);
                    }

                    //第三条的起始点
                    if (processParams["LeftCutDirection"])
                    {
                        // firstCutEnd still comes from the first cut, so this reaches the far end of that
                        // cut, as in the branch without W.
                        MoveXYToRightSafePosWithW(processParams, firstCutEnd, ref stringBuilder, ref iNo, ref curY, false); 
                    }
                    else
                    {
                        MoveXYToLeftSafePosWithW(processParams, firstCutEnd, ref stringBuilder, ref iNo, ref curY, false);   
                    }

                    if (i < upLines.Count)
                    {
                        secondCutLine = upLines[i];

                        if (processParams["LeftCutDirection"])
                        {
                            secondCutLine.Reverse();
                        }

                        // Same in-place reversal as the branch without W. The approach that
                        // follows goes through LineToYWithW to the start Y with no push offset,
                        // updating curY.
                        secondCutEnd = secondCutLine[secondCutLine.Count - 1];

                        //向下的速度
                        this.LineToYWithW(processParams, secondCutLine[0].Y, ref stringBuilder, ref iNo, ref curY);

                        stringBuilder.AppendLine(string.Format(@"// 1LineNo:{0}", secondCutTag));
                        if (processParams["LeftCutDirection"])
                        {
                            rightLinesNoPos.Add(secondCutTag, secondCutLine[0]);
                        }
                        else
                        {
                            leftLinesNoPos.Add(secondCutTag, secondCutLine[0]);
                        }

                        stringBuilder.AppendLine(string.Format(@"N{0} M201", iNo++));
                        this.GenPathNormalOrderWithW(processParams, secondCutLine, ref stringBuilder, ref iNo,ref curX, ref curY);

                        stringBuilder.AppendLine(string.Format(@"// 4LineNo:{0}", firstCutTag));


                        //第四段
                        if (processParams["LeftCutDirection"])
                        {
                            MoveXYToLeftSafePosWithW(processParams, secondCutEnd, ref stringBuilder, ref iNo, ref curY, false); 
                        }
                        else
                        {
                            MoveXYToRightSafePosWithW(processParams, secondCutEnd, ref stringBuilder, ref iNo, ref curY, false);   
                        }
                    }

                    //端铣
                    if (i == upLines.Count - 1 && processParams["IsEnableEndFlat"] && upLines.Count == downLines.Count)
                    {
                        // Same side choice as the end flat without W, but the W routines also
                        // update curY.
                        double dMaxX = 0;
                        dMaxX = secondCutLine.Max(v => v.Y);
                        if (processParams["LeftCutDirection"])
                        {
                            this.EndFlatFromPlateLeftWithW(processParams, dMaxX, ref stringBuilder, ref iNo, ref curY);
                        }
                        else
                        {
                            this.EndFlatFromPlateRightWithW(processParams, dMaxX, ref stringBuilder, ref iNo, ref curY);
                        }
                    }
                    else if (i == downLines.Count - 1 && processParams["IsEnableEndFlat"] && upLines.Count != downLines.Count)
                    {
                        double dMaxX = 0;
                        dMaxX = firstCutLine.Max(v => v.Y);
                        if (processParams["LeftCutDirection"])
                        {
                            this.EndFlatFromPlateRightWithW(processParams, dMaxX, ref stringBuilder, ref iNo, ref curY);
                        }
                        else
                        {
                            this.EndFlatFromPlateLeftWithW(processParams, dMaxX, ref stringBuilder, ref iNo, ref curY);
                        }
                    }
                    // This branch never calls PushAction, so allPushDis stays zero through all of
                    // its passes.
                    stringBuilder.AppendLine(string.Format(@"N{0} M202", iNo++));
                }
            }

            // Results are returned by overwriting these three entries in processParams. With no
            // down lines the loop is skipped and empty collections are stored.
            processParams["LeftLineNoPos"] = leftLinesNoPos;
            processParams["RightLineNoPos"] = rightLinesNoPos;
            processParams["LineNoes"] = lineNoes;
        }
    }
}
