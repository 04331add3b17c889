/*
 * Generates the drilling program for each visible layer by matching drill circles to tools whose
 * diameter fits within a tolerance, then writing a tool-change block and one block per hole.
 * Per-layer drill settings are copied into shared fields before that layer's circles are grouped.
 * Each tool serves at most one group per layer, and circles and tools are flagged as built so the
 * loop ends. Output goes to the shared stringBuilder, and LineNumber increments on every numbered
 * line.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using netDxf;

using netMap;
using netMap.SolidWood;

using netModel;

using Obledex.Phoenix.Framework;

namespace netG
{
  public partial class SolidWoodNcX1X2YZ_MultiLayer : SolidWoodNcGenerator
  {
    protected override void GenDrillNc(IxneNia map, ref string msg)
    {
      // This line is written before the early returns, so it appears even when there are no tools
      // or drill circles.
      stringBuilder.AppendLine(string.Format("N{0} M212", LineNumber++));
      if (Tools.Count == 0)
        return;
      var vCircles = map.ProcessParams["Drill"] as List<CFeature>;
      if (vCircles == null || vCircles.Count == 0)
        return;
      var layerIndexes = vCircles.Select(x => x.Shape.LayerIndex).Distinct().OrderBy(x => x).ToList();
      CircleInfos = vCircles.Select(x => new DrillInfo { CCircle = x.Shape as CCircle }).ToList();
      foreach (var layerIndex in layerIndexes)
      {
        if (!map.Layers[layerIndex].IsVisible)
          continue;
        var vLayer = Phoenix.G.LayerParams[layerIndex];
        DrillTolerance = vLayer.DrillTolerance;
        DrillOrder = vLayer.DrillOrder;
        DrillHeight = vLayer.DrillHeight;
        DrillSpeed = vLayer.DrillSpeed;
        DrillOvercutDepth = vLayer.DrillOvercutDepth;
        DrillRHeight = vLayer.DrillRHeight;
        DrillSingleMaxDepth = vLayer.DrillSingleMaxDepth;
        DrillWorkingDepth = vLayer.DrillWorkingDepth;
        // Clearing the tool flags for each layer lets the same tool be chosen again on a later
        // layer.
        foreach (var vToolInfo in Tools)
          vToolInfo.IsBuilded = false;
        // Circles are sorted smallest radius first, and DrillOrder 1 reverses this. The query is
        // lazy, so each pass of the loop below sees the current IsBuilded flags.
        IEnumerable<DrillInfo> vSortDrillInfos = CircleInfos.Where(x => x.CCircle.LayerIndex == layerIndex).OrderBy(x => x.CCircle.Radius);
        if (DrillOrder == 1)
          vSortDrillInfos = vSortDrillInfos.Reverse();
        int iDrillGroupIndex = 0;
        while (true)
        {
          ToolInfo tmpTool = null;
          // Finds the first unbuilt circle that has any unbuilt tool within tolerance. For
          // example, radius 4 gives diameter 8, and with tolerance 0.2 a tool of 7.8 to 8.2
          // matches.
          foreach (var tmpCircleInfo in vSortDrillInfos.Where(x => !x.IsBuilded))
          {
            tmpTool = Tools.FirstOrDefault(x =>
            !x.IsBuilded
            && x.Diameter >= tmpCircleInfo.CCircle.Radius * 2 - DrillTolerance
            && x.Diameter <= tmpCircleInfo.CCircle.Radius * 2 + DrillTolerance);
            if (tmpTool != null)
              break;
          }
          // The loop stops once no unbuilt circle fits any unbuilt tool, so unmatched circles
          // produce no output.
          if (tmpTool == null)
            break;
          // ToList fixes this group before any IsBuilded flags change.
          var vDrillInfos = vSortDrillInfos.Where(x =>
            !x.IsBuilded
            && tmpTool.Diameter >= x.CCircle.Radius * 2 - DrillTolerance
            && tmpTool.Diameter <= x.CCircle.Radius * 2 + DrillTolerance).ToList();
          vDrillInfos = DrillInfosOrder(map, vDrillInfos);
          // M208 is written only while HasDrillorSlot is still false.
          if (!HasDrillorSlot)
          {
            HasDrillorSlot = true;
            stringBuilder.AppendLine(string.Format("N{0} M208", LineNumber++));
          }
          stringBuilder.AppendLine(string.Format("N{0} M05", LineNumber++));
          // The S line is added only when the UseMatrixLayer key exists and is true.
          if (map.ProcessParams.ContainsKey("UseMatrixLayer") && map.ProcessParams["UseMatrixLayer"])
          {
            stringBuilder.AppendLine(string.Format("N{0} S{1}", LineNumber++, Phoenix.G.LayerParams[layerIndex].MatrixLayer.S));
          }
          stringBuilder.AppendLine(string.Format("N{0} T{1}", LineNumber++, tmpTool.Id));
          stringBuilder.AppendLine(string.Format("N{0} G17", LineNumber++));
          stringBuilder.AppendLine(string.Format("N{0} G90", LineNumber++));
          if (IsG83)
            stringBuilder.AppendLine(string.Format("N{0} G98", LineNumber++));
          iDrillGroupIndex++;
          int iCurDrill = 0;
          foreach (var vDrillInfo in vDrillInfos)
          {
            // Labels the hole by group and position; Drill_2_3 is the third hole of the second
            // tool group.
            stringBuilder.AppendLine(string.Format("// Drill_{0}_{1}", iDrillGroupIndex, ++iCurDrill));
            var circle = vDrillInfo.CCircle;
            var vPoints = new List<List<List<Vector3>>>();
            SoltHelper.GetmillingMachiningPoints(netCore.CMathHelper.Circle2Polyline(circle), circle.Radius, 0, true, true, ref vPoints);
            map.CutterCompensationLines.AddRange(ReturnCutterLines(vPoints.First().First(), map.Layers[layerIndex].Color));
            stringBuilder.AppendLine(string.Format("N{0} M213", LineNumber++));
            GenDrillNcMoveTo(map, vDrillInfo, tmpTool.Id);
            stringBuilder.AppendLine(string.Format("N{0} M210", LineNumber++));
            if (IsG83)
              GenDrillNcProcess(vDrillInfo);
            else
              GenDrillNcProcessNotG83(circle.Center.X, circle.Center.Y, -DrillOvercutDepth, MaterialThickness + DrillRHeight, DrillSingleMaxDepth, DrillSpeed * 60, map.ProcessParams["D73"]);
            if (IsG83)
            {
              stringBuilder.AppendLine(string.Format("N{0} G98", LineNumber++));
              stringBuilder.AppendLine(string.Format("N{0} G80", LineNumber++));
            }
            stringBuilder.AppendLine(string.Format("N{0} M211", LineNumber++));
            // Flagging the hole keeps later tool groups from drilling it again.
            vDrillInfo.IsBuilded = true;
          }
          tmpTool.IsBuilded = true;
        }
      }
    }
  }
}
