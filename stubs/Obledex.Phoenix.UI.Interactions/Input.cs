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
    }
}
