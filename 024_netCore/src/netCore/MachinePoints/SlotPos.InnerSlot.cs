/*
 * Builds the machining speed point list for an inner slot. The slot's front-plane outline is made
 * anticlockwise and passed through GeoMathUtil's path routine. When the slot is wide enough across
 * its short axis, parallel fill passes are added, ordered zigzag, and followed by the processed
 * outline. GetMachinePosForDepth then adds depth, lead points are placed at each end, and every
 * point is mapped from slot-local coordinates onto the panel face named by OperatePlane.
 */
using Microsoft.Win32;
using Model.Helper;
using NceCrcHelper;
using netAliases;
using netCore.average;
using netCore.Config;
using netCore.HelperExtension;
using netCore.MachinePoints;
using netCore.Model;
using netCore.netMap;
using netCore.ParamHelper;
using netCore.Util;
using netDxf;
using netG;
using netHole;
using netModel;
using netModel.Enum;
using netToolLib;
using RtcpNetFrameWorkWrapper;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Obledex.Phoenix.Log;
using static NceCrcHelper.NceCrcApi;

namespace netCore.MachinePoints
{
	public partial class SlotPos
	{
		private static List<MachiningSpeedPoint> GetMachiningSpeedPointsInner(CBaseSlot slotBase, double panelMaxX, double panelMinX, double panelMaxY, double panelMinY, GlobalProcessParamUtil paramStation, double panelheight, CTool slotTool, BaseCamObject SourceObject = null)
		{
			var toolRad = slotTool.Diameter * 0.5;
			crc_t isInteferCrc = crc_t.CRCTOOL_NON;

			// The outline is always taken from the front plane; the real face is applied only in
			// the final mapping loop.
			List<Vector3> toolPathPts = ParamToSlot.GetSlotVertexesFromParam(slotBase, OperatePlaneFlags.OPERATE_PLANE_FRONT_FLAG).LwPolylineToPolyline(true, true);

			// The outline is made anticlockwise before it is passed to
			// PoylinePtVsDoCrcJudgeException.
			if (!toolPathPts.IsPolygonAntiClockWise())
			{
				toolPathPts.Reverse();
			}

			List<Vector3> modifiedToolPathPoslist = new List<Vector3>();
			// If the call returns false, it is tried once more with the same arguments; a second
			// false returns an empty list and nothing is machined.
			if (!GeoMathUtil.PoylinePtVsDoCrcJudgeException(toolPathPts, ref modifiedToolPathPoslist, isInteferCrc, toolRad, insert_t.add_note_1_to_crc_path_interfer_segment))
			{
				if (!GeoMathUtil.PoylinePtVsDoCrcJudgeException(toolPathPts, ref modifiedToolPathPoslist, isInteferCrc, toolRad, insert_t.add_note_1_to_crc_path_interfer_segment))
				{
					return new List<MachiningSpeedPoint>();
				}
			}
			List<Vector3> finalPolylnPoints = modifiedToolPathPoslist;
			double modifiedMaxY = finalPolylnPoints.Max(o => o.Y);
			double modifiedMaxX = finalPolylnPoints.Max(o => o.X);
			double modifiedMinY = finalPolylnPoints.Min(o => o.Y);
			double modifiedMinX = finalPolylnPoints.Min(o => o.X);

			// The longer side of the bounding box sets the pass direction: a 120 wide by 40 tall
			// box gives horizontal passes.
			bool isHorizontally = true;
			if (modifiedMaxY - modifiedMinY > modifiedMaxX - modifiedMinX)
			{
				isHorizontally = false;
			}
			// The braced block below runs unconditionally, so hasCenter is true from here on. The
			// center is the midpoint of the unprocessed outline's bounding box: an X range of 10
			// to 50 gives X = 30.
			bool hasCenter = false;
			Vector3 center = Vector3.NaN;
			{
				hasCenter = true;
				center.X = (toolPathPts.Min(o => o.X) + toolPathPts.Max(o => o.X)) * 0.5;
				center.Y = (toolPathPts.Min(o => o.Y) + toolPathPts.Max(o => o.Y)) * 0.5;
			}
			double spacing = CommonPosUtil.GetCutLengthForDiameter(slotTool.Diameter, paramStation.SlotToolSpacing, false);
			// Fill passes are made only when the slot's short extent is at least one spacing. With
			// a height of 20 and a spacing of 25, cutLines stays empty and only the outline is
			// cut.
			bool isCornerPoly = true;
			if (isHorizontally == true && modifiedMaxY - modifiedMinY < spacing)
			{
				isCornerPoly = false;
			}
			if (isHorizontally == false && modifiedMaxX - modifiedMinX < spacing)
			{
				isCornerPoly = false;
			}

			List<List<Vector3>> cutLines = new List<List<Vector3>>();
			if (isCornerPoly)
			{
				double panelMax_SideDirection = panelMaxX;
				double panelMin_SideDirection = panelMinX;
				double panelMin_MajorDirection = panelMinY;
				// Top and bottom faces keep the X side range; left and right faces use the Y
				// range. Both set the major minimum to 0.
				if (slotBase.OperatePlane == OperatePlaneFlags.OPERATE_PLANE_TOP_FLAG || slotBase.OperatePlane == OperatePlaneFlags.OPERATE_PLANE_BOTTOM_FLAG)
				{
					panelMin_MajorDirection = 0;
				}
				else if (slotBase.OperatePlane == OperatePlaneFlags.OPERATE_PLANE_LEFT_FLAG || slotBase.OperatePlane == OperatePlaneFlags.OPERATE_PLANE_RIGHT_FLAG)
				{
					panelMax_SideDirection = panelMaxY;
					panelMin_SideDirection = panelMinY;
					panelMin_MajorDirection = 0;
				}


				List<Vector3> polyline = new List<Vector3>();
				if (isHorizontally)
				{
					double startPointY = modifiedMaxY - spacing;
					// Passes start one spacing below the top and step down while they stay above
					// the minimum, with at most 100 passes. With maxY 60, minY 0 and spacing 25,
					// passes are made at Y 35 and 10, then stop at -15.
					for (int loopCount = 100; loopCount > 0 && startPointY > modifiedMinY; loopCount--)
					{
						polyline.Clear();
						// Each scan line runs 100 past the panel on both ends, so it crosses the
						// whole outline. Only the first and last hits are kept as the pass
						// segment, and at least two hits are needed.
						polyline.Add(new Vector3(panelMin_SideDirection - 100, startPointY, 0));
						polyline.Add(new Vector3(panelMax_SideDirection + 100, startPointY, 0));
						var intersectPoints = GeoMathUtil.LineIntersect(finalPolylnPoints, polyline);
						if (intersectPoints.Count > 1)
						{
							cutLines.Add(new List<Vector3>() {
						 new Vector3(intersectPoints[0].Item2.X, intersectPoints[0].Item2.Y, 0),
						 new Vector3(intersectPoints[intersectPoints.Count - 1].Item2.X, intersectPoints[intersectPoints.Count - 1].Item2.Y, 0) });
						}

						startPointY = startPointY - spacing;
					}
				}
				else
				{
					double startPointX = modifiedMaxX - spacing;
					for (int loopCount = 100; loopCount > 0 && startPointX > modifiedMinX; loopCount--)
					{
						polyline.Clear();
						polyline.Add(new Vector3(startPointX, panelMin_MajorDirection - 100, 0));
						// The vertical scan line runs from below the major minimum to above the
						// larger of the side maximum and panelMaxY, each with a margin of 100.
						polyline.Add(new Vector3(startPointX, Math.Max(panelMax_SideDirection, panelMaxY) + 100, 0));
						var intersectPoints = GeoMathUtil.LineIntersect(finalPolylnPoints, polyline);
						if (intersectPoints.Count > 1)
						{
							cutLines.Add(new List<Vector3>() {
						 new Vector3(intersectPoints[0].Item2.X, intersectPoints[0].Item2.Y, 0),
						 new Vector3(intersectPoints[intersectPoints.Count - 1].Item2.X, intersectPoints[intersectPoints.Count - 1].Item2.Y, 0) });
						}

						startPointX = startPointX - spacing;
					}
				}
			}
			Vector3 lastpoint = Vector3.NaN;
			List<Vector3> machiningSpeedPositionList = new List<Vector3>();
			if (cutLines.Count > 0)
			{
				for (int i = 0; i < cutLines.Count; i++)
				{
					// lastpoint is the end of the previous pass, after any reversal. A pass is
					// flipped when its far end is closer, which gives a zigzag.
					if (i > 0)
					{
						lastpoint = cutLines[i - 1][cutLines[i - 1].Count - 1];
					}
					var p1 = cutLines[i][0];
					var p2 = cutLines[i][cutLines[i].Count - 1];
					if (!Vector3.IsNaN(lastpoint) && Vector3.Distance(lastpoint, p1) > Vector3.Distance(lastpoint, p2))
					{
						cutLines[i].Reverse();
					}

					cutLines[i].ForEach(p => { machiningSpeedPositionList.Add(p); });
				}
			}

			// lastpoint is updated only at the start of each iteration, so here it holds the end
			// of the next-to-last pass, or NaN with fewer than two passes. When it is NaN, the
			// outline keeps its direction.
			if (finalPolylnPoints.Count > 1)
			{
				var p1 = finalPolylnPoints[0];
				var p2 = finalPolylnPoints[finalPolylnPoints.Count - 1];
				if (!Vector3.IsNaN(lastpoint) && Vector3.Distance(lastpoint, p1) > Vector3.Distance(lastpoint, p2))
				{
					finalPolylnPoints.Reverse();
				}
				finalPolylnPoints.ForEach(p => { machiningSpeedPositionList.Add(p); });
			}
			// The flat 2D positions are turned into depth-aware speed points by
			// GetMachinePosForDepth.
			List<MachiningSpeedPoint> result = GetMachinePosForDepth(machiningSpeedPositionList, paramStation, slotBase, slotTool, panelheight, true);

			// Lead points typed 空游 are computed from each end point, the center and the tool
			// radius. The end one is appended and the start one is prepended, so the path begins
			// and ends with these points.
			if (hasCenter && result.Count > 0)
			{
				var firstPoint = result[0];
				var dir = firstPoint.Point;
				var lastPoint = result[result.Count - 1];
				var end = lastPoint.Point;
				var extendPoint2d = DeviceHelper.GetExtendPosByDistanceDirection(new Vector2(end.X, end.Y), new Vector2(center.X, center.Y), slotTool.Diameter * 0.5);
				var extendPoint = new Vector3(extendPoint2d.X, extendPoint2d.Y, end.Z);
				result.Add(new MachiningSpeedPoint(extendPoint, SpeedType.空游, false, 0));
				var reExtendPoint2d = DeviceHelper.GetExtendPosByDistanceDirection(new Vector2(dir.X, dir.Y), new Vector2(center.X, center.Y), slotTool.Diameter * 0.5);
				var reExtendPoint = new Vector3(reExtendPoint2d.X, reExtendPoint2d.Y, dir.Z);
				result.Insert(0, new MachiningSpeedPoint(reExtendPoint, SpeedType.空游, false, 0));
			}

			// offset applies only to a hinge source of type 直铰链槽 on a side slot; otherwise it is
			// 0.
			double flipZ = slotBase.GetZComp(paramStation.PanelHeightComp);
			double offset = 0;
			if (SourceObject != null && SourceObject.ParamSourceObj is CDoorHingeParam hingeParams)
			{
				if (hingeParams.HingeType == HingeTypeEnum.直铰链槽 && slotBase.IsSide)
				{
					offset = hingeParams.OffsetDistance;
				}
			}

			List<MachiningSpeedPoint> machiningSpeedPointList = new List<MachiningSpeedPoint>();
			// Local Z gives the depth into the face and local Y becomes height plus flipZ. Example
			// for the top face with panelMinY 0, offset 0 and flipZ 2: (100, 5, -3) maps to (100,
			// -3, 7). Other planes pass through unchanged, without flipZ or offset.
			foreach (MachiningSpeedPoint ePos in result)
			{
				if (slotBase.OperatePlane == OperatePlaneFlags.OPERATE_PLANE_TOP_FLAG)
				{
					machiningSpeedPointList.Add(new MachiningSpeedPoint(new Vector3(ePos.Point.X, panelMinY + ePos.Point.Z + offset, ePos.Point.Y + flipZ), ePos.SpeedType, ePos.CanXYZGanged, 0));
				}
				else if (slotBase.OperatePlane == OperatePlaneFlags.OPERATE_PLANE_BOTTOM_FLAG)
				{
					machiningSpeedPointList.Add(new MachiningSpeedPoint(new Vector3(ePos.Point.X, panelMaxY - ePos.Point.Z - offset, ePos.Point.Y + flipZ), ePos.SpeedType, ePos.CanXYZGanged, 0));
				}
				else if (slotBase.OperatePlane == OperatePlaneFlags.OPERATE_PLANE_LEFT_FLAG)
				{
					machiningSpeedPointList.Add(new MachiningSpeedPoint(new Vector3(panelMinX + ePos.Point.Z + offset, ePos.Point.X, ePos.Point.Y + flipZ), ePos.SpeedType, ePos.CanXYZGanged, 0));
				}
				else if (slotBase.OperatePlane == OperatePlaneFlags.OPERATE_PLANE_RIGHT_FLAG)
				{
					machiningSpeedPointList.Add(new MachiningSpeedPoint(new Vector3(panelMaxX - ePos.Point.Z - offset, ePos.Point.X, ePos.Point.Y + flipZ), ePos.SpeedType, ePos.CanXYZGanged, 0));
				}
				else
				{
					machiningSpeedPointList.Add(ePos);
				}
			}

			return machiningSpeedPointList;
		}
	}
}
