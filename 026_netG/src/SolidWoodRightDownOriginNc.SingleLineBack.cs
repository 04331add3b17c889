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
        /// Emits one paired pass per entry of downLines: the entry is cut first, then the upLines
        /// entry at the same index, if any. upLines may be one shorter than downLines; then the
        /// last pass has no second cut. Each line needs at least one point.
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
            double dU = 0;
            double dStart = 0;
            List<Vector3> upLine = new List<Vector3>();
            List<Vector3> downLine = new List<Vector3>();//向下的线
            Vector3 p0 = Vector3.Zero;
            Vector3 p1 = Vector3.Zero;
            Dictionary<string, Vector3> leftLinesNoPos = new Dictionary<string, Vector3>();
            Dictionary<string, Vector3> rightLinesNoPos = new Dictionary<string, Vector3>();
            List<string> lineNoes = new List<string>();

            double dX = 0;
            double dY = 0;

            for (int i = 0; i < downLines.Count; i++)
            {
                upLine = downLines[i];

                if (!processParams["LeftCutDirection"])
                {
                    // Reverse works in place, so the caller's lists are reordered too. Running
                    // this again on the same lists flips them back.
                    upLine.Reverse();
                }

                // Taken after any reversal, so p0 is the point where this cut ends. The move to
                // the third segment's start point is aimed at it.
                p0 = upLine[upLine.Count - 1];

                // Tags read "n_1" for the first cut of pass n and "n_2" for its second cut, with n
                // counted from 1. Dictionary.Add throws on a duplicate key, so each tag must be
                // new.
                string lineno = (i + 1).ToString() + "_1";
                stringBuilder.AppendLine(string.Format(@"// 1LineNo:{0}", lineno));
                lineNoes.Add(lineno);

                if (processParams["LeftCutDirection"])
                {
                    // The start point is filed under the side the cut begins from. The second cut
                    // of the same pass goes under the opposite side.
                    leftLinesNoPos.Add(lineno, upLine[0]);
                }
                else
                {
                    rightLinesNoPos.Add(lineno, upLine[0]);
                }

                stringBuilder.AppendLine(string.Format(@"N{0} G90", iNo++));
                if (!processParams["IsUseW"])
                {
                    // With U in use, M201 goes out before the move to the safe position. Without
                    // U, it goes out after that move.
                    if (processParams["IsUseU"])
                    {
                        stringBuilder.AppendLine(string.Format(@"N{0} M201", iNo++));
                    }

                    //回到更安全的位置
                    if (processParams["LeftCutDirection"])
                    {
                        MoveXYToLeftSafePos(processParams, dStart, upLine[0],ref stringBuilder, ref iNo, true);
                    }
                    else
                    {
                        MoveXYToRightSafePos(processParams, dStart, upLine[0],ref stringBuilder, ref iNo, true);
                    }

                    if (!processParams["IsUseU"])
                    {
                        stringBuilder.AppendLine(string.Format(@"N{0} M201", iNo++));
                    }

                    this.GenPathNormalOrder(processParams, dStart, upLine, ref stringBuilder, ref iNo);

                    string lineno1 = (i + 1).ToString() + "_2";

                    // The "_2" tag is only recorded when a matching up line exists, so LineNoes
                    // never holds a tag without a stored position.
                    if (i < upLines.Count)
                    {
                        stringBuilder.AppendLine(string.Format(@"// 2LineNo:{0}", lineno1));
                        lineNoes.Add(lineno1);
                    }

                    //第三条的起始点
                    if (processParams["LeftCutDirection"])
                    {
                        MoveXYToRightSafePos(processParams, dStart, p0, ref stringBuilder, ref iNo, false); 
                    }
                    else
                    {
                        MoveXYToLeftSafePos(processParams, dStart, p0, ref stringBuilder, ref iNo, false);
                    }


                    if (i < upLines.Count)
                    {
                        downLine = upLines[i];

                        if (processParams["LeftCutDirection"])
                        {
                            // The second cut is reversed under the opposite condition to the first
                            // cut, so the two cuts of a pass run in opposite directions.
                            downLine.Reverse();
                        }

                        p1 = downLine[downLine.Count - 1];

                        //向下的速度
                        NcCode.LinearMoveYFeed(downLine[0].Y - dStart, processParams["PlateApproachingYSpeed"], iNo++, ref stringBuilder);

                        stringBuilder.AppendLine(string.Format(@"// 1LineNo:{0}", lineno1));
                        if (processParams["LeftCutDirection"])
                        {
                            rightLinesNoPos.Add(lineno1, downLine[0]);
                        }
                        else
                        {
                            leftLinesNoPos.Add(lineno1, downLine[0]);
                        }

                        stringBuilder.AppendLine(string.Format(@"N{0} M201", iNo++));
                        this.GenPathNormalOrder(processParams, dStart, downLine, ref stringBuilder, ref iNo);

                        stringBuilder.AppendLine(string.Format(@"// 4LineNo:{0}", lineno));


                        //第四段
                        if (processParams["LeftCutDirection"])
                        {
                            MoveXYToLeftSafePos(processParams, dStart, p1, ref stringBuilder, ref iNo, false); 
                        }
                        else
                        {
                            MoveXYToRightSafePos(processParams, dStart, p1, ref stringBuilder, ref iNo, false);
                        }
                    }

                    //端铣
                    if (i == upLines.Count - 1 && processParams["IsEnableEndFlat"] && upLines.Count == downLines.Count)
                    {
                        double dMaxX = 0;
                        // The name says X, but this holds the largest Y of the line.
                        dMaxX = downLine.Max(v => v.Y);
                        if (processParams["LeftCutDirection"])
                        {
                            this.EndFlatFromPlateLeft(processParams, dStart, dMaxX, ref stringBuilder, ref iNo);
                        }
                        else
                        {
                            EndFlatFromPlateRight(processParams, dStart, dMaxX, ref stringBuilder, ref iNo);
                        }
                    }
                    else if (i == downLines.Count - 1 && processParams["IsEnableEndFlat"] && upLines.Count != downLines.Count)
                    {
                        double dMaxX = 0;
                        dMaxX = upLine.Max(v => v.Y);
                        if (processParams["LeftCutDirection"])
                        {
                            EndFlatFromPlateRight(processParams, dStart, dMaxX, ref stringBuilder, ref iNo);
                        }
                        else
                        {
                            this.EndFlatFromPlateLeft(processParams, dStart, dMaxX, ref stringBuilder, ref iNo);
                        }
                    }
                    stringBuilder.AppendLine(string.Format(@"N{0} M202", iNo++));
                    //刀补的最大Y
                    if ((i == upLines.Count - 1 && upLines.Count != downLines.Count) || (i < upLines.Count - 1))
                    {
                        // downLine still holds the second cut of this pass, because i <
                        // upLines.Count here.
                        double dMaxX = downLine.Max(v => v.Y);
                        double dOffsetY = 0;
                        if (i == upLines.Count - 1 && upLines.Count != downLines.Count)
                        {
                            // The next pass is only a down line, so its maximum Y sets the offset.
                            dOffsetY = downLines[i + 1].Max(v => v.Y);
                        }
                        else if (i < upLines.Count - 1)
                        {
                            dOffsetY = upLines[i + 1].Max(v => v.Y);
                        }
                        // PushAction advances dU and dStart, and every later move and path in this
                        // method subtracts dStart. Later passes therefore depend on the pushes
                        // made before them.
                        PushAction(processParams["IsUseU"], dMaxX, dOffsetY, ref dU, ref dStart, ref stringBuilder, ref iNo);
                    }
                }
                else
                {
                    // The running X/Y are seeded from the first point of the first line only.
                    // After that, dY is carried forward through the ref calls.
                    if (i == 0)
                    {
                        dX = upLine[0].X;
                        dY = upLine[0].Y;
                    }

                    //放在起始点最近的地方
                    if (processParams["LeftCutDirection"])
                    {
                        MoveXYToLeftSafePosWithW(processParams, upLine[0], ref stringBuilder, ref iNo, ref dY, true);
                    }
                    else
                    {
                        MoveXYToRightSafePosWithW(processParams, upLine[0], ref stringBuilder, ref iNo, ref dY, true);
                    }


                    stringBuilder.AppendLine(string.Format(@"N{0} M201", iNo++));
                    // The W path updates dX and dY by ref, so the following safe-position moves
                    // start from where this path ended.
                    GenPathNormalOrderWithW(processParams, upLine, ref stringBuilder, ref iNo, ref dX, ref dY);

                    string lineno1 = (i + 1).ToString() + "_2";

                    if (i < upLines.Count)
                    {
                        stringBuilder.AppendLine(string.Format(@"// 2LineNo:{0}", lineno1));
                        lineNoes.Add(lineno1);
                    }

                    //第三条的起始点
                    if (processParams["LeftCutDirection"])
                    {
                        // p0 still comes from the first cut, so this reaches the far end of that
                        // cut, as in the branch without W.
                        MoveXYToRightSafePosWithW(processParams, p0, ref stringBuilder, ref iNo, ref dY, false); 
                    }
                    else
                    {
                        MoveXYToLeftSafePosWithW(processParams, p0, ref stringBuilder, ref iNo, ref dY, false);   
                    }

                    if (i < upLines.Count)
                    {
                        downLine = upLines[i];

                        if (processParams["LeftCutDirection"])
                        {
                            downLine.Reverse();
                        }

                        p1 = downLine[downLine.Count - 1];

                        //向下的速度
                        this.LineToYWithW(processParams, downLine[0].Y, ref stringBuilder, ref iNo, ref dY);

                        stringBuilder.AppendLine(string.Format(@"// 1LineNo:{0}", lineno1));
                        if (processParams["LeftCutDirection"])
                        {
                            rightLinesNoPos.Add(lineno1, downLine[0]);
                        }
                        else
                        {
                            leftLinesNoPos.Add(lineno1, downLine[0]);
                        }

                        stringBuilder.AppendLine(string.Format(@"N{0} M201", iNo++));
                        this.GenPathNormalOrderWithW(processParams, downLine, ref stringBuilder, ref iNo,ref dX, ref dY);

                        stringBuilder.AppendLine(string.Format(@"// 4LineNo:{0}", lineno));


                        //第四段
                        if (processParams["LeftCutDirection"])
                        {
                            MoveXYToLeftSafePosWithW(processParams, p1, ref stringBuilder, ref iNo, ref dY, false); 
                        }
                        else
                        {
                            MoveXYToRightSafePosWithW(processParams, p1, ref stringBuilder, ref iNo, ref dY, false);   
                        }
                    }

                    //端铣
                    if (i == upLines.Count - 1 && processParams["IsEnableEndFlat"] && upLines.Count == downLines.Count)
                    {
                        double dMaxX = 0;
                        dMaxX = downLine.Max(v => v.Y);
                        if (processParams["LeftCutDirection"])
                        {
                            this.EndFlatFromPlateLeftWithW(processParams, dMaxX, ref stringBuilder, ref iNo, ref dY);
                        }
                        else
                        {
                            this.EndFlatFromPlateRightWithW(processParams, dMaxX, ref stringBuilder, ref iNo, ref dY);
                        }
                    }
                    else if (i == downLines.Count - 1 && processParams["IsEnableEndFlat"] && upLines.Count != downLines.Count)
                    {
                        double dMaxX = 0;
                        dMaxX = upLine.Max(v => v.Y);
                        if (processParams["LeftCutDirection"])
                        {
                            this.EndFlatFromPlateRightWithW(processParams, dMaxX, ref stringBuilder, ref iNo, ref dY);
                        }
                        else
                        {
                            this.EndFlatFromPlateLeftWithW(processParams, dMaxX, ref stringBuilder, ref iNo, ref dY);
                        }
                    }
                    // The W branch makes no push step, so the stock offset is not advanced between
                    // passes here.
                    stringBuilder.AppendLine(string.Format(@"N{0} M202", iNo++));
                }
            }

            // The dictionaries and the tag list are stored back into processParams for later
            // steps. Any entries these keys held before are replaced.
            processParams["LeftLineNoPos"] = leftLinesNoPos;
            processParams["RightLineNoPos"] = rightLinesNoPos;
            processParams["LineNoes"] = lineNoes;
        }
    }
}
