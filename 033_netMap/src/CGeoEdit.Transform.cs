/*
 * Moves map features by turning a start point and a target point into an offset vector, storing it
 * in the map's DeltaV and running a CCommandMoveFeatures through the map's CommandList.
 * GetFeatureMoveToPt moves one feature by the difference of the two points. MoveFeature and
 * MoveAllFeatures instead measure the offset from each feature's first point to the target, so
 * that point lands on the target. DeltaV is set before each command is built, and the ref delta
 * hands back the last offset used. When MoveFeature gets no features, it moves the cutter punch
 * instead.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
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
using Clipper2Lib;


namespace netMap
{
    public partial class CGeoEdit
    {
        #region Move

        /// <summary>
        /// 根据起始和结束点获取要移动的图形
        /// </summary>
        /// <param name="map"></param>
        /// <param name="startPt"></param>
        /// <param name="moveToPt"></param>
        /// <returns></returns>
        public CFeature GetFeatureMoveToPt(IxneNia map, CFeature feature,
            Vector3 startPtV, Vector3 moveToPtV, ref Vector3 deltaPtV)
        {
            if (feature == null)
                return null;
            // Only the listed types are moved; any other type goes to default, so the feature is
            // returned unchanged and deltaPtV keeps the value passed in.
            switch (feature.Type)
            {
                case HoleSlice.CONST_LINE:
                    // A line of type AutoLineFeatrue is not moved, but it is still returned.
                    if (feature is AutoLineFeatrue)
                    {
                        break;
                    }

                    // The line passed in is the one moved and returned. The cast throws if it is
                    // not a CLine.
                    CLine line = (CLine) feature;

                    // The offset is the target minus the start, so start (10,5,0) and target
                    // (15,2,0) give (5,-3,0); DeltaV is set before the command is built and run.
                    deltaPtV = moveToPtV - startPtV;
                    map.DeltaV = deltaPtV;
                    CCommandMoveFeatures cmdMoveFeatures = new CCommandMoveFeatures(map, feature);
                    map.CommandList.Do(cmdMoveFeatures);

                    break;

                case HoleSlice.CONST_POLYLINE:
                case CFeatureType.LwPolyline:
                case HoleSlice.CONST_POLYGON:
                case HoleSlice.CONST_RECT:
                case HoleSlice.CONST_CIRCLE:
                case HoleSlice.CONST_ARC:
                case HoleSlice.CONST_ELLIPSE:
                case HoleSlice.CONST_ELLIPSEARC:
                case HoleSlice.CONST_FILLET:
                case HoleSlice.CONST_WBLOCK:
                case HoleSlice.CONST_PATH:
                    deltaPtV = moveToPtV - startPtV;
                    map.DeltaV = deltaPtV;
                    CCommandMoveFeatures cmdMoveShapes = new CCommandMoveFeatures(map, feature);
                    map.CommandList.Do(cmdMoveShapes);

                    break;
                default:
                    break;
            }

            return feature;
        }

        /// <summary>
        /// 变换选中图形
        /// </summary>
        /// <param name="map"></param>
        /// <param name="features"></param>
        public void MoveFeature(IxneNia map, List<CFeature> features,
            Vector3 startPtV, Vector3 moveToPt, ref Vector3 deltaV)
        {
            //方便计算增量
            if (features.Count == 0)   //移动切割器
            {
                // An empty list means the cutter moves: each punch whose symbol is the cutter icon
                // name gets an offset from its own X,Y to the target.
                foreach (var v in map.EditStrategyAxle.Strategy.Punches)
                {
                    if (v.MapSymbol == CMachConstValues.CONST_CUTTERICONNAME)
                    {
                        deltaV = moveToPt - new Vector3(v.X, v.Y, 0);
                        map.DeltaV = deltaV;
                        CCommandMoveFeatures cmdMoveFeatures = new CCommandMoveFeatures(map);
                        map.CommandList.Do(cmdMoveFeatures);
                    }
                }
            }
            else
            {
                // First is read without a check, so this branch relies on at least one feature
                // already being selected; the old selection's layer is deselected and the
                // selection emptied before the moved features are reselected.
                map.SelectedFeatures.First.Value.Layer.Selected =false;
                map.SelectedFeatures.Clear();
                foreach (var v in features)
                {
                    //移动逻辑修改：先移动图形到目标点位置，然后根据目标点与要移动点的增量进行移动，这样体现出移动之后每个坐标点始终连续，没有断点
                    deltaV = moveToPt - new Vector3(v.Points[0].X, v.Points[0].Y, 0);
                    // The offset runs from the feature's first point, so first point (2,3) and
                    // target (10,10) give (8,7,0); deltaV ends up holding the last feature's
                    // offset.
                    map.DeltaV = deltaV;
                    CCommandMoveFeatures cmdMoveFeatures = new CCommandMoveFeatures(map);
                    map.CommandList.Do(cmdMoveFeatures);
                    // AddFirst puts each feature at the front, so the new selection is in the
                    // reverse order of the features list.
                    map.SelectedFeatures.AddFirst(v);
                    v.Selected = true;
                }
            }
        }

        public void SetOrigin(IxneNia map, Vector3 startPtV, Vector3 moveToPtV, ref Vector3 deltaV)
        {
		}

		/// <summary>
		/// 变换全部图形
		/// </summary>
		/// <param name="map"></param>
		/// <param name="startPtV"></param>
		/// <param name="moveToPtV"></param>
		/// <param name="deltaV"></param>
		public void MoveAllFeatures(IxneNia map, List<CFeature> features, Vector3 startPtV, 
            Vector3 moveToPtV, ref Vector3 deltaV)
        {
            // Nothing happens unless one of these four fixed-transform or angling tools is the
            // active tooling.
            if ((map.Editor.Tooling != Tooling.MainMapSyncFixedTransformTools)
               && (map.Editor.Tooling != Tooling.DrawingFixedTransformTools)
               && (map.Editor.Tooling != Tooling.DXFMapAnglingTool)
               && (map.Editor.Tooling != Tooling.GcodeMapAnglingTool))
                return;

            foreach (var v in features)
            {
                //移动逻辑修改：先移动图形到目标点位置，然后根据目标点与要移动点的增量进行移动，这样体现出移动之后每个坐标点始终连续，没有断点
                deltaV = moveToPtV - new Vector3(v.Points[0].X, v.Points[0].Y, 0);
                map.DeltaV = deltaV;
                CCommandMoveFeatures cmdMoveFeatures = new CCommandMoveFeatures(map);
                map.CommandList.Do(cmdMoveFeatures);
            }
            //找到形状的中心点
            PointF pf = Helper.GetCenterOfFeatures(features);
            // This is recomputed after all the moves, so the cutter work-range frame is rebuilt
            // from the current CutterOrigin.
            map.CutterWorkRangeFrame = map.GetCutterWorkRangeFrame(map.CutterOrigin);
        }

        public void RotateAllFeatures(IxneNia map, Vector3 normal, double rAngle, Vector3 deltaPtV)
        {
        }

        public void MirrorFeatures(IxneNia map, Vector3 refPtV, MirrorPlane mirrorPlane)
        {
        }

        /// <summary>
        /// 复制图形
        /// </summary>
        /// <param name="map"></param>
        /// <param name="features"></param>
        /// <param name="startPtV"></param>
        /// <param name="deltaV"></param>
        public void CopyFeature(IxneNia map, List<CFeature> features, Vector3 startPtV, Vector3 moveToPtV, ref Vector3 deltaV)
        {
            if (map.Editor.Tooling != Tooling.CopyFeatureTool)
                return;
        }
		#endregion

		#region  Draw

		public void AddDefaultLayer(IxneNia map)
        {
        }
        #endregion
	}
}
