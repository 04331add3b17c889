// Stand-in for WPF's PresentationCore at test time under Mono: System.Windows.Markup.XmlLanguage (an IETF language tag).
using System.Collections.Generic;
using System.Globalization;

namespace System.Windows.Markup
{
    public sealed class XmlLanguage
    {
        static readonly Dictionary<string, XmlLanguage> languages = new Dictionary<string, XmlLanguage>(StringComparer.OrdinalIgnoreCase);

        XmlLanguage(string tag)
        {
            IetfLanguageTag = tag;
        }

        public static XmlLanguage Empty { get { return GetLanguage(string.Empty); } }

        public string IetfLanguageTag { get; private set; }

        /// <summary>One instance per tag (compared without case); a null tag throws, an invalid one throws ArgumentException.</summary>
        public static XmlLanguage GetLanguage(string ietfLanguageTag)
        {
            if (ietfLanguageTag == null)
                throw new ArgumentNullException(nameof(ietfLanguageTag));
            // Only the characters are checked, unlike WPF, which also rejects empty subtags and
            // subtags longer than eight characters.
            foreach (var c in ietfLanguageTag)
            {
                if (!(c < 128 && (char.IsLetterOrDigit(c) || c == '-')))
                    throw new ArgumentException("Not a valid IETF language tag: " + ietfLanguageTag, nameof(ietfLanguageTag));
            }
            lock (languages)
            {
                XmlLanguage language;
                if (!languages.TryGetValue(ietfLanguageTag, out language))
                    languages[ietfLanguageTag] = language = new XmlLanguage(ietfLanguageTag.ToLowerInvariant());
                return language;
            }
        }

        public CultureInfo GetEquivalentCulture()
        {
            return CultureInfo.GetCultureInfoByIetfLanguageTag(IetfLanguageTag);
        }

        public override string ToString()
        {
            return IetfLanguageTag;
        }
    }
}
