using Elvera.Desktop.Features;
using Elvera.Utils.Disposable;

namespace Elvera.Services.Premium.ShowUpgradeCardStrategies
{
    // We need it to remotely control beta users ShowUpgradeCardStrategy.
    // Here we need to provide the user with two possible options based on the admin setting:
    // - Show the upgrade card once per app launch (Basic Beta).
    // - Show the upgrade card up to 3 times in a row with some delay (Advanced Beta).
    public class ShowUpgradeCardAggregatedStrategy : DisposableBase, IShowUpgradeCardStrategy
    {
        private readonly IFeatureAvailabilityProvider _featureAvailabilityProvider;
        private readonly ShowUpgradeCardBasicStrategy _showUpgradeCardBasicStrategy;
        private readonly ShowUpgradeCardExperimentalStrategy _showUpgradeCardExperimentalStrategy;
        private readonly ShowUpgradeCardUnifiedStrategy _showUpgradeCardUnifiedStrategy;
        private IShowUpgradeCardStrategy _showUpgradeCardStrategy;

        /// <summary>
        /// All three strategies are built once and kept, so switching back and forth keeps each
        /// one's state, including the basic strategy's in-memory dismiss time.
        /// </summary>
        public ShowUpgradeCardAggregatedStrategy(IPremiumSettingsProvider settingsProvider, IFeatureAvailabilityProvider featureAvailabilityProvider)
        {
            _featureAvailabilityProvider = featureAvailabilityProvider;
            _showUpgradeCardBasicStrategy = new ShowUpgradeCardBasicStrategy();
            _showUpgradeCardExperimentalStrategy = new ShowUpgradeCardExperimentalStrategy(settingsProvider);
            _showUpgradeCardUnifiedStrategy = new ShowUpgradeCardUnifiedStrategy();

            // The handler re-reads both switches, so every change event picks the strategy again
            // from the current values.
            _featureAvailabilityProvider.FeatureChanged += FeatureAvailabilityProviderOnFeatureChanged;
            SetShowUpgradeCardStrategy(_featureAvailabilityProvider.IsNewUpgradeCardsEnabled, _featureAvailabilityProvider.PeekIsUnifiedUpgradeCard);
            
            // Unsubscribing on dispose stops the provider from calling into, or keeping alive, a
            // disposed instance.
            DisposeBag.Add(Disposable.Create(() => _featureAvailabilityProvider.FeatureChanged -= FeatureAvailabilityProviderOnFeatureChanged));
        }

        /// <summary>
        /// Both calls go to whichever strategy is current, so a dismissal only counts toward that
        /// strategy.
        /// </summary>
        public bool ShouldShowUpgradeCard() => _showUpgradeCardStrategy.ShouldShowUpgradeCard();
        public void DismissUpgradeCard() => _showUpgradeCardStrategy.DismissUpgradeCard();

        private void SetShowUpgradeCardStrategy(bool isExperimental, bool isUnified)
        {
            // The unified switch wins over the experimental one: with both on, the unified
            // strategy is used.
            _showUpgradeCardStrategy = isUnified
                ? _showUpgradeCardUnifiedStrategy
                : isExperimental
                ? _showUpgradeCardExperimentalStrategy
                : (IShowUpgradeCardStrategy) _showUpgradeCardBasicStrategy;
        }

        private void FeatureAvailabilityProviderOnFeatureChanged()
        {
            SetShowUpgradeCardStrategy(_featureAvailabilityProvider.IsNewUpgradeCardsEnabled, _featureAvailabilityProvider.PeekIsUnifiedUpgradeCard);
        }
    }
}
