// Stand-in for the premium (billing) service. The real controller asks the billing server whether
// the user is premium and runs the purchase flow; this one talks to no server: the user is not
// premium, no upgrade flow can make them so, and only a test's own call to SetPremium says
// otherwise. An upgrade request opens the upgrade page in the browser, where the purchase would be
// made. Which upgrade card shows is decided by the app's own upgrade-card strategy.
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
        private readonly WebHelper _webHelper;
        private bool _isPremium;

        public PremiumController(IShowUpgradeCardStrategy showUpgradeCardStrategy, WebHelper webHelper = null)
        {
            _showUpgradeCardStrategy = showUpgradeCardStrategy;
            _webHelper = webHelper ?? new WebHelper();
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

        /// <summary>
        /// Opens the upgrade page once the caller starts the task; the plan stays as it is.
        /// </summary>
        public Task RequestUpgrade(Uri uri, bool forcedUpgrade, bool withOneTimeToken) => new Task(() =>
        {
            if (withOneTimeToken)
            {
                OpenUpgradeWithOneTimeToken(uri.AbsoluteUri);
            }
            else
            {
                _webHelper.OpenUriInBrowser(uri);
            }
        });

        /// <summary>
        /// No billing service hands out a one-time token here, so the page opens without one.
        /// </summary>
        public void OpenUpgradeWithOneTimeToken(string url)
        {
            _webHelper.OpenUrlInBrowser(url);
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
