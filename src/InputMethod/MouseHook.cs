using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace InputMethod
{
    /// <summary>
    /// 全局鼠标钩子：左键双击时触发OnMouseDbClick_TZWZ
    /// </summary>
    [LicenseProvider(typeof(Licensing.ActivationLicenseProvider))]
    public class MouseHook
    {
        private const int WM_LBUTTONDOWN = 0x0201;

        private IntPtr hookHandle = IntPtr.Zero;
        // Held here so the callback lives as long as the hook.
        private MouseWin32Api.HookProc hookProc;
        private DateTime lastLeftDown = DateTime.MinValue;

        public event MouseEventHandler OnMouseDbClick_TZWZ;

        public void SetMouseHook()
        {
            if (hookHandle != IntPtr.Zero) return;
            hookProc = MouseHookProc;
            hookHandle = MouseWin32Api.SetHook(MouseWin32Api.WH_MOUSE_LL, hookProc);
        }

        public void UnMouseHook()
        {
            MouseWin32Api.Unhook(ref hookHandle);
        }

        private int MouseHookProc(int nCode, IntPtr wParam, IntPtr lParam)
        {
            if (nCode >= 0 && wParam == (IntPtr)WM_LBUTTONDOWN)
            {
                DateTime now = DateTime.Now;
                // Two left-button downs within the system's double-click time make a double-click;
                // a third down starts a new pair.
                if ((now - lastLeftDown).TotalMilliseconds <= MouseWin32Api.GetDoubleClickTime())
                {
                    lastLeftDown = DateTime.MinValue;
                    // The screen point is the first field of MSLLHOOKSTRUCT.
                    OnMouseDbClick_TZWZ?.Invoke(this, new MouseEventArgs(MouseButtons.Left, 2, Marshal.ReadInt32(lParam), Marshal.ReadInt32(lParam, 4), 0));
                }
                else lastLeftDown = now;
            }
            return MouseWin32Api.CallNextHookEx(hookHandle, nCode, wParam, lParam);
        }

        static MouseHook()
        {
            LicenseManager.Validate(typeof(MouseHook));
        }
    }
}
