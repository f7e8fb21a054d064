/*
 * Bridges one UI Automation event registration to a caller's delegate. The constructor captures
 * the element, scope, event id and cache request. The base class runs TrySubscribe and
 * TryUnsubscribe on the context's worker thread. Each incoming HandleAutomationEvent callback is
 * queued onto that same worker thread instead of calling the delegate inline.
 */
using System;
using Elvera.Utils.NativeWorkerThread;
using UIAutomationClient;

namespace Elvera.Utils.Automation.UIAutomation.EventListeners
{
    internal sealed class AutomationEventListener : UIAutomationListenerBase, IUIAutomationEventHandler
    {
        private readonly IUIAutomation _automationClient;
        private readonly IUIAutomationElement _element;
        private readonly TreeScope _scope;
        private readonly int _eventId;
        private readonly IUIAutomationCacheRequest _cacheRequest;
        private readonly Action<IUIAutomationElement, int> _handler;

        public AutomationEventListener(
            IAutomationContext automationContext,
            IUIAutomationElement element,
            TreeScope scope,
            int eventId,
            IUIAutomationCacheRequest cacheRequest,
            Action<IUIAutomationElement, int> handler)
            : base(automationContext.WorkerThread)
        {
            _automationClient = automationContext.Client;
            _element = element;
            _scope = scope;
            _eventId = eventId;
            _cacheRequest = cacheRequest;
            _handler = handler;
        }

        /// <summary>
        /// This object is passed as the handler, so TryUnsubscribe must pass the same instance,
        /// event id and element for UI Automation to find the registration.
        /// </summary>
        protected override void TrySubscribe() => _automationClient.AddAutomationEventHandler(
            _eventId,
            _element,
            _scope,
            _cacheRequest,
            this);

        protected override void TryUnsubscribe() => _automationClient.RemoveAutomationEventHandler(_eventId, _element, this);

        public void HandleAutomationEvent(IUIAutomationElement sender, int eventId)
        {
            InvokeHandler(() => _handler(sender, eventId));
        }
    }
}
