/*
 * Builds a sorted list of display strings for the M codes bound to port or action functions. The
 * constructor reads lines of the form "NC.M<n> = <call>" from MCodeBindings.ncprog in the default,
 * OEM and active config directories. Each later file overrides the earlier ones code by code.
 * MCodeDescs turns that map into strings such as "M8/<description>" on first use. Descriptions
 * come from MFunctionDescriptions.xml in the default config directory, which is also loaded lazily
 * and only once. Nothing is rebuilt after the first read.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Text.RegularExpressions;
using System.IO;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.Localization;
using System.Xml;
using System.Collections.ObjectModel;

namespace UISource
{
    public class MCodeDescription
    {
        /// <summary>
        /// Built once by the MCodeDescs getter.
        /// </summary>
        private ObservableCollection<string> mCodeDescs;
        private Dictionary<string, string> _dicFunctionToDesc;
        /// <summary>
        /// Maps M code number to the first whitespace-free token after the equals sign, e.g. 8 to
        /// PortOpen("Spindle").
        /// </summary>
        private Dictionary<int, string> DicMCodeToFunction;

        private const string BindingFileName = "MCodeBindings.ncprog";

        public MCodeDescription()
        {

            //合并配置文件中的m代码
            Dictionary<int, string> dicMCodeToFunction = GetMCodeToFunction(Path.Combine(Runtime.Instance.Setting.DefaultConfigDir, BindingFileName));
            // OEM entries replace default ones, and active entries replace both. For example,
            // default M8=A with active M8=B leaves M8=B. A missing file yields an empty map and
            // changes nothing.
            dicMCodeToFunction = CoverMergeDictionary(dicMCodeToFunction, GetMCodeToFunction(Path.Combine(Runtime.Instance.Setting.OEMConfigDir, BindingFileName)));
            dicMCodeToFunction = CoverMergeDictionary(dicMCodeToFunction, GetMCodeToFunction(Path.Combine(Runtime.Instance.Setting.ActiveConfigDir, BindingFileName)));
            DicMCodeToFunction = dicMCodeToFunction;
        }

        public ObservableCollection<string> MCodeDescs
        {
            get
            {
                // The collection is filled only on the first read. Later reads return the same
                // instance without rereading any file.
                if (mCodeDescs == null)
                {
                    mCodeDescs = new ObservableCollection<string>();
                    GetMCodeToDescription();
                }
                return mCodeDescs;
            }
        }

        private Dictionary<string, string> DicFunctionToDesc
        {
            get
            {
                if (_dicFunctionToDesc == null)
                {
                    _dicFunctionToDesc = new Dictionary<string, string>();
                    var filepath = Path.Combine(Runtime.Instance.Setting.DefaultConfigDir, "MFunctionDescriptions.xml");
                    //读取描述文件
                    if (File.Exists(filepath))
                    {
                        XmlDocument doc = new XmlDocument();
                        // With no resolver, the document load does not fetch external DTDs or
                        // entities.
                        doc.XmlResolver = null;
                        doc.Load(filepath);
                        foreach (XmlNode node in doc["Functions"].ChildNodes)
                        {
                            // Only Action and Port elements count, and both Path and Desc must be
                            // non-empty. Desc goes through StringParser.Parse, and a repeated Path
                            // keeps the last description.
                            if (node.Name == "Action" || node.Name == "Port")
                            {
                                string path = node.Attributes["Path"]?.Value;
                                string desc = StringParser.Parse(node.Attributes["Desc"]?.Value);
                                if (!string.IsNullOrEmpty(path) && !string.IsNullOrEmpty(desc))
                                {
                                    _dicFunctionToDesc[path] = desc;
                                }
                            }
                        }
                    }
                }
                return _dicFunctionToDesc;
            }
        }


        private void GetMCodeToDescription()
        {
            mCodeDescs.Clear();
            // Codes bound to "nil" are skipped, and the rest are listed in ascending M number.
            foreach (var pair in DicMCodeToFunction.Where(p => p.Value != "nil").OrderBy(p => p.Key))
            {
                int key = pair.Key;
                // Captures a call name and its quoted argument. For example, PortOpen("Spindle")
                // gives methodName PortOpen and path Spindle, and text without a quoted argument
                // is skipped.
                var m = Regex.Match(pair.Value, @"\b(\S+)\(\s*""(\S+)""\s*\)", RegexOptions.None);
                if (m.Success)
                {
                    string methodName = m.Groups[1].Captures[0].Value;
                    string path = m.Groups[2].Captures[0].Value;
                    // Falls back to the raw path when no description exists, e.g. "M8/Spindle".
                    string desc = string.Format("M{0}/{1}", key, DicFunctionToDesc.ContainsKey(path) ? DicFunctionToDesc[path] : path);
                    if (methodName == "PortOpen")
                    {
                        // Port entries are listed only when Phoenix.GetObject finds an object for
                        // the path. Action entries are always listed, and other call names are
                        // dropped.
                        if (Phoenix.GetObject(path) != null)
                        {
                            mCodeDescs.Add(desc + Localizer.LS("CutterMachine.MCodeDescpritons.Open", "开"));
                        }
                    }
                    else if (methodName == "PortClose")
                    {
                        if (Phoenix.GetObject(path) != null)
                        {
                            mCodeDescs.Add(desc + Localizer.LS("CutterMachine.MCodeDescpritons.Close", "关"));
                        }
                    }
                    else if (methodName == "Action")
                    {
                        mCodeDescs.Add(desc);
                    }
                }
            }
        }

        /// <summary>
        /// 从文件中读取M代码与功能名称
        /// </summary>
        private Dictionary<int, string> GetMCodeToFunction(string path)
        {
            Dictionary<int, string> res = new Dictionary<int, string>();
            if (!File.Exists(path))
            {
                return res;
            }
            foreach (var line in File.ReadAllLines(path).ToList())
            {
                // Only lines that start with NC, followed by any single character and then M,
                // match. The value is the first token without whitespace after the equals sign.
                var m = Regex.Match(line, @"^NC.M(\d+)\s*=\s*(\S+)", RegexOptions.None);
                if (m.Success)
                {
                    int key = int.Parse(m.Groups[1].Captures[0].Value);
                    string func = m.Groups[2].Captures[0].Value;
                    // If a code appears twice in one file, the later line wins.
                    res[key] = func;
                }
            }
            return res;
        }

        /// <summary>
        /// Returns a new dictionary: a copy of first overlaid by every entry of second. A null
        /// first counts as empty, and neither input is changed.
        /// </summary>
        private Dictionary<int, string> CoverMergeDictionary(Dictionary<int, string> first, Dictionary<int, string> second)
        {
            Dictionary<int, string> Res;
            if (first != null)
                Res = new Dictionary<int, string>(first);
            else
                Res = new Dictionary<int, string>();
            foreach (var item in second)
            {
                Res[item.Key] = item.Value;
            }
            return Res;
        }
    }
}
