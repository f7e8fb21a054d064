using System.Collections.Generic;
using System.Threading.Tasks;
using Elvera.Services.Premium;
using Elvera.UI.Classic.Premium;
using LanguageExt;

namespace Elvera.Desktop.Main.Premium
{
    /// <summary>
    /// The premium upgrade as the assistant offers it: its cards, and the upgrade they start.
    /// </summary>
    public interface IPremiumManager
    {
        IPremiumController PremiumController { get; }

        IPremiumUpgradeCardProvider PremiumUpgradeCardProvider { get; }

        void PremiumCardShown(PremiumCardType premiumCardType, bool isLongForm, Option<string> sessionId);

        /// <summary>
        /// The user closed the upgrade card.
        /// </summary>
        void DismissUpgradeCard();

        /// <summary>
        /// Opens the upgrade, telling it which hidden alerts (by card layout group) the user misses.
        /// </summary>
        Task RequestUpgrade(PremiumUpgradeSource source, PremiumCardType premiumCardType, IReadOnlyDictionary<string, int> lensAlerts,
            bool isLongForm, bool isSeen, Option<string> sessionId, bool withOneTimeToken);
    }
}
