using System;
using Elvera.Common.Batteries.Events;
using Elvera.WebUI.ConnectorHostShared;

namespace Elvera.Client.WebUI
{
    /// <summary>
    /// Reads one application context (a browser tab, a Word document, a Slack thread) from the
    /// element the user works in: its metadata for the list, its body on request, and events when
    /// either changes.
    /// </summary>
    public interface IApplicationContextExtractor : IDisposable
    {
        /// <summary>
        /// Raised with the context id when the title, address or icon may have changed.
        /// </summary>
        event Event<string> MetadataChanged;

        /// <summary>
        /// Raised with the context id when the context itself changed (navigation, tab switch).
        /// </summary>
        event Event<string> ContextChanged;

        string Id { get; }

        bool SupportsContentMonitoring { get; }

        bool IsContextExtractable { get; }

        ApplicationContextMetadata GetMetadata();

        ApplicationContext GetBody();

        void StartMonitoring();

        void StopMonitoring();
    }
}
