/*
 * Resolves the application's configuration directories once, in the static constructor, the first
 * time the class is used. The base directory comes from the add-in tree's "BaseDirectory" entries,
 * or is the application base directory when there are none. The constructor then reads
 * Bootstrapper.cfg in that directory and takes the active, OEM and default configuration folders
 * from it, resolving relative ones against the base directory. Any exception here leaves the type
 * unusable, with a TypeInitializationException on every later access. The extension methods
 * separately give the folder of the assembly that defines an object's type.
 */
using ICSharpCode.Core;
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Xml;

namespace Obledex.Laser.NcConfig.Data
{
    /// <summary>
    /// 路径处理帮助类
    /// </summary>
    public static class PathHelper
    {

        /// <summary>
        /// 机床参数工作目录
        /// </summary>
        public static string ActiveConfigDir = "";

        /// <summary>
        /// OEM机床配置工作目录
        /// </summary>
        public static string OEMConfigDir = "";

        /// <summary>
        /// 参数默认存放路径
        /// </summary>
        public static string DefaultConfigDir = "";

        /// <summary>
        /// NcConfig路径
        /// </summary>
        public static string NcConfig = "";

        /// <summary>
        /// 初始化Bootstrapper.cfg的路径
        /// </summary>
        static PathHelper()
        {      
            //先获取到addins.addin中bin的路径
            var basePath = AppDomain.CurrentDomain.BaseDirectory;
            // Each entry replaces basePath, so the last one wins. A relative entry is resolved
            // against the application base directory, not against the previous entry.
            foreach (var baseDirectory in AddInTree.BuildItems<string>("/NcConfig/Workbench/Path", "BaseDirectory", true))
            {
                // A blank entry aborts type initialisation instead of being ignored.
                if (string.IsNullOrWhiteSpace(baseDirectory))
                    throw new ArgumentNullException(nameof(baseDirectory));
                if (Path.IsPathRooted(baseDirectory))
                    basePath = Path.GetFullPath(baseDirectory);
                else
                    basePath = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory,baseDirectory));
            }
            // The sibling "NcConfig" folder of the base directory, for example "...\bin" gives
            // "...\NcConfig".
            NcConfig = Path.GetFullPath(Path.Combine(basePath, "../NcConfig"));

            //从bin目录下Bootstrapper.cfg取出配置目录
            var cfgPath = Path.Combine(basePath, "Bootstrapper.cfg");
            var cfg = new XmlDocument();
            // A missing or malformed file throws here.
            cfg.Load(cfgPath);
            var root = cfg.DocumentElement;
            // The elements are looked up as direct children of the root element. A missing one
            // yields null, and reading InnerText then throws.
            ActiveConfigDir = root.SelectSingleNode("ActiveConfigDir").InnerText;
            OEMConfigDir = root.SelectSingleNode("OEMConfigDir").InnerText;
            if (!Path.IsPathRooted(ActiveConfigDir))
                ActiveConfigDir = Path.GetFullPath(Path.Combine(basePath, ActiveConfigDir));
            if (!Path.IsPathRooted(OEMConfigDir))
                OEMConfigDir = Path.GetFullPath(Path.Combine(basePath, OEMConfigDir));
            // There is no rooted check here, but Path.Combine returns the second path when it is
            // absolute, so absolute values still work.
            DefaultConfigDir = Path.GetFullPath(Path.Combine(basePath, root.SelectSingleNode("DefaultConfigDir").InnerText));
        }

        /// <summary>
        /// 获得程序集所在文件夹路径
        /// </summary>
        /// <param name="callObject">无特殊要求</param>
        /// <returns></returns>  
        public static string GetExecutingAssemblyDirectoryName(this Object callObject)
        {
            // Uses the runtime type of callObject, so the result is the folder of that type's
            // assembly, not of the caller.
            return Path.GetDirectoryName(callObject.GetType().Assembly.Location);
        }

        /// <summary>
        /// 获取程序集所在文件夹下指定文件的全名
        /// </summary>
        /// <param name="callObject">无特殊要求</param>
        /// <param name="fileName">文件名</param>
        /// <returns></returns>
        public static string GetFileFullNameInExecutingAssemblyDirectory(this object callObject, string fileName)
        {
            var executingAssemblyDirectoryName = GetExecutingAssemblyDirectoryName(callObject);
            // Joined with "/" instead of Path.Combine. Windows file APIs accept this separator,
            // and fileName is not checked.
            return executingAssemblyDirectoryName + "/" + fileName;
        }

        /// <summary>
        /// 获取程序集所在文件夹下指定文件的全名
        /// </summary>
        /// <param name="type">程序集中的类型</param>
        /// <param name="fileName">文件名</param>
        /// <returns></returns>
        public static string GetFileFullNameInExecutingAssemblyDirectory(this Type type, string fileName)
        {
            // With a Type argument, overload resolution picks the Type overload, which uses the
            // assembly defining that type, not the assembly of System.Type itself.
            var executingAssemblyDirectoryName = GetExecutingAssemblyDirectoryName(type);
            return executingAssemblyDirectoryName + "/" + fileName;
        }

        /// <summary>
        /// 获得程序集所在文件夹路径
        /// </summary>
        /// <param name="type">程序集中的类型</param>
        /// <returns></returns>  
        public static string GetExecutingAssemblyDirectoryName(this Type type)
        {
            return Path.GetDirectoryName(type.Assembly.Location);
        }
    }
}
