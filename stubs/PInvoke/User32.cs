// Stand-in for the Windows host API: User32 as the PInvoke package declares it, which this machine
// lacks; the calls the desktop app makes, over the windows and keyboard of PInvoke.StandIn.
using System;
using System.Linq;
using PInvoke.StandIn;

namespace PInvoke
{
    public static partial class User32
    {
        /// <summary>
        /// The next child of hwndParent (the desktop for zero) after hwndChildAfter whose class and
        /// title match, ignoring case; a null class or title matches any. Zero when there is none.
        /// </summary>
        public static IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter, string lpszClass, string lpszWindow)
        {
            var siblings = WindowManager.ChildrenOf(hwndParent);
            var next = hwndChildAfter == IntPtr.Zero ? 0 : siblings.FindIndex(w => w.Handle == hwndChildAfter) + 1;
            return siblings.Skip(next).FirstOrDefault(w =>
                (lpszClass == null || string.Equals(w.ClassName, lpszClass, StringComparison.OrdinalIgnoreCase))
                && (lpszWindow == null || string.Equals(w.Title, lpszWindow, StringComparison.OrdinalIgnoreCase)))?.Handle ?? IntPtr.Zero;
        }

        /// <summary>The window's class name cut to maxLength - 1 characters; null for no window.</summary>
        public static string GetClassName(IntPtr hWnd, int maxLength = 256)
        {
            var className = WindowManager.Find(hWnd)?.ClassName;
            return className == null || className.Length < maxLength ? className : className.Substring(0, maxLength - 1);
        }

        /// <summary>Delivers the message to the window and returns its answer (zero when unhandled).</summary>
        public static IntPtr SendMessage(IntPtr hWnd, WindowMessage wMsg, IntPtr wParam, IntPtr lParam) =>
            WindowManager.Find(hWnd)?.Receive(wMsg, wParam, lParam) ?? IntPtr.Zero;

        public static bool SetForegroundWindow(IntPtr hWnd)
        {
            if (WindowManager.Find(hWnd) == null)
            {
                return false;
            }

            WindowManager.Foreground = hWnd;
            return true;
        }

        public static IntPtr GetForegroundWindow() => WindowManager.Foreground;

        /// <summary>All windows of the stand-in share one input queue, so this is the foreground one.</summary>
        public static IntPtr GetActiveWindow() => WindowManager.Foreground;

        public static int GetWindowLong(IntPtr hWnd, WindowLongIndexFlags nIndex)
        {
            var window = WindowManager.Find(hWnd);
            switch (nIndex)
            {
                case WindowLongIndexFlags.GWL_STYLE: return unchecked((int)(window?.Style ?? 0));
                case WindowLongIndexFlags.GWL_EXSTYLE: return unchecked((int)(window?.ExStyle ?? 0));
                default: throw new ArgumentOutOfRangeException(nameof(nIndex));
            }
        }

        /// <summary>
        /// Calls lpfnWinEventProc for each event from eventMin to eventMax. Out of context, events
        /// reach it through the message queue of the thread that set the hook (its
        /// synchronization context); a thread without one gets them on the thread that raised them.
        /// </summary>
        public static IntPtr SetWinEventHook(WindowsEventHookType eventMin, WindowsEventHookType eventMax, IntPtr hmodWinEventProc,
            WinEventProc lpfnWinEventProc, int idProcess, int idThread, WindowsEventHookFlags dwFlags) =>
            WindowManager.AddHook(eventMin, eventMax, lpfnWinEventProc);

        public static bool UnhookWinEvent(IntPtr hWinEventHook) => WindowManager.RemoveHook(hWinEventHook);

        /// <summary>Raises an event, as an application does for its windows and objects.</summary>
        public static void NotifyWinEvent(WindowsEventHookType @event, IntPtr hwnd, int idObject, int idChild) =>
            WindowManager.Raise(@event, hwnd, idObject, idChild);

        /// <summary>
        /// Sets a low-level keyboard hook (the only kind the stand-in has): lpfn gets each key the
        /// user presses, newest hook first, on the thread that set it, before the focused window does.
        /// </summary>
        public static IntPtr SetWindowsHookEx(WindowsHookType idHook, WindowsHookDelegate lpfn, IntPtr hMod, int dwThreadId) =>
            idHook == WindowsHookType.WH_KEYBOARD_LL ? WindowManager.AddKeyboardHook(lpfn) : IntPtr.Zero;

        public static bool UnhookWindowsHookEx(IntPtr hhk) => WindowManager.RemoveHook(hhk);

        /// <summary>Passes the key on to the next hook, or to the focused window after the last one.</summary>
        public static int CallNextHookEx(IntPtr hhk, int nCode, IntPtr wParam, IntPtr lParam) =>
            WindowManager.CallNextKeyboardHook(nCode, wParam, lParam);

        /// <summary>The high bit is set while the key (a virtual-key code) is down.</summary>
        public static short GetAsyncKeyState(int vKey) => WindowManager.IsKeyDown(vKey) ? unchecked((short)0x8000) : (short)0;

        public delegate int WindowsHookDelegate(int nCode, IntPtr wParam, IntPtr lParam);

        public delegate void WinEventProc(IntPtr hWinEventHook, WindowsEventHookType @event, IntPtr hwnd, int idObject, int idChild, int dwEventThread, uint dwmsEventTime);
    }
}
