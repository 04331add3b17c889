/*
 * Builds parser command text for a circle test path in two chosen axes and fills a matching list
 * of expected points. After checking its inputs, the method writes a move to the start, a
 * half-radius entry arc, six quarter arcs around the start and a half-radius exit arc back.
 */
using System.Collections.Generic;
using System.Text;
using System.Windows;

using NcTune;
namespace NcTune
{
	public class QECCodeGenerator
	{
		private const int MAX_STRLEN = 260;
		internal int HorizontalAxisIndex = 0;
		internal int VerticalAxisIndex = 1;
		StringBuilder sb = new System.Text.StringBuilder();

		/// <summary>
		/// Returns false, changing nothing, unless radius and speed exceed 1e-9; each logData row
		/// is end x, y, z then center x, y, z.
		/// </summary>
		public bool GenrateCircleCode3(double radius, double speed, Point2D startPosition, ref string studyCode, List<double[]> logData, int horizontalAxisIndex = 0, int verticalAxisIndex = 1)
		{
			if (radius <= 1e-9 || speed <= 1e-9)
			{
				return false;
			}

			double xo = startPosition.Abscissa;
			double yo = startPosition.Ordinate;
			double zo = 0;
			logData.Clear();
			StringBuilder Source = new StringBuilder();
			Source.Append(string.Format("\n%%Parser.MoveTo{{[{0}]={1},[{2}]={3},}};", horizontalAxisIndex, xo, verticalAxisIndex, yo));
			logData.Add(new double[6] { xo, yo, zo, xo, yo, zo });
			Source.Append(string.Format("\n%%Parser.CwTo{{[{0}]={1},[{2}]={3},R={4},FF={5},FRP=true}};", horizontalAxisIndex, xo + radius, verticalAxisIndex, yo, radius / 2, speed));
			logData.Add(new double[6] { xo + radius / 2, yo + radius / 2, zo, xo + radius / 2, yo, zo });
			logData.Add(new double[6] { xo + radius, yo, zo, xo + radius / 2, yo, zo });
			double xSign = -1.0;
			double ySign = -1.0;
			// From (xo + r, yo) the clockwise arcs end bottom, left, top, right, bottom, left;
			// with r = 10 at (0,0): (0,-10), (-10,0), (0,10), (10,0), (0,-10), (-10,0).
			for (int i = 1; i <= 6; ++i)
			{
				if (i % 2 == 1)
				{
					Source.Append(string.Format("\n%%Parser.CwTo{{[{0}]={1},[{2}]={3},R={4},FF={5},FRP=true}};", horizontalAxisIndex, xo, verticalAxisIndex, (yo + radius * ySign), radius, speed));
					logData.Add(new double[6] { xo, yo + radius * ySign, zo, xo, yo, zo });
					ySign *= -1.0;
				}
				else
				{
					Source.Append(string.Format("\n%%Parser.CwTo{{[{0}]={1},[{2}]={3},R={4},FF={5},FRP=true}};", horizontalAxisIndex, xo + radius * xSign, verticalAxisIndex, yo, radius, speed));
					logData.Add(new double[6] { xo + radius * xSign, yo, zo, xo, yo, zo });
					xSign *= -1.0;
				}
			}
			// The exit arc centers on (xo - r/2, yo), returning to the start.
			Source.Append(string.Format("\n%%Parser.CwTo{{[{0}]={1},[{2}]={3},R={4},FF={5},FRP=true}}", horizontalAxisIndex, xo, verticalAxisIndex, yo, radius / 2, speed));
			logData.Add(new double[6] { xo - radius / 2, yo + radius / 2, zo, xo - radius / 2, yo, zo });
			logData.Add(new double[6] { xo, yo, zo, xo - radius / 2, yo, zo });
			studyCode = Source.ToString();
			return true;
		}
	}
}
