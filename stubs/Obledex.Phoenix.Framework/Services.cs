// Stand-in for the Obledex.Phoenix.Framework service implementations (controller runtime, not available),
// bound by RuntimeAdapter.AddFileType("Obledex.Phoenix.Framework.dll", contracts).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Obledex.Phoenix.Extensions;
using Obledex.Phoenix.Extensions.Service;
using Obledex.Phoenix.Localization;
using Obledex.Phoenix.LogService;

namespace Obledex.Phoenix.Framework
{
    [Exposed(typeof(IRunTimeEnv))]
    internal class RunTimeEnvService : IRunTimeEnv
    {
        public string ActiveConfigDir => Runtime.Instance.Setting.ActiveConfigDir;
        public string OEMConfigDir => Runtime.Instance.Setting.OEMConfigDir;
        public string DefaultConfigDir => Runtime.Instance.Setting.DefaultConfigDir;
        public string BootDir => Runtime.Instance.Setting.BootDir;
        public string UIDir => Runtime.Instance.Setting.UIDir;
    }

    [Exposed(typeof(IConfigService))]
    internal class ConfigService : IConfigService
    {
        public string GetValue(string key, string defaultValue)
        {
            var e = Runtime.Instance.Setting.Root.Element(key);
            return e == null ? defaultValue : e.Value;
        }
    }

    [Exposed(typeof(IPhoenix))]
    internal class PhoenixService : IPhoenix
    {
        public T Get<T>(string path)
        {
            return (T)Phoenix.ConvertTo(Phoenix.GetObject(path), typeof(T));
        }

        public void Set(string path, object value)
        {
            Phoenix.SetObject(path, value);
        }
    }

    [Exposed(typeof(IGService))]
    internal class GService : IGService
    {
        public Obledex.Phoenix.Extensions.PhoenixItem.IPhoenixObject GetGRoot()
        {
            return new PhoenixItemTree.ObjectItem(Phoenix.Root, "Phoenix.G", null);
        }

        public void AddObject(string name, object value)
        {
            G.AddObject(name, value);
        }
    }

    [Exposed(typeof(IExtendSettings))]
    internal class ExtendSettings : IExtendSettings
    {
        readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public string this[string key]
        {
            get
            {
                lock (values)
                {
                    string v;
                    if (values.TryGetValue(key, out v))
                        return v;
                }
                return (string)Runtime.Instance.Setting.Root.Element(key);
            }
            set { lock (values) values[key] = value; }
        }
    }

    [Exposed(typeof(ILocService))]
    internal class LocService : ILocService
    {
        public string Lang
        {
            get { return Localizer.Lang; }
            set { Localizer.Lang = value; }
        }

        public string LS(string key, string defaultValue)
        {
            return Localizer.LS(key, defaultValue);
        }
    }

    [Exposed(typeof(ILogService))]
    internal class LogServiceImpl : ILogService
    {
        public void Write(string level, string text)
        {
            Log.Write(level, text);
        }
    }

    [Exposed(typeof(IAlarmService))]
    internal class AlarmService : IAlarmService
    {
        public void Raise(string level, string key, string text)
        {
            Log.StateIn(level, key, text);
        }

        public void Clear(string level, string key, string text)
        {
            Log.StateOut(level, key, text);
        }
    }

    /// <summary>Calls a public method of a tree object: name "Path.Method", arguments converted to its parameter types.</summary>
    [Exposed(typeof(ITargetService))]
    internal class TargetService : ITargetService
    {
        public Task<IEnumerable<object>> CallAsync(string name, List<string> args)
        {
            return Task.Run(() =>
            {
                var dot = name.LastIndexOf('.');
                var owner = Phoenix.GetObject(dot < 0 ? "Phoenix.G" : name.Substring(0, dot));
                var methodName = name.Substring(dot + 1);
                var argc = args == null ? 0 : args.Count;
                var method = owner.GetType().GetMethods().FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == argc);
                if (method == null)
                    throw new MissingMethodException(owner.GetType().FullName, methodName);
                var ps = method.GetParameters();
                var values = new object[argc];
                for (int i = 0; i < argc; i++)
                    values[i] = Phoenix.ConvertTo(args[i].Trim(), ps[i].ParameterType);
                var ret = method.Invoke(owner, values);
                return (IEnumerable<object>)new[] { ret };
            });
        }
    }

    /// <summary>Expands ${LS:key,default} to the localised text and ${G:path} to the tree value.</summary>
    /// <summary>
    /// Expands the ${KIND:body} tags of a text: ${LS:..} and ${G:..} as the string parser service does, and the
    /// tags that plug-ins register (RegisterStringTagProvider), which are given the accessor of the member whose
    /// text is parsed (null when there is none).
    /// </summary>
    public static class StringParser
    {
        static readonly Dictionary<string, Func<MemberAccessor, string>> providers = new Dictionary<string, Func<MemberAccessor, string>>();
        static readonly Regex Tag = new Regex(@"\$\{(?<kind>[A-Za-z_][A-Za-z0-9_]*)(:(?<body>[^}]*))?\}");

        public static void RegisterStringTagProvider(string tag, Func<MemberAccessor, string> provider)
        {
            lock (providers) providers[tag] = provider;
        }

        public static string Parse(string text)
        {
            return Parse(text, null);
        }

        public static string Parse(string text, MemberAccessor accessor)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            text = Tag.Replace(text, m =>
            {
                Func<MemberAccessor, string> provider;
                lock (providers)
                    if (!providers.TryGetValue(m.Groups["kind"].Value, out provider))
                        return m.Value;
                return provider(accessor) ?? string.Empty;
            });
            return new StringParserService().Parse(text);
        }
    }

    [Exposed(typeof(IStringParserService))]
    internal class StringParserService : IStringParserService
    {
        static readonly Regex Token = new Regex(@"\$\{(?<kind>[A-Za-z]+):(?<body>[^}]*)\}");

        public string Parse(string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            return Token.Replace(text, m =>
            {
                var body = m.Groups["body"].Value;
                switch (m.Groups["kind"].Value)
                {
                    case "LS":
                        var comma = body.IndexOf(',');
                        return comma < 0 ? Localizer.LS(body, body) : Localizer.LS(body.Substring(0, comma), body.Substring(comma + 1));
                    case "G":
                        object v;
                        return Phoenix.TryGetObject(body, out v) ? Convert.ToString(v) : m.Value;
                    default:
                        return m.Value;
                }
            });
        }
    }
}
