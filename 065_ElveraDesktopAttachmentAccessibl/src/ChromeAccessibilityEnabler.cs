/*
 * Turns on accessibility in Chrome windows by sending each render-widget window a WM_GETOBJECT
 * message. The constructor does this once for Chrome windows already open: it takes each top-level
 * window whose class name starts with the Chrome prefix, then each of its child windows of the
 * render-widget class. After that, a WinEvent hook covers windows that signal later. When an alert
 * event arrives whose object id equals the honeypot id, the same message goes to that window.
 */
using System;
using System.Collections.Generic;
using Elvera.Env.WinEvents.Hooks;
using Elvera.Utils.Diagnostics;
using Elvera.Utils.Disposable;
using Elvera.Utils.Hooks;
using Elvera.Utils.NativeWorkerThread;
using PInvoke;
using static PInvoke.User32;

namespace Elvera.Desktop.Attachment.Accessible2 {
    public class ChromeAccessibilityEnabler: DisposableBase {
        // https://www.chromium.org/developers/design-documents/accessibility#restore-accessibility-on-windows
        // for accessibility, we use following class name prefixes
        // to identify Chrome main windows:
        // * Chrome_WidgetWin_0: Chrome window in Windows version < 7, e.g. XP.
        // * Chrome_WidgetWin_1: Chrome window in Windows version >= 7.
        private static readonly string _chromeWindowClassPrefix = "Chrome";

        // https://stackoverflow.com/a/22821083
        private static readonly string _chromeRenderWidgetHostWindowClass = "Chrome_RenderWidgetHostHWND";

        private const int _idScreenReaderHoneyPot = 1;

        public ChromeAccessibilityEnabler(
            IWorkerThreadFactory workerThreadFactory,
            IWinEventHookFactory winEventHookFactory) {

            var workerThread = GlobalHookContext.GetHookThread(workerThreadFactory);

            // The event range starts and ends at EVENT_SYSTEM_ALERT, so only alerts reach
            // OnWinEvent. The hook sits in DisposeBag so that it is released when this object is
            // disposed.
            DisposeBag.Add(winEventHookFactory.Create(
                OnWinEvent, workerThread, WindowsEventHookType.EVENT_SYSTEM_ALERT,
                WindowsEventHookType.EVENT_SYSTEM_ALERT, "Chrome Accessibility Enabler"));

            // enable the screen reader honeypot for already running chrome instances
            foreach (var parentHwnd in  EnumerateWindows()) {
                var parentClass = GetClassName(parentHwnd, 256);
                // A null class name is skipped.
                if (parentClass != null && parentClass.StartsWith(_chromeWindowClassPrefix)) {
                    // FindWindowEx with a parent handle searches only that parent's direct
                    // children.
                    foreach (var hwnd in EnumerateWindows(parentHwnd, _chromeRenderWidgetHostWindowClass)) {
                        EnableChromeAccessibility(hwnd);
                    }
                }
            }            
        }

        private void OnWinEvent(WindowsEventHookType eventId, IntPtr hwnd, int idObject, int idChild) {
            if (eventId == WindowsEventHookType.EVENT_SYSTEM_ALERT
                && idObject == _idScreenReaderHoneyPot)
            {
                EnableChromeAccessibility(hwnd);
            }
        }
    
        private void EnableChromeAccessibility(IntPtr hwnd) {
            // SendMessage blocks until the target window handles the message, and its result is
            // ignored.
            SendMessage(hwnd, WindowMessage.WM_GETOBJECT, IntPtr.Zero, (IntPtr) 1L);
        }

        private IEnumerable<IntPtr> EnumerateWindows(IntPtr parent = default(IntPtr),
            string windowClass = null, string windowTitle = null) {
            // A zero parent searches top-level windows, and null class or title matches any. Each
            // later call resumes after the previous handle until it returns zero.
            var hwnd = FindWindowEx(parent, IntPtr.Zero, windowClass, windowTitle);
            while (hwnd != IntPtr.Zero) {
                yield return hwnd;
                hwnd = FindWindowEx(parent, hwnd, windowClass, windowTitle);
            }
        }
    }
}
