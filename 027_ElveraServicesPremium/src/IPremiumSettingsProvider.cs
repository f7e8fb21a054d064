using System;

namespace Elvera.Services.Premium
{
    /// <summary>
    /// The upgrade cards' state, kept in the user's settings so that it outlives the session.
    /// </summary>
    public interface IPremiumSettingsProvider
    {
        int UpgradeCardDismissCount { get; set; }

        DateTime UpgradeCardDismissLastTime { get; set; }

        bool InlineFreePremiumUpgradeCardAcknowledged { get; set; }
    }
}
