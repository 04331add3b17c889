/*
 * Works out the minimum distance the spindle must keep from a pressure wheel for a given tool.
 * Slot saws take the configured saw distance, while other tools get a distance chosen by machining
 * plane and slot depth. A per-tool entry keyed by tool number can then raise the result, with
 * separate X and Y values picked by isForY.
 */
using netToolLib;
using netCore.Model;

namespace netCore.Util
{
    public class SafeDistanceHelper
    {

        /// <summary>
        /// 主轴与压轮之间的最小避让距离
        /// </summary>
        public static double GetSpindleToolPawSafeDistance(GlobalProcessParamUtil paramstation,CTool tool,double slotdepth,bool isForY)
        {

            double safeDistance = 0;
            // The tool type is a string, so it is matched against the enum member's name text.
            if (tool.ToolType== DrillService.VisualType.SlotSaw.ToString())
            {
                safeDistance = paramstation.SawSafeDistance;

            }
            else {
                safeDistance = GetNormalMillingToolPawSafeDistance(paramstation, tool.OperatePlane, slotdepth, isForY);
            }
            
            //刀具自带安全距离，则主轴与压轮之间的最小避让距离取刀具自带的和配置的大值

            if (paramstation.ToolsSafeDistanceToPawDic.ContainsKey(tool.Number))
            {
                // Item1 serves the X direction and Item2 the Y direction, and either can only
                // raise the base distance, never lower it.
                var tooldistance = paramstation.ToolsSafeDistanceToPawDic[tool.Number];
                if (!isForY)
                {
                    if (tooldistance.Item1 > safeDistance)
                    {
                        safeDistance = tooldistance.Item1;
                    }
                }
                else
                {
                    if (tooldistance.Item2 > safeDistance)
                    {
                        safeDistance = tooldistance.Item2;
                    }
                }

            }

            return safeDistance;
        }


        /// <summary>
        /// 获取普通铣刀压轮安全距离
        /// </summary>
        /// <param name="slotmillingdepth">槽铣刀的深度</param>
        /// <param name="isForY">是否Y方向</param>
        public static double GetNormalMillingToolPawSafeDistance(
            GlobalProcessParamUtil paramstation, OperatePlaneFlags face, double slotmillingdepth, bool isForY)
        {
            // This default stays in effect for planes the switch does not list, and for PZ when
            // the shallow-slot condition fails.
            double safeDistance = paramstation.MainSafeDistance;

            switch (face)
            {
                case OperatePlaneFlags.PX:
                case OperatePlaneFlags.NX:
                    //装刀方向与压轮避让
                    safeDistance = paramstation.XDirMillingToolPawSafeDistance;
                    break;
                case OperatePlaneFlags.PY:
                case OperatePlaneFlags.NY:
                    //装刀方向与压轮避让
                    safeDistance = paramstation.YDirMillingToolPawSafeDistance;
                    break;
                case OperatePlaneFlags.PZ:
                    //上加工与主轴避让
                    if (paramstation.MaxSlotDepthForMinAvoidSpindle > 0
                        && paramstation.MinAvoidDistanceSpindleToPaw > 0
                        && slotmillingdepth > 0
                        && slotmillingdepth < paramstation.MaxSlotDepthForMinAvoidSpindle)
                    {
                        safeDistance = paramstation.MinAvoidDistanceSpindleToPaw;
                    }
                    break;
                case OperatePlaneFlags.NZ:
                    //下加工与轨道面主轴避让
                    safeDistance = isForY ? paramstation.SMainYSafeDistance : paramstation.SMainXSafeDistance;
                    // A shallow slot replaces the X/Y value outright, even when it is smaller,
                    // rather than keeping the larger of the two.
                    if (paramstation.MaxSlotDepthForMinAvoidSpindleDown > 0
                        && paramstation.MinAvoidDistanceSpindleToPawDown > 0
                        && slotmillingdepth > 0
                        && slotmillingdepth < paramstation.MaxSlotDepthForMinAvoidSpindleDown)
                    {
                        safeDistance = paramstation.MinAvoidDistanceSpindleToPawDown;
                    }
                    break;
                default:break;
            }
            return safeDistance;
        }



    }
}
