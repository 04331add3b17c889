/*
 * Appends numbered G-code blocks to a shared StringBuilder, which carries the running block number
 * iNo and the tracked current X and Y positions. EndFlatFromPlateRightWithW emits an optional
 * end-flat pass: M201, a Y move, then an X move to the right edge and a move back past the left
 * edge. GenPathNormalOrderWithW emits one move per path point in list order and picks each point's
 * feed from its position and from the slow-layer index pairs.
 */
using System.Collections.Generic;
using System.Text;
using netDxf;
using netDxf.Entities;
using NceCrcHelper;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.Log;
using netModel.Model;
using netDxf.Tables;
using Obledex.Phoenix.Localization;

namespace netG
{ 
    public partial class SolidWoodRightDownOriginNc
    {
        private void EndFlatFromPlateRightWithW(System.Collections.Generic.Dictionary<string, dynamic> processParams, double preMaxY, ref System.Text.StringBuilder stringBuilder, ref int iNo, ref double curY) {
            // When IsEnableEndFlat is false, nothing is appended and iNo is left unchanged.
            if (processParams["IsEnableEndFlat"]) {
                stringBuilder.AppendLine("N" + iNo++ + " M201");
                LineToYWithW(processParams, preMaxY, processParams["PlateApproachingYSpeed"], ref stringBuilder, ref iNo, ref curY);
                
                // The "0.####" format writes X with at most four decimals.
                string line = string.Format("N{0} G01 {1}{2} F{3}", iNo++, AxisNameX, processParams["SolidWoodRightX"].ToString("0.####"), processParams["PlateApproachingSpeed"]);
                stringBuilder.AppendLine(line);
                // The tool moves to the left edge minus LeftSaftyDis.
                line = string.Format("N{0} G01 {1}{2} F{3}", iNo++, AxisNameX, (processParams["SolidWoodLeftX"] - processParams["LeftSaftyDis"]).ToString("0.####"), processParams["G01Speed"]);
                stringBuilder.AppendLine(line);
            }
        }

private void GenPathNormalOrderWithW(System.Collections.Generic.Dictionary<string, dynamic> processParams, System.Collections.Generic.List<netDxf.Vector3> pathPoints, ref System.Text.StringBuilder stringBuilder, ref int iNo, ref double curX, ref double curY) {
      // For each pair, the point just after the key gets SlowLayerSpeed and the point just after
      // the value returns to G01Speed. For example, the pair 3→5 makes point 4 slow and point 6
      // normal.
      Dictionary<int, int> indexes = GetSlowLayerIndexes(processParams, pathPoints);
      for (int i = 0; i < pathPoints.Count; i++) {
          int speedType = 0;
          // If several pairs match the same i, the last one enumerated decides speedType.
          foreach (KeyValuePair<int, int> item in indexes) {
              if (i == item.Key + 1) {
                  speedType = 1;
              }
              else if (i == item.Value + 1) {
                  speedType = 2;
              }
          }
          if (speedType == 1) {
              LineToXYFWithW(processParams, pathPoints[i].X, pathPoints[i].Y, processParams["SlowLayerSpeed"], ref stringBuilder, ref iNo, ref curX, ref curY);
          }
          else if (speedType == 2) {
              LineToXYFWithW(processParams, pathPoints[i].X, pathPoints[i].Y, processParams["G01Speed"], ref stringBuilder, ref iNo, ref curX, ref curY);
          }
          else if (i == 0) {
              LineToXYFWithW(processParams, pathPoints[i].X, pathPoints[i].Y, processParams["PlateApproachingSpeed"], ref stringBuilder, ref iNo, ref curX, ref curY);
          }
          else if (i == 1) {
              LineToXYFWithW(processParams, pathPoints[i].X, pathPoints[i].Y, processParams["G01Speed"], ref stringBuilder, ref iNo, ref curX, ref curY);
          }
          else {
              // From the third point on, unmarked points are sent without an explicit feed.
              LineToXYWithW(processParams, pathPoints[i].X, pathPoints[i].Y, ref stringBuilder, ref iNo, ref curX, ref curY);
          }
      }
}
    }
}
