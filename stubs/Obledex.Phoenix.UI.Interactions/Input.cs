// Stand-in for Obledex.Phoenix.UI.Interactions.Controls.Input (the runtime's dialog service, not available): no dialog
// can be shown here, so every dialog is answered "Cancel" (nothing is confirmed, no password passes).
using Obledex.Phoenix.LogService;

namespace Obledex.Phoenix.UI.Interactions.Controls
{
    public static class Input
    {
        public const string Cancel = "Cancel";

        /// <summary>Shows the dialog page <paramref name="xamlPath"/> with <paramref name="param"/>; returns the answer ("Yes" when confirmed).</summary>
        public static string Lua_ShowDialog(string caption, string xamlPath, string param)
        {
            Log.Information(string.Format("Input: dialog {0} ({1}, {2}) can't be shown here; answered {3}", caption, xamlPath, param, Cancel));
            return Cancel;
        }

        /// <summary>Shows the dialog page without a parameter.</summary>
        public static string Lua_ShowDialog(string caption, string xamlPath)
        {
            return Lua_ShowDialog(caption, xamlPath, null);
        }

        /// <summary>Shows the dialog page unless it is already open (one instance).</summary>
        public static string Lua_ShowSingleDialog(string caption, string xamlPath)
        {
            return Lua_ShowDialog(caption, xamlPath, null);
        }

        /// <summary>The panel variants: the page with its parameter file.</summary>
        public static string Lua_ShowFDialog(string caption, string xamlPath, string parameterFile)
        {
            return Lua_ShowDialog(caption, xamlPath, parameterFile);
        }

        public static string Lua_ShowSingleFDialog(string caption, string xamlPath, string parameterFile)
        {
            return Lua_ShowDialog(caption, xamlPath, parameterFile);
        }

        /// <summary>A question with two buttons; returns "Yes" when confirmed.</summary>
        public static string Lua_ShowYesNo(string text, string caption, string yes, string no, string icon)
        {
            Log.Information(string.Format("Input: question {0} ({1}) can't be shown here; answered {2}", text, caption, Cancel));
            return Cancel;
        }
    }
}
