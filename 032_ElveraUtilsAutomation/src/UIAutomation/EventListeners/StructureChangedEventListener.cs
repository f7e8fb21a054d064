/*
 * Forwards UI Automation structure-change events for an element and its scope to a caller's
 * delegate. Registration, removal and each delegate call are queued on the context's worker thread
 * through the base class.
 */
using System;
using Elvera.Utils.NativeWorkerThread;
using JetBrains.Annotations;
using UIAutomationClient;

namespace Elvera.Utils.Automation.UIAutomation.EventListeners
{
    internal sealed class StructureChangedEventListener : UIAutomationListenerBase, IUIAutomationStructureChangedEventHandler
    {
        private readonly IUIAutomation _automationClient;
        private readonly IUIAutomationElement _element;
        private readonly TreeScope _scope;
        private readonly IUIAutomationCacheRequest _cacheRequest;
        [CanBeNull]
        private readonly Action<IUIAutomationElement, StructureChangeType, Array> _handler;

        public StructureChangedEventListener(
            IAutomationContext automationContext,
            IUIAutomationElement element,
            TreeScope scope,
            IUIAutomationCacheRequest cacheRequest,
            Action<IUIAutomationElement, StructureChangeType, Array> handler)
            : base(automationContext.WorkerThread)
        {
            _automationClient = automationContext.Client;
            _element = element;
            _scope = scope;
            _cacheRequest = cacheRequest;
            _handler = handler;
        }

        /// <summary>
        /// This instance is the registered handler, so removal must pass the same instance together
        /// with the same element.
        /// </summary>
        protected override void TrySubscribe() => _automationClient.AddStructureChangedEventHandler(
            _element,
            _scope,
            _cacheRequest,
            this);

        protected override void TryUnsubscribe() => _automationClient.RemoveStructureChangedEventHandler(_element, this);

        /// <summary>
        /// The runtime id arrives as an int[] but reaches the delegate through its Array-typed
        /// parameter, so consumers must cast it back to read the ids.
        /// </summary>
        public void HandleStructureChangedEvent(IUIAutomationElement sender, StructureChangeType changeType, int[] runtimeId)
        {
            InvokeHandler(() => _handler(sender, changeType, runtimeId));
        }
    }
}
