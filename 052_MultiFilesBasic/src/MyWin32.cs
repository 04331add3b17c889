using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace MultiFilesBasic
{
    /// <summary>
    /// The shell file operation (shell32 SHFileOperation) used to copy list folders. Off Windows the
    /// copy that the callers ask for (FO_COPY of a '\0'-separated list into one folder) is done in
    /// managed code.
    /// </summary>
    public static class MyWin32
    {
        public enum FileFuncFlags : uint
        {
            FO_MOVE = 0x1,
            FO_COPY = 0x2,
            FO_DELETE = 0x3,
            FO_RENAME = 0x4,
        }

        [Flags]
        public enum FILEOP_FLAGS : ushort
        {
            FOF_SILENT = 0x0004,
            FOF_NOCONFIRMATION = 0x0010,
            FOF_NOCONFIRMMKDIR = 0x0200,
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct SHFILEOPSTRUCT
        {
            public IntPtr hwnd;
            public FileFuncFlags wFunc;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string pFrom;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string pTo;
            public FILEOP_FLAGS fFlags;
            [MarshalAs(UnmanagedType.Bool)]
            public bool fAnyOperationsAborted;
            public IntPtr hNameMappings;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string lpszProgressTitle;
        }

        /// <summary>
        /// The W entry point takes the Unicode strings the struct is marshalled with. As the shell
        /// API requires, pFrom and pTo must each end with an extra '\0'.
        /// </summary>
        [DllImport("shell32.dll", CharSet = CharSet.Unicode, EntryPoint = "SHFileOperationW")]
        private static extern int SHFileOperationNative(ref SHFILEOPSTRUCT lpFileOp);

        /// <summary>
        /// Returns 0 on success.
        /// </summary>
        public static int SHFileOperation(ref SHFILEOPSTRUCT lpFileOp)
        {
            // Only Windows NT platforms reach shell32. Every other platform takes the managed copy
            // below.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                return SHFileOperationNative(ref lpFileOp);
            }
            if (lpFileOp.wFunc != FileFuncFlags.FO_COPY)
            {
                // Off Windows only FO_COPY is handled. Move, delete and rename throw
                // NotSupportedException.
                throw new NotSupportedException(lpFileOp.wFunc.ToString());
            }
            // The '\0' terminators are stripped from the target. The target folder is then
            // created, so the copy also works when it does not exist yet.
            string target = lpFileOp.pTo.TrimEnd('\0');
            Directory.CreateDirectory(target);
            foreach (string source in lpFileOp.pFrom.Split('\0').Where(p => p.Length > 0))
            {
                // Trailing separators are trimmed so GetFileName returns the last folder.
                // "/data/listA/" gives "listA", not an empty name.
                CopyEntry(source, System.IO.Path.Combine(target, System.IO.Path.GetFileName(source.TrimEnd('/', '\\'))));
            }
            // Managed failures throw instead of returning a nonzero code, so this path only ever
            // returns 0.
            return 0;
        }

        private static void CopyEntry(string source, string target)
        {
            if (Directory.Exists(source))
            {
                Directory.CreateDirectory(target);
                foreach (string entry in Directory.GetFileSystemEntries(source))
                {
                    CopyEntry(entry, System.IO.Path.Combine(target, System.IO.Path.GetFileName(entry)));
                }
            }
            else
            {
                // An existing file at the target is overwritten without prompting.
                File.Copy(source, target, true);
            }
        }
    }
}
