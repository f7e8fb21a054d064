using System;
using UIAutomationClient;

namespace Elvera.Desktop.Services.ApplicationContextExtraction
{
    /// <summary>
    /// Configuration for content monitoring.
    /// </summary>
    public class ContentMonitoringConfig
    {
        /// <summary>
        /// Enable text change monitoring (ValueChanged, NameChanged events)
        /// </summary>
        public bool MonitorTextChanges { get; set; } = true;

        /// <summary>
        /// Enable structure change monitoring (StructureChanged events)
        /// </summary>
        public bool MonitorStructureChanges { get; set; } = true;

        /// <summary>
        /// Enable property change monitoring (AutomationPropertyChanged events)
        /// </summary>
        public bool MonitorPropertyChanges { get; set; } = true;

        /// <summary>
        /// Property IDs to monitor for changes
        /// </summary>
        public string[] PropertyIdsToMonitor { get; set; } = new[]
        {
            "UIA_ValueValuePropertyId",
            "UIA_NamePropertyId"
        };

        /// <summary>
        /// Tree scope for event monitoring (Default: 7 - TreeScope_Element | TreeScope_Children | TreeScope_Descendants)
        /// </summary>
        public TreeScope MonitoringScope { get; set; } = TreeScope.TreeScope_Element | TreeScope.TreeScope_Children | TreeScope.TreeScope_Descendants;

        /// <summary>
        /// Minimum interval between events to debounce rapid changes
        /// </summary>
        public TimeSpan DebounceInterval { get; set; } = TimeSpan.FromMilliseconds(100);

        /// <summary>
        /// Enable element validation when events occur.
        /// </summary>
        public bool RequireElementValidation { get; set; } = true;
    }
}
