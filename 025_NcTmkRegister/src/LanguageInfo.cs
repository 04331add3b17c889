/*
 * Holds a language's name, culture string and native display name, each empty by default.
 */
using System.Windows;

namespace NcTmkRegister
{
    public class LanguageInfo
    {
        internal string Name = string.Empty;
        internal string Culture = string.Empty;
        public string NativeName { get; internal set; } = string.Empty;
    }
}
