using Elvera.Services.IxtaVia.Models;
using Elvera.Services.CoreApi.Models;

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
    }
}
