/*
 * Serializable record that pairs a CAM object type name and a face number with a NeedDisable flag,
 * which defaults to true, and an ObliqueContain integer.
 */
using System;
using netModel.netG;
using netToolLib;

namespace netModel.Param
{
    [Serializable]
    public class DustCoverDistableInfo
    {
        public string CamObjectType
        {
            get;
            set;
        }
        public int  FaceType
        {
            get;
            set;
        }
        public bool NeedDisable { get; set; } = true;
        public int  ObliqueContain { get; set; }
    }
}
