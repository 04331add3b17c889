/*
 * Loads a key-to-text table for the current language and answers lookups with a fallback default.
 * The first call to LS sets the default thread cultures to use "." decimals and "," grouping. It
 * then subscribes to LanguageHelper.LangChanged and loads the table. Each load reads the main resx
 * file, then the add-in resx file, whose keys override the main ones. The finished dictionary is
 * swapped in under a lock, so lookups see either the old table or the new one, never a partly
 * built one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Diagnostics;
using System.Resources;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Markup;

namespace Obledex.Laser.NcConfig.Data
{
    /// <summary>
    /// 本地化服务类
    /// </summary>
    public class Localizer
    {
        private const string RESOURCE_DIR_NAME = "Resources";
        private const string RESOURCE_NAME_FORMAT = "StringResources.{0}.resx"; //语言文件格式 如：StringResources.zh-CN.resx
        private const string RESOURCE_ADDIN_NAME_FORMAT = "StringResources.AddIn.{0}.resx"; //插件语言文件格式 如：StringResources.AddIn.zh-CN.resx

        /// <summary>
        /// This is read once, when the type is initialised. The process name "NcConfig" selects the
        /// "..\..\bin" layout for the main resource folder.
        /// </summary>
        private static string CurrentProcessName = System.Diagnostics.Process.GetCurrentProcess().ProcessName;

        /// <summary>
        /// 可执行文件所在目录 (为方便调试，当进程为NcConfig时文件会有差异，需做特殊处理)
        /// </summary>
        private static string NCSTUDIO_BIN_PATH = CurrentProcessName == "NcConfig" ? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "bin") : AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// Both branches resolve to the application base directory, so add-in resource files are
        /// always looked up beside the executable.
        /// </summary>
        private static string NCCONFIG_BIN_PATH = CurrentProcessName == "NcConfig" ? Path.Combine(AppDomain.CurrentDomain.BaseDirectory) : AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// 语言字典
        /// </summary>
        private static Dictionary<string, string> resDict = new Dictionary<string, string>();

        /// <summary>
        /// 当前语言
        /// </summary>
        public static string CurrentLang { get; private set; }

        /// <summary>
        /// Built from the same full name as CurrentLang.
        /// </summary>
        public static XmlLanguage CurrentXmlLang { get; private set; }



        /// <summary>
        /// 从资源文件加载语言
        /// </summary>
        /// <param name="cultureInfo"></param>
        internal static void LoadLanguageResx(CultureInfo cultureInfo)
        {
            // The table is filled into a new dictionary and published only at the end. Readers
            // under the lock therefore never see half a load.
            Dictionary<string, string> d = new Dictionary<string, string>();
            // This forces "." decimals and "," grouping whatever the region; a read-only culture
            // (the thread's own) is copied first, as setting its separators would throw.
            if (cultureInfo.IsReadOnly)
                cultureInfo = (CultureInfo)cultureInfo.Clone();
            cultureInfo.NumberFormat.NumberDecimalSeparator = ".";
            cultureInfo.NumberFormat.NumberGroupSeparator = ",";

            //加载主程序语言文件
            CurrentLang = ConvertToFullLangName(cultureInfo.Name);
            CurrentXmlLang = XmlLanguage.GetLanguage(CurrentLang);
            // Example: a culture named "zh" becomes "zh-CN", which gives
            // "StringResources.zh-CN.resx".
            var resFileName = string.Format(RESOURCE_NAME_FORMAT, CurrentLang);
            var resFilePath = Path.Combine(NCSTUDIO_BIN_PATH, RESOURCE_DIR_NAME, resFileName);
            // Without the main file, the add-in file is not read either and resDict keeps the
            // previous language's strings, although CurrentLang and CurrentXmlLang have already
            // changed.
            if (!File.Exists(resFilePath))
                return;
            using (ResXResourceReader resxReader = new ResXResourceReader(resFilePath))
            {
                foreach (DictionaryEntry entry in resxReader)
                {
                    var key = entry.Key.ToString();
                    var value = entry.Value.ToString();
                    // Duplicate keys keep the later entry.
                    d[key] = value;
                }
            }

            // 加载本插件语言文件
            var addInFileName = string.Format(RESOURCE_ADDIN_NAME_FORMAT, ConvertToFullLangName(cultureInfo.Name));
            // The add-in file is optional.
            var addInFilePath = Path.Combine(NCCONFIG_BIN_PATH, RESOURCE_DIR_NAME, addInFileName);
            if (File.Exists(addInFilePath))
            {
                using (ResXResourceReader resxReader = new ResXResourceReader(addInFilePath))
                {
                    foreach (DictionaryEntry entry in resxReader)
                    {
                        var key = entry.Key.ToString();
                        var value = entry.Value.ToString();
                        // A key present in both files takes the add-in text, because this file is
                        // read second.
                        d[key] = value;
                    }
                }
            }

            lock (locker)
            {
                resDict = d;
            }
        }

        /// <summary>
        /// Guards resDict between the swap in LoadLanguageResx and the reads in LS.
        /// </summary>
        private static readonly object locker = new object();
        /// <summary>
        /// Cleared before loading starts, so the setup block in LS runs once, and a nested LS call
        /// made while loading skips it.
        /// </summary>
        private static bool IsFirstLoad = true;

        /// <summary>
        /// 转换成完整的语言名
        /// </summary>
        /// <param name="abbrLangName"></param>
        /// <returns></returns>
        public static string ConvertToFullLangName(string abbrLangName)
        {
            // Only the three short names "zh", "tw" and "en" are expanded. Any other name, for
            // example "de-DE", passes through unchanged.
            switch (abbrLangName)
            {
                case "zh":
                    return "zh-CN";

                case "tw":
                    return "zh-TW";

                case "en":
                    return "en-US";

                default:
                    return abbrLangName;
            }
        }

        /// <summary>
        /// 转换语言
        /// </summary>
        /// <param name="key"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static string LS(string key, string defaultValue)
        {
            if (IsFirstLoad)
            {
                IsFirstLoad = false;
                ////防止出现在错误区域------------
                var currentCulture_SS = (CultureInfo)Thread.CurrentThread.CurrentUICulture.Clone();
                currentCulture_SS.NumberFormat.NumberDecimalSeparator = ".";
                currentCulture_SS.NumberFormat.NumberGroupSeparator = ",";
                // These defaults apply to threads that have not set their own culture.
                CultureInfo.DefaultThreadCurrentCulture = currentCulture_SS;
                CultureInfo.DefaultThreadCurrentUICulture = currentCulture_SS;

                // The culture built from the string is writable, so its separators can be set
                // inline, and each language change rebuilds the whole table.
                LanguageHelper.LangChanged += (lang) => LoadLanguageResx(new CultureInfo(lang) { NumberFormat = { NumberDecimalSeparator = ".", NumberGroupSeparator = "," } });

                // The current UI culture is read-only, so LoadLanguageResx clones it before
                // changing its separators.
                LoadLanguageResx(Thread.CurrentThread.CurrentUICulture);
            }
            try
            {
                // A blank key returns the default without a lookup.
                if (string.IsNullOrWhiteSpace(key))
                    return defaultValue;
                lock (locker)
                {
                    if (resDict.TryGetValue(key, out string result))
                        return result;
                }
                return defaultValue;
            }
            catch
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// 从表达式转换语言
        /// </summary>
        /// <param name="expression">语言表达式</param>
        /// <returns></returns>
        public static string LSFromExpression(string expression)
        {
            // Matches "${LS: key, default}". The key ends at the first comma, and the default may
            // not contain "$" or a newline. Example: "${LS: Axis.Name, Axis}" looks up "Axis.Name"
            // with "Axis" as the fallback. Only the first match counts, and any text around it is
            // dropped.
            Regex regex = new Regex(@"\$\{LS:\s*([\s\S]*?)\s*,([^\$\n]*)\}");
            try
            {
                var key = regex.Match(expression).Groups[1].Value.Trim();
                var defaultValue = regex.Match(expression).Groups[2].Value.Trim();
                // If there is no match, both groups are empty, so the input is returned as it was.
                if (string.IsNullOrWhiteSpace(key) || string.IsNullOrWhiteSpace(defaultValue))
                    return expression;
                return Localizer.LS(key, defaultValue);
            }
            catch
            {
                // A null expression makes Match throw, so it ends here and null comes back.
                return expression;
            }
        }
    }
}
