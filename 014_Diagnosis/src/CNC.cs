/*
 * Static helpers that resolve address strings through the framework lookup calls and check the
 * addresses that script files use. GS and GetGKeys enumerate the G keys, and GetLuaTableString
 * turns a table in the main Lua state into readable text. PathPhoenixFromFiles scans every script
 * found in the configured directories and the #Tocs resources, pulls each address out of a line
 * with REGEX, and records it as a GInfo with its file, line and read or write use. The GInfo
 * overload of GetErrorKeys then checks those records against the live accessors, expanding
 * OwnerChannel paths per channel, and returns the messages sorted.
 */
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.MotionControl.Channel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;

namespace Diagnosis
{
    public class CNC
    {
        /// <summary>
        /// Matches either the literal Phoenix.G. prefix or "#", then a name starting with a letter,
        /// then any run of ".name", numeric "[n]" or quoted ["name"] segments, then trailing tab,
        /// form-feed or vertical-tab characters that Trim later strips. A space ends a match, so in
        /// "#Ch0.Axes[2].Pos = 5" the match is "#Ch0.Axes[2].Pos".
        /// </summary>
        private const string REGEX = @"(Phoenix\.G\.|\#)([a-zA-Z]+\w*)(\.[a-zA-Z]+(\w*)|\[\d+\]|\[\""[a-zA-Z]+(\w*)\""\])*[\f\v\t]*";
        private const string CHANNELS_PATH = @"#Channels";
        /// <summary>
        /// Placeholder that stands for every channel: with channels named Ch0 and Ch1,
        /// "#OwnerChannel.Pos" is checked as "#Ch0.Pos" and as "#Ch1.Pos".
        /// </summary>
        private const string OWNER_CHANNEL = @"OwnerChannel";
        /// <summary>
        /// Extensions for which CheckPathValid also tests read-only and write-only misuse, compared
        /// ignoring case. ".plc" is scanned by GetZuaFiles but is absent here, so references from
        /// .plc files only get the existence and null checks.
        /// </summary>
        private static readonly string[] zuaExt = new string[] { ".lua", ".target", ".ncprog", ".toc", ".zua" };

        #region Fields
        [Obsolete("已过期，请使用 Prefix_G 代替")]
        public static readonly string Phoenix_Prefix = Phoenix.Prefix_G;
        [Obsolete("已过期，请使用 Brief_Prefix_G 代替")]
        public static readonly string G_Prefix = Phoenix.Brief_Prefix_G;
        public static readonly string Prefix_G = Phoenix.Prefix_G;
        public static readonly string Brief_Prefix_G = Phoenix.Brief_Prefix_G;
        /// <summary>
        /// Prepended to bare G keys by GS and GetGKeys; Prefix_G and Prefix_Sharp are the two
        /// prefixes that mark a line or a path as an address.
        /// </summary>
        public static readonly string Prefix_Sharp = Phoenix.Prefix_Sharp;
        #endregion

        #region =============================寻址===================            
        /// <summary>
        /// 根据寻址获得实例
        /// </summary>
        /// <param name="item">寻址</param>
        /// <returns>实例</returns>
        public static object GetObject(string item)
        {
            // Lookup exceptions are not caught here, so GetErrorKeys and GetStateSnapShort receive
            // them.
            return Phoenix.GetObject(item);
        }

        /// <summary>
        /// 获取当前Phoenix.G继承TopAccessor可以完全访问的内部对象
        /// </summary>
        /// <returns>Phoenix.G内容</returns>
        public static Dictionary<string, object> GS()
        {
            // Keys are stored bare while the lookup uses Prefix_Sharp + key. Only keys whose
            // accessor is a TopAccessor and that resolve are kept, and Add throws if G.GetGKeys
            // yields a key twice.
            Dictionary<string, object> dicObject = new Dictionary<string, object>();
            foreach (string key in G.GetGKeys())
            {
                object cObj;
                if (G.GetAccessor(key) is TopAccessor && Phoenix.TryGetObject(Prefix_Sharp + key, out cObj))
                {
                    dicObject.Add(key, cObj);
                }
            }
            return dicObject;
        }

        /// <summary>
        /// 获取table显示格式
        /// </summary>
        /// <param name="key">要分析的变量</param>
        /// <returns>字符串</returns>
        public static string GetLuaTableString(string key)
        {
            // Reads the global of that name from the main Lua state; a missing global and a
            // non-table value both give null.
            var value = LuaRuntime.MainLua[key];
            if (value == null)
            {
                return null;
            }

            if (!LuaNet.NLua.IsLuaTable(value))
            {
                return null;

            }

            // The serializer source runs on every call, so Get_UserString, serialize_item and
            // serialize_table exist as globals before CallFunction, replacing any globals with
            // those names.
            LuaRuntime.MainLua.DoString(GetFunctionString());
            object[] _obj = LuaRuntime.MainLua.CallFunction("Get_UserString", new object[] { value, key });
            // The first return value carries the text; a null result array becomes an empty string
            // and then null.
            string str = _obj == null ? string.Empty : _obj[0].ToString();
            if (string.IsNullOrEmpty(str))
            {
                return null;
            }

            StringBuilder sb = new StringBuilder(str);
            // Undoes %q escaping for display: a tab escaped as "\9" becomes a real tab, all
            // remaining backslashes are removed, and newlines become CRLF. A field "a<tab>b"
            // written as "a\9b" shows as a, a tab, then b.
            return sb.Replace("\\9", "\t")
                .Replace("\\", "")
                .Replace("\n", "\r\n")
                .ToString();
        }

        /// <summary>
        /// lua函数定义（改编("http://lua-users.org/wiki/TableSerialization")）
        /// </summary>
        /// <returns>函数表达式</returns>
        private static string GetFunctionString()
        {
            // serialize_item writes numbers and booleans with tostring and strings with %q, and
            // returns nil for other types, whose fields are skipped. serialize_table indents
            // 4*(d+1) spaces. It writes the top table as _G["name"]={ and nested tables as
            // ["key"]={ by recursing with d+1, and closes each with "};". For t = {x=1} named
            // "cfg", the output is _G["cfg"]={, then eight spaces and ["x"] = 1, then four spaces
            // and };. Field order follows pairs.
            return
                @"Get_UserString=function(t, k)
                        function serialize_item(o)
	                        if type(o) == ""number"" or  type(o) == ""boolean"" then
		                        return tostring(o)
		                    else
		                        if type(o) ==""string"" then 
		                            return string.format(""%q"", o)
			                    end
			                    return nil
		                    end
	                    end
	
                        function serialize_table(o, n, d)
	                        local indent =""""
		                    for i=0, d  do
		                        indent = indent .. ""    ""
		                    end
		
		                    local s = nil
		                    if d==0 then
			                    s = ""_G["" .. serialize_item(n) .. ""]"" .. ""={  \n""    
		                    else
			                    s = indent .. ""["" .. serialize_item(n) .. ""]"" .. ""={  \n""    
		                    end

		                    local __org = o;
		                    if __org == nil or type(__org) ~= ""table"" then
		                        s = s .. ""}; \n""
			                    return s
		                    end

		                    for k, v in pairs(__org) do
			                    if v ~= nil then
			                        if type(v) == ""table"" then
					                    s=s .. serialize_table(v, k, d+1)
			                        else
			                            local sv = serialize_item(v)
					                    if sv ~= nil then
					                        s =  s .. indent .. ""    "" .. ""["" .. serialize_item(k) .. ""] = "" .. sv .. "",\n""
					                    end
			                            end
			                    end
		                    end
		                    s=s .. indent .. ""}; \n""
		                    return s
	                    end
	                    return serialize_table(t, k, 0)
                    end";
        }
        #endregion
        /// <summary>
        /// 获得StateSnapShort
        /// </summary>
        /// <returns>StateSnapShort代表值</returns>
        public static string GetStateSnapShort()
        {
            // Reads the StateSnapShort member of channel Ch0 only; a null object yields null, and
            // lookup exceptions reach the caller.
            var snapShot = GetObject(Prefix_Sharp + "Ch0.StateSnapShort");
            return snapShot == null ? null : snapShot.ToString();
        }

        #region =============================变量检查===================

        /// <summary>
        /// 获取所有G寻址（按名称排序）
        /// </summary>
        /// <returns>寻址集合</returns>
        public static List<string> GetGKeys()
        {
            List<string> result = new List<string>();
            var list = G.GetGKeys();

            foreach (var item in list.OrderBy(item => item))
            {
                var path = Prefix_Sharp + item;
                result.Add(path);
            }

            return result;
        }

        /// <summary>
        /// A null or missing directory yields an empty array instead of an exception; existing
        /// directories are searched recursively.
        /// </summary>
        private static string[] GetFiles(string path, string format)
        {
            if (Directory.Exists(path))
            {
                return Directory.GetFiles(path, format, SearchOption.AllDirectories);
            }

            return new string[] { };
        }

        private static IEnumerable<string> GetZuaFiles()
        {
            List<string> files = new List<string>();
            string[] formats = new[] { "lua", "target", "ncprog", "toc", "zua", "plc" };

            object cTocs;
            string[] dirs = new string[] {Runtime.Instance.Setting.BootDir,
                    Runtime.Instance.Setting.DefaultConfigDir,
                    Runtime.Instance.Setting.UIDir,
                    Runtime.Instance.Setting.OEMConfigDir,
                    Runtime.Instance.Setting.ActiveConfigDir
                    };

            foreach (var dir in dirs)
            {
                foreach (string format in formats)
                {
                    files.AddRange(GetFiles(dir, "*." + format));
                }
            }

            // If "#Tocs" does not resolve or is not a TocsSite, only the directory files are
            // returned.
            if (Phoenix.TryGetObject("#Tocs", out cTocs))
            {
                TocsSite tocs = cTocs as TocsSite;
                if (tocs != null)
                {
                    foreach (IToc toc in tocs)
                    {
                        foreach (string format in formats)
                        {
                            if (toc.GetResourcesCount(format) == 0)
                            {
                                continue;
                            }

                            foreach (var item in toc.GetResources(format))
                            {
                                // TOC entries are made absolute and skipped when the exact string
                                // is already listed. Directory results are not deduplicated, so a
                                // directory nested inside another listed directory would
                                // contribute its files twice.
                                string pathFull = Path.GetFullPath(item);
                                if (!files.Contains(pathFull))
                                {
                                    files.Add(pathFull);
                                }
                            }
                        }
                    }
                }
            }

            // Sorting fixes the file order, and with it the order in which scan records are
            // produced.
            files.Sort();

            return files.AsEnumerable();
        }
        
        // 从文件读取参考路径
        internal static void PathPhoenixFromFiles(ref List<GInfo> glist, ref int gcount)
        {
            // Each file is read whole, and a read failure ends the scan with its exception. Only
            // lines containing either prefix reach the regex, with 1-based line numbers. gcount is
            // only ever incremented, so it builds on the caller's starting value.
            foreach (string file in GetZuaFiles())
            {
                string[] lines = File.ReadAllLines(file);
                for (int i = 0; i < lines.Length; i++)
                {
                    var line = lines[i];
                    if (line.Contains(Prefix_G) || line.Contains(Prefix_Sharp))
                    {
                        CheckPathPhoenix(line, file, i + 1, ref glist, ref gcount);
                    }
                }
            }

            // OrderBy is stable, so records sharing a path keep their scan order: by file path,
            // then by line. glist is reassigned here, which is why it is passed by ref.
            glist = glist.OrderBy(g => g.Path).ToList();
        }

        // 根据行文本解析数组文本
        private static void CheckPathPhoenix(string line, string file, int lineIndex, ref List<GInfo> glist, ref int gcount)
        {
            if (string.IsNullOrWhiteSpace(line))
            {
                return;
            }

            string[] sArray = null;

            try
            {
                // 匹配正确的领域路径
                MatchCollection mArray = Regex.Matches(line, REGEX);
                // Reading Count forces the full match. Any exception while matching drops every
                // address on that line.
                sArray = new string[mArray.Count];
                for (int i = 0; i < mArray.Count; i++)
                {
                    sArray[i] = mArray[i].Value.Trim();
                }
            }
            catch
            {
                return;
            }

            foreach (string s in sArray)
            {
                if (string.IsNullOrWhiteSpace(s))
                {
                    continue;
                }

                // A match counts as commented out when the first "--" on the line comes before it.
                // Both positions are first occurrences, so in "x = 1 -- #A.B" the address is
                // skipped, and a repeated address is judged by where it first appears.
                int indexGPrefix = line.IndexOf(s);
                int indexComments = line.IndexOf(@"--");
                if (indexComments != -1 && indexComments < indexGPrefix) // 说明是注释
                {
                    continue;
                }

                GInfo gInfo = new GInfo()
                {
                    Path = s,
                    FilePath = file,
                    Line = lineIndex
                };

                try
                {
                    // Read means the path directly follows a single "="; write means it directly
                    // precedes "=" that is not followed by another "=". Read wins when both hold.
                    // "v = #A.B" is Read, "#A.B = 1" is Write, and "if #A.B == 1" is None because
                    // "==" satisfies neither pattern.
                    var isRead = Regex.IsMatch(line, @"[^=]=\s*" + s.Replace(".", @"\."));
                    var isWrite = Regex.IsMatch(line, s.Replace(".", @"\.") + @"\s*=[^=]");

                    if (isRead)
                    {
                        gInfo.UsageType = UsageType.Read;
                    }
                    else if (isWrite)
                    {
                        gInfo.UsageType = UsageType.Write;
                    }
                    else
                    {
                        gInfo.UsageType = UsageType.None;
                    }
                }
                catch { }

                gcount++;

                glist.Add(gInfo);
            }
        }

        // 获取无效的路径
        public static List<string> GetErrorKeys(List<string> list)
        {
            // Returns messages in input order. A prefixed item is reported as invalid when it has
            // no accessor, and as null when its accessor is readable but the value is null;
            // write-only accessors are not read. An unprefixed item is reported only when
            // GetObject returns null. Null or empty entries are skipped.
            List<string> errorKeys = new List<string>();
            if (list.Count == 0)
            {
                return errorKeys;
            }

            foreach (string item in list)
            {
                if (string.IsNullOrEmpty(item))
                {
                    continue;
                }

                try
                {
                    if (item.StartsWith(Prefix_G) || item.StartsWith(Prefix_Sharp))
                    {
                        var accessor = Phoenix.GetAccessor(item);
                        if (accessor == null)
                        {
                            errorKeys.Add("无效寻址: " + item);
                        }
                        else if (accessor.CanRead && GetObject(item) == null)
                        {
                            errorKeys.Add("null: " + item);
                        }
                    }
                    else if (GetObject(item) == null)
                    {
                        errorKeys.Add("null: " + item);
                    }
                }
                catch (GetForbidException) { }
                catch (Exception ex)
                {
                    // GetForbidException is swallowed above, so forbidden reads produce no
                    // message; any other exception is reported with its message.
                    errorKeys.Add(item + ": " + ex.Message);
                }
            }

            return errorKeys;
        }

        internal static List<string> GetErrorKeys(List<GInfo> list)
        {
            List<string> errorKeys = new List<string>();
            if (list.Count == 0)
            {
                return errorKeys;
            }

            object cChannels;
            // Channels are resolved once per call. If the lookup does not yield a Channels object,
            // OwnerChannel paths fall through to the literal check below.
            Phoenix.TryGetObject(CHANNELS_PATH, out cChannels);

            foreach (GInfo item in list)
            {
                string path = item.Path;
                if (string.IsNullOrEmpty(path))
                {
                    continue;
                }
                // 将这个寻址下的所有通道都列出来，走一遍流程
                if (path.Contains(OWNER_CHANNEL))
                {
                    Channels channels = cChannels as Channels;
                    if (channels != null)
                    {
                        // Each channel yields its own message. Once channels exist, the
                        // placeholder path itself is never checked.
                        for (int index = 0; index < channels.Count; index++)
                        {
                            string msg;
                            if (!CheckOwnerChannel(item, channels[index], out msg))
                            {
                                errorKeys.Add(msg);
                            }
                        }
                        continue;
                    }
                }

                string errorMsg;
                if (!CheckPathValid(item, out errorMsg))
                {
                    errorKeys.Add(errorMsg);
                }
            }

            // Sorted as whole strings, so messages group by their leading text and then by path.
            errorKeys.Sort();

            return errorKeys;
        }

        /// <summary>
        /// A null record or channel counts as valid with an empty message. Every occurrence of the
        /// placeholder is replaced by the channel name, while the record's file and line stay in
        /// the message.
        /// </summary>
        private static bool CheckOwnerChannel(GInfo gInfo, Channel channel, out string errorMsg)
        {
            errorMsg = string.Empty;
            if (gInfo == null || channel == null)
            {
                return true;
            }
            var currentPath = gInfo.Path.Replace(OWNER_CHANNEL, channel.Name);
            return CheckPathValid(gInfo, out errorMsg, currentPath);
        }

        /// <summary>
        /// An empty or whitespace path falls back to gInfo.Path, which lets CheckOwnerChannel pass
        /// its substituted path instead. Prefixed paths are checked in order: accessor exists, no
        /// write to a read-only accessor, no read from a write-only one, then a non-null value. The
        /// middle two checks apply only to zuaExt files, and a failed GetMemberValue counts as
        /// null. An unprefixed path is flagged only when it resolves to null, so one that fails to
        /// resolve is not reported.
        /// </summary>
        private static bool CheckPathValid(GInfo gInfo, out string errorMsg, string path = "")
        {
            bool valid = true;
            errorMsg = string.Empty;

            if (gInfo == null)
            {
                return true;
            }

            if (string.IsNullOrWhiteSpace(path))
            {
                path = gInfo.Path;
            }

            try
            {
                if (path.StartsWith(Prefix_G) || path.StartsWith(Prefix_Sharp))
                {
                    var fileExt = Path.GetExtension(gInfo.FilePath);
                    // GetExtension includes the dot, which matches entries such as ".lua"; a file
                    // without an extension gives an empty string and no type checks.
                    bool supportTypeCheck = zuaExt.FirstOrDefault(ext => ext.Equals(fileExt, StringComparison.OrdinalIgnoreCase)) != null;

                    MemberAccessor ma;
                    if (!Phoenix.TryGetAccessor(path, out ma))
                    {
                        errorMsg = String.Format("无效寻址: {0} @line: {1} file: {2}", path, gInfo.Line, gInfo.FilePath);
                        valid = false;
                    }
                    else if (supportTypeCheck && !ma.CanWrite && gInfo.UsageType == UsageType.Write)
                    {
                        errorMsg = String.Format("只读寻址无法赋值: {0} @line: {1} file: {2}", path, gInfo.Line, gInfo.FilePath);
                        valid = false;
                    }
                    else if (supportTypeCheck && !ma.CanRead && gInfo.UsageType == UsageType.Read)
                    {
                        errorMsg = String.Format("只写寻址无法读取: {0} @line: {1} file: {2}", path, gInfo.Line, gInfo.FilePath);
                        valid = false;
                    }
                    else
                    {
                        object getResult;
                        if (ma.CanRead && (!ma.GetMemberValue(out getResult) || getResult == null))
                        {
                            errorMsg = String.Format("null: {0} @line: {1} file: {2}", path, gInfo.Line, gInfo.FilePath);
                            valid = false;
                        }
                    }
                }
                else
                {
                    object tmpObject;
                    if (Phoenix.TryGetObject(path, out tmpObject) && tmpObject == null)
                    {
                        errorMsg = String.Format("null: {0} @line: {1} file: {2}", path, gInfo.Line, gInfo.FilePath);
                        valid = false;
                    }
                }


            }
            catch (Exception ex)
            {
                errorMsg = string.Format("{0}: {1} @line: {2} file: {3}", path, ex.Message, gInfo.Line, gInfo.FilePath);
            }
            return valid;
        }
        #endregion =============================变量检查===================
    }
}
