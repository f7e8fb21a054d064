/*
 * Tells whether an optional feed's id contains "performance-score"; an absent feed gives false.
 */
using LanguageExt;

namespace Elvera.UI.SDUI.Feed
{
    public static class SDUIFeedExtensions
    {
        public static bool IsPerformanceScoreFeed(this Option<SDUIFeed> maybeFeed)
        {
            return maybeFeed.Map(feed => feed.Id.Value.Contains("performance-score"))
                            .IfNone(false);
        }
    }
}
