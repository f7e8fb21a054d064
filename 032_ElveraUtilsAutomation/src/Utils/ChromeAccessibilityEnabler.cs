/*
 * Sends WM_GETOBJECT with _idScreenReaderHoneyPot as lParam to render windows found at
 * construction and to windows that later raise EVENT_SYSTEM_ALERT with that object id. The
 * constructor registers a WinEvent hook on the shared hook thread and keeps it in DisposeBag. It
 * then walks top-level windows whose class starts with "Chrome" and their direct children of class
 * Chrome_RenderWidgetHostHWND.
 */
using System;
using System.Collections.Generic;
using PInvoke;
using Elvera.Utils.Disposable;
using Elvera.Utils.Hooks;
using Elvera.Utils.NativeWorkerThread;
using Elvera.Env.WinEvents.Hooks;

namespace Elvera.Utils.Automation.Utils
{
    public class ChromeAccessibilityEnabler : DisposableBase
    {
        private const int _idScreenReaderHoneyPot = 1;

        private static readonly string _chromeWindowClassPrefix = "Chrome";
        private static readonly string _chromeRenderWidgetHostWindowClass = "Chrome_RenderWidgetHostHWND";

        public ChromeAccessibilityEnabler(IWorkerThreadFactory workerThreadFactory, IWinEventHookFactory winEventHookFactory)
        {
            var hookThread = GlobalHookContext.GetHookThread(workerThreadFactory);

            // The hook is in place before the scan, so an alert raised while scanning is still
            // handled.
            DisposeBag.Add(winEventHookFactory.Create(
                OnWinEvent,
                hookThread,
                User32.WindowsEventHookType.EVENT_SYSTEM_ALERT,
                User32.WindowsEventHookType.EVENT_SYSTEM_ALERT
            ));

            foreach (var hwnd in EnumerateWindows())
            {
                var windowClass = User32.GetClassName(hwnd);
                if (windowClass?.StartsWith(_chromeWindowClassPrefix) ?? false)
                {
                    foreach (var renderWidgetHwnd in EnumerateWindows(hwnd, _chromeRenderWidgetHostWindowClass))
                    {
                        EnableChromeAccessibility(renderWidgetHwnd);
                    }
                }
            }
        }

        private void OnWinEvent(User32.WindowsEventHookType eventId, IntPtr hwnd, int idObject, int idChild)
        {
            // Only alerts whose object id equals _idScreenReaderHoneyPot count; the message goes
            // to the window that raised the event.
            if (eventId == User32.WindowsEventHookType.EVENT_SYSTEM_ALERT && idObject == _idScreenReaderHoneyPot)
            {
                EnableChromeAccessibility(hwnd);
            }
        }

        private void EnableChromeAccessibility(IntPtr hwnd)
        {
            // SendMessage waits until the target window's thread has processed the message.
            User32.SendMessage(hwnd, User32.WindowMessage.WM_GETOBJECT, IntPtr.Zero, (IntPtr)_idScreenReaderHoneyPot);
        }

        /// <summary>
        /// With the default parent, FindWindowEx walks top-level windows, otherwise only direct
        /// children; each call continues after the previous handle until IntPtr.Zero.
        /// </summary>
        private IEnumerable<IntPtr> EnumerateWindows(IntPtr parent = default, string windowClass = null, string windowTitle = null)
        {
            var hwnd = User32.FindWindowEx(parent, IntPtr.Zero, windowClass, windowTitle);
            while (hwnd != IntPtr.Zero)
            {
                yield return hwnd;
                hwnd = User32.FindWindowEx(parent, hwnd, windowClass, windowTitle);
            }
        }
    }
}
