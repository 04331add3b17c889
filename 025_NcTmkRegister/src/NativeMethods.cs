/*
 * Declares the shell32 SHChangeNotify entry point, which tells the Windows shell that something it
 * displays has changed.
 */
using System;
using System.Runtime.InteropServices;

namespace NcTmkRegister
{
    public static class NativeMethods
    {
        public const string SHELL32 = "shell32.dll";

        [DllImport("shell32.dll")]
        public static extern void SHChangeNotify(uint wEventId, uint uFlags, IntPtr dwItem1, IntPtr dwItem2);
    }
}
