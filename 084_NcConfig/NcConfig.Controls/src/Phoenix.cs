using System;
using System.IO;
using System.Xml.Linq;

namespace NcConfig
{
    /// <summary>
    /// NcConfig's view of the machine program: the configuration directories named by
    /// &lt;BaseDirectory&gt;\Bootstrapper.cfg (relative entries are taken from the Bin directory) and one Lua
    /// state for reading and editing the Lua configuration files (Tocs.lua, CNC_User ...).
    /// </summary>
    public class Phoenix : LuaNet.NLua
    {
        public const string BootstrapperFileName = "Bootstrapper.cfg";

        static Phoenix instance;
        static readonly object sync = new object();

        public static string Prefix_G
        {
            get { return "Phoenix.G."; }
        }

        public static string Prefix_Sharp
        {
            get { return "#"; }
        }

        public static Phoenix Instance
        {
            get
            {
                lock (sync)
                {
                    if (instance == null)
                        instance = new Phoenix(ConfigManager.BaseDirectory);
                    return instance;
                }
            }
        }

        /// <summary>Reads the directories again (after Bootstrapper.cfg or ConfigManager.BaseDirectory changed); a new Lua state.</summary>
        public static void Reload()
        {
            lock (sync)
            {
                instance?.Dispose();
                instance = null;
            }
        }

        Phoenix(string bootDir)
        {
            BootDir = Path.GetFullPath(bootDir);
            var file = Path.Combine(BootDir, BootstrapperFileName);
            var root = File.Exists(file) ? XElement.Load(file) : new XElement("Bootstrapper");
            ActiveConfigDir = Dir(root, "ActiveConfigDir", (string)root.Element("ConfigDir") ?? @"..\ActiveConfig");
            OEMConfigDir = Dir(root, "OEMConfigDir", @"..\OEMConfig");
            DefaultConfigDir = Dir(root, "DefaultConfigDir", (string)root.Element("ConfigDir") ?? @"..\DefaultConfig");
            UIDir = Dir(root, "UIDir", @"..\UI");
            TocsDir = Dir(root, "TocsDir", "Tocs");
            MachineDir = Dir(root, "MachineDir", Path.Combine(ActiveConfigDir, "Machine"));
            PmtDir = Dir(root, "PmtDir", Path.Combine(ActiveConfigDir, "Pmts"));
            AssetsDir = Dir(root, "AssetsDir", @"..\Assets");
            InstallDir = Path.GetDirectoryName(BootDir.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
            AppName = ((string)root.Element("AppName") ?? "NcStudio").Trim();
        }

        public string BootDir { get; private set; }
        public string ActiveConfigDir { get; private set; }
        public string OEMConfigDir { get; private set; }
        public string DefaultConfigDir { get; private set; }
        public string UIDir { get; private set; }
        public string TocsDir { get; private set; }
        public string MachineDir { get; private set; }
        public string PmtDir { get; private set; }
        public string AssetsDir { get; private set; }

        /// <summary>The installation folder (the parent of the Bin directory).</summary>
        public string InstallDir { get; private set; }

        /// <summary>The machine program's name (its exe without extension).</summary>
        public string AppName { get; private set; }

        // ---- The machine program's Lua dialect (inserted for Machine: Tocs.lua, CNC.lua, CNC_Append.lua and the
        // components page's Lua are written in it). "#Path" names the object Phoenix.G.Path, list constructors count
        // from 0 ({a, b} is {[0] = a, [1] = b}), getlength(t) is the length of such a list, ipairs and
        // table.insert/remove work on it; Phoenix.G.Setting holds the directories (each ending with a separator).
        // DoFile/DoString of this state hand such text on as plain Lua.

        bool dialectReady;

        public new object[] DoFile(string fileName)
        {
            EnsureDialect();
            return base.DoString(ToPlainLua(File.ReadAllText(fileName)), "@" + fileName);
        }

        public new object[] DoString(string chunk)
        {
            EnsureDialect();
            return base.DoString(ToPlainLua(chunk));
        }

        void EnsureDialect()
        {
            if (dialectReady)
                return;
            dialectReady = true;
            var setting = new System.Text.StringBuilder("Phoenix = Phoenix or {}\nPhoenix.G = Phoenix.G or {}\nPhoenix.G.Setting = Phoenix.G.Setting or {}\n");
            foreach (var entry in new[] {
                new[] { "BootDir", BootDir }, new[] { "ActiveConfigDir", ActiveConfigDir }, new[] { "OEMConfigDir", OEMConfigDir },
                new[] { "DefaultConfigDir", DefaultConfigDir }, new[] { "UIDir", UIDir }, new[] { "TocsDir", TocsDir },
                new[] { "MachineDir", MachineDir }, new[] { "PmtDir", PmtDir }, new[] { "AssetsDir", AssetsDir } })
            {
                var dir = ConfigManager.WithSeparator(entry[1]).Replace("\\", "\\\\").Replace("'", "\\'");
                setting.Append("Phoenix.G.Setting.").Append(entry[0]).Append(" = '").Append(dir).Append("'\n");
            }
            base.DoString(setting.ToString());
            base.DoString(@"
getlength = function(t)
    local n = #t
    if rawget(t, 0) ~= nil then n = n + 1 end
    return n
end
ipairs = function(t)
    local i = (rawget(t, 0) ~= nil) and -1 or 0
    return function()
        i = i + 1
        local v = t[i]
        if v ~= nil then return i, v end
    end, t, nil
end
local insert, remove = table.insert, table.remove
table.insert = function(t, ...)
    if select('#', ...) == 1 then
        if rawget(t, 0) == nil and #t == 0 then t[0] = ... return end
        return insert(t, ...)
    end
    local pos, v = ...
    if pos == 0 then
        for i = getlength(t) - 1, 0, -1 do t[i + 1] = t[i] end
        t[0] = v
        return
    end
    return insert(t, pos, v)
end
table.remove = function(t, pos)
    if pos == 0 and rawget(t, 0) ~= nil then
        local v, n = t[0], getlength(t)
        for i = 0, n - 2 do t[i] = t[i + 1] end
        t[n - 1] = nil
        return v
    end
    if pos == nil then
        local n = getlength(t)
        if n == 0 then return nil end
        local v = t[n - 1]
        t[n - 1] = nil
        return v
    end
    return remove(t, pos)
end
");
        }

        /// <summary>The dialect text as plain Lua: "#Name" becomes "Phoenix.G.Name" and the positional fields of table
        /// constructors get explicit keys from 0; strings and comments are left as they are.</summary>
        public static string ToPlainLua(string source)
        {
            var sb = new System.Text.StringBuilder(source.Length + 64);
            var frames = new System.Collections.Generic.Stack<int[]>(); // [kind, next positional key]
            bool fieldStart = false;
            int i = 0, n = source.Length;
            while (i < n)
            {
                char c = source[i];
                char next = i + 1 < n ? source[i + 1] : '\0';
                int level;
                if (c == '-' && next == '-')
                {
                    int end;
                    if (i + 2 < n && source[i + 2] == '[' && LongBracket(source, i + 2, out level))
                        end = LongBracketEnd(source, i + 2, level);
                    else
                    {
                        end = source.IndexOf('\n', i);
                        end = end < 0 ? n : end;
                    }
                    sb.Append(source, i, end - i);
                    i = end;
                    continue;
                }
                if (char.IsWhiteSpace(c))
                {
                    sb.Append(c);
                    i++;
                    continue;
                }
                if (fieldStart)
                {
                    fieldStart = false;
                    bool keyed = c == '}' || (c == '[' && !LongBracket(source, i, out level));
                    if (!keyed && (char.IsLetter(c) || c == '_'))
                    {
                        int j = i;
                        while (j < n && (char.IsLetterOrDigit(source[j]) || source[j] == '_'))
                            j++;
                        while (j < n && char.IsWhiteSpace(source[j]))
                            j++;
                        keyed = j < n && source[j] == '=' && (j + 1 >= n || source[j + 1] != '=');
                    }
                    if (!keyed)
                        sb.Append('[').Append(frames.Peek()[1]++).Append("] = ");
                }
                if (c == '"' || c == '\'')
                {
                    int j = i + 1;
                    while (j < n && source[j] != c && source[j] != '\n')
                        j += source[j] == '\\' ? 2 : 1;
                    j = Math.Min(j + 1, n);
                    sb.Append(source, i, j - i);
                    i = j;
                    continue;
                }
                if (c == '[' && LongBracket(source, i, out level))
                {
                    int end = LongBracketEnd(source, i, level);
                    sb.Append(source, i, end - i);
                    i = end;
                    continue;
                }
                if (char.IsLetter(c) || c == '_')
                {
                    int j = i;
                    while (j < n && (char.IsLetterOrDigit(source[j]) || source[j] == '_'))
                        j++;
                    var word = source.Substring(i, j - i);
                    if (word == "function" || word == "if" || word == "do" || word == "repeat")
                        frames.Push(new[] { 'B', 0 });
                    else if ((word == "end" || word == "until") && frames.Count > 0 && frames.Peek()[0] == 'B')
                        frames.Pop();
                    sb.Append(word);
                    i = j;
                    continue;
                }
                if (char.IsDigit(c))
                {
                    int j = i;
                    while (j < n && (char.IsLetterOrDigit(source[j]) || source[j] == '_' || (source[j] == '.' && (j + 1 >= n || source[j + 1] != '.')) ||
                        ((source[j] == '-' || source[j] == '+') && "eEpP".IndexOf(source[j - 1]) >= 0)))
                        j++;
                    sb.Append(source, i, j - i);
                    i = j;
                    continue;
                }
                if (c == '#' && (char.IsLetter(next) || next == '_'))
                {
                    sb.Append("Phoenix.G.");
                    i++;
                    continue;
                }
                if (c == '{' || c == '(' || c == '[')
                {
                    frames.Push(new[] { c, 0 });
                    fieldStart = c == '{';
                }
                else if ((c == '}' || c == ')' || c == ']') && frames.Count > 0)
                    frames.Pop();
                else if ((c == ',' || c == ';') && frames.Count > 0 && frames.Peek()[0] == '{')
                    fieldStart = true;
                sb.Append(c);
                i++;
            }
            return sb.ToString();
        }

        static bool LongBracket(string s, int i, out int level)
        {
            level = 0;
            int j = i + 1;
            while (j < s.Length && s[j] == '=')
            {
                level++;
                j++;
            }
            return j < s.Length && s[j] == '[';
        }

        static int LongBracketEnd(string s, int i, int level)
        {
            var close = "]" + new string('=', level) + "]";
            int end = s.IndexOf(close, i + level + 2, StringComparison.Ordinal);
            return end < 0 ? s.Length : end + close.Length;
        }

        string Dir(XElement root, string element, string fallback)
        {
            var value = (string)root.Element(element);
            if (string.IsNullOrWhiteSpace(value))
                value = fallback;
            value = value.Trim().Replace('\\', Path.DirectorySeparatorChar);
            return Path.GetFullPath(Path.IsPathRooted(value) ? value : Path.Combine(BootDir, value));
        }
    }
}
