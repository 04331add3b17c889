// Stand-in for Obledex.Phoenix.ExternalLibrary (not available): shell file operations; Delete removes a file or a folder with its contents.
using System.IO;

namespace Obledex.Phoenix.ExternalLibrary
{
    public static class ShellFileOperation
    {
        /// <summary>Deletes the file or the folder (with everything in it) at path; an absent path is left alone.</summary>
        public static void Delete(string path)
        {
            if (Directory.Exists(path))
                Directory.Delete(path, true);
            else if (File.Exists(path))
                File.Delete(path);
        }
    }
}
