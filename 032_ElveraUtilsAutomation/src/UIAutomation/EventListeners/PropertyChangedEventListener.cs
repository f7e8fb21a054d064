/*
 * Forwards UI Automation property-change events for the chosen properties on an element and its
 * scope to a caller's delegate. The base class queues registration and removal on the context's
 * worker thread. Each callback is queued there too, carrying the sender, the property id and the
 * new value.
 */
using System;
using Elvera.Utils.NativeWorkerThread;
using UIAutomationClient;

namespace Elvera.Utils.Automation.UIAutomation.EventListeners
{
    internal sealed class PropertyChangedEventListener : UIAutomationListenerBase, IUIAutomationPropertyChangedEventHandler
    {
        private readonly IUIAutomation _automationClient;
        private readonly IUIAutomationElement _element;
        private readonly TreeScope _scope;
        /// <summary>
        /// These property ids are handed to UI Automation when subscribing; this class does not
        /// filter them again.
        /// </summary>
        private readonly int[] _propertyArray;
        private readonly IUIAutomationCacheRequest _cacheRequest;
        private readonly Action<IUIAutomationElement, int, object> _handler;

        public PropertyChangedEventListener(
            IAutomationContext automationContext,
            IUIAutomationElement element,
            TreeScope scope,
            int[] propertyArray,
            IUIAutomationCacheRequest cacheRequest,
            Action<IUIAutomationElement, int, object> handler)
            : base(automationContext.WorkerThread)
        {
            _automationClient = automationContext.Client;
            _element = element;
            _scope = scope;
            _propertyArray = propertyArray;
            _cacheRequest = cacheRequest;
            _handler = handler;
        }

        protected override void TrySubscribe() => _automationClient.AddPropertyChangedEventHandler(
            _element,
            _scope,
            _cacheRequest,
            this,
            _propertyArray);

        /// <summary>
        /// Removal identifies the registration by the element and this handler instance, so the
        /// property list is not needed here.
        /// </summary>
        protected override void TryUnsubscribe() => _automationClient.RemovePropertyChangedEventHandler(_element, this);

        public void HandlePropertyChangedEvent(IUIAutomationElement sender, int propertyId, object newValue)
        {
            InvokeHandler(() => _handler(sender, propertyId, newValue));
        }
    }
}
