namespace Obledex.Laser.NcConfig.Services
{
    /// <summary>
    /// Holds the current language and raises LanguageChanged with a string argument.
    /// </summary>
    public interface ILangService
    {
        string Language { get; set; }

        event   System.Action<string> LanguageChanged;
    }
}
