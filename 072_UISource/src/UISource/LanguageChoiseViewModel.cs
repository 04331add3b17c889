/*
 * Builds, at construction, the list of selectable languages from string-resource files in the
 * Resources folder under BootDir. A language code is taken from each matching file name and looked
 * up among the known cultures to make a display name. An entry starts checked when its code equals
 * Localizer.Lang. The list is then sorted by LanguageEntity's ordering, and CurrentLanguage
 * returns the first checked entry.
 */
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.Localization;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace UISource
{
    public class LanguageChoiseViewModel
    {
        /// <summary>
        /// Find returns the first entry with IsCheck set, or null when none is checked.
        /// </summary>
        public LanguageEntity CurrentLanguage { get { return Languages.Find((LanguageEntity lang) => lang.IsCheck == true); } }

        public List<LanguageEntity> Languages { get; } = new List<LanguageEntity>();

        public LanguageChoiseViewModel()
        {
            GetLanguages();
        }

        private void GetLanguages()
        {
            //资源文件是以StringResource.zh.resx.install为格式命名
            foreach (var resource in Directory.GetFiles(Runtime.Instance.Setting.BootDir + "Resources", "StringResources.*.resx*", SearchOption.TopDirectoryOnly)
              .Select(it => Path.GetFileNameWithoutExtension(it)).Where(it=> Regex.IsMatch(it, @"StringResources.[a-z]+-[A-Z]+")))
            {
                // Captures the code after "StringResources." up to the next dot; for "StringResources.en-US.resx"
                // the extension is already stripped, giving "en-US".
                var matches = Regex.Matches(resource, @"^StringResources.([^.]+)");
                // Group 1 holds the code. For StringResources.zh-CN.resx.install only .install is
                // stripped, and the capture stops at the next dot, giving zh-CN.
                var lang = matches.Count > 0 ? matches[0]?.Groups[1]?.Value : null;

                // Empty codes and the plain code zh are skipped.
                if (String.IsNullOrEmpty(lang) || lang == "zh")
                    continue;

                var CultureListInfo = CultureInfo.GetCultures(CultureTypes.AllCultures);
                CultureInfo selcregionInfo;
                // zh-CN and en-US are looked up by the neutral names zh and en; any other code,
                // such as fr-FR, must match a culture name exactly.
                if (lang == "zh-CN")
                {
                    selcregionInfo = CultureListInfo.FirstOrDefault((CultureInfo c) => { return c.Name == "zh"; });
                }
                else if (lang == "en-US")
                {
                    selcregionInfo = CultureListInfo.FirstOrDefault((CultureInfo c) => { return c.Name == "en"; });
                }
                else
                {
                    selcregionInfo = CultureListInfo.FirstOrDefault((CultureInfo c) => { return c.Name == lang; });
                }
                // When no culture matched, Name falls back to the raw code; otherwise it reads
                // DisplayName - NativeName.
                LanguageEntity lanentity = new LanguageEntity()
                {
                    Name = selcregionInfo == null ? lang : $"{selcregionInfo.DisplayName} - {selcregionInfo.NativeName}",
                    Lang = lang,
                    IsCheck =(Localizer.Lang == lang)
                };

               
                Languages.Add(lanentity);
            }

            // Sort uses LanguageEntity's IComparable implementation, which puts zh-CN first and
            // en-US second.
            Languages.Sort();
        }
    }
}
