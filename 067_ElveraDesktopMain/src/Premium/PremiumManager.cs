using System.Collections.Generic;
using System.Threading.Tasks;
using Elvera.Desktop.Gnar;
using Elvera.Services.Premium;
using Elvera.Services.Premium.ShowUpgradeCardStrategies;
using Elvera.UI.Classic.Premium;
using LanguageExt;

namespace Elvera.Desktop.Main.Premium
{
    /// <summary>
    /// The premium upgrade over the premium controller, with its cards and their metrics.
    /// </summary>
    public sealed class PremiumManager : IPremiumManager
    {
        private readonly IBusinessMetricTracker _businessMetricTracker;
        private readonly IShowUpgradeCardStrategy _upgradeCardStrategy;

        public PremiumManager(IPremiumController premiumController, IShowUpgradeCardStrategy upgradeCardStrategy,
            IPremiumUpgradeCardProvider premiumUpgradeCardProvider, IBusinessMetricTracker businessMetricTracker)
        {
            _upgradeCardStrategy = upgradeCardStrategy;
            PremiumController = premiumController;
            PremiumUpgradeCardProvider = premiumUpgradeCardProvider;
            _businessMetricTracker = businessMetricTracker;
        }

        public IPremiumController PremiumController { get; }

        public IPremiumUpgradeCardProvider PremiumUpgradeCardProvider { get; }

        public void PremiumCardShown(PremiumCardType premiumCardType, bool isLongForm, Option<string> sessionId) =>
            _businessMetricTracker.PremiumCardShown(premiumCardType.ToString(), isLongForm, sessionId);

        public void DismissUpgradeCard() => _upgradeCardStrategy.DismissUpgradeCard();

        public Task RequestUpgrade(PremiumUpgradeSource source, PremiumCardType premiumCardType, IReadOnlyDictionary<string, int> lensAlerts,
            bool isLongForm, bool isSeen, Option<string> sessionId, bool withOneTimeToken)
        {
            _businessMetricTracker.PremiumUpgradeRequested(premiumCardType.ToString(), isLongForm, sessionId);
            return PremiumController.StartUpgrade(source);
        }
    }
}
