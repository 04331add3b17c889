/*
 * Installs two AppDomain handlers so that assemblies the runtime cannot find by normal probing are
 * loaded from resources embedded in other assemblies. The load handler records every assembly
 * loaded after Init under its full name. The resolve handler first returns a recorded assembly
 * whose full name matches exactly. Otherwise it looks for an embedded resource named
 * "<assembly>.Resources.<simple name>.dll", first in the executing assembly and then in each
 * recorded one. Init must run before the first failing load for any of this to take effect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;


namespace DataRecoveryTool
{
    /// <summary>
    /// 解决找不到dll问题
    /// </summary>
    internal static class AssemblyLocator
    {
        /// <summary>
        /// 是否已初始化
        /// </summary>
        private static bool initialized;

        /// <summary>
        /// 初始化
        /// </summary>
        public static void Init()
        {
            // The dictionary doubles as the lock shared with both handlers, so registration cannot
            // interleave with a handler that is touching the cache.
            lock (assemblies)
            {
                // Repeated calls return here, so each handler is attached once; a second
                // subscription would run each handler twice per event.
                if (initialized) return;
                initialized = true;

                AppDomain.CurrentDomain.AssemblyLoad += CurrentDomain_AssemblyLoad;

                AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
            }
        }

        /// <summary>
        /// 已加载的dll集合
        /// </summary>
        private static readonly Dictionary<string, Assembly> assemblies = new Dictionary<string, Assembly>();

        /// <summary>
        /// currentDomain_以指定名称为条件，对程序集解析
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            lock (assemblies)
            {
                Assembly assembly;
                // Keys are full names recorded by CurrentDomain_AssemblyLoad, so only an exact
                // identity match (name, version, culture, key) is served from the cache.
                if (assemblies.TryGetValue(args.Name, out assembly)) return assembly;

                var driDllAssembly = Assembly.GetExecutingAssembly();
                var dllAssemblyName = new AssemblyName(args.Name);
                var fullPath = driDllAssembly.GetName().Name + ".Resources." + dllAssemblyName.Name + ".dll";
                assembly = driDllAssembly.GetAssemblyByFullPath(fullPath);
                if (assembly != null) return assembly;
                // The snapshot is needed because Assembly.Load inside the loop raises AssemblyLoad
                // on this thread, and the reentrant lock lets it add to the dictionary;
                // enumerating the live collection would then throw.
                foreach (var item in assemblies.Values.ToList())
                {
                    fullPath = item.GetName().Name + ".Resources." + dllAssemblyName.Name + ".dll";
                    assembly = item.GetAssemblyByFullPath(fullPath);
                    if (assembly != null) break;
                }

                // Null when no resource matched, which lets the runtime report the load failure.
                return assembly;
            }
        }

        /// <summary>
        /// 根据dll路径获取dll信息
        /// </summary>
        /// <param name="assembly"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        private static Assembly GetAssemblyByFullPath(this Assembly assembly, string path)
        {
            using (var stream = assembly.GetManifestResourceStream(path))
            {
                if (stream != null)
                {
                    // The whole resource is read into memory and loaded from bytes, so the
                    // resulting assembly has no file location.
                    var data = new byte[stream.Length];
                    stream.Read(data, 0, data.Length);
                    return Assembly.Load(data);
                }
            }

            return null;
        }

        /// <summary>
        /// currentData域，加载程序集完成后
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private static void CurrentDomain_AssemblyLoad(object sender, AssemblyLoadEventArgs args)
        {
            var assembly = args.LoadedAssembly;
            lock (assemblies)
            {
                // Indexer assignment overwrites a repeated full name instead of throwing.
                assemblies[assembly.FullName] = assembly;
            }
        }
    }
}
