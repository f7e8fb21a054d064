using Elvera.Common.Batteries.Events;
using Elvera.Services.Auth.Data;

namespace Elvera.Services.Auth.Interfaces
{
    /// <summary>
    /// What the app remembers of earlier sign-ins, for users who are signed out now.
    /// </summary>
    public interface IAuthHistoryTracker
    {
        event Event<IdentityChange> IdentityChanged;

        /// <summary>
        /// The last signed-in user's organization type ("EDU", "K12", ...); null when none.
        /// </summary>
        string LastOrganizationType { get; }

        bool WasPremium { get; }

        bool WasInstitution { get; }

        /// <summary>
        /// The user signed out on purpose, so the next anonymous session is no forced log-out.
        /// </summary>
        void ExpectedLogOutOccurred();
    }
}
