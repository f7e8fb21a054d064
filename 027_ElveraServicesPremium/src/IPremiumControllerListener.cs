namespace Elvera.Services.Premium
{
    public interface IPremiumControllerListener
    {
        /// <summary>
        /// An upgrade flow ended; isPremium tells whether the user is premium now.
        /// </summary>
        void OnPremiumUpgradeFinished(bool isPremium);
    }
}
