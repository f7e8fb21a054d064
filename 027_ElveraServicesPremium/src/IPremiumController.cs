using System;
using System.Threading.Tasks;
using Elvera.Common.Batteries.Events;
using Elvera.Utils;

namespace Elvera.Services.Premium
{
    /// <summary>
    /// The user's premium plan: whether they have it, and the upgrade flow that sells it.
    /// </summary>
    public interface IPremiumController
    {
        ListenerCollection<IPremiumControllerListener> Listeners { get; }

        /// <summary>
        /// Raised when the upgrade offered to the user changes.
        /// </summary>
        event Event UpgradeProposalChanged;

        /// <summary>
        /// How long upgrade buttons stay disabled after a click.
        /// </summary>
        int UpgradeThrottleDelayInMS { get; }

        Task<bool> CheckIsPremiumUser();

        /// <summary>
        /// Runs the upgrade flow; true when the user is premium at its end.
        /// </summary>
        Task<bool> StartUpgrade(PremiumUpgradeSource source);

        /// <summary>
        /// The flow of opening the upgrade page at uri; the returned task is not started yet.
        /// </summary>
        Task RequestUpgrade(Uri uri, bool forcedUpgrade, bool withOneTimeToken);

        void OpenUpgradeWithOneTimeToken(string url);

        bool ShouldShowUpgradeCard();
    }
}
