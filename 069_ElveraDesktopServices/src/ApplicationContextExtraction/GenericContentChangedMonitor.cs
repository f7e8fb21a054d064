/*
 * Specializes ApplicationContentChangedMonitor for any monitored content element by handing every
 * constructor argument unchanged to the base class. It supplies a class-specific logger and
 * overrides the three change hooks for text, structure and property events. Each hook body is
 * empty, so this class adds no reaction of its own to any change.
 */
using Elvera.Client.WebUI;
using Elvera.Common.Logging;
using Elvera.Utils.Automation.UIAutomation;
using Elvera.Desktop.Attachment.UIAutomation.Factories;
using UIAutomationClient;
using System;

namespace Elvera.Desktop.Services.ApplicationContextExtraction
{
    /// <summary>
    /// Generic implementation of content monitoring for browsers and applications
    /// </summary>
    public sealed class GenericContentChangedMonitor : ApplicationContentChangedMonitor
    {
        /// <summary>
        /// Created once per instance and typed to this class, so log entries made through the base
        /// class's Logger are attributed to this monitor.
        /// </summary>
        protected override ILogger Logger { get; } = LoggingManager.GetLogger<GenericContentChangedMonitor>();

        /// <summary>
        /// Initializes a new instance of the GenericContentChangedMonitor class.
        /// </summary>
        public GenericContentChangedMonitor(
            IApplicationContextManager      applicationContextManager,
            IAutomationContext              automationContext,
            IAutomationEventListenerFactory automationEventListenerFactory,
            IUIAutomationCacheRequest       cacheRequest,
            string                          contextId,
            IUIAutomationElement            contentElement,
            ContentMonitoringConfig         config)
            : base(applicationContextManager, automationContext, automationEventListenerFactory, cacheRequest, contextId, contentElement, config)
        {
        }

        #region Abstract Method Implementations

        /// <summary>
        /// Receives the changed element and its UIA event id; nothing here reads either argument.
        /// </summary>
        protected override void OnTextChangedCore(IUIAutomationElement element, int eventId)
        {
            
        }

        /// <summary>
        /// The structure change kind and runtime id are accepted but not used.
        /// </summary>
        protected override void OnStructureChangedCore(IUIAutomationElement element, StructureChangeType changeType, Array runtimeId)
        {
            
        }

        /// <summary>
        /// The property id and new value are accepted but not used.
        /// </summary>
        protected override void OnPropertyChangedCore(IUIAutomationElement element, int propertyId, object newValue)
        {
          
        }

        #endregion
    }
}
