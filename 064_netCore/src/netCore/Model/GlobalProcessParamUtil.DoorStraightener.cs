using netHole;

namespace netCore.Model
{
    public partial class GlobalProcessParamUtil
    {
        /// <summary>
        /// Processing method of a door straightener (0 none, 1 slow break-through, 2 in and back):
        /// the straightener's own value; -1 there means unset, which is none.
        /// </summary>
        public int GetDoorStraightenerProcessingMethod(object paramSourceObj)
        {
            CDoorStraightenerParam param = paramSourceObj as CDoorStraightenerParam;
            if (param == null || param.ProcessingMethod < 0)
            {
                return 0;
            }
            return param.ProcessingMethod;
        }

        /// <summary>
        /// Feed method of a single-side, not-through straightener slot: the straightener's own value,
        /// or the station's SingleSideStraighterSlotFeedMethod where it is unset (-1).
        /// </summary>
        public int GetDoorStraightenerSingleSideFeedMethod(object paramSourceObj)
        {
            CDoorStraightenerParam param = paramSourceObj as CDoorStraightenerParam;
            if (param == null || param.SingleSideStraighterSlotFeedMethod < 0)
            {
                return SingleSideStraighterSlotFeedMethod;
            }
            return param.SingleSideStraighterSlotFeedMethod;
        }

        /// <summary>
        /// Exit method of a single-side, not-through straightener slot: the straightener's own value,
        /// or the station's SingleSideStraighterSlotExitMethod where it is unset (-1).
        /// </summary>
        public int GetDoorStraightenerSingleSideExitMethod(object paramSourceObj)
        {
            CDoorStraightenerParam param = paramSourceObj as CDoorStraightenerParam;
            if (param == null || param.SingleSideStraighterSlotExitMethod < 0)
            {
                return SingleSideStraighterSlotExitMethod;
            }
            return param.SingleSideStraighterSlotExitMethod;
        }
    }
}
