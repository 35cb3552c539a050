using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace InputMethod
{
    /// <summary>
    /// 全局键盘钩子：按键按下时触发OnKeyDownEvent
    /// </summary>
    [LicenseProvider(typeof(Licensing.ActivationLicenseProvider))]
    public class KeyboardHook
    {
        private const int WM_KEYDOWN = 0x0100;
        private const int WM_SYSKEYDOWN = 0x0104;

        private IntPtr hookHandle = IntPtr.Zero;
        // Held here so the callback lives as long as the hook.
        private MouseWin32Api.HookProc hookProc;

        public event KeyEventHandler OnKeyDownEvent;

        public void SetKeyboardHook()
        {
            if (hookHandle != IntPtr.Zero) return;
            hookProc = KeyboardHookProc;
            hookHandle = MouseWin32Api.SetHook(MouseWin32Api.WH_KEYBOARD_LL, hookProc);
        }

        public void UnKeyboardHook()
        {
            MouseWin32Api.Unhook(ref hookHandle);
        }

        private int KeyboardHookProc(int nCode, IntPtr wParam, IntPtr lParam)
        {
            if (nCode >= 0 && (wParam == (IntPtr)WM_KEYDOWN || wParam == (IntPtr)WM_SYSKEYDOWN))
            {
                // The virtual-key code is the first field of KBDLLHOOKSTRUCT.
                Keys key = (Keys)Marshal.ReadInt32(lParam) | Control.ModifierKeys;
                OnKeyDownEvent?.Invoke(this, new KeyEventArgs(key));
            }
            return MouseWin32Api.CallNextHookEx(hookHandle, nCode, wParam, lParam);
        }

        static KeyboardHook()
        {
            LicenseManager.Validate(typeof(KeyboardHook));
        }
    }
}
