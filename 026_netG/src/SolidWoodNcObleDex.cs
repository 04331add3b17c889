/*
 * Builds drilling G-code for a machine that copies each hole's Y coordinate onto a second axis
 * named by AxisNameV. It overrides the base generator's rapid-move and drill-cycle steps, adds
 * M209 after the drilling output, then hands the shared builder and line counter to the right-down
 * origin generator.
 */
using netDxf.Entities;
using netModel;
using System;
using System.Collections.Generic;
using Obledex.Phoenix.Framework;
using whir = Obledex.Phoenix.Framework;

namespace netG
{
    public class SolidWoodNcObleDex : SolidWoodNcGenerator
    {
        public string AxisNameV = "V";
        public SolidWoodNcObleDex(netMap.IxneNia map) : base(map)
        {
        }
        public override bool GenDrillSlotNc(netMap.IxneNia map, ref string msg)
        {
            GenDrillNc(map, ref msg);
            if (HasDrillorSlot)
            {
                // Written only when HasDrillorSlot is true after GenDrillNc has run.
                stringBuilder.AppendLine($"N{LineNumber++} M209");
            }
            var genRightDownOrginModal = new SolidWoodRightDownOriginNc();
            // The builder and LineNumber go by ref, so this generator's lines carry on the same N
            // numbering.
            if (!genRightDownOrginModal.GenNc((Dictionary<string, object>)map.ProcessParams, map.CurFileName, ref msg, ref stringBuilder, ref LineNumber))
            {
                return false;
            }


            return true;
        }
        protected override void GenDrillNcMoveTo(netMap.IxneNia map, DrillInfo circleInfo, int tool)
        {
            stringBuilder.AppendLine($"N{LineNumber++} G00 X{circleInfo.CCircle.Center.X.ToString("0.####")} Y{circleInfo.CCircle.Center.Y.ToString("0.####")} {AxisNameV}{circleInfo.CCircle.Center.Y.ToString("0.####")}");
            // Clearance height above the top face: thickness 18 plus DrillHeight 5 gives Z23.
            stringBuilder.AppendLine($"N{LineNumber++} G00 Z{(MaterialThickness + DrillHeight).ToString("0.####")}");
        }
        protected override void GenDrillNcProcess(DrillInfo circleInfo)
        {
            // In this G83 peck cycle, the feed is per-second speed times 60, rounded, so 2.5 gives
            // F150.
            stringBuilder.AppendLine($"N{LineNumber++} G83 X{circleInfo.CCircle.Center.X.ToString("0.####")} Y{circleInfo.CCircle.Center.Y.ToString("0.####")} {AxisNameV}{circleInfo.CCircle.Center.Y.ToString("0.####")} Z{(-DrillOvercutDepth).ToString("0.####")} R{(MaterialThickness + DrillRHeight).ToString("0.####")} Q{DrillSingleMaxDepth.ToString("0.####")} F{Math.Round(DrillSpeed * 60)} K1");
        }
    }
}
