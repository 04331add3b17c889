/*
 * Reuses the 14-axis variant's setup, changing only AxisNameV.
 */
namespace netG
{
    public class SolidWoodNcMelraNex13Axis : SolidWoodNcMelraNex14Axis
    {
        public SolidWoodNcMelraNex13Axis(netMap.IxneNia map)
            : base(map)
        {
            // Assigned after base(map) runs, so it overrides any base value.
            AxisNameV = "";
        }
    }
}
