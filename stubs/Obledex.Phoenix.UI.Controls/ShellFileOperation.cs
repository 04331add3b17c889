// Stand-in for Obledex.Phoenix.UI.Controls.ShellFileOperation (the shell copy with progress, not available): plain file copies.
using System;
using System.Collections.Generic;
using System.IO;

namespace Obledex.Phoenix.UI.Controls
{
    public static class ShellFileOperation
    {
        /// <summary>Copies one file; 0 on success, else an error code for GetErrorString.</summary>
        public static int Copy(string source, string dest)
        {
            return Copy(new List<string> { source }, new List<string> { dest });
        }

        /// <summary>Copies each source to the destination at the same index (creating folders); 0 on success.</summary>
        public static int Copy(List<string> sources, List<string> dests)
        {
            if (sources == null || dests == null || sources.Count != dests.Count)
                return 1;
            try
            {
                for (int i = 0; i < sources.Count; i++)
                {
                    var dir = Path.GetDirectoryName(dests[i]);
                    if (!string.IsNullOrEmpty(dir))
                        Directory.CreateDirectory(dir);
                    File.Copy(sources[i], dests[i], true);
                }
                return 0;
            }
            catch (FileNotFoundException)
            {
                return 2;
            }
            catch (DirectoryNotFoundException)
            {
                return 3;
            }
            catch (UnauthorizedAccessException)
            {
                return 5;
            }
            catch (IOException)
            {
                return 32;
            }
        }

        public static string GetErrorString(int code)
        {
            switch (code)
            {
                case 0: return "OK";
                case 1: return "invalid arguments";
                case 2: return "file not found";
                case 3: return "path not found";
                case 5: return "access denied";
                case 32: return "file in use or I/O error";
                default: return "error " + code;
            }
        }
    }
}
