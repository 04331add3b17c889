/*
 * Emits NC program text for slots or sink slots, one map layer at a time. GenSlotNc picks the
 * feature list by IsSinkSlot and finds the layers holding those features by matching GuIdCode. For
 * each visible layer it loads that layer's slot parameters into shared fields, resolves the tool
 * and builds slot infos through GetSlotInfos. It then appends M-code blocks to stringBuilder,
 * advancing LineNumber, and adds cutter compensation lines to the map. The HasDrillorSlot and
 * HasSlot flags persist between calls, so their header codes are written only once.
 */
using netCore;
using netDxf;
using netMap;
using System;
using System.Collections.Generic;
using System.Linq;
using Obledex.Phoenix.Framework;

namespace netG
{
    public partial class SolidWoodNcX1X2YZ_MultiLayer : SolidWoodNcGenerator
    {
        protected override void GenSlotNc(IxneNia map, Boolean IsSinkSlot, ref string msg)
        {
            var slotFeatures = IsSinkSlot ? SinkSlotCFeatures : SlotCFeatures;
            if (slotFeatures == null || slotFeatures.Count == 0) return;
            // Layer indexes are deduplicated and sorted ascending, so each layer is handled once;
            // for example, features on layers 3, 1 and 3 give the order 1, 3.
            var layerIndexes = map.Features.Where(x => slotFeatures.Exists(y => y.Shape.GuIdCode == x.Shape.GuIdCode)).Select(x => x.Shape.LayerIndex).Distinct().OrderBy(x => x).ToList();
            // iSlot is not reset per layer, so slot labels count through every layer in this call.
            var iSlot = 0;
            foreach (var layerIndex in layerIndexes)
            {
                if (!map.Layers[layerIndex].IsVisible) continue;
                var layerParams = Phoenix.G.MatrixLayer.LayerParams[layerIndex];
                // These shared fields are overwritten for each layer and hold the values of the
                // layer currently being emitted.
                SlotSafeHeight = layerParams.SlotSafeHeight;
                SlotSpeedZ = layerParams.SlotSpeedZ;
                SlotSpeed = layerParams.SlotSpeed;
                SlotSingleMaxDepth = layerParams.SlotSingleMaxDepth;
                SlotWorkingStartPoint = layerParams.SlotWorkingStartPoint;
                SlotWorkingDirection = layerParams.SlotWorkingDirection;
                SlotToolNo = layerParams.SlotToolNo;
                SlotToolInfo = Tools.FirstOrDefault(x => x.Id == SlotToolNo);
                // When IsUseW is true, the tool found in Tools is replaced by one whose diameter
                // comes from the channel 0 cutter compensation for the same tool number.
                if ((bool)map.ProcessParams["IsUseW"])
                {
                    SlotToolInfo = new ToolInfo
                    {
                        Id = SlotToolNo,
                        Diameter = Phoenix.G.Ch0.CutterCompensations.Compensations[SlotToolNo].Diameter,
                    };
                }
                if (IsSinkSlot)
                {
                    SinkSlotWorkingDepth = layerParams.SinkSlotWorkingDepth;
                    SinkSlotWorkingOverlapDistance = layerParams.SinkSlotWorkingOverlapDistance;
                    SinkSlotToolNo = layerParams.SinkSlotToolNo;
                    SinkSlotToolInfo = Tools.FirstOrDefault(x => x.Id == SinkSlotToolNo);
                    if ((bool)map.ProcessParams["IsUseW"])
                    {
                        SinkSlotToolInfo = new ToolInfo
                        {
                            Id = SinkSlotToolNo,
                            Diameter = Phoenix.G.Ch0.CutterCompensations.Compensations[SinkSlotToolNo].Diameter,
                        };
                    }
                }
                var toolInfo = IsSinkSlot ? SinkSlotToolInfo : SlotToolInfo;
                // A missing tool or a diameter below 5e-5 skips the whole layer without writing
                // anything.
                if (toolInfo == null || toolInfo.Diameter < 5e-5) continue;
                var allLayerFeatures = map.Features.Where(x => x.Shape.LayerIndex == layerIndex).ToList();
                var layerSlotFeatures = slotFeatures.Where(x => allLayerFeatures.Exists(y => x.Shape.GuIdCode == y.Shape.GuIdCode)).ToList();
                var slots = GetSlotInfos(map, layerSlotFeatures, IsSinkSlot, toolInfo);
                if (slots.Count == 0) continue;
                // M208 and M214 are written once, just before the first layer that actually yields
                // slots.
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
                // Each layer starts with M05, then an S word only when UseMatrixLayer exists and
                // is true, then the tool select.
                stringBuilder.AppendLine(string.Format("N{0} M05", LineNumber++));
                if (map.ProcessParams.ContainsKey("UseMatrixLayer") && (bool)map.ProcessParams["UseMatrixLayer"])
                    stringBuilder.AppendLine(string.Format("N{0} S{1}", LineNumber++, Phoenix.G.MatrixLayer.LayerParams[layerIndex].S));
                stringBuilder.AppendLine(string.Format("N{0} T{1}", LineNumber++, toolInfo.Id));
                // The retract height sits above the material top; for example, a thickness of 18
                // with a safe height of 5 gives 23.
                var slotUpZ = MaterialThickness + SlotSafeHeight;
                var color = map.Layers[layerIndex].Color;
                foreach (var slot in slots)
                {
                    iSlot++;
                    var i = 0;
                    // Compensation lines come only from the steps of the slot's first layer and
                    // take the map layer's colour.
                    slot.Layers.First().Steps.ForEach(step =>
                    {
                        map.CutterCompensationLines.AddRange(ReturnCutterLines(step, color));
                    });
                    stringBuilder.AppendLine(string.Format("// {0}Slot_{1}", (slot.IsSinkSlot ? "Sink" : ""), iSlot));
                    stringBuilder.AppendLine(string.Format("N{0} M215", LineNumber++));
                    // The start point is the first point of the first step of the first layer, and
                    // the move to it is enclosed by M215 and M216.
                    var point = slot.Layers.First().Steps.First().First().First();
                    GenSlotNcMoveTo(map, slotUpZ, point, toolInfo.Id);
                    stringBuilder.AppendLine(string.Format("N{0} M216", LineNumber++));
                    foreach (var layer in slot.Layers)
                    {
                        // i numbers the layers within one slot from 1, and M217 then closes the
                        // slot.
                        stringBuilder.AppendLine(string.Format("// {0}Slot_{1}_{2}", (slot.IsSinkSlot ? "Sink" : ""), iSlot, ++i));
                        GenSlotNcProcess(map, slotUpZ, layer, slot, toolInfo.Id);
                    }
                    stringBuilder.AppendLine(string.Format("N{0} M217", LineNumber++));
                }
            }
        }
    }
}
