/*
 * Two scan items check files found under every directory in CheckService.Dirs. The first checks
 * that each matched file loads as XML. The second looks for non-ASCII characters in files whose
 * encoding is not the system default, and for grammar errors. Each checker combines fixed wildcard
 * patterns with semicolon-separated patterns read from the config, and CheckService.GetFiles
 * searches all subdirectories and lists each path once. DoScan always returns a list holding one
 * result, whose Details has an item only for each file that failed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Diagnosis;
using ICSharpCode.Core;
using NcConfig.ConfigHelper;
using NcTools.ExternalLibrary;

namespace FileFormatCheck
{
    public class XmlFileChecker : IScanItem
    {
        /// <summary>
        /// Default wildcard patterns for XML-format files; the XmlFileType config entry can add
        /// more.
        /// </summary>
        List<string> luaSearchPattern = new List<string> { "*.cfg", "*.plc", "*.xml", "*.mod" };
        /// <summary>
        /// Searches every directory in CheckService.Dirs recursively with the combined patterns; a
        /// file matched by several patterns appears once.
        /// </summary>
        List<string> GetFiles()
        {
            List<string> fileList = new List<string>();

            List<string> patterns = luaSearchPattern;
            List<string> patternsFromConfig = CheckService.GetConfigPattner("/SharpDevelop/Workbench/HealthAnalyze/FileFilter", "XmlFileType");
            if (patternsFromConfig != null && patternsFromConfig.Count > 0)
            {
                patterns.AddRange(patternsFromConfig);
            }

            fileList = CheckService.GetFiles(CheckService.Dirs, patterns);
            return fileList;

        }

        /// <summary>
        /// Loads every matched file as XML. Files that load add nothing, so empty Details means all
        /// passed. For a failing file, the detail text is its full path, a newline and the parser's
        /// exception message.
        /// </summary>
        public List<ICheckResult> DoScan()
        {
            List<ICheckResult> packResult = new List<ICheckResult>();
            List<AnalyzeItem> details = new List<AnalyzeItem>();
            DefaultCheckResult result = new DefaultCheckResult();

            result.Title = ResourceService.GetString("NcConfig.HealthAnalyze.CheckXmlFormat");


            foreach (string path in GetFiles())
            {
                string item = string.Format(ResourceService.GetString("NcConfig.HealthAnalyze.XmlFile"), path);
                string message = string.Empty;

                string detailMessage = string.Empty;
                string supplementary = string.Empty;
               
                if (!CheckService.CheckXmlFile(path, out message))
                {
                    supplementary = ResourceService.GetString("NcConfig.HealthAnalyze.XmlFileTextError");

                    detailMessage = path + Environment.NewLine + message;

                    AnalyzeItem analyzeItem = new AnalyzeItem(item, supplementary, detailMessage);
                    details.Add(analyzeItem);
                }
            }

            result.Details.AddRange(details);
            packResult.Add(result);

            return packResult;
        }
    }

    public class LuaFileChecker : IScanItem
    {
        List<string> luaSearchPattern = new List<string> { "*.lua", "*.target", "*.ncprog", "*.toc" };
        List<string> GetFiles()
        {
            List<string> fileList = new List<string>();

            List<string> patterns = luaSearchPattern;
            List<string> patternsFromConfig = CheckService.GetConfigPattner("/SharpDevelop/Workbench/HealthAnalyze/FileFilter", "LuaFileType");
            if (patternsFromConfig != null && patternsFromConfig.Count > 0)
            {
                patterns.AddRange(patternsFromConfig);
            }

            fileList = CheckService.GetFiles(CheckService.Dirs, patterns);
            return fileList;
        }

        public List<ICheckResult> DoScan()
        {
            List<ICheckResult> packResult = new List<ICheckResult>();
            List<AnalyzeItem> details = new List<AnalyzeItem>();
            DefaultCheckResult result = new DefaultCheckResult();

            result.Title = ResourceService.GetString("NcConfig.HealthAnalyze.CheckLuaFormat");


            foreach (string path in GetFiles())
            {
                string item = string.Format(ResourceService.GetString("NcConfig.HealthAnalyze.LuaFile"), Path.GetFileName(path));
                string message = string.Empty;
                AnalyzeItem analyzeItem = null;
                string supplementary = string.Empty;
                bool isValid = true;
                // The path always comes first. Encoding, grammar and exception messages are
                // appended after it with no separator.
                string detailMessage = path + Environment.NewLine;
                try
                {
                    Encoding fileEncoding = PathService.GetFileEncoding(path);
                    string nonStandardCharCode = string.Empty;
                    // Only files whose detected encoding differs from Encoding.Default are scanned
                    // for characters at or above 0x80.
                    if (fileEncoding != Encoding.Default && HasNonStandardChar(path, fileEncoding, out nonStandardCharCode))
                    {
                        isValid = false;
                        supplementary += ResourceService.GetString("NcConfig.HealthAnalyze.LuaFileEncodingError");

                        detailMessage += "File encoding is not ANSI and include character:" + nonStandardCharCode + ".";
                    }

                    // Runs even if the encoding check already failed, so one item can report both
                    // problems.
                    if (!CheckLuaFileGrammar.Check(path, out message))
                    {
                        isValid = false;
                        supplementary += Environment.NewLine + ResourceService.GetString("NcConfig.HealthAnalyze.LuaFileTextError");
                        detailMessage += message;
                    }
                }
                catch (Exception ex)
                {
                    // An exception from encoding detection, reading or the grammar check marks the
                    // file invalid and keeps any problems already recorded.
                    isValid = false;
                    supplementary += Environment.NewLine + ResourceService.GetString("NcConfig.HealthAnalyze.ThrowException");
                    detailMessage += ex.Message;
                }

                if (!isValid)
                {
                    // Removes the leading newline added when the encoding problem is absent. For
                    // example, a grammar-only failure leaves just the grammar text.
                    supplementary = supplementary.Trim();

                    analyzeItem = new AnalyzeItem(item, supplementary, detailMessage);
                    details.Add(analyzeItem);
                }
            }

            result.Details.AddRange(details);
            packResult.Add(result);

            return packResult;
        }

        /// <summary>
        /// Reads the whole file with the given encoding and stops at the first char whose code is
        /// 0x80 or above, outside 7-bit ASCII. charCode holds that character, e.g. é (0xE9), or
        /// stays empty when none is found.
        /// </summary>
        private bool HasNonStandardChar(string filePath, Encoding encoding, out string charCode)
        {
            bool hasNonStandardChar = false;
            charCode = string.Empty;
            foreach (char c in PathService.GetFileText(filePath, encoding).ToCharArray())
            {
                if (c >= 0x80)
                {
                    charCode = c.ToString();
                    hasNonStandardChar = true;
                    break;
                }
            }
            return hasNonStandardChar;
        }
    }
}
