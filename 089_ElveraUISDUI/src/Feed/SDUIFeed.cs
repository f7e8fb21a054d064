using Elvera.Domain.Models.SDUI;

namespace Elvera.UI.SDUI.Feed
{
    /// <summary>
    /// A feed of server-described cards, known by its id.
    /// </summary>
    public class SDUIFeed
    {
        public SDUIFeed(SDUIFeedId id)
        {
            Id = id;
        }

        public SDUIFeedId Id { get; }
    }
}
