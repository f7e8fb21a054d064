/*
 * Contract for deciding upgrade card visibility and recording its dismissal.
 */
namespace Elvera.Services.Premium.ShowUpgradeCardStrategies
{
    public interface IShowUpgradeCardStrategy
    {
        bool ShouldShowUpgradeCard();

        void DismissUpgradeCard();
    }
}
