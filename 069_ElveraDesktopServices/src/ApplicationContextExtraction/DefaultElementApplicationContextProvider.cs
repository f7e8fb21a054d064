using System;
using System.Text.Json;
using Elvera.Client.WebUI;
using Elvera.Desktop.Attachment.Focus;
using Elvera.Common.Batteries.Events;
using Elvera.Common.Diagnostics;
using Elvera.Utils.Automation.UIAutomation;
using Elvera.Env.Utils.ComObject;
using Elvera.Utils;
using Elvera.WebUI.ConnectorHostShared;
using UIAutomationClient;

namespace Elvera.Desktop.Services.ApplicationContextExtraction
{
    /// <summary>
    /// Default extractor for any UI element (e.g. Notepad, Word)
    /// </summary>
    internal sealed class DefaultElementApplicationContextProvider : IApplicationContextExtractor
    {
        private readonly ITimingAggregator           _timingAggregator;
        private readonly IAutomationContext          _automationContext;
        private readonly IUIAutomationCacheRequest   _cacheRequest;
        private readonly IUIAutomationElement        _originallyFocusedElement;
        private readonly IRunningProcessInfo         _runningProcessInfo;
        private readonly IApplicationIconExtractor   _iconExtractor;
        private readonly IApplicationContextSerializer       _serializer;

        public DefaultElementApplicationContextProvider(
            ITimingAggregator           timingAggregator,
            IAutomationContext          automationContext,
            IUIAutomationCacheRequest   cacheRequest,
            IUIAutomationElement        originallyFocusedElement,
            IRunningProcessInfo         runningProcessInfo,
            IApplicationIconExtractor   iconExtractor,
            IApplicationContextSerializer       serializer)
        {
            _timingAggregator                = timingAggregator;
            _automationContext               = automationContext;
            _cacheRequest                    = cacheRequest;
            _originallyFocusedElement        = originallyFocusedElement;
            _runningProcessInfo              = runningProcessInfo;
            _iconExtractor                   = iconExtractor;
            _serializer                      = serializer;

            Id = GetApplicationContextId();
        }

        /// <summary>
        /// Id that unambiguously identifies application context associated with this provider.
        /// </summary>
        public string Id { get; private set; }

        #region IApplicationContextExtractor Interface Implementation

        /// <summary>
        /// Represents the event that is triggered when the context metadata changes.
        /// </summary>
        public event Event<string> MetadataChanged;

        /// <summary>
        /// Event triggered when the application context has changed (such as navigation or tab change).
        /// The string parameter is the application context ID that identifies which context should be updated.
        /// </summary>
        public event Event<string> ContextChanged;

        /// <summary>
        /// Indicates whether this context extractor supports content monitoring for dynamic content changes.
        /// </summary>
        public bool SupportsContentMonitoring => false;

        /// <summary>
        /// Indicates whether context extraction is possible using this provider.
        /// For Default provider, this depends on the element type - some applications (like Tauri) don't support context extraction.
        /// </summary>
        public bool IsContextExtractable => GetNormalizedElement().CachedClassName != "Tauri Window";

        /// <summary>
        /// Extracts metadata without full context.
        /// </summary>
        /// <returns>Application context metadata</returns>
        public ApplicationContextMetadata GetMetadata()
        {
            // Titles come from the window that the focused element belongs to, not from the
            // focused control itself.
            string title =  GetNormalizedElement()?.CachedName;
            if (string.IsNullOrEmpty(title))
            {
                // An empty title falls back to the trimmed executable name, and to an empty string
                // when that name is null.
                title = _runningProcessInfo.ExecutableName?.Trim() ?? string.Empty; 
            }

            return new ApplicationContextMetadata
            {
                ApplicationContextId = Id,
                IsContextExtractable = IsContextExtractable,
                Path = string.Empty,
                Title = title,
                Application = _runningProcessInfo.ExecutableName,
                Url = null,
                IconUrl = _iconExtractor.ExtractApplicationIconAsDataUrl(_runningProcessInfo),
            };
        }

        /// <summary>
        /// Serializes the UI element tree of the normalized element into the application context.
        /// </summary>
        /// <returns></returns>
        public ApplicationContext GetBody() 
        {
            var element = GetNormalizedElement();
            var contextJson = _serializer.SerializeElementTree(element);

            // Unlike the Chromium extractor, this does not guard against an empty string or an
            // exception. An empty or invalid serializer result throws to the caller.
            var result = JsonSerializer.Deserialize<ApplicationContext>(contextJson); 
            return result;
        }

        /// <summary>
        /// Notifies subscribers of metadata and context change; content monitoring is not supported.
        /// </summary>
        public void StartMonitoring()
        {
            // Notify provider of metadata change
            MetadataChanged?.Invoke(Id);

            // Notify manager of context change
            ContextChanged?.Invoke(Id);
        }

        /// <summary>
        /// Stops content monitoring - NOT SUPPORTED by Default
        /// </summary>
        public void StopMonitoring()
        {
            // Not supported
        }

        /// <summary>
        /// Disposes the context provider and releases resources
        /// </summary>
        public void Dispose()
        {
            // Nothing to dispose in this context
        }

        #endregion

        private string GetApplicationContextId()
        {
            string appName = _runningProcessInfo.ExecutableName;
            var normalizedElement = GetNormalizedElement();

            var elementIdentity = new ElementIdentity(normalizedElement);
            // The Id embeds the window's Name, so a window whose title changes after construction
            // keeps its old Id. A different window title in the same process gives a new Id.
            return $"P:Default;E:{appName};I:{elementIdentity.GetHashCode()};N:{normalizedElement.CachedName};CN:{normalizedElement.CachedClassName};PID:{_runningProcessInfo.ProcessId}";
        }

        private IUIAutomationElement GetNormalizedElement()
        {
            IUIAutomationCondition forceNavigateUpCondition = null;
            try
            {
                // The walker's condition matches Window control types, so normalizing climbs from
                // the focused element to the nearest Window ancestor, or to the element itself if
                // it is a window.
                forceNavigateUpCondition = _automationContext.Client.CreatePropertyCondition((int)UIAutomationPropertyIds.ControlType, (int) UIAutomationControlTypeIds.UIA_WindowControlTypeId);
                var windowsCommonNavigationWalker = _automationContext.Client.CreateTreeWalker(forceNavigateUpCondition); 
                return windowsCommonNavigationWalker.NormalizeElementBuildCache(_originallyFocusedElement, _cacheRequest) ?? _originallyFocusedElement;
            }
            catch (Exception)
            {
                // Not fatal, navigation without ForceNavigateUp
            } 
            finally
            {
                // Only the condition is released here; the walker created from it is not released.
                ComObjectHelper.SafeRelease(forceNavigateUpCondition);
            }

            // Reached only when the walk threw. The original element is returned and may lack
            // cached Name or ClassName for the request above.
            return _originallyFocusedElement;
        }
    }
}
