/*
 * Shows the upgrade card only while it is unacknowledged and locked UI is off; the acknowledgement
 * flag is read and written through the settings provider rather than held in this object.
 */
using Elvera.Services.Premium.ShowUpgradeCardStrategies;

namespace Elvera.Services.Premium.ShowUpgradeCardStrategies
{
    public class ShowUpgradeCardInlineFreePremiumStrategy : IShowUpgradeCardStrategy
    {
        private readonly IPremiumSettingsProvider _settingsProvider;
        private readonly bool _isLockedUIEnabled;

        public ShowUpgradeCardInlineFreePremiumStrategy( IPremiumSettingsProvider settingsProvider, bool isLockedUIEnabled )
        {
            _settingsProvider = settingsProvider;
            _isLockedUIEnabled = isLockedUIEnabled;
        }

        private bool UpgradeCardAcknowledged
        {
            get => _settingsProvider.InlineFreePremiumUpgradeCardAcknowledged;
            set => _settingsProvider.InlineFreePremiumUpgradeCardAcknowledged = value;
        }

        /// <summary>
        /// Locked UI hides the card even when it is unacknowledged, e.g. unacknowledged plus locked
        /// gives false.
        /// </summary>
        public bool ShouldShowUpgradeCard() => !UpgradeCardAcknowledged && !_isLockedUIEnabled;

        public void DismissUpgradeCard() => UpgradeCardAcknowledged = true;
    }
}
