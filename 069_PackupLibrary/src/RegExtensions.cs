/*
 * Matches strings against wildcard patterns that may embed "${KEY:value}" conditions. Parse
 * rewrites the pattern into a regex: "?" and "*" become "." and ".*", other literal text is
 * escaped, and each "${KEY...}" is replaced by the text StringParser.Parse gives for "${KEY}",
 * while the KEY-to-value pairs are collected. IsMatchWholeWord then needs a regex match that ends
 * at the end of the source, and only then runs CheckCondition over the collected pairs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace Packup.Library {

    public static class RegExtensions {

        public static bool IsMatchWholeWord(this string source, string[] searchPatterns) {
            return IsMatchWholeWord(source, searchPatterns, true);
        }

        /// <summary>
        /// Returns true at the first pattern that matches; a null or empty array yields false.
        /// </summary>
        public static bool IsMatchWholeWord(this string source, string[] searchPatterns, bool ignoreCase) {
            if (searchPatterns == null) {
                return false;
            }

            foreach (string? now in searchPatterns) {
                if (IsMatchWholeWord(source, now, ignoreCase)) {
                    return true;
                }
            }

            return false;
        }

        public static bool IsMatchWholeWord(this string source, string? searchPattern) {
            return IsMatchWholeWord(source, searchPattern, true);
        }

        public static bool IsMatchWholeWord(this string source, string? searchPattern, bool ignoreCase) {
            bool isFirstWord = true;
            RegexOptions regexOptions = RegexOptions.Multiline | RegexOptions.Compiled;
            if (ignoreCase) {
                regexOptions |= RegexOptions.IgnoreCase;
            }
            bool matched = false;
            // Parse must run before the Regex is built, because it replaces searchPattern, through
            // ref, with the regex text; the returned dictionary holds the conditions.
            Dictionary<string, string> condition = Parse(ref searchPattern!);
            Regex regex = new Regex(searchPattern!, regexOptions);


            foreach (Match match in regex.Matches(source)) {

                int end = match.Length + match.Index;
                // A match counts only if it ends exactly at the end of the source, or the source
                // is empty or whitespace; with "*.zip", "a.zip" matches, but in "a.zip.bak" the
                // match ends at 5 of 9 and does not count.
                if(!string.IsNullOrWhiteSpace(source) && end != source.Length) {
                    //非整字
                } else {
                    matched |= isFirstWord;
                }
            }

            // Conditions are checked only after the pattern has matched, and every condition must
            // hold.
            if (matched && condition.Count > 0) {
                matched &= CheckCondition(source, condition);
            }
            return matched;
        }

        private static bool CheckCondition(string source, Dictionary<string, string> condition) {
            bool result = true;
            if (condition == null || condition.Count == 0) {
                return result;
            }

            foreach (KeyValuePair<string, string> item in condition) {
                try {
                    switch (item.Key) {
                        case "DATEREGEX":
                            // The value is a day count; a non-numeric value fails the condition.
                            if (!int.TryParse(item.Value, out int v)) {
                                result = false;
                                break;
                            }

                            // The date is taken from the first match of the regex StringParser
                            // gives for "${DATEREGEX}" and must read as yyyy-MM-dd-HH-mm-ss; with
                            // no match, ParseExact gets an empty string and throws, and the catch
                            // fails the condition.
                            Regex dateReg = new Regex(StringParser.Parse("${DATEREGEX}"));
                            Match dateMatch = dateReg.Match(source);
                            DateTime dt = DateTime.ParseExact(dateMatch.Value, "yyyy-MM-dd-HH-mm-ss", CultureInfo.CurrentCulture);
                            DateTime now = DateTime.Now;
                            TimeSpan ts = now.Subtract(dt);
                            // Passes only when the date is at least v whole days from now in
                            // either direction: with v = 7, a date 3 days old fails and one 10
                            // days old passes.
                            if (Math.Abs(ts.Days) < v) {
                                result = false;
                            }

                            break; ;
                    }
                } catch (Exception) {
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Example: "log_${DATEREGEX:7}.txt" becomes "log_", then the StringParser text for
        /// "${DATEREGEX}", then "\.txt", and the method returns { DATEREGEX: "7" }. Input without
        /// "${" is converted as a whole and yields an empty dictionary.
        /// </summary>
        private static Dictionary<string, string> Parse(ref string input) {
            Dictionary<string, string> result = new Dictionary<string, string>();
            if (input == null) {
                return result;
            }

            int startIndex = 0;
            StringBuilder? stringBuilder = null;

            do {
                try {
                    int curStart = startIndex;
                    startIndex = input.IndexOf("${", startIndex, StringComparison.Ordinal);
                    if (startIndex < 0) {
                        if (stringBuilder == null) {
                            input = ConvertWildcardsToRegex(input);
                            return result;
                        }

                        if (curStart < input.Length) {
                            stringBuilder.Append(GetWildcardsSubstring(input, curStart, input.Length - curStart));
                        }

                        break;
                    }
                    if (stringBuilder == null) {
                        if (startIndex == 0) {
                            stringBuilder = new StringBuilder();
                        } else {
                            // Text before the first "${" is converted to regex and seeds the
                            // builder.
                            stringBuilder = new StringBuilder(GetWildcardsSubstring(input, 0, startIndex), startIndex + 16);
                        }
                    } else {
                        if (startIndex > curStart) {
                            stringBuilder.Append(GetWildcardsSubstring(input, curStart, startIndex - curStart));
                        }
                    }

                    // The closing brace is the last "}" anywhere in the input, not the first one
                    // after startIndex.
                    int endIndex = input.LastIndexOf('}');
                    if (endIndex < 0) {
                        // Without any "}", "${" is copied literally and scanning resumes after it.
                        stringBuilder.Append("${");
                        startIndex += 2;
                    } else {
                        string conditions = input.Substring(startIndex + 2, endIndex - startIndex - 2);
                        string key = conditions;
                        // A colon after the first character splits "KEY:value", and both parts are
                        // trimmed; without one, the whole text serves as both key and value.
                        int maohao = conditions.IndexOf(':');
                        if (maohao > 0) {
                            key = conditions.Substring(0, maohao).Trim();
                            conditions = conditions.Substring(maohao + 1).Trim();
                        }
                        string replaceItem = StringParser.Parse("${" + key + "}");
                        stringBuilder.Append(replaceItem);
                        startIndex = endIndex + 1;
                        result.Add(key, conditions);
                    }


                } catch {
                    // On any exception, the unmodified input is converted as plain wildcards, and
                    // the conditions gathered so far are returned.
                    input = ConvertWildcardsToRegex(input);
                    return result;
                }
            }
            while (startIndex < input.Length);
            input = stringBuilder.ToString();
            return result;
        }

        /// <summary>
        /// 根据查询表达式截取子字符串，并且将查询表达式转为正则表达式
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        private static string GetWildcardsSubstring(string source, int startIndex, int length) {
            // Whitespace-only text is returned as is, without escaping.
            if(string.IsNullOrWhiteSpace(source)) {
                return source;
            }
            if (length < 0) {
                throw new ArgumentOutOfRangeException("length");
            }
            if (startIndex < 0) {
                throw new ArgumentOutOfRangeException("startIndex");
            }
            if (startIndex > source.Length - length) {
                throw new ArgumentOutOfRangeException("length");
            }

            string insideString = source.Substring(startIndex, length);
            return ConvertWildcardsToRegex(insideString);
        }

        /// <summary>
        /// Example: "a?.b*" becomes "a.\.b.*"; every character other than "?" and "*" goes through
        /// Regex.Escape.
        /// </summary>
        private static string ConvertWildcardsToRegex(string searchPattern) {
            if (string.IsNullOrEmpty(searchPattern)) {
                return string.Empty;
            }

            StringBuilder sb = new StringBuilder();
            foreach (char c in searchPattern) {
                switch (c) {
                    case '?':
                        sb.Append(".");
                        break;
                    case '*':
                        sb.Append(".*");
                        break;
                    default:
                        sb.Append(Regex.Escape(c.ToString()));
                        break;
                }
            }

            return sb.ToString();
        }


    }
}
