using Elvera.Services.CoreApi.Models;
using Elvera.Services.CoreApi.Session;
using Elvera.Utils.CollectionUpdateTracking;

namespace Elvera.Services.CoreApi.Interfaces
{
    /// <summary>
    /// This interface represents client callbacks for listening for events
    /// happening on the same CapiSession object.
    /// </summary>
    public interface ICapiSessionListener
    {
        /// <summary>
        /// Called when the session's current suggestions are reset.
        /// </summary>
        void OnAlertsReset();

        /// <summary>
        /// Delivers the team's shared snippets from the business service.
        /// </summary>
        void OnSnippetsReceived(RawSnippets rawSnippets);

        /// <summary>
        /// Called when a revision of the text is sent for checking.
        /// </summary>
        void OnTextCheckStarted();

        /// <summary>
        /// Called when the service has finished checking the latest revision; foreign is true when
        /// it found the text to be in a language it does not check.
        /// </summary>
        void OnTextCheckFinished(bool foreign);

        /// <summary>
        /// Delivers alerts added, changed or removed, by the service or by a local edit.
        /// </summary>
        void OnAlertsUpdated(CollectionUpdates<Alert> updates);

        void OnCapiStateChanged(SessionState sessionState);

        void OnEmotionDetected(RawEmotions rawEmotions);
    }
}
