/*
 * Serializable holder of three min and max InterCoor pairs along X: a base pair, plus one pair
 * each for the U clamp and the X clamp.
 */
using System;

namespace netModel.Paw
{
    [Serializable]
    public class CamObjPawsXInterCoorEntity
    {
        public double MaxInterCoor;
        public double MinInterCoor;
        public double MaxInterCoorUClamp;
        public double MinInterCoorUClamp;
        public double MaxInterCoorXClamp;
        public double MinInterCoorXClamp;
    }
}
