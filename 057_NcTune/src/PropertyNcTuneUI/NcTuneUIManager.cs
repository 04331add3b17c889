using ICSharpCode.Core;

namespace NcTune.PropertyNcTuneUI
{
    /// <summary>
    /// The tuning tool's UI settings (kept in the workbench properties).
    /// </summary>
    public static class NcTuneUIManager
    {
        public const string FontSizeProperty = "NcTune.UI.FontSize";

        /// <summary>The font size the tool's windows use (12 unless set).</summary>
        public static double GetSettingFontSize()
        {
            return PropertyService.Get(FontSizeProperty, 12.0);
        }
    }
}
