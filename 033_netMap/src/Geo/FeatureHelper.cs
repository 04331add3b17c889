/*
 * Static helpers: two drawing methods that take a Graphics and an IxneNia with one or many
 * CFeature items, and two UpdatePointsList overloads that turn a CLwPolyLine into a Vector3 list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using netHole;
using Type = System.Type;
using netDxf;
using netMap;
using netCore.Util;
using Clipper2Lib;

namespace netMap.Geo
{
    public class FeatureHelper
    {
        public static void DrawFeature(Graphics graph, IxneNia map, CFeature feature, bool isAssistFeatures = false)
        { 

        }

		public static void DrawMarkLine(Graphics g,IxneNia map,List<CFeature> features)
		{  
		}


		/// <summary>
		/// This overload takes no tolerance argument, unlike the version below.
		/// </summary>
		public static List<Vector3> UpdatePointsList(CLwPolyLine polyline)
		{
			return null;
		}

		/// <summary>
		/// 更新轮廓线上点列表，具体参见源程序
		/// </summary>
		/// <param name="polyline"></param>
		/// <returns></returns>
		public static List<Vector3> UpdatePointsList(CLwPolyLine polyline, double tolerance)
		{
			return null;
		}

	}
}
