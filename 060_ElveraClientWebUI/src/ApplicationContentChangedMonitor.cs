using System;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Elvera.Common.Logging;
using Elvera.Common.Reactive.Wrappers;
using Elvera.Desktop.Attachment.UIAutomation.Factories;
using Elvera.Desktop.Services.ApplicationContextExtraction;
using Elvera.Utils.Automation.UIAutomation;
using UIAutomationClient;

namespace Elvera.Client.WebUI
{
    /// <summary>
    /// Watches an application context's content element for the changes its configuration names
    /// (text, structure, properties) and, once the events have settled for the debounce interval,
    /// tells the context manager that the context's content changed. A content element that is
    /// gone by then unregisters the context instead.
    /// </summary>
    public abstract class ApplicationContentChangedMonitor : IDisposable
    {
        protected readonly IApplicationContextManager _applicationContextManager;
        protected readonly IAutomationContext _automationContext;
        protected readonly IAutomationEventListenerFactory _automationEventListenerFactory;
        protected readonly IUIAutomationCacheRequest _cacheRequest;
        protected readonly string _contextId;
        protected readonly IUIAutomationElement _contentElement;
        protected readonly ContentMonitoringConfig _config;
        protected readonly CompositeDisposableX _subscriptions = new CompositeDisposableX();

        private readonly Subject<string> _changes = new Subject<string>();
        private readonly IDisposable _settledChanges;

        protected ApplicationContentChangedMonitor(
            IApplicationContextManager applicationContextManager,
            IAutomationContext automationContext,
            IAutomationEventListenerFactory automationEventListenerFactory,
            IUIAutomationCacheRequest cacheRequest,
            string contextId,
            IUIAutomationElement contentElement,
            ContentMonitoringConfig config)
        {
            _applicationContextManager = applicationContextManager;
            _automationContext = automationContext;
            _automationEventListenerFactory = automationEventListenerFactory;
            _cacheRequest = cacheRequest;
            _contextId = contextId;
            _contentElement = contentElement;
            _config = config;
            _settledChanges = _changes.Throttle(config.DebounceInterval).Subscribe(OnContentChanged);
        }

        protected abstract ILogger Logger { get; }

        public virtual void StartMonitoring()
        {
            if (_contentElement == null)
            {
                Logger.Debug("No content element to monitor for {0}", _contextId);
                return;
            }

            if (_config.MonitorTextChanges)
            {
                _subscriptions.Add(_automationEventListenerFactory.AddAutomationEventHandler(
                    _automationContext, _contentElement, _config.MonitoringScope,
                    UIA_EventIds.UIA_Text_TextChangedEventId, _cacheRequest, OnTextChanged));
            }

            if (_config.MonitorStructureChanges)
            {
                _subscriptions.Add(_automationEventListenerFactory.AddStructureChangedEventHandler(
                    _automationContext, _contentElement, _config.MonitoringScope, _cacheRequest, OnStructureChanged));
            }

            if (_config.MonitorPropertyChanges)
            {
                _subscriptions.Add(_automationEventListenerFactory.AddPropertyChangedEventHandler(
                    _automationContext, _contentElement, _config.MonitoringScope,
                    PropertyIds(_config.PropertyIdsToMonitor), _cacheRequest, OnPropertyChanged));
            }
        }

        public virtual void StopMonitoring()
        {
            _subscriptions.Clear();
        }

        public void Dispose()
        {
            StopMonitoring();
            _settledChanges.Dispose();
            _changes.Dispose();
        }

        protected virtual void OnTextChangedCore(IUIAutomationElement element, int eventId)
        {
        }

        protected virtual void OnStructureChangedCore(IUIAutomationElement element, StructureChangeType changeType, Array runtimeId)
        {
        }

        protected virtual void OnPropertyChangedCore(IUIAutomationElement element, int propertyId, object newValue)
        {
        }

        private void OnTextChanged(IUIAutomationElement element, int eventId)
        {
            OnTextChangedCore(element, eventId);
            _changes.OnNext(_contextId);
        }

        private void OnStructureChanged(IUIAutomationElement element, StructureChangeType changeType, Array runtimeId)
        {
            OnStructureChangedCore(element, changeType, runtimeId);
            _changes.OnNext(_contextId);
        }

        private void OnPropertyChanged(IUIAutomationElement element, int propertyId, object newValue)
        {
            OnPropertyChangedCore(element, propertyId, newValue);
            _changes.OnNext(_contextId);
        }

        private void OnContentChanged(string contextId)
        {
            if (_config.RequireElementValidation && !IsContentElementAvailable())
            {
                Logger.Debug("Content element of {0} is gone", contextId);
                StopMonitoring();
                _applicationContextManager.UnregisterContextExtractor(contextId);
                return;
            }

            _applicationContextManager.OnContentChanged(contextId);
        }

        private bool IsContentElementAvailable()
        {
            try
            {
                _ = _contentElement.CurrentControlType;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The configuration names properties as UIA_PropertyIds does ("UIA_NamePropertyId"); a
        /// name it doesn't hold is skipped.
        /// </summary>
        private static int[] PropertyIds(string[] names) =>
            names
                .Select(name => typeof(UIA_PropertyIds).GetField(name)?.GetValue(null))
                .OfType<int>()
                .ToArray();
    }
}
