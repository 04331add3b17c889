/*
 * Pairs two SwitchInfo objects, created in their initializers, for paws X1 and X2, so neither
 * starts null.
 */
using netG;

namespace netModel.Param
{
    public class ParamPawInfo
    {
        public SwitchInfo PawX1FloatingSwitchInfo = new SwitchInfo();
        public SwitchInfo PawX2FloatingSwitchInfo = new SwitchInfo();
    }
}
