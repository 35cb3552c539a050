using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace InputMethod
{
    /// <summary>
    /// user32 functions of the global low-level hooks (KeyboardHook, MouseHook).
    /// </summary>
    [LicenseProvider(typeof(Licensing.ActivationLicenseProvider))]
    public static class MouseWin32Api
    {
        internal const int WH_KEYBOARD_LL = 13;
        internal const int WH_MOUSE_LL = 14;

        internal delegate int HookProc(int nCode, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        internal static extern IntPtr SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hMod, int dwThreadId);

        [DllImport("user32.dll")]
        internal static extern bool UnhookWindowsHookEx(IntPtr hhk);

        [DllImport("user32.dll")]
        internal static extern int CallNextHookEx(IntPtr hhk, int nCode, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Installs a global hook whose callback runs for every process; the caller keeps proc
        /// alive as long as the hook.
        /// </summary>
        internal static IntPtr SetHook(int idHook, HookProc proc)
        {
            return SetWindowsHookEx(idHook, proc, Marshal.GetHINSTANCE(typeof(MouseWin32Api).Module), 0);
        }

        internal static void Unhook(ref IntPtr hook)
        {
            if (hook != IntPtr.Zero) UnhookWindowsHookEx(hook);
            hook = IntPtr.Zero;
        }

        /// <summary>
        /// 系统双击时间（毫秒）
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int GetDoubleClickTime();

        static MouseWin32Api()
        {
            LicenseManager.Validate(typeof(MouseWin32Api));
        }
    }
}
