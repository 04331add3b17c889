/*
 * Builds the tool path for a slot that runs right through one edge of a panel, cut by a handle
 * tool working from the top or bottom face, and returns it as an ordered list of speed-tagged
 * machining points. GetMachingPoints checks the tool plane and then picks one of two styles. The
 * clean-edge style makes a single straight pass at full depth across the panel. The normal style
 * takes the panel bounds and a two-point slot segment from GetVertexesFromParam and plans three
 * kinds of moves: optional park moves at both ends, stepped edge-clearing loops, and parallel link
 * passes across the slot width. It repeats these for each depth layer, adds lead-in and lead-out
 * safe points, and rotates the result back when the source direction is not the default. Both
 * styles read the shared base-class state: handleTool, paramStation, camParamSource, panelSimple
 * and machineStyle.
 */
using System;
using System.Collections.Generic;
using netCore.netMap;
using netCore.RotatePanel;
using netDxf;
using netDxf.Entities;
using netG;
using netHole;
using netModel;
using netModel.Enum;
using netToolLib;
using netModel.netHole;

namespace netCore.MachinePoints
{
	/// <summary>
	/// 完成把手铣槽逻辑
	/// </summary>
	public class ThroughOutPos : BaseHandlePos
	{
		/// <summary>
		/// 获取加工轨迹点
		/// </summary>
		/// <returns>加工点信息</returns>
		public override List<MachiningSpeedPoint> GetMachingPoints()
		{
			// Both branches below replace this list, so its only use is as the declared result.
			List<MachiningSpeedPoint> machiningSpeedPoints = new List<MachiningSpeedPoint>();
			// Only tools on the Top or Buttom plane are accepted; any other plane throws a
			// CamException with the localized message plus a fixed tag.
			if (this.handleTool.OperatePlane != OperatePlaneFlags.Top
				&& this.handleTool.OperatePlane != OperatePlaneFlags.Buttom)
			{
				throw new CamException(
					Obledex.Phoenix.Localization.Localizer.LS("netG.CamException", "捕捉到Cam异常！")
					+ "\r\nDoorHandle Side Tool Error");
			}

			// The clean-edge style gets its own single-line path; every other machine style uses
			// the layered normal path.
			if (this.machineStyle == MachineStyleEnum.DoorHandleForCleanEdge)
			{
				machiningSpeedPoints = this.GetSpeedPointsHandleThroughtOutClearEdge();
			}
			else
			{
				machiningSpeedPoints = this.GetSpeedPointsNormal();
			}

			return machiningSpeedPoints;
		}

		/// <summary>
		/// 获取反面视图顶点列表
		/// </summary>
		/// <param name="tempPanel">零件</param>
		/// <param name="tempParam">把手参数</param>
		/// <param name="styleEnum">机床类型</param>
		/// <param name="handleVertexType">视图类型</param>
		/// <returns>顶点数据</returns>
		public override List<LwPolylineVertex> GetVertexesFromBackSide(
			PanelSimpleForRotate tempPanel, CDoorHandleParam tempParam, MachineStyleEnum styleEnum, HandleViewType handleVertexType)
		{
			// Builds a strip of width paramWidth along the panel's MaxY edge. For example,
			// MaxX=600, MinX=0, MaxY=400 and Width=30 give
			// (600,400),(600,370),(0,370),(0,400),(600,400) for a face view. A Side view gets only
			// (600,400),(0,400). Any other view type returns an empty list.
			List<LwPolylineVertex> tempLwPolylineVertexes = new List<LwPolylineVertex>();

			double partMaxX = tempPanel.MaxX;
			double partMinX = tempPanel.MinX;
			double partMaxY = tempPanel.MaxY;

			double paramWidth = tempParam.Width;

			LwPolylineVertex rightUpV = new LwPolylineVertex(partMaxX, partMaxY);
			LwPolylineVertex rightDownV = new LwPolylineVertex(partMaxX, partMaxY - paramWidth);
			LwPolylineVertex leftDownV = new LwPolylineVertex(partMinX, partMaxY - paramWidth);
			LwPolylineVertex leftUpV = new LwPolylineVertex(partMinX, partMaxY);
			// This repeats the first corner so that the face-view polyline closes on itself.
			LwPolylineVertex rightUp2V = new LwPolylineVertex(partMaxX, partMaxY);

			// 面视图
			if (handleVertexType == HandleViewType.Top || handleVertexType == HandleViewType.Buttom)
			{
				tempLwPolylineVertexes.Add(rightUpV);
				tempLwPolylineVertexes.Add(rightDownV);
				tempLwPolylineVertexes.Add(leftDownV);
				tempLwPolylineVertexes.Add(leftUpV);
				tempLwPolylineVertexes.Add(rightUp2V);
			}
			else if (handleVertexType == HandleViewType.Side)
			{
				tempLwPolylineVertexes.Add(rightUpV);
				tempLwPolylineVertexes.Add(leftUpV);
			}

			return tempLwPolylineVertexes;
		}

		/// <summary>
		/// 获取加工点：正常
		/// </summary>
		/// <returns>加工点数组</returns>
		private List<MachiningSpeedPoint> GetSpeedPointsNormal()
		{
			// The Side view asks for the slot as a two-point segment, and the normal path expects
			// exactly that segment. Item1 supplies the panel bounds and Item3 supplies the handle
			// parameters used for the rest of the method.
			Tuple<PanelSimpleForRotate, List<LwPolylineVertex>, CDoorHandleParam> tempInfo
				= this.GetVertexesFromParam(true, MachineStyleEnum.DoorHandle, HandleViewType.Side);

			PanelSimpleForRotate partSimpleRotated = tempInfo.Item1;
			CDoorHandleParam camParam = tempInfo.Item3;
			// The vertex list is turned into Vector3 points, and every later X or Y comparison
			// uses these points.
			List<Vector3> lwPolylineVertexesOut = netMap.GeoMapHelper.LwPolylineToPolyline(tempInfo.Item2, false, true);

			double partThick = partSimpleRotated.Thickness;
			double partMaxX = partSimpleRotated.MaxX;
			double partMinX = partSimpleRotated.MinX;
			double partMaxY = partSimpleRotated.MaxY;
			double partMinY = partSimpleRotated.MinY;

			double cutterDia = this.handleTool.Diameter;
			double safedist = this.handleTool.SafeDist;
			double paramDepth = camParam.Depth;
			double paramWidth = camParam.Width;
			OperatePlaneFlags paramFaceType = camParam.CurFace;

			// Everything below indexes elements 0 and 1, so any other point count stops here with
			// a CamException.
			if (lwPolylineVertexesOut.Count != 2)
			{
				throw new CamException(
					Obledex.Phoenix.Localization.Localizer.LS("netG.CamException", "捕捉到Cam异常！")
					+ "\r\nDoorHandle InnerA Error");
			}

			double dfRadius = cutterDia * 0.5;

			List<Vector3> lwPolylineVertexesIn2 = new List<Vector3>();
			// The copy lets the pass ends be pushed outward below, while lwPolylineVertexesOut
			// keeps the original ends for the edge-clearing points.
			lwPolylineVertexesIn2.AddRange(lwPolylineVertexesOut);

			// extLen is the distance the pass ends are pushed out: the cutter radius plus the side
			// avoid distance from the station settings.
			double extLen = dfRadius + CommonHelper.GetSideAvoidDistance(this.handleTool, this.paramStation, false);
			int handleBrokenType = CommonHelper.GetHandleNeedBroken(camParam, this.paramStation);

			// For broken type 2 on a horizontal segment, both ends move outward along X by extLen
			// so the pass begins and ends beyond the segment. For example, ends at X=600 and X=0
			// with extLen=8 become 608 and -8, whichever end is larger.
			if (handleBrokenType == 2)
			{
				if (lwPolylineVertexesIn2[0].Y == lwPolylineVertexesIn2[1].Y)
				{
					if (lwPolylineVertexesIn2[0].X > lwPolylineVertexesIn2[1].X)
					{
						lwPolylineVertexesIn2[0] = new Vector3(lwPolylineVertexesIn2[0].X + extLen, lwPolylineVertexesIn2[0].Y, lwPolylineVertexesIn2[0].Z);
						lwPolylineVertexesIn2[1] = new Vector3(lwPolylineVertexesIn2[1].X - extLen, lwPolylineVertexesIn2[1].Y, lwPolylineVertexesIn2[0].Z);
					}
					else
					{
						lwPolylineVertexesIn2[0] = new Vector3(lwPolylineVertexesIn2[0].X - extLen, lwPolylineVertexesIn2[0].Y, lwPolylineVertexesIn2[0].Z);
						lwPolylineVertexesIn2[1] = new Vector3(lwPolylineVertexesIn2[1].X + extLen, lwPolylineVertexesIn2[1].Y, lwPolylineVertexesIn2[0].Z);
					}
				}
			}

			// This is the output list. Each depth layer appends park moves, clearing loops and
			// link passes to it in that order.
			List<MachiningSpeedPoint> machiningSpeedPoints = new List<MachiningSpeedPoint>();

			// 坐标连接的区间
			List<Tuple<Vector3, Vector3>> linksPosition = new List<Tuple<Vector3, Vector3>>();

			// 边部切宽坐标
			List<Vector3> startPark = new List<Vector3>();
			List<Vector3> endPark = new List<Vector3>();

			// 清理边缘
			List<Vector3> clearEdgeArrExt = new List<Vector3>();

			// 边部区域的加工点数据，2个点也当做多个点
			List<Tuple<Vector3, List<Vector3>, Vector3>> clearEdgePositions
				= new List<Tuple<Vector3, List<Vector3>, Vector3>>();

			// leadLength sets how far the safe approach and retract points stand off the panel.
			double leadLength = CommonHelper.GetSideAvoidDistance(this.handleTool, this.paramStation, true);
			// thickClearEdge is the total width taken by the edge-clearing loops.
			double thickClearEdge = CommonHelper.GetClearEdgeThickness(camParam, this.handleTool, this.paramStation);
			int clearEdgeDirection = CommonPosUtil.GetMachineDirectionForHandleSide(
				this.handleTool, this.paramStation, camParam.CleanEdgeDirection);

			// If the slot is no wider than the clearing thickness, clearing is turned off and the
			// link passes cover the whole width.
			if (paramWidth <= thickClearEdge)
			{
				thickClearEdge = 0;
			}

			// edgeStep is the sideways step between passes, derived from the cutter diameter and
			// the slot tool spacing.
			double edgeStep = CommonPosUtil.GetCutLengthForDiameter(cutterDia, this.paramStation.SlotToolSpacing);

			// A positive HandleToolMaxFeedLength caps the step. For example, a computed step of 12
			// with a cap of 8 gives 8; a cap of 0 or less leaves the step unchanged.
			if (this.paramStation.HandleToolMaxFeedLength > 0)
			{
				if (this.paramStation.HandleToolMaxFeedLength < edgeStep)
				{
					edgeStep = this.paramStation.HandleToolMaxFeedLength;
				}
			}

			List<OperatePlaneFlags> backClearEdgeType = new List<OperatePlaneFlags>();
			List<OperatePlaneFlags> frontClearEdgeType = new List<OperatePlaneFlags>();
			// handleLen is the cutter radius minus the broken length; it sets how far the inner
			// park point sits.
			double handleLen = cutterDia * 0.5 - CommonHelper.GetHandleBrokenLen(camParam, this.handleTool, this.paramStation, true);

			// 递铣方向
			backClearEdgeType.Add(OperatePlaneFlags.DirectionFront);
			// backClearEdgeType holds the front and back directions. frontClearEdgeType holds
			// Direction followed by those two. These lists tell the position helpers which edges
			// to offset from.
			backClearEdgeType.Add(OperatePlaneFlags.DirectionBack);
			frontClearEdgeType.Add(OperatePlaneFlags.Direction);
			frontClearEdgeType.AddRange(backClearEdgeType);

			// 获取清边辅助点
			double edgeCutterPos = 0;
			double edgeCutterDepth = 0;
			double edgeCutterDepthFix = 0;

			// edgeCutterDepth starts at the panel edge MaxY. edgeCutterDepthFix is the innermost
			// tool-centre Y. For example, MaxY=400, Width=30 and a 12 diameter give 400-30+6=376.
			// edgeCutterPos keeps the start value so a later step can tell whether the depth
			// moved.
			edgeCutterDepth = partMaxY;
			edgeCutterDepthFix = partMaxY - paramWidth + cutterDia * 0.5;
			edgeCutterPos = edgeCutterDepth;

			// 提刀部分，添加抬刀补上的点
			if (CommonHelper.GetHandleNeedBroken(camParam, this.paramStation) == 1)
			{
				// Broken type 1 builds park pairs at both ends on the innermost Y. Each pair holds
				// an approach point offset by leadLength and a cut point offset by handleLen. Each
				// park list then has exactly two entries, and later steps test for that count.
				Vector3 lwPolylineVertexesIn2Start = new Vector3(lwPolylineVertexesIn2[0].X, edgeCutterDepthFix, 0);
				Vector3 lwPolylineVertexesIn2End = new Vector3(lwPolylineVertexesIn2[1].X, edgeCutterDepthFix, 0);

				Vector3 arcPosStart = CommonPosUtil.GetSafePositionForFeedBackTool(
					lwPolylineVertexesIn2Start, partMaxX, partMinX, partMaxY, partMinY, leadLength, backClearEdgeType, true);
				Vector3 arcPosEnd = CommonPosUtil.GetSafePositionForFeedBackTool(
					lwPolylineVertexesIn2End, partMaxX, partMinX, partMaxY, partMinY, leadLength, backClearEdgeType, true);
				Vector3 dirPosStart = CommonPosUtil.GetSafePositionForFeedBackTool(
					lwPolylineVertexesIn2Start, partMaxX, partMinX, partMaxY, partMinY, handleLen, backClearEdgeType, false, true);
				Vector3 dirPosEnd = CommonPosUtil.GetSafePositionForFeedBackTool(
					lwPolylineVertexesIn2End, partMaxX, partMinX, partMaxY, partMinY, handleLen, backClearEdgeType, false, true);
				startPark.Add(arcPosStart);
				startPark.Add(dirPosStart);
				endPark.Add(arcPosEnd);
				endPark.Add(dirPosEnd);
			}

			// 边部切除
			double edgeCutterCur = 0;

			if (thickClearEdge > 0)
			{
				if (edgeStep > 0)
				{
					// The In3 points lie on the innermost Y and the In2 points lie on the panel
					// edge. Both use the unextended segment ends.
					Vector3 lwPolylineVertexesIn3Start = new Vector3(lwPolylineVertexesOut[0].X, edgeCutterDepthFix, 0);
					Vector3 lwPolylineVertexesIn3End = new Vector3(lwPolylineVertexesOut[1].X, edgeCutterDepthFix, 0);
					Vector3 lwPolylineVertexesIn2Start = new Vector3(lwPolylineVertexesOut[0].X, edgeCutterDepth, 0);
					Vector3 lwPolylineVertexesIn2End = new Vector3(lwPolylineVertexesOut[1].X, edgeCutterDepth, 0);
					bool clearEdgeHappend = false;
					// These two points, offset by the cutter radius, serve as the shared entry and
					// exit of every clearing loop.
					Vector3 clearEdgeArrPositionXTemp = CommonPosUtil.GetEdgeMachinePosForThroughOut(
						lwPolylineVertexesIn3Start, partMaxX, partMinX, partMaxY, partMinY, dfRadius, backClearEdgeType);
					Vector3 clearEdgeArrPositionXTempEnd = CommonPosUtil.GetEdgeMachinePosForThroughOut(
						lwPolylineVertexesIn3End, partMaxX, partMinX, partMaxY, partMinY, dfRadius, backClearEdgeType);

					// Each pass widens the cut by edgeStep. The value is clamped to thickClearEdge
					// and to paramWidth, and a clamp sets the flag that ends the loop after that
					// pass. For example, thickness 20 with step 8 gives passes at 8, 16 and 20.
					while (edgeCutterCur < thickClearEdge) {
						edgeCutterCur += edgeStep;
						if (edgeCutterCur >= thickClearEdge) {
							edgeCutterCur = thickClearEdge;
							clearEdgeHappend = true;
						}

						if (edgeCutterCur > paramWidth) {
							edgeCutterCur = paramWidth;
							clearEdgeHappend = true;
						}

						// A fresh list is needed for each pass because the tuple stored below
						// keeps a reference to it.
						clearEdgeArrExt = new List<Vector3>();

						// 边部区域的点，刀具中点的计算多算了一半的刀径
						Vector3 clearEdgeArr = CommonPosUtil.GetEdgeMachinePosForThroughOut(
							lwPolylineVertexesIn3Start, partMaxX, partMinX, partMaxY, partMinY, dfRadius - edgeCutterCur, backClearEdgeType);
						Vector3 clearEdgeArrPositionX = CommonPosUtil.GetEdgeMachinePosForThroughOut(
							lwPolylineVertexesIn3End, partMaxX, partMinX, partMaxY, partMinY, dfRadius - edgeCutterCur, backClearEdgeType);
						Vector3 clearEdgeArrPositionY = CommonPosUtil.GetEdgeMachinePosForThroughOut(
							lwPolylineVertexesIn2Start, partMaxX, partMinX, partMaxY, partMinY, dfRadius - edgeCutterCur, frontClearEdgeType);
						Vector3 clearEdgeArrPositionZ = CommonPosUtil.GetEdgeMachinePosForThroughOut(
							lwPolylineVertexesIn2End, partMaxX, partMinX, partMaxY, partMinY, dfRadius - edgeCutterCur, frontClearEdgeType);

						// The order is start-inner, start-edge, end-edge, end-inner, which forms a
						// four-point loop. Its winding is tested later to choose the cut
						// direction.
						clearEdgeArrExt.Add(clearEdgeArr);
						clearEdgeArrExt.Add(clearEdgeArrPositionY);
						clearEdgeArrExt.Add(clearEdgeArrPositionZ);
						clearEdgeArrExt.Add(clearEdgeArrPositionX);

						// Each entry holds the entry point, the loop points and the exit point for
						// one clearing width.
						clearEdgePositions.Add(new Tuple<Vector3, List<Vector3>, Vector3>(
							clearEdgeArrPositionXTemp, clearEdgeArrExt, clearEdgeArrPositionXTempEnd));

						if (clearEdgeHappend)
						{
							break;
						}
					}
				}
			}

			// This sets the Y of the first link pass. A depth near 0 with clearing done moves
			// inward past the cleared width. With no clearing and the start value unchanged, the
			// first pass is one step in from the edge plus the radius: 400-8+6=398. Otherwise the
			// depth stays at the panel edge.
			if (MathHelper.IsEqual(edgeCutterDepth, 0, 5e-05) && clearEdgeArrExt.Count > 0)
			{
				edgeCutterDepth = edgeCutterDepth - edgeCutterCur - edgeStep + cutterDia * 0.5;
			}
			else if (MathHelper.IsEqual(thickClearEdge, 0, 5e-05))
			{
				if (edgeCutterPos == edgeCutterDepth)
				{
					edgeCutterDepth = edgeCutterDepth - edgeStep + cutterDia * 0.5;
				}
				else
				{
					edgeCutterDepth = edgeCutterDepth - edgeStep;
				}
			}

			// The first link pass can never lie inside the innermost tool-centre line.
			if (edgeCutterDepth < edgeCutterDepthFix)
			{
				edgeCutterDepth = edgeCutterDepthFix;
			}

			// 坐标点
			int maxRetry = 100;

			// Link passes are added only if clearing did not already take the full slot width.
			if (edgeCutterCur < paramWidth)
			{
				// Each iteration adds one horizontal segment between the extended ends at the
				// current Y. It then steps inward and clamps to the innermost line, stopping once
				// within 0.1 of it. From 398 with step 8 and limit 376, this gives passes at 398,
				// 390, 382 and 376.
				while (edgeCutterDepth >= edgeCutterDepthFix && maxRetry > 0)
				{
					--maxRetry;
					linksPosition.Add(new Tuple<Vector3, Vector3>(
						new Vector3(lwPolylineVertexesIn2[0].X, edgeCutterDepth, lwPolylineVertexesIn2[0].Z),
						new Vector3(lwPolylineVertexesIn2[1].X, edgeCutterDepth, lwPolylineVertexesIn2[0].Z)));

					if (edgeCutterDepth < (edgeCutterDepthFix + 0.1))
					{
						break;
					}

					edgeCutterDepth -= edgeStep;

					if (edgeCutterDepth < edgeCutterDepthFix)
					{
						edgeCutterDepth = edgeCutterDepthFix;
					}
				}
			}

			// 切深多层
			double cuttDepth = CommonPosUtil.GetCutDepthForTool(this.handleTool, this.paramStation);

			if (cuttDepth <= 0)
			{
				cuttDepth = 1000;
			}

			// This swaps the start and end parks so the park moves follow the clearing direction.
			// The test uses the winding of the first clearing loop when loops exist, otherwise a
			// side winding test between the two park cut points. Mode 2 with an anticlockwise
			// loop, or mode 1 with a clockwise loop, triggers the swap, and the second test uses
			// the opposite condition.
			if (clearEdgePositions.Count > 0)
			{
				bool isClearEdgeArrAntiClock = GeoMathUtil.IsPolygonAntiClockWise(clearEdgePositions[0].Item2);

				if ((clearEdgeDirection == 2 && isClearEdgeArrAntiClock)
					|| (clearEdgeDirection == 1 && !isClearEdgeArrAntiClock))
				{
					List<Vector3> cleatEdgeEse = new List<Vector3>();
					cleatEdgeEse.AddRange(startPark);
					startPark.Clear();
					startPark.AddRange(endPark);
					endPark.Clear();
					endPark.AddRange(cleatEdgeEse);
				}
			}
			else if (startPark.Count == 2 && endPark.Count == 2)
			{
				bool isClearEdgeArrAntiClock = CommonHelper.GetIsAntiClockForSidePos(
					endPark[1], startPark[1], cutterDia, partMaxX, partMinX, partMaxY, partMinY);

				if ((clearEdgeDirection == 2 && !isClearEdgeArrAntiClock)
					|| (clearEdgeDirection == 1 && isClearEdgeArrAntiClock))
				{
					List<Vector3> cleatEdgeEse = new List<Vector3>();
					cleatEdgeEse.AddRange(startPark);
					startPark.Clear();
					startPark.AddRange(endPark);
					endPark.Clear();
					endPark.AddRange(cleatEdgeEse);
				}
			}

			if (cuttDepth > 0)
			{
				double hasCinCuttDepth = 0;
				Vector3 cuttDepthval = new Vector3(0);
				// The layer count rounds up. For example, depth 18 with 8 per layer gives 3
				// layers, cut at 8, 16 and 18.
				int cuttDepthStep = (int)Math.Ceiling(paramDepth / cuttDepth);

				// depthOffset is the safe height used for rapid moves: thickness plus safe
				// distance above a top face, or the safe distance below a bottom face.
				Vector3 depthOffset = paramFaceType == OperatePlaneFlags.Top ?
					new Vector3(0, 0, partThick + safedist) : new Vector3(0, 0, -safedist);

				for (int i = 0; i < cuttDepthStep; i++)
				{
					hasCinCuttDepth += cuttDepth;

					if (hasCinCuttDepth > paramDepth)
					{
						hasCinCuttDepth = paramDepth;
					}

					// For a bottom face the Z value is the cut depth reached so far; for a top
					// face it is the thickness minus that depth. Any other face leaves Z at 0.
					if (paramFaceType == OperatePlaneFlags.Buttom)
					{
						cuttDepthval.Z = hasCinCuttDepth;
					}
					else if (paramFaceType == OperatePlaneFlags.Top)
					{
						cuttDepthval.Z = partThick - hasCinCuttDepth;
					}

					if (startPark.Count == 2 && endPark.Count == 2)
					{
						// From the second layer on, the tool first backs out to a safe point if it
						// is not already there. It then rises to safe height and moves rapidly
						// above the start park.
						if (i > 0 && machiningSpeedPoints.Count > 0)
						{
							Vector3 curPos = machiningSpeedPoints[machiningSpeedPoints.Count - 1].Point;
							Vector3 curPosSafe = CommonPosUtil.GetSafePositionForFeedBackTool(
								curPos, partMaxX, partMinX, partMaxY, partMinY, leadLength, backClearEdgeType, true);

							if (curPos != curPosSafe)
							{
								machiningSpeedPoints.Add(new MachiningSpeedPoint(curPosSafe, SpeedType.BombToFeedSpeed));
								machiningSpeedPoints.Add(new MachiningSpeedPoint(new Vector3(curPosSafe.X, curPosSafe.Y, 0) + depthOffset, SpeedType.BombToFeedSpeed));
								machiningSpeedPoints.Add(new MachiningSpeedPoint(startPark[0] + depthOffset, SpeedType.AbsPosMove));
							}
						}

						// Each park is plunged at its approach point and fed into its cut point at
						// BrokenSkinSpeed. The tool then backs out and rises, moves rapidly to the
						// end park, and repeats the same moves there.
						machiningSpeedPoints.Add(new MachiningSpeedPoint(startPark[0] + cuttDepthval, SpeedType.BombToFeedSpeed));
						machiningSpeedPoints.Add(new MachiningSpeedPoint(startPark[1] + cuttDepthval, SpeedType.FeedSpeed, false, camParam.BrokenSkinSpeed));
						machiningSpeedPoints.Add(new MachiningSpeedPoint(startPark[0] + cuttDepthval, SpeedType.BombToFeedSpeed));
						machiningSpeedPoints.Add(new MachiningSpeedPoint(startPark[0] + depthOffset, SpeedType.BombToFeedSpeed));
						machiningSpeedPoints.Add(new MachiningSpeedPoint(endPark[0] + depthOffset, SpeedType.AbsPosMove));
						machiningSpeedPoints.Add(new MachiningSpeedPoint(endPark[0] + cuttDepthval, SpeedType.BombToFeedSpeed));
						machiningSpeedPoints.Add(new MachiningSpeedPoint(endPark[1] + cuttDepthval, SpeedType.FeedSpeed, false, camParam.BrokenSkinSpeed));
						machiningSpeedPoints.Add(new MachiningSpeedPoint(endPark[0] + cuttDepthval, SpeedType.BombToFeedSpeed));
					}

					// Clearing loops for this layer are gathered in tempPositions and then merged
					// into the main list in one call.
					if (clearEdgePositions.Count > 0)
					{
						List<MachiningSpeedPoint> tempPositions = new List<MachiningSpeedPoint>();
						Vector3 curPos = Vector3.NaN;

						for (int ii = 0; ii < clearEdgePositions.Count; ii++)
						{
							bool isReverse = false;

							if (clearEdgePositions[ii].Item2.Count > 0)
							{
								// 方向锁定，清除掉需要缺口方向
								if (clearEdgeDirection == 0)
								{
									if (ii == 0 && machiningSpeedPoints.Count > 0)
									{
										curPos = machiningSpeedPoints[machiningSpeedPoints.Count - 1].Point;
									}
									else if (tempPositions.Count > 0)
									{
										curPos = tempPositions[tempPositions.Count - 1].Point;
									}

									if (!Vector3.IsNaN(curPos))
									{
										Vector3 curPosEse = clearEdgePositions[ii].Item2[0];
										Vector3 curPosStart = clearEdgePositions[ii].Item2[clearEdgePositions[ii].Item2.Count - 1];

										if (Vector3.Distance(curPos, curPosEse) > Vector3.Distance(curPos, curPosStart))
										{
											isReverse = true;
										}
									}

									if (ii == 0)
									{
										if (!isReverse)
										{
											tempPositions.Add(new MachiningSpeedPoint(
												clearEdgePositions[ii].Item1 + cuttDepthval, SpeedType.ClearEdgeSpeed, false, camParam.ClearEdgeSpeed));
										}
										else
										{
											tempPositions.Add(new MachiningSpeedPoint(
												clearEdgePositions[ii].Item3 + cuttDepthval, SpeedType.ClearEdgeSpeed, false, camParam.ClearEdgeSpeed));
										}
									}

									if (!isReverse)
									{
										clearEdgePositions[ii].Item2.ForEach(o => tempPositions.Add(new MachiningSpeedPoint(o + cuttDepthval, SpeedType.ClearEdgeSpeed, false, camParam.ClearEdgeSpeed)));
									}
									else
									{
										for (int pointIndex = clearEdgePositions[ii].Item2.Count - 1; pointIndex >= 0; pointIndex--)
										{
											tempPositions.Add(new MachiningSpeedPoint(clearEdgePositions[ii].Item2[pointIndex] + cuttDepthval, SpeedType.ClearEdgeSpeed, false, camParam.ClearEdgeSpeed));
										}
									}

									if (ii == clearEdgePositions.Count - 1)
									{
										if (!isReverse)
										{
											tempPositions.Add(new MachiningSpeedPoint(
												clearEdgePositions[ii].Item3 + cuttDepthval, SpeedType.ClearEdgeSpeed, false, camParam.ClearEdgeSpeed));
										}
										else
										{
											tempPositions.Add(new MachiningSpeedPoint(
												clearEdgePositions[ii].Item1 + cuttDepthval, SpeedType.ClearEdgeSpeed, false, camParam.ClearEdgeSpeed));
										}
									}
								}
								else if (clearEdgeDirection == 1 || clearEdgeDirection == 2)
								{
									// 方向顺铣或逆铣所以需判定方向
									bool clearEdgeArrAntiClockSub = GeoMathUtil.IsPolygonAntiClockWise(clearEdgePositions[ii].Item2);

									if ((clearEdgeDirection == 1 && clearEdgeArrAntiClockSub)
										|| (clearEdgeDirection == 2 && !clearEdgeArrAntiClockSub))
									{
										isReverse = true;
									}

									List<MachiningSpeedPoint> tempPositionsSub = new List<MachiningSpeedPoint>();

									if (!isReverse)
									{
										tempPositionsSub.Add(new MachiningSpeedPoint(
											clearEdgePositions[ii].Item1 + cuttDepthval, SpeedType.ClearEdgeSpeed, false, camParam.ClearEdgeSpeed));
										clearEdgePositions[ii].Item2.ForEach(o => tempPositionsSub.Add(new MachiningSpeedPoint(o + cuttDepthval, SpeedType.ClearEdgeSpeed, false, camParam.ClearEdgeSpeed)));
										tempPositionsSub.Add(new MachiningSpeedPoint(
											clearEdgePositions[ii].Item3 + cuttDepthval, SpeedType.ClearEdgeSpeed, false, camParam.ClearEdgeSpeed));
									}
									else
									{
										tempPositionsSub.Add(new MachiningSpeedPoint(
											clearEdgePositions[ii].Item3 + cuttDepthval, SpeedType.ClearEdgeSpeed, false, camParam.ClearEdgeSpeed));

										for (int pointIndex = clearEdgePositions[ii].Item2.Count - 1; pointIndex >= 0; pointIndex--)
										{
											tempPositionsSub.Add(new MachiningSpeedPoint(clearEdgePositions[ii].Item2[pointIndex] + cuttDepthval, SpeedType.ClearEdgeSpeed, false, camParam.ClearEdgeSpeed));
										}

										tempPositionsSub.Add(new MachiningSpeedPoint(
											clearEdgePositions[ii].Item1 + cuttDepthval, SpeedType.ClearEdgeSpeed, false, camParam.ClearEdgeSpeed));
									}

									CommonPosUtil.MergeMchinePosintsFromList(tempPositions, tempPositionsSub, this.paramStation, paramFaceType, this.handleTool, partMaxX, partMinX, partMaxY, partMinY, partThick, 1);
								}
							}
						}

						if (tempPositions.Count > 0)
						{
							CommonPosUtil.MergeMchinePosintsFromList(machiningSpeedPoints, tempPositions, this.paramStation, paramFaceType, this.handleTool, partMaxX, partMinX, partMaxY, partMinY, partThick, 1);
						}
					}

					// Link passes are cut at every layer, after that layer's parks and clearing
					// loops.
					for (int ii = 0; ii < linksPosition.Count; ii++)
					{
						Tuple<Vector3, Vector3> coord = linksPosition[ii];
						int direction = CommonPosUtil.GetMachineDirectionForHandle(
							this.handleTool, this.paramStation, camParam.MachingDirection);

						// 连线方向
						if (direction == 0)
						{
							Vector3 coord1 = coord.Item1;
							Vector3 coord2 = coord.Item2;
							Vector3 coord1X = coord.Item1;
							Vector3 coord2X = coord.Item2;

							if (machiningSpeedPoints.Count > 0)
							{
								Vector3 startPos = machiningSpeedPoints[machiningSpeedPoints.Count - 1].Point;

								if (Vector3.Distance(startPos, coord1) > Vector3.Distance(startPos, coord2))
								{
									coord1X = coord2;
									coord2X = coord1;
								}
							}

							if (ii == 0 && clearEdgePositions.Count > 0)
							{
								coord1X = CommonPosUtil.GetEdgeMachinePosForThroughOut(
									coord1X, partMaxX, partMinX, partMaxY, partMinY, dfRadius, backClearEdgeType);
							}

							machiningSpeedPoints.Add(new MachiningSpeedPoint(coord1X + cuttDepthval, SpeedType.BombToFeedSpeed));
							machiningSpeedPoints.Add(new MachiningSpeedPoint(coord2X + cuttDepthval, SpeedType.BombToFeedSpeed));
						}
						else
						{
							List<MachiningSpeedPoint> machiningSpeedSub = new List<MachiningSpeedPoint>();
							List<Vector3> temPosList = new List<Vector3>();
							temPosList.Add(coord.Item1);
							temPosList.Add(coord.Item2);

							// The winding test uses the larger of the cutter diameter and the slot
							// width.
							double realCuttDia = Math.Max(cutterDia, camParam.Width);

							bool antiClock = CommonHelper.GetIsAntiClockForSidePos(
								temPosList[0], temPosList[1], realCuttDia, partMaxX, partMinX, partMaxY, partMinY);

							// The pass is reversed when mode 1 finds it anticlockwise or mode 2
							// finds it clockwise.
							if ((direction == 1 && antiClock) || (direction == 2 && !antiClock))
							{
								temPosList.Reverse();
							}

							// 边部需要提刀处理
							if (handleBrokenType == 2)
							{
								List<Vector3> spStart = new List<Vector3>();
								List<Vector3> spEnd = new List<Vector3>();
								List<Vector3> sp = new List<Vector3>();
								List<Vector3> epEnd = new List<Vector3>();
								List<Vector3> spBreakStart = new List<Vector3>();
								List<Vector3> spBreakEnd = new List<Vector3>();

								DoorHandlePos.GetBrokenPointsForDistance(
									temPosList, partMaxX, partMinX, partMaxY, partMinY, this.paramStation, this.handleTool, camParam,
									spStart, spEnd, spBreakStart, sp, epEnd, spBreakEnd, 2);

								// 判定是否是提刀点
								if (epEnd.Count > 0)
								{
									if (spStart.Count > 0)
									{
										for (int j = 0; j < spStart.Count; j++)
										{
											machiningSpeedSub.Add(new MachiningSpeedPoint(spStart[j] + cuttDepthval, SpeedType.BombToFeedSpeed));
										}
									}

									if (spEnd.Count > 0)
									{
										for (int j = 0; j < spEnd.Count; j++)
										{
											// The first spEnd point is a plunge; the rest are fed
											// at BrokenSkinSpeed.
											if (j == 0)
											{
												machiningSpeedSub.Add(new MachiningSpeedPoint(spEnd[j] + cuttDepthval, SpeedType.BombToFeedSpeed));
											}
											else
											{
												machiningSpeedSub.Add(new MachiningSpeedPoint(spEnd[j] + cuttDepthval, SpeedType.FeedSpeed, false, camParam.BrokenSkinSpeed));
											}
										}
									}

									if (epEnd.Count > 0)
									{
										for (int j = 0; j < epEnd.Count; j++)
										{
											machiningSpeedSub.Add(new MachiningSpeedPoint(epEnd[j] + cuttDepthval, SpeedType.BombToFeedSpeed));
										}
									}

									if (spBreakStart.Count > 0)
									{
										for (int j = 0; j < spBreakStart.Count; j++)
										{
											if (j == 0)
											{
												machiningSpeedSub.Add(new MachiningSpeedPoint(spBreakStart[j] + cuttDepthval, SpeedType.BombToFeedSpeed));
											}
											else
											{
												machiningSpeedSub.Add(new MachiningSpeedPoint(spBreakStart[j] + cuttDepthval, SpeedType.FeedSpeed, false, camParam.BrokenSkinSpeed));
											}
										}
									}

									if (sp.Count > 0)
									{
										for (int j = 0; j < sp.Count; j++)
										{
											machiningSpeedSub.Add(new MachiningSpeedPoint(sp[j] + cuttDepthval, SpeedType.BombToFeedSpeed));
										}
									}
								}
								else if (spBreakEnd.Count > 0)
								{
									if (spStart.Count > 0)
									{
										for (int j = 0; j < spStart.Count; j++)
										{
											machiningSpeedSub.Add(new MachiningSpeedPoint(spStart[j] + cuttDepthval, SpeedType.BombToFeedSpeed));
										}
									}

									if (spBreakEnd.Count > 0)
									{
										for (int j = 0; j < spBreakEnd.Count; j++)
										{
											machiningSpeedSub.Add(new MachiningSpeedPoint(spBreakEnd[j] + cuttDepthval, SpeedType.FeedSpeed, false, camParam.BrokenSkinSpeed));
										}
									}

									if (sp.Count > 0)
									{
										for (int j = 0; j < sp.Count; j++)
										{
											machiningSpeedSub.Add(new MachiningSpeedPoint(sp[j] + cuttDepthval, SpeedType.BombToFeedSpeed));
										}
									}
								}
								else if (temPosList.Count > 0)
								{
									for (int j = 0; j < temPosList.Count; j++)
									{
										machiningSpeedSub.Add(new MachiningSpeedPoint(temPosList[j] + cuttDepthval, SpeedType.BombToFeedSpeed));
									}
								}
							}
							else if (temPosList.Count > 0)
							{
								for (int j = 0; j < temPosList.Count; j++)
								{
									machiningSpeedSub.Add(new MachiningSpeedPoint(temPosList[j] + cuttDepthval, SpeedType.BombToFeedSpeed));
								}
							}

							// The pass joins the main path through the shared merge helper rather
							// than by a plain append.
							CommonPosUtil.MergeMchinePosintsFromList(machiningSpeedPoints, machiningSpeedSub, this.paramStation, paramFaceType, this.handleTool, partMaxX, partMinX, partMaxY, partMinY, partThick, 1);
						}
					}
				}
			}

			// 坐标偏移
			Vector3 firstCoord = machiningSpeedPoints[0].Point;
			Vector3 lastCoord = machiningSpeedPoints[machiningSpeedPoints.Count - 1].Point;

			// Lead-in and lead-out safe points are derived from the first and last points. Each is
			// added only when it differs from the point it guards. The index reads above need the
			// passes to have produced at least one point.
			Vector3 sidesafedistTopOffsetFirst = CommonPosUtil.GetSafePositionForFeedBackTool(
				firstCoord, partMaxX, partMinX, partMaxY, partMinY, leadLength, backClearEdgeType, true);
			Vector3 sidesafedistTopOffsetLast = CommonPosUtil.GetSafePositionForFeedBackTool(
				lastCoord, partMaxX, partMinX, partMaxY, partMinY, leadLength, backClearEdgeType, true);

			if (sidesafedistTopOffsetFirst != firstCoord)
			{
				machiningSpeedPoints.Insert(0, new MachiningSpeedPoint(sidesafedistTopOffsetFirst, SpeedType.AbsPosMoveFirst));
			}

			if (sidesafedistTopOffsetLast != lastCoord)
			{
				machiningSpeedPoints.Add(new MachiningSpeedPoint(sidesafedistTopOffsetLast, SpeedType.AbsPosMoveLast));
			}

			// 进行坐标转换
			if (camParamSource.Direction != OperatePlaneFlags.Direction)
			{
				// The path was built for the default direction, so it is rotated back to the
				// source direction of the handle.
				machiningSpeedPoints = RotateCommon.GetRotateAngleForMachinePoints(
					RotateCommon.GetRangleFromDirection(
						OperatePlaneFlags.Direction,
						this.camParamSource.Direction),
					partSimpleRotated,
					machiningSpeedPoints).Item2;
			}

			return machiningSpeedPoints;
		}

		/// <summary>
		/// 获取加工点：清理边缘
		/// </summary>
		/// <returns>加工点数组</returns>
		private List<MachiningSpeedPoint> GetSpeedPointsHandleThroughtOutClearEdge()
		{
			// Copies the panel bounds so that rotating them does not change panelSimple.
			PanelSimpleForRotate partSimpleForRotate1 = new PanelSimpleForRotate(
				this.panelSimple.Length,
				this.panelSimple.Width,
				this.panelSimple.Thickness,
				this.panelSimple.MaxX,
				this.panelSimple.MinX,
				this.panelSimple.MaxY,
				this.panelSimple.MinY);

			// The deep copy lets the face, direction and arrow fields be rewritten for the rotated
			// frame without changing camParamSource.
			CDoorHandleParam camParam = ObjectHelper.DeepCopy(this.camParamSource);

			// For a non-default direction, the panel is rotated into the default frame. The face,
			// direction and arrow values are updated for the same angle, with a Top flip type.
			if (camParamSource.Direction != OperatePlaneFlags.Direction)
			{
				double angleFixed = RotateCommon.GetRangleFromDirection(
					this.camParamSource.Direction, OperatePlaneFlags.Direction);

				partSimpleForRotate1 = RotateCommon.GetRotateAngleForLwPolyline(angleFixed, partSimpleForRotate1).Item1;

				OperatePlaneFlags fliptype = OperatePlaneFlags.Top;

				Tuple<OperatePlaneFlags, OperatePlaneFlags, OperatePlaneFlags> tempDirections =
					CHoleMath.UpdateFaceArrowDirectionRotateResult(
						angleFixed, fliptype, camParam.CurFace, camParam.Direction, camParam.ArrowFace);

				camParam.CurFace = tempDirections.Item1;
				camParam.Direction = tempDirections.Item2;
				camParam.ArrowFace = tempDirections.Item3;
			}

			double partThick = partSimpleForRotate1.Thickness;
			double partMaxX = partSimpleForRotate1.MaxX;
			double partMinX = partSimpleForRotate1.MinX;
			double partMaxY = partSimpleForRotate1.MaxY;
			double partMinY = partSimpleForRotate1.MinY;

			double cutterDia = this.handleTool.Diameter;
			List<MachiningSpeedPoint> machiningSpeedPoints = new List<MachiningSpeedPoint>();

			Vector3 cleanEdgeArrPosition = new Vector3(0);
			Vector3 cleanEdgeArrPositionEnd = new Vector3(0);

			double leadLength = CommonHelper.GetSideAvoidDistance(this.handleTool, this.paramStation, true);

			double clearEdgeArrPositionShift = 0;

			// ClearEdgeBias shifts the line only when the clear-edge tool is valid; otherwise the
			// shift stays 0.
			if (camParam.IsClearEdgeToolValid)
			{
				clearEdgeArrPositionShift = camParam.ClearEdgeBias;
			}

			// Each direction gives one straight line across the panel, extended by leadLength past
			// both sides. It is offset Width minus shift minus radius from the matching edge. For
			// Direction with MaxY=400, Width=30, no shift and a 12 diameter, Y=400-24=376 and X
			// runs from MaxX+lead to MinX-lead. A direction matching no branch leaves both ends at
			// the origin.
			if (camParam.Direction == OperatePlaneFlags.DirectionLeft)
			{
				cleanEdgeArrPosition.X = partMaxX + leadLength;
				cleanEdgeArrPosition.Y = partMinY + camParam.Width - clearEdgeArrPositionShift - (cutterDia * 0.5);
				cleanEdgeArrPositionEnd.X = partMinX - leadLength;
				cleanEdgeArrPositionEnd.Y = partMinY + camParam.Width - clearEdgeArrPositionShift - (cutterDia * 0.5);
			}
			else if (camParam.Direction == OperatePlaneFlags.Direction)
			{
				cleanEdgeArrPosition.X = partMaxX + leadLength;
				cleanEdgeArrPosition.Y = partMaxY - (camParam.Width - clearEdgeArrPositionShift - (cutterDia * 0.5));
				cleanEdgeArrPositionEnd.X = partMinX - leadLength;
				cleanEdgeArrPositionEnd.Y = partMaxY - (camParam.Width - clearEdgeArrPositionShift - (cutterDia * 0.5));
			}
			else if (camParam.Direction == OperatePlaneFlags.DirectionFront)
			{
				cleanEdgeArrPosition.X = partMinX + (camParam.Width - clearEdgeArrPositionShift - (cutterDia * 0.5));
				cleanEdgeArrPosition.Y = partMaxY + leadLength;
				cleanEdgeArrPositionEnd.X = partMinX + (camParam.Width - clearEdgeArrPositionShift - (cutterDia * 0.5));
				cleanEdgeArrPositionEnd.Y = partMinY - leadLength;
			}
			else if (camParam.Direction == OperatePlaneFlags.DirectionBack)
			{
				cleanEdgeArrPosition.X = partMaxX - (camParam.Width - clearEdgeArrPositionShift - (cutterDia * 0.5));
				cleanEdgeArrPosition.Y = partMaxY + leadLength;
				cleanEdgeArrPositionEnd.X = partMaxX - (camParam.Width - clearEdgeArrPositionShift - (cutterDia * 0.5));
				cleanEdgeArrPositionEnd.Y = partMinY - leadLength;
			}

			// 清边抬刀
			Vector3 cleanEdgeCuttDepthval = doorhandleBase.ParamObj.CurFace == OperatePlaneFlags.Top ?
				new Vector3(0, 0, partThick - camParam.Depth) : new Vector3(0, 0, camParam.Depth);

			// Both points sit at full slot depth: thickness minus depth when the base parameter
			// face is Top, otherwise the depth itself. The path is a single pass with no layering
			// and no lead-in points.
			machiningSpeedPoints.Add(new MachiningSpeedPoint(
				cleanEdgeArrPosition + cleanEdgeCuttDepthval, SpeedType.BombToFeedSpeed));
			machiningSpeedPoints.Add(new MachiningSpeedPoint(
				cleanEdgeArrPositionEnd + cleanEdgeCuttDepthval, SpeedType.BombToFeedSpeed));

			if (camParamSource.Direction != OperatePlaneFlags.Direction)
			{
				// The line is rotated back from the default frame to the source direction,
				// matching the normal path.
				machiningSpeedPoints = RotateCommon.GetRotateAngleForMachinePoints(
					RotateCommon.GetRangleFromDirection(
						OperatePlaneFlags.Direction,
						this.camParamSource.Direction),
					partSimpleForRotate1,
					machiningSpeedPoints).Item2;
			}

			return machiningSpeedPoints;
		}
	}
}
