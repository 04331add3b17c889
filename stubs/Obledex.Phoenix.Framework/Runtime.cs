// Stand-in for Obledex.Phoenix.Framework.Runtime (the controller runtime, not available). Life cycle:
// Create reads Bootstrapper.cfg (directories and the <Mods> to load), makes each plug-in and registers it in
// Phoenix.G; Initialize loads the plug-ins' settings and runs their start steps (Init="Method(args)", ILifeCycle);
// Launch starts the timers; Terminate saves the settings and stops.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using Obledex.Phoenix.Extensions;
using Obledex.Phoenix.Localization;
using Obledex.Phoenix.LogService;

namespace Obledex.Phoenix.Framework
{
    /// <summary>A plug-in's life cycle as the runtime drives it.</summary>
    public interface ILifeCycle
    {
        void Initialize(AutoResetEvent initEvent);
        void Launch();
        void Terminate();
        void Uninitialize(AutoResetEvent uninitEvent);
    }

    /// <summary>Directories of the running configuration, read from &lt;BootDir&gt;/Bootstrapper.cfg.</summary>
    public class RuntimeSetting
    {
        public const string FileName = "Bootstrapper.cfg";

        public RuntimeSetting(string bootDir)
        {
            // Callers append names to it directly (BootDir + "Resources"): it ends with a separator.
            BootDir = bootDir.EndsWith(Path.DirectorySeparatorChar.ToString()) ? bootDir : bootDir + Path.DirectorySeparatorChar;
            var file = Path.Combine(bootDir, FileName);
            Root = File.Exists(file) ? XElement.Load(file) : new XElement("Bootstrapper");
            ActiveConfigDir = Dir("ActiveConfigDir", "ActiveConfig");
            OEMConfigDir = Dir("OEMConfigDir", "OEMConfig");
            DefaultConfigDir = Dir("DefaultConfigDir", "DefaultConfig");
            UIDir = Dir("UIDir", "UI");
            MachineDir = Dir("MachineDir", Path.Combine(ActiveConfigDir, "Machine"));
            PmtDir = Dir("PmtDir", Path.Combine(ActiveConfigDir, "Pmts"));
            TocsDir = Dir("TocsDir", Path.Combine(ActiveConfigDir, "Tocs"));
            ControllerType = (string)Root.Element("ControllerType") ?? string.Empty;
        }

        /// <summary>The boot configuration file's root element.</summary>
        public XElement Root { get; private set; }

        public string BootDir { get; set; }
        public string ActiveConfigDir { get; set; }
        public string OEMConfigDir { get; set; }
        public string DefaultConfigDir { get; set; }
        public string UIDir { get; set; }
        public string MachineDir { get; set; }
        public string PmtDir { get; set; }
        public string TocsDir { get; set; }
        public string ControllerType { get; set; }

        /// <summary>The active configuration directory (where the running settings are written).</summary>
        public string ConfigDir
        {
            get { return ActiveConfigDir; }
        }

        string Dir(string element, string fallback)
        {
            var value = (string)Root.Element(element);
            if (string.IsNullOrWhiteSpace(value))
                value = fallback;
            value = value.Trim().Replace('\\', Path.DirectorySeparatorChar);
            return Path.GetFullPath(Path.IsPathRooted(value) ? value : Path.Combine(BootDir, value));
        }
    }

    /// <summary>One plug-in entry of Bootstrapper.cfg: &lt;Mod Name=".." Assembly="x.dll" Type="Ns.Class" Contract=".."/&gt;.</summary>
    public class ModInfo
    {
        public string Name { get; set; }
        public string Assembly { get; set; }
        public string Type { get; set; }
        public string Contract { get; set; }
        /// <summary>Constructor arguments (Args="40,EngTools"), converted to the parameter types of the constructor that
        /// takes them; "#Ch0.Spindle" (a path of the object tree) is the object there, "MainLua" the runtime's main Lua state.</summary>
        public string Args { get; set; }
        /// <summary>The start step the controller calls once the plug-in's settings are loaded (Init="Initialize(#Ch0.Auto)",
        /// arguments as in Args).</summary>
        public string Init { get; set; }
        public object Instance { get; set; }
    }

    public class Runtime : IDisposable
    {
        static Runtime instance;
        static readonly object sync = new object();

        readonly List<ModInfo> mods = new List<ModInfo>();
        ThreadApplication fallbackApplication;
        LuaNet.NLua mainLua;

        Runtime(string bootDir)
        {
            Setting = new RuntimeSetting(bootDir);
            MultimediaTimer = new MultimediaTimer(1);
            RegisterBaseObjects();
        }

        public static Runtime Instance
        {
            get
            {
                lock (sync)
                {
                    if (instance == null)
                        instance = new Runtime(AppDomain.CurrentDomain.BaseDirectory);
                    return instance;
                }
            }
        }

        /// <summary>Starts over from another boot directory (a fresh runtime and object tree entries for it).</summary>
        public static Runtime Reset(string bootDir)
        {
            lock (sync)
            {
                instance?.Dispose();
                instance = new Runtime(bootDir);
                return instance;
            }
        }

        public RuntimeSetting Setting { get; private set; }

        public RuntimeState State { get; private set; }

        /// <summary>The host's application (registered as IApplication), else a headless one.</summary>
        public IApplication Application
        {
            get
            {
                var app = RuntimeAdapter.Instance.GetService<IApplication>();
                if (app != null)
                    return app;
                lock (sync)
                    return fallbackApplication ?? (fallbackApplication = new ThreadApplication());
            }
        }

        public MultimediaTimer MultimediaTimer { get; private set; }

        /// <summary>The runtime's main Lua state, with the runtime library in it.</summary>
        public LuaNet.NLua MainLua
        {
            get
            {
                lock (sync)
                {
                    if (mainLua == null)
                    {
                        mainLua = new LuaNet.NLua();
                        LuaRuntime.SetLuaLibrary(mainLua);
                    }
                    return mainLua;
                }
            }
        }

        /// <summary>The plug-ins made by Create, in configuration order.</summary>
        public IList<ModInfo> Mods
        {
            get { return mods.AsReadOnly(); }
        }

        public event EventHandler Created;
        public event EventHandler Initialized;
        public event EventHandler Launched;
        public event EventHandler Terminated;

        /// <summary>Makes the configured plug-ins and registers each in Phoenix.G under its name.</summary>
        public void Create()
        {
            Guard(CreateCore);
        }

        void CreateCore()
        {
            ReportState(StartupState.Inited);
            var list = Setting.Root.Element("Mods");
            var entries = list == null ? new List<XElement>() : list.Elements("Mod").ToList();
            int n = 0;
            foreach (var e in entries)
            {
                var mod = new ModInfo
                {
                    Name = (string)e.Attribute("Name"),
                    Assembly = (string)e.Attribute("Assembly"),
                    Type = (string)e.Attribute("Type"),
                    Contract = (string)e.Attribute("Contract"),
                    Args = (string)e.Attribute("Args"),
                    Init = (string)e.Attribute("Init"),
                };
                Progress(string.Format(Localizer.LS("Framework.CreateMod", "创建模块{0}"), mod.Name), ++n * 50 / Math.Max(entries.Count, 1));
                mod.Instance = CreateMod(mod);
                if (string.IsNullOrEmpty(mod.Name))
                    mod.Name = mod.Instance.GetType().Name;
                G.AddObject(mod.Name, mod.Instance);
                mods.Add(mod);
                Log.Inner("Runtime: created " + mod.Name + " (" + mod.Instance.GetType().FullName + ")");
            }
            State = RuntimeState.Created;
            Created?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Loads each plug-in's saved settings and runs its initialisation.</summary>
        public void Initialize()
        {
            Guard(InitializeCore);
        }

        void InitializeCore()
        {
            foreach (var mod in mods)
            {
#pragma warning disable 618
                var so = mod.Instance as ISerializableObject;
#pragma warning restore 618
                if (so != null)
                    so.Load = true;
                if (!string.IsNullOrEmpty(mod.Init))
                    StartMod(mod);
                var lc = mod.Instance as ILifeCycle;
                if (lc != null)
                {
                    using (var ev = new AutoResetEvent(false))
                    {
                        lc.Initialize(ev);
                        ev.WaitOne(TimeSpan.FromSeconds(30));
                    }
                }
            }
            State = RuntimeState.Initialized;
            Progress(Localizer.LS("Framework.Initialized", "初始化完成"), 80);
            Initialized?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Starts the timers and the plug-ins.</summary>
        public void Launch()
        {
            Guard(LaunchCore);
        }

        void LaunchCore()
        {
            Application.MajorTimer?.Start();
            MultimediaTimer.Start();
            foreach (var mod in mods)
                (mod.Instance as ILifeCycle)?.Launch();
            State = RuntimeState.Launched;
            Progress(Localizer.LS("Framework.Launched", "启动完成"), 100);
            Launched?.Invoke(this, EventArgs.Empty);
            ReportState(StartupState.Started);
        }

        /// <summary>Stops the plug-ins (in reverse order), saves their settings and stops the timers.</summary>
        public void Terminate()
        {
            if (State == RuntimeState.Terminated)
                return;
            foreach (var mod in Enumerable.Reverse(mods))
            {
                try
                {
                    var lc = mod.Instance as ILifeCycle;
                    if (lc != null)
                    {
                        lc.Terminate();
                        using (var ev = new AutoResetEvent(false))
                        {
                            lc.Uninitialize(ev);
                            ev.WaitOne(TimeSpan.FromSeconds(30));
                        }
                    }
#pragma warning disable 618
                    var so = mod.Instance as ISerializableObject;
#pragma warning restore 618
                    if (so != null)
                        so.Save = true;
                }
                catch (Exception ex)
                {
                    Log.Error("Runtime: terminate " + mod.Name + ": " + ex.GetMessage(), ex);
                }
            }
            MultimediaTimer.Stop();
            Application.MajorTimer?.Stop();
            State = RuntimeState.Terminated;
            Terminated?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Stops the timers, then releases the plug-ins it made (last made, first released) and its Lua state.</summary>
        public void Dispose()
        {
            MultimediaTimer.Dispose();
            fallbackApplication?.Dispose();
            fallbackApplication = null;
            foreach (var mod in Enumerable.Reverse(mods))
            {
                try
                {
                    (mod.Instance as IDisposable)?.Dispose();
                }
                catch (Exception ex)
                {
                    Log.Error("Runtime: dispose " + mod.Name + ": " + ex.GetMessage(), ex);
                }
            }
            mods.Clear();
            lock (sync)
            {
                mainLua?.Dispose();
                mainLua = null;
            }
        }

        object CreateMod(ModInfo mod)
        {
            Assembly asm = null;
            if (!string.IsNullOrEmpty(mod.Assembly))
            {
                var asmName = Path.GetFileNameWithoutExtension(mod.Assembly);
                asm = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => string.Equals(a.GetName().Name, asmName, StringComparison.OrdinalIgnoreCase));
                if (asm == null)
                {
                    var path = Path.IsPathRooted(mod.Assembly) ? mod.Assembly : Path.Combine(Setting.BootDir, mod.Assembly);
                    asm = Assembly.LoadFrom(path);
                }
            }
            Type type = null;
            if (!string.IsNullOrEmpty(mod.Type))
            {
                type = asm != null ? asm.GetType(mod.Type, false) : System.Type.GetType(mod.Type, false);
            }
            else if (asm != null)
            {
                var contract = mod.Contract ?? mod.Name;
                type = SafeTypes(asm).FirstOrDefault(t => Exports(t).Any(x => string.Equals(x.ContractName ?? t.FullName, contract, StringComparison.Ordinal) || (x.ContractName == null && t.Name == contract)));
            }
            if (type == null)
                throw new TypeLoadException(string.Format("plug-in {0}: type {1} not found in {2}", mod.Name, mod.Type ?? mod.Contract, mod.Assembly));

            if (mod.Args != null)
            {
                var args = mod.Args.Split(',');
                // the constructor taking that many arguments (parameters left out take their defaults)
                var ctor = type.GetConstructors().FirstOrDefault(c => c.GetParameters().Length >= args.Length && c.GetParameters().Count(p => !p.IsOptional) <= args.Length);
                if (ctor == null)
                    throw new MissingMethodException(string.Format("plug-in {0}: {1} has no constructor for Args=\"{2}\"", mod.Name, type.FullName, mod.Args));
                return ctor.Invoke(ctor.GetParameters().Select((p, i) => i < args.Length ? Argument(args[i], p.ParameterType) : p.DefaultValue).ToArray());
            }
            // A plug-in takes its name when it has a constructor for it (an internal one too), else the parameterless
            // one; a singleton without public constructors is reached through its static Instance.
            var byName = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(string) }, null);
            if (byName != null && !string.IsNullOrEmpty(mod.Name))
                return byName.Invoke(new object[] { mod.Name });
            if (type.GetConstructor(Type.EmptyTypes) != null)
                return Activator.CreateInstance(type);
            var inst = type.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static);
            if (inst != null)
                return inst.GetValue(null, null);
            return Activator.CreateInstance(type, true);
        }

        /// <summary>A configured argument: "MainLua" is the runtime's main Lua state, a path of the object tree
        /// ("#Ch0.Auto", "Phoenix.G.Ch0") the object there, other text is converted to the parameter's type.</summary>
        object Argument(string text, Type type)
        {
            text = text.Trim();
            if (text == "MainLua")
                return MainLua;
            if (text.StartsWith(Phoenix.Prefix_Sharp, StringComparison.Ordinal) || text.StartsWith(Phoenix.Prefix_G, StringComparison.Ordinal))
                return Phoenix.ConvertTo(Phoenix.GetAccessor(text).GetMemberValue(), type);
            return Phoenix.ConvertTo(text, type);
        }

        /// <summary>Calls the plug-in's start step Init="Method(arg, ...)".</summary>
        void StartMod(ModInfo mod)
        {
            var open = mod.Init.IndexOf('(');
            var name = (open < 0 ? mod.Init : mod.Init.Substring(0, open)).Trim();
            var args = open < 0 ? new string[0] : mod.Init.Substring(open + 1, mod.Init.LastIndexOf(')') - open - 1).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            var method = mod.Instance.GetType().GetMethods().FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
            if (method == null)
                throw new MissingMethodException(string.Format("plug-in {0}: {1} has no start step {2}", mod.Name, mod.Instance.GetType().FullName, mod.Init));
            object result;
            try
            {
                result = method.Invoke(mod.Instance, method.GetParameters().Select((p, i) => Argument(args[i], p.ParameterType)).ToArray());
            }
            catch (TargetInvocationException ex)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                throw;
            }
            Log.Inner("Runtime: started " + mod.Name + " (" + mod.Init + (result == null ? "" : " = " + result) + ")");
        }

        /// <summary>The [Export]s of a type; none where its attributes name a type that can't be loaded here.</summary>
        static IEnumerable<ExportAttribute> Exports(Type type)
        {
            try
            {
                return type.GetCustomAttributes(typeof(ExportAttribute), false).Cast<ExportAttribute>();
            }
            catch (TypeLoadException)
            {
                return Enumerable.Empty<ExportAttribute>();
            }
        }

        static IEnumerable<Type> SafeTypes(Assembly asm)
        {
            try
            {
                return asm.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                return ex.Types.Where(t => t != null);
            }
        }

        void RegisterBaseObjects()
        {
            G.AddObject("Setting", Setting);
            G.AddObject("Manufacturer", Authentication.Instance["Manufacturer"]);
            G.AddObject("Localizer", new LocalizerObject());
            G.AddObject("Tocs", new TocsSite(Setting.TocsDir, Path.Combine(Setting.OEMConfigDir, "Tocs")));
            if (!Phoenix.Root.Contains("App"))
                G.AddObject("App", new GNode("Phoenix.G.App"));
            Localizer.AddResourceDir(Path.Combine(Setting.BootDir, "Resources"));
            Localizer.AddResourceDir(Path.Combine(Setting.DefaultConfigDir, "Resources"));
            Localizer.AddResourceDir(Path.Combine(Setting.OEMConfigDir, "Resources"));
        }

        /// <summary>A failed start step reports StartFailed to the host before the exception goes on.</summary>
        static void Guard(Action step)
        {
            try
            {
                step();
            }
            catch (Exception)
            {
                ReportState(StartupState.StartFailed);
                throw;
            }
        }

        static void ReportState(StartupState state)
        {
            RuntimeAdapter.Instance.GetService<IStartupProcessExtension>()?.ChangeStartupState(state);
        }

        static void Progress(string text, int percent)
        {
            var sp = RuntimeAdapter.Instance.GetService<IStartupProcessExtension>();
            if (sp == null)
                return;
            sp.SetProcessInfo(text);
            sp.ChangeProgress((uint)Math.Max(0, Math.Min(100, percent)));
        }

        /// <summary>Phoenix.G.Localizer: the language of the running application.</summary>
        public class LocalizerObject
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
    }

    public enum RuntimeState
    {
        None,
        Created,
        Initialized,
        Launched,
        Terminated,
    }
}
