/*
 * Exposes the user32 calls that read and set the system-wide mouse double-click interval, in
 * milliseconds.
 */
using System.Runtime.InteropServices;

namespace PhoenixWood.Project
{
    /// <summary>
    /// 非托管类型
    /// </summary>
   public static class NativeMethods
    {
        [DllImport("user32.dll")]
       public static extern int GetDoubleClickTime();
        [DllImport("user32.dll")]
        public static extern int SetDoubleClickTime(int wCount);
    }
}
