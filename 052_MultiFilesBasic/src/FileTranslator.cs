using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace MultiFilesBasic
{
    /// <summary>
    /// Turns a label file into the NC program that is run: each label is a MSG"name" line, its
    /// position line (X.. Y.. [R..]) and the M code that applies it. CYC is the XML cycle list
    /// (Cycle elements with Field Name="LabelName|X|Y|R" Value=".."); ANC and NC are text with
    /// MSG"name" lines each followed by the position line. The program is written into dir as
    /// &lt;name&gt;_&lt;MCode&gt;.nc. A file without labels, or no M code, is not translated (false), and the
    /// list then runs the source file itself.
    /// </summary>
    internal static class FileTranslator
    {
        private static readonly Regex Message = new Regex(@"^\s*MSG\s*""(.*)""");
        private static readonly Regex X = new Regex(@"X\s*[-+]?\d");
        private static readonly Regex Y = new Regex(@"Y\s*[-+]?\d");

        /// <summary>
        /// M code that applies one label; shared by every task.
        /// </summary>
        public static string MCode { get; set; } = "M606";

        public static bool CycTranslateToNC(string sourcePath, string dir, out string path)
        {
            path = string.Empty;
            if (string.IsNullOrWhiteSpace(MCode) || !File.Exists(sourcePath))
            {
                return false;
            }
            List<string> lines = new List<string>();
            foreach (XElement cycle in XElement.Load(sourcePath).Elements("Cycle"))
            {
                Dictionary<string, string> fields = cycle.Elements("Field")
                    .Where(p => p.Attribute("Name") != null)
                    .GroupBy(p => p.Attribute("Name").Value)
                    .ToDictionary(p => p.Key, p => (string)p.First().Attribute("Value") ?? string.Empty);
                string name;
                string x;
                string y;
                if (!fields.TryGetValue("LabelName", out name) || !fields.TryGetValue("X", out x) || !fields.TryGetValue("Y", out y))
                {
                    continue;
                }
                string r;
                lines.Add(string.Format("MSG\"{0}\"", name));
                lines.Add(fields.TryGetValue("R", out r) && r != string.Empty ? string.Format("X{0} Y{1} R{2}", x, y, r) : string.Format("X{0} Y{1}", x, y));
                lines.Add(MCode);
            }
            return Write(lines, sourcePath, dir, out path);
        }

        public static bool NcTranslateToNC(FileItem file, string sourcePath, string dir, out string path)
        {
            path = string.Empty;
            if (string.IsNullOrWhiteSpace(MCode) || !File.Exists(sourcePath))
            {
                return false;
            }
            string[] source = File.ReadAllLines(sourcePath, Encoding.Default);
            List<string> lines = new List<string>();
            bool translated = false;
            for (int i = 0; i < source.Length; i++)
            {
                lines.Add(source[i]);
                if (Message.IsMatch(source[i]) && i + 1 < source.Length && X.IsMatch(source[i + 1]) && Y.IsMatch(source[i + 1]))
                {
                    lines.Add(source[++i]);
                    // A label already followed by the M code is left as it is.
                    if (i + 1 < source.Length && source[i + 1].Trim() == MCode)
                    {
                        continue;
                    }
                    lines.Add(MCode);
                    translated = true;
                }
            }
            if (!translated)
            {
                return false;
            }
            Obledex.Phoenix.LogService.Log.Inner(string.Format("多任务,翻译文件,{0},Name={1}", file.Type, file.Name), null);
            return Write(lines, sourcePath, dir, out path);
        }

        private static bool Write(List<string> lines, string sourcePath, string dir, out string path)
        {
            path = string.Empty;
            if (lines.Count == 0)
            {
                return false;
            }
            if (string.IsNullOrEmpty(dir))
            {
                dir = System.IO.Path.GetDirectoryName(sourcePath);
            }
            path = System.IO.Path.Combine(dir, System.IO.Path.GetFileNameWithoutExtension(sourcePath) + "_" + MCode + ".nc").Replace("\\", "/");
            File.WriteAllLines(path, lines, Encoding.Default);
            return true;
        }
    }
}
