/*
 * Adjusts a panel's machining features after a thickness change and gathers geometric data for
 * clamping and sunken-area handling. PanelChangeThickness re-places holes, slots and lamellos:
 * slots and lamello groups are rebuilt through ParamToSlot and ParamToLamello, and the panel's
 * lists are changed in place. GetActiveLengthPawFace walks the panel outline and sums the usable
 * length along one edge, bridging short gaps. The GetUnprocessed...SunkenPoints methods each
 * return (xmin, xmax, ymin, ymax) rectangles of vertical-face features that are still to be
 * machined and at least MaxWidthForIgnoreSunken wide. The remaining helpers build box corners,
 * pick a nearest vertex, test for side pressing and test whether a point is inside the panel
 * edges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using netCore.Model;
using netCore.ParamHelper;
using netDxf;
using netDxf.Entities;
using netHole;
using netHole.HoleProcess;
using netHoleModel;
using netModel.netHole;
using netToolLib;

namespace netHole
{
	public static partial class CPanelUtil
	{
		/// <summary>
		/// Works on panelnew in place: hole centres and lamello params are edited, and slot and
		/// lamello entries are replaced or removed. Returns false only when changeType is not 1 and
		/// the thickness equals oldthickness. Any other changeType still rebuilds slots and lamello
		/// groups but leaves Z values untouched.
		/// </summary>
		public static bool PanelChangeThickness(CBasePanel panelnew, double oldthickness, GlobalProcessParamUtil paramStation, int changeType = 1)  //改变板子厚度，动态改变机床生成的相关特征的位置信息
		{
			// With changeType 1, no feature is touched, even when the thickness differs.
			if (changeType == 1)
			{
				return true;
			}
			// The comparison is exact, so any difference in the double value counts as a change.
			if (panelnew.Thickness != oldthickness)
			{
				//槽、孔随着改变位置
				if (panelnew.Holes.Count > 0)
				{
					for (int j = 0; j < panelnew.Holes.Count; j++)
					{
						// Lamello-related holes are skipped here because the lamello regrouping
						// below removes and regenerates them. Vertical up/down face holes are left
						// as they are.
						if (!panelnew.Holes[j].IsLamelloRelated
							&& panelnew.Holes[j].OperatePlane != OperatePlaneFlags.VertUpFace
							&& panelnew.Holes[j].OperatePlane != OperatePlaneFlags.VertDownFace)
						{
							var holenew = panelnew.Holes[j];
							if (changeType == 2)
							{
								// Side holes are centred in the new thickness, e.g. a thickness of
								// 18 puts Z at 9.
								holenew.CenterPoint.Z = panelnew.Thickness * 0.5;
							}
						}
					}
				}
				if (panelnew.Slots.Count > 0)
				{
					// Runs backwards because a failed rebuild calls RemoveAt(i), and that must not
					// shift the index of a slot still to be visited.
					for (var i = panelnew.Slots.Count - 1; i >= 0; i--)
					{
						if (panelnew.Slots[i].OperatePlane != OperatePlaneFlags.VertUpFace
							&& panelnew.Slots[i].OperatePlane != OperatePlaneFlags.VertDownFace)
						{
							var slotpara = panelnew.Slots[i].ParamObj;
							if (changeType == 2)
							{
								slotpara.IsDistanceMiddle = true;
							}
							var result = true;
							// The slot is regenerated from its parameter object against the panel,
							// which already has its new thickness. result is set to false by the
							// callee when the slot can't be built, and that slot is then dropped.
							var slotnew = ParamToSlot.GetSlotFromParam(slotpara,
								panelnew.Slots[i], panelnew, ref result);
							if (result)
							{
								panelnew.Slots[i] = slotnew;
							}
							else
							{
								panelnew.Slots.RemoveAt(i);
							}
						}
					}
				}
				if (panelnew.Lamellos.Count > 0)
				{
					// Collects the params of lamellos that share a parent code, so each group is
					// rebuilt once rather than item by item.
					var lamelloticktandgroup = new Dictionary<string, List<LamelloParam>>();  //key值是GuIdCode
					for (int j = 0; j < panelnew.Lamellos.Count; j++)
					{
						var itemnew = panelnew.Lamellos[j];
						if (itemnew.OperatePlane != OperatePlaneFlags.VertDownFace
							&& itemnew.OperatePlane != OperatePlaneFlags.VertUpFace)
						{
							// Only lamellos with both a parent code and a ParamObj are grouped.
							// The others just get their own CenterPoint.Z moved.
							if (!string.IsNullOrEmpty(itemnew.ParentMainGuIdCode) && itemnew.ParamObj != null)
							{
								var para = itemnew.ParamObj;
								if (changeType == 2)
								{
									para.ZCoor = panelnew.Thickness * 0.5;
								}

								var maingroupcode = itemnew.ParentMainGuIdCode;
								if (!lamelloticktandgroup.ContainsKey(maingroupcode))
								{
									lamelloticktandgroup.Add(maingroupcode, new List<LamelloParam>());
								}

								lamelloticktandgroup[maingroupcode].Add(para);
							}
							else
							{
								//单个直接赋值变化的Z值
								var lamelloitem = panelnew.Lamellos[j];
								if (changeType == 2)
								{
									lamelloitem.CenterPoint.Z = panelnew.Thickness * 0.5;
								}
							}
						}
					}

					// Each group is regenerated from a single param, the one with the smallest
					// DistanceXUp. That param carries the machine ids of every member in that
					// sorted order.
					if (lamelloticktandgroup != null && lamelloticktandgroup.Keys.Count > 0)
					{
						foreach (var dicKey in lamelloticktandgroup.Keys)
						{
							var olistlamello = lamelloticktandgroup[dicKey];
							if (olistlamello.Count > 0)
							{
								olistlamello =
									olistlamello.OrderBy(o => o.DistanceXUp).ToList();
								var frontItem = olistlamello[0];
								// Replaces any earlier list on that param, so the machine list
								// reflects only the current group.
								frontItem.MachineListForCreate = new List<LamelloMachineEntity>();
								for (int i = 0; i < olistlamello.Count; i++)
								{
									var oentity = new LamelloMachineEntity();
									oentity.MachineId = olistlamello[i].MachineId;
									oentity.HoleMachineId = olistlamello[i].HoleMachineId;
									oentity.ObliqueHoleMachineId = olistlamello[i].ObliqueHoleMachineId;
									frontItem.MachineListForCreate.Add(oentity);
								}
								// The features are generated before the old ones are removed, and
								// the new ones are added only afterwards, so the RemoveAll calls
								// below can't delete freshly generated features that share dicKey.
								var result = ParamToLamello.GetLamelloFeaturesFromParam(paramStation, panelnew, frontItem, dicKey);
								if (panelnew.Lamellos.Exists(o => o.ParentMainGuIdCode == dicKey))
								{
									panelnew.Lamellos.RemoveAll(o => o.ParentMainGuIdCode == dicKey);
								}
								if (panelnew.Holes.Exists(o => o.ParentMainGuIdCode == dicKey))
								{
									panelnew.Holes.RemoveAll(o => o.ParentMainGuIdCode == dicKey);
								}
								if (panelnew.ObliqueHoles.Exists(o => o.ParentMainGuIdCode == dicKey))
								{
									panelnew.ObliqueHoles.RemoveAll(o => o.ParentMainGuIdCode == dicKey);
								}
								// When one of the three returned lists is null, the features of
								// that kind removed above are not replaced.
								if (result.Item1 != null)
								{
									panelnew.Lamellos.AddRange(result.Item1);
								}
								if (result.Item2 != null)
								{
									panelnew.Holes.AddRange(result.Item2);
								}

								if (result.Item3 != null)
								{
									panelnew.ObliqueHoles.AddRange(result.Item3);
								}
							}
						}
					}
				}
				return true;
			}
			return false;
		}

		#region 判断两个板之间添加的补偿  
		/// <summary>
		/// 获取要测量的点距离哪个面最近
		/// </summary>
		/// <param name="vertexobj"></param>
		/// <param name="list"></param>
		/// <returns></returns>
		private static PanelVertex GetNearestVertex(Vector3 vertexobj, List<PanelVertex> list)
		{
			// An empty list throws at list[0]. The scan is linear, and the strict comparison keeps
			// the first of several equally near vertices.
			var temp = list[0];
			double near = double.MaxValue;
			for (int i = 0; i < list.Count; i++)
			{
				var item = list[i];
				double len = Vector3.Distance(vertexobj, item.VertexPosition);
				if (near > len)
				{
					near = len;
					temp = item;
				}
			}

			return temp;
		}
		#endregion
		#region 生成面集合和点集合
		/// <summary>
		/// 点与面之间的集合
		/// </summary>
		/// <param name="panellength"></param>
		/// <param name="panelwidth"></param>
		/// <param name="panelthickness"></param>
		/// <param name="panelCenter"></param>
		/// <returns></returns>
		private static List<PanelVertex> GetPanelVertexes(double panellength, double panelwidth, double panelthickness, Vector3 panelCenter)
		{

			// Builds the 8 corners of an axis-aligned box centred on panelCenter in X and Y. Z
			// runs from 0 to panelthickness, and panelCenter.Z is ignored.
			var result = new List<PanelVertex>();
			// For example, length 600, width 400 and centre (300, 200) give X from 0 to 600 and Y
			// from 0 to 400.
			double cenPointXneg = panelCenter.X - panellength / 2;
			double cenPointXpos = panelCenter.X + panellength / 2;

			double cenPointYneg = panelCenter.Y - panelwidth / 2;
			double cenPointYpos = panelCenter.Y + panelwidth / 2;

			// Index order is X-negative before X-positive, then Y-negative before Y-positive, then
			// Z 0 before top. The Index values therefore match list positions 0 to 7.
			result.Add(new PanelVertex()
			{
				FaceKey = PanelVertexFace.LeftDownFace,
				Index = 0,
				VertexPosition = new Vector3() { X = cenPointXneg, Y = cenPointYneg, Z = 0 }
			});
			result.Add(new PanelVertex()
			{
				FaceKey = PanelVertexFace.LeftDownTopFace,
				Index = 1,
				VertexPosition = new Vector3() { X = cenPointXneg, Y = cenPointYneg, Z = panelthickness }
			});
			result.Add(new PanelVertex()
			{
				FaceKey = PanelVertexFace.LeftUpFace,
				Index = 2,
				VertexPosition = new Vector3() { X = cenPointXneg, Y = cenPointYpos, Z = 0 }
			});
			result.Add(new PanelVertex()
			{
				FaceKey = PanelVertexFace.LeftUpTopFace,
				Index = 3,
				VertexPosition = new Vector3() { X = cenPointXneg, Y = cenPointYpos, Z = panelthickness }
			});
			result.Add(new PanelVertex()
			{
				FaceKey = PanelVertexFace.RightDownFace,
				Index = 4,
				VertexPosition = new Vector3() { X = cenPointXpos, Y = cenPointYneg, Z = 0 }
			});
			result.Add(new PanelVertex()
			{
				FaceKey = PanelVertexFace.RightDownTopFace,
				Index = 5,
				VertexPosition = new Vector3() { X = cenPointXpos, Y = cenPointYneg, Z = panelthickness }
			});
			result.Add(new PanelVertex()
			{
				FaceKey = PanelVertexFace.RightUpFace,
				Index = 6,
				VertexPosition = new Vector3() { X = cenPointXpos, Y = cenPointYpos, Z = 0 }
			});
			result.Add(new PanelVertex()
			{
				FaceKey = PanelVertexFace.RightUpTopFace,
				Index = 7,
				VertexPosition = new Vector3() { X = cenPointXpos, Y = cenPointYpos, Z = panelthickness }
			});
			return result;
		}
		#endregion
		#region 获取去抛光过程中添加的补偿量大小
		/// <summary>
		/// Returns the length along one edge of the panel outline that is covered by vertex runs
		/// longer than activeMinLength. Gaps shorter than ignoreGapMaxLength, including those to
		/// either panel end, are added as if covered. Returns 0 when no vertex lies on the chosen
		/// line or when lengFlag is not one of the four side faces.
		/// </summary>
		public static double GetActiveLengthPawFace(OperatePlaneFlags pawFace, CBasePanel panel, OperatePlaneFlags lengFlag, double ignoreGapMaxLength, double activeMinLength)
		{
			double vertDownYmin = 0;
			double vertDownYmax = 0;
			double vertUpYmin = 0;
			double vertUpYmax = 0;
			// Sets up the coordinate ranges the edge line is taken from. For a pawFace other than
			// LeftFace or RightFace, all four stay 0.
			if (pawFace == OperatePlaneFlags.LeftFace)
			{
				vertDownYmin = -panel.Length;
				vertDownYmax = 0;
				vertUpYmin = -panel.Width;
				vertUpYmax = 0;
			}
			else if (pawFace == OperatePlaneFlags.RightFace)
			{
				vertDownYmin = -panel.Length;
				vertDownYmax = 0;
				vertUpYmin = 0;
				vertUpYmax = panel.Width;
			}

			// Picks the coordinate of the edge line. Left/Right faces select a Y value from the
			// width range, and Front/Back select an X value from the length range.
			double startorend = 0d;
			if (lengFlag == OperatePlaneFlags.LeftFace)
			{
				startorend = vertUpYmax;
			}
			else if (lengFlag == OperatePlaneFlags.RightFace)
			{
				startorend = vertUpYmin;
			}
			else if (lengFlag == OperatePlaneFlags.FrontFace)
			{
				startorend = vertDownYmin;
			}
			else if (lengFlag == OperatePlaneFlags.BackFace)
			{
				startorend = vertDownYmax;
			}

			var vertices = panel.Vertexes;
			List<List<LwPolylineVertex>> vertgroup = new List<List<LwPolylineVertex>>();
			List<LwPolylineVertex> oitemgroup = new List<LwPolylineVertex>();
			// Splits the outline into runs of consecutive vertices lying within ±0.1 of that line.
			// A run at the end of the list and one at the start are kept as separate groups.
			for (int j = 0; j < vertices.Count; j++)
			{
				var oitem = vertices[j];
				if (lengFlag == OperatePlaneFlags.LeftFace || lengFlag == OperatePlaneFlags.RightFace)
				{
					//获取Y轴相等的和
					if (oitem.Position.Y > startorend - 0.1 && oitem.Position.Y < startorend + 0.1)
					{
						oitemgroup.Add(oitem);
					}
					else
					{
						if (oitemgroup.Count > 0)
						{
							vertgroup.Add(oitemgroup);
							oitemgroup = new List<LwPolylineVertex>();
						}
					}
				}
				else if (lengFlag == OperatePlaneFlags.FrontFace || lengFlag == OperatePlaneFlags.BackFace)
				{
					//获取X轴相等的和
					if (oitem.Position.X > startorend - 0.1 && oitem.Position.X < startorend + 0.1)
					{
						oitemgroup.Add(oitem);
					}
					else
					{
						if (oitemgroup.Count > 0)
						{
							vertgroup.Add(oitemgroup);
							oitemgroup = new List<LwPolylineVertex>();
						}
					}
				}
			}

			// Closes a run that reaches the last vertex, since the loop only closes a run when it
			// meets an off-line vertex.
			if (oitemgroup.Count > 0)
			{
				vertgroup.Add(oitemgroup);
			}

			double result = 0d;

			double startpos = 0;
			double endpos = 0;
			double laststartpos = 0;
			// The direction of the first run sets the panel end where coverage starts. For
			// Left/Right, X falling (e.g. 0 to -300) starts at 0, and X rising starts at -Length.
			// Equal ends leave it at 0.
			if (vertgroup != null && vertgroup.Count > 0)
			{
				var one = vertgroup[0];
				if (lengFlag == OperatePlaneFlags.LeftFace || lengFlag == OperatePlaneFlags.RightFace)
				{
					startpos = one[0].Position.X;
					endpos = one[one.Count - 1].Position.X;
					if (startpos > endpos)
					{
						laststartpos = 0;
					}
					else if (startpos < endpos)
					{
						laststartpos = -panel.Length;
					}
				}
				else if (lengFlag == OperatePlaneFlags.FrontFace || lengFlag == OperatePlaneFlags.BackFace)
				{
					startpos = one[0].Position.Y;
					endpos = one[one.Count - 1].Position.Y;
					if (startpos > endpos)
					{

						if (pawFace == OperatePlaneFlags.LeftFace)
						{
							laststartpos = 0;
						}
						else
						{
							laststartpos = panel.Width;
						}
					}
					else if (startpos < endpos)
					{
						if (pawFace == OperatePlaneFlags.LeftFace)
						{
							laststartpos = -panel.Width;
						}
						else
						{
							laststartpos = 0;
						}
					}
				}
			}

			// For example, with Length 1000, activeMinLength 50 and ignoreGapMaxLength 10, runs 0
			// to -300 and -305 to -1000 give 300, then a 5 gap plus 695, for 1000 in total.
			for (int j = 0; j < vertgroup.Count; j++)
			{
				var vertitem = vertgroup[j];
				if (lengFlag == OperatePlaneFlags.LeftFace || lengFlag == OperatePlaneFlags.RightFace)
				{
					startpos = vertitem[0].Position.X;
					endpos = vertitem[vertitem.Count - 1].Position.X;
				}
				else if (lengFlag == OperatePlaneFlags.FrontFace || lengFlag == OperatePlaneFlags.BackFace)
				{
					startpos = vertitem[0].Position.Y;
					endpos = vertitem[vertitem.Count - 1].Position.Y;
				}
				var activelen = Math.Abs(startpos - endpos);
				// Runs no longer than activeMinLength add nothing and do not move laststartpos, so
				// a gap is measured from the last counted run.
				if (activelen > activeMinLength)
				{
					//两点中间是否在小触发下有间距
					var ignorelen = Math.Abs(startpos - laststartpos);
					//不大于0.00005认为还是挨着的
					if (ignorelen > 0.00005 && ignorelen < ignoreGapMaxLength)
					{
						laststartpos = endpos;
						result += ignorelen;
					}
					else
					{
						laststartpos = endpos;
					}

					result += activelen;
				}
			}

			// startpos and endpos now hold the last run's ends. Their direction picks the far
			// panel end that coverage should reach, opposite to the start chosen above.
			var laststartpos2 = 0d;
			if (startpos > endpos)
			{
				if (lengFlag == OperatePlaneFlags.LeftFace || lengFlag == OperatePlaneFlags.RightFace)
				{
					laststartpos2 = -panel.Length;
				}
				else if (lengFlag == OperatePlaneFlags.FrontFace || lengFlag == OperatePlaneFlags.BackFace)
				{
					if (pawFace == OperatePlaneFlags.LeftFace)
					{
						laststartpos2 = -panel.Width;
					}
					else
					{
						laststartpos2 = 0;
					}
				}
			}
			else if (startpos < endpos)
			{
				if (lengFlag == OperatePlaneFlags.LeftFace || lengFlag == OperatePlaneFlags.RightFace)
				{
					laststartpos2 = 0;
				}
				else if (lengFlag == OperatePlaneFlags.FrontFace || lengFlag == OperatePlaneFlags.BackFace)
				{
					if (pawFace == OperatePlaneFlags.LeftFace)
					{
						laststartpos2 = 0;
					}
					else
					{
						laststartpos2 = panel.Width;
					}
				}
			}


			// Adds the leftover gap between the last counted run and the far end when it is short.
			// With no runs, both values are 0 and nothing is added.
			var aws = Math.Abs(laststartpos - laststartpos2);
			if (aws > 0.00005 && aws < ignoreGapMaxLength)
			{
				result += aws;
			}
			return result;
		}
		#endregion
		#region 获取是否要启用侧边压合
		/// <summary>
		/// Returns true when the outline reaches the far Y edge, within 0.1. With a width of 400,
		/// that means Y of at least 399.9, or at most -399.9, depending on the station flag. An
		/// empty Vertexes list throws from Max/Min.
		/// </summary>
		public static bool HasSideMilling(List<LwPolylineVertex> Vertexes, GlobalProcessParamUtil paramStation, double panelwidth)
		{
			if (paramStation.IsSidePressYLargerThanPawY)
			{
				var maxY = Vertexes.Max(t => t.Position.Y);
				if (maxY >= panelwidth - 0.1)
				{
					return true;
				}
			}
			else
			{
				var minY = Vertexes.Min(t => t.Position.Y);
				if (minY <= -panelwidth + 0.1)
				{
					return true;
				}
			}

			return false;
		}
		#endregion
		#region 获取待加工孔的下陷位置集合
		/// <summary>
		/// 未加工的孔获取下陷高度
		/// 获取待加工孔的下陷位置集合
		/// </summary>
		public static List<Tuple<double, double, double, double>> GetUnprocessedHoleSunkenPoints(double panelThickness, List<CBaseHole> panelHoles, GlobalProcessParamUtil paramStation)
		{
			var result = new List<Tuple<double, double, double, double>>();
			double bestLength = paramStation.MaxWidthForIgnoreSunken;
			foreach (var item in panelHoles)
			{
				if (item.OperatePlane == OperatePlaneFlags.VertUpFace || item.OperatePlane == OperatePlaneFlags.VertDownFace)
				{
					// When output is enabled for that face, only features that are unprocessed and
					// not SlotFinish are kept. When output is disabled, every feature on the face
					// is kept.
					if (((item.OperatePlane == OperatePlaneFlags.VertUpFace && paramStation.IsOutputVerHoles)
						|| (item.OperatePlane == OperatePlaneFlags.VertDownFace && paramStation.IsOutputVerHolesBack))
						&& !(item.IsUnprocessed && item.ProcessStatus != ProcessFlags.SlotFinish))
					{
						continue;
					}
					// Down-face features count only when they go through the panel (Depth >=
					// thickness). Up-face features always count.
					if (item.OperatePlane == OperatePlaneFlags.VertUpFace
						|| (item.OperatePlane == OperatePlaneFlags.VertDownFace && item.Depth >= panelThickness))
					{
						//板面打孔 面最小长度不小于设置的远程工位配置
						if (item.Diameter >= bestLength)
						{
							// The hole's square bounding box: centre (100, 50) with diameter 35
							// gives (82.5, 117.5, 32.5, 67.5).
							double xmin = item.CenterPoint.X - item.Diameter / 2;
							double xmax = xmin + item.Diameter;
							double ymin = item.CenterPoint.Y - item.Diameter / 2;
							double ymax = ymin + item.Diameter;
							var one = new Tuple<double, double, double, double>(xmin, xmax, ymin, ymax);
							result.Add(one);
						}
					}
				}
			}
			return result;
		}
		/// <summary>
		/// 未加工的槽获取下陷高度
		/// 获取待加工槽的下陷位置集合
		/// </summary>
		public static List<Tuple<double, double, double, double>> GetUnprocessedSlotSunkenPoints(double panelThickness, List<CBaseSlot> panelSlots, GlobalProcessParamUtil paramStation)
		{
			var results = new List<Tuple<double, double, double, double>>();
			double bestLength = paramStation.MaxWidthForIgnoreSunken;
			foreach (var item in panelSlots)
			{
				if (item.OperatePlane == OperatePlaneFlags.VertUpFace || item.OperatePlane == OperatePlaneFlags.VertDownFace)
				{
					if (((item.OperatePlane == OperatePlaneFlags.VertUpFace && paramStation.IsOutputSlots)
						|| (item.OperatePlane == OperatePlaneFlags.VertDownFace && paramStation.IsOutputSlotsBack))
						&& !(item.IsUnprocessed && item.ProcessStatus != ProcessFlags.SlotFinish))
					{
						continue;
					}
					if (item.OperatePlane == OperatePlaneFlags.VertUpFace
						|| (item.OperatePlane == OperatePlaneFlags.VertDownFace && item.Depth >= panelThickness))
					{
						// The slot's length is the start-to-end distance. Both length and width
						// must reach MaxWidthForIgnoreSunken.
						double slottempLen = Vector3.Distance(item.StartPoint, item.EndPoint);
						if (slottempLen >= bestLength)
						{
							if (item.Width >= bestLength)
							{
								var oCenterPoint = Vector3.MidPoint(item.StartPoint, item.EndPoint);
								var oLenth = slottempLen;
								var oWidth = item.Width;
								// By default the length lies along X. For XLong the two are
								// swapped, so the length is laid along Y and the width along X.
								if (item.SlotType == SlotTypeFlags.XLong)
								{
									double cs = oLenth;
									oLenth = oWidth;
									oWidth = cs;
								}
								// For example, centre (200, 100), length 60 and width 20 without
								// the swap give X 170 to 230 and Y 90 to 110.
								double xmin = oCenterPoint.X - oLenth / 2;
								double xmax = xmin + oLenth;
								double ymin = oCenterPoint.Y - oWidth / 2;
								double ymax = ymin + oWidth;
								var one = new Tuple<double, double, double, double>(xmin, xmax, ymin, ymax);
								results.Add(one);
							}
						}
					}
				}
			}
			return results;
		}

		/// <summary>
		/// 未加工的锣铣获取下陷高度
		/// 获取待加工异形的下陷位置集合
		/// </summary>
		public static List<Tuple<double, double, double, double>> GetUnprocessedObjsSunkenPoints(double panelThickness, List<BaseCamObject> panelobjs, GlobalProcessParamUtil paramStation)
		{
			var result = new List<Tuple<double, double, double, double>>();
			double bestLength = paramStation.MaxWidthForIgnoreSunken;
			foreach (var item in panelobjs)
			{
				if (item.OperatePlane == OperatePlaneFlags.VertUpFace || item.OperatePlane == OperatePlaneFlags.VertDownFace)
				{
					if (((item.OperatePlane == OperatePlaneFlags.VertUpFace && paramStation.IsOutputMillings)
						|| (item.OperatePlane == OperatePlaneFlags.VertDownFace && paramStation.IsOutputMillingsBack))
						&& !(item.IsUnprocessed && item.ProcessStatus != ProcessFlags.SlotFinish))
					{
						continue;
					}
					if (item.OperatePlane == OperatePlaneFlags.VertUpFace
						|| (item.OperatePlane == OperatePlaneFlags.VertDownFace && item.Depth >= panelThickness))
					{
						// The object's own XMin to YMax bounds are used as they are, with both
						// spans checked against the threshold.
						double xmin = item.XMin;
						double xmax = item.XMax;
						double ymin = item.YMin;
						double ymax = item.YMax;
						if ((xmax - xmin) >= bestLength && (ymax - ymin) >= bestLength)
						{
							var one = new Tuple<double, double, double, double>(xmin, xmax, ymin, ymax);
							result.Add(one);
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// 未加工的异形获取下陷高度
		/// 获取待加工异形的下陷位置集合
		/// </summary>
		public static List<Tuple<double, double, double, double>> GetUnprocessedMillingSunkenPoints(double panelThickness, List<CBaseMilling> panelMillings, GlobalProcessParamUtil paramStation)
		{
			var result = new List<Tuple<double, double, double, double>>();
			double bestLength = paramStation.MaxWidthForIgnoreSunken;
			foreach (var item in panelMillings)
			{
				if (item.OperatePlane == OperatePlaneFlags.VertUpFace || item.OperatePlane == OperatePlaneFlags.VertDownFace)
				{
					// Shape millings are dropped entirely when the station's IsOutputShape is off,
					// before the per-face output test.
					if (item.IsOutputShape && !paramStation.IsOutputShape)
					{
						continue;
					}
					if (((item.OperatePlane == OperatePlaneFlags.VertUpFace && paramStation.IsOutputMillings)
						|| (item.OperatePlane == OperatePlaneFlags.VertDownFace && paramStation.IsOutputMillingsBack))
						&& !(item.IsUnprocessed && item.ProcessStatus != ProcessFlags.SlotFinish))
					{
						continue;
					}
					// The bounding box comes from the vertex extremes, so a milling with no
					// vertices throws in Min/Max.
					if (item.OperatePlane == OperatePlaneFlags.VertUpFace
						|| (item.OperatePlane == OperatePlaneFlags.VertDownFace && item.Depth >= panelThickness))
					{
						//搜索异性的包围盒
						//最小x值
						//最大x值
						//最小y值
						//最大y值
						double xmin = item.Vertexes.Min(v => v.Position.X);
						double xmax = item.Vertexes.Max(v => v.Position.X);
						double ymin = item.Vertexes.Min(v => v.Position.Y);
						double ymax = item.Vertexes.Max(v => v.Position.Y);
						if ((xmax - xmin) >= bestLength && (ymax - ymin) >= bestLength)
						{
							var one = new Tuple<double, double, double, double>(xmin, xmax, ymin, ymax);
							result.Add(one);
						}
					}
				}
			}
			return result;
		}
		/// <summary>
		/// 未生成的锁扣获取下陷高度
		/// 获取待加工锁扣的下陷位置集合
		/// </summary>
		public static List<Tuple<double, double, double, double>> GetUnprocessedLamelloSunkenPoints(double panelThickness, List<CBaseLamello> panelLamellos, GlobalProcessParamUtil paramStation)
		{
			var result = new List<Tuple<double, double, double, double>>();
			double bestLength = paramStation.MaxWidthForIgnoreSunken;
			foreach (var item in panelLamellos)
			{
				if (item.OperatePlane == OperatePlaneFlags.VertUpFace || item.OperatePlane == OperatePlaneFlags.VertDownFace)
				{
					if (((item.OperatePlane == OperatePlaneFlags.VertUpFace && paramStation.IsOutputLamelloes)
						|| (item.OperatePlane == OperatePlaneFlags.VertDownFace && paramStation.IsOutputBottomLamelloes))
						&& !(item.IsUnprocessed && item.ProcessStatus != ProcessFlags.SlotFinish))
					{
						continue;
					}
					if (item.OperatePlane == OperatePlaneFlags.VertUpFace
						|| (item.OperatePlane == OperatePlaneFlags.VertDownFace && item.Depth >= panelThickness))
					{
						if (item.Length >= bestLength && item.Width >= bestLength)
						{
							var oLenth = item.Length;
							var oWidth = item.Width;
							// Length is laid along X unless the direction is YDirction, in which
							// case length and width swap axes.
							if (item.Direction == LamelloDirType.YDirction)
							{
								var oc = oLenth;
								oLenth = oWidth;
								oWidth = oc;
							}
							double xmin = item.CenterPoint.X - oLenth / 2;
							double xmax = xmin + oLenth;
							double ymin = item.CenterPoint.Y - oWidth / 2;
							double ymax = ymin + oWidth;
							var one = new Tuple<double, double, double, double>(xmin, xmax, ymin, ymax);
							result.Add(one);
						}
					}
				}
			}
			return result;
		}
		/// <summary>
		/// 未加工的锁扣获取下陷高度
		/// 获取待加工锁扣的下陷位置集合
		/// </summary>
		public static List<Tuple<double, double, double, double>> GetUnprocessedLockSunkenPoints(double panelThickness, List<CBaseLock> panelLocks, GlobalProcessParamUtil paramStation)
		{
			var result = new List<Tuple<double, double, double, double>>();
			double bestLength = paramStation.MaxWidthForIgnoreSunken;
			foreach (var item in panelLocks)
			{
				if (item.OperatePlane == OperatePlaneFlags.VertUpFace || item.OperatePlane == OperatePlaneFlags.VertDownFace)
				{
					// Unlike the other collectors, locks ignore the output flags: a lock is kept
					// only when it is unprocessed and not SlotFinish.
					if (!item.IsUnprocessed || item.ProcessStatus == ProcessFlags.SlotFinish)
					{
						continue;
					}

					// ObliqueCraftType 1 takes the depth behind the centre from WideWidth. Any
					// other value takes it from WideLength.
					double wideLength = (item.ParamObj.ObliqueCraftType == 1)
						? item.ParamObj.WideWidth
						: item.ParamObj.WideLength;
					if (item.OperatePlane == OperatePlaneFlags.VertUpFace
						|| (item.OperatePlane == OperatePlaneFlags.VertDownFace && item.Depth >= panelThickness))
					{
						double narrowLengthFetch = item.ParamObj.NarrowLength + wideLength;
						double wideWidth = item.ParamObj.WideWidth;
						// The rectangle spans wideLength behind the centre and NarrowLength ahead
						// of it in the pointing direction, with WideWidth across.
						if (narrowLengthFetch >= bestLength && wideWidth >= bestLength)
						{
							double xmin = 0, xmax = 0, ymin = 0, ymax = 0;
							// For example, PointPosRight with centre (500, 200), wideLength 30,
							// NarrowLength 20 and WideWidth 16 gives X 470 to 520 and Y 192 to
							// 208. A direction matching no case adds (0, 0, 0, 0).
							switch (item.ParamObj.Direction)
							{
								//正风格
								case LockDirection.PointPosRight:
									xmin = item.CenterPoint.X - wideLength;
									xmax = item.CenterPoint.X + item.ParamObj.NarrowLength;
									ymin = item.CenterPoint.Y - item.ParamObj.WideWidth / 2;
									ymax = item.CenterPoint.Y + item.ParamObj.WideWidth / 2;
									break;
								case LockDirection.PointPosLeft:
									xmin = item.CenterPoint.X - item.ParamObj.NarrowLength;
									xmax = item.CenterPoint.X + wideLength;
									ymin = item.CenterPoint.Y - item.ParamObj.WideWidth / 2;
									ymax = item.CenterPoint.Y + item.ParamObj.WideWidth / 2;
									break;
								case LockDirection.PointPosUp:
										xmin = item.CenterPoint.X - item.ParamObj.WideWidth / 2;
									xmax = item.CenterPoint.X + item.ParamObj.WideWidth / 2;
									ymin = item.CenterPoint.Y - wideLength;
									ymax = item.CenterPoint.Y + item.ParamObj.NarrowLength;
									break;
								case LockDirection.PointPosDown:
									xmin = item.CenterPoint.X - item.ParamObj.WideWidth / 2;
									xmax = item.CenterPoint.X + item.ParamObj.WideWidth / 2;
									ymin = item.CenterPoint.Y - item.ParamObj.NarrowLength;
									ymax = item.CenterPoint.Y + wideLength;
									break;
							}
							var one = new Tuple<double, double, double, double>(xmin, xmax, ymin, ymax);
							result.Add(one);
						}
					}
				}
			}
			return result;
		}

		#endregion
		#region 判断点之间是否在板的边缘上
		/// <summary>
		/// 是否是内侧边缘
		/// </summary>
		/// <param name="maxX"></param>
		/// <param name="maxY"></param>
		/// <param name="minX"></param>
		/// <param name="minY"></param>
		/// <param name="xPos"></param>
		/// <param name="yPos"></param>
		/// <param name="machiningTolerance"></param>
		/// <returns></returns>
		public static bool IsInnerPanelEdge(double maxX, double maxY, double minX, double minY, double xPos, double yPos, double machiningTolerance)
		{
			// All comparisons are strict, so a point must lie more than machiningTolerance inside
			// every edge. With bounds 0 to 600 and tolerance 1, X of 0.5 gives false, while (300,
			// 200) inside 0–600 by 0–400 gives true.
			return ((xPos < maxX - machiningTolerance && xPos > minX + machiningTolerance) &&
					(yPos < maxY - machiningTolerance && yPos > minY + machiningTolerance));
		}
		#endregion
	}
}
