/*
 * Helpers that read XML files whose data sits under a WHCAM_XML root and that check whether a
 * panel id appears in several file layouts. Each method is static and independent: it loads or
 * reads its file afresh on every call, and no state is shared between calls. The panel checks read
 * the whole file as text in the system default encoding and do not parse it as XML. They escape
 * regex metacharacters in the id and require two patterns to match, a plain attribute match and a
 * structural one. Any exception is logged and turns into false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using Obledex.Phoenix.LogService;
using System.IO;

namespace netCore
{
    public class XmlHelper
    {
        public static XmlNodeList GetXmlNodeList(string filePath)
        {
            XmlDocument xmldocument = new XmlDocument();
            if (FileHelper.IsExistFile(filePath))
            {
                // Load is outside any try, so a file that exists but is not well-formed XML throws
                // to the caller instead of yielding an empty list.
                xmldocument.Load(filePath);          
            }
            // A missing file leaves the document empty, and so does a file without a WHCAM_XML
            // root. Either way SelectSingleNode returns null, and an empty list is then
            // returned.
            XmlNode xn = xmldocument.SelectSingleNode("WHCAM_XML");//读取WHCAM_XML节点的所有子节点
            // The empty list comes from a fresh, empty XmlDocument, so callers can always iterate
            // the result without a null check.
            return xn == null ? new XmlDocument().ChildNodes : xn.ChildNodes;
        }

        public static XmlNodeList FindXmlNodes(string filePath,string nodeName)
        {
            XmlDocument xmldocument = new XmlDocument();
            if (FileHelper.IsExistFile(filePath))
            {
                xmldocument.Load(filePath);
            }
            XmlNode root = xmldocument.SelectSingleNode("WHCAM_XML");
            // nodeName is evaluated as XPath relative to the WHCAM_XML element, so "Item" finds
            // only its direct Item children. A missing file or root gives an empty list, not null.
            return root == null ? new XmlDocument().ChildNodes : root.SelectNodes(nodeName);//读取WHCAM_XML节点下的所有子节点
        }

        public static XmlNode FindSingleXmlNode(string filePath, string nodeName)
        {
            XmlDocument xmldocument = new XmlDocument();
            if (FileHelper.IsExistFile(filePath))
            {
                xmldocument.Load(filePath);
            }
            // Unlike FindXmlNodes, the XPath runs from the document itself, so nodeName must
            // include the root. For example, use "WHCAM_XML/Item", not "Item". It returns null
            // when nothing matches or the file is absent.
            return xmldocument.SelectSingleNode(nodeName);
        }

        public static string[] ParseXmlLocalizerStrToArr(string msg)
        {
            List<string> strList = new List<string>();
            // pre stops at the first colon, key at the first comma, and val at the first closing
            // brace. For "x ${a:b:c,d}" this gives pre "a", key "b:c" and val "d".
            Regex r = new Regex(@"\$\{(?'pre'[^:]+):(?'key'[^,]+),(?'val'[^}]+)\}", RegexOptions.IgnoreCase);
            // Only the first match is used. Later placeholders in msg are ignored.
            Match m = r.Match(msg);
            if (m.Success)
            {
                strList.Add("${");
                strList.Add(m.Groups["pre"].Value);
                strList.Add(":");
                strList.Add(m.Groups["key"].Value);
                strList.Add(",");
                strList.Add(m.Groups["val"].Value);
                strList.Add("}");
            }
            return strList.ToArray();
        }

        public static bool YiMuExistsPanel(string filepath, string panelId)
        {
            try
            {
                // There is no existence check here. A missing file throws, is caught below, is
                // logged, and gives false.
                string content = System.IO.File.ReadAllText(filepath, Encoding.Default);

                List<string> strList = new List<string>();
                string newpanelid = panelId;
                // Each Replace puts a backslash before one metacharacter so the id matches
                // literally inside the patterns. For example, "A.1(2)" becomes "A\.1\(2\)".
                newpanelid = Regex.Replace(newpanelid, @"\*", @"\*");
                newpanelid = Regex.Replace(newpanelid, @"\[", @"\[");
                newpanelid = Regex.Replace(newpanelid, @"\]", @"\]");
                newpanelid = Regex.Replace(newpanelid, @"\$", @"\$");
                newpanelid = Regex.Replace(newpanelid, @"\(", @"\(");
                newpanelid = Regex.Replace(newpanelid, @"\)", @"\)");
                newpanelid = Regex.Replace(newpanelid, @"\.", @"\.");
                newpanelid = Regex.Replace(newpanelid, @"\+", @"\+");
                newpanelid = Regex.Replace(newpanelid, @"\?", @"\?");
                newpanelid = Regex.Replace(newpanelid, @"\/", @"\/");
                newpanelid = Regex.Replace(newpanelid, @"\^", @"\^");
                newpanelid = Regex.Replace(newpanelid, @"\{", @"\{");
                newpanelid = Regex.Replace(newpanelid, @"\|", @"\|");
                newpanelid = Regex.Replace(newpanelid, @"\}", @"\}");
                string regstr1 = "newnumbercode=\"" + newpanelid + "\"";
                // The pattern is anchored with ^ and has no Multiline option, so the text must
                // start directly with "<patchs". It must then contain patch, plates and plate in
                // that order before the id, and end at "</patchs>".
                string regstr2 = "^<patchs[\\s\\S]*<patch[\\s\\S]*<plates[\\s\\S]*<plate[\\s\\S]*newnumbercode=\""+ newpanelid + "\""+ "[\\s\\S]*</plates>[\\s\\S]*</patchs>$";
                // The short pattern runs first, and && short-circuits, so the long backtracking
                // pattern runs only on files that contain the id at all.
                bool bb = Regex.IsMatch(content, regstr1) && Regex.IsMatch(content, regstr2);
                if (bb)
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                // The warning records the id, the path and the exception message. Callers only see
                // false.
                Log.Warning("Error:" + panelId + "\r\n" + filepath + "\r\n" + ex.Message);
            }
            return false;
        }

        public static bool ObledexXmlExistsPanel(string filepath, string panelId,bool nameFirst=false)
        {
            try
            {
                if (!File.Exists(filepath))
                {
                    return false;
                }
                // With nameFirst set, a file named exactly after the id is accepted without
                // reading it. The test is a case-sensitive substring match on the raw, unescaped
                // id.
                if (nameFirst&&filepath.Contains("\\" + panelId + ".xml"))
                {
                    return true;
                }
                string content = System.IO.File.ReadAllText(filepath, Encoding.Default);

                List<string> strList = new List<string>();
                string newpanelid = panelId;
                newpanelid = Regex.Replace(newpanelid, @"\*", @"\*");
                newpanelid = Regex.Replace(newpanelid, @"\[", @"\[");
                newpanelid = Regex.Replace(newpanelid, @"\]", @"\]");
                newpanelid = Regex.Replace(newpanelid, @"\$", @"\$");
                newpanelid = Regex.Replace(newpanelid, @"\(", @"\(");
                newpanelid = Regex.Replace(newpanelid, @"\)", @"\)");
                newpanelid = Regex.Replace(newpanelid, @"\.", @"\.");
                newpanelid = Regex.Replace(newpanelid, @"\+", @"\+");
                newpanelid = Regex.Replace(newpanelid, @"\?", @"\?");
                newpanelid = Regex.Replace(newpanelid, @"\/", @"\/");
                newpanelid = Regex.Replace(newpanelid, @"\^", @"\^");
                newpanelid = Regex.Replace(newpanelid, @"\{", @"\{");
                newpanelid = Regex.Replace(newpanelid, @"\|", @"\|");
                newpanelid = Regex.Replace(newpanelid, @"\}", @"\}");
                string regstr1 = "<Panel Id=\"" + newpanelid + "\"";
                // Needs <Root Name="OBLEDEX"> followed in order by Cabinets, Cabinet, Panels and
                // the Panel, and the file must end at "</Root>".
                string regstr2 = "^[\\s\\S]*<Root Name=\"OBLEDEX\"[\\s\\S]*<Cabinets[\\s\\S]*<Cabinet[\\s\\S]*<Panels[\\s\\S]*<Panel Id=\"" + newpanelid + "\"" + "[\\s\\S]*</Panels>[\\s\\S]*</Root>$";
                bool bb = Regex.IsMatch(content, regstr1) && Regex.IsMatch(content, regstr2);
                if (bb)
                {
                    return true;
                }
                else
                {
                    // Without nameFirst, the file name is a fallback, checked only after the
                    // content patterns fail.
                    if (!nameFirst && filepath.Contains("\\" + panelId + ".xml"))
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Warning("Error:" + panelId + "\r\n" + filepath + "\r\n" + ex.Message);
            }
            return false;
        }

        public static bool SVJXmlExistsPanel(string filepath, string panelId, bool nameFirst = false)
        {
            try
            {
                if (!File.Exists(filepath))
                {
                    return false;
                }
                if (nameFirst && filepath.Contains("\\" + panelId + ".xml"))
                {
                    return true;
                }
                string content = System.IO.File.ReadAllText(filepath, Encoding.Default);

                List<string> strList = new List<string>();
                string newpanelid = panelId;
                newpanelid = Regex.Replace(newpanelid, @"\*", @"\*");
                newpanelid = Regex.Replace(newpanelid, @"\[", @"\[");
                newpanelid = Regex.Replace(newpanelid, @"\]", @"\]");
                newpanelid = Regex.Replace(newpanelid, @"\$", @"\$");
                newpanelid = Regex.Replace(newpanelid, @"\(", @"\(");
                newpanelid = Regex.Replace(newpanelid, @"\)", @"\)");
                newpanelid = Regex.Replace(newpanelid, @"\.", @"\.");
                newpanelid = Regex.Replace(newpanelid, @"\+", @"\+");
                newpanelid = Regex.Replace(newpanelid, @"\?", @"\?");
                newpanelid = Regex.Replace(newpanelid, @"\/", @"\/");
                newpanelid = Regex.Replace(newpanelid, @"\^", @"\^");
                newpanelid = Regex.Replace(newpanelid, @"\{", @"\{");
                newpanelid = Regex.Replace(newpanelid, @"\|", @"\|");
                newpanelid = Regex.Replace(newpanelid, @"\}", @"\}");
                // The leading space keeps attributes that merely end in "ID", such as PanelID,
                // from matching.
                string regstr1 = " ID=\"" + newpanelid + "\"";
                // [^\>]* keeps the ID inside the same Panel start tag. The pattern has no $
                // anchor, so text may follow "</Root>".
                string regstr2 = "^[\\s\\S]*<Root[\\s\\S]*<Cabinet[\\s\\S]*<Panels[\\s\\S]*<Panel[^\\>]* ID=\"" + newpanelid + "\"" + "[\\s\\S]*</Panels>[\\s\\S]*</Root>";
                bool bb = Regex.IsMatch(content, regstr1) && Regex.IsMatch(content, regstr2);
                if (bb)
                {
                    return true;
                }
                else
                {
                    if (!nameFirst && filepath.Contains("\\" + panelId + ".xml"))
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Warning("Error:" + panelId + "\r\n" + filepath + "\r\n" + ex.Message);
            }
            return false;
        }

        /// <summary>
        /// The caller supplies both patterns, which are used unchanged, so any escaping of the id
        /// must already be in regstr1 and regstr2. The nameFirst handling and the file-name
        /// fallback match those of the fixed-layout checks above.
        /// </summary>
        public static bool GeneralXmlExistsPanel(string filepath, string panelId, string regstr1,string regstr2, bool nameFirst = false)
        {
            try
            {
                if (!File.Exists(filepath))
                {
                    return false;
                }
                if (nameFirst && filepath.Contains("\\" + panelId + ".xml"))
                {
                    return true;
                }
                string content = System.IO.File.ReadAllText(filepath, Encoding.Default);

                string newpanelid = panelId;
                newpanelid = Regex.Replace(newpanelid, @"\*", @"\*");
                newpanelid = Regex.Replace(newpanelid, @"\[", @"\[");
                newpanelid = Regex.Replace(newpanelid, @"\]", @"\]");
                newpanelid = Regex.Replace(newpanelid, @"\$", @"\$");
                newpanelid = Regex.Replace(newpanelid, @"\(", @"\(");
                newpanelid = Regex.Replace(newpanelid, @"\)", @"\)");
                newpanelid = Regex.Replace(newpanelid, @"\.", @"\.");
                newpanelid = Regex.Replace(newpanelid, @"\+", @"\+");
                newpanelid = Regex.Replace(newpanelid, @"\?", @"\?");
                newpanelid = Regex.Replace(newpanelid, @"\/", @"\/");
                newpanelid = Regex.Replace(newpanelid, @"\^", @"\^");
                newpanelid = Regex.Replace(newpanelid, @"\{", @"\{");
                newpanelid = Regex.Replace(newpanelid, @"\|", @"\|");
                newpanelid = Regex.Replace(newpanelid, @"\}", @"\}");
                // Both caller patterns must match the whole file text. The short-circuit means
                // regstr2 is only tried when regstr1 matches.
                bool bb = Regex.IsMatch(content, regstr1) && Regex.IsMatch(content, regstr2);
                if (bb)
                {
                    return true;
                }
                else
                {
                    if (!nameFirst && filepath.Contains("\\" + panelId + ".xml"))
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures, including invalid caller patterns, are logged with the id and path and
                // reported as false.
                Log.Warning("Error:" + panelId + "\r\n" + filepath + "\r\n" + ex.Message);
            }
            return false;
        }
    }
}
