using System;
using System.Runtime.InteropServices;

namespace UISource
{
    internal static class NativeMethods
    {
        /// <summary>Sends a key press (flags 0) or release (flags 2, KEYEVENTF_KEYUP) to the focused window.</summary>
        [DllImport("user32.dll", EntryPoint = "keybd_event")]
        internal static extern void SendKey(byte bVk, byte bScan, uint dwFlags, UIntPtr dwExtraInfo);
    }
}
