using System;
using System.IO;

namespace NcConfig.ConfigHelper
{
    /// <summary>
    /// Reads and writes configuration files so that a reader never sees half a file: a write goes to
    /// &lt;file&gt;.tmp first and then replaces the file (the old one is kept as &lt;file&gt;.bak until then).
    /// </summary>
    public static class AtomicFileService
    {
        static readonly object sync = new object();

        /// <summary>
        /// The whole file in memory (so the file is not held open). When the file is missing but an
        /// interrupted write left &lt;file&gt;.bak or a complete &lt;file&gt;.tmp, that is read; with
        /// <paramref name="createIfNotExist"/> a missing file gives an empty stream, else FileNotFoundException.
        /// </summary>
        public static Stream AtomicReadEx(string path, bool createIfNotExist)
        {
            lock (sync)
            {
                foreach (var candidate in new[] { path, path + ".bak", path + ".tmp" })
                {
                    if (File.Exists(candidate))
                        return new MemoryStream(File.ReadAllBytes(candidate), false);
                }
                if (createIfNotExist)
                    return new MemoryStream();
                throw new FileNotFoundException("File not found: " + path, path);
            }
        }

        /// <summary>Writes the whole stream (from position 0) to the file by way of a temporary file.</summary>
        public static void AtomicWriteEx(string path, Stream stream)
        {
            if (stream == null)
                throw new ArgumentNullException(nameof(stream));
            lock (sync)
            {
                var dir = Path.GetDirectoryName(Path.GetFullPath(path));
                if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
                    Directory.CreateDirectory(dir);
                var tmp = path + ".tmp";
                var bak = path + ".bak";
                stream.Position = 0;
                using (var file = new FileStream(tmp, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    stream.CopyTo(file);
                    file.Flush(true);
                }
                if (File.Exists(path))
                {
                    if (File.Exists(bak))
                        File.Delete(bak);
                    File.Move(path, bak);
                }
                File.Move(tmp, path);
                if (File.Exists(bak))
                    File.Delete(bak);
            }
        }
    }
}
