/*
 * Builds the toolpath for an inner buckle handle slot cut into a panel edge, as a list of
 * MachiningSpeedPoint, and builds the slot outline as polyline vertices for several views.
 * GetMachingPoints picks one of four path builders from the machine style, the tool's operating
 * plane and the station settings. When the slot starts at the panel end and spans the full side,
 * it instead hands a copied parameter to the TopSidewayOpen module. Each builder reads the
 * inherited panel, station, tool and parameter fields, so those must be assigned first. Each
 * builder works in the plnTTop frame and rotates its points to camParamSource.Direction at the
 * end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using netDxf;
using netDxf.Entities;
using netModel.netHole;
using netHole;
using netModel;
using netModel.netG;
using netG;
using netModel.Enum;
using netToolLib;
using Obledex.Phoenix.Localization;
using NceCrcHelper;
using netCore.Util;
using netCore.ParamHelper;
using netCore.netMap;
using netCore.RotatePanel;

namespace netCore.MachinePoints
{
	/// <summary>
	/// Path generator for the inner buckle handle. The bottom-face builders offset a front-view
	/// outline with cutter compensation. The side-tool builders turn a two-point line across the
	/// slot mouth into strokes stepped through the panel thickness.
	/// </summary>
	public class InnerBucklePos : BaseHandlePos
	{
		/// <summary>
		/// Dispatch order matters: the full-edge handoff is tested first, then the XJxk160 styles,
		/// then LLD and Nike, then every other style.
		/// </summary>
		public override List<MachiningSpeedPoint> GetMachingPoints()
		{
			// door_hand_height and x_dist come from ParamToDoorHandle for this panel size; the
			// test below uses them as the slot's length along the edge and its start offset from
			// the panel end.
			double door_hand_height = ParamToDoorHandle.GetSpecialLength(camParamSource, panelSimple.Length, panelSimple.Width);
			double x_dist = ParamToDoorHandle.GetSpecialDistanceX(camParamSource, panelSimple.Length, panelSimple.Width);
			// The handoff needs x_dist under 0.1 and a length exactly equal to the side the
			// direction runs along: Length for plnTTop/plnTBottom, Width for plnTLeft/plnTRight.
			// The comparison is exact, so a length that differs by any fraction falls through to
			// the normal builders.
			if (x_dist < 0.1 && ((door_hand_height == panelSimple.Length && (camParamSource.Direction == OperatePlaneFlags.plnTBottom || camParamSource.Direction == OperatePlaneFlags.plnTTop))
								|| (door_hand_height == panelSimple.Width && (camParamSource.Direction == OperatePlaneFlags.plnTLeft || camParamSource.Direction == OperatePlaneFlags.plnTRight))))
			{
				// The deep copy lets the handle type be switched without touching camParamSource;
				// Width, Depth, ToolNo and ToolNoClearEdge are then set from the source
				// explicitly.
				CDoorHandleParam newparam = camParamSource.DeepCopySelf() as CDoorHandleParam;
				newparam.DoorHandleType = EnumFlags.DoorHandlesType.TopSidewayOpen;
				newparam.Width = camParamSource.Width;
				newparam.Depth = camParamSource.Depth;
				newparam.ToolNo = camParamSource.ToolNo;
				newparam.ToolNoClearEdge = camParamSource.ToolNoClearEdge;
				// The module gets the same station, tool, handle base, style and panel as this
				// instance, so its points come out in the same frame and are returned unchanged.
				BaseHandlePos module = DoorHandle.HandlePosFactory.GetHandlePos(EnumFlags.DoorHandlesType.TopSidewayOpen);
				module.camParamSource = newparam;
				module.paramStation = paramStation;
				module.handleTool = handleTool;
				module.doorhandleBase = doorhandleBase;
				module.machineStyle = machineStyle;
				module.panelSimple = panelSimple;
				return module.GetMachingPoints();
			}

			// Both XJxk160 hand styles use the clear-edge builders; the tool's plane decides
			// between the bottom-face and side-tool variants.
			if (machineStyle == MachineStyleEnum.XJxk160Hand12 || machineStyle == MachineStyleEnum.XJxk160Hand16)
			{
				if (handleTool.OperatePlane == OperatePlaneFlags.plnFNon || handleTool.OperatePlane == OperatePlaneFlags.plnFEff)
				{
					// Even with a bottom-face tool, a CutVertical160_Version2 device cutting a
					// HandleAndBolt with DoorHingeSelectToolFace 0 is sent to the side-tool path.
					if (paramStation.DeviceTypeAll == DeviceTypeEnum.CutVertical160_Version2 && camParamSource.SourceType == CamObjectType.HandleAndBolt && paramStation.DoorHingeSelectToolFace == 0)
					{
						//返回侧面加工点位
						return GetSpeedPointsClearEdgeInSideTool();
					}
					// Bottom-face path built from the front-view outline.
					return GetSpeedPointsClearEdge();
				}
				//返回侧面加工点位
				return GetSpeedPointsClearEdgeInSideTool();
			}
			// LLD and Nike use the general builders, which also handle bolt offsets, pocket rings,
			// narrow cuts and broken-skin plunges.
			if (machineStyle == MachineStyleEnum.LLD || machineStyle == MachineStyleEnum.Nike)
			{
				if (handleTool.OperatePlane == OperatePlaneFlags.plnFNon || handleTool.OperatePlane == OperatePlaneFlags.plnFEff)
				{
					// Same device rule as the XJxk160 branch, leading here to the general
					// side-tool builder.
					if (paramStation.DeviceTypeAll == DeviceTypeEnum.CutVertical160_Version2 && camParamSource.SourceType == CamObjectType.HandleAndBolt && paramStation.DoorHingeSelectToolFace == 0)
					{
						//返回侧面加工点位
						return GetSpeedPointsInSideTool();
					}
					return GetSpeedPoints();
				}
				//返回侧面加工点位
				return GetSpeedPointsInSideTool();
			}
			// Any other style skips the device check and is chosen by tool plane alone.
			if (handleTool.OperatePlane == OperatePlaneFlags.plnFNon || handleTool.OperatePlane == OperatePlaneFlags.plnFEff)
			{
				//返回铣刀下表面机加工点位
				return GetSpeedPoints();
			}
			//返回侧面加工点位
			return GetSpeedPointsInSideTool();
		}

		/// <summary>
		/// 从反面加工生产路径点
		/// </summary>
		public override List<LwPolylineVertex> GetVertexesFromBackSide(PanelSimpleForRotate tempPanel, CDoorHandleParam tempParam, MachineStyleEnum styleEnum, HandleViewType handleVertexType)
		{
			// Returns an outline in the panel's X/Y plane: a rectangle, or a hexagon whose
			// chamfered corners become arcs when a radius applies, with the vertex set picked by
			// view. For LLDInnerSlot the outline is shrunk by InnerSlotWidth, and an empty list
			// comes back when that width does not fit.
			List<LwPolylineVertex> lwPolylineVertices = new List<LwPolylineVertex>();

			// height is the slot length along X and distx its offset from the panel end; maxy and
			// miny hold the panel's X bounds, and backmaxy the Y edge the slot opens onto.
			double height = ParamToDoorHandle.GetSpecialLength(tempParam, tempPanel.Length, tempPanel.Width);
			double distx = GetSpecialDistanceX(tempParam, tempPanel.Length, tempPanel.Width);
			double maxy = tempPanel.MaxX;
			double miny = tempPanel.MinX;
			double backmaxy = tempPanel.MaxY;
			double cleanSpaceSum = 0;
			// A bolt offset moves the slot mouth inward: MaxY 600 with OffsetDistance 20 gives
			// backmaxy 580, and every Y below is measured from there.
			if (tempParam.SourceType == CamObjectType.HandleAndBolt && tempParam.OffsetDistance > 0)
				backmaxy -= tempParam.OffsetDistance;

			LwPolylineVertex verLeft = new LwPolylineVertex();
			LwPolylineVertex verLeftAdd = new LwPolylineVertex();
			LwPolylineVertex verRight = new LwPolylineVertex();
			LwPolylineVertex verRightAdd = new LwPolylineVertex();
			// The slot depth into the panel along Y is taken from the parameter's Width, not its
			// Depth.
			double depth = tempParam.Width;
			double avoidDist = 0;
			double ptspace = 0;
			double ptspaceOut = 0;
			// Right3D insets both ends by the tool radius so its two points are tool-centre
			// positions; it leaves both radii at 0, so it always takes the plain rectangle branch.
			if (handleVertexType == HandleViewType.Right3D)
			{
				avoidDist = handleTool.Diameter * 0.5;
			}
			else
			{
				// The corner radius is clamped to 0.1 below the depth (cleanSpaceSum is still 0
				// here) and to 0.1 below half the length. Radius 30, depth 20, height 100: 19.9,
				// and the 49.9 limit leaves it there.
				ptspace = tempParam.Radius;
				if (ptspace > depth - cleanSpaceSum - 0.1)
				{
					ptspace = depth - cleanSpaceSum - 0.1;
				}
				if (ptspace > height * 0.5 - 0.1)
				{
					ptspace = height * 0.5 - 0.1;
				}
				// ptspace rounds the corner at the far end of the slot and ptspaceOut the corner
				// at its start. A slot starting at the panel end gets no start arc, and one
				// reaching the far panel end gets no far arc, since that side is open.
				ptspaceOut = ptspace;
				if (distx < 0.1)
				{
					ptspaceOut = 0;
				}
				else if (distx + height > tempPanel.Length - 0.1)
				{
					ptspace = 0;
				}
			}

			// Working copies, so the inner-slot shrink changes the drawn size while height and
			// distx still drive the end tests.
			double height_last = height;
			double spacex = distx;
			if (styleEnum == MachineStyleEnum.LLDInnerSlot)
			{
				// The inner slot needs a blind cut and an InnerSlotWidth above 0 that stays below
				// both the depth and half the length; otherwise nothing is drawn for this style.
				if (!tempParam.CutThrough && tempParam.InnerSlotWidth > 0 && tempParam.InnerSlotWidth < depth && tempParam.InnerSlotWidth < height * 0.5)
				{
					cleanSpaceSum = 0;

					if (tempParam.InnerSlotWidth > 0)
					{
						// Every side not on a panel end moves in by InnerSlotWidth. With distx 50,
						// height 200 and width 10 in the middle case: spacex 60 and height_last
						// 180. Starting at the panel end, only the far side moves (height_last
						// 190, spacex 0). Reaching the far end, only the start side moves (spacex
						// 60, height_last 190). Depth loses 10 in every case.
						if (distx < 0.1)
						{
							height_last -= tempParam.InnerSlotWidth;
							depth -= tempParam.InnerSlotWidth;
						}
						else if (distx + height > tempPanel.Length - 0.1)
						{
							height_last -= tempParam.InnerSlotWidth;
							spacex = spacex + tempParam.InnerSlotWidth;
							depth -= tempParam.InnerSlotWidth;
						}
						else
						{
							height_last -= (tempParam.InnerSlotWidth * 2);
							spacex = spacex + tempParam.InnerSlotWidth;
							depth -= tempParam.InnerSlotWidth;
						}
						// Radii shrink by the same width; a result at or below 0 counts as no arc
						// in the tests below.
						if (ptspace > 0)
							ptspace -= tempParam.InnerSlotWidth;
						if (ptspaceOut > 0)
							ptspaceOut -= tempParam.InnerSlotWidth;
					}
				}
				else
				{
					return new List<LwPolylineVertex>();
				}
			}
			else if (handleVertexType != HandleViewType.Top3D)
			{
				// Views other than Top3D ask GetSideSlotInfo for an extra side slot. Item1 becomes
				// cleanSpaceSum and lowers the outline's open side to backmaxy - cleanSpaceSum.
				// When Item1 is positive, its four vertices are kept for Left3D to wrap around the
				// outline.
				Tuple<double, LwPolylineVertex, LwPolylineVertex, LwPolylineVertex, LwPolylineVertex> lwVertexInfo = GetSideSlotInfo(tempPanel,tempParam,styleEnum,handleVertexType);
				cleanSpaceSum = lwVertexInfo.Item1;
				if (cleanSpaceSum > 0)
				{
					verLeft = lwVertexInfo.Item2;
					verLeftAdd = lwVertexInfo.Item3;
					verRight = lwVertexInfo.Item4;
					verRightAdd = lwVertexInfo.Item5;
				}
			}

			// With no usable radius the outline is a four-corner rectangle, measured from MinX for
			// plnTRight and mirrored from MaxX for plnTLeft. Any other ArrowFace leaves the four
			// default-constructed vertices.
			if (ptspace <= 0 && ptspaceOut <= 0)
			{
				LwPolylineVertex leftPanleLine = new LwPolylineVertex();
				LwPolylineVertex leftPanleLine1 = new LwPolylineVertex();
				LwPolylineVertex rightPanleLine = new LwPolylineVertex();
				LwPolylineVertex rightPanleLine1 = new LwPolylineVertex();
				//矩形孔生成
				if (tempParam.ArrowFace == OperatePlaneFlags.plnTRight)
				{
					// MinX 0, spacex 100, height_last 200, avoidDist 0, backmaxy 600 and depth 30
					// give (300,600), (300,570), (100,570), (100,600).
					leftPanleLine = new LwPolylineVertex(miny + spacex + height_last - avoidDist, backmaxy - cleanSpaceSum);
					leftPanleLine1 = new LwPolylineVertex(miny + spacex + height_last - avoidDist, backmaxy - depth);
					rightPanleLine = new LwPolylineVertex(miny + spacex + avoidDist, backmaxy - depth);
					rightPanleLine1 = new LwPolylineVertex(miny + spacex + avoidDist, backmaxy - cleanSpaceSum);
				}
				else if (tempParam.ArrowFace == OperatePlaneFlags.plnTLeft)
				{
					leftPanleLine = new LwPolylineVertex(maxy - spacex - avoidDist, backmaxy - cleanSpaceSum);
					leftPanleLine1 = new LwPolylineVertex(maxy - spacex - avoidDist, backmaxy - depth);
					rightPanleLine = new LwPolylineVertex(maxy - spacex - height_last + avoidDist, backmaxy - depth);
					rightPanleLine1 = new LwPolylineVertex(maxy - spacex - height_last + avoidDist, backmaxy - cleanSpaceSum);
				}
				// Top3D is closed by repeating the first corner as a new vertex.
				if (handleVertexType == HandleViewType.Top3D)
				{
					lwPolylineVertices.Add(leftPanleLine);
					lwPolylineVertices.Add(leftPanleLine1);
					lwPolylineVertices.Add(rightPanleLine);
					lwPolylineVertices.Add(rightPanleLine1);
					lwPolylineVertices.Add(new LwPolylineVertex(leftPanleLine.Position.X, leftPanleLine.Position.Y));
				}
				else if (handleVertexType == HandleViewType.Left3D)
				{
					// With a side slot, the loop starts and ends on that slot's vertices, so it
					// runs through both slots before closing.
					if (cleanSpaceSum > 0)
					{
						lwPolylineVertices.Add(verLeft);
						lwPolylineVertices.Add(verLeftAdd);
						lwPolylineVertices.Add(leftPanleLine);
						lwPolylineVertices.Add(leftPanleLine1);
						lwPolylineVertices.Add(rightPanleLine);
						lwPolylineVertices.Add(rightPanleLine1);
						lwPolylineVertices.Add(verRightAdd);
						lwPolylineVertices.Add(verRight);
						lwPolylineVertices.Add(new LwPolylineVertex(verLeft.Position.X, verLeft.Position.Y));
					}
					else
					{
						lwPolylineVertices.Add(leftPanleLine);
						lwPolylineVertices.Add(leftPanleLine1);
						lwPolylineVertices.Add(rightPanleLine);
						lwPolylineVertices.Add(rightPanleLine1);
						lwPolylineVertices.Add(new LwPolylineVertex(leftPanleLine.Position.X, leftPanleLine.Position.Y));
					}
				}
				else if (handleVertexType == HandleViewType.front)
				{
					//梃子只有一边和钣金相连时不加工
					if (spacex >= 0.1 || height_last != tempPanel.Length)
					{
						// The front view is an open path that drops the side lying on a panel end.
						// For plnTRight starting at the end, rightPanleLine1 is left out, so the
						// segment along x = miny + spacex never forms. A slot away from both ends
						// keeps all four corners but is not closed. Nothing is produced when the
						// slot starts at the end and its length exactly equals the panel length.
						if (spacex < 0.1)
						{
							if (tempParam.ArrowFace == OperatePlaneFlags.plnTRight)
							{
								lwPolylineVertices.Add(leftPanleLine);
								lwPolylineVertices.Add(leftPanleLine1);
								lwPolylineVertices.Add(rightPanleLine);
							}
							else if (tempParam.ArrowFace == OperatePlaneFlags.plnTLeft)
							{
								lwPolylineVertices.Add(leftPanleLine1);
								lwPolylineVertices.Add(rightPanleLine);
								lwPolylineVertices.Add(rightPanleLine1);
							}
						}
						else if (spacex + height_last > tempPanel.Length - 0.1)
						{
							if (tempParam.ArrowFace == OperatePlaneFlags.plnTRight)
							{
								lwPolylineVertices.Add(leftPanleLine1);
								lwPolylineVertices.Add(rightPanleLine);
								lwPolylineVertices.Add(rightPanleLine1);
							}
							else if (tempParam.ArrowFace == OperatePlaneFlags.plnTLeft)
							{
								lwPolylineVertices.Add(leftPanleLine);
								lwPolylineVertices.Add(leftPanleLine1);
								lwPolylineVertices.Add(rightPanleLine);
							}
						}
						else
						{
							lwPolylineVertices.Add(leftPanleLine);
							lwPolylineVertices.Add(leftPanleLine1);
							lwPolylineVertices.Add(rightPanleLine);
							lwPolylineVertices.Add(rightPanleLine1);
						}
					}
				}
				else if (handleVertexType == HandleViewType.Right3D)
				{
					// Right3D yields only the two mouth corners, each inset by the tool radius;
					// the side-tool builders require exactly these two points.
					lwPolylineVertices.Add(leftPanleLine);
					lwPolylineVertices.Add(rightPanleLine1);
				}
			}
			else
			{
				// 矩形生成（里面斜角）
				LwPolylineVertex line1, line2, line3, line4, line5, line6;
				// Six vertices, where line2/line3 chamfer one bottom corner and line4/line5 the
				// other, each leg as long as its radius. For plnTRight, MinX 0, spacex 100,
				// height_last 200, depth 30, backmaxy 600 and both radii 10 give (300,600),
				// (300,580), (290,570), (110,570), (100,580), (100,600).
				line1 = new LwPolylineVertex();
				line2 = new LwPolylineVertex();
				line3 = new LwPolylineVertex();
				line4 = new LwPolylineVertex();
				line5 = new LwPolylineVertex();
				line6 = new LwPolylineVertex();
				if (tempParam.ArrowFace == OperatePlaneFlags.plnTRight)
				{
					// 正向加工
					line1 = new LwPolylineVertex(miny + spacex + height_last, backmaxy - cleanSpaceSum);
					line2 = new LwPolylineVertex(miny + spacex + height_last, backmaxy - depth + ptspace);
					line3 = new LwPolylineVertex(miny + spacex + height_last - ptspace, backmaxy - depth);
					line4 = new LwPolylineVertex(miny + spacex + ptspaceOut, backmaxy - depth);
					line5 = new LwPolylineVertex(miny + spacex, backmaxy - depth + ptspaceOut);
					line6 = new LwPolylineVertex(miny + spacex, backmaxy - cleanSpaceSum);
				}
				else if (tempParam.ArrowFace == OperatePlaneFlags.plnTLeft)
				{
					// 反向加工
					line1 = new LwPolylineVertex(maxy - spacex, backmaxy - cleanSpaceSum);
					// For plnTLeft the far end lies toward MinX, so ptspace now shapes line4/line5
					// and ptspaceOut shapes line2/line3.
					line2 = new LwPolylineVertex(maxy - spacex, backmaxy - depth + ptspaceOut);
					line3 = new LwPolylineVertex(maxy - spacex - ptspaceOut, backmaxy - depth);
					line4 = new LwPolylineVertex(maxy - spacex - height_last + ptspace, backmaxy - depth);
					line5 = new LwPolylineVertex(maxy - spacex - height_last, backmaxy - depth + ptspace);
					line6 = new LwPolylineVertex(maxy - spacex - height_last, backmaxy - cleanSpaceSum);
				}
				// Top3D closes the hexagon by repeating line1.
				if (handleVertexType == HandleViewType.Top3D)
				{
					lwPolylineVertices.Add(line1);
					lwPolylineVertices.Add(line2);
					lwPolylineVertices.Add(line3);
					lwPolylineVertices.Add(line4);
					lwPolylineVertices.Add(line5);
					lwPolylineVertices.Add(line6);
					lwPolylineVertices.Add(new LwPolylineVertex(line1.Position.X, line1.Position.Y));
				}
				else if (handleVertexType == HandleViewType.Left3D)
				{
					if (cleanSpaceSum > 0)
					{
						lwPolylineVertices.Add(verLeft);
						lwPolylineVertices.Add(verLeftAdd);
						lwPolylineVertices.Add(line1);
						lwPolylineVertices.Add(line2);
						lwPolylineVertices.Add(line3);
						lwPolylineVertices.Add(line4);
						lwPolylineVertices.Add(line5);
						lwPolylineVertices.Add(line6);
						lwPolylineVertices.Add(verRightAdd);
						lwPolylineVertices.Add(verRight);
						lwPolylineVertices.Add(new LwPolylineVertex(verLeft.Position.X, verLeft.Position.Y));
					}
					else
					{
						lwPolylineVertices.Add(line1);
						lwPolylineVertices.Add(line2);
						lwPolylineVertices.Add(line3);
						lwPolylineVertices.Add(line4);
						lwPolylineVertices.Add(line5);
						lwPolylineVertices.Add(line6);
						lwPolylineVertices.Add(new LwPolylineVertex(line1.Position.X, line1.Position.Y));
					}
				}
				else if (handleVertexType == HandleViewType.front)
				{
					//梃子只有一边和钣金相连时不加工
					if (spacex >= 0.1 || height_last != tempPanel.Length)
					{
						// Same open-end rule as the rectangle: line6 or line1, whichever sits on
						// the panel end, is left out.
						if (spacex < 0.1)
						{
							if (tempParam.ArrowFace == OperatePlaneFlags.plnTRight)
							{
								lwPolylineVertices.Add(line1);
								lwPolylineVertices.Add(line2);
								lwPolylineVertices.Add(line3);
								lwPolylineVertices.Add(line4);
								lwPolylineVertices.Add(line5);
							}
							else if (tempParam.ArrowFace == OperatePlaneFlags.plnTLeft)
							{
								lwPolylineVertices.Add(line2);
								lwPolylineVertices.Add(line3);
								lwPolylineVertices.Add(line4);
								lwPolylineVertices.Add(line5);
								lwPolylineVertices.Add(line6);
							}
						}
						else if (spacex + height_last > tempPanel.Length - 0.1)
						{
							if (tempParam.ArrowFace == OperatePlaneFlags.plnTRight)
							{
								lwPolylineVertices.Add(line2);
								lwPolylineVertices.Add(line3);
								lwPolylineVertices.Add(line4);
								lwPolylineVertices.Add(line5);
								lwPolylineVertices.Add(line6);
							}
							else if (tempParam.ArrowFace == OperatePlaneFlags.plnTLeft)
							{
								lwPolylineVertices.Add(line1);
								lwPolylineVertices.Add(line2);
								lwPolylineVertices.Add(line3);
								lwPolylineVertices.Add(line4);
								lwPolylineVertices.Add(line5);
							}
						}
						else
						{
							lwPolylineVertices.Add(line1);
							lwPolylineVertices.Add(line2);
							lwPolylineVertices.Add(line3);
							lwPolylineVertices.Add(line4);
							lwPolylineVertices.Add(line5);
							lwPolylineVertices.Add(line6);
						}
					}
				}
				// A positive inner radius adds arc vertices at that corner through
				// CMathHelper.ChangeRCornerToVertexes. The call is anchored at the corner's first
				// vertex in list order: line2 for plnTRight, line4 for plnTLeft. Both calls pass
				// CornerDirection.LowerLeft.
				if (ptspace > 0)
				{
					//添加内侧圆弧的点
					if (tempParam.ArrowFace == OperatePlaneFlags.plnTRight)
					{
						CMathHelper.ChangeRCornerToVertexes(lwPolylineVertices, line2, ptspace, CornerDirection.LowerLeft);
					}
					else if (tempParam.ArrowFace == OperatePlaneFlags.plnTLeft)
					{
						CMathHelper.ChangeRCornerToVertexes(lwPolylineVertices, line4, ptspace, CornerDirection.LowerLeft);
					}

				}
				else//删除里面那个点
				{
					// With a zero inner radius the chamfer legs vanish: line3 lands on line2 for
					// plnTRight, and line4 on line5 for plnTLeft, so the duplicate is removed.
					if (tempParam.ArrowFace == OperatePlaneFlags.plnTRight)
					{
						lwPolylineVertices.Remove(line3);
					}
					else if (tempParam.ArrowFace == OperatePlaneFlags.plnTLeft)
					{
						lwPolylineVertices.Remove(line4);
					}

				}
				// The outer corner is handled after the inner one, anchored at line4 for plnTRight
				// and line2 for plnTLeft.
				if (ptspaceOut > 0)
				{
					//添加外侧圆弧的点
					if (tempParam.ArrowFace == OperatePlaneFlags.plnTRight)
					{
						CMathHelper.ChangeRCornerToVertexes(lwPolylineVertices, line4, ptspaceOut, CornerDirection.LowerLeft);
					}
					else if (tempParam.ArrowFace == OperatePlaneFlags.plnTLeft)
					{
						CMathHelper.ChangeRCornerToVertexes(lwPolylineVertices, line2, ptspaceOut, CornerDirection.LowerLeft);
					}
				}
				else//删除外面那个点
				{
					// With a zero outer radius, line4 duplicates line5 for plnTRight and line3
					// duplicates line2 for plnTLeft, so that duplicate goes.
					if (tempParam.ArrowFace == OperatePlaneFlags.plnTRight)
					{
						lwPolylineVertices.Remove(line4);
					}
					else if (tempParam.ArrowFace == OperatePlaneFlags.plnTLeft)
					{
						lwPolylineVertices.Remove(line3);
					}
				}
			}
			return lwPolylineVertices;
		}

		/// <summary>
		/// Bottom-face path for the XJxk160 styles. The front outline is extended, compensated by
		/// the tool radius and trimmed to the panel, then layered by GetMachingSpeedPointInLevel
		/// with no pocket rings.
		/// </summary>
		private List<MachiningSpeedPoint> GetSpeedPointsClearEdge()
		{
			// The XJxk160Hand12 front view is requested for both XJxk160 styles.
			Tuple<PanelSimpleForRotate, List<LwPolylineVertex>, CDoorHandleParam> handleInfo = base.GetVertexesFromParam(true, MachineStyleEnum.XJxk160Hand12, HandleViewType.front);
			List<Vector3> list = GeoMapHelper.LwPolylineToPolyline(handleInfo.Item2, false, true);
			PanelSimpleForRotate panel = handleInfo.Item1;
			CDoorHandleParam camParam = handleInfo.Item3;
			double panelheight = panel.Thickness;
			double panelMaxX = panel.MaxX;
			double panelMinX = panel.MinX;
			double panelMaxY = panel.MaxY;
			double panelMinY = panel.MinY;
			double panelLength = panel.Length;
			double panelWidth = panel.Width;
			// The outline is made anticlockwise so the fixed right-side compensation below offsets
			// it the same way whatever order the vertices arrived in.
			if (!GeoMathUtil.IsPolygonAntiClockWise(list))
			{
				list.Reverse();
			}
			double diam = handleTool.Diameter;
			double diamrad = diam * 0.5;
			double height = diam;
			double feedrate = handleTool.Number;
			double safety_dist = handleTool.SafeDist;
			double len = camParam.Depth;
			OperatePlaneFlags locatePlatenFace = camParam.Direction;
			OperatePlaneFlags currentPlane = camParam.CurFace;
			OperatePlaneFlags handleFace = camParam.ArrowFace;
			// A through cut goes past the far face: thickness 18 with AdditionalDepthDoorHandle 1
			// gives a depth of 19.
			if (camParam.CutThrough)
			{
				len = panelheight + paramStation.AdditionalDepthDoorHandle;
			}
			List<MachiningSpeedPoint> machinePositions = new List<MachiningSpeedPoint>();
			NceCrcApi.crc_t etCrc = NceCrcApi.crc_t.right;
			// height, clearAvoidDist plus the radius, is how far the ends are moved out later. The
			// outline is extended by clearAvoidDist in two calls, with modes 1 and 2, before
			// compensation.
			double clearAvoidDist = CommonHelper.GetSideAvoidDistance(handleTool, paramStation);
			height = clearAvoidDist + diamrad;
			DeviceHelper.GetExtendMillingVertexByDistance(list, clearAvoidDist, diam, panelMaxX, panelMinX, panelMaxY, panelMinY, 1, false);
			DeviceHelper.GetExtendMillingVertexByDistance(list, clearAvoidDist, diam, panelMaxX, panelMinX, panelMaxY, panelMinY, 2, false);
			// Offsets the extended path by half the diameter to the right of travel, giving
			// tool-centre points.
			List<Vector3> machinPosList = GeoMathUtil.PoylinePtVsDoCrc(list, etCrc, diam / 2.0, NceCrcApi.insert_t.left, false);
			Dictionary<OperatePlaneFlags, double> cutTipsRadDic = new Dictionary<OperatePlaneFlags, double>();
			// Only the plnNon key is set, so a single tolerance of radius plus clearAvoidDist
			// applies on every side when points are trimmed to the panel range.
			cutTipsRadDic.Add(OperatePlaneFlags.plnNon, diam * 0.5 + clearAvoidDist);
			List<Vector3> list2 = HandlesCommonUtil.GetPointsInPanelRange(machinPosList, panelMaxX, panelMinX, panelMaxY, panelMinY, cutTipsRadDic, diamrad);
			Vector3 clearAddV = ((currentPlane != OperatePlaneFlags.plnFNon) ? new Vector3(0.0, 0.0, len) : new Vector3(0.0, 0.0, panelheight - len));
			Vector3 forwardAddV = ((currentPlane != OperatePlaneFlags.plnFNon) ? new Vector3(0.0, 0.0, -handleTool.SafeDist) : new Vector3(0.0, 0.0, panelheight + handleTool.SafeDist));
			// Layers the trimmed path down to len, with an empty ring list. Index 0 below needs at
			// least one returned point.
			machinePositions = HandlesCommonUtil.GetMachingSpeedPointInLevel(base.doorhandleBase, camParam, base.paramStation, list2, new List<List<Vector3>>(), currentPlane, len, panel, handleTool);
			Vector3 startP = machinePositions[0].Point;
			Vector3 endP = machinePositions[machinePositions.Count - 1].Point;
			// Both ends are moved to a safe position height away from the panel bounds. The start
			// is inserted only when it is more than 0.1 from the first point; the end is always
			// appended.
			endP = CommonPosUtil.GetSafePositionForFeedBackTool(endP, panelMaxX, panelMinX, panelMaxY, panelMinY, height);
			startP = CommonPosUtil.GetSafePositionForFeedBackTool(startP, panelMaxX, panelMinX, panelMaxY, panelMinY, height);
			if (!machinePositions[0].Point.Equals(startP, 0.1))
			{
				machinePositions.Insert(0, new MachiningSpeedPoint(startP, SpeedType.maxSpeed, false, 0.0));
			}
			machinePositions.Add(new MachiningSpeedPoint(endP, SpeedType.maxSpeed, false, 0.0));
			// Points were built with the handle on the top side; any other direction rotates them
			// about the panel by the angle RotateCommon derives from plnTTop to that direction.
			if (camParamSource.Direction != OperatePlaneFlags.plnTTop)
			{
				int rotaValue = RotateCommon.GetRangleFromDirection(OperatePlaneFlags.plnTTop, camParamSource.Direction);
				machinePositions = RotateCommon.GetRotateAngleForMachinePoints(rotaValue, panel, machinePositions).Item2;
			}
			return machinePositions;
		}

		/// <summary>
		/// Side-tool path for the XJxk160 styles: the two-point Right3D mouth line becomes a
		/// vertical loop in X/Z, copied for each pass and shifted along -Y.
		/// </summary>
		private List<MachiningSpeedPoint> GetSpeedPointsClearEdgeInSideTool()
		{
			Tuple<PanelSimpleForRotate, List<LwPolylineVertex>, CDoorHandleParam> handleInfo = base.GetVertexesFromParam(true, MachineStyleEnum.XJxk160Hand12, HandleViewType.Right3D);
			List<LwPolylineVertex> recDoor = handleInfo.Item2;
			PanelSimpleForRotate panel = handleInfo.Item1;
			CDoorHandleParam camParam = handleInfo.Item3;
			double panelheight = panel.Thickness;
			double panelMaxX = panel.MaxX;
			double panelMinX = panel.MinX;
			double panelMaxY = panel.MaxY;
			double panelMinY = panel.MinY;
			double diamrad = handleTool.Diameter * 0.5;
			double tooldiam = handleTool.Diameter;
			// Points within the tool radius plus 5E-05 of an X edge are pushed onto that edge so
			// the stroke runs fully out of the panel. With MaxX 800 and diameter 10, any X above
			// 794.99995 becomes 800.
			for (int k = 0; k < recDoor.Count; k++)
			{
				if (recDoor[k].Position.X > panelMaxX - diamrad - 5E-05)
				{
					recDoor[k] = new LwPolylineVertex(panelMaxX, recDoor[k].Position.Y);
				}
				else if (recDoor[k].Position.X < panelMinX + diamrad + 5E-05)
				{
					recDoor[k] = new LwPolylineVertex(panelMinX, recDoor[k].Position.Y);
				}
			}
			List<Vector3> list = GeoMapHelper.LwPolylineToPolyline(recDoor, false, true);
			// The mouth line must convert to exactly two points; anything else raises a
			// CamException.
			if (list.Count != 2)
			{
				throw new CamException(Localizer.LS("netG.CamException", "捕捉到Cam异常！") + "\r\n" + "DoorHandle InnerA Error", string.Empty);
			}
			double cutlenfeedx = CommonPosUtil.GetCutLengthForDiameter(handleTool.Diameter, paramStation.SlotToolSpacing);
			List<Vector3> machinePositionsLast = new List<Vector3>();
			double depthreal = camParam.Depth;
			double realw = camParam.Width;
			// From plnFNon, the lowest centre height is thickness - depth + radius. Thickness 18,
			// depth 10 and diameter 6 give 11, and a full-depth slot uses 0. Nothing is built
			// unless that height is below the top face.
			if (camParam.CurFace == OperatePlaneFlags.plnFNon)
			{
				double EndcoorZ = panelheight - depthreal + handleTool.Diameter * 0.5;
				if (GeoMathUtil.IsDoubleInPointEqual(depthreal, panelheight))
				{
					EndcoorZ = 0.0;
				}
				if (EndcoorZ < panelheight)
				{
					// Top points at thickness + radius, then the reversed points at EndcoorZ, give
					// [A21, B21, B11, A11]. Moving the first entry to the end gives [B21, B11,
					// A11, A21].
					list.ForEach(delegate(Vector3 p)
					{
						machinePositionsLast.Add(new Vector3(p.X, p.Y, panelheight + handleTool.Diameter * 0.5));
					});
					list.Reverse();
					list.ForEach(delegate(Vector3 p)
					{
						machinePositionsLast.Add(new Vector3(p.X, p.Y, EndcoorZ));
					});
					machinePositionsLast.Add(machinePositionsLast[0]);
					machinePositionsLast.RemoveAt(0);
				}
			}
			else if (camParam.CurFace == OperatePlaneFlags.plnFEff)
			{
				// From plnFEff the centre runs from -radius up to depth - radius, or to the
				// thickness at full depth. Depth 10 and diameter 6 give -3 to 7, and the loop is
				// built the same way.
				double EndMaxcoorZ = depthreal - tooldiam * 0.5;
				if (GeoMathUtil.IsDoubleInPointEqual(depthreal, panelheight))
				{
					EndMaxcoorZ = panelheight;
				}
				if (EndMaxcoorZ > 0)
				{
					list.ForEach(delegate(Vector3 p)
					{
						machinePositionsLast.Add(new Vector3(p.X, p.Y, -tooldiam * 0.5));
					});
					list.Reverse();
					list.ForEach(delegate(Vector3 p)
					{
						machinePositionsLast.Add(new Vector3(p.X, p.Y, EndMaxcoorZ));
					});
					machinePositionsLast.Add(machinePositionsLast[0]);
					machinePositionsLast.RemoveAt(0);
				}
			}
			List<Vector3> pathPoints = new List<Vector3>();
			// For corners P0..P3 the path is P0, P1, P0, P3, P2, P1, P0: down and back up at one
			// end, across the top, down the far side, back along the bottom and up. With no
			// corners the path is empty.
			if (machinePositionsLast.Count == 4)
			{
				pathPoints.Add(machinePositionsLast[0]);
				pathPoints.Add(machinePositionsLast[1]);
				pathPoints.Add(machinePositionsLast[0]);
				pathPoints.Add(machinePositionsLast[3]);
				pathPoints.Add(machinePositionsLast[2]);
				pathPoints.Add(machinePositionsLast[1]);
				pathPoints.Add(machinePositionsLast[0]);
			}
			else
			{
				pathPoints.AddRange(machinePositionsLast);
			}
			// Any positive step from GetCutDepthForTool is replaced by 10000, so whileCount is
			// ceil(Width / 10000). That gives one pass for any width up to 10000, shifted by
			// -Width in Y.
			double allzfeedval = CommonPosUtil.GetCutDepthForTool(handleTool, paramStation, true, false);
			if (allzfeedval > 0)
			{
				allzfeedval = 10000;
			}
			double addDepthCount1 = 0.0;
			Vector3 cuttDepthval = new Vector3(0.0);
			int whileCount = (int)Math.Ceiling(realw / allzfeedval);
			List<MachiningSpeedPoint> machinePositions = new List<MachiningSpeedPoint>();
			for (int i = 0; i < whileCount; i++)
			{
				addDepthCount1 += allzfeedval;
				if (addDepthCount1 > realw)
				{
					addDepthCount1 = realw;
				}
				cuttDepthval.Y = -addDepthCount1;
				Vector3 lastP = Vector3.NaN;
				// From the second pass on, a retract to a safe point beside the last point comes
				// before the next copy of the path.
				if (machinePositions.Count > 0)
				{
					lastP = machinePositions[machinePositions.Count - 1].Point;
				}
				if (!Vector3.IsNaN(lastP))
				{
					Vector3 safeVector = CommonPosUtil.GetSafePositionForFeedBackTool(lastP, panelMaxX, panelMinX, panelMaxY, panelMinY, handleTool.SafeDist);
					machinePositions.Add(new MachiningSpeedPoint(safeVector, SpeedType.feedSpeed, false, handleTool.MachingSpeed));
				}
				pathPoints.ForEach(delegate(Vector3 p)
				{
					machinePositions.Add(new MachiningSpeedPoint(p + cuttDepthval, SpeedType.feedSpeed, false, handleTool.MachingSpeed));
				});
			}
			// At least one pass must have produced points for these indexes to exist. The safe
			// start and end are added only when they differ from the path ends.
			Vector3 machineStartP = machinePositions[0].Point;
			Vector3 machineEndP = machinePositions[machinePositions.Count - 1].Point;
			Vector3 addStartP = CommonPosUtil.GetSafePositionForFeedBackTool(machineStartP, panelMaxX, panelMinX, panelMaxY, panelMinY, handleTool.SafeDist);
			if (!Vector3.Equals(addStartP, machineStartP))
			{
				machinePositions.Insert(0, new MachiningSpeedPoint(addStartP, SpeedType.feedSpeed, false, handleTool.FeedSpeed));
			}
			Vector3 addendP = CommonPosUtil.GetSafePositionForFeedBackTool(machineEndP, panelMaxX, panelMinX, panelMaxY, panelMinY, handleTool.SafeDist);
			if (!Vector3.Equals(addendP, machineEndP))
			{
				machinePositions.Add(new MachiningSpeedPoint(addendP, SpeedType.feedSpeed, false, handleTool.FeedSpeed));
			}
			if (camParamSource.Direction != OperatePlaneFlags.plnTTop)
			{
				int rotaValue = RotateCommon.GetRangleFromDirection(OperatePlaneFlags.plnTTop, camParamSource.Direction);
				machinePositions = RotateCommon.GetRotateAngleForMachinePoints(rotaValue, panel, machinePositions).Item2;
			}
			return machinePositions;
		}

		/// <summary>
		/// Bottom-face path for LLD, Nike and the other styles. It takes the compensated front
		/// outline, adds optional offset rings to clear the pocket, layers it, adds safe ends and
		/// an optional narrow cut, then rotates.
		/// </summary>
		private List<MachiningSpeedPoint> GetSpeedPoints()
		{
			Tuple<PanelSimpleForRotate, List<LwPolylineVertex>, CDoorHandleParam> handleInfo = base.GetVertexesFromParam(true, MachineStyleEnum.LLD, HandleViewType.front);
			PanelSimpleForRotate panel = handleInfo.Item1;
			CDoorHandleParam camParam = handleInfo.Item3;
			List<LwPolylineVertex> recDoor = handleInfo.Item2;
			double panelheight = panel.Thickness;
			double panelMaxX = panel.MaxX;
			double panelMinX = panel.MinX;
			double panelMaxY = panel.MaxY;
			double panelMinY = panel.MinY;
			double panelLength = panel.Length;
			double panelWidth = panel.Width;
			double handleLength = ParamToDoorHandle.GetSpecialLength(camParam, panelLength, panelWidth);
			double distX = GetSpecialDistanceX(camParam, panelLength, panelWidth);
			List<Vector3> list = GeoMapHelper.LwPolylineToPolyline(recDoor, false, true);
			if (!GeoMathUtil.IsPolygonAntiClockWise(list))
			{
				list.Reverse();
			}
			double diam = handleTool.Diameter;
			double diamrad = diam * 0.5;
			double height = diam;
			double len = camParam.Depth;
			if (camParam.CutThrough)
			{
				len = panelheight + paramStation.AdditionalDepthDoorHandle;
			}
			OperatePlaneFlags locatePlatenFace = camParam.Direction;
			OperatePlaneFlags currentPlane = camParam.CurFace;
			double rangeMaxX = panelMaxX;
			double rangeMinX = panelMinX;
			double rangeMaxY = panelMaxY;
			double rangeMinY = panelMinY;
			// A bolt offset lowers the Y range used for trimming, ring tests and safe ends; the
			// extension calls still use the full panel bounds.
			if (camParam.SourceType == CamObjectType.HandleAndBolt && camParam.OffsetDistance > 0)
			{
				rangeMaxY -= camParam.OffsetDistance;
			}
			List<MachiningSpeedPoint> machinePositions = new List<MachiningSpeedPoint>();
			NceCrcApi.crc_t etCrc = NceCrcApi.crc_t.right;
			double clearAvoidDist = CommonHelper.GetSideAvoidDistance(handleTool, paramStation);
			height = clearAvoidDist + diamrad;
			DeviceHelper.GetExtendMillingVertexByDistance(list, clearAvoidDist, diam, panelMaxX, panelMinX, panelMaxY, panelMinY, 1, true);
			DeviceHelper.GetExtendMillingVertexByDistance(list, clearAvoidDist, diam, panelMaxX, panelMinX, panelMaxY, panelMinY, 2, true);
			// The ring step comes from GetCutLengthForDiameter and is lowered to
			// HandleToolMaxFeedLength when that is positive and smaller: 8 and 6 give 6.
			double cutlenfeedx = CommonPosUtil.GetCutLengthForDiameter(diam, paramStation.SlotToolSpacing);
			if (paramStation.HandleToolMaxFeedLength > 0 && paramStation.HandleToolMaxFeedLength < cutlenfeedx)
			{
				cutlenfeedx = paramStation.HandleToolMaxFeedLength;
			}
			List<List<Vector3>> innerPathList = new List<List<Vector3>>();
			List<Vector3> machinPosList = GeoMathUtil.PoylinePtVsDoCrc(list, etCrc, diam / 2.0, NceCrcApi.insert_t.left, false);
			List<Vector3> offsetList = machinPosList;
			// sideFaces starts with the direction face. When the slot reaches a panel end, the
			// open end's face is added for the narrow cut: the face opposite ArrowFace at the
			// start end, ArrowFace itself at the far end. Nothing is added when the slot starts at
			// the end, spans the full length and the direction is plnTTop.
			List<OperatePlaneFlags> sideFaces = new List<OperatePlaneFlags>();
			sideFaces.Add(camParam.Direction);
			if (distX >= 0.1 || handleLength != panelLength || camParam.Direction != OperatePlaneFlags.plnTTop)
			{
				if (distX < 0.1)
				{
					if (camParam.ArrowFace == OperatePlaneFlags.plnTLeft)
					{
						sideFaces.Add(OperatePlaneFlags.plnTRight);
					}
					else if (camParam.ArrowFace == OperatePlaneFlags.plnTRight)
					{
						sideFaces.Add(OperatePlaneFlags.plnTLeft);
					}
				}
				else if (distX + handleLength > panelLength - 0.1)
				{
					sideFaces.Add(camParam.ArrowFace);
				}
			}
			Dictionary<OperatePlaneFlags, double> innerRadDic = new Dictionary<OperatePlaneFlags, double>();
			Dictionary<OperatePlaneFlags, double> cutTipsRadDic = new Dictionary<OperatePlaneFlags, double>();
			cutTipsRadDic.Add(OperatePlaneFlags.plnNon, clearAvoidDist + diamrad);
			double innerSpace = diam * 0.5;
			double cutDepth = len;
			double narrowOffset = 0.0;
			List<Tuple<List<Vector3>, List<Vector3>, List<Vector3>>> rangeTuples = null;
			// More than one compensated point is a real outline. A single point is handled as a
			// straight line in the else branch.
			if (offsetList.Count > 1)
			{
				if (!camParam.CutThrough)
				{
					// Clear edge without a prior narrow cut fills rangeTuples and narrowOffset.
					// The rings then need only radius - narrowOffset of clearance, so diameter 10
					// and offset 2 give innerSpace 3.
					if (camParam.NeedClearEdge == 1 && HasCutNarrowWidth == 0)
					{
						List<Vector3> rangePoints = HandlesCommonUtil.GetPointsInPanelRange(machinPosList, panelMaxX, panelMinX, panelMaxY, panelMinY, cutTipsRadDic, diamrad);
						rangeTuples = HandlesCommonUtil.GetRangeListTuple(camParam, handleTool, paramStation, rangePoints, panel, camParam.Direction, ref narrowOffset);
						innerSpace = diamrad - narrowOffset;
					}
					// Rings are made only for MachingType 0 or a depth at least 5E-05 short of the
					// thickness, and only while remainDist (side distance plus innerSpace) stays
					// positive.
					if (camParam.MachingType == 0 || cutDepth < panelheight - 5E-05)
					{
						double sideDist = DeviceHelper.GetDistanceToSideMax(offsetList, locatePlatenFace, rangeMaxX, rangeMinX, rangeMaxY, rangeMinY);
						double remainDist = sideDist + innerSpace;
						if (remainDist > 0)
						{
							// Up to 100 rings. After a narrow cut the count is ceil((Width -
							// HasCutNarrowWidth) / step - 1), so Width 30, a 10 cut and step 6
							// give ceil(2.33) = 3.
							int trycount = 100;
							if (HasCutNarrowWidth > 0)
							{
								trycount = (int)Math.Ceiling((camParam.Width - HasCutNarrowWidth) / cutlenfeedx - 1.0);
							}
							bool crcFailed = false;
							List<Vector3> crcPoints = new List<Vector3>();
							cutTipsRadDic.Clear();
							innerRadDic.Clear();
							cutTipsRadDic.Add(OperatePlaneFlags.plnNon, clearAvoidDist + diamrad);
							innerRadDic.Add(OperatePlaneFlags.plnNon, innerSpace);
							while (trycount > 0 && offsetList.Count > 2 && sideDist > 0)
							{
								trycount--;
								crcPoints = new List<Vector3>();
								// Each ring offsets the previous one by the step. If that fails,
								// it retries at half the step and the loop stops after this ring.
								// A result of fewer than two points keeps the previous ring.
								if (!GeoMathUtil.PoylinePtVsDoCrcJudgeException(offsetList, ref crcPoints, etCrc, cutlenfeedx, NceCrcApi.insert_t.left))
								{
									GeoMathUtil.PoylinePtVsDoCrcJudgeException(offsetList, ref crcPoints, etCrc, cutlenfeedx * 0.5, NceCrcApi.insert_t.left);
									crcFailed = true;
								}
								if (crcPoints.Count > 1)
								{
									offsetList = crcPoints;
								}
								sideDist = DeviceHelper.GetDistanceToSideMax(offsetList, locatePlatenFace, rangeMaxX, rangeMinX, rangeMaxY, rangeMinY);
								remainDist = sideDist + innerSpace;
								// A ring is stored only if some of its points still lie in range
								// with innerSpace clearance; those points are then trimmed with
								// the cut-tip radius before storing.
								if (crcPoints.Count > 1 && remainDist > 0 && HandlesCommonUtil.HasPointsInPanelRange(offsetList, rangeMaxX, rangeMinX, rangeMaxY, rangeMinY, innerRadDic, diamrad))
								{
									List<Vector3> levelPoints = HandlesCommonUtil.GetPointsInPanelRange(offsetList, rangeMaxX, rangeMinX, rangeMaxY, rangeMinY, cutTipsRadDic, diamrad);
									if (levelPoints.Count > 0)
									{
										innerPathList.Add(levelPoints);
									}
								}
								if (crcFailed || remainDist < 0)
								{
									break;
								}
							}
						}
					}
				}
				// Both branches trim the outer path to the reduced range with radius plus
				// clearAvoidDist; the broken branch calls GetHandleBrokenLen first.
				if (CommonHelper.GetHandleNeedBroken(camParam, paramStation) == 1 && HasCutNarrowWidth == 0)
				{
					CommonHelper.GetHandleBrokenLen(camParam, handleTool, paramStation, true);
					cutTipsRadDic.Clear();
					cutTipsRadDic.Add(OperatePlaneFlags.plnNon, clearAvoidDist + diamrad);
					machinPosList = HandlesCommonUtil.GetPointsInPanelRange(machinPosList, rangeMaxX, rangeMinX, rangeMaxY, rangeMinY, cutTipsRadDic, diamrad);
				}
				else
				{
					cutTipsRadDic.Clear();
					cutTipsRadDic.Add(OperatePlaneFlags.plnNon, clearAvoidDist + diamrad);
					machinPosList = HandlesCommonUtil.GetPointsInPanelRange(machinPosList, rangeMaxX, rangeMinX, rangeMaxY, rangeMinY, cutTipsRadDic, diamrad);
				}
			}
			else
			{
				machinPosList.Clear();
				// The line path from GetLineMachineFromBack has its Z flattened to 0 and becomes
				// the only inner path, while the outer path stays empty. No points raises the
				// ToolsDiameterBigPositionError exception.
				List<Vector3> linePoints = HandlesCommonUtil.GetLineMachineFromBack(paramStation, offsetList, camParam, diam, clearAvoidDist, panel);
				if (linePoints.Count > 0)
				{
					List<Vector3> flatPoints = new List<Vector3>();
					for (int i = 0; i < linePoints.Count; i++)
					{
						flatPoints.Add(new Vector3(linePoints[i].X, linePoints[i].Y, 0.0));
					}
					innerPathList.Add(flatPoints);
				}
				else
				{
					throw new CamException(Localizer.LS("netG.CamException", "捕捉到Cam异常！") + "\r\n" + "ToolsDiameterBigPositionError", string.Empty);
				}
			}
			// The offset variant passes plnTTop and OffsetDistance so layering works against the
			// lowered edge; otherwise plnNon and 0 are passed.
			if (camParam.SourceType == CamObjectType.HandleAndBolt && camParam.OffsetDistance > 0)
			{
				machinePositions = HandlesCommonUtil.GetMachingSpeedPointInLevel(base.doorhandleBase, camParam, base.paramStation, machinPosList, innerPathList, currentPlane, cutDepth, panel, handleTool, null, rangeTuples, OperatePlaneFlags.plnTTop, camParam.OffsetDistance, 0.0);
			}
			else
			{
				machinePositions = HandlesCommonUtil.GetMachingSpeedPointInLevel(base.doorhandleBase, camParam, base.paramStation, machinPosList, innerPathList, currentPlane, cutDepth, panel, handleTool, null, rangeTuples, OperatePlaneFlags.plnNon, 0.0, 0.0);
			}
			Vector3 startP = machinePositions[0].Point;
			Vector3 endP = machinePositions[machinePositions.Count - 1].Point;
			// The safe ends use the reduced range and the direction face; the start is inserted
			// only when it is more than 0.1 away.
			endP = CommonPosUtil.GetSafePositionForFeedBackTool(endP, rangeMaxX, rangeMinX, rangeMaxY, rangeMinY, height, camParam.Direction);
			startP = CommonPosUtil.GetSafePositionForFeedBackTool(startP, rangeMaxX, rangeMinX, rangeMaxY, rangeMinY, height, camParam.Direction);
			if (!machinePositions[0].Point.Equals(startP, 0.1))
			{
				machinePositions.Insert(0, new MachiningSpeedPoint(startP, SpeedType.maxSpeed, false, 0.0));
			}
			machinePositions.Add(new MachiningSpeedPoint(endP, SpeedType.maxSpeed, false, 0.0));
			// A blind slot gets narrow-cut points for sideFaces, seeded with the current last
			// point. They are merged into the path before rotation so they rotate with it.
			if (!camParam.CutThrough && camParam.Depth < panelheight)
			{
				Vector3 lastP = Vector3.NaN;
				if (machinePositions.Count > 0)
				{
					lastP = machinePositions[machinePositions.Count - 1].Point;
				}
				List<MachiningSpeedPoint> narrowPoints = GetSpeedPointsForCutNarrowInBack(panel, camParam, sideFaces, new List<Vector3>() { lastP });
				CommonPosUtil.MergeMchinePosintsFromList(machinePositions, narrowPoints, paramStation, camParam.CurFace, handleTool, panelMaxX, panelMinX, panelMaxY, panelMinY, panelheight, 0);
			}
			if (camParamSource.Direction != OperatePlaneFlags.plnTTop)
			{
				int rotaValue = RotateCommon.GetRangleFromDirection(OperatePlaneFlags.plnTTop, camParamSource.Direction);
				machinePositions = RotateCommon.GetRotateAngleForMachinePoints(rotaValue, panel, machinePositions).Item2;
			}
			return machinePositions;
		}

		/// <summary>
		/// Side-tool path for LLD and the other styles. The Right3D mouth line becomes strokes at
		/// several heights: broken-skin plunges, clear-edge strokes on one or both faces, and
		/// intermediate levels. A final rectangle follows, and the set repeats for each pass across
		/// the slot width.
		/// </summary>
		private List<MachiningSpeedPoint> GetSpeedPointsInSideTool()
		{
			Tuple<PanelSimpleForRotate, List<LwPolylineVertex>, CDoorHandleParam> handleInfo = base.GetVertexesFromParam(true, MachineStyleEnum.LLD, HandleViewType.Right3D);
			PanelSimpleForRotate panel = handleInfo.Item1;
			CDoorHandleParam camParam = handleInfo.Item3;
			List<LwPolylineVertex> recDoor = handleInfo.Item2;
			double panelheight = panel.Thickness;
			double panelMaxX = panel.MaxX;
			double panelMinX = panel.MinX;
			double panelMaxY = panel.MaxY;
			double panelMinY = panel.MinY;
			double diam = handleTool.Diameter;
			double safeDist = handleTool.SafeDist;
			double diamrad = diam * 0.5;
			// Only the final safe start and end use this lowered edge; retracts between strokes
			// use the full panel bounds.
			double backMaxY = panelMaxY;
			if (camParam.SourceType == CamObjectType.HandleAndBolt && camParam.OffsetDistance > 0)
			{
				backMaxY -= camParam.OffsetDistance;
			}
			for (int k = 0; k < recDoor.Count; k++)
			{
				if (recDoor[k].Position.X > panelMaxX - diamrad - 5E-05)
				{
					recDoor[k] = new LwPolylineVertex(panelMaxX, recDoor[k].Position.Y);
				}
				else if (recDoor[k].Position.X < panelMinX + diamrad + 5E-05)
				{
					recDoor[k] = new LwPolylineVertex(panelMinX, recDoor[k].Position.Y);
				}
			}
			List<Vector3> list = GeoMapHelper.LwPolylineToPolyline(recDoor, false, true);
			if (list.Count != 2)
			{
				throw new CamException(Localizer.LS("netG.CamException", "捕捉到Cam异常！") + "\r\n" + "DoorHandle InnerA Error", string.Empty);
			}
			List<MachiningSpeedPoint> machinePositions = new List<MachiningSpeedPoint>();
			double cutlenfeedx = CommonPosUtil.GetCutLengthForDiameter(diam, paramStation.SlotToolSpacing);
			List<Vector3> machinePositionsLast = new List<Vector3>();
			// upbrokanLines and downbrokanLines hold vertical plunges at both ends from the top
			// and bottom faces, built only for plnFNon. Clean2list1 holds the clear-edge stroke
			// near the face the rectangle starts from. Clean2list holds one near the far face,
			// made only at full depth. Clean2list2 holds the intermediate levels.
			List<Tuple<Vector3, Vector3>> upbrokanLines = new List<Tuple<Vector3, Vector3>>();
			List<Tuple<Vector3, Vector3>> downbrokanLines = new List<Tuple<Vector3, Vector3>>();
			List<Tuple<Vector3, Vector3>> Clean2list1 = new List<Tuple<Vector3, Vector3>>();
			List<Tuple<Vector3, Vector3>> Clean2list = new List<Tuple<Vector3, Vector3>>();
			List<Tuple<Vector3, Vector3>> Clean2list2 = new List<Tuple<Vector3, Vector3>>();
			int clearEdgeDirection = camParam.CleanEdgeDirection;
			OperatePlaneFlags directionFace = camParam.Direction;
			bool bneedcut = false;
			bool upCoerR = false;
			bool bCleanThrough = false;
			double depthreal = camParam.Depth;
			double realw = camParam.Width;
			// For plnFNon the rectangle runs from Z = thickness down to EndcoorZ, whereas the
			// clear-edge variant starts at thickness + radius. bneedcut records that the rectangle
			// exists.
			if (camParam.CurFace == OperatePlaneFlags.plnFNon)
			{
				double EndcoorZ = panelheight - depthreal + handleTool.Diameter * 0.5;
				double upCoerZ = panelheight + handleTool.Diameter * 0.5;
				if (GeoMathUtil.IsDoubleInPointEqual(depthreal, panelheight))
				{
					EndcoorZ = 0.0;
				}
				if (EndcoorZ < panelheight)
				{
					list.ForEach(delegate(Vector3 p)
					{
						machinePositionsLast.Add(new Vector3(p.X, p.Y, panelheight));
					});
					list.Reverse();
					list.ForEach(delegate(Vector3 p)
					{
						machinePositionsLast.Add(new Vector3(p.X, p.Y, EndcoorZ));
					});
					machinePositionsLast.Add(machinePositionsLast[0]);
					machinePositionsLast.RemoveAt(0);
					bneedcut = true;
				}
				int trycount = 100;
				// Broken-skin plunges start at thickness + radius and go down by the smaller of
				// the step and BrokenSkinThickness, never below EndcoorZ. Thickness 18, diameter
				// 6, step 5 and skin 2 run from 21 to 19.
				if (camParam.BrokenSkinSpeed > 0 && camParam.BrokenSkinThickness > 0)
				{
					double BrokenMaxcoorZ = panelheight + handleTool.Diameter * 0.5;
					double cutDown = panelheight + handleTool.Diameter * 0.5;
					double brokanval = cutlenfeedx;
					if (camParam.BrokenSkinThickness < brokanval)
					{
						brokanval = camParam.BrokenSkinThickness;
					}
					cutDown -= brokanval;
					if (EndcoorZ > cutDown)
					{
						cutDown = EndcoorZ;
					}
					upbrokanLines.Add(new Tuple<Vector3, Vector3>(new Vector3(list[0].X, list[0].Y, BrokenMaxcoorZ), new Vector3(list[0].X, list[0].Y, cutDown)));
					upbrokanLines.Add(new Tuple<Vector3, Vector3>(new Vector3(list[1].X, list[1].Y, BrokenMaxcoorZ), new Vector3(list[1].X, list[1].Y, cutDown)));
				}
				// The clear-edge depth is the smallest of step, ClearEdgeThickness and radius, so
				// the stroke height thickness + radius - cleanval stays at or above the thickness,
				// and the loop below adds exactly one stroke. A clear thickness of 2 puts it at
				// 19.
				if (camParam.NeedClearEdge == 1 && camParam.ClearEdgeThickness > 0)
				{
					upCoerZ = panelheight + handleTool.Diameter * 0.5;
					double cleanval = cutlenfeedx;
					if (camParam.ClearEdgeThickness < cleanval)
					{
						cleanval = camParam.ClearEdgeThickness;
					}
					if (cleanval > handleTool.Diameter * 0.5)
					{
						cleanval = handleTool.Diameter * 0.5;
					}
					upCoerZ -= cleanval;
					if (upCoerZ < EndcoorZ)
					{
						upCoerZ = EndcoorZ;
					}
					trycount = 1;
					while (upCoerZ >= panelheight && trycount > 0)
					{
						trycount--;
						if (upCoerZ < EndcoorZ)
						{
							upCoerR = true;
							upCoerZ = EndcoorZ;
						}
						if (upCoerZ < panelheight)
						{
							upCoerZ = panelheight;
						}
						if (GeoMathUtil.IsDoubleInPointEqual(upCoerZ, EndcoorZ))
						{
							trycount = 0;
						}
						else if (GeoMathUtil.IsDoubleInPointEqual(upCoerZ, panelheight))
						{
							trycount = 0;
						}
						Clean2list1.Add(new Tuple<Vector3, Vector3>(new Vector3(list[0].X, list[0].Y, upCoerZ), new Vector3(list[1].X, list[1].Y, upCoerZ)));
						if (trycount > 0)
						{
							upCoerZ -= cutlenfeedx;
						}
					}
					// A full-depth slot also gets a bottom plunge pair and one bottom clear-edge
					// stroke at cleanval - radius. The plunges run from -radius up by min(step,
					// skin), capped at thickness - radius: -3 to -1 in the example. If cleanval
					// equals the radius, the stroke height is 0 and bCleanThrough is set.
					if (GeoMathUtil.IsDoubleInPointEqual(depthreal, panelheight))
					{
						if (camParam.BrokenSkinSpeed > 0 && camParam.BrokenSkinThickness > 0)
						{
							double DownCutZ = 0.0 - handleTool.Diameter * 0.5;
							double downCoerZ = 0.0 - handleTool.Diameter * 0.5;
							double dcutlenfeedx = cutlenfeedx;
							if (camParam.BrokenSkinThickness < dcutlenfeedx)
							{
								dcutlenfeedx = camParam.BrokenSkinThickness;
							}
							downCoerZ += dcutlenfeedx;
							if (panelheight - handleTool.Diameter * 0.5 < downCoerZ)
							{
								downCoerZ = panelheight - handleTool.Diameter * 0.5;
							}
							downbrokanLines.Add(new Tuple<Vector3, Vector3>(new Vector3(list[0].X, list[0].Y, DownCutZ), new Vector3(list[0].X, list[0].Y, downCoerZ)));
							downbrokanLines.Add(new Tuple<Vector3, Vector3>(new Vector3(list[1].X, list[1].Y, DownCutZ), new Vector3(list[1].X, list[1].Y, downCoerZ)));
						}
						double downCleanZ = 0.0 - handleTool.Diameter * 0.5;
						downCleanZ += cleanval;
						trycount = 1;
						while (downCleanZ <= 0 && trycount > 0)
						{
							trycount--;
							if (downCleanZ > 0)
							{
								downCleanZ = 0;
							}
							else if (GeoMathUtil.IsDoubleInPointEqual(downCleanZ, 0))
							{
								bCleanThrough = true;
								trycount = 0;
							}
							Clean2list.Add(new Tuple<Vector3, Vector3>(new Vector3(list[0].X, list[0].Y, downCleanZ), new Vector3(list[1].X, list[1].Y, downCleanZ)));
							downCleanZ += cutlenfeedx;
						}
					}
				}
				// Intermediate levels step down from the current height by the step, up to 100
				// times. Reaching EndcoorZ clamps the level; when the rectangle exists that level
				// is skipped, since the rectangle covers it. From 21 with EndcoorZ 11 and step 5,
				// 16 is added and 11 ends the loop; starting at 19 after clear edge, 14 is added.
				if (!upCoerR)
				{
					trycount = 100;
					while (upCoerZ >= EndcoorZ && trycount > 0 && !upCoerR)
					{
						trycount--;
						upCoerZ -= cutlenfeedx;
						if (upCoerZ <= EndcoorZ)
						{
							upCoerR = true;
							upCoerZ = EndcoorZ;
							if (bneedcut)
							{
								break;
							}
						}
						// A full-depth slot (EndcoorZ 0) stops on reaching 0 without adding that
						// level.
						if (EndcoorZ == 0 && GeoMathUtil.IsDoubleInPointEqual(upCoerZ, 0))
						{
							break;
						}
						Clean2list2.Add(new Tuple<Vector3, Vector3>(new Vector3(list[0].X, list[0].Y, upCoerZ), new Vector3(list[1].X, list[1].Y, upCoerZ)));
						// Read as (bneedcut && within half a step of EndcoorZ) || within 0.1 of
						// it.
						if (bneedcut && upCoerZ < EndcoorZ + cutlenfeedx * 0.5 || upCoerZ < EndcoorZ + 0.1)
						{
							break;
						}
					}
				}
			}
			else if (camParam.CurFace == OperatePlaneFlags.plnFEff)
			{
				// plnFEff mirrors the plnFNon case upward. The rectangle runs from Z 0 to depth -
				// radius, or to the thickness at full depth. The clear edge sits near Z 0, a
				// full-depth slot also gets one near the top, and the levels rise by the step.
				double EndMaxcoorZ = depthreal - diam * 0.5;
				double downmaxZ = -diam * 0.5;
				if (GeoMathUtil.IsDoubleInPointEqual(depthreal, panelheight))
				{
					EndMaxcoorZ = panelheight;
				}
				if (EndMaxcoorZ > 0)
				{
					list.ForEach(delegate(Vector3 p)
					{
						machinePositionsLast.Add(new Vector3(p.X, p.Y, 0.0));
					});
					list.Reverse();
					list.ForEach(delegate(Vector3 p)
					{
						machinePositionsLast.Add(new Vector3(p.X, p.Y, EndMaxcoorZ));
					});
					machinePositionsLast.Add(machinePositionsLast[0]);
					machinePositionsLast.RemoveAt(0);
					bneedcut = true;
				}
				int trycount = 100;
				if (camParam.NeedClearEdge == 1 && camParam.ClearEdgeThickness > 0)
				{
					double cleanval = cutlenfeedx;
					if (camParam.ClearEdgeThickness < cleanval)
					{
						cleanval = camParam.ClearEdgeThickness;
					}
					if (cleanval > diam * 0.5)
					{
						cleanval = diam * 0.5;
					}
					// downmaxZ becomes cleanval - radius, at most 0, so one stroke is added. If it
					// exceeds EndMaxcoorZ it is clamped and upCoerR is set, which skips the levels
					// below.
					downmaxZ += cleanval;
					trycount = 1;
					while (downmaxZ <= 0 && trycount > 0)
					{
						trycount--;
						if (downmaxZ > EndMaxcoorZ)
						{
							upCoerR = true;
							downmaxZ = EndMaxcoorZ;
						}
						if (downmaxZ > 0)
						{
							downmaxZ = 0;
						}
						if (GeoMathUtil.IsDoubleInPointEqual(downmaxZ, EndMaxcoorZ))
						{
							trycount = 0;
						}
						else if (GeoMathUtil.IsDoubleInPointEqual(downmaxZ, 0))
						{
							trycount = 0;
						}
						Clean2list1.Add(new Tuple<Vector3, Vector3>(new Vector3(list[0].X, list[0].Y, downmaxZ), new Vector3(list[1].X, list[1].Y, downmaxZ)));
						if (trycount > 0)
						{
							downmaxZ += cutlenfeedx;
						}
					}
					if (GeoMathUtil.IsDoubleInPointEqual(depthreal, panelheight))
					{
						// At full depth the top stroke sits at thickness + radius - cleanval,
						// never below the thickness. It equals the thickness when cleanval is the
						// radius, which sets bCleanThrough.
						double upCutZ = panelheight + diam * 0.5;
						upCutZ -= cleanval;
						trycount = 1;
						while (upCutZ >= panelheight && trycount > 0)
						{
							trycount--;
							if (upCutZ < panelheight)
							{
								upCutZ = 0;
							}
							else if (GeoMathUtil.IsDoubleInPointEqual(upCutZ, panelheight))
							{
								bCleanThrough = true;
								trycount = 0;
							}
							Clean2list.Add(new Tuple<Vector3, Vector3>(new Vector3(list[0].X, list[0].Y, upCutZ), new Vector3(list[1].X, list[1].Y, upCutZ)));
							upCutZ -= cutlenfeedx;
						}
					}
				}
				if (!upCoerR)
				{
					trycount = 100;
					// Unlike the plnFNon loop, a level clamped to EndMaxcoorZ is still added,
					// except at full depth. Depth 10, diameter 6 and step 5 from -3 add 2 and then
					// 7. With a clear edge at -1, they add 4 and then 7.
					while (downmaxZ <= EndMaxcoorZ && trycount > 0 && !upCoerR)
					{
						trycount--;
						downmaxZ += cutlenfeedx;
						if (downmaxZ > EndMaxcoorZ)
						{
							upCoerR = true;
							downmaxZ = EndMaxcoorZ;
						}
						if (EndMaxcoorZ == panelheight && GeoMathUtil.IsDoubleInPointEqual(downmaxZ, panelheight))
						{
							break;
						}
						Clean2list2.Add(new Tuple<Vector3, Vector3>(new Vector3(list[0].X, list[0].Y, downmaxZ), new Vector3(list[1].X, list[1].Y, downmaxZ)));
						if (bneedcut && downmaxZ > EndMaxcoorZ - cutlenfeedx * 0.5 || downmaxZ > EndMaxcoorZ - 0.1)
						{
							break;
						}
					}
				}
			}
			// Same step override as in the clear-edge variant: one pass for widths up to 10000.
			double allzfeedval = CommonPosUtil.GetCutDepthForTool(handleTool, paramStation, true, false);
			if (allzfeedval > 0)
			{
				allzfeedval = 10000;
			}
			double addDepthCount1 = 0.0;
			Vector3 cuttDepthval = new Vector3(0.0);
			int whileCount = (int)Math.Ceiling(realw / allzfeedval);
			for (int i = 0; i < whileCount; i++)
			{
				addDepthCount1 += allzfeedval;
				if (addDepthCount1 > realw)
				{
					addDepthCount1 = realw;
				}
				// The pass offset is +Y for plnTBottom, -Y for plnTTop, +X for plnTLeft and -X for
				// plnTRight; any other face leaves it zero.
				if (directionFace == OperatePlaneFlags.plnTBottom)
				{
					cuttDepthval.Y = addDepthCount1;
				}
				else if (directionFace == OperatePlaneFlags.plnTTop)
				{
					cuttDepthval.Y = -addDepthCount1;
				}
				else if (directionFace == OperatePlaneFlags.plnTLeft)
				{
					cuttDepthval.X = addDepthCount1;
				}
				else if (directionFace == OperatePlaneFlags.plnTRight)
				{
					cuttDepthval.X = -addDepthCount1;
				}
				// Each pass emits, in order: bottom plunges, bottom clear-edge strokes, top
				// plunges, top clear-edge strokes, intermediate levels and the rectangle.
				bool hasDownBroken = false;
				bool hasUpBroken = false;
				if (downbrokanLines.Count > 0)
				{
					hasDownBroken = true;
					Vector3 lastP = Vector3.NaN;
					if (machinePositions.Count > 0)
					{
						lastP = machinePositions[machinePositions.Count - 1].Point;
					}
					if (!Vector3.IsNaN(lastP))
					{
						Vector3 safeVector = CommonPosUtil.GetSafePositionForFeedBackTool(lastP, panelMaxX, panelMinX, panelMaxY, panelMinY, handleTool.SafeDist, directionFace);
						machinePositions.Add(new MachiningSpeedPoint(safeVector, SpeedType.maxSpeed, false, handleTool.MachingSpeed));
					}
					if (downbrokanLines.Count > 0)
					{
						Vector3 safeVector2 = CommonPosUtil.GetSafePositionForFeedBackTool(downbrokanLines[0].Item1 + cuttDepthval, panelMaxX, panelMinX, panelMaxY, panelMinY, handleTool.SafeDist, directionFace);
						machinePositions.Add(new MachiningSpeedPoint(safeVector2, SpeedType.maxSpeed, false, handleTool.MachingSpeed));
					}
					// A plunge pair rapids to the first start and feeds down at BrokenSkinSpeed as
					// deflash, then comes back up. It moves to the second start and feeds down
					// again, ending at the second plunge's end.
					if (downbrokanLines.Count == 2)
					{
						machinePositions.Add(new MachiningSpeedPoint(downbrokanLines[0].Item1 + cuttDepthval, SpeedType.maxSpeed, false, handleTool.MachingSpeed));
						machinePositions.Add(new MachiningSpeedPoint(downbrokanLines[0].Item2 + cuttDepthval, SpeedType.deflash, false, camParam.BrokenSkinSpeed));
						machinePositions.Add(new MachiningSpeedPoint(downbrokanLines[0].Item1 + cuttDepthval, SpeedType.deflash, false, camParam.BrokenSkinSpeed));
						machinePositions.Add(new MachiningSpeedPoint(downbrokanLines[1].Item1 + cuttDepthval, SpeedType.maxSpeed, false, handleTool.MachingSpeed));
						machinePositions.Add(new MachiningSpeedPoint(downbrokanLines[1].Item2 + cuttDepthval, SpeedType.deflash, false, camParam.BrokenSkinSpeed));
					}
				}
				if (Clean2list.Count > 0)
				{
					Clean2list.ForEach(delegate(Tuple<Vector3, Vector3> o)
					{
						Vector3 endP = o.Item1;
						Vector3 startP = o.Item2;
						Vector3 lastP = Vector3.NaN;
						if (machinePositions.Count > 0)
						{
							lastP = machinePositions[machinePositions.Count - 1].Point;
						}
						// After bottom plunges in this pass, the retract and safe approach are
						// skipped; otherwise the tool retracts from the last point first.
						if (!hasDownBroken && !Vector3.IsNaN(lastP))
						{
							Vector3 safeVector = CommonPosUtil.GetSafePositionForFeedBackTool(lastP, panelMaxX, panelMinX, panelMaxY, panelMinY, handleTool.SafeDist, directionFace);
							machinePositions.Add(new MachiningSpeedPoint(safeVector, SpeedType.maxSpeed, false, handleTool.MachingSpeed));
						}
						// Mode 0 starts each stroke at the end nearer the current tool position.
						// Modes 1 and 2 ask GetIsAntiClockForSideTool and swap ends when it
						// reports anticlockwise for 1, or not anticlockwise for 2.
						if (clearEdgeDirection == 0)
						{
							if (!Vector3.IsNaN(lastP) && Vector3.Distance(lastP, endP) > Vector3.Distance(lastP, startP))
							{
								endP = o.Item2;
								startP = o.Item1;
							}
						}
						else if (clearEdgeDirection == 1 || clearEdgeDirection == 2)
						{
							bool isAntiClock = CommonHelper.GetIsAntiClockForSideTool(endP, startP, directionFace, panelheight);
							if ((isAntiClock && clearEdgeDirection == 1) || (!isAntiClock && clearEdgeDirection == 2))
							{
								endP = o.Item2;
								startP = o.Item1;
							}
						}
						if (!hasDownBroken)
						{
							Vector3 safeVector2 = CommonPosUtil.GetSafePositionForFeedBackTool(endP + cuttDepthval, panelMaxX, panelMinX, panelMaxY, panelMinY, handleTool.SafeDist, directionFace);
							machinePositions.Add(new MachiningSpeedPoint(safeVector2, SpeedType.maxSpeed, false, handleTool.MachingSpeed));
						}
						machinePositions.Add(new MachiningSpeedPoint(endP + cuttDepthval, SpeedType.allSideEdge, false, camParam.ClearEdgeSpeed));
						machinePositions.Add(new MachiningSpeedPoint(startP + cuttDepthval, SpeedType.allSideEdge, false, camParam.ClearEdgeSpeed));
						// Each bottom clear-edge stroke ends with a retract to a safe point.
						Vector3 safeP = CommonPosUtil.GetSafePositionForFeedBackTool(startP + cuttDepthval, panelMaxX, panelMinX, panelMaxY, panelMinY, handleTool.SafeDist, directionFace);
						machinePositions.Add(new MachiningSpeedPoint(safeP, SpeedType.maxSpeed, false, handleTool.MachingSpeed));
					});
				}
				if (upbrokanLines.Count > 0)
				{
					hasUpBroken = true;
					Vector3 lastP2 = Vector3.NaN;
					if (machinePositions.Count > 0)
					{
						lastP2 = machinePositions[machinePositions.Count - 1].Point;
					}
					if (!Vector3.IsNaN(lastP2))
					{
						Vector3 safeP2 = CommonPosUtil.GetSafePositionForFeedBackTool(lastP2, panelMaxX, panelMinX, panelMaxY, panelMinY, handleTool.SafeDist, directionFace);
						machinePositions.Add(new MachiningSpeedPoint(safeP2, SpeedType.maxSpeed, false, handleTool.MachingSpeed));
					}
					if (upbrokanLines.Count > 0)
					{
						Vector3 safeVectorNew = CommonPosUtil.GetSafePositionForFeedBackTool(upbrokanLines[0].Item1 + cuttDepthval, panelMaxX, panelMinX, panelMaxY, panelMinY, handleTool.SafeDist, directionFace);
						machinePositions.Add(new MachiningSpeedPoint(safeVectorNew, SpeedType.maxSpeed, false, handleTool.MachingSpeed));
					}
					if (upbrokanLines.Count == 2)
					{
						machinePositions.Add(new MachiningSpeedPoint(upbrokanLines[0].Item1 + cuttDepthval, SpeedType.maxSpeed, false, handleTool.MachingSpeed));
						machinePositions.Add(new MachiningSpeedPoint(upbrokanLines[0].Item2 + cuttDepthval, SpeedType.deflash, false, camParam.BrokenSkinSpeed));
						machinePositions.Add(new MachiningSpeedPoint(upbrokanLines[0].Item1 + cuttDepthval, SpeedType.deflash, false, camParam.BrokenSkinSpeed));
						machinePositions.Add(new MachiningSpeedPoint(upbrokanLines[1].Item1 + cuttDepthval, SpeedType.maxSpeed, false, handleTool.MachingSpeed));
						machinePositions.Add(new MachiningSpeedPoint(upbrokanLines[1].Item2 + cuttDepthval, SpeedType.deflash, false, camParam.BrokenSkinSpeed));
					}
				}
				if (Clean2list1.Count > 0)
				{
					Clean2list1.ForEach(delegate(Tuple<Vector3, Vector3> o)
					{
						Vector3 endP = o.Item1;
						Vector3 startP = o.Item2;
						Vector3 lastP = Vector3.NaN;
						if (machinePositions.Count > 0)
						{
							lastP = machinePositions[machinePositions.Count - 1].Point;
						}
						// The retract and approach are skipped here when top plunges were emitted
						// in this pass.
						if (!hasUpBroken && !Vector3.IsNaN(lastP))
						{
							Vector3 safeVector = CommonPosUtil.GetSafePositionForFeedBackTool(lastP, panelMaxX, panelMinX, panelMaxY, panelMinY, handleTool.SafeDist, directionFace);
							machinePositions.Add(new MachiningSpeedPoint(safeVector, SpeedType.maxSpeed, false, handleTool.MachingSpeed));
						}
						if (clearEdgeDirection == 0)
						{
							// With no earlier point lastP is NaN, both distances are NaN and the
							// comparison is false, so the stroke keeps its stored order.
							if (Vector3.Distance(lastP, endP) > Vector3.Distance(lastP, startP))
							{
								endP = o.Item2;
								startP = o.Item1;
							}
						}
						else if (clearEdgeDirection == 1 || clearEdgeDirection == 2)
						{
							bool isAntiClock = CommonHelper.GetIsAntiClockForSideTool(endP, startP, directionFace, panelheight);
							if ((isAntiClock && clearEdgeDirection == 1) || (!isAntiClock && clearEdgeDirection == 2))
							{
								endP = o.Item2;
								startP = o.Item1;
							}
						}
						if (!hasUpBroken)
						{
							Vector3 safeVector2 = CommonPosUtil.GetSafePositionForFeedBackTool(endP + cuttDepthval, panelMaxX, panelMinX, panelMaxY, panelMinY, handleTool.SafeDist, directionFace);
							// This approach is typed nextRoad with speed 0. These strokes get no
							// retract afterwards, so the next step starts from the stroke end.
							machinePositions.Add(new MachiningSpeedPoint(safeVector2, SpeedType.nextRoad, false, 0.0));
						}
						machinePositions.Add(new MachiningSpeedPoint(endP + cuttDepthval, SpeedType.allSideEdge, false, camParam.ClearEdgeSpeed));
						machinePositions.Add(new MachiningSpeedPoint(startP + cuttDepthval, SpeedType.allSideEdge, false, camParam.ClearEdgeSpeed));
					});
				}
				// Each level is cut from the end nearer the current position, which makes a
				// zig-zag; with no points yet, the stored order is used.
				Clean2list2.ForEach(delegate(Tuple<Vector3, Vector3> o)
				{
					if (machinePositions.Count > 0)
					{
						Vector3 lastP = machinePositions[machinePositions.Count - 1].Point;
						Vector3 startP = o.Item1;
						Vector3 endP = o.Item2;
						if (Vector3.Distance(lastP, startP) > Vector3.Distance(lastP, endP))
						{
							machinePositions.Add(new MachiningSpeedPoint(endP + cuttDepthval, SpeedType.maxSpeed, false, handleTool.MachingSpeed));
							machinePositions.Add(new MachiningSpeedPoint(startP + cuttDepthval, SpeedType.maxSpeed, false, handleTool.MachingSpeed));
						}
						else
						{
							machinePositions.Add(new MachiningSpeedPoint(startP + cuttDepthval, SpeedType.maxSpeed, false, handleTool.MachingSpeed));
							machinePositions.Add(new MachiningSpeedPoint(endP + cuttDepthval, SpeedType.maxSpeed, false, handleTool.MachingSpeed));
						}
					}
					else
					{
						Vector3 startP2 = o.Item1;
						Vector3 endP2 = o.Item2;
						machinePositions.Add(new MachiningSpeedPoint(startP2 + cuttDepthval, SpeedType.maxSpeed, false, handleTool.MachingSpeed));
						machinePositions.Add(new MachiningSpeedPoint(endP2 + cuttDepthval, SpeedType.maxSpeed, false, handleTool.MachingSpeed));
					}
				});
				if (machinePositions.Count > 0 && machinePositionsLast.Count > 0)
				{
					Vector3 lastP3 = machinePositions[machinePositions.Count - 1].Point;
					Vector3 startP3 = machinePositionsLast[0];
					Vector3 endP3 = machinePositionsLast[machinePositionsLast.Count - 1];
					// The rectangle is reversed when its last corner is nearer the current
					// position, so the cut begins at the closer end.
					if (Vector3.Distance(lastP3, startP3) > Vector3.Distance(lastP3, endP3))
					{
						machinePositionsLast.Reverse();
					}
				}
				// bCleanThrough is set only for full-depth slots, where the four-corner rectangle
				// is built for any positive thickness, so indexes 0 to 3 exist.
				if (bCleanThrough)
				{
					machinePositions.Add(new MachiningSpeedPoint(machinePositionsLast[0] + cuttDepthval, SpeedType.maxSpeed, false, handleTool.MachingSpeed));
					machinePositions.Add(new MachiningSpeedPoint(machinePositionsLast[1] + cuttDepthval, SpeedType.maxSpeed, false, handleTool.MachingSpeed));
					machinePositions.Add(new MachiningSpeedPoint(machinePositionsLast[2] + cuttDepthval, SpeedType.maxSpeed, false, handleTool.MachingSpeed));
					machinePositions.Add(new MachiningSpeedPoint(machinePositionsLast[3] + cuttDepthval, SpeedType.maxSpeed, false, handleTool.MachingSpeed));
				}
				else
				{
					machinePositionsLast.ForEach(delegate(Vector3 p)
					{
						machinePositions.Add(new MachiningSpeedPoint(p + cuttDepthval, SpeedType.maxSpeed, false, handleTool.MachingSpeed));
					});
				}
			}
			// At least one point is required here. The safe start and end use the offset-lowered
			// back edge and the direction face, and are added only when they differ from the path
			// ends.
			Vector3 machineStartP = machinePositions[0].Point;
			Vector3 machineEndP = machinePositions[machinePositions.Count - 1].Point;
			Vector3 addStartP = CommonPosUtil.GetSafePositionForFeedBackTool(machineStartP, panelMaxX, panelMinX, backMaxY, panelMinY, safeDist, camParam.Direction);
			if (!Vector3.Equals(addStartP, machineStartP))
			{
				machinePositions.Insert(0, new MachiningSpeedPoint(addStartP, SpeedType.feedSpeed, false, handleTool.FeedSpeed));
			}
			Vector3 addendP = CommonPosUtil.GetSafePositionForFeedBackTool(machineEndP, panelMaxX, panelMinX, backMaxY, panelMinY, safeDist, camParam.Direction);
			if (!Vector3.Equals(addendP, machineEndP))
			{
				machinePositions.Add(new MachiningSpeedPoint(addendP, SpeedType.feedSpeed, false, handleTool.FeedSpeed));
			}
			// Rotates the finished path from the plnTTop frame into camParamSource.Direction, as
			// the other builders do.
			if (camParamSource.Direction != OperatePlaneFlags.plnTTop)
			{
				int rotaValue = RotateCommon.GetRangleFromDirection(OperatePlaneFlags.plnTTop, camParamSource.Direction);
				machinePositions = RotateCommon.GetRotateAngleForMachinePoints(rotaValue, panel, machinePositions).Item2;
			}
			return machinePositions;
		}
	}
}
