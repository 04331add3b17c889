/*
 * Builds NC program text from paired lower and upper tool paths: each lower path is cut as a
 * forward pass, and its matching upper path is then cut as a return pass, with safety moves and
 * M201/M202 codes around each pair. The method can first sort the upper paths and pair them with
 * lower paths. It then loops over the lower paths, appending numbered blocks to the shared
 * StringBuilder and advancing iNo by ref. One branch shifts coordinates by push offsets between
 * passes. The other branch, chosen by IsUseW, tracks X and Y by ref instead. Line numbers and
 * their start points are stored back into processParams for later steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using netDxf;
using netDxf.Header;
using netDxf.Tables;
using netDxf.Entities;
using netMap;

namespace netG
{
	public partial class SolidWoodRightDownOriginNc
	{
		/// <summary>
		/// Reads LeftCutDirection, IsUseW and IsUseU from processParams on every call, and reads
		/// other keys such as ToolRadius or the safety distances only in some branches; a missing
		/// key throws KeyNotFoundException. The lists passed in are edited in place: upLines may be
		/// sorted, and lower or upper paths may be reversed. isOneDir chooses between cutting the
		/// upper path straight back and going around the part before cutting it.
		/// </summary>
		private void GenPolylinePointsNcU90(Dictionary<string, dynamic> processParams , List<List<Vector3>> downLines, List<List<Vector3>> upLines, bool isOneDir, ref StringBuilder stringBuilder, ref int iNo)
		{
			// Only PushAction changes these values. allPushDis is the running total passed to
			// every non-W move helper, and retreat Y values are shifted down by it.
			double curPushDis = 0;
			double allPushDis = 0;
			List<Vector3> lastLine = new List<Vector3>();
			// Maps each line number to its start point, split by side: a pass's first number goes
			// to the cut side and its second number to the other side.
			Dictionary<string, Vector3> dicLeftLineNoPos = new Dictionary<string, Vector3>();
			Dictionary<string, Vector3> dicRightLineNoPos = new Dictionary<string, Vector3>();

			// Every line number in the order it was written, returned through
			// processParams["LineNoes"].
			List<string> lineNoes = new List<string>();

			// Highest Y reached by any finished pass so far; it only grows, and it feeds
			// PushAction and the final EndFlat calls.
			double maxEndY = 0;
			// 优化有凸起的板件
			// 这里有层次优化的用途，后面那个优化会影响板件形状
			if (upLines.Count > 1)
			{
				// With MachingSortFeature present the given order is kept, and that key instead
				// supplies the flags in machinOutLeadLine.
				if (!processParams.ContainsKey("MachingSortFeature"))
				{
					// 优化从左往右顺序
					if (processParams["LeftCutDirection"])
					{
						// Sorts ascending by the Y of the last point when cutting left and of the
						// first point when cutting right; this changes the caller's list before it
						// is copied below.
						upLines.Sort((v1, v2) =>
						{
							return v1.Last().Y.CompareTo(v2.Last().Y);
						});
					}
					else
					{
						// 优化从右往左顺序
						upLines.Sort((v1, v2) =>
						{
							return v1.First().Y.CompareTo(v2.First().Y);
						});
					}

					// The original lower lines become a pool to match from, and downLines is
					// rebuilt in upper-line order so index i of both lists names one pair.
					// newPoints is the caller's list object, so removals from it reach the caller,
					// while the copied upLines keeps its removals local.
					List<List<Vector3>> newPoints = downLines;
					downLines = new List<List<Vector3>>();
					upLines = new List<List<Vector3>>(upLines);

					// 下限只保留前面的
					for (int s = 0; s < upLines.Count; s++)
					{
						var upFirst = upLines[s].First();
						var upLast = upLines[s].Last();
						// Pairs each upper line with the lower line whose ends meet it in reverse,
						// within 0.1. If no lower line matches, the upper line is dropped from
						// this method's list so both lists stay aligned by index.
						var downFind = newPoints.Find(x => x.Last().Equals(upFirst, 0.1) && x.First().Equals(upLast, 0.1));
						if (downFind == null)
						{
							// s-- offsets RemoveAt so the upper line that moves into index s is
							// not skipped.
							upLines.RemoveAt(s--);
							continue;
						}

						downLines.Add(downFind);

						// Removing the match keeps one lower line from being paired with two upper
						// lines.
						newPoints.Remove(downFind);
					}
				}
			}


			// Tool position seen by the W helpers: set from the first path's start when i is 0,
			// then updated by ref by each W call.
			double curY = 0;
			double curX = 0;
			for (int i = 0; i < downLines.Count; i++)
			{
				var tempPolylinePoints = downLines[i];

				// 确保是按逆时针排序
				if (!processParams["LeftCutDirection"])
				{
					// The path is reversed in place, so the caller's list is flipped too.
					tempPolylinePoints.Reverse();
				}

				// After any reversal, p0 is the end of the pass and p1 its start. When they are
				// equal the path closes on itself: no upper pass is cut and no second line number
				// is made.
				Vector3 p0 = tempPolylinePoints[tempPolylinePoints.Count - 1];
				Vector3 p1 = tempPolylinePoints[0];

				// true:全扫描，该段线与扫描线重合   false:不是全扫描，该段线与扫描线垂直
				bool isFullScan = p0.Equals(p1);

				List<bool> machinOutLeadLine = null;
				if (processParams.ContainsKey("MachingSortFeature"))
				{
					// One flag per feature group, true when the group's last feature has OutLines.
					// Index i is read for pass i, so there must be at least as many groups as
					// lower paths that are not full scans.
					List<List<AutoLineFeatrue>> machingFeatrue = processParams["MachingSortFeature"];
					machinOutLeadLine = new List<bool>();
					foreach (var autolinefeatrues in machingFeatrue)
					{
						machinOutLeadLine.Add(autolinefeatrues.LastOrDefault()?.OutLines != null);
					}
				}

				if (!isFullScan)
				{
					// Finds the upper path that continues from p0. When cutting right, it matches
					// on the upper path's last point and reverses that path in place so it starts
					// at p0.
					for (int j = 0; j < upLines.Count; j++)
					{
						lastLine = upLines[j];
						// 这里要进行判断，如果当前的右切方向正好等于线最后一个点加工，那么
						if (!processParams["LeftCutDirection"] && lastLine.Last().Equals(p0))
						{
							lastLine.Reverse();
							break;
						}

						if (processParams["LeftCutDirection"] && lastLine[0].Equals(p0))
						{
							break;
						}
					}
				}

				// For i = 0 this gives "1_1", and the second number below is "1_2".
				string lineNo = (i + 1).ToString() + "_" + "1";

				stringBuilder.AppendLine("// 1LineNo:" + lineNo);

				lineNoes.Add(lineNo);

				if (processParams["LeftCutDirection"])
				{
					dicLeftLineNoPos.Add(lineNo, p1);
				}
				else
				{
					dicRightLineNoPos.Add(lineNo, p1);
				}

				// G90 selects absolute coordinates. IsUseU only decides whether M201 is written
				// before or after the move to the start-side safety position.
				if (!processParams["IsUseW"])
				{
					stringBuilder.AppendLine("N" + iNo++ + " G90");

					if (processParams["IsUseU"])
					{
						stringBuilder.AppendLine("N" + iNo++ + " M201");
					}

					if (processParams["LeftCutDirection"])
					{
						MoveXYToLeftSafePos(processParams, allPushDis, tempPolylinePoints[0], ref stringBuilder, ref iNo, true);
					}
					else
					{
						MoveXYToRightSafePos(processParams, allPushDis, tempPolylinePoints[0], ref stringBuilder, ref iNo, true);
					}

					if (!processParams["IsUseU"])
					{
						stringBuilder.AppendLine("N" + iNo++ + " M201");
					}

					GenPathNormalOrder(processParams, allPushDis, tempPolylinePoints, ref stringBuilder, ref iNo);

					string secondLineNo = (i + 1).ToString() + "_" + "2";

					// 上刀线和下刀线不重合，才会产生一条新的线
					if (!isFullScan)
					{
						lineNoes.Add(secondLineNo);

						// In two-direction mode the return pass is recorded at p0, where the
						// forward pass ended. In one-direction mode it is recorded at p1, the
						// forward pass's start; in both cases it goes to the opposite side.
						if (!isOneDir)
						{
							stringBuilder.AppendLine("// 2LineNo:" + secondLineNo);
							if (processParams["LeftCutDirection"])
							{
								dicRightLineNoPos.Add(secondLineNo, p0);
							}
							else
							{
								dicLeftLineNoPos.Add(secondLineNo, p0);
							}
						}
						else
						{
							// This writes lineNo, not secondLineNo, even though secondLineNo is the number
							// recorded.
							stringBuilder.AppendLine("// OneDir + 4 LineNo:" + lineNo);
							if (processParams["LeftCutDirection"])
							{
								dicRightLineNoPos.Add(secondLineNo, p1);
							}
							else
							{
								dicLeftLineNoPos.Add(secondLineNo, p1);
							}
						}
					}

					if (!isFullScan)
					{
						// 终点到起点可能已经是安全位置
						if (machinOutLeadLine == null || machinOutLeadLine[i])
						{
							if (processParams["LeftCutDirection"])
							{
								MoveXYToRightSafePos(processParams, allPushDis, p0, ref stringBuilder, ref iNo, false);
							}
							else
							{
								MoveXYToLeftSafePos(processParams, allPushDis, p0, ref stringBuilder, ref iNo, false);
							}
						}

						if (!isOneDir)
						{
							stringBuilder.AppendLine("// 1LineNo:" + secondLineNo);
							// UpPathBack is given lineNo, the first pass's number, not
							// secondLineNo.
							UpPathBack(processParams, lastLine, allPushDis, lineNo, ref stringBuilder, ref iNo);
						}
						else
						{
							// Goes under the part, crosses to the start-side safety X past the
							// path's extreme X, then rises to the Y of the upper path's last
							// point, so the return pass runs in the same direction as the forward
							// pass.
							var tempMinY = tempPolylinePoints.Min(p => p.Y);
							// Drops Y below the lowest point by four tool radii so the X move to
							// the safety side clears the part. For example, minY 10, allPushDis 0 and
							// radius 3 give Y-2.
							stringBuilder.AppendLine("N" + iNo++ + " G00 Y" + (tempMinY - allPushDis - processParams["ToolRadius"] * 4).ToString("0.####"));

							if (processParams["LeftCutDirection"])
							{
								var tempMinX = tempPolylinePoints.Min(p => p.X);
								stringBuilder.AppendLine("N" + iNo++ + " G00 X" + (tempMinX - processParams["LeftSaftyDis"]).ToString("0.####"));
							}
							else
							{
								var tempMaxX = tempPolylinePoints.Max(p => p.X);
								stringBuilder.AppendLine("N" + iNo++ + " G00 X" + (tempMaxX + processParams["RightSaftyDis"]).ToString("0.####"));
							}

							stringBuilder.AppendLine("N" + iNo++ + " G00 Y" + (lastLine[lastLine.Count - 1].Y - allPushDis).ToString("0.####"));
							stringBuilder.AppendLine("// 1LineNo:" + secondLineNo);

							UpPathBackOneDir(processParams, lastLine, allPushDis, secondLineNo, ref stringBuilder, ref iNo);
						}
					}
					else
					{

						if (processParams["LeftCutDirection"])
						{
							// A closed path has no return pass, so the tool only goes back to the
							// start-side safety position.
							MoveXYToLeftSafePos(processParams, allPushDis, tempPolylinePoints[0], ref stringBuilder, ref iNo, false);
						}
						else
						{
							MoveXYToRightSafePos(processParams, allPushDis, tempPolylinePoints[0], ref stringBuilder, ref iNo, false);
						}
					}

					// In this branch M202 ends each pass before the push or end moves.
					stringBuilder.AppendLine("N" + iNo++ + " M202");

					// For example, if earlier passes reached Y 150 and this pass peaks at 120,
					// maxEndY stays 150.
					maxEndY = Math.Max(maxEndY, isFullScan ? tempPolylinePoints.Max(v => v.Y) : lastLine.Max(v => v.Y));

					// The test uses upLines.Count, so once the last upper path is done the board
					// is finished with EndFlat and not pushed.
					if (i < upLines.Count - 1)
					{
						double nextMaxY = Math.Max(maxEndY, upLines[i + 1].Max(v => v.Y));
						// Pushes to at least the next upper line's highest Y. curPushDis and allPushDis carry the
						// offset into the next pass.
						PushAction(processParams["IsUseU"], maxEndY, nextMaxY, ref curPushDis, ref allPushDis, ref stringBuilder, ref iNo);
					}
					else
					{
						if (processParams["LeftCutDirection"])
						{
							EndFlatFromPlateLeft(processParams, allPushDis, maxEndY, ref stringBuilder, ref iNo);
						}
						else
						{
							EndFlatFromPlateRight(processParams, allPushDis, maxEndY, ref stringBuilder, ref iNo);
						}
					}
				}
				else
				{
					if (i == 0)
					{
						curX = tempPolylinePoints[0].X;
						curY = tempPolylinePoints[0].Y;
					}

					// The W branch has no push offsets; positions travel through curX and curY,
					// and M201 always comes after the safety move.
					stringBuilder.AppendLine("N" + iNo++ + " G90");

					if (processParams["LeftCutDirection"])
					{
						MoveXYToLeftSafePosWithW(processParams, tempPolylinePoints[0], ref stringBuilder, ref iNo, ref curY, true);
					}
					else
					{
						MoveXYToRightSafePosWithW(processParams, tempPolylinePoints[0], ref stringBuilder, ref iNo, ref curY, true);
					}

					stringBuilder.AppendLine("N" + iNo++ + " M201");

					GenPathNormalOrderWithW(processParams, tempPolylinePoints, ref stringBuilder, ref iNo, ref curX, ref curY);

					string secondLineNo = (i + 1).ToString() + "_" + "2";

					// 上刀线和下刀线不重合，才会产生一条新的线
					if (!isFullScan)
					{
						lineNoes.Add(secondLineNo);

						if (!isOneDir)
						{
							stringBuilder.AppendLine("// 2LineNo:" + secondLineNo);
							if (processParams["LeftCutDirection"])
							{
								dicRightLineNoPos.Add(secondLineNo, p0);
							}
							else
							{
								dicLeftLineNoPos.Add(secondLineNo, p0);
							}
						}
						else
						{
							stringBuilder.AppendLine("// OneDir + 4 LineNo:" + lineNo);
							if (processParams["LeftCutDirection"])
							{
								dicRightLineNoPos.Add(secondLineNo, p1);
							}
							else
							{
								dicLeftLineNoPos.Add(secondLineNo, p1);
							}
						}
					}

					if (!isFullScan)
					{
						// 终点到起点可能已经是安全位置
						if (machinOutLeadLine == null || machinOutLeadLine[i])
						{
							if (processParams["LeftCutDirection"])
							{
								MoveXYToRightSafePosWithW(processParams, p0, ref stringBuilder, ref iNo, ref curY, false);
							}
							else
							{
								MoveXYToLeftSafePosWithW(processParams, p0, ref stringBuilder, ref iNo, ref curY, false);
							}
						}

						if (!isOneDir)
						{
							stringBuilder.AppendLine("// 1LineNo:" + secondLineNo);
							UpPathBackWithW(processParams, lastLine, lineNo, ref stringBuilder, ref iNo, ref curX, ref curY);
						}
						else
						{
							var tempMinY = tempPolylinePoints.Min(p => p.Y);
							// MoveToYWithW replaces the bare G00 Y of the other branch, which
							// keeps curY in step.
							MoveToYWithW(processParams, tempMinY - processParams["ToolRadius"] * 4, ref stringBuilder, ref iNo, ref curY);

							if (processParams["LeftCutDirection"])
							{
								var tempMinX = tempPolylinePoints.Min(p => p.X);
								// AxisNameX supplies the X axis word for this branch.
								stringBuilder.AppendLine("N" + iNo++ + " G00 " + AxisNameX + (tempMinX - processParams["LeftSaftyDis"]).ToString("0.####"));
							}
							else
							{
								var tempMaxX = tempPolylinePoints.Max(p => p.X);
								stringBuilder.AppendLine("N" + iNo++ + " G00 " + AxisNameX + (tempMaxX + processParams["RightSaftyDis"]).ToString("0.####"));
							}

							MoveToYWithW(processParams, lastLine[lastLine.Count - 1].Y, ref stringBuilder, ref iNo, ref curY);
							stringBuilder.AppendLine("// 1LineNo:" + secondLineNo);
							UpPathBackOneDirWithW(processParams, lastLine, secondLineNo, ref stringBuilder, ref iNo, ref curX, ref curY);
						}
					}
					else
					{
						if (processParams["LeftCutDirection"])
						{
							MoveXYToLeftSafePosWithW(processParams, tempPolylinePoints[0], ref stringBuilder, ref iNo, ref curY, false);
						}
						else
						{
							MoveXYToRightSafePosWithW(processParams, tempPolylinePoints[0], ref stringBuilder, ref iNo, ref curY, false);
						}
					}

					maxEndY = Math.Max(maxEndY, isFullScan ? tempPolylinePoints.Max(v => v.Y) : lastLine.Max(v => v.Y));

					// Here the end moves come before M202, the reverse of the non-W branch, and
					// nothing moves between passes.
					if (i == upLines.Count - 1)
					{
						if (processParams["LeftCutDirection"])
						{
							EndFlatFromPlateLeftWithW(processParams, maxEndY, ref stringBuilder, ref iNo, ref curY);
						}
						else
						{
							EndFlatFromPlateRightWithW(processParams, maxEndY, ref stringBuilder, ref iNo, ref curY);
						}
					}

					stringBuilder.AppendLine("N" + iNo++ + " M202");
				}
			}

			// These entries overwrite any earlier values stored under the same keys.
			processParams["LeftLineNoPos"] = dicLeftLineNoPos;
			processParams["RightLineNoPos"] = dicRightLineNoPos;
			processParams["LineNoes"] = lineNoes;
		}
	}
}
