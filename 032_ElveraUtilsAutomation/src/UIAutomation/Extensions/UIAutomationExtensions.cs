/*
 * Adds a focus-changed subscription to a UI Automation client by building a
 * FocusChangedEventListener on the given worker thread. It queues the registration and returns a
 * token whose disposal queues removal.
 */
using System;
using Elvera.Utils.Automation.UIAutomation.EventListeners;
using Elvera.Utils.NativeWorkerThread;
using UIAutomationClient;

namespace Elvera.Utils.Automation.UIAutomation.Extensions
{
    public static class UIAutomationExtensions
    {
        public static IDisposable AddFocusChangedEventHandler(
            this IUIAutomation automationClient,
            IUIAutomationCacheRequest cacheRequest,
            IWorkerThread workerThread,
            Action<IUIAutomationElement> handler)
        {
            return new FocusChangedEventListener(workerThread, automationClient, cacheRequest, handler)
                .StartListening();
        }
    }
}
