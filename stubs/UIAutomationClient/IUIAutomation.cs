// Stand-in for the Windows host API: UI Automation's COM interop (UIAutomationClient), which this
// machine lacks; the members the desktop app calls, served by UIAutomationClient.StandIn.
namespace UIAutomationClient
{
    /// <summary>
    /// The client: conditions, cache requests, tree walkers and event subscriptions.
    /// </summary>
    public interface IUIAutomation
    {
        IUIAutomationElement GetRootElement();

        IUIAutomationTreeWalker RawViewWalker { get; }

        IUIAutomationTreeWalker ControlViewWalker { get; }

        IUIAutomationCondition RawViewCondition { get; }

        IUIAutomationCacheRequest CreateCacheRequest();

        IUIAutomationCondition CreateTrueCondition();

        IUIAutomationCondition CreatePropertyCondition(int propertyId, object value);

        IUIAutomationCondition CreatePropertyConditionEx(int propertyId, object value, PropertyConditionFlags flags);

        IUIAutomationCondition CreateAndCondition(IUIAutomationCondition condition1, IUIAutomationCondition condition2);

        IUIAutomationCondition CreateOrCondition(IUIAutomationCondition condition1, IUIAutomationCondition condition2);

        IUIAutomationTreeWalker CreateTreeWalker(IUIAutomationCondition pCondition);

        IUIAutomationElement ElementFromIAccessible(IAccessible accessible, int childId);

        void AddAutomationEventHandler(int eventId, IUIAutomationElement element, TreeScope scope,
            IUIAutomationCacheRequest cacheRequest, IUIAutomationEventHandler handler);

        void RemoveAutomationEventHandler(int eventId, IUIAutomationElement element, IUIAutomationEventHandler handler);

        void AddPropertyChangedEventHandler(IUIAutomationElement element, TreeScope scope,
            IUIAutomationCacheRequest cacheRequest, IUIAutomationPropertyChangedEventHandler handler, int[] propertyArray);

        void RemovePropertyChangedEventHandler(IUIAutomationElement element, IUIAutomationPropertyChangedEventHandler handler);

        void AddStructureChangedEventHandler(IUIAutomationElement element, TreeScope scope,
            IUIAutomationCacheRequest cacheRequest, IUIAutomationStructureChangedEventHandler handler);

        void RemoveStructureChangedEventHandler(IUIAutomationElement element, IUIAutomationStructureChangedEventHandler handler);

        void AddFocusChangedEventHandler(IUIAutomationCacheRequest cacheRequest, IUIAutomationFocusChangedEventHandler handler);

        void RemoveFocusChangedEventHandler(IUIAutomationFocusChangedEventHandler handler);
    }
}
