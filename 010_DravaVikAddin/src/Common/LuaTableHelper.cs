using System.Collections;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace DravaVik.Addin.Common
{
    /// <summary>
    /// Writes objects as Lua table constructors (the CustomParamEx.view script): a list becomes a
    /// list of tables, an object a table of its public properties in declaration order. Strings are
    /// quoted, except LS("key", "text") calls, which stay Lua expressions so the script resolves them.
    /// </summary>
    public static class LuaTableHelper
    {
        /// <summary>
        /// Only a whole-string LS("key", "text") stays an expression, with a key of letters,
        /// digits, '_' and '.'. Anything else is quoted.
        /// </summary>
        static readonly Regex LuaCallRegex = new Regex(@"^\s*LS\(\s*""[_.a-zA-Z0-9]+?""\s*,\s*""[\s\S]*?""\s*\)\s*$");

        public static string TableToString(object value)
        {
            var sb = new StringBuilder();
            Write(sb, value, 0);
            return sb.ToString();
        }

        static void Write(StringBuilder sb, object value, int level)
        {
            var indent = new string(' ', level * 4);
            switch (value)
            {
                case null:
                    sb.Append("nil");
                    break;
                // Must come before IEnumerable: a string is enumerable too and would otherwise be
                // written as a list of characters.
                case string text:
                    sb.Append(LuaCallRegex.IsMatch(text) ? text.Trim() : Quote(text));
                    break;
                case bool flag:
                    sb.Append(flag ? "true" : "false");
                    break;
                // Invariant culture, so 1.5 is written as 1.5 and not 1,5 under a comma locale.
                case System.IFormattable number when value.GetType().IsPrimitive || value is decimal:
                    sb.Append(number.ToString(null, CultureInfo.InvariantCulture));
                    break;
                // Dictionaries land here too, as a list of { Key = ..., Value = ... } tables. Lua
                // accepts the trailing comma after the last item.
                case IEnumerable list:
                    sb.AppendLine("{");
                    foreach (var item in list)
                    {
                        sb.Append(indent).Append("    ");
                        Write(sb, item, level + 1);
                        sb.AppendLine(",");
                    }
                    sb.Append(indent).Append("}");
                    break;
                default:
                    sb.AppendLine("{");
                    // Indexers are skipped, because GetValue needs index arguments for them.
                    foreach (var property in value.GetType().GetProperties().Where(p => p.CanRead && p.GetIndexParameters().Length == 0))
                    {
                        sb.Append(indent).Append("    ").Append(property.Name).Append(" = ");
                        Write(sb, property.GetValue(value), level + 1);
                        sb.AppendLine(",");
                    }
                    sb.Append(indent).Append("}");
                    break;
            }
        }

        static string Quote(string text)
        {
            // Backslashes are escaped first; done later, the backslashes added for quotes and line
            // breaks would be doubled.
            return "\"" + text.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\r", "\\r").Replace("\n", "\\n") + "\"";
        }
    }
}
