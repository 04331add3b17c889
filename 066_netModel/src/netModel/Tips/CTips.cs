/*
 * Static strings, each filled once before first use from Localizer.LS with a key and a Chinese
 * fallback text. Nothing here re-reads them, so a later change of language does not update them.
 */
namespace netModel.Tips
{
    public class CTips
    {
        public static string CannotFindToolSetToolError = Obledex.Phoenix.Localization.Localizer.LS("NcMatrix.UI.ObjToolsSelecedError", "元素刀具号选择错误");
        public static string CannotFindToolForNoneSetTool = Obledex.Phoenix.Localization.Localizer.LS("NcMatrix.UI.ObjToolsSelecedNoneNew", "元素刀具号未设置");
        public static string CannotFindTool = Obledex.Phoenix.Localization.Localizer.LS("NcMatrix.UI.ObjToolsCanNotFind", "找不到可加工的刀具");
        public static string CannotFindToolForShortLen = Obledex.Phoenix.Localization.Localizer.LS("NcMatrix.UI.NoToolForShortLen", "槽长过小");
        public static string CannotFindToolForLimit = Obledex.Phoenix.Localization.Localizer.LS("NcMatrix.UI.NoToolForLimit", "行程限位");
        public static string CannotFindToolForParam = Obledex.Phoenix.Localization.Localizer.LS("NcMatrix.UI.NoToolForParam", "参数设置错误");
    }
}
