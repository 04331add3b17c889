// Stand-in for Obledex.Phoenix.Framework.RuntimeAdapter (controller runtime's service container, not available):
// contracts are bound to registered instances or to types marked [Exposed]/[ExposedSingleton] in named files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Obledex.Phoenix.Extensions;
using Obledex.Phoenix.LogService;

namespace Obledex.Phoenix.Framework
{
    public class ServiceCollection
    {
        internal readonly Dictionary<Type, object> Instances = new Dictionary<Type, object>();
        internal readonly Dictionary<Type, Type> Types = new Dictionary<Type, Type>();

        public int Count
        {
            get { return Instances.Count + Types.Count; }
        }

        public bool Contains(Type contract)
        {
            return Instances.ContainsKey(contract) || Types.ContainsKey(contract);
        }
    }

    public class RuntimeAdapter
    {
        static readonly RuntimeAdapter instance = new RuntimeAdapter();
        readonly object sync = new object();
        ServiceCollection services = new ServiceCollection();

        public static RuntimeAdapter Instance
        {
            get { return instance; }
        }

        /// <summary>Lets the host fill the service collection; later Builds add to what is there.</summary>
        public void Build(Action<ServiceCollection> configure)
        {
            lock (sync)
                configure?.Invoke(services);
        }

        /// <summary>Binds each contract to the types of <paramref name="fileName"/> that are [Exposed] for it
        /// (all contracts of the file when <paramref name="contracts"/> is null).</summary>
        public static void AddFileType(ServiceCollection services, string fileName, Type[] contracts = null)
        {
            var asm = FindAssembly(fileName);
            if (asm == null)
            {
                Log.Warning("RuntimeAdapter: " + fileName + " not found");
                return;
            }
            Type[] types;
            try
            {
                types = asm.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                types = ex.Types.Where(t => t != null).ToArray();
            }
            foreach (var type in types.Where(t => t.IsClass && !t.IsAbstract))
            {
                var exposed = type.GetCustomAttributes(typeof(ExposedAttribute), false).Cast<ExposedAttribute>().Select(a => a.ContractType)
                    .Concat(type.GetCustomAttributes(typeof(ExposedSingletonAttribute), false).Cast<ExposedSingletonAttribute>().Select(a => a.ContractType));
                foreach (var contract in exposed)
                {
                    if (contracts != null && !contracts.Contains(contract))
                        continue;
                    if (!services.Instances.ContainsKey(contract))
                        services.Types[contract] = type;
                }
            }
        }

        public static void AddInstance(ServiceCollection services, Type contract, object instance)
        {
            services.Types.Remove(contract);
            services.Instances[contract] = instance;
        }

        public T GetRequiredService<T>()
        {
            var s = GetService(typeof(T));
            if (s == null)
                throw new InvalidOperationException("no service registered for " + typeof(T).FullName);
            return (T)s;
        }

        public T GetService<T>()
        {
            return (T)GetService(typeof(T));
        }

        /// <summary>The instance bound to <paramref name="contract"/> (a bound type is made once, then kept).</summary>
        public object GetService(Type contract)
        {
            lock (sync)
            {
                object obj;
                if (services.Instances.TryGetValue(contract, out obj))
                    return obj;
                Type type;
                if (!services.Types.TryGetValue(contract, out type))
                    return null;
                obj = Activator.CreateInstance(type, true);
                services.Instances[contract] = obj;
                services.Types.Remove(contract);
                return obj;
            }
        }

        /// <summary>Forgets every registration (a fresh container).</summary>
        public void Reset()
        {
            lock (sync)
                services = new ServiceCollection();
        }

        static Assembly FindAssembly(string fileName)
        {
            var name = Path.GetFileNameWithoutExtension(fileName);
            var loaded = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => string.Equals(a.GetName().Name, name, StringComparison.OrdinalIgnoreCase));
            if (loaded != null)
                return loaded;
            foreach (var dir in new[] { AppDomain.CurrentDomain.BaseDirectory, Path.GetDirectoryName(typeof(RuntimeAdapter).Assembly.Location) })
            {
                var path = Path.Combine(dir, fileName);
                if (File.Exists(path))
                    return Assembly.LoadFrom(path);
            }
            return null;
        }
    }
}
