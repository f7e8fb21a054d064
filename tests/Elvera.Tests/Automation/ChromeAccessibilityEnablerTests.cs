using System;
using System.Linq;
using System.Threading;
using Elvera.Env.WinEvents.Hooks;
using Elvera.Utils.Automation.Utils;
using Elvera.Utils.NativeWorkerThread;
using PInvoke;
using PInvoke.StandIn;
using Xunit;

namespace Elvera.Tests.Automation
{
    /// <summary>
    /// The enabler asks each browser renderer window for its accessible object with the screen
    /// reader's id: those open at its start, and those whose page raises the screen-reader alert
    /// later, on the hook thread, until it is disposed.
    /// </summary>
    public class ChromeAccessibilityEnablerTests
    {
        private static readonly (User32.WindowMessage, IntPtr, IntPtr) ScreenReaderProbe =
            (User32.WindowMessage.WM_GETOBJECT, IntPtr.Zero, (IntPtr)1);

        private static bool Probed(IntPtr hwnd, int timeoutMilliseconds)
        {
            var deadline = DateTime.UtcNow.AddMilliseconds(timeoutMilliseconds);
            while (!WindowManager.ReceivedMessages(hwnd).Contains(ScreenReaderProbe) && DateTime.UtcNow < deadline)
            {
                Thread.Sleep(20);
            }

            return WindowManager.ReceivedMessages(hwnd).Contains(ScreenReaderProbe);
        }

        [Fact]
        public void Enabler_probes_open_renderers_and_those_that_raise_the_alert()
        {
            var browser = WindowManager.CreateWindow("Chrome_WidgetWin_1", "Page - Browser");
            var openRenderer = WindowManager.CreateWindow("Chrome_RenderWidgetHostHWND", "", browser);
            var editor = WindowManager.CreateWindow("Notepad", "notes");
            var otherRenderer = WindowManager.CreateWindow("Chrome_RenderWidgetHostHWND", "", editor);

            var workerThreadFactory = new NamedWorkerThreadFactory();
            var enabler = new ChromeAccessibilityEnabler(workerThreadFactory, new WinEventHookFactory(workerThreadFactory));
            Assert.Equal(new[] { ScreenReaderProbe }, WindowManager.ReceivedMessages(openRenderer));
            Assert.Empty(WindowManager.ReceivedMessages(otherRenderer));

            // A page opened later raises the alert with the screen-reader id; other alerts are ignored.
            var laterRenderer = WindowManager.CreateWindow("Chrome_RenderWidgetHostHWND", "", browser);
            User32.NotifyWinEvent(User32.WindowsEventHookType.EVENT_SYSTEM_ALERT, otherRenderer, 2, 0);
            User32.NotifyWinEvent(User32.WindowsEventHookType.EVENT_SYSTEM_ALERT, laterRenderer, 1, 0);
            Assert.True(Probed(laterRenderer, 5000));
            Assert.Empty(WindowManager.ReceivedMessages(otherRenderer));

            enabler.Dispose();
            var closedRenderer = WindowManager.CreateWindow("Chrome_RenderWidgetHostHWND", "", browser);
            User32.NotifyWinEvent(User32.WindowsEventHookType.EVENT_SYSTEM_ALERT, closedRenderer, 1, 0);
            Assert.False(Probed(closedRenderer, 300));
            WindowManager.DestroyWindow(browser);
            WindowManager.DestroyWindow(editor);
        }
    }
}
