using System;
using Elvera.Client.WebUI;
using UIAutomationClient;

namespace Elvera.Desktop.Services.ApplicationContextExtraction
{
    /// <summary>
    /// Interface for application context extractors that require content change monitoring.
    /// Extends the base IApplicationContextExtractor with content monitoring capabilities.
    /// </summary>
    public interface IContentChangeMonitorable : IApplicationContextExtractor, IDisposable
    {
        /// <summary>
        /// Gets the UI automation element that should be monitored for content changes.
        /// This element will be subscribed to with the properties specified in GetMonitoringConfig().
        /// </summary>
        /// <returns>The primary content element to monitor, or null if not available</returns>
        IUIAutomationElement GetContentElementForMonitoring();

        /// <summary>
        /// Gets the configuration requirements for content change monitoring.
        /// This defines what types of changes should be monitored and how.
        /// </summary>
        /// <returns>Content monitoring configuration for this application context extractor</returns>
        ContentMonitoringConfig GetMonitoringConfig();
    }
}
