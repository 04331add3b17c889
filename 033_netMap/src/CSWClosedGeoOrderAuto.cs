using System.Collections.Generic;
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
			// On this path msg is always null and the result is always true.
			msg = null;
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool TransferGeoAuto(IxneNia map, List<CFeature> tmpList, out string msg)
		{
			// On this path msg is always null and the result is always true.
			msg = null;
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
			// Currently returns true without changing newList or msg.
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void FindCurPointJoinFeatures(List<CPolyline> tmpList, Vector3 curPoint, List<CPolyline> joinF, List<CPolyline> intersectF, ref bool isOnPoint, ref int intersectIndex)
		{
		}
	}
}
