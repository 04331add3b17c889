/*
 * Registers system-wide hotkeys on a WPF window through Win32 RegisterHotKey and routes the
 * resulting WM_HOTKEY messages to callbacks. Register hooks the window's message loop and takes
 * the next id from a counter seeded with a global atom. It then stores the callback under that id
 * in a static dictionary, which WndProc reads. Unregister finds the ids whose callback matches and
 * releases each hotkey and its atom. The window must already have a native handle when Register is
 * called.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using Diagnosis.PInvoke;
using Obledex.Phoenix.LogService;

namespace Diagnosis
{
    /// <summary>
    /// 屏蔽系统热键并自定义默认响应事件
    /// </summary>
    class RegisterHotkey
    {
        /// <summary>
        /// Seed for hotkey ids: a global atom made from a fresh GUID string, advanced by one on
        /// each Register call.
        /// </summary>
        private static int keyId = NativeMethods.GlobalAddAtom(System.Guid.NewGuid().ToString());

        /// <summary>
        /// Maps a hotkey id to its callback; it is static, so it is shared across all windows.
        /// </summary>
        private static Dictionary<int, HotkeyCallBackEventHandler> hotkeyList = new Dictionary<int, HotkeyCallBackEventHandler>();

        /// <summary>
        /// 热键回调事件
        /// </summary>
        public delegate void HotkeyCallBackEventHandler();

        /// <summary>
        /// 注册全局热键并指定响应事件
        /// </summary>
        /// <param name="window"></param>
        /// <param name="fsModifiers"></param>
        /// <param name="key"></param>
        /// <param name="callBack"></param>
        public static void Register(Window window, HotkeyModifiers fsModifiers, Key key, HotkeyCallBackEventHandler callBack)
        {
            IntPtr windowHandle = new WindowInteropHelper(window).Handle;
            HwndSource src = HwndSource.FromHwnd(windowHandle);
            // Hooks WndProc into the window's message processing so that WM_HOTKEY reaches the
            // dictionary lookup.
            src.AddHook(WndProc);

            // Post-increment: this call uses the current counter value, and the next call gets one
            // more.
            var id = keyId++;
            // Converts the WPF Key into the Win32 virtual-key code that RegisterHotKey expects.
            int VirtualKey = KeyInterop.VirtualKeyFromKey(key);
            if (!NativeMethods.RegisterHotKey(windowHandle, id, fsModifiers, (uint)VirtualKey))
            {
                // When registration fails, for example because the combination is already taken,
                // the callback is not stored.
                Log.Warning("Register hotkey failed.");
                return;
            }
            hotkeyList[id] = callBack;
        }

        /// <summary>
        /// 响应热键
        /// </summary>
        /// <param name="hwnd"></param>
        /// <param name="msg"></param>
        /// <param name="wParam"></param>
        /// <param name="lParam"></param>
        /// <param name="handled"></param>
        /// <returns></returns>
        static IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            const int WM_HOTKEY = 0x312;
            if (msg == WM_HOTKEY)
            {
                // For WM_HOTKEY, wParam carries the id that was passed to RegisterHotKey.
                int param = wParam.ToInt32();
                HotkeyCallBackEventHandler callback;
                if (hotkeyList.TryGetValue(param, out callback))
                {
                    callback();
                    // Only known ids are marked handled; other hotkey messages pass on to later
                    // hooks.
                    handled = true;
                }
            }
            // Returns zero as the hook contract allows; whether the message was consumed is
            // reported through handled.
            return IntPtr.Zero;
        }

        /// <summary>
        /// 注销热键
        /// </summary>
        /// <param name="window"></param>
        /// <param name="callBack"></param>
        public static void Unregister(Window window, HotkeyCallBackEventHandler callBack)
        {
            IntPtr windowHandle = new WindowInteropHelper(window).Handle;
            // Matches callbacks by delegate equality, so every id registered with this same
            // callback is released.
            foreach (var info in hotkeyList)
            {
                if (info.Value == callBack)
                {
                    NativeMethods.UnregisterHotKey(windowHandle, info.Key);
                    NativeMethods.GlobalDeleteAtom((ushort)info.Key);
                }
            }
        }
    }
}
