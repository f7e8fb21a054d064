// Stand-in for the Windows host API: UI Automation's COM interop (UIAutomationClient), which this
// machine lacks; the client over the in-memory tree of UIAutomationClient.StandIn.
using System;
using System.Linq;
using UIAutomationClient.StandIn;

namespace UIAutomationClient
{
    /// <summary>
    /// The UI Automation client: it reads the desktop of <see cref="UiDesktop"/> and subscribes to
    /// its events.
    /// </summary>
    public class CUIAutomationClass : CUIAutomation
    {
        public IUIAutomationElement GetRootElement() => new Element(UiDesktop.Root, null);

        public IUIAutomationTreeWalker RawViewWalker => new TreeWalker(Condition.True());

        /// <summary>Every node of the stand-in is a control element.</summary>
        public IUIAutomationTreeWalker ControlViewWalker => new TreeWalker(Condition.True());

        public IUIAutomationCondition RawViewCondition => Condition.True();

        public IUIAutomationCacheRequest CreateCacheRequest() => new CacheRequest();

        public IUIAutomationCondition CreateTrueCondition() => Condition.True();

        public IUIAutomationCondition CreatePropertyCondition(int propertyId, object value) =>
            Condition.Property(propertyId, value, PropertyConditionFlags.PropertyConditionFlags_None);

        public IUIAutomationCondition CreatePropertyConditionEx(int propertyId, object value, PropertyConditionFlags flags) =>
            Condition.Property(propertyId, value, flags);

        public IUIAutomationCondition CreateAndCondition(IUIAutomationCondition condition1, IUIAutomationCondition condition2) =>
            Condition.And(condition1, condition2);

        public IUIAutomationCondition CreateOrCondition(IUIAutomationCondition condition1, IUIAutomationCondition condition2) =>
            Condition.Or(condition1, condition2);

        public IUIAutomationTreeWalker CreateTreeWalker(IUIAutomationCondition pCondition) => new TreeWalker(pCondition);

        /// <summary>The element of an accessible object, or of its child childId (from 1).</summary>
        public IUIAutomationElement ElementFromIAccessible(IAccessible accessible, int childId)
        {
            var node = AccessibleObject.NodeOf(accessible) ?? throw new ArgumentException("Not an accessible object of this desktop", nameof(accessible));
            return new Element(childId > 0 ? node.Children[childId - 1] : node, null);
        }

        public void AddAutomationEventHandler(int eventId, IUIAutomationElement element, TreeScope scope,
            IUIAutomationCacheRequest cacheRequest, IUIAutomationEventHandler handler) =>
            Subscribe(eventId, element, scope, cacheRequest, handler);

        public void RemoveAutomationEventHandler(int eventId, IUIAutomationElement element, IUIAutomationEventHandler handler) =>
            UiDesktop.Unsubscribe(eventId, Element.NodeOf(element), handler);

        public void AddPropertyChangedEventHandler(IUIAutomationElement element, TreeScope scope,
            IUIAutomationCacheRequest cacheRequest, IUIAutomationPropertyChangedEventHandler handler, int[] propertyArray) =>
            Subscribe(UIA_EventIds.UIA_AutomationPropertyChangedEventId, element, scope, cacheRequest, handler, propertyArray.ToArray());

        public void RemovePropertyChangedEventHandler(IUIAutomationElement element, IUIAutomationPropertyChangedEventHandler handler) =>
            UiDesktop.Unsubscribe(UIA_EventIds.UIA_AutomationPropertyChangedEventId, Element.NodeOf(element), handler);

        public void AddStructureChangedEventHandler(IUIAutomationElement element, TreeScope scope,
            IUIAutomationCacheRequest cacheRequest, IUIAutomationStructureChangedEventHandler handler) =>
            Subscribe(UIA_EventIds.UIA_StructureChangedEventId, element, scope, cacheRequest, handler);

        public void RemoveStructureChangedEventHandler(IUIAutomationElement element, IUIAutomationStructureChangedEventHandler handler) =>
            UiDesktop.Unsubscribe(UIA_EventIds.UIA_StructureChangedEventId, Element.NodeOf(element), handler);

        public void AddFocusChangedEventHandler(IUIAutomationCacheRequest cacheRequest, IUIAutomationFocusChangedEventHandler handler) =>
            UiDesktop.Subscribe(new UiDesktop.Subscription
            {
                EventId = UIA_EventIds.UIA_AutomationFocusChangedEventId,
                CacheRequest = (CacheRequest)cacheRequest,
                Handler = handler ?? throw new ArgumentNullException(nameof(handler)),
            });

        public void RemoveFocusChangedEventHandler(IUIAutomationFocusChangedEventHandler handler) =>
            UiDesktop.Unsubscribe(UIA_EventIds.UIA_AutomationFocusChangedEventId, null, handler);

        private static void Subscribe(int eventId, IUIAutomationElement element, TreeScope scope,
            IUIAutomationCacheRequest cacheRequest, object handler, int[] properties = null) =>
            UiDesktop.Subscribe(new UiDesktop.Subscription
            {
                EventId = eventId,
                Node = Element.NodeOf(element),
                Scope = scope,
                CacheRequest = (CacheRequest)cacheRequest,
                Handler = handler ?? throw new ArgumentNullException(nameof(handler)),
                Properties = properties,
            });
    }
}
