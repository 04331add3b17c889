// Stand-in for LuaNet.LuaLibrary (not available): writes table entries back as Lua table-constructor text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace LuaNet
{
    public static class LuaLibrary
    {
        static readonly Regex Identifier = new Regex(@"^[A-Za-z_][A-Za-z0-9_]*$");

        /// <summary>Lua source of a table: {Key = value, [1] = value, ...}; nested tables are written out too.</summary>
        public static string LuaTableToString(Dictionary<object, object> table)
        {
            var sb = new StringBuilder();
            Write(sb, table, 0);
            return sb.ToString();
        }

        static void Write(StringBuilder sb, Dictionary<object, object> table, int depth)
        {
            if (table == null)
            {
                sb.Append("nil");
                return;
            }
            var indent = new string('\t', depth + 1);
            sb.Append("{\r\n");
            foreach (var kv in table.OrderBy(k => k.Key is string ? 1 : 0).ThenBy(k => k.Key is string ? 0 : Convert.ToDouble(k.Key, CultureInfo.InvariantCulture)).ThenBy(k => k.Key as string, StringComparer.Ordinal))
            {
                sb.Append(indent);
                var s = kv.Key as string;
                if (s != null && Identifier.IsMatch(s))
                    sb.Append(s);
                else
                    sb.Append('[').Append(Value(kv.Key)).Append(']');
                sb.Append(" = ");
                var nested = ToDictionary(kv.Value);
                if (nested != null)
                    Write(sb, nested, depth + 1);
                else
                    sb.Append(Value(kv.Value));
                sb.Append(",\r\n");
            }
            sb.Append(new string('\t', depth)).Append('}');
        }

        static Dictionary<object, object> ToDictionary(object value)
        {
            var d = value as Dictionary<object, object>;
            if (d != null)
                return d;
            var t = value as global::NLua.LuaTable;
            if (t == null)
                return null;
            d = new Dictionary<object, object>();
            foreach (var key in t.Keys)
                d[key] = t[key];
            return d;
        }

        static string Value(object v)
        {
            if (v == null)
                return "nil";
            if (v is bool)
                return (bool)v ? "true" : "false";
            if (v is string)
                return Quote((string)v);
            if (v is IFormattable && (v is double || v is float || v is decimal || v is long || v is int || v is short || v is byte || v is uint || v is ulong || v is ushort || v is sbyte))
                return ((IFormattable)v).ToString(null, CultureInfo.InvariantCulture);
            return Quote(v.ToString());
        }

        static string Quote(string s)
        {
            return "\"" + s.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\r", "\\r").Replace("\n", "\\n") + "\"";
        }
    }
}
