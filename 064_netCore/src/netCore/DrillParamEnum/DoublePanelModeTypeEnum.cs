/*
 * Turns an integer double-panel mode constant into a localized description through Localizer.LS,
 * which is given a resource key and a Chinese default text. Single mode and any value not matching
 * a constant both yield an empty string.
 */
using Obledex.Phoenix.Localization;

namespace netCore.DrillParamEnum
{
    /// <summary>
    /// 双板加工类型项
    /// </summary>
    // 把设备参数枚举变成以string产出的类
    public static class DoublePanelModeTypeEnum
    {
        public const int Single = 0; // 1板
        public const int ModeZ = 1;
        public const int ModeY = 2;
        public const int ModeX = 3;

        public static string GetDesFromType(int param)
        {
            if (param == Single)
            {
                // Single has no description, so callers get the same empty string here as for an
                // unknown mode.
                return "";
            }
            else if (ModeZ == param)
            {
                return Localizer.LS("NetCore.Enum.DoublePanelModeTypeEnum.ModeZ", "双板Z向镜像加工");
            }
            else if (ModeY == param)
            {
                return Localizer.LS("NetCore.Enum.DoublePanelModeTypeEnum.ModeY", "双板Y向镜像加工");
            }
            else if (ModeX == param)
            {
                return Localizer.LS("NetCore.Enum.DoublePanelModeTypeEnum.ModeX", "双板X向镜像加工");
            }
            // Any value outside 0–3 reaches here.
            return string.Empty;
        }
    }
}
