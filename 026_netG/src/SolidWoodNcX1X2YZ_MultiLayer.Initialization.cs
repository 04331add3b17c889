/*
 * Fills the generator's tool list and solid-wood settings from the global machine state and the
 * map's process parameters. The "IsUseW" flag picks where the last tool number comes from, and
 * gates the Z3 slot depth and the sink-slot method.
 */
using netCore;
using netDxf;
using netMap;
using netModel;
using System;
using System.Collections.Generic;
using System.Linq;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.Log;

namespace netG
{
    public partial class SolidWoodNcX1X2YZ_MultiLayer : SolidWoodNcGenerator
    {
        protected override void Initialization(IxneNia map)
        {
            int lastTool;

            if (map.ProcessParams["IsUseW"])
            {
                lastTool = Phoenix.G.ToolMagazine.Size;
            }
            else
            {
                // With change-tool type 0 the last index is the Ch0 tool count minus one; any
                // other type uses the linear magazine size.
                lastTool = (Phoenix.G.ChangeTool.Type == 0 ? Phoenix.G.Ch0.Tools.Count - 1 : Phoenix.G.LinearMagazine.Size);
            }

            // Capping at the compensation count minus one keeps index i within Compensations, e.g.
            // lastTool 20 with 12 compensations gives 11 lines.
            int linesCount = Math.Min(lastTool, Phoenix.G.Ch0.CutterCompensations.Count - 1);

            // Starts at index 1, and Tools[i] is paired with Compensations[i] by the same index.
            for (int i = 1; i <= linesCount; i++)
            {
                // Entries with zero or negative diameter are left out of Tools.
                if (Phoenix.G.Ch0.CutterCompensations.Compensations[i].Diameter > 0)
                {
                    Tools.Add(new ToolInfo
                    {
                        Id = Phoenix.G.Ch0.Tools[i].ID,
                        Diameter = Phoenix.G.Ch0.CutterCompensations.Compensations[i].Diameter
                    });
                }
            }

            MaterialThickness = Phoenix.G.SolidW.MaterialThickness;

            WorkingMode = (WorkingMode)Phoenix.G.SolidW.WorkingMode;

            // The "as" cast leaves the list null when the parameter is not a List<CFeature>.
            SlotCFeatures = map.ProcessParams["Slot"] as List<CFeature>;

            if (map.ProcessParams["IsUseW"])
            {
                SlotMaxWorkingDepthZ3 = Phoenix.G.SolidW.SlotMaxWorkingDepthZ3;
            }

            SinkSlotCFeatures = map.ProcessParams["SinkSlot"] as List<CFeature>;

            if (map.ProcessParams["IsUseW"])
            {
                SinkSlotProcessingMethod = Phoenix.G.SolidW.SinkSlotProcessingMethod;
            }

        }
    }
}
