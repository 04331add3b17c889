/*
 * Builds the generator's tool list from the channel's cutter compensation table, then copies the
 * solid-wood drill, slot and sink-slot settings into the generator's properties. The tool list
 * must be filled first, because the slot and sink-slot tool lookups search it. When "IsUseW" is
 * set, those two tools are instead read straight from the compensation table.
 */
using netCore;
using netDxf;
using netDxf.Entities;
using netMap;
using netModel;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using NceCrcHelper;


namespace netG
{
	public partial class SolidWoodNcGenerator
	{

		protected virtual void Initialization(IxneNia map)
		{
			// The candidate count comes from the tool magazine size when "IsUseW" is set;
			// otherwise change-tool type 0 uses the channel's tool count minus one and any other
			// type uses the linear magazine size.
			int toolCount = 0;
			if (map.ProcessParams["IsUseW"])
			{
				toolCount = Phoenix.G.ToolMagazine.Size;
			}
			else
			{
				toolCount = Phoenix.G.ChangeTool.Type == 0 ? Phoenix.G.Ch0.Tools.Count - 1 : Phoenix.G.LinearMagazine.Size;
			}

			// Clamping keeps index i within the compensation table, e.g. a magazine size of 12
			// with 10 compensations gives 9, so the loop visits 1 to 9 and index 0 is never read.
			toolCount = Math.Min(toolCount, Phoenix.G.Ch0.CutterCompensations.Count - 1);
			for (int i = 1; i <= toolCount; i++)
			{
				// Entries with zero or negative diameter are left out of Tools.
				if (Phoenix.G.Ch0.CutterCompensations.Compensations[i].Diameter > 0)
				{
					Tools.Add(new ToolInfo() { Id = Phoenix.G.Ch0.Tools[i].ID, Diameter = Phoenix.G.Ch0.CutterCompensations.Compensations[i].Diameter });
				}
			}

			MaterialThickness = Phoenix.G.SolidW.MaterialThickness;
			WorkingMode = (WorkingMode)Phoenix.G.SolidW.WorkingMode;
			DrillTolerance = Phoenix.G.SolidW.DrillTolerance;
			DrillOrder = Phoenix.G.SolidW.DrillOrder;
			DrillHeight = Phoenix.G.SolidW.DrillHeight;
			DrillOvercutDepth = Phoenix.G.SolidW.DrillOvercutDepth;
			DrillRHeight = Phoenix.G.SolidW.DrillRHeight;
			DrillSpeed = Phoenix.G.SolidW.DrillSpeed;
			DrillSingleMaxDepth = Phoenix.G.SolidW.DrillSingleMaxDepth;

			// The "as" cast yields null when the entry is not a List<CFeature>.
			SlotCFeatures = map.ProcessParams["Slot"] as List<CFeature>;
			SlotSafeHeight = Phoenix.G.SolidW.SlotSafeHeight;
			SlotSpeedZ = Phoenix.G.SolidW.SlotSpeedZ;
			SlotSpeed = Phoenix.G.SolidW.SlotSpeed;
			SlotSingleMaxDepth = Phoenix.G.SolidW.SlotSingleMaxDepth;
			SlotWorkingStartPoint = Phoenix.G.SolidW.SlotWorkingStartPoint;
			SlotWorkingDirection = Phoenix.G.SolidW.SlotWorkingDirection;
			SlotCrcMode = Phoenix.G.SolidW.SlotCrcMode;
			SlotCutMethod = Phoenix.G.SolidW.SlotCutMethod;
			SlotCutDiagonalDistance = Phoenix.G.SolidW.SlotCutDiagonalDistance;
			SlotToolNo = Phoenix.G.SolidW.SlotToolNo;
			// Null when the configured tool number was not added to Tools above.
			SlotToolInfo = Tools.FirstOrDefault(x => x.Id == SlotToolNo);

			if (map.ProcessParams["IsUseW"])
			{
				ToolInfo toolinfo = new ToolInfo();
				toolinfo.Id = SlotToolNo;

				// This reads the compensation entry directly, so it bypasses both the diameter
				// filter and the count clamp.
				toolinfo.Diameter = Phoenix.G.Ch0.CutterCompensations.Compensations[SlotToolNo].Diameter;

				SlotToolInfo = toolinfo;
				SlotMaxWorkingDepthZ3 = Phoenix.G.SolidW.SlotMaxWorkingDepthZ3;
			}



			SinkSlotCFeatures = map.ProcessParams["SinkSlot"] as List<CFeature>;

			SinkSlotWorkingDepth = Phoenix.G.SolidW.SinkSlotWorkingDepth;
			SinkSlotWorkingOverlapDistance = Phoenix.G.SolidW.SinkSlotWorkingOverlapDistance;
			SinkSlotToolNo = Phoenix.G.SolidW.SinkSlotToolNo;
			SinkSlotToolInfo = Tools.FirstOrDefault(x => x.Id == SinkSlotToolNo);
			if (map.ProcessParams["IsUseW"])
			{
				SinkSlotProcessingMethod = Phoenix.G.SolidW.SinkSlotProcessingMethod;

				ToolInfo toolinfo = new ToolInfo();
				toolinfo.Id = SinkSlotToolNo;

				toolinfo.Diameter = Phoenix.G.Ch0.CutterCompensations.Compensations[SinkSlotToolNo].Diameter;

				SinkSlotToolInfo = toolinfo;
			}


		}
	}
}
