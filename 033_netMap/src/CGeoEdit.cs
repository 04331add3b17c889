/*
 * Holds the editing state for a contour being drawn: its point list, a matching list of bulge
 * values for arc segments, and the point where the left button went down. UpdateFeatureSortedId
 * renumbers features by their position in a list. GetFeatureForAddPolylineVertex picks the feature
 * that a new polyline vertex goes onto, either the feature passed in or a matching feature on the
 * main plate.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using netDxf;
using netDxf.Blocks;
using netDxf.Entities;
using netDxf.Tables;

using netHole;
using netHoleModel;

using NceCrcHelper;

using Obledex;
using Obledex.Phoenix.Log;

namespace netMap
{
    /// <summary>
    /// 地图编辑
    /// </summary>
    public partial class CGeoEdit
    {
        /// <summary>
        ///  可绘制轮廓的点集
        /// </summary>
        public List<Vector3> Points;
        /// <summary>
        /// 可绘制轮廓的点集对应的圆弧系数
        /// </summary>
        public List<double> PointsBulge;

        /// <summary>
        /// 左键按下的点
        /// </summary>
        PointF ActivePoint;

        public void AddPointToList(IxneNia map, Vector3 pointPtV)
        {
        }

        public void ClearPoints(IxneNia map, bool refresh=true)
        {
        }

        public void AddPoint(IxneNia map, PointF pt)
        {
        }

        public void AddPoint(IxneNia map, Vector3 ptV)
        {
        }

        public void AddLine(IxneNia map)
        {
        }

        public void AddPolyline(IxneNia map,bool refresh=true)
        {
        }

        public void AddPolygon(IxneNia map)
        {
        }

		public void AddRectangle(IxneNia map)
		{
		}

		public void AddCircle(IxneNia map)
		{
		}

		public void AddArc(IxneNia map)
		{
		}

		public void AddEllipse(IxneNia map)
		{
		}

		public void AddEllipseArc(IxneNia map)
		{
		}

        public void UpdateGeoFillet(IxneNia map)
        {
        }

        public void AddGeoOffset(IxneNia map)
        {
        }

        public void UpdateGeoScale(IxneNia map)
        {
        }

        List<LwPolylineVertex> CenNewPoints(Vector3 centerPtV, Vector3 startPtV, Vector3 endPtV, double bulge,
            int startIndex, int endIndex, List<Vector3> oldPoints)
        {
            return null;
        }

        List<LwPolylineVertex> CenNewPoints(Vector3 centerPtV, Vector3 startPtV, Vector3 endPtV, double bulge,
            int startIndex, int endIndex, List<LwPolylineVertex> oldPoints)
        {
            return null;
        }

        public void DeleteSelection(IxneNia map)
        {
        }

        public void UpdateFeatureSortedId(List<CFeature> list)
        {
            // SortedId becomes the list index, so a list of three features gets 0, 1 and 2; an
            // empty list changes nothing.
            for (int i = 0; i < list.Count; i++)
                list[i].SortedId = i;
        }

        public void DeleteAll(IxneNia map)
        {
        }

        public void GeoEditOK(IxneNia map, bool IsClosure)
        {
        }

        public void GeoEditCancel(IxneNia map)
        {
        }

        public void UpdateSelectedFeatureForScalpelLine(IxneNia map)
        {
        }

        public void ChangeSelectedFeaturesProcessDir(IxneNia map)
        {
        }

        public void AutoAddLeadLineToFeatures(IxneNia map, double splitDist)
        {
        }

        public static void GenerateCutterCompensationLines(IxneNia map, CFeature cfeature, NceCrcApi.crc_t crcType, double cutterRadius)
        {
        }

        public void DelPolylineVertex(IxneNia map)
        {
        }

        /// <summary>
        /// 获取要添加点的线段
        /// </summary>
        public CFeature GetFeatureForAddPolylineVertex(int hitAt, CFeature feature, Vector3 addPtV)
        {
            // A null feature gives null; a feature whose Sorted already equals hitAt is returned
            // as is, without searching.
            if (feature == null)
                return null;
            //牌位的DXF线段缓存
            if (feature.Sorted == hitAt)
                return feature;
            else
            {
                //已经加工完牌位上图形， 同步显示牌位上图形
                //只能是外形和孔
                int featureType = feature.Type;

                //从主牌位找第一张图形
                Shopplatepart mainShopPlate = CGlobalEdit.MainShopPlate;
                //遍历图形，确定要添加图形在第几个图层
                for (int i = 0; i < mainShopPlate.Features.Count; i++)
                {
                    // The parameter is reused as the loop variable; featureType, read before the
                    // loop, keeps the type of the feature passed in.
                    feature = mainShopPlate.Features[i];
                    // A candidate needs the same Sorted as hitAt, a FeatureFlag other than 1 or 2,
                    // zero Material and FillType values, and the original type. For example, hitAt
                    // 3 with a polyline passed in returns the first polyline on the main plate
                    // with Sorted 3.
                    if (feature.Sorted == hitAt &&
                        (feature.FeatureFlag != 1 && feature.FeatureFlag != 2) &&
                        ((double) feature.Material.Value == 0) && ((double) feature.FillType.Value == 0) &&
                        feature.Type == featureType)
                    {
                        // The first match in list order wins, and any later matches are ignored.
                        return feature;
                    }
                }
            }
            // Null is returned when no feature on the main plate meets all the conditions.
            return null;
        }
    }
}
