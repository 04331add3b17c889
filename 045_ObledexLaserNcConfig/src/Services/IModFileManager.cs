/*
 * Opens a mod file by path and reports changes through ModFileChanged.
 */
using System;

namespace Obledex.Laser.NcConfig.Services
{
    public interface IModFileManager
    {
        ModFile Open(string path);

        event EventHandler<ModFileChangedEventArgs> ModFileChanged;
    }
}
