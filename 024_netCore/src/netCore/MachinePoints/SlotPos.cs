/*
 * Computes machining points for a slot cut along a hypotenuse, a slanted edge given by the slot's
 * hypotenuse vector and start/end pair. The slot is first rotated about its XY midpoint and
 * shifted so that its centre lands on the edge of a synthetic axis-aligned panel rectangle. In
 * that frame the code works out which slot ends reach the panel edge, the X region left after
 * broken-skin trimming, and the machining direction. It then hands the work to a milling, side-saw
 * or vertical-saw routine chosen by tool type. Rapid approach and retreat points are added at both
 * ends, and every point is shifted and rotated back into the slot's own frame.
 * GetMachingPointsForVerticalSaw builds parallel saw passes across the slot width, at full slot
 * depth.
 */
using DrillService;
using netCore.Model;
using netCore.netMap;
using netDxf;
using netDxf.Entities;
using netDxf.Header;
using netG;
using netHole;
using netModel.netG;
using netModel.netHoleLib;
using netToolLib;
using System;
using System.Collections.Generic;
using System.Linq;

namespace netCore.MachinePoints
{
	public partial class SlotPos
	{
		/// <summary>
		/// Returns an empty list when the tool type matches none of the branches. Otherwise it
		/// returns the routine's points, wrapped in rapid moves and mapped back to the original
		/// coordinates. The forward steps are rotate and then translate; the final loops undo them
		/// in the reverse order, translate and then rotate.
		/// </summary>
		public static List<MachiningSpeedPoint> GetMachingPointsForHypotenuse(CBaseSlot slotBase, CTool Tool, GlobalProcessParamUtil paramStation, double PanelHeight, CamObjectType SourceObjectType, int coorQuadrant)
		{
			Vector2 refVector = new Vector2(0.0, 1.0);
			// XY midpoint of the slot, used as the pivot for both the forward rotation and the
			// final reverse rotation.
			Vector2 center = new Vector2((slotBase.StartPoint.X + slotBase.EndPoint.X) * 0.5, (slotBase.StartPoint.Y + slotBase.EndPoint.Y) * 0.5);
			// 3D slot length, passed on as the length argument of the routines.
			double num = Vector3.Distance(slotBase.StartPoint, slotBase.EndPoint);
			Vector3 startPoint = slotBase.StartPoint;
			Vector3 endPoint = slotBase.EndPoint;
			double angle = GeoMathUtil.CalculateAngle(refVector, slotBase.HypotenuseVector, false, 2);
			startPoint = GeoMathUtil.RotatePointClockwise3(startPoint, new Vector3(center.X, center.Y, startPoint.Z), angle);
			endPoint = GeoMathUtil.RotatePointClockwise3(endPoint, new Vector3(center.X, center.Y, startPoint.Z), angle);
			// The hypotenuse end points are rotated with the same pivot and angle so that they
			// stay consistent with the rotated slot.
			Vector2 vector = GeoMathUtil.RotatePointClockwise(slotBase.ParamObj.HypotenuseStartEndPoint.Item1, center, angle);
			Vector2 vector2 = GeoMathUtil.RotatePointClockwise(slotBase.ParamObj.HypotenuseStartEndPoint.Item2, center, angle);
			double num2 = 0.0;
			double num3 = 0.0;
			num2 = Vector2.Distance(slotBase.ParamObj.HypotenuseStartEndPoint.Item1, center);
			num3 = Vector2.Distance(slotBase.ParamObj.HypotenuseStartEndPoint.Item2, center);
			double num4 = 0.0;
			double num5 = 0.0;
			double num6 = 0.0;
			double num7 = 0.0;
			// Hypotenuse length, used as the X width of the synthetic panel rectangle.
			double num8 = Vector2.Distance(vector, vector2);
			// The quadrant fixes the rectangle's extent: Y is 0..1000 for quadrants 1 and 2 and
			// -1000..0 for 3 and 4; X is 0..num8 for quadrants 1 and 4 and -num8..0 for 2 and 3.
			// Any other value leaves all four at zero, so the rectangle collapses to a point.
			if (coorQuadrant == 1)
			{
				num4 = 0.0;
				num5 = 1000.0;
				num6 = 0.0;
				num7 = num8;
			}
			else if (coorQuadrant == 2)
			{
				num4 = 0.0;
				num5 = 1000.0;
				num6 = -num8;
				num7 = 0.0;
			}
			else if (coorQuadrant == 3)
			{
				num4 = -1000.0;
				num5 = 0.0;
				num6 = -num8;
				num7 = 0.0;
			}
			else if (coorQuadrant == 4)
			{
				num4 = -1000.0;
				num5 = 0.0;
				num6 = 0.0;
				num7 = num8;
			}
			// Closed outline of the rectangle, with the first corner repeated as the fifth point,
			// in the order minY-left, minY-right, maxY-right, maxY-left.
			List<Vector3> list = new List<Vector3>();
			list.Add(new Vector3(num6, num4, 0.0));
			list.Add(new Vector3(num7, num4, 0.0));
			list.Add(new Vector3(num7, num5, 0.0));
			list.Add(new Vector3(num6, num5, 0.0));
			list.Add(new Vector3(num6, num4, 0.0));
			// Y shift that moves the slot centre onto the rectangle's lower Y bound num4, so the
			// slot depth is measured from that edge.
			double num9 = center.Y - num4;
			double num10 = center.X;
			// Picks the X position of the slot centre in the rectangle, using the distance of
			// whichever hypotenuse end lies on the outer side. It is negated for quadrants 2 and 3
			// because their rectangle spans negative X.
			if (vector.X >= vector2.X)
			{
				if (coorQuadrant == 2 || coorQuadrant == 3)
				{
					num10 = 0.0 - num2;
				}
				else
				{
					num10 = num3;
				}
			}
			else if (vector.X < vector2.X)
			{
				if (coorQuadrant == 2 || coorQuadrant == 3)
				{
					num10 = 0.0 - num3;
				}
				else
				{
					num10 = num2;
				}
			}
			// Example: centre (500,300), quadrant 1, num10 = 120. Then num11 = 380 and num9 = 300,
			// so the centre maps to (120,0) on the panel edge.
			double num11 = center.X - num10;
			startPoint = new Vector3(startPoint.X - num11, startPoint.Y - num9, startPoint.Z);
			endPoint = new Vector3(endPoint.X - num11, endPoint.Y - num9, endPoint.Z);
			new Vector2(num10, num4);
			// The rotated hypotenuse end points, shifted into the rectangle frame. They are
			// compared against the outline to get the winding relation.
			Vector2 refPoint = new Vector2(vector.X - num11, vector.Y - num9);
			Vector2 refPoint2 = new Vector2(vector2.X - num11, vector2.Y - num9);
			List<Vector2> list2 = new List<Vector2>();
			foreach (Vector3 vector3 in list)
			{
				list2.Add(new Vector2(vector3.X, vector3.Y));
			}
			List<LwPolylineVertex> list3 = new List<LwPolylineVertex>();
			foreach (Vector3 vector4 in list)
			{
				list3.Add(new LwPolylineVertex(new Vector2(vector4.X, vector4.Y)));
			}
			Tuple<bool, bool?, bool> isSameClockDirection = GeoMathUtil.GetIsSameClockDirection(new Tuple<Vector2, Vector2>(refPoint, refPoint2), list2);
			double width = slotBase.Width;
			bool isFowardSkins = true;
			OperatePlaneFlags machinePlane = OperatePlaneFlags.XY;
			bool isSideObject = true;
			Vector3 obliqueNormal = Vector3.Zero;
			Vector3 zero = Vector3.Zero;
			Vector3 zero2 = Vector3.Zero;
			// For oblique slots the normal is (0,-1,0), tilted to Z +1 or -1 by the oblique face
			// and then normalized. Any other face keeps it flat at (0,-1,0).
			if (slotBase.ParamObj.IsObliqueSlot)
			{
				Vector3 vector5 = new Vector3(-refVector.X, -refVector.Y, 0.0);
				if (slotBase.ObliqueFace == OperatePlaneFlags.XZ_MACHINE_Y_PLUS)
				{
					vector5.Z = 1.0;
				}
				else if (slotBase.ObliqueFace == OperatePlaneFlags.XZ_MACHINE_Y_MINUS)
				{
					vector5.Z = -1.0;
				}
				vector5.Normalize();
				obliqueNormal = vector5;
				// zero and zero2 are the normal rotated 90 degrees about two opposite horizontal
				// axes. The routines receive them as obliqueZPlusNormal and obliqueZMinusNormal.
				if (!Vector3.IsNaNOrZero(obliqueNormal))
				{
					Vector3 vector6 = Vector3.CrossProduct(obliqueNormal, -Vector3.UnitZ);
					vector6.Normalize();
					zero2 = MathHelper.RotateAboutAxis(obliqueNormal, vector6, 1.5707963267948966);
					zero2.Normalize();
					vector6 = Vector3.CrossProduct(obliqueNormal, Vector3.UnitZ);
					vector6.Normalize();
					zero = MathHelper.RotateAboutAxis(obliqueNormal, vector6, 1.5707963267948966);
					zero.Normalize();
				}
			}
			bool isAscByX = false;
			// Direction 2 orders start/end by ascending X and direction 1 by descending X. Any
			// other value keeps the original order and leaves isAscByX false.
			if (paramStation.SlotHypotenuseProcessingDir == 2)
			{
				isAscByX = true;
				if (startPoint.X > endPoint.X)
				{
					Vector3 vector7 = endPoint;
					endPoint = startPoint;
					startPoint = vector7;
				}
			}
			else if (paramStation.SlotHypotenuseProcessingDir == 1)
			{
				isAscByX = false;
				if (startPoint.X < endPoint.X)
				{
					Vector3 vector8 = endPoint;
					endPoint = startPoint;
					startPoint = vector8;
				}
			}
			// Lowest Z of the slot: the start point's Z less half the slot width.
			double num12 = startPoint.Z - width * 0.5;
			Vector3 slotCenter = Vector3.MidPoint(startPoint, endPoint);
			// These arrive in the routines' YMin/YMax positions. The slot's depth range starts at
			// the panel edge num4.
			double xmin = num4;
			double xmax = num4 + slotBase.Depth;
			double num13 = Math.Min(startPoint.X, endPoint.X);
			double num14 = Math.Max(startPoint.X, endPoint.X);
			bool IsNeedReverse = false;
			bool IsDoorStraightenerNeedHeadFace = false;
			bool IsDoorStraightenerNeedHeadFacePlus = false;
			Tuple<bool, bool> minAndMaxValueInPanelEdge = new Tuple<bool, bool>(false, false);
			bool flag = false;
			bool flag2 = false;
			// A buckle length under 0.1 means the slot runs out to the panel edge on that side.
			// Each else-if covers the opposite orientation and sets the other edge flag.
			if (slotBase.ParamObj.BuckleLenL < 0.1)
			{
				// flag marks one slot end as lying on the panel edge and flag2 the other. Which
				// end gets which depends on whether the ascending order agrees with the winding
				// relation.
				if (isAscByX == isSameClockDirection.Item2)
				{
					flag = true;
				}
				else if (isAscByX == !isSameClockDirection.Item2)
				{
					flag2 = true;
				}
			}
			if (slotBase.ParamObj.BuckleLenR < 0.1)
			{
				if (isAscByX == isSameClockDirection.Item2)
				{
					flag2 = true;
				}
				else if (isAscByX == !isSameClockDirection.Item2)
				{
					flag = true;
				}
			}
			bool isMinValueInPanelEdge = false;
			bool isMaxValueInPanelEdge = false;
			if (isAscByX)
			{
				isMaxValueInPanelEdge = flag2;
				isMinValueInPanelEdge = flag;
			}
			double num15 = Math.Min(startPoint.X, endPoint.X);
			double num16 = Math.Max(startPoint.X, endPoint.X);
			double xmin2 = Math.Min(startPoint.X, endPoint.X);
			double xmax2 = Math.Max(startPoint.X, endPoint.X);
			double ymin = Math.Min(startPoint.Y, endPoint.Y);
			double ymax = Math.Max(startPoint.Y, endPoint.Y);
			bool IsNeedPanelDepthSlotTailExtendDis = true;
			// The tail extension stays on only when neither buckle length is positive.
			if (slotBase.ParamObj.BuckleLenL > 0.0 || slotBase.ParamObj.BuckleLenR > 0.0)
			{
				IsNeedPanelDepthSlotTailExtendDis = false;
			}
			bool flag3 = false;
			// Broken-skin styles 1 and 4 pull the edge-side end of the normal region inward by
			// BrokenSkinDistance. Other styles only set the edge flags.
			bool flag4 = paramStation.BrokenSkinStyle == 1 || paramStation.BrokenSkinStyle == 4;
			// The flag applies to the lower X end, given the current start/end order. When start
			// and end share X, neither this block nor the next one runs.
			if ((startPoint.X < endPoint.X && flag) || (startPoint.X > endPoint.X && flag2))
			{
				num15 = (flag4 ? (num15 + paramStation.BrokenSkinDistance) : num15);
				isMinValueInPanelEdge = true;
			}
			if ((startPoint.X < endPoint.X && flag2) || (startPoint.X > endPoint.X && flag))
			{
				num16 = (flag4 ? (num16 - paramStation.BrokenSkinDistance) : num16);
				isMaxValueInPanelEdge = true;
			}
			OperatePlaneFlags oppositeFace = slotBase.ObliqueFace;
			double radius = slotBase.CornerRadius;
			OperatePlaneFlags upDownSlotPanelEdgeSideFace = OperatePlaneFlags.NONE;
			Tuple<double, double> normalRegion = new Tuple<double, double>(num15, num16);
			bool isUpDownAddPointSection = false;
			bool flag5 = false;
			double minToolRegion = 0.0;
			bool isMachineToolNotHandSide = false;
			ToolMachineFaceEnum machiningSide = ToolMachineFaceEnum.ALL_AXTOOL_INSTALL_SIDE31;
			// Any oblique face other than NONE switches the machining-side value passed to the
			// routines.
			if (oppositeFace != OperatePlaneFlags.NONE)
			{
				machiningSide = ToolMachineFaceEnum.ALL_HICUT41;
			}
			List<MachiningSpeedPoint> result = new List<MachiningSpeedPoint>();
			// A tool type containing MILLING_TOOL or equal to the MILLING_CUTTER name counts as a
			// milling tool.
			if (Tool.ToolType.Contains("MILLING_TOOL") || Tool.ToolType == VisualType.MILLING_CUTTER.ToString())
			{
				// The circle-corner routine is used only when the corner radius exceeds 0.1 and
				// the cutter is narrower than the slot. All other milling goes to the normal
				// milling routine.
				if (radius > 0.1 && Tool.Diameter < slotBase.Width)
				{
					result = SlotPos.GetMachingPointsForSlotCircleCorner(slotBase, Tool, paramStation, startPoint, endPoint, isFowardSkins, machinePlane, num12, isSideObject, obliqueNormal, zero, xmin, xmax, num13, num14, slotCenter, zero2, width, IsNeedReverse, IsDoorStraightenerNeedHeadFace, IsDoorStraightenerNeedHeadFacePlus, minAndMaxValueInPanelEdge, upDownSlotPanelEdgeSideFace, 0, num4, num5, num6, num7, PanelHeight, flag3, normalRegion, isMinValueInPanelEdge, isMaxValueInPanelEdge, isUpDownAddPointSection, SourceObjectType, flag5, minToolRegion, list, list3, IsNeedPanelDepthSlotTailExtendDis, num, machiningSide, xmax2, xmin2, ymax, ymin, oppositeFace, radius, slotBase.Depth, isMachineToolNotHandSide);
				}
				else
				{
					Vector3 vector9;
					Vector3 vector10;
					result = SlotPos.GetMachingPointsForNormalMillingTool(slotBase, Tool, paramStation, startPoint, endPoint, isFowardSkins, machinePlane, num12, isSideObject, obliqueNormal, zero, xmin, xmax, num13, num14, slotCenter, zero2, width, IsNeedReverse, IsDoorStraightenerNeedHeadFace, IsDoorStraightenerNeedHeadFacePlus, minAndMaxValueInPanelEdge, upDownSlotPanelEdgeSideFace, 0, num4, num5, num6, num7, PanelHeight, flag3, normalRegion, isMinValueInPanelEdge, isMaxValueInPanelEdge, isUpDownAddPointSection, SourceObjectType, flag5, minToolRegion, list, num, machiningSide, xmax2, xmin2, ymax, ymin, oppositeFace, radius, out vector9, out vector10, false);
				}
				// num17 is zero, so milling approach points sit SafeDist outside the panel edge.
				// For example, num4 = 0 and SafeDist = 20 give Y = -20. For oblique slots the
				// first and last points are instead pushed along the normal by SafeDist plus
				// depth.
				double num17 = 0.0;
				Vector3 point = result[0].Point;
				Vector3 point2 = result[result.Count - 1].Point;
				if (Vector3.IsNaNOrZero(obliqueNormal))
				{
					point.Y = num4 - (double)Tool.SafeDist - num17;
					point2.Y = num4 - (double)Tool.SafeDist - num17;
				}
				else
				{
					point += obliqueNormal * ((double)Tool.SafeDist + slotBase.Depth);
					point2 += obliqueNormal * ((double)Tool.SafeDist + slotBase.Depth);
				}
				// The rapid moves are added at both ends of the path, before the points are
				// translated and rotated back, so they are mapped along with the rest.
				result.Insert(0, new MachiningSpeedPoint(point, SpeedType.FAST_SPEED, false, 0.0));
				result.Add(new MachiningSpeedPoint(point2, SpeedType.FAST_SPEED, false, 0.0));
			}
			else if (Tool.ToolType == "SIDE_SAW" && !slotBase.ParamObj.IsObliqueSlot)
			{
				SideSlotLocationType sideSlotLocationType = SideSlotLocationType.MIDDLE_NORMAL;
				result = SlotPos.GetMachingPointsForSideSaw(slotBase, Tool, paramStation, startPoint, endPoint, isFowardSkins, machinePlane, num12, isSideObject, obliqueNormal, zero, xmin, xmax, num13, num14, slotCenter, zero2, width, IsNeedReverse, IsDoorStraightenerNeedHeadFace, IsDoorStraightenerNeedHeadFacePlus, minAndMaxValueInPanelEdge, upDownSlotPanelEdgeSideFace, 0, num4, num5, num6, num7, PanelHeight, flag3, normalRegion, isMinValueInPanelEdge, isMaxValueInPanelEdge, isUpDownAddPointSection, SourceObjectType, flag5, minToolRegion, list, list3, IsNeedPanelDepthSlotTailExtendDis, sideSlotLocationType, num, machiningSide, xmax2, xmin2, ymax, ymin, oppositeFace, radius, slotBase.Depth);
				// Saws add their radius to the approach distance. For example, diameter 180,
				// SafeDist 20 and num4 = 0 give Y = -110.
				double num18 = (double)Tool.Diameter / 2.0;
				Vector3 point3 = result[0].Point;
				Vector3 point4 = result[result.Count - 1].Point;
				if (Vector3.IsNaNOrZero(obliqueNormal))
				{
					point3.Y = num4 - (double)Tool.SafeDist - num18;
					point4.Y = num4 - (double)Tool.SafeDist - num18;
				}
				else
				{
					point3 += obliqueNormal * ((double)Tool.SafeDist + slotBase.Depth);
					point4 += obliqueNormal * ((double)Tool.SafeDist + slotBase.Depth);
				}
				result.Insert(0, new MachiningSpeedPoint(point3, SpeedType.FAST_SPEED, false, 0.0));
				result.Add(new MachiningSpeedPoint(point4, SpeedType.FAST_SPEED, false, 0.0));
			}
			else if (Tool.ToolType == "XSAW" || Tool.ToolType == "YSAW" || (Tool.ToolType == "SIDE_SAW" && machinePlane == OperatePlaneFlags.XZ_MACHINE_Y_PLUS))
			{
				// XSAW and YSAW take this path, with machinePlane XY, so the vertical-saw routine
				// runs its X-direction branch.
				result = SlotPos.GetMachingPointsForVerticalSaw(slotBase, Tool, paramStation, startPoint, endPoint, isFowardSkins, machinePlane, num12, isSideObject, obliqueNormal, zero, xmin, xmax, num13, num14, slotCenter, zero2, width, IsNeedReverse, IsDoorStraightenerNeedHeadFace, IsDoorStraightenerNeedHeadFacePlus, minAndMaxValueInPanelEdge, upDownSlotPanelEdgeSideFace, 0, num4, num5, num6, num7, PanelHeight, flag3, normalRegion, isMinValueInPanelEdge, isMaxValueInPanelEdge, isUpDownAddPointSection, SourceObjectType, flag5, minToolRegion, list, list3, IsNeedPanelDepthSlotTailExtendDis, num, machiningSide, xmax2, xmin2, ymax, ymin, oppositeFace, radius, slotBase.Depth);
				double num19 = (double)Tool.Diameter / 2.0;
				Vector3 point5 = result[0].Point;
				Vector3 point6 = result[result.Count - 1].Point;
				if (Vector3.IsNaNOrZero(obliqueNormal))
				{
					point5.Y = num4 - (double)Tool.SafeDist - num19;
					point6.Y = num4 - (double)Tool.SafeDist - num19;
				}
				else
				{
					point5 += obliqueNormal * ((double)Tool.SafeDist + slotBase.Depth);
					point6 += obliqueNormal * ((double)Tool.SafeDist + slotBase.Depth);
				}
				result.Insert(0, new MachiningSpeedPoint(point5, SpeedType.FAST_SPEED, false, 0.0));
				result.Add(new MachiningSpeedPoint(point6, SpeedType.FAST_SPEED, false, 0.0));
			}
			// An empty list here means no branch matched the tool type.
			if (result.Count == 0)
			{
				return result;
			}
			// Undoes the earlier shift by adding num11 and num9 back, before the rotation. Speed
			// type, ganging flag and milling speed are kept.
			for (int i = 0; i < result.Count; i++)
			{
				result[i] = new MachiningSpeedPoint(new Vector3(result[i].Point.X + num11, result[i].Point.Y + num9, result[i].Point.Z), result[i].SpeedType, result[i].CanXYZGanged, result[i].MillingSpeed);
			}
			// The angle variant with true is used for the rotation about the same centre that
			// returns the points to the slot's original orientation.
			double angle2 = GeoMathUtil.CalculateAngle(refVector, slotBase.HypotenuseVector, true, 2);
			List<MachiningSpeedPoint> list4 = new List<MachiningSpeedPoint>();
			for (int i = 0; i < result.Count; i++)
			{
				// MillingSpeed, SpeedType and CanXYZGanged are kept, as in the shift loop above.
				list4.Add(new MachiningSpeedPoint(GeoMathUtil.RotatePointClockwise3(result[i].Point, new Vector3(center.X, center.Y, result[i].Point.Z), angle2), result[i].SpeedType, result[i].CanXYZGanged, result[i].MillingSpeed));
			}
			return list4;
		}

		/// <summary>
		/// Builds saw passes across the slot width, runs them at full slot depth through the
		/// unshown skin helper, and optionally raises every Z by the tool radius. The caller passes
		/// isFowardSkins as isHorByX, so the hypotenuse path always runs the X branch.
		/// </summary>
		private static List<MachiningSpeedPoint> GetMachingPointsForVerticalSaw(CBaseSlot slotBase, CTool Tool, GlobalProcessParamUtil paramStation, Vector3 startPoint, Vector3 endPoint, bool isHorByX, OperatePlaneFlags Face, double slotZMin, bool IsSideObject, Vector3 obliqueNormal, Vector3 obliqueZPlusNormal, double YMin, double YMax, double XMin, double XMax, Vector3 slotCenter, Vector3 obliqueZMinusNormal, double slotwidth, bool IsNeedReverse, bool IsDoorStraightenerNeedHeadFace, bool IsDoorStraightenerNeedHeadFacePlus, Tuple<bool, bool> minAndMaxValueInPanelEdge, OperatePlaneFlags upDownSlotPanelEdgeSideFace, int addedEdgeSlotType, double PanelMinY, double PanelMaxY, double PanelMinX, double PanelMaxX, double PanelHeight, bool IsThroughCut, Tuple<double, double> normalRegion, bool isMinValueInPanelEdge, bool isMaxValueInPanelEdge, bool IsDoorStraightener, CamObjectType SourceObjectType, bool IsNeedPanelDepthSlotTailExtendDis, double UpDownToolXOffDiff, List<Vector3> PanelOutlinePoints, List<LwPolylineVertex> PanelOutlineVertexes, bool IsBlindSlot, double length, ToolMachineFaceEnum ToolMachingFace, double slotXMax, double slotXMin, double slotYMax, double slotYMin, OperatePlaneFlags ObliqueFace, double Radius, double slotdepth)
		{
			List<MachiningSpeedPoint> list = new List<MachiningSpeedPoint>();
			Vector3 vector = Vector3.NaN;
			Vector3 vector2 = Vector3.NaN;
			// Default Z of the saw centre line: half a saw thickness above the slot's lowest Z.
			double num = slotZMin + (double)Tool.SawThickness / 2.0;
			double num2 = 0.0;
			// For oblique side slots, the Z of the pass and its lateral coordinate come from the
			// inclined base point. That point is moved along the Z-minus normal by half the width
			// less half the saw thickness.
			if (IsSideObject && !Vector3.IsNaNOrZero(obliqueNormal))
			{
				Vector3 inclinedSlotBaseByObliqueNormal = GetInclinedSlotBaseByObliqueNormal(obliqueNormal, slotCenter);
				inclinedSlotBaseByObliqueNormal += obliqueZMinusNormal * (slotwidth / 2.0 - (double)Tool.SawThickness / 2.0);
				num2 = (isHorByX ? inclinedSlotBaseByObliqueNormal.Y : inclinedSlotBaseByObliqueNormal.X);
				num = inclinedSlotBaseByObliqueNormal.Z;
			}
			if (isHorByX)
			{
				double num3 = startPoint.X;
				double num4 = endPoint.X;
				if (IsBlindSlot && paramStation.SlotBlindMachingType == 2)
				{
					// Half-chord of the saw circle at the slot depth. Pulling both ends in by it
					// keeps the blade arc inside the slot. For example, diameter 120 and depth 10
					// give sqrt(3600 - 2500) ≈ 33.2. Equal ends are left unchanged.
					double num5 = Math.Sqrt(Math.Pow((double)Tool.Diameter / 2.0, 2.0) - Math.Pow((double)Tool.Diameter / 2.0 - slotdepth, 2.0));
					if (num3 > num4)
					{
						num3 -= num5;
						num4 += num5;
					}
					else if (num3 < num4)
					{
						num3 += num5;
						num4 -= num5;
					}
				}
				// For X passes only, the order is forced: direction 1 runs toward larger X and
				// direction 2 toward smaller X.
				if ((paramStation.HorXSawSlotProcessingDir == 1 && num3 > num4) || (paramStation.HorXSawSlotProcessingDir == 2 && num3 < num4))
				{
					double num6 = num3;
					num3 = num4;
					num4 = num6;
				}
				// Non-oblique X passes sit half a saw thickness inside slotYMin, at Z 0.
				vector = new Vector3(num3, slotYMin + (double)Tool.SawThickness / 2.0, 0.0);
				vector2 = new Vector3(num4, slotYMin + (double)Tool.SawThickness / 2.0, 0.0);
				if (!Vector3.IsNaNOrZero(obliqueNormal))
				{
					vector = new Vector3(num3, num2, num);
					vector2 = new Vector3(num4, num2, num);
				}
			}
			else
			{
				// The Y-direction branch applies the same blind-slot shortening but no forced
				// processing direction.
				double num7 = startPoint.Y;
				double num8 = endPoint.Y;
				if (IsBlindSlot && paramStation.SlotBlindMachingType == 2)
				{
					double num9 = Math.Sqrt(Math.Pow((double)Tool.Diameter / 2.0, 2.0) - Math.Pow((double)Tool.Diameter / 2.0 - slotdepth, 2.0));
					if (num7 > num8)
					{
						num7 -= num9;
						num8 += num9;
					}
					else if (num7 < num8)
					{
						num7 += num9;
						num8 -= num9;
					}
				}
				vector = new Vector3(slotXMin + (double)Tool.SawThickness / 2.0, num7, 0.0);
				vector2 = new Vector3(slotXMin + (double)Tool.SawThickness / 2.0, num8, 0.0);
				if (!Vector3.IsNaNOrZero(obliqueNormal))
				{
					vector = new Vector3(num2, num7, num);
					vector2 = new Vector3(num2, num8, num);
				}
			}
			// Width still to cover after the first pass, rounded to 0.1.
			double num10 = slotwidth - (double)Tool.SawThickness;
			num10 = Math.Round(num10, 1);
			List<List<Vector3>> list2 = new List<List<Vector3>>();
			// The single-pass case: one start/end pair covers the whole width.
			bool flag = GeoMathUtil.CompareDouble(num10, 0.000099999997473787516);
			if (flag)
			{
				list2.Add(new List<Vector3>
				{
					vector,
					vector2
				});
			}
			else
			{
				double sawThickness = (double)Tool.SawThickness;
				// This gives num11 + 1 passes. For example, width 10 and thickness 4 leave 6, and
				// ceil(1.5) = 2, so there are three passes.
				int num11 = (int)global::System.Math.Ceiling(num10 / sawThickness);
				for (int i = 0; i <= num11; i++)
				{
					List<Vector3> list3 = new List<Vector3>();
					Vector3 movePoint = GetMovePoint(sawThickness, i, true, isHorByX, obliqueNormal, obliqueZPlusNormal, IsSideObject);
					// The last pass is clamped so it does not go past the leftover width. With
					// steps of i × thickness, the example's 8 becomes 6, putting the blade's far
					// side at 10.
					if (i == num11)
					{
						if (Vector3.IsNaNOrZero(obliqueNormal))
						{
							if (isHorByX)
							{
								movePoint.Y = global::System.Math.Min(movePoint.Y, num10);
							}
							else
							{
								movePoint.X = global::System.Math.Min(movePoint.X, num10);
							}
						}
						else if (movePoint.Z > (obliqueZPlusNormal * num10).Z)
						{
							// Oblique case: if the last step rises above the leftover along the
							// Z-plus normal, it is replaced by a single step of exactly the
							// leftover.
							movePoint = GetMovePoint(num10, 1, true, isHorByX, obliqueNormal, obliqueZPlusNormal, IsSideObject);
						}
					}
					list3.Add(vector + movePoint);
					list3.Add(vector2 + movePoint);
					list2.Add(list3);
				}
			}
			double cutDepthForTool = CommonPosUtil.GetCutDepthForTool(Tool, paramStation, IsSideObject, false);
			double num12 = 0.0;
			// num13 is 1, so the loop runs once and cuts at full slotdepth. cutDepthForTool would
			// only add up with more steps.
			int num13 = 1;
			int j = 0;
			while (j < num13)
			{
				if (j == num13 || num13 == 1)
				{
					num12 = slotdepth;
				}
				else
				{
					num12 += cutDepthForTool;
				}
				// The cutting-depth and safe-plane points are derived from the current depth. All
				// passes are then expanded into machine positions for that depth.
				Vector3 cuttingDepthPoint = GetCuttingDepthPoint(num12, obliqueNormal, Tool, startPoint, IsSideObject, Face, PanelHeight);
				Vector3 safePlanePoint = GetSafePlanePoint(cuttingDepthPoint, num12, obliqueNormal, Tool, IsSideObject, Face);
				list.AddRange(GetSideSawMachinePositionsForSlowSkin(list2, cuttingDepthPoint, safePlanePoint, isHorByX, paramStation, Tool, UpDownToolXOffDiff, Face, normalRegion));
				j++;
			}
			// AB-axis modes 1 and 2 raise every Z by half the tool diameter. Speed type, ganging
			// flag and milling speed are kept.
			if (paramStation.AxisABOnlyRotateTool == 1 || paramStation.AxisABOnlyRotateTool == 2)
			{
				double num14 = (double)Tool.Diameter * 0.5;
				for (int k = 0; k < list.Count; k++)
				{
					Vector3 point = list[k].Point;
					point.Z += num14;
					list[k] = new MachiningSpeedPoint(point, list[k].SpeedType, list[k].CanXYZGanged, list[k].MillingSpeed);
				}
			}
			return list;
		}
	}
}
