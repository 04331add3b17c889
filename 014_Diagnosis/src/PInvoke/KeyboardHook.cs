using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Diagnosis.PInvoke
{
    /// <summary>A key that went down, with the modifier keys held at that moment.</summary>
    public class KeyboardHookEventArgs : EventArgs
    {
        public KeyboardHookEventArgs(Keys key, bool isAltPressed, bool isCtrlPressed, bool isShiftPressed, bool isWinPressed)
        {
            Key = key;
            this.isAltPressed = isAltPressed;
            this.isCtrlPressed = isCtrlPressed;
            this.isShiftPressed = isShiftPressed;
            this.isWinPressed = isWinPressed;
        }

        /// <summary>The Win32 virtual-key code of the key.</summary>
        public Keys Key { get; private set; }

        public bool isAltPressed { get; private set; }

        public bool isCtrlPressed { get; private set; }

        public bool isShiftPressed { get; private set; }

        public bool isWinPressed { get; private set; }
    }

    /// <summary>
    /// A global low-level keyboard hook (WH_KEYBOARD_LL): every key-down anywhere in the session
    /// raises KeyDownEvent. It is set when made and removed by StopHook or Dispose.
    /// </summary>
    public class KeyboardHook : IDisposable
    {
        public delegate void KeyDownEventDelegate(KeyboardHookEventArgs e);

        public event KeyDownEventDelegate KeyDownEvent;

        private IntPtr hookHandle = IntPtr.Zero;
        // kept in a field so the collector does not take the delegate the hook calls
        private readonly NativeMethods.LowLevelKeyboardProc hookProc;

        public KeyboardHook()
        {
            hookProc = HookCallback;
            StartHook();
        }

        public void StartHook()
        {
            if (hookHandle != IntPtr.Zero)
                return;
            using (Process process = Process.GetCurrentProcess())
            using (ProcessModule module = process.MainModule)
            {
                hookHandle = NativeMethods.SetWindowsHookEx(NativeMethods.WH_KEYBOARD_LL, hookProc, NativeMethods.GetModuleHandle(module.ModuleName), 0);
            }
        }

        public void StopHook()
        {
            if (hookHandle == IntPtr.Zero)
                return;
            NativeMethods.UnhookWindowsHookEx(hookHandle);
            hookHandle = IntPtr.Zero;
        }

        private IntPtr HookCallback(int nCode, IntPtr wParam, IntPtr lParam)
        {
            if (nCode >= 0 && (wParam == (IntPtr)NativeMethods.WM_KEYDOWN || wParam == (IntPtr)NativeMethods.WM_SYSKEYDOWN))
            {
                // KBDLLHOOKSTRUCT starts with the virtual-key code
                int vkCode = Marshal.ReadInt32(lParam);
                var args = new KeyboardHookEventArgs((Keys)vkCode,
                    IsDown(Keys.Menu), IsDown(Keys.ControlKey), IsDown(Keys.ShiftKey),
                    IsDown(Keys.LWin) || IsDown(Keys.RWin));
                KeyDownEvent?.Invoke(args);
            }
            return NativeMethods.CallNextHookEx(hookHandle, nCode, wParam, lParam);
        }

        private static bool IsDown(Keys key)
        {
            return (NativeMethods.GetKeyState((int)key) & 0x8000) != 0;
        }

        public void Dispose()
        {
            StopHook();
            GC.SuppressFinalize(this);
        }
    }
}
