/*
 * Reads optional settings from the Phoenix framework and returns -1 when a setting is absent: the
 * tenon mode comes from the global PlantingTenon object via reflection, and the switch press comes
 * through a "#"-prefixed object lookup.
 */
using System.Dynamic;
using Obledex.Phoenix.Framework;

namespace netCore
{
    public partial class PhoenixHelper
    {
        /// <summary>
        /// 使用苏州方式钻孔两端木榫
        /// </summary>
        /// <returns></returns>
        public static int GetWoodenPinMNeedZ2()
        {
            if (Phoenix.G.PlantingTenon != null)
            {
                // PTMode is read only after reflection confirms it, so a type without it gives -1.
                return PhoenixHelper.IsPropertyExist(Phoenix.G.PlantingTenon, "PTMode") ? Phoenix.G.PlantingTenon.PTMode : -1;
            }

            return -1;
        }


        public static int GetSwitchPress()
        {
            //#doorWallCabinetP	DoorWallCabinet.SwitchPress
            int press = -1;
            object p;
            if (PhoenixHelper.GetProperty("DoorWallCabinet.SwitchPress", out p))
            {
                // The cast expects a boxed int.
                press = (int)p;
            }
            return press;
        }

        public static bool IsPropertyExist(dynamic Obj, string propertyName)
        {
            if (Obj == null) return false;

            return Obj.GetType().GetProperty(propertyName) != null;
        }

        /// <summary>
        /// 通过gcode的方式获取属性值, 调用之前最好先IsPropertyExist检查下是否存在
        /// </summary>
        /// <param name="gCode"></param>
        /// <param name="val"></param>
        /// <returns></returns>
        public static bool GetProperty(string gCode, out object val)
        {
            // Callers pass the key without "#", e.g. "DoorWallCabinet.SwitchPress" becomes
            // "#DoorWallCabinet.SwitchPress".
            return Obledex.Phoenix.Framework.Phoenix.TryGetObject("#"+gCode, out val);
        }


    }

}
