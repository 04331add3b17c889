/*
 * Plane geometry for polyline toolpaths: converting between DXF bulges (the tangent of a quarter
 * of the sweep) and arcs with center, radius and degree angles, flattening circles into points,
 * intersecting segments and lines, testing winding, and placing automatic lead-in and lead-out
 * arcs on a closed contour. GetArcSmallSweepBugle and GetArcSmallSweepBngle produce bulges.
 * GetOcsArcFromBulge and GetArcFromBulge turn bulges back into CArc values, relying on
 * GetArcCenter to pick the center and on GetTheta, a clockwise angle, for start angles.
 * GetAutoLineVector chooses the longest contour edge, positions the lead points around its
 * midpoint, builds their arcs through ArcTangentCalculator and GeoMapHelper, and splits the
 * contour into the two stretches between them. CMathHelper keeps no state, and MathBase adds a
 * rectangle containment test and a stepped-rotation search for the smallest bounding rectangle.
 */
namespace netCore
{
	using netDxf;
	using netDxf.Entities;
	using CArc = global::netMap.CArc;
	using CCircle = global::netMap.CCircle;
	using netMapModel;
	using netHoleModel;
	using netModel.Enum;
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Linq;
	using netCore.Util;
	using netCore.netMap;
	using Obledex.Phoenix.Localization;

	/// <summary>
	/// Angles are in degrees for CArc fields and GetTheta, while GetArcSmallSweepAngle and the
	/// thetaArc arguments use radians.
	/// </summary>
	public static class CMathHelper
	{
		// 切割路线换角成R角
		public static void ChangeRCornerToVertexes(List<LwPolylineVertex> vertexes,
			LwPolylineVertex insertPoint, double radius, CornerDirection direction)
		{
			// The vertex is located by == against insertPoint. If it is missing or is the last
			// vertex, there is no following vertex to end the arc, so the list is left unchanged.
			int n = vertexes.FindIndex(p => p == insertPoint);
			if (n < 0 || n > vertexes.Count - 2)
				return;

			// The arc runs from the chosen vertex to the next one; despite its name, center holds
			// the arc's start point.
			Vector2 center = insertPoint.Position;
			Vector2 pA = vertexes[n+1].Position;

			double bulge = GetArcSmallSweepBugle(center,pA, radius, direction);
			// The bulge is stored on the starting vertex, since a DXF bulge describes the segment
			// that leaves its vertex.
			vertexes[n].Bulge = bulge;
		}

		/// <summary>
		/// Finds a center at distance radius from both points, measures the angle the chord
		/// subtends there, and converts it to a bulge picked by the corner direction. Returns 0
		/// when a non-horizontal chord is longer than 2·radius. Example: (0,0) to (2,2) with radius
		/// 2 gives centers (2,0) and (0,2); (2,0) is used, the angle is 90° and CornerR2 yields
		/// tan(22.5°) = 0.4142.
		/// </summary>
		public static double GetArcSmallSweepBugle(Vector2 prePoint, Vector2 point, double radius,
			CornerDirection direction)
		{
			Vector2 center = new Vector2(0);
			double xk = prePoint.X;// 起点
			double yk = prePoint.Y;
			double xl = point.X;  //终点
			double yl = point.Y;
			Vector2 arc1 = new Vector2();
			Vector2 arc2 = new Vector2();
			// For a near-horizontal chord the perpendicular bisector is vertical, so both centers
			// share the midpoint X and sit sqrt(r² − (chord/2)²) above and below. A radius shorter
			// than half the chord puts the center on the chord midpoint, which gives a half-circle
			// angle.
			if (Math.Abs(yl - yk) < 0.0001f)
			{
				double tempXValue = Math.Pow(radius, 2) - Math.Pow((xl - xk) / 2, 2);
				arc1.X = (xl + xk) / 2;
				arc2.X = (xl + xk) / 2;
				if (tempXValue < 0)
				{
					arc1.Y = yk;
					arc2.Y = yl;
				}
				else
				{
					arc1.Y = yk + Math.Sqrt(tempXValue);
					arc2.Y = yk - Math.Sqrt(tempXValue);
				}
			}
			else
			{
				// Otherwise the centers lie on the perpendicular bisector y = w·x + b;
				// substituting it into (x − xk)² + (y − yk)² = r² gives A·x² + B·x + C = 0. For
				// (0,0) to (2,2) with r = 2: w = −1, b = 2, A = 2, B = −4, C = 0 and delta = 16,
				// so x = 2 or 0.
				double w = -(xl - xk) / (yl - yk);
				double b = 0.5 * (Math.Pow(yl, 2) - Math.Pow(yk, 2) + Math.Pow(xl, 2) - Math.Pow(xk, 2)) / (yl - yk);
				double A = Math.Pow(w, 2) + 1;
				double B = 2 * (w * (b - yk) - xk);
				double C = Math.Pow(xk, 2) + Math.Pow(b - yk, 2) - Math.Pow(radius, 2);
				double delta = Math.Pow(B, 2) - 4 * A * C;
				// A negative discriminant means no circle of this radius passes through both
				// points.
				if (delta < 0)
					return 0;

				arc1.X = (xl + xk) / 2;
				arc2.X = (xl + xk) / 2;
				arc1.X = (-B + Math.Sqrt(delta)) / (2 * A);
				arc1.Y = (w * arc1.X + b);
				arc2.X = (-B - Math.Sqrt(delta)) / (2 * A);
				arc2.Y = (w * arc2.X + b);
			}

			//--------------计算圆心------------------
			center.X = arc1.X;
			center.Y = arc1.Y;
			// Only the first root arc1 serves as center; AngleBetween gives the unsigned angle
			// between the two radii, so thetaArc is between 0 and π.
			double thetaArc = Vector2.AngleBetween(prePoint - center, point - center);

			double bulge = 0;
			// R1 and R2 take tan(θ/4), while R3 and R4 take the long arc, 2π − θ. R1 and R3 negate the
			// bulge so the arc turns clockwise. Example: θ = 90° gives 0.4142 for R2 and 2.4142 for R4.
			if (direction == CornerDirection.CornerR1 || direction == CornerDirection.CornerR2)
				bulge = Math.Tan(thetaArc / 4);
			else if (direction == CornerDirection.CornerR3 || direction == CornerDirection.CornerR4)
				bulge = Math.Tan((2 * Math.PI - thetaArc) / 4);

			if (direction == CornerDirection.CornerR1 || direction == CornerDirection.CornerR3)
				bulge *= -1;

			// Any CornerDirection other than the four R corners leaves the bulge at 0.
			return bulge;
		}

		/// <summary>
		/// Uses the same center search as GetArcSmallSweepBugle but returns the subtended angle
		/// itself in radians, 0 to π, instead of a bulge; it also returns 0 when a non-horizontal
		/// chord exceeds the diameter.
		/// </summary>
		public static double GetArcSmallSweepAngle(Vector2 prePoint, Vector2 point, double radius)
		{
			Vector2 center = new Vector2(0);
			double xk = prePoint.X;// 起点
			double yk = prePoint.Y;
			double xl = point.X;  //终点
			double yl = point.Y;
			Vector2 arc1 = new Vector2();
			Vector2 arc2 = new Vector2();
			if (Math.Abs(yl - yk) < 0.0001f)
			{
				double tempXValue = Math.Pow(radius, 2) - Math.Pow((xl - xk) / 2, 2);
				arc1.X = (xl + xk) / 2;
				arc2.X = (xl + xk) / 2;
				if (tempXValue < 0)
				{
					arc1.Y = yk;
					arc2.Y = yl;
				}
				else
				{
					arc1.Y = yk + Math.Sqrt(tempXValue);
					arc2.Y = yk - Math.Sqrt(tempXValue);
				}
			}
			else
			{
				double w = -(xl - xk) / (yl - yk);
				double b = 0.5 * (Math.Pow(yl, 2) - Math.Pow(yk, 2) + Math.Pow(xl, 2) - Math.Pow(xk, 2)) / (yl - yk);
				double A = Math.Pow(w, 2) + 1;
				double B = 2 * (w * (b - yk) - xk);
				double C = Math.Pow(xk, 2) + Math.Pow(b - yk, 2) - Math.Pow(radius, 2);
				double delta = Math.Pow(B, 2) - 4 * A * C;
				if (delta < 0)
					return 0;

				arc1.X = (xl + xk) / 2;
				arc2.X = (xl + xk) / 2;
				arc1.X = (-B + Math.Sqrt(delta)) / (2 * A);
				arc1.Y = (w * arc1.X + b);
				arc2.X = (-B - Math.Sqrt(delta)) / (2 * A);
				arc2.Y = (w * arc2.X + b);
			}

			//--------------计算圆心------------------
			center.X = arc1.X;
			center.Y = arc1.Y;
			return Vector2.AngleBetween(prePoint - center, point - center);
		}

		/// <summary>
		/// Computes the bulge of an arc whose center is already known. AngleBetween gives the short
		/// angle θ, and the end polar angles from GeoMathUtil.GetTheta are differenced in degrees,
		/// wrapped into 0–360 in the sense chosen by direction. A directed sweep above 180 means
		/// the long arc 2π − θ is meant. A true direction negates the bulge.
		/// </summary>
		public static double GetArcSmallSweepBngle(Vector2 prePoint, Vector2 point, Vector2 center, bool direction)
		{
			double thetaArc = Vector2.AngleBetween(prePoint - center, point - center);

			double startTheta = GeoMathUtil.GetTheta(prePoint, center);
			double endTheta = GeoMathUtil.GetTheta(point, center);
			double theta = 0;
			if (direction)
				theta = (endTheta - startTheta + 360) % 360;
			else
				theta = (360 - (endTheta - startTheta)) % 360;

			// Example: θ = 90° with a directed sweep of 270 becomes a 270° arc, giving tan(67.5°)
			// = 2.4142.
			if (theta > 180)
				thetaArc = Math.PI * 2 - thetaArc;
			double bulge = Math.Tan(thetaArc / 4);
			if (direction)
				bulge *= -1;

			return bulge;
		}

		/// <summary>
		/// 根据点集计算区域点集是顺时针还是逆时针
		/// </summary>
		/// <param name="xCoors"></param>
		/// <param name="yCoors"></param>
		/// <returns></returns>
		public static bool IsAntiClockPointsWise(List<double> xCoors, List<double> yCoors)
		{
			// A positive signed area means counterclockwise with Y up; the unit square
			// (0,0),(1,0),(1,1),(0,1) gives +1. Fewer than 3 points or lists of unequal length
			// give 0 and therefore false.
			return AreaOfPolygon(xCoors, yCoors) > 0;
		}

		/// <summary>
		/// Shoelace formula written as the sum of y[i]·(x[i−1] − x[i+1]) / 2, with indices wrapping
		/// around the polygon.
		/// </summary>
		private static double AreaOfPolygon(List<double> xCoors, List<double> yCoors)
		{
			double area = 0;
			if (xCoors.Count < 3 || xCoors.Count != yCoors.Count)
				return 0;

			// Index 0 is handled before the loop because its previous neighbour wraps to the last
			// point; inside the loop the modulo wraps the next neighbour of the last point back to
			// 0.
			area = yCoors[0] * (xCoors[xCoors.Count - 1] - xCoors[1]);
			for (int i = 1; i < xCoors.Count; i++)
			{
				area += yCoors[i] * (xCoors[i - 1] - xCoors[(i + 1) % xCoors.Count]);
			}

			return area / 2;
		}

		/// <summary>
		/// 判断两线段是否相交
		/// </summary>
		/// <param name="line1"></param>
		/// <param name="line2"></param>
		/// <returns></returns>
		public static bool LineIsIntersect(CMLine line1, CMLine line2)
		{
			// Two stages: overlapping bounding boxes reject far-apart segments, then neither
			// segment may have both endpoints strictly on the same side of the other's line. Both
			// products are tested with >= 0, so touching endpoints and collinear overlaps count as
			// intersecting.
			return (Math.Max(line1.StartPoint.x, line1.EndPoint.x) >= Math.Min(line2.StartPoint.x, line2.EndPoint.x) &&
					Math.Max(line2.StartPoint.x, line2.EndPoint.x) >= Math.Min(line1.StartPoint.x, line1.EndPoint.x) &&
					Math.Max(line1.StartPoint.y, line1.EndPoint.y) >= Math.Min(line2.StartPoint.y, line2.EndPoint.y) &&
					Math.Max(line2.StartPoint.y, line2.EndPoint.y) >= Math.Min(line1.StartPoint.y, line1.EndPoint.y) &&
					CrossProduct(line2.StartPoint, line1.EndPoint, line1.StartPoint) * CrossProduct(line1.EndPoint, line2.EndPoint, line1.StartPoint) >= 0 &&
					CrossProduct(line1.StartPoint, line2.EndPoint, line2.StartPoint) * CrossProduct(line2.EndPoint, line1.EndPoint, line2.StartPoint) >= 0
				   );
		}

		/// <summary>
		/// 以opt为原点，向量(spt-opt)与(ept-opt)的叉积
		/// </summary>
		/// <param name="spt"></param>
		/// <param name="ept"></param>
		/// <param name="opt"></param>
		/// <returns></returns>
		public static double CrossProduct(CMPoint spt, CMPoint ept, CMPoint opt)
		{
			// The result is positive when ept lies counterclockwise of spt as seen from opt with Y
			// up, negative when clockwise, and 0 when the three are collinear. Example: spt (1,0),
			// ept (0,1), opt (0,0) gives 1.
			return (spt.x - opt.x) * (ept.y - opt.y) - (ept.x - opt.x) * (spt.y - opt.y);
		}

		/// <summary>
		/// 在当前弧所在的平面(带法向),利用起点，终点，中间凸度信息得到具体的弧的信息
		/// </summary>
		/// <param name="prePointV"></param>
		/// <param name="pointV"></param>
		/// <param name="bulge"></param>
		/// <param name="normal"></param>
		/// <returns></returns>
		public static CArc GetOcsArcFromBulge(Vector2 prePointV, Vector2 pointV, double bulge, Vector3 normal)
		{
			// A bulge is tan(θ/4), so θ = 4·atan(bulge) in radians, carrying the bulge's sign.
			double angleOfArc = Math.Atan(bulge) * 4;///圆心角全程
			double centralArc = (Math.Atan(bulge) * 4) / Math.PI * 180;/// 将弧度转化为圆心角	
			// Radius from the chord: r = chord / (2·sin(θ/2)), where centralArc/360·π equals θ/2.
			// Example: bulge 1 gives θ = 180°, and a chord of 2 then gives r = 1.
			double RC1C2 = Math.Abs(Math.Sqrt((pointV.X - prePointV.X) * (pointV.X - prePointV.X) + (pointV.Y - prePointV.Y) * (pointV.Y - prePointV.Y)) / (2 * (Math.Sin(centralArc / 360 * Math.PI))));///计算半径
			CArc cArc = new CArc();
			cArc.Radius = (RC1C2);
			//------------------------------
			Vector2 arcCenterPointV = GetArcCenter(prePointV, pointV, angleOfArc, RC1C2);
			//起点角度和终点角度

			if (bulge < 0)
			{
				//顺时针时要调换起点终点
				cArc.StartAngle = 360 - GetTheta(arcCenterPointV, pointV);
			}
			else
			{
				// 360 − GetTheta turns GetTheta's clockwise angle into a counterclockwise one. A
				// negative bulge means a clockwise arc, which is stored counterclockwise from
				// pointV back to prePointV; that is why its start angle comes from pointV.
				cArc.StartAngle = 360 - GetTheta(arcCenterPointV, prePointV);
			}

			cArc.Center = new Vector3(arcCenterPointV.X, arcCenterPointV.Y, 0.0);
			// Keeps the start angle non-negative. The end is start plus the unsigned sweep,
			// wrapped below 360: a start of 350 and a sweep of 30 give an end of 20.
			cArc.StartAngle = (cArc.StartAngle >= 0) ? cArc.StartAngle : cArc.StartAngle + 360;
			cArc.SweepAngle = Math.Abs(centralArc);
			cArc.EndAngle = cArc.StartAngle + cArc.SweepAngle;
			cArc.EndAngle = cArc.EndAngle % 360;
			cArc.Normal = normal;
			return cArc;
		}

		/// <summary>
		/// Performs the same bulge-to-arc conversion as GetOcsArcFromBulge, but in the frame given
		/// by UpdateSideArcByLwPolylineVertexAndNormal. Both points and the bulge are mapped first,
		/// and the radius, center and start angle are found there. Afterwards the center is mapped
		/// back, while the angles keep the values measured in the mapped frame. The end vertex's
		/// own bulge plays no part, so 0 is passed for it.
		/// </summary>
		public static CArc GetArcFromBulge(Vector2 preVertex, Vector2 curVertex, double preBulge, Vector3 normal)
		{
			var preLwVertex = UpdateSideArcByLwPolylineVertexAndNormal(normal, preVertex, preBulge);
			Vector2 ptV = preLwVertex.Position;
			double bulge = preLwVertex.Bulge;
			Vector2 pointV = UpdateSideArcByLwPolylineVertexAndNormal(normal, curVertex, 0).Position;

			double angleOfArc = Math.Atan(bulge) * 4;///圆心角全程
			double centralArc = (Math.Atan(bulge) * 4) / Math.PI * 180;/// 将弧度转化为圆心角	
			double RC1C2 = Math.Abs(Math.Sqrt((pointV.X - ptV.X) * (pointV.X - ptV.X) + (pointV.Y - ptV.Y) * (pointV.Y - ptV.Y)) / (2 * (Math.Sin(centralArc / 360 * Math.PI))));///计算半径

			CArc cArc = new CArc();
			cArc.Radius = (RC1C2);
			//------------------------------
			Vector2 arcCenterPointV = GetArcCenter(ptV, pointV, angleOfArc, RC1C2);
			//起点角度和终点角度

			if (bulge < 0)
			{
				//顺时针时要调换起点终点
				cArc.StartAngle = 360 - GetTheta(arcCenterPointV, pointV);
			}
			else
			{
				cArc.StartAngle = 360 - GetTheta(arcCenterPointV, ptV);
			}

			//归正圆心
			arcCenterPointV = UpdateSideArcByLwPolylineVertexAndNormal(normal, arcCenterPointV, 0).Position;

			cArc.Center = new Vector3(arcCenterPointV.X, arcCenterPointV.Y, 0.0);
			cArc.StartAngle = (cArc.StartAngle >= 0) ? cArc.StartAngle : cArc.StartAngle + 360;
			cArc.SweepAngle = Math.Abs(centralArc);
			cArc.EndAngle = cArc.StartAngle + cArc.SweepAngle;
			cArc.EndAngle = cArc.EndAngle % 360;
			cArc.Normal = normal;
			return cArc;
		}

		/// <summary>
		/// For normals −UnitX and UnitY, X is negated and the bulge is negated too, because a
		/// mirror reverses an arc's turning sense. UnitX, −UnitY and every other normal leave the
		/// vertex as given. Applying the map twice restores the input, which lets GetArcFromBulge
		/// map the center back.
		/// </summary>
		public static LwPolylineVertex UpdateSideArcByLwPolylineVertexAndNormal(Vector3 normal, Vector2 vertex, double vertexBulge)
		{
			double transX = vertex.X;
			double transY = vertex.Y;

			double transBulge = vertexBulge;

			if (normal == Vector3.UnitX)
			{
			}
			else if (normal == -Vector3.UnitX)
			{
				transX = vertex.X * -1;
				transBulge = transBulge * -1;
			}
			else if (normal == Vector3.UnitY)
			{
				transX = vertex.X * -1;
				transBulge = transBulge * -1;
			}
			else if (normal == -Vector3.UnitY)
			{

			}

			return new LwPolylineVertex(transX, transY, transBulge);
		}

		/// <summary>
		/// The 3D overload drops Z, runs the 2D conversion, then gives the arc center the Z of the
		/// start point.
		/// </summary>
		public static CArc GetArcFromBulge(Vector3 prePointV, Vector3 pointV, double bulge, Vector3 normal)
		{
			var arc = GetArcFromBulge(new Vector2(prePointV.X, prePointV.Y), new Vector2(pointV.X, pointV.Y), bulge, normal);
			arc.Center.Z = prePointV.Z;
			return arc;
		}

		/// <summary>
		/// Chooses an angular step for flattening an arc so that each chord stays within
		/// ellipseToPointsTolerance of the curve, then splits the sweep into whole steps
		/// (intersectNum) and a leftover fraction (remainder). Returns false, leaving the ref
		/// values as they were, when longAxis is not larger than the tolerance.
		/// </summary>
		public static bool GetCurvePointsCount(double startAngle, double endAngle, double longAxis, double shortAxis, ref double dAngle, ref int intersectNum, ref double remainder, double ellipseToPointsTolerance = 0.020)
		{
			// An end below the start means the arc crosses 0°, so a full turn is added: 350 to 10
			// becomes a 20° sweep.
			if (startAngle > endAngle)
				endAngle += 360;
			double sweepAngle = Math.Abs(endAngle - startAngle);
			double delta = ellipseToPointsTolerance;
			if (longAxis <= delta)
				return false;
			// δ(2L − δ) is the squared half-chord whose sagitta on a circle of radius L equals δ.
			// d scales the full chord by shortAxis/longAxis, and d/L approximates the step in
			// radians. Example: L = 10 and δ = 0.02 give d ≈ 1.2643 and dAngle ≈ 0.12643.
			double ddelta = delta * (2 * longAxis - delta);
			double d = 2 * (shortAxis / longAxis) * Math.Sqrt(ddelta);
			dAngle = d / longAxis;
			double angle = (sweepAngle / 180 * Math.PI) / dAngle;
			// The step count is split into integer and fraction through its invariant-culture
			// text: about 49.70 gives intersectNum 49 and a remainder of about 0.70.
			string[] sDInt = angle.ToString(CultureInfo.InvariantCulture).Split('.');
			intersectNum = int.Parse(sDInt[0], CultureInfo.InvariantCulture); //返回间隔数
			remainder = sDInt.Length > 1 ? double.Parse("0." + sDInt[1], CultureInfo.InvariantCulture) : 0;  //余数
			return true;
		}

		/// <summary>
		/// 把一个圆转换为一个多段线
		/// </summary>
		/// <param name="diameter"></param>
		/// <param name="center"></param>
		/// <returns></returns>
		public static List<Vector3> Circle2Polyline(double diameter, Vector3 center)
		{
			List<Vector3> vector3Lists = new List<Vector3>();

			var intersectNum = 0;
			double startAngle = 0;
			double dAngle = 0;
			double remainder = 0;
			// The diameter fills both axis slots, so the step is the one GetCurvePointsCount picks
			// for L equal to the diameter. Diameters of 0.02 or less fail that call and yield an
			// empty list.
			if (GetCurvePointsCount(startAngle, 360, diameter, diameter, ref dAngle, ref intersectNum, ref remainder))
			{
				// The points are one at 0°, then intersectNum more spaced dAngle apart, and a last
				// one after remainder·dAngle that lands back at 360°, closing on the first point.
				// A diameter of 10 gives 49 steps and 51 points, each offset by center.
				double radius = diameter / 2.0;
				//最开始与逼近直线的置点
				vector3Lists.Add(new Vector3(radius * Math.Cos(startAngle * (Math.PI / 180)), radius * Math.Sin(startAngle * (Math.PI / 180)), 0.0) + center);
				for (int i = 0; i < intersectNum; i++)
				{
					startAngle += dAngle * (180 / Math.PI);
					vector3Lists.Add(new Vector3(radius * Math.Cos(startAngle * (Math.PI / 180)), radius * Math.Sin(startAngle * (Math.PI / 180)), 0.0) + center);
				}
				//最后离起始点与终点的剩余
				startAngle += remainder * dAngle * (180 / Math.PI);
				vector3Lists.Add(new Vector3(radius * Math.Cos(startAngle * (Math.PI / 180)), radius * Math.Sin(startAngle * (Math.PI / 180)), 0.0) + center);
			}

			return vector3Lists;
		}

		/// <summary>
		/// 把一个圆转换为一个多段线
		/// </summary>
		/// <param name="cCircle"></param>
		/// <returns></returns>
		public static List<Vector3> Circle2Polyline(CCircle cCircle)
		{
			// CCircle holds a radius, so it is doubled to match the diameter parameter.
			return Circle2Polyline(cCircle.Radius * 2, cCircle.Center);
		}

		/// <summary>
		/// 根据两个点和弧的角度圆弧弧心
		/// </summary>
		/// <param name="prePoint"></param>
		/// <param name="point"></param>
		/// <param name="thetaArc"></param>
		/// <param name="radius"></param>
		/// <returns></returns>
		public static Vector2 GetArcCenter(Vector2 prePoint, Vector2 point, double thetaArc, double radius)
		{
			// Picks which of the two circles of the given radius through both points matches the
			// signed central angle thetaArc, in radians and positive for counterclockwise travel
			// from prePoint to point.
			Vector2 result = new Vector2();
			double xk = prePoint.X;// 起点
			double yk = prePoint.Y;
			double xl = point.X;  //终点
			double yl = point.Y;

			// 为180度角时需要单独处理
			if (Math.Abs(Math.PI - Math.Abs(thetaArc)) < 1E-4f)
			{
				result.X = (xl + xk) / 2;
				result.Y = (yl + yk) / 2;
			}
			else
			{
				Vector2 arc1 = new Vector2();
				Vector2 arc2 = new Vector2();
				// When Y is equal within 1E-4, the centers share the midpoint X and lie sqrt(r² −
				// (chord/2)²) above and below. A radius under half the chord collapses both onto
				// the endpoints' Y.
				if (CompareDouble(yl, yk, 1E-4f))
				{
					double tempXValue = Math.Pow(radius, 2) - Math.Pow((xl - xk) / 2, 2);
					arc1.X = (xl + xk) / 2;
					arc2.X = (xl + xk) / 2;
					if (tempXValue < 0)
					{
						arc1.Y = yk;
						arc2.Y = yl;
					}
					else
					{
						arc1.Y = yk + Math.Sqrt(tempXValue);
						arc2.Y = yk - Math.Sqrt(tempXValue);
					}
				}
				else
				{
					// Otherwise each center is offset from the chord midpoint by sqrt(r² −
					// (chord/2)²) along the chord direction turned by 90°. arc1 lies to the left
					// of prePoint→point and arc2 to the right.
					double chordLength = Math.Sqrt(Math.Pow(xl - xk, 2) + Math.Pow(yl - yk, 2));
					double centreDistance = Math.Sqrt(Math.Pow(radius, 2) - Math.Pow(chordLength / 2, 2));
					double x0 = (xk + xl) / 2;
					double y0 = (yk + yl) / 2;
					double thetaDelta = Math.PI / 2;
					double theta = Math.Atan2((yl - yk), (xl - xk)) + thetaDelta;
					arc1.X = x0 + centreDistance * Math.Cos(theta);
					arc1.Y = y0 + centreDistance * Math.Sin(theta);
					arc2.X = x0 - centreDistance * Math.Cos(theta);
					arc2.Y = y0 - centreDistance * Math.Sin(theta);
				}

				Vector2 arcStartPoint = arc1;
				Vector2 arcEndPoint = point;
				Vector2 arcFlexPoint = prePoint;

				// This is the cross product of (prePoint − arc1) and (point − arc1); it is
				// positive when travel from prePoint to point around arc1 is counterclockwise.
				double checkThetaArc = (arcFlexPoint.X - arcStartPoint.X) * (arcEndPoint.Y - arcStartPoint.Y) - (arcEndPoint.X - arcStartPoint.X) * (arcFlexPoint.Y - arcStartPoint.Y);

				// 如果圆心角度小于180度， 则已知角度方向与圆心要一致，否则则圆心要跟已知角度不一致。
				if (Math.Abs(thetaArc) < Math.PI)
				{
					// Example: (0,0) to (2,0) with θ = π/2 and r = 1.4142 gives arc1 (1,1) and
					// arc2 (1,−1). The cross product at arc1 is 2, positive like θ, so (1,1) is
					// returned.
					if (checkThetaArc * thetaArc > 0)
						result = arc1;
					else
						result = arc2;
				}
				else
				{
					if (checkThetaArc * thetaArc < 0)
						result = arc1;
					else
						result = arc2;
				}
			}

			return result;
		}

		/// <summary>
		/// 以centerPointV为圆心时,目标点curVpt 与中心点的角度(角度顺时针方向）
		/// </summary>
		/// <param name="centerPointV"></param>
		/// <param name="curVpt"></param>
		/// <returns></returns>
		public static double GetTheta(Vector2 centerPointV, Vector2 curVpt)
		{
			// Quadrants are taken relative to centerPointV with Y up, and the result runs
			// clockwise from +X in degrees, within (0, 360]. Examples from center (0,0): (1,1)
			// gives 315, (−1,1) gives 225, (0,1) gives 270 and (0,−1) gives 90.
			Quadrant quadrant = Quadrant.Fourth;
			if (curVpt.Y >= centerPointV.Y && curVpt.X > centerPointV.X)
			{
				quadrant = Quadrant.First;
			}
			else if (curVpt.Y >= centerPointV.Y && curVpt.X < centerPointV.X)
			{
				quadrant = Quadrant.Second;
			}
			else if (curVpt.Y < centerPointV.Y && curVpt.X < centerPointV.X)
			{
				quadrant = Quadrant.Third;
			}

			double thetaReturn = 0;
			// A point straight above or below is handled on its own because the quadrant tests
			// compare X strictly; a point equal to the center also lands here and gives 90.
			if (curVpt.X == centerPointV.X)
			{
				if (curVpt.Y > centerPointV.Y)
				{
					thetaReturn = 270;
				}
				else
				{
					thetaReturn = 90;
				}
			}
			else
			{
				// Atan2 of the absolute offsets yields the reference angle from 0 to 90, which
				// each quadrant then maps onto the clockwise scale.
				thetaReturn = Math.Atan2(Math.Abs(curVpt.Y - centerPointV.Y), Math.Abs(curVpt.X - centerPointV.X)) * (180 / Math.PI);
				switch (quadrant)
				{
					case Quadrant.First:
						thetaReturn = 360 - thetaReturn;
						break;
					case Quadrant.Second:
						thetaReturn = 180 + thetaReturn;
						break;
					case Quadrant.Third:
						thetaReturn = 180 - thetaReturn;
						break;
					case Quadrant.Fourth:
						break;
					default:
						break;
				}
			}

			return thetaReturn;
		}

		/// <summary>
		/// 比较两个double值是否相等
		/// </summary>
		/// <param name="d1"></param>
		/// <param name="d2"></param>
		/// <returns></returns>
		public static bool CompareDouble(double d1, double d2)
		{
			// The tolerance is fixed at 1e-8, and the difference must be strictly smaller than it.
			if (Math.Abs(d1 - d2) < 0.00000001)
				return true;
			else
				return false;
		}

		/// <summary>
		/// 比较两个double值是否相等
		/// </summary>
		/// <param name="d1">值1</param>
		/// <param name="d2">值2</param>
		/// <param name="precision">精度</param>
		/// <returns></returns>
		public static bool CompareDouble(double d1, double d2, double precision)
		{
			// The comparison is strict, so a difference exactly equal to precision counts as
			// unequal.
			if (Math.Abs(d1 - d2) < precision)
				return true;
			else
				return false;
		}
		/// <summary>
		/// 输入线与弧线的切点
		/// </summary>
		/// <param name="curPtV"></param>
		/// <param name="refPtV"></param>
		/// <param name="firstBulge"></param>
		/// <param name="tangentLineDistance"></param>
		/// <returns></returns>
		public static Vector2 GetInTangentPoint(Vector2 curPtV, Vector2 refPtV, double firstBulge, double tangentLineDistance = 10)
		{
			///此方法假定refV(引弧点)是有弧线的刀路，但没有弧线就不叫引入线了吧，所以不对refPtV=null,做处理了
			CArc cTg1 = GetArcFromBulge(curPtV, refPtV, firstBulge, Vector3.UnitZ); ///算这个引入弧的信息
			// The arc runs from curPtV to refPtV with normal UnitZ, so no mirroring applies.
			// curPtV sits at StartAngle for a positive bulge. A negative bulge's arc is stored
			// from refPtV, which puts curPtV at EndAngle. Adding or subtracting 90 turns that
			// radial angle into the direction of travel at curPtV.
			double angle2 = 0;                                                                      ///新点与切点的角度
			if (firstBulge < 0) angle2 = cTg1.EndAngle - 90;
			if (firstBulge > 0) angle2 = cTg1.StartAngle + 90;
			// point2 lies one radius ahead of curPtV along that tangent and serves only to fix a
			// direction.
			Vector2 point2 = new Vector2(Math.Cos(angle2 * (Math.PI / 180)) * cTg1.Radius, Math.Sin(angle2 * (Math.PI / 180)) * cTg1.Radius) + curPtV;
			// angle3 points from point2 through curPtV, so ptG lies on the tangent behind curPtV
			// at tangentLineDistance, and a straight line from ptG ends tangent to the arc at
			// curPtV.
			double angle3 = 360 - GetTheta(point2, curPtV);										    ///刀路点与切点的角度
			Vector2 ptG = (new Vector2(Math.Cos(angle3 * (Math.PI / 180)) * tangentLineDistance, Math.Sin(angle3 * (Math.PI / 180)) * tangentLineDistance) + curPtV);

			return ptG;
		}

		/// <summary>
		/// 点超直线的垂足坐标
		/// </summary>
		/// <param name="pointF"></param>
		/// <param name="startPtV2"></param>
		/// <param name="endPtV2"></param>
		/// <returns></returns>
		public static Vector2 PointV2ToLineDistance(Vector2 pointF, Vector2 startPtV2, Vector2 endPtV2)
		{
			// Returns the foot of the perpendicular from pointF onto the infinite line through the
			// two points; it is neither a distance nor clamped to the segment. Endpoints that
			// coincide within 1E-4 on each axis return startPtV2.
			Vector2 resultV2 = Vector2.NaN, tempV2;
			tempV2 = new Vector2(startPtV2.X - endPtV2.X, startPtV2.Y - endPtV2.Y);
			if (Math.Abs(tempV2.X) < 1E-4f && Math.Abs(tempV2.Y) < 1E-4f)
				return startPtV2;
			// r is the projection parameter along startPtV2 − endPtV2. Example: for the line
			// (0,0)–(2,0) and the point (1,3), r = −2/4 = −0.5, giving (1,0).
			double r = Vector2.DotProduct(pointF - startPtV2, startPtV2 - endPtV2);
			r = r / Vector2.DotProduct(tempV2, tempV2);
			resultV2.X = startPtV2.X + r * tempV2.X;
			resultV2.Y = startPtV2.Y + r * tempV2.Y;
			return resultV2;
		}

		/// <summary>
		/// 判断两多段线相交 只能判断两条多线段(获得的详细数据是 hub V2 不带向量)
		/// </summary>
		/// <param name="ptVs1"></param>
		/// <param name="ptVs2"></param>
		/// <param name="inter"></param>
		/// <returns></returns>
		public static bool LineIntersect(List<LwPolylineVertex> ptVs1, List<LwPolylineVertex> ptVs2, ref Vector2 inter)
		{
			CLine line1 = new CLine();
			CLine line2 = new CLine();
			// Every segment of ptVs1 is tried against every segment of ptVs2 in order, skipping
			// parallel pairs. The first pair that passes both tests returns true, with inter
			// holding their crossing point.
			for (int i = 0; i < ptVs1.Count - 1; i++)
			{
				for (int j = 0; j < ptVs2.Count - 1; j++)
				{
					line1 = MakeLine(ptVs1[i].Position, ptVs1[i + 1].Position);
					line2 = MakeLine(ptVs2[j].Position, ptVs2[j + 1].Position);
					if (LineIntersect(line1, line2, ref inter))
					{
						//判断线段交点是不是同时在两线段内部,因为直线判断相交没有做出线段范围的判断
						if (CompareDouble(Vector2.Distance(inter, PointV2ToLineDistance(inter,
							ptVs1[i].Position, ptVs1[i + 1].Position)), 0, 1E-4f))
						{
							return true;
						}
					}
				}
			}

			// When no pair passes, inter is set to NaN; this also happens when either list has
			// fewer than two vertices.
			inter = Vector2.NaN;
			return false;
		}

		internal static bool LineIntersect(CLine line1, CLine line2, ref Vector2 pt)
		{
			// Solves a1·x + b1·y + c1 = 0 and a2·x + b2·y + c2 = 0 by Cramer's rule. A determinant
			// below 1E-10 means parallel or coincident lines, and pt is left as it was.
			double delta = (line1.a * line2.b - line2.a * line1.b);
			if (Math.Abs(delta) < 1E-10) return false;
			pt.X = (line2.c * line1.b - line1.c * line2.b) / delta;
			pt.Y = (line2.a * line1.c - line1.a * line2.c) / delta;
			return true;
		}

		/// <summary>
		/// Builds a·x + b·y + c = 0 through both points, with signs flipped so that a is never
		/// negative. Example: (0,0) and (1,1) give a = 1, b = −1, c = 0.
		/// </summary>
		internal static CLine MakeLine(Vector2 pt1, Vector2 pt2)
		{
			CLine line = new CLine();
			int sign = 1;
			line.a = pt2.Y - pt1.Y;
			if (line.a < 0)
			{
				sign = -1;
				line.a = sign * line.a;
			}
			line.b = sign * (pt1.X - pt2.X);
			line.c = sign * (pt1.Y * pt2.X - pt1.X * pt2.Y);
			return line;
		}


		/// <summary>
		/// 获取点群自动引入引出点坐标
		/// </summary>
		/// <param name="vectors"></param>
		/// <param name="startToEndDistance"></param>
		/// <param name="inAngle"></param>
		/// <param name="inLen"></param>
		/// <param name="outAngle"></param>
		/// <param name="outLen"></param>
		/// <param name="inLineVecs"></param>
		/// <param name="outLineVecs"></param>
		/// <param name="inLineVecsBack"></param>
		/// <param name="outLineVecsBack"></param>
		/// <returns></returns>
		public static bool GetAutoLineVector(List<Vector3> vectors, double startToEndDistance,
			double inAngle, double inLen, double outAngle, double outLen,
			List<Vector3> inLineVecs, List<Vector3> outLineVecs,
			List<Vector3> inLineVecsBack, List<Vector3> outLineVecsBack, ref string infoMsg)
		{
			// Requires a contour of at least 3 points. inLineVecs and outLineVecs receive the lead
			// polylines, inLineVecsBack the contour path from the lead-in point forward to the
			// lead-out point, and outLineVecsBack the stretch back to the lead-in. After the
			// clearing below, a false result may leave partial output, with infoMsg naming the
			// lead that left the area.
			if (vectors.Count < 3)
				return false;

			try
			{
				inLineVecs.Clear();
				outLineVecs.Clear();
				inLineVecsBack.Clear();
				outLineVecsBack.Clear();
				bool isAntiClockWise = GeoMathUtil.IsPolygonAntiClockWise(vectors);
				Vector2 centerPt = new Vector2();
				// The bounding-box center gives the direction for the inside tests, which nudge
				// lead endpoints 0.1 toward it.
				centerPt.X = (vectors.Max(vec => vec.X) + vectors.Min(vec => vec.X)) * 0.5;
				centerPt.Y = (vectors.Max(vec => vec.Y) + vectors.Min(vec => vec.Y)) * 0.5;
				List<Vector3> polyVecs = new List<Vector3>();

				polyVecs.AddRange(vectors);
				// A closing point that repeats the first is dropped, so modulo vertNum wraps over
				// distinct vertices.
				if (Vector3.Distance(polyVecs[0], polyVecs[polyVecs.Count - 1]) < 0.00005)
					polyVecs.RemoveAt(polyVecs.Count - 1);
				int vertNum = polyVecs.Count;
				int minIndex = -1, maxIndex = -1;
				double maxDist = -1;
				double dist = -1;
				// Finds the longest edge, including the closing edge from the last vertex back to
				// 0; on ties the first one found wins. minIndex and maxIndex are its start and end
				// vertex indices, not extremes of any value.
				for (int i = 0; i < polyVecs.Count; i++)
				{
					int next = i + 1;
					if (i == polyVecs.Count - 1)
						next = 0;
					dist = Vector3.Distance(polyVecs[i], polyVecs[next]);
					if (dist > maxDist)
					{
						maxDist = dist;
						minIndex = i;
						maxIndex = next;
					}
				}

				// Both lead points start at the edge midpoint. Each Tuple records where a point
				// sits: two different indices mean it lies on the edge between those vertices, and
				// equal indices mean it is exactly that vertex.
				Vector3 startPt = (polyVecs[minIndex] + polyVecs[maxIndex]) * 0.5;

				Vector3 inInPt = startPt;
				Tuple<int, int> inInIndex = new Tuple<int, int>(minIndex, maxIndex);

				Vector3 outInPt = startPt;
				Tuple<int, int> outInIndex = new Tuple<int, int>(minIndex, maxIndex);

				List<Vector3> inLineVecs1 = new List<Vector3>();
				List<Vector3> inLineVecs2 = new List<Vector3>();
				if (startToEndDistance > 0 && inLen > 0 && outLen > 0)
				{
					// Half the start-to-end gap goes to each side of the midpoint, the lead-out
					// point toward minIndex and the lead-in point toward maxIndex. When the
					// half-edge is within 0.1 of that half, both snap to the edge's end vertices;
					// when it is shorter, each point walks on along the contour.
					double distance = startToEndDistance * 0.5;
					if (Vector3.Distance(startPt, polyVecs[minIndex]) > distance + 0.1)
					{
						outInPt = LineHelper.GetVectorFromStartByLenth(startPt, polyVecs[minIndex], distance);
						inInPt = LineHelper.GetVectorFromStartByLenth(startPt, polyVecs[maxIndex], distance);
					}
					else if (Vector3.Distance(startPt, polyVecs[minIndex]) > distance - 0.1)
					{
						outInPt = polyVecs[minIndex];
						inInPt = polyVecs[maxIndex];
						outInIndex = new Tuple<int, int>(minIndex, minIndex);
						inInIndex = new Tuple<int, int>(maxIndex, maxIndex);
					}
					else
					{
						double len = distance;
						len -= Vector3.Distance(startPt, polyVecs[minIndex]);
						inLineVecs1.Add(polyVecs[minIndex]);
						Vector3 preVec = polyVecs[minIndex];
						int minLowIndex = minIndex;
						// Walks backward from minIndex, using up len edge by edge, until the
						// lead-out point falls inside an edge or within 0.1 of a vertex; at most
						// vertNum − 1 edges are tried.
						for (int i = 0; i < polyVecs.Count - 1; i++)
						{
							int low = minLowIndex - 1;
							low = (low + vertNum) % vertNum;
							if (Vector3.Distance(preVec, polyVecs[low]) > len + 0.1)
							{
								outInPt = LineHelper.GetVectorFromStartByLenth(preVec, polyVecs[low], len);
								outInIndex = new Tuple<int, int>(low, minLowIndex);
								break;
							}
							else if (Vector3.Distance(preVec, polyVecs[low]) > len - 0.1)
							{
								outInPt = polyVecs[low];
								outInIndex = new Tuple<int, int>(low, low);
								break;
							}
							else
							{
								len -= Vector3.Distance(preVec, polyVecs[low]);
								preVec = polyVecs[low];
								inLineVecs1.Add(polyVecs[low]);
							}

							minLowIndex = low;
						}

						len = distance;
						len -= Vector3.Distance(startPt, polyVecs[maxIndex]);
						inLineVecs2.Add(polyVecs[maxIndex]);
						preVec = polyVecs[maxIndex];
						int maxLowIndex = maxIndex;
						// The same walk runs forward from maxIndex to place the lead-in point.
						for (int i = 0; i < polyVecs.Count - 1; i++)
						{
							int maxLower = (maxLowIndex + 1 + vertNum) % vertNum;
							if (Vector3.Distance(preVec, polyVecs[maxLower]) > len + 0.1)
							{
								inInPt = LineHelper.GetVectorFromStartByLenth(preVec, polyVecs[maxLower], len);
								inInIndex = new Tuple<int, int>(maxLowIndex, maxLower);
								break;
							}
							else if (Vector3.Distance(preVec, polyVecs[maxLower]) > len - 0.1)
							{
								inInPt = polyVecs[maxLower];
								inInIndex = new Tuple<int, int>(maxLower, maxLower);
								break;
							}
							else
							{
								len -= Vector3.Distance(preVec, polyVecs[maxLower]);
								preVec = polyVecs[maxLower];
								inLineVecs2.Add(polyVecs[maxLower]);
							}

							maxLowIndex = maxLower;
						}
					}
				}

				List<Vector3> inLineVecsLink = new List<Vector3>();
				List<Vector3> outLineVecLINK = new List<Vector3>();
				List<LwPolylineVertex> inLineVertList = new List<LwPolylineVertex>();
				List<LwPolylineVertex> outLineVertList = new List<LwPolylineVertex>();

				//计算弧心距离
				double arcRinLength = 360 * inLen / inAngle / 2 / Math.PI;
				double arcRoutLength = 360 * outLen / outAngle / 2 / Math.PI;

				//计算弧线所圆心
				Vector2 preVertex = Vector2.NaN;
				Vector2 curVertex = Vector2.NaN;
				if (inLen > 0)
				{
					// At a vertex the perpendicular is taken toward the next vertex; on an edge it
					// is taken toward the edge's end vertex. A point one radius along it and the
					// contour point go to ArcTangentCalculator, and GeoMapHelper flattens the
					// returned vertices into points.
					if (inInIndex.Item1 == inInIndex.Item2)
					{
						int index = inInIndex.Item2;
						int preoldIndex = (index + 1) % vertNum;
						Vector2 outerRefer = new Vector2(polyVecs[index].X, polyVecs[index].Y);
						Vector2 outerDirection = new Vector2(polyVecs[preoldIndex].X, polyVecs[preoldIndex].Y);
						preVertex = GeoMathUtil.GetPerpendicularVector(outerRefer, outerDirection, isAntiClockWise);
						inLineVertList = ArcTangentCalculator.GetArcOtherPointAndBulge(GeoMathUtil.MovePointAlongVector(outerRefer, preVertex, arcRinLength), outerRefer, inLen, inAngle, isAntiClockWise, false);
					}
					else
					{
						int refIndex = inInIndex.Item2;
						Vector2 innerRefer = new Vector2(inInPt.X, inInPt.Y);
						Vector2 innerDirection = new Vector2(polyVecs[refIndex].X, polyVecs[refIndex].Y);
						preVertex = GeoMathUtil.GetPerpendicularVector(innerRefer, innerDirection, isAntiClockWise);
						inLineVertList = ArcTangentCalculator.GetArcOtherPointAndBulge(GeoMathUtil.MovePointAlongVector(innerRefer, preVertex, arcRinLength), innerRefer, inLen, inAngle, isAntiClockWise, false);
					}
					if (inLineVertList.Count > 0)
					{
						inLineVecsLink = GeoMapHelper.LwPolylineToPolyline(inLineVertList, false, true);
					}
				}
				// The lead-out is built only when both lengths are positive, in mirrored form: the
				// perpendicular uses the previous vertex or the edge's start vertex, together with
				// the opposite side flag.
				if (inLen > 0 && outLen > 0)
				{
					if (outInIndex.Item1 == outInIndex.Item2)
					{
						int index = outInIndex.Item1;
						int preoldIndex = (index - 1 + vertNum) % vertNum;

						Vector2 outerRefer = new Vector2(polyVecs[index].X, polyVecs[index].Y);
						Vector2 outerDirection = new Vector2(polyVecs[preoldIndex].X, polyVecs[preoldIndex].Y);
						curVertex = GeoMathUtil.GetPerpendicularVector(outerRefer, outerDirection, !isAntiClockWise);
						outLineVertList = ArcTangentCalculator.GetArcOtherPointAndBulge(GeoMathUtil.MovePointAlongVector(outerRefer, curVertex, arcRoutLength), outerRefer, outLen, outAngle, isAntiClockWise, true);
					}
					else
					{
						int innerRefIndex = outInIndex.Item1;
						Vector2 innerRefer = new Vector2(outInPt.X, outInPt.Y);
						Vector2 innerDirection = new Vector2(polyVecs[innerRefIndex].X, polyVecs[innerRefIndex].Y);
						curVertex = GeoMathUtil.GetPerpendicularVector(innerRefer, innerDirection, !isAntiClockWise);
						outLineVertList = ArcTangentCalculator.GetArcOtherPointAndBulge(GeoMathUtil.MovePointAlongVector(innerRefer, curVertex, arcRoutLength), innerRefer, outLen, outAngle, isAntiClockWise, true);
					}
					if (outLineVertList.Count > 0)
					{
						outLineVecLINK = GeoMapHelper.LwPolylineToPolyline(outLineVertList, false, true);
					}
				}

				// When both leads exist and cross, the lead-in starts at the first crossing and
				// the lead-out ends there. The crossing, nudged 0.1 toward the box center, must be
				// inside the contour. interList[0] carries indices into the two point lists plus
				// the crossing. The lead-in keeps its points after the crossing index, up to but
				// not including its last point.
				if (inLineVecsLink.Count > 0 && outLineVecLINK.Count > 0)
				{
					var interList = GeoMathUtil.LineIntersectContainTerminalTwo(inLineVecsLink, outLineVecLINK);
					if (interList.Count > 0)
					{
						int outInlineVecIndex = interList[0].Item1;
						int outOutlineVecIndex = interList[0].Item2;
						Vector2 interPoint = new Vector2(interList[0].Item3.X, interList[0].Item3.Y);
						inLineVecs.Add(new Vector3(interPoint.X, interPoint.Y, 0));
						Vector2 interTestPoint = GeoMathUtil.MovePointAlongVectorTarget(interPoint, centerPt, 0.1);
						if (!GeoMathUtil.PointInsidePolygon(interTestPoint.X, interTestPoint.Y, vectors))
						{
							infoMsg = Localizer.LS("netG.AutoLineHasOutArea", "引入线超出区域");
							return false;
						}
						inLineVecs.AddRange(inLineVecsLink.GetRange(outInlineVecIndex + 1,
							inLineVecsLink.Count - outInlineVecIndex - 2));
						outLineVecs.AddRange(outLineVecLINK.GetRange(0, outOutlineVecIndex));
						outLineVecs.Add(new Vector3(interList[0].Item3.X, interList[0].Item3.Y, 0));
					}
					else
					{
						// When the leads do not cross, both are kept whole, the lead-in's start
						// and the lead-out's end each pass the inside test, and the lead-out is
						// closed onto the lead-in's first point.
						inLineVecs.AddRange(inLineVecsLink);
						Vector2 interPoint = GeoMathUtil.MovePointAlongVectorTarget(new Vector2(inLineVecsLink[0].X,
							inLineVecsLink[0].Y), centerPt, 0.1);
						if (!GeoMathUtil.PointInsidePolygon(interPoint.X, interPoint.Y, vectors))
						{
							infoMsg = Localizer.LS("netG.AutoLineHasOutArea", "引入线超出区域");
							return false;
						}
						outLineVecs.AddRange(outLineVecLINK);
						var outPoint = outLineVecLINK[outLineVecLINK.Count - 1];
						var interPoint2 = GeoMathUtil.MovePointAlongVectorTarget(new Vector2(outPoint.X, outPoint.Y), centerPt, 0.1);
						if (!GeoMathUtil.PointInsidePolygon(interPoint2.X, interPoint2.Y, vectors))
						{
							infoMsg = Localizer.LS("netG.AutoLineOutHasOutArea", "引出线超出区域");
							return false;
						}
						outLineVecs.Add(inLineVecsLink[0]);
					}
				}
				else
				{
					// With only one lead, its outer end must pass the same inside test.
					if (inLineVecsLink.Count > 0)
					{
						var point = inLineVecsLink[0];
						var interPoint = GeoMathUtil.MovePointAlongVectorTarget(new Vector2(point.X, point.Y), centerPt, 0.1);
						if (!GeoMathUtil.PointInsidePolygon(interPoint.X, interPoint.Y, vectors))
						{
							infoMsg = Localizer.LS("netG.AutoLineHasOutArea", "引入线超出区域");
							return false;
						}
						inLineVecs.AddRange(inLineVecsLink);
					}
					if (outLineVecLINK.Count > 0)
					{
						var point2 = outLineVecLINK[outLineVecLINK.Count - 1];
						var interPoint2 = GeoMathUtil.MovePointAlongVectorTarget(new Vector2(point2.X, point2.Y), centerPt, 0.1);
						if (!GeoMathUtil.PointInsidePolygon(interPoint2.X, interPoint2.Y, vectors))
						{
							infoMsg = Localizer.LS("netG.AutoLineOutHasOutArea", "引出线超出区域");
							return false;
						}
						outLineVecs.AddRange(outLineVecLINK);
					}
				}


				// The contour path from lead-in to lead-out takes vertices from inInIndex.Item2 to
				// outInIndex.Item1, shifting the end by vertNum to wrap past 0. Example: with 4
				// vertices and both points on edge (1,2), it gives startPt, 2, 3, 0, 1, startPt,
				// one full loop.
				int walkStart = inInIndex.Item2;
				int walkEnd = outInIndex.Item1;
				if (walkStart > walkEnd)
				{
					walkEnd += vertNum;
				}
				if (inInIndex.Item1 != inInIndex.Item2)
				{
					inLineVecsBack.Add(inInPt);
				}

				for (int i = walkStart; i <= walkEnd; i++)
				{
					int targetIndex = i % vertNum;
					inLineVecsBack.Add(polyVecs[targetIndex]);
				}

				if (outInIndex.Item1 != outInIndex.Item2)
				{
					inLineVecsBack.Add(outInPt);
				}

				// When both points share one edge, the remaining stretch is only the short piece
				// between them on that edge.
				if (inInIndex.Item1 == outInIndex.Item1 && inInIndex.Item2 == outInIndex.Item2)
				{
					if (outInIndex.Item1 != outInIndex.Item2)
					{
						outLineVecsBack.Add(outInPt);
						outLineVecsBack.Add(inInPt);
					}
				}
				else
				{
					// Otherwise the stretch runs from outInIndex.Item2 forward to inInIndex.Item1,
					// wrapping the same way and bracketed by any on-edge points.
					int minNew = outInIndex.Item2;
					int maxNew = inInIndex.Item1;

					if (minNew > maxNew)
					{
						maxNew += vertNum;
					}
					if (outInIndex.Item1 != outInIndex.Item2)
					{
						outLineVecsBack.Add(outInPt);
					}
					for (int i = minNew; i <= maxNew; i++)
					{
						int targetIndex = i % vertNum;
						outLineVecsBack.Add(polyVecs[targetIndex]);
					}

					if (inInIndex.Item1 != inInIndex.Item2)
					{
						outLineVecsBack.Add(inInPt);
					}
				}
			}
			catch (Exception)
			{
				// Any exception yields false without setting infoMsg.
				return false;
			}

			return true;
		}
	}

	/// <summary>
	/// 平面几何: point-in-rectangle and the minimum-area bounding rectangle of a point set.
	/// </summary>
	public class MathBase
	{
		/// <summary>
		/// MinimumBoundingBox is the only instance member, and the class holds no fields besides
		/// this shared instance.
		/// </summary>
		public static readonly MathBase Instance = new MathBase();

		/// <summary>
		/// (x, y) lies inside or on the rectangle given by its left, bottom, right and top.
		/// </summary>
		public static bool PointInRectangle(double x, double y, double left, double bottom, double right, double top)
		{
			// Min and Max accept the edges in either order, and points on the border count as
			// inside.
			return x >= Math.Min(left, right) && x <= Math.Max(left, right) && y >= Math.Min(bottom, top) && y <= Math.Max(bottom, top);
		}

		/// <summary>
		/// The smallest-area rectangle around the points ({x, y} pairs), turned in steps of stepAngle degrees
		/// over a quarter turn.
		/// </summary>
		public CRectangle MinimumBoundingBox(double[][] points, double stepAngle)
		{
			// Null or empty input returns null; a non-positive step falls back to 1°. Each entry
			// must hold at least X and Y.
			if (points == null || points.Length == 0)
				return null;
			double bestArea = double.MaxValue, bestAngle = 0, bMinX = 0, bMaxX = 0, bMinY = 0, bMaxY = 0;
			if (stepAngle <= 0)
				stepAngle = 1;
			// A quarter turn suffices because a rectangle turned by 90° bounds the same region.
			// Each pass rotates the points by −a, takes the axis-aligned box and keeps the
			// smallest area. An area must beat the best by more than 1e-9, so the earliest angle
			// wins ties.
			for (double a = 0; a < 90; a += stepAngle)
			{
				double r = a * Math.PI / 180, c = Math.Cos(r), s = Math.Sin(r);
				double minX = double.MaxValue, maxX = double.MinValue, minY = double.MaxValue, maxY = double.MinValue;
				foreach (var p in points)
				{
					double x = p[0] * c + p[1] * s, y = -p[0] * s + p[1] * c;
					minX = Math.Min(minX, x); maxX = Math.Max(maxX, x);
					minY = Math.Min(minY, y); maxY = Math.Max(maxY, y);
				}
				double area = (maxX - minX) * (maxY - minY);
				if (area < bestArea - 1e-9)
				{
					bestArea = area; bestAngle = r; bMinX = minX; bMaxX = maxX; bMinY = minY; bMaxY = maxY;
				}
			}
			// The box corners are rotated back by +bestAngle in the order (minX,maxY),
			// (maxX,maxY), (minX,minY), (maxX,minY) of the rotated frame, with Z set to 0.
			// Example: the diamond (1,0),(0,1),(−1,0),(0,−1) has area 4 at 0° and 2 at 45°, so
			// with a step of 1 the 45° box wins.
			double cb = Math.Cos(bestAngle), sb = Math.Sin(bestAngle);
			Func<double, double, Vector3> back = (x, y) => new Vector3(x * cb - y * sb, x * sb + y * cb, 0);
			return new CRectangle(back(bMinX, bMaxY), back(bMaxX, bMaxY), back(bMinX, bMinY), back(bMaxX, bMinY));
		}
	}
}
