using System.Collections.Generic;
using Elvera.Domain.Models.Suggestions;

namespace Elvera.UI.Classic.Premium
{
    /// <summary>
    /// Builds the upgrade card for the premium alerts the user cannot see.
    /// </summary>
    public interface IPremiumUpgradeCardProvider
    {
        PremiumUpgradeCardViewModel GetPremiumCard(IEnumerable<GroupedAlerts> groupedAlerts, AssistantUpgradeCardType cardType);

        PremiumCardType GetCurrentPremiumCardType();
    }
}
