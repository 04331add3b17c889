/*
 * Holds up and down safe distances for paws in X (a base pair, plus U clamp and X clamp pairs) and
 * a flag for avoiding down drills; unlike the InterCoor entity, it lacks [Serializable].
 */
namespace netModel.Paw
{
    public class CamObjPawsXSafeDistanceEntity
    {
        public double UpSafeDistance;
        public double DownSafeDistance;
        public bool NeedAvoidDownDrill;
        public double UpSafeDistanceUClamp;
        public double DownSafeDistanceUClamp;
        public double UpSafeDistanceXClamp;
        public double DownSafeDistanceXClamp;//刀夹Xclamp
    }
}
