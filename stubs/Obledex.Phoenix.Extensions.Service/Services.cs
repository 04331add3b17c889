// Stand-in for the Obledex.Phoenix runtime's service contracts (Obledex.Phoenix.Extensions.Service, not available).
// The runtime stand-in (stubs/Obledex.Phoenix.Framework) implements them over its object tree and settings.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Obledex.Phoenix.Extensions.Service
{
    /// <summary>Directories of the running configuration.</summary>
    public interface IRunTimeEnv
    {
        string ActiveConfigDir { get; }
        string OEMConfigDir { get; }
        string DefaultConfigDir { get; }
        string BootDir { get; }
        string UIDir { get; }
    }

    /// <summary>Reads values of the boot configuration (Bootstrapper.cfg) by element name.</summary>
    public interface IConfigService
    {
        string GetValue(string key, string defaultValue);
    }

    /// <summary>Reads and writes values of the object tree by path ("Phoenix.G.X.Y", "#X.Y").</summary>
    public interface IPhoenix
    {
        T Get<T>(string path);
        void Set(string path, object value);
    }

    /// <summary>The object tree itself.</summary>
    public interface IGService
    {
        Obledex.Phoenix.Extensions.PhoenixItem.IPhoenixObject GetGRoot();
        void AddObject(string name, object value);
    }

    public interface IExtendSettings
    {
        string this[string key] { get; set; }
    }

    public interface ILocService
    {
        string Lang { get; set; }
        string LS(string key, string defaultValue);
    }

    public interface ILogService
    {
        void Write(string level, string text);
    }

    public interface IAlarmService
    {
        void Raise(string level, string key, string text);
        void Clear(string level, string key, string text);
    }

    /// <summary>Calls a named target (an object-tree method) with string arguments.</summary>
    public interface ITargetService
    {
        Task<IEnumerable<object>> CallAsync(string name, List<string> args);
    }

    public interface IStringParserService
    {
        string Parse(string text);
    }
}
