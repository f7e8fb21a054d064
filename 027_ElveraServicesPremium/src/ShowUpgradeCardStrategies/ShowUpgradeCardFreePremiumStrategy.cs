/*
 * Shows the upgrade card until the first dismissal, after which this instance never shows it
 * again.
 */
namespace Elvera.Services.Premium.ShowUpgradeCardStrategies
{
    public class ShowUpgradeCardFreePremiumStrategy: IShowUpgradeCardStrategy
    {
        private bool _shouldShowUpgradeCard = true;
        
        public bool ShouldShowUpgradeCard() => _shouldShowUpgradeCard;

        public void DismissUpgradeCard() => _shouldShowUpgradeCard = false;
    }
}
