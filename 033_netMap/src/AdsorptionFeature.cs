/*
 * Shifts the DXF geometry of a list of features by fixed X and Y offsets, writing the new
 * coordinates straight back into each feature's entity so every holder of that entity sees the
 * move. The other static helpers take the map editor control, and the drawing ones also take a
 * Graphics surface.
 */
using netDxf;
using netDxf.Entities;
using netMap;
using System.Collections.Generic;
using System.Drawing;

namespace netMap
{
    /// <summary>
    /// 图元吸附
    /// </summary>
    public class AdsorptionFeature
	{
		#region 获取所有图元
		/// <summary>
		/// 获取所有图元
		/// </summary>
		/// <param name="map"></param>
		/// <returns></returns>
		public static List<CFeature> GetFeaturesForAdsorption(IxneNia map)
		{
			return null;
		}
		#endregion

		#region 获取包括孔位在内的所有图元
		/// <summary>
		/// 获取包括孔位在内的构成吸附状态为选择的所有图元
		/// </summary>
		/// <param name="map"></param>
		/// <returns></returns>
		public static List<CFeature> GetFeaturesForLocations(IxneNia map)
		{
			return null;
		}
		#endregion

		#region 绘制吸合效果
		/// <summary>
		/// 吸合特效绘图
		/// </summary>
		/// <param name="g"></param>
		/// <param name="map"></param>
		public static void DrawPanelAdsorption(Graphics g , IxneNia map)
		{
		}
		#endregion

		#region 绘制标尺内部大小
		/// <summary>
		/// 绘制标尺内部大小
		/// </summary>
		/// <param name="g"></param>
		/// <param name="map"></param>
		public static void DrawMarkRulerSize(Graphics g , IxneNia map)
		{
		}
		#endregion

		#region g3
		/// <summary>
		/// 绑定偏移参数
		/// </summary>
		/// <param name="list"></param>
		/// <param name="xbiasParam"></param>
		/// <param name="ybiasParam"></param>
		public static void BindBiasXY(List<CFeature> list , double xbiasParam , double ybiasParam)
		{
			// Entries with no DXF entity, or whose entity is neither a lightweight polyline nor a
			// line, are skipped unchanged; a null list throws.
			foreach (var item in list)
			{
				if (item.DxfEntity != null)
				{
					if (item.DxfEntity.Type == EntityType.LwPolyline)
					{
						var entity1 = item.DxfEntity as netDxf.Entities.LwPolyline;
						foreach (var he in entity1.Vertexes)
						{
							// Each vertex location is replaced by a new vector, e.g. (10, 5) with
							// offsets 2 and -1 becomes (12, 4).
							he.Location = new Vector2(he.Location.X + xbiasParam , he.Location.Y + ybiasParam);
						}
					}
					else if (item.DxfEntity.Type == EntityType.Line)
					{
						var entity1 = item.DxfEntity as netDxf.Entities.Line;
						// Z is written as 0 rather than kept, so a line with height is flattened
						// onto the XY plane as it moves.
						entity1.StartPoint = new Vector3(entity1.StartPoint.X + xbiasParam , entity1.StartPoint.Y + ybiasParam , 0);
						entity1.EndPoint = new Vector3(entity1.EndPoint.X + xbiasParam , entity1.EndPoint.Y + ybiasParam , 0);
					}
				}
			}
		}
		#endregion
	}
}
