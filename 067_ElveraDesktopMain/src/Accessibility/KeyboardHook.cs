using System;
using System.Runtime.InteropServices;
using System.Windows.Input;
using Elvera.Env.Keyboard;
using Elvera.Utils.Hooks;
using Elvera.Utils.NativeWorkerThread;
using static PInvoke.User32;
using Keys = System.Windows.Forms.Keys;

namespace Elvera.Desktop.Core.Accessibility
{
    /// <summary>
    /// The system-wide keyboard hook: reports each key pressed, with the modifiers then held, to
    /// the hotkey notifier, and keeps a key that a handler took from the focused app. It is set
    /// and removed on the global hook thread, whose message queue brings the keys.
    /// </summary>
    public sealed class KeyboardHook : IDisposable
    {
        private readonly IMessageQueueWorkerThread _hookThread;
        private readonly HotkeyNotifier _hotkeyNotifier;
        // The system calls this delegate until the hook is removed, so the hook keeps it alive.
        private readonly WindowsHookDelegate _proc;
        private readonly IntPtr _handle;

        public KeyboardHook(IWorkerThreadFactory workerThreadFactory, HotkeyNotifier hotkeyNotifier)
        {
            _hookThread = GlobalHookContext.GetHookThread(workerThreadFactory);
            _hotkeyNotifier = hotkeyNotifier;
            _proc = OnKey;
            _handle = _hookThread.ExecuteSync(() => SetWindowsHookEx(WindowsHookType.WH_KEYBOARD_LL, _proc, IntPtr.Zero, 0));
        }

        public void Dispose() => _hookThread.ExecuteSync(() => UnhookWindowsHookEx(_handle));

        private int OnKey(int nCode, IntPtr wParam, IntPtr lParam)
        {
            var message = (WindowMessage)wParam.ToInt32();
            // lParam points to a KBDLLHOOKSTRUCT, whose first field is the virtual-key code.
            if (nCode >= 0 && (message == WindowMessage.WM_KEYDOWN || message == WindowMessage.WM_SYSKEYDOWN)
                && _hotkeyNotifier.OnKeyPressed(new KeyboardKey(ToKey(Marshal.ReadInt32(lParam)), HeldModifiers())))
            {
                return 1;
            }

            return CallNextHookEx(_handle, nCode, wParam, lParam);
        }

        /// <summary>
        /// KeyInterop is not implemented on every runtime; a virtual-key code's Forms key bears the
        /// name of its WPF key.
        /// </summary>
        private static Key ToKey(int virtualKey) =>
            Enum.IsDefined(typeof(Keys), virtualKey) && Enum.TryParse(((Keys)virtualKey).ToString(), true, out Key key) ? key : Key.None;

        private static ModifierKeys HeldModifiers() =>
            (IsDown(Keys.Menu) ? ModifierKeys.Alt : ModifierKeys.None)
            | (IsDown(Keys.ControlKey) ? ModifierKeys.Control : ModifierKeys.None)
            | (IsDown(Keys.ShiftKey) ? ModifierKeys.Shift : ModifierKeys.None)
            | (IsDown(Keys.LWin) || IsDown(Keys.RWin) ? ModifierKeys.Windows : ModifierKeys.None);

        private static bool IsDown(Keys key) => GetAsyncKeyState((int)key) < 0;
    }
}
