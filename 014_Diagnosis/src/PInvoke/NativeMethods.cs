using System;
using System.Runtime.InteropServices;

namespace Diagnosis.PInvoke
{
    /// <summary>Modifier keys of a global hotkey (RegisterHotKey's fsModifiers).</summary>
    [Flags]
    public enum HotkeyModifiers : uint
    {
        MOD_ALT = 0x0001,
        MOD_CONTROL = 0x0002,
        MOD_SHIFT = 0x0004,
        MOD_WIN = 0x0008,
        /// <summary>
        /// This is 0x0006, the OR of the Control and Shift bits.
        /// </summary>
        MOD_CONTROL_SHIFT = MOD_CONTROL | MOD_SHIFT,
    }

    /// <summary>The Windows calls of the hotkey and the keyboard hook (user32 / kernel32).</summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// SetLastError = true lets Marshal.GetLastWin32Error report why a call returned 0 or
        /// false.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern ushort GlobalAddAtom(string lpString);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern ushort GlobalDeleteAtom(ushort nAtom);

        [DllImport("user32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool RegisterHotKey(IntPtr hWnd, int id, HotkeyModifiers fsModifiers, uint vk);

        [DllImport("user32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool UnregisterHotKey(IntPtr hWnd, int id);

        /// <summary>
        /// The delegate handed to SetWindowsHookEx must stay referenced for as long as the hook is
        /// installed. If it is collected, the native side calls into freed memory.
        /// </summary>
        public delegate IntPtr LowLevelKeyboardProc(int nCode, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Low-level keyboard hook id. wParam of the callback carries WM_KEYDOWN or WM_SYSKEYDOWN;
        /// the latter is for keys pressed with Alt.
        /// </summary>
        public const int WH_KEYBOARD_LL = 13;
        public const int WM_KEYDOWN = 0x0100;
        public const int WM_SYSKEYDOWN = 0x0104;

        [DllImport("user32.dll", SetLastError = true)]
        public static extern IntPtr SetWindowsHookEx(int idHook, LowLevelKeyboardProc lpfn, IntPtr hMod, uint dwThreadId);

        [DllImport("user32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool UnhookWindowsHookEx(IntPtr hhk);

        /// <summary>
        /// A hook procedure passes the event on with this call, and must do so unconditionally when
        /// nCode is negative.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern IntPtr CallNextHookEx(IntPtr hhk, int nCode, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// The high bit of the result is set, so the short is negative, while the key is down.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern short GetKeyState(int nVirtKey);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr GetModuleHandle(string lpModuleName);
    }
}
