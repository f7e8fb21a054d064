namespace Elvera.Services.Premium.ShowUpgradeCardStrategies
{
    // It's used for unified upgrade card.
    internal class ShowUpgradeCardUnifiedStrategy: IShowUpgradeCardStrategy
    {
        /// <summary>
        /// The card always shows, and dismissals have no effect.
        /// </summary>
        public bool ShouldShowUpgradeCard() => true;
        public void DismissUpgradeCard()
        {
            // NOOP
        }
    }
}
