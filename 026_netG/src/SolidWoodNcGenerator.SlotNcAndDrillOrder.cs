/*
 * Turns slot and sink-slot contours into NC text, and orders drill holes. GenSlotNc first calls
 * GetSlotInfos, which sets each contour's compensation side, rotates it to a start corner, builds
 * the milling paths and splits the depth into layers. It then writes the tool header once, and for
 * each slot a rapid approach and one block per layer through GenSlotNcProcess or SpecialRectangle.
 * Every emitted line takes the next LineNumber and is appended to the shared stringBuilder, so
 * output order is call order. DrillInfosOrder chains drill holes greedily by nearest distance from
 * a corner start point.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using netMap;
using netDxf;
using netModel;
using netDxf.Entities;
using Obledex.Phoenix.LogService;
using Obledex.Phoenix.Localization;
using NceCrcHelper;
using netCore;
using netMap.SolidWood;
using netMapModel;

namespace netG
{
    public partial class SolidWoodNcGenerator
    {
        #region 槽

        /// <summary>
        /// Writes nothing and leaves the shared flags untouched when the tool is missing, its
        /// diameter is near zero, there are no features, no usable slot infos, or the layer is
        /// hidden.
        /// </summary>
        protected virtual void GenSlotNc(IxneNia map, bool IsSinkSlot, ref string msg)
        {


            ToolInfo toolInfo = IsSinkSlot ? SinkSlotToolInfo : SlotToolInfo;
            List<CFeature> cFeatures = IsSinkSlot ? SinkSlotCFeatures : SlotCFeatures;
            if (toolInfo == null || toolInfo.Diameter < 5e-05) return;
            if (cFeatures == null || cFeatures.Count == 0) return;

            // May return fewer infos than features, or none at all if any computed path point is
            // invalid.
            List<SlotInfo> cFeatureInfos = GetSlotInfos(map, cFeatures, IsSinkSlot, toolInfo);
            if (cFeatureInfos.Count == 0) return;

            // Only the first slot's feature is looked up, so its layer alone decides visibility
            // and the preview colour for every slot in this call; First() throws if no map feature
            // carries that GuIdCode.
            int layerIndex = map.Features.Where(x => x.Shape.GuIdCode == cFeatureInfos.First().CFeature.Shape.GuIdCode).First().Shape.LayerIndex;
            if (!map.Layers[layerIndex].IsVisible) return;

            GenSlotNcBefore(toolInfo, IsSinkSlot);

            int slotIndex = 0;
            // Retract height measured from the same origin as layer Z values, where the material
            // top sits at MaterialThickness.
            double upSafeZ = MaterialThickness + SlotSafeHeight;

            System.Drawing.Color layerColor = map.Layers[layerIndex].Color;

            foreach (var cFeatureInfo in cFeatureInfos)
            {
                slotIndex++;

                int k = 0;
                // For example a sink slot cut with tool 3 as the second slot gives
                // "SinkSlot_T3_2", and its layer blocks become "SinkSlot_T3_2_1",
                // "SinkSlot_T3_2_2" and so on.
                string groupName = "" + (cFeatureInfo.IsSinkSlot ? "Sink" : "") + "Slot_T" + toolInfo.Id + "_" + slotIndex.ToString();
                // Passes only the first layer's steps, with the layer colour, to ReturnCutterLines
                // and appends the result to the map; every layer shares the same steps, so one
                // layer describes the whole path.
                cFeatureInfo.Layers.First().Steps.ForEach(step =>
                        {
                            map.CutterCompensationLines.AddRange(ReturnCutterLines(step, layerColor));
                        }
                        );




                stringBuilder.AppendLine("// " + groupName);
                stringBuilder.AppendLine(string.Format("N{0} M215", LineNumber++));

                // First point of the first path of the first step; GetSlotInfos only keeps infos
                // whose first step has a path, so this exists.
                var start = cFeatureInfo.Layers.First().Steps.First().First().First();
                GenSlotNcMoveTo(map, upSafeZ, start, toolInfo.Id);

                stringBuilder.AppendLine(string.Format("N{0} M216", LineNumber++));


                foreach (var layer in cFeatureInfo.Layers)
                {
                    stringBuilder.AppendLine(string.Format("// {0}_{1}", groupName, ++k));
                    GenSlotNcProcess(map, upSafeZ, layer, cFeatureInfo, toolInfo.Id);
                }




                stringBuilder.AppendLine(string.Format("N{0} M217", LineNumber++));


            }
        }

        /// <summary>
        /// The two flags stay true once set, so M208 and M214 are written only on the first call
        /// while they are false; M05 and the tool change are written on every call.
        /// </summary>
        protected virtual void GenSlotNcBefore(ToolInfo toolInfo, bool IsSinkSlot)
        {
            if (!HasDrillorSlot)
            {
                HasDrillorSlot = true;
                stringBuilder.AppendLine(string.Format("N{0} M208", LineNumber++));
            }

            if (!HasSlot)
            {
                HasSlot = true;
                stringBuilder.AppendLine(string.Format("N{0} M214", LineNumber++));
            }

            stringBuilder.AppendLine(string.Format("N{0} M05", LineNumber++));
            stringBuilder.AppendLine(string.Format("N{0} T{1}", LineNumber++, toolInfo.Id));
        }

        /// <summary>
        /// Moves in XY first, then in Z to the given height. Coordinates use the "0.####" format,
        /// so 12.50000 prints as 12.5.
        /// </summary>
        protected virtual void GenSlotNcMoveTo(IxneNia map, double SlotUpZ, Vector3 start, int tool)
        {
            stringBuilder.AppendLine(string.Format("N{0} G00 X{1} Y{2}", LineNumber++, start.X.ToString("0.####"), start.Y.ToString("0.####")));
            stringBuilder.AppendLine(string.Format("N{0} G00 Z{1}", LineNumber++, SlotUpZ.ToString("0.####")));
        }

        /// <summary>
        /// Handles one depth layer. With a single step the tool stays down between layers, feeding
        /// back to the start and stepping down; with several steps each step retracts, rapids to
        /// its start and plunges again.
        /// </summary>
        protected virtual void GenSlotNcProcess(IxneNia map, double SlotUpZ, SlotInfo.MLayer layer, SlotInfo cFeatureInfo, int tool)
        {
            int layerIndex = cFeatureInfo.Layers.IndexOf(layer);
            bool isLastLayer = layerIndex == cFeatureInfo.Layers.Count - 1;
            bool isFirstLayer = layerIndex == 0;

            // A single straight cut of exactly two points goes to SpecialRectangle so that layers
            // can alternate direction instead of returning to the start.
            if (layer.Steps.Count == 1 && layer.Steps[0].Count == 1 && layer.Steps[0][0].Count == 2)
            {
                SpecialRectangle(SlotUpZ, layer, isLastLayer, isFirstLayer);
                return;
            }

            for (int k = 0; k < layer.Steps.Count; k++)
            {
                List<List<Vector3>> vss = layer.Steps[k];
                for (int k1 = 0; k1 < vss.Count; k1++)
                {
                    var vs = vss[k1];
                    for (int i = 0; i < vs.Count; i++)
                    {
                        // The end of a step's final path; this test comes first, so it wins over
                        // the first-point case when both match.
                        if (k1 == vss.Count - 1 && i == vs.Count - 1)
                        {
                            stringBuilder.AppendLine(string.Format("N{0} G01 X{1} Y{2}", LineNumber++, vs[i].X.ToString("0.####"), vs[i].Y.ToString("0.####")));
                            // In the single-step case only the last layer retracts, so the next
                            // layer's plunge starts where this one ended.
                            if ((isLastLayer && layer.Steps.Count == 1) || layer.Steps.Count > 1) stringBuilder.AppendLine(string.Format("N{0} G00 Z{1}", LineNumber++, SlotUpZ.ToString("0.####")));
                        }
                        else if (k1 == 0 && i == 0)
                        {
                            // Feeds are the speed values scaled by 60 and rounded, so a SlotSpeed
                            // of 25.4 gives F1524.
                            if ((isFirstLayer && layer.Steps.Count == 1) || layer.Steps.Count > 1)
                            {
                                stringBuilder.AppendLine(string.Format("N{0} G00 Z{1}", LineNumber++, SlotUpZ.ToString("0.####")));
                                stringBuilder.AppendLine(string.Format("N{0} G00 X{1} Y{2}", LineNumber++, vs[i].X.ToString("0.####"), vs[i].Y.ToString("0.####")));
                            }
                            else
                            {
                                stringBuilder.AppendLine(string.Format("N{0} G01 X{1} Y{2} F{3}", LineNumber++, vs[i].X.ToString("0.####"), vs[i].Y.ToString("0.####"), Math.Round(SlotSpeed * 60)));
                            }

                            // Plunges to this layer's depth at the Z feed before any XY cutting in
                            // this step.
                            stringBuilder.AppendLine(string.Format("N{0} G01 Z{1} F{2}", LineNumber++, layer.ZCoor.ToString("0.####"), Math.Round(SlotSpeedZ * 60)));



                        }
                        else
                        {
                            stringBuilder.AppendLine(string.Format("N{0} G01 X{1} Y{2} F{3}", LineNumber++, vs[i].X.ToString("0.####"), vs[i].Y.ToString("0.####"), Math.Round(SlotSpeed * 60)));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Cuts the two-point line back and forth, one direction per layer, without retracting
        /// between layers; the instance field flag remembers which end the tool reached.
        /// </summary>
        protected virtual void SpecialRectangle(double SlotUpZ, SlotInfo.MLayer layer, bool isLastLayer, bool isFirstLayer)
        {
            var vs = layer.Steps[0][0];
            if (isFirstLayer)
            {
                flag = true;

                stringBuilder.AppendLine(string.Format("N{0} G00 Z{1}", LineNumber++, SlotUpZ.ToString("0.####")));
                stringBuilder.AppendLine(string.Format("N{0} G00 X{1} Y{2}", LineNumber++, vs[0].X.ToString("0.####"), vs[0].Y.ToString("0.####")));

                stringBuilder.AppendLine(string.Format("N{0} G01 Z{1} F{2}", LineNumber++, layer.ZCoor.ToString("0.####"), Math.Round(SlotSpeedZ * 60)));
                stringBuilder.AppendLine(string.Format("N{0} G01 X{1} Y{2} F{3}", LineNumber++, vs[1].X.ToString("0.####"), vs[1].Y.ToString("0.####"), Math.Round(SlotSpeed * 60)));
                if (isLastLayer) stringBuilder.AppendLine(string.Format("N{0} G00 Z{1}", LineNumber++, SlotUpZ.ToString("0.####")));

            }
            else if (isLastLayer)
            {
                // Trace: the first layer sets flag true and ends at vs[1]; the next layer flips it
                // to false and cuts to vs[0]; the third cuts to vs[1] again.
                flag = !flag;

                stringBuilder.AppendLine(string.Format("N{0} G01 Z{1} F{2}", LineNumber++, layer.ZCoor.ToString("0.####"), Math.Round(SlotSpeedZ * 60)));

                int i = flag ? 1 : 0;
                stringBuilder.AppendLine(string.Format("N{0} G01 X{1} Y{2} F{3}", LineNumber++, vs[0 + i].X.ToString("0.####"), vs[0 + i].Y.ToString("0.####"), Math.Round(SlotSpeed * 60)));
                stringBuilder.AppendLine(string.Format("N{0} G00 Z{1}", LineNumber++, SlotUpZ.ToString("0.####")));

            }
            else
            {
                flag = !flag;
                stringBuilder.AppendLine(string.Format("N{0} G01 Z{1} F{2}", LineNumber++, layer.ZCoor.ToString("0.####"), Math.Round(SlotSpeedZ * 60)));

                int i = flag ? 1 : 0;
                stringBuilder.AppendLine(string.Format("N{0} G01 X{1} Y{2} F{3}", LineNumber++, vs[0 + i].X.ToString("0.####"), vs[0 + i].Y.ToString("0.####"), Math.Round(SlotSpeed * 60)));
            }
        }


        /// <summary>
        /// Features that are skipped are left out; invalid path points abandon the whole batch, and
        /// the result is then ordered by SlotInfoInfosOrder.
        /// </summary>
        protected virtual List<SlotInfo> GetSlotInfos(IxneNia map, List<CFeature> cFeatures, bool IsSinkSlot, ToolInfo toolInfo)
        {
            List<SlotInfo> cFeatureInfos = new List<SlotInfo>();

            var polylines = cFeatures.Select(x => x.Shape as CPolyline).ToList();
            foreach (var cFeature in cFeatures)
            {
                SlotInfo cFeatureInfo = new SlotInfo() { CFeature = cFeature, Layers = new List<SlotInfo.MLayer>() };
                cFeatureInfo.Crc = NceCrcApi.crc_t.crc_left;//crc_left: inside the contour 
                if (!IsSinkSlot)
                {
                    if (SlotCrcMode == 0) cFeatureInfo.Crc = NceCrcApi.crc_t.crc_left;//crc_left: inside
                    else if (SlotCrcMode == 1) cFeatureInfo.Crc = NceCrcApi.crc_t.crc_right;  //crc_right: outside
                    else if (SlotCrcMode == 2 || SlotCrcMode == 3)
                    {
                        var curpoly = cFeature.Shape as CPolyline;
                        // Parents are other contours that do not intersect this one and contain
                        // its first point, sorted by area so the smallest enclosing one comes
                        // first.
                        var parentpolys =
                            polylines.Where(x => x != curpoly && netCore.netMap.GeoMathUtil.LineIntersectContainTerminal(x.Points, curpoly.Points).Count == 0).Where(x => CGeoMath.PointInPolygon(curpoly.Points.First(), x.Points.Distinct().ToList()))
                            .OrderBy(x => CGeoMath.PolygonArea(x.Points.Select(y => new netDxf.Vector2(y.X, y.Y)).ToList()));
                        int parentCount = parentpolys.Count();
                        if (parentpolys.Count() > 0)
                        {
                            cFeatureInfo.Parent = cFeatures.Find(x => x.Shape == parentpolys.First());
                        }
                        // The side alternates with nesting depth: a contour inside two others has
                        // parentCount 2, so mode 2 casts 1 and mode 3 casts 0, while a contour
                        // inside one other gets the opposite.
                        if (SlotCrcMode == 2) cFeatureInfo.Crc = (NceCrcApi.crc_t)(1 - parentCount % 2);
                        if (SlotCrcMode == 3) cFeatureInfo.Crc = (NceCrcApi.crc_t)(0 + parentCount % 2);
                    }
                }
                CRectangle rect = cFeature.Shape.Extent;
                List<Vector3> points = (cFeature.Shape as CPolyline).Points.Distinct().ToList();
                Vector3 compare;
                // Any value other than 0, 1 or 2 falls back to the lower-right corner of the
                // extent.
                if (SlotWorkingStartPoint == 0) compare = rect.LowLeft;
                else if (SlotWorkingStartPoint == 1) compare = rect.UpLeft;
                else if (SlotWorkingStartPoint == 2) compare = rect.UpRight;
                else compare = rect.LowRight;
                // Distinct has removed the repeated closing point, so the list is rotated to the
                // vertex nearest the chosen corner and closed again: [A,B,C,D] with start C
                // becomes [C,D,A,B,C].
                Vector3 start = points.OrderBy(x => Vector3.DistanceXY(x, compare)).First();
                int index = points.FindIndex(x => x == start);
                List<Vector3> rotatedPoints = new List<Vector3>();
                rotatedPoints.AddRange(points.GetRange(index, points.Count() - index));
                rotatedPoints.AddRange(points.GetRange(0, index));
                rotatedPoints.Add(rotatedPoints[0]);
                points = rotatedPoints;

                cFeatureInfo.IsSinkSlot = IsSinkSlot;
                // Through slots cut the full material thickness; sink slots cut only
                // SinkSlotWorkingDepth.
                double remainder = GetSlotRemainder(map, cFeatureInfo);
                //工具直径小于等于每刀重叠值会死循环，过滤
                double overlapDistance = cFeatureInfo.IsSinkSlot ? SinkSlotWorkingOverlapDistance : 0;
                if (toolInfo.Diameter <= overlapDistance) continue;

                double depth = 0;
                List<List<List<Vector3>>> vss = new List<List<List<Vector3>>>();
                // vss is filled as steps of paths of points; through slots use zero overlap.
                SoltHelper.GetmillingMachiningPoints(points, toolInfo.Diameter, overlapDistance, SlotWorkingDirection, true, cFeatureInfo.Crc, ref vss);


                // Through slots keep only the first path of the first step, a single contour pass.
                if (!cFeatureInfo.IsSinkSlot && vss.Count > 0 && vss.First().Count > 0)
                {
                    vss = new List<List<List<Vector3>>>()
                    {
                        new List<List<Vector3>>() { vss.First().First() }
                    };
                }
                // Method 1 reverses the order of the paths inside each step, not the points within
                // a path.
                if (cFeatureInfo.IsSinkSlot && SinkSlotProcessingMethod == 1)
                {
                    for (int i = 0; i < vss.Count; i++)
                    {
                        vss[i].Reverse();
                    }
                }

                // One NaN or out-of-range X or Y in any feature logs a warning and discards the
                // infos already built.
                if (vss.Any(step => step.Any(pts => pts.Any(point => double.IsNaN(point.X) || Math.Abs(point.X) > netMapModel.CGeoVar.MaxInputCoorValue || double.IsNaN(point.Y) || Math.Abs(point.Y) > netMapModel.CGeoVar.MaxInputCoorValue))))
                {
                    Log.Warning(Localizer.LS("Matrix.GetSlotInfosError", "生成刀路意外失败，请重试！"), null);
                    return new List<SlotInfo>();
                }

                // Example with thickness 18, SlotSingleMaxDepth 8 and DrillTolerance 0.5: passes
                // of 8, 8 and 2 give layers at Z 10, 2 and 0. A leftover of 0.01 or less adds no
                // layer.
                while (remainder > 0.01)
                {
                    double cdepth = GetSlotCurrentDepth(cFeatureInfo, remainder, depth);
                    depth += cdepth;
                    remainder -= cdepth;
                    // All layers of a feature point to the same vss list, so they share one path
                    // at different depths.
                    cFeatureInfo.Layers.Add(new SlotInfo.MLayer() { ZCoor = MaterialThickness - depth, Steps = vss });
                }
                if (cFeatureInfo.Layers.Count > 0 && cFeatureInfo.Layers.First().Steps.Count > 0 && cFeatureInfo.Layers.First().Steps.First().Count > 0)
                {
                    cFeatureInfos.Add(cFeatureInfo);
                }



            }




            // With every feature skipped there is nothing to order.
            if (cFeatureInfos.Count == 0) return cFeatureInfos;
            return SlotInfoInfosOrder(map, cFeatureInfos);
        }
        /// <summary>
        /// Total depth still to cut, before it is split into passes.
        /// </summary>
        protected virtual double GetSlotRemainder(IxneNia map, SlotInfo cFeatureInfo)
        {
            if (!cFeatureInfo.IsSinkSlot)
                return MaterialThickness;
            else
                return SinkSlotWorkingDepth;
        }
        /// <summary>
        /// Takes a full SlotSingleMaxDepth pass only when at least DrillTolerance more remains;
        /// otherwise it takes the whole remainder, so no sliver thinner than the tolerance is left
        /// for a later pass.
        /// </summary>
        protected virtual double GetSlotCurrentDepth(SlotInfo cFeatureInfo, double remainder, double depth)
        {
            if (remainder >= (SlotSingleMaxDepth + DrillTolerance))
            {
                return SlotSingleMaxDepth;
            }
            else
            {
                return remainder;
            }
        }

        /// <summary>
        /// Empties the list it receives. The start is a virtual corner built from the minimum Y and
        /// either the minimum or the maximum X, depending on LeftCutDirection; Min and Max throw on
        /// an empty list.
        /// </summary>
        protected virtual List<DrillInfo> DrillInfosOrder(IxneNia map, List<DrillInfo> oldDrillInfos)
        {
            Func<DrillInfo, double> leftX = x => x.CCircle.Center.X;
            Func<DrillInfo, double> rightX = x => x.CCircle.Center.X;
            Func<DrillInfo, double> lowY = x => x.CCircle.Center.Y;

            List<DrillInfo> newDrillInfos = new List<DrillInfo>();
            Vector3 start;
            if ((bool)map.ProcessParams["LeftCutDirection"])
            {
                start = new Vector3(oldDrillInfos.Min(leftX), oldDrillInfos.Min(lowY), 0);
            }
            else
            {
                start = new Vector3(oldDrillInfos.Max(rightX), oldDrillInfos.Min(lowY), 0);
            }
            // Greedy nearest neighbour: each pick becomes the next reference point, so the path
            // follows distance, not rows.
            while (oldDrillInfos.Count > 0)
            {
                var nearestInfo = oldDrillInfos.OrderBy(x => Vector3.DistanceXY(start, x.CCircle.Center)).First();
                start = nearestInfo.CCircle.Center;
                newDrillInfos.Add(nearestInfo);
                oldDrillInfos.Remove(nearestInfo);
            }
            return newDrillInfos;
        }
        #endregion
    }






}
