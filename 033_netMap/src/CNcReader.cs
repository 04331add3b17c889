/*
 * Reads an NC program into map features, carrying the modal state (absolute or incremental, rapid
 * or feed, arc direction) and the current position from line to line. Each block with an X, Y or Z
 * word adds one feature that starts at the current position. Straight moves become two-point
 * polylines, dashed for rapids. Arcs are built by StartEndRadius or CenterStartEnd, both of which
 * go counterclockwise from start to end. OpenNc reads the file first and then records its name on
 * the map.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using netDxf;
using netMap.Properties;
using System.Runtime.CompilerServices;
using Obledex;
namespace netMap
{
	internal class CNcReader
	{
		private enum G90orG91
		{
			G90,
			G91
		}

		private enum G00orG01
		{
			G00,
			G01
		}

		private enum ArcDirection
		{
			Clockwise,
			Anticlockwise
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void OpenNc(IxneNia map, string fileName)
		{
			ReadNc(fileName, map);
			map.CurFileName = fileName;
		}

		/// <summary>
		/// 每个带 X/Y/Z 的程序段成为一个要素: G00/G01 为直线 (快移画虚线), G02/G03 为圆弧 (I/J 圆心增量或 R 半径,
		/// R 为负时取大于半圆的弧). 括号与分号后的注释不读.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ReadNc(string fileName, IxneNia map)
		{
			var positioning = G90orG91.G90;
			var motion = G00orG01.G00;
			ArcDirection? arcDirection = null;
			Vector3 current = Vector3.Zero;
			// New IDs continue after the largest existing feature ID; an empty map starts at 0.
			int genId = map.Features.Count == 0 ? 0 : map.Features.Max(f => f.ID) + 1;
			// A word is a letter and a signed number, such as "X-12.5" or "F.5", with optional
			// spaces between them.
			var word = new Regex(@"([A-Z])\s*([-+]?(?:\d+\.?\d*|\.\d+))");
			foreach (string raw in File.ReadAllLines(fileName))
			{
				// Upper-casing lets lower-case words match.
				string line = Regex.Replace(raw.ToUpperInvariant(), @"\([^)]*\)", "");
				int semicolon = line.IndexOf(';');
				if (semicolon >= 0)
					line = line.Substring(0, semicolon);
				double? x = null, y = null, z = null, i = null, j = null, r = null;
				foreach (Match m in word.Matches(line))
				{
					double v = double.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture);
					switch (m.Groups[1].Value[0])
					{
						case 'G':
							// G values are truncated to an integer, and unlisted G codes leave the
							// state unchanged.
							switch ((int)v)
							{
								case 0: motion = G00orG01.G00; arcDirection = null; break;
								case 1: motion = G00orG01.G01; arcDirection = null; break;
								case 2: arcDirection = ArcDirection.Clockwise; break;
								case 3: arcDirection = ArcDirection.Anticlockwise; break;
								case 90: positioning = G90orG91.G90; break;
								case 91: positioning = G90orG91.G91; break;
							}
							break;
						case 'X': x = v; break;
						case 'Y': y = v; break;
						case 'Z': z = v; break;
						case 'I': i = v; break;
						case 'J': j = v; break;
						case 'R': r = v; break;
					}
				}
				// Blocks without coordinates only update the modal state.
				if (x == null && y == null && z == null)
					continue;
				// In G90 a missing axis keeps its value; in G91 it adds 0, e.g. current (10,5,0)
				// with X2 gives (12,5,0).
				Vector3 target = positioning == G90orG91.G90
					? new Vector3(x ?? current.X, y ?? current.Y, z ?? current.Z)
					: current + new Vector3(x ?? 0, y ?? 0, z ?? 0);

				var feature = new CFeature();
				if (arcDirection != null)
				{
					// 顺时针弧按逆时针方向从终点画到起点
					bool cw = arcDirection == ArcDirection.Clockwise;
					Vector3 from = cw ? target : current, to = cw ? current : target;
					CArc arc = r != null
						? StartEndRadius(from, to, r.Value)
						: CenterStartEnd(current + new Vector3(i ?? 0, j ?? 0, 0), from, to);
					arc.GenID = genId++;
					feature.Shape = arc;
				}
				else
				{
					var pl = new CPolyline { GenID = genId++ };
					pl.Points.Add(current);
					pl.Points.Add(target);
					feature.Shape = pl;
					feature.IsDashedLine = motion == G00orG01.G00;
				}
				map.AddFeature(feature);
				// The next block starts where this feature ended.
				current = target;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private CArc StartEndRadius(Vector3 startPoint, Vector3 endPoint, double radius)
		{
			// 从起点逆时针到终点的弧: 半径为正时圆心在弦的左侧 (不大于半圆), 为负时在右侧
			double dx = endPoint.X - startPoint.X, dy = endPoint.Y - startPoint.Y;
			double chord = Math.Sqrt(dx * dx + dy * dy);
			// h is the centre's signed distance from the chord midpoint, clamped to 0 when R is
			// under half the chord: start (0,0), end (10,0), R 5 gives centre (5,0).
			double h = Math.Sqrt(Math.Max(0, radius * radius - chord * chord / 4)) * Math.Sign(radius);
			var center = new Vector3((startPoint.X + endPoint.X) / 2 - dy / chord * h, (startPoint.Y + endPoint.Y) / 2 + dx / chord * h, startPoint.Z);
			return CenterStartEnd(center, startPoint, endPoint);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private CArc CenterStartEnd(Vector3 center, Vector3 startPoint, Vector3 endPoint)
		{
			// 从起点逆时针到终点; 起点与终点重合时为整圆
			double start = Math.Atan2(startPoint.Y - center.Y, startPoint.X - center.X) * 180 / Math.PI;
			double end = Math.Atan2(endPoint.Y - center.Y, endPoint.X - center.X) * 180 / Math.PI;
			// Angles are normalised to 0 to 360 degrees.
			if (start < 0) start += 360;
			if (end < 0) end += 360;
			double sweep = end - start;
			// A start of 350 and an end of 10 give a sweep of 20; equal angles give 360.
			if (sweep <= 1e-9) sweep += 360;
			// The radius is measured to the start point.
			double dx = startPoint.X - center.X, dy = startPoint.Y - center.Y;
			return new CArc
			{
				Center = new Vector3(center.X, center.Y, startPoint.Z),
				Radius = Math.Sqrt(dx * dx + dy * dy),
				StartAngle = start,
				EndAngle = end,
				SweepAngle = sweep,
				Normal = new Vector3(0, 0, 1)
			};
		}
	}
}
