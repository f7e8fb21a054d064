// Stand-in for the premium (billing) service. The real controller asks the billing server whether
// the user is premium and runs the purchase flow; this one talks to no server: the user is not
// premium, no upgrade flow can make them so, and only a test's own call to SetPremium says
// otherwise. Which upgrade card shows is decided by the app's own upgrade-card strategy.
using System;
using System.Threading.Tasks;
using Elvera.Common.Batteries.Events;
using Elvera.Services.Premium.ShowUpgradeCardStrategies;
using Elvera.Utils;

namespace Elvera.Services.Premium
{
    public class PremiumController : IPremiumController
    {
        private readonly IShowUpgradeCardStrategy _showUpgradeCardStrategy;
        private bool _isPremium;

        public PremiumController(IShowUpgradeCardStrategy showUpgradeCardStrategy)
        {
            _showUpgradeCardStrategy = showUpgradeCardStrategy;
        }

        public ListenerCollection<IPremiumControllerListener> Listeners { get; } = new ListenerCollection<IPremiumControllerListener>();

        public event Event UpgradeProposalChanged;

        public int UpgradeThrottleDelayInMS => 1000;

        public Task<bool> CheckIsPremiumUser() => Task.FromResult(_isPremium);

        /// <summary>
        /// No purchase can be made here, so the flow ends at once with the plan unchanged.
        /// </summary>
        public Task<bool> StartUpgrade(PremiumUpgradeSource source)
        {
            var isPremium = _isPremium;
            Listeners.ForEach(listener => listener.OnPremiumUpgradeFinished(isPremium));
            return Task.FromResult(isPremium);
        }

        public Task RequestUpgrade(Uri uri, bool forcedUpgrade, bool withOneTimeToken) => new Task(() => { });

        public void OpenUpgradeWithOneTimeToken(string url)
        {
        }

        /// <summary>
        /// A premium user gets no upgrade card; otherwise the strategy decides.
        /// </summary>
        public bool ShouldShowUpgradeCard() => !_isPremium && _showUpgradeCardStrategy.ShouldShowUpgradeCard();

        /// <summary>
        /// For tests only: the plan the stand-in reports from now on.
        /// </summary>
        internal void SetPremium(bool isPremium)
        {
            _isPremium = isPremium;
        }
    }
}
