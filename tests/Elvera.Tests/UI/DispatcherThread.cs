using System;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Threading;
using Xunit;

namespace Elvera.Tests.UI
{
    /// <summary>
    /// Runs a view model's scenario on a thread of its own with a dispatcher, as the UI thread
    /// would, and pumps that dispatcher while waiting.
    /// </summary>
    internal static class DispatcherThread
    {
        public static void Run(Action scenario)
        {
            ExceptionDispatchInfo failure = null;
            var thread = new Thread(() =>
            {
                try
                {
                    _ = Dispatcher.CurrentDispatcher;
                    scenario();
                }
                catch (Exception e)
                {
                    failure = ExceptionDispatchInfo.Capture(e);
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            failure?.Throw();
        }

        /// <summary>
        /// Pumps the current thread's dispatcher until the condition holds, at most the timeout.
        /// </summary>
        public static void PumpUntil(Func<bool> condition, int timeoutMs = 5000)
        {
            var deadline = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            while (!condition() && DateTime.UtcNow < deadline)
            {
                var frame = new DispatcherFrame();
                var timer = new DispatcherTimer(TimeSpan.FromMilliseconds(20), DispatcherPriority.Background,
                    (sender, _) =>
                    {
                        ((DispatcherTimer)sender).Stop();
                        frame.Continue = false;
                    },
                    Dispatcher.CurrentDispatcher);
                timer.Start();
                Dispatcher.PushFrame(frame);
            }

            Assert.True(condition());
        }
    }
}
