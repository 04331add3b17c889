using System;
using System.Collections.Generic;
using System.Linq;
using WHC.Localize;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using netMap.Properties;
using netDxf;
using NceCrcHelper;
using netHole;
using System.Drawing;
using Obledex;
namespace netMap
{
	public class CSWClosedGeoOrderAuto
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool TransferGeoAuto(IxneNia map, out string msg)
		{
			// The closed contours of the tool path layers, in the order of the overload below.
			var tmpList = CSolidWood.ReadToolPathAndSWCuttingLineCheckExistLayer(map) ?? new List<CFeature>();
			return TransferGeoAuto(map, tmpList, out msg);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool TransferGeoAuto(IxneNia map, List<CFeature> tmpList, out string msg)
		{
			msg = string.Empty;
			var newList = new List<CPolyline>();
			if (!FindClosedGeo(tmpList, map.ProcessParams, ref newList, ref msg))
			{
				return false;
			}
			// Each closed contour, bottom row first and left to right, becomes a cut path with its
			// lead-in and lead-out on the region layer; earlier generated paths are replaced.
			map.RemoveFeatures(map.EnsureLayer(map.RegionLayerIndex), f => f.Name.ContainsLan(CADLayerName.PathGeneration));
			foreach (var pl in newList)
			{
				var source = tmpList.First(f => ReferenceEquals(f.Shape, pl) || (f.ID == pl.GenID && f.Points.Count == pl.Points.Count));
				var path = FeatureTrafficLineCutter.Generator(source);
				path.Shape.LayerIndex = map.RegionLayerIndex;
				path.Name = source.Name + CADLayerName.PathGeneration;
				map.AddFeature(path);
			}
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static List<CCutterCompensationLine> ReturnCutterLines(List<CPolyline> linePath, Color color)
		{
			return null;
		}

		/// <summary>
		/// 获取闭合几何图形
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static bool FindClosedGeo(List<CFeature> tmpOldList, Dictionary<string, object> processParams, ref List<CPolyline> newList, ref string msg)
		{
			// Closed contours only, ordered bottom row first (rows by the lowest Y to 0.001) and
			// left to right in a row.
			var closed = tmpOldList.Where(f => SolidWoodGeo.IsClosed(f.Shape))
				.OrderBy(f => Math.Round(f.GetMinY(), 3)).ThenBy(f => f.GetMinX()).ToList();
			if (closed.Count == 0)
			{
				msg = LocalizeHelper.GetLanguageValue("GeoTransferCuttingAlgorithm_GeoTransferCuttingAuto_Notice_00000003");
				return false;
			}
			newList.AddRange(closed.Select(f => f.Shape as CPolyline ?? new CPolyline { Points = f.Points, LayerIndex = f.Shape.LayerIndex, GenID = f.ID }));
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void FindCurPointJoinFeatures(List<CPolyline> tmpList, Vector3 curPoint, List<CPolyline> joinF, List<CPolyline> intersectF, ref bool isOnPoint, ref int intersectIndex)
		{
		}
	}
}
