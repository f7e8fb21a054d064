/*
 * Registers a focus-changed handler on the UI Automation client and forwards each newly focused
 * element to the caller's delegate. The base class queues the registration, the removal and every
 * delegate call onto the supplied worker thread.
 */
using System;
using Elvera.Utils.NativeWorkerThread;
using UIAutomationClient;

namespace Elvera.Utils.Automation.UIAutomation.EventListeners
{
    internal sealed class FocusChangedEventListener : UIAutomationListenerBase, IUIAutomationFocusChangedEventHandler
    {
        private readonly IUIAutomation _automationClient;
        private readonly IUIAutomationCacheRequest _cacheRequest;
        private readonly Action<IUIAutomationElement> _handler;

        public FocusChangedEventListener(IWorkerThread workerThread, IUIAutomation automationClient, IUIAutomationCacheRequest cacheRequest, Action<IUIAutomationElement> handler)
            : base(workerThread)
        {
            _automationClient = automationClient;
            _cacheRequest = cacheRequest;
            _handler = handler;
        }

        protected override void TrySubscribe() => _automationClient.AddFocusChangedEventHandler(
            _cacheRequest,
            this);

        /// <summary>
        /// Focus registration is not tied to an element or a scope, so removal needs only this same
        /// handler instance.
        /// </summary>
        protected override void TryUnsubscribe() => _automationClient.RemoveFocusChangedEventHandler(this);

        public void HandleFocusChangedEvent(IUIAutomationElement sender)
        {
            InvokeHandler(() => _handler(sender));
        }
    }
}
