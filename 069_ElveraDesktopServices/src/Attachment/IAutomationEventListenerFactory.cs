using System;
using Elvera.Utils.Automation.UIAutomation;
using UIAutomationClient;

namespace Elvera.Desktop.Attachment.UIAutomation.Factories
{
    /// <summary>
    /// Subscribes handlers to an element's UI Automation events; disposing the result unsubscribes.
    /// </summary>
    public interface IAutomationEventListenerFactory
    {
        IDisposable AddAutomationEventHandler(IAutomationContext automationContext, IUIAutomationElement element, TreeScope scope,
            int eventId, IUIAutomationCacheRequest cacheRequest, Action<IUIAutomationElement, int> handler);

        IDisposable AddPropertyChangedEventHandler(IAutomationContext automationContext, IUIAutomationElement element, TreeScope scope,
            int[] propertyArray, IUIAutomationCacheRequest cacheRequest, Action<IUIAutomationElement, int, object> handler);

        IDisposable AddStructureChangedEventHandler(IAutomationContext automationContext, IUIAutomationElement element, TreeScope scope,
            IUIAutomationCacheRequest cacheRequest, Action<IUIAutomationElement, StructureChangeType, Array> handler);
    }
}
