namespace Obledex.Laser.NcConfig.Data
{
    /// <summary>Extension forms of Localizer.LSFromExpression and PortHelper.IsOuterPortPath.</summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Forwards unchanged, so null or empty input behaves as Localizer.LSFromExpression does.
        /// </summary>
        public static string LSFromExpression(this string expression) => Localizer.LSFromExpression(expression);

        public static bool IsOuterPortPath(this string path) => PortHelper.IsOuterPortPath(path);
    }
}
