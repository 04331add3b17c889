/*
 * Opens module configuration files as ModFile caches and relays their change notifications. Open
 * returns an empty ModFile for a missing path and otherwise a loaded one tied to this manager.
 * Saves on that ModFile then call OnModFileChanged, raising ModFileChanged with the written path
 * and re-read contents.
 */
using System;
using System.IO;

namespace Obledex.Laser.NcConfig.Services
{
    public class ModFileManager : IModFileManager
    {
        public event EventHandler<ModFileChangedEventArgs> ModFileChanged;

        /// <summary>
        /// 打开配置文件
        /// </summary>
        public ModFile Open(string path)
        {
            if (!File.Exists(path))
            {
                return new ModFile();
            }

            return new ModFile(path, this);
        }

        internal virtual void OnModFileChanged(ModFileChangedEventArgs e)
        {
            EventHandler<ModFileChangedEventArgs> handler = ModFileChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }

    public class ModFileChangedEventArgs : EventArgs
    {
        public string FilePath { get; internal set; }
        public ModFile NewModFile { get; internal set; }
    }
}
