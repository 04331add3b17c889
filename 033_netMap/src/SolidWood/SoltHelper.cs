using System.Collections.Generic;
using System.Linq;
using Clipper2Lib;
using netDxf;
using NceCrcHelper;

namespace netMap.SolidWood
{
	public class SoltHelper
	{
		/// <summary>
		/// The result nests three list levels, and because it is passed by ref the method may
		/// replace the caller's list.
		/// Without a compensation side the tool runs inside the contour (holes and pockets).
		/// </summary>
		public static void GetmillingMachiningPoints(List<Vector3> millingPointsIn, double toolDiameter, double slotToolSpacing, bool slotWorkingDirection, bool isFirst, ref List<List<List<Vector3>>> machinePositionsList)
		{
			GetmillingMachiningPoints(millingPointsIn, toolDiameter, slotToolSpacing, slotWorkingDirection, isFirst, NceCrcApi.crc_t.crc_left, ref machinePositionsList);
		}

		/// <summary>
		/// This overload also takes a NceCrcApi.crc_t value. Otherwise it has the same parameters
		/// as the overload above.
		/// The closed contour is taken counter-clockwise, so crc_left puts the tool inside it and
		/// crc_right outside (crc_invalid: on the line). The first ring is the contour offset by the
		/// tool radius to that side; every further ring lies (toolDiameter - slotToolSpacing) further
		/// inwards, until nothing is left. Result: steps, each a list of rings cut one after another
		/// at depth (outer ring first); where a ring falls apart into several pieces, each further
		/// piece starts a new step. Each ring is closed and starts nearest the contour's first point;
		/// slotWorkingDirection (climb milling, spindle turning clockwise) runs inside rings
		/// counter-clockwise and outside rings clockwise, false the other way.
		/// </summary>
		public static void GetmillingMachiningPoints(List<Vector3> millingPointsIn, double toolDiameter, double slotToolSpacing, bool slotWorkingDirection, bool isFirst, NceCrcApi.crc_t cRC, ref List<List<List<Vector3>>> machinePositionsList)
		{
			if (machinePositionsList == null) machinePositionsList = new List<List<List<Vector3>>>();
			if (isFirst) machinePositionsList.Add(new List<List<Vector3>>());
			if (millingPointsIn == null || millingPointsIn.Count < 3) return;

			List<Vector3> ring = new List<Vector3>(millingPointsIn);
			if (!ring.Last().Equals(ring.First())) ring.Add(ring.First());
			if (!netCore.netMap.GeoMathUtil.IsPolygonAntiClockWise(ring)) ring.Reverse();

			NceCrcApi.crc_t side = isFirst ? cRC : NceCrcApi.crc_t.crc_left;
			double distance = isFirst ? toolDiameter / 2 : toolDiameter - slotToolSpacing;
			if (distance <= 0) return;
			List<List<Vector3>> loops;
			if (side == NceCrcApi.crc_t.crc_invalid)
			{
				loops = FuncIntersectionTriming(ring);
			}
			else
			{
				// Sharp (mitred) corners, as the cutter compensation's insert_sharpline; a ring that
				// the offset swallows gives nothing.
				PathsD inflated = Clipper.InflatePaths(new PathsD { new PathD(ring.Select(p => new PointD(p.X, p.Y))) },
					side == NceCrcApi.crc_t.crc_right ? distance : -distance, JoinType.Miter, EndType.Polygon, 2.0, 4);
				loops = inflated.SelectMany(piece => FuncIntersectionTriming(piece.Select(p => new Vector3(p.x, p.y, ring[0].Z)).ToList()))
					.Select(loop => StartNearest(loop, ring[0])).OrderBy(loop => Vector3.DistanceXY(loop.First(), ring[0])).ToList();
			}
			for (int i = 0; i < loops.Count; i++)
			{
				if (i > 0) machinePositionsList.Add(new List<List<Vector3>>());
				List<List<Vector3>> step = machinePositionsList.Last();
				SoltMachiningPointsAdd(loops[i], slotWorkingDirection == (side != NceCrcApi.crc_t.crc_right), ref step);
				GetmillingMachiningPoints(loops[i], toolDiameter, slotToolSpacing, slotWorkingDirection, false, NceCrcApi.crc_t.crc_left, ref machinePositionsList);
			}
		}

		/// <summary>
		/// Adds the closed ring to the step, counter-clockwise when slotWorkingDirection is true,
		/// clockwise otherwise; the start point stays.
		/// </summary>
		private static void SoltMachiningPointsAdd(List<Vector3> millingPointsIn, bool slotWorkingDirection, ref List<List<Vector3>> machinePositions)
		{
			List<Vector3> ring = new List<Vector3>(millingPointsIn);
			if (netCore.netMap.GeoMathUtil.IsPolygonAntiClockWise(ring) != slotWorkingDirection) ring.Reverse();
			machinePositions.Add(ring);
		}

		/// <summary>
		/// Trims a raw offset ring where it crosses itself: the pieces that keep the ring's
		/// counter-clockwise winding remain (an offset that turned inside out gives none). Each piece
		/// comes back closed, counter-clockwise, starting at its point nearest the input's first
		/// point, the nearest piece first.
		/// </summary>
		public static List<List<Vector3>> FuncIntersectionTriming(List<Vector3> millingPointsIn)
		{
			List<List<Vector3>> result = new List<List<Vector3>>();
			if (millingPointsIn == null || millingPointsIn.Count < 3) return result;
			Vector3 first = millingPointsIn.First();
			PathD path = new PathD(millingPointsIn.Select(p => new PointD(p.X, p.Y)));
			PathsD pieces = Clipper.Union(new PathsD { path }, null, FillRule.Positive, 4);
			foreach (PathD piece in pieces)
			{
				if (piece.Count < 3 || Clipper.Area(piece) <= 0) continue;
				List<Vector3> ring = piece.Select(p => new Vector3(p.x, p.y, first.Z)).ToList();
				ring.Add(ring.First());
				result.Add(StartNearest(ring, first));
			}
			return result.OrderBy(r => Vector3.DistanceXY(r.First(), first)).ToList();
		}

		/// <summary>The closed ring turned to begin (and end) at its point nearest to start.</summary>
		private static List<Vector3> StartNearest(List<Vector3> ring, Vector3 start)
		{
			List<Vector3> open = ring.Take(ring.Count - 1).ToList();
			int index = open.IndexOf(open.OrderBy(p => Vector3.DistanceXY(p, start)).First());
			List<Vector3> result = open.Skip(index).Concat(open.Take(index)).ToList();
			result.Add(result.First());
			return result;
		}
	}
}
