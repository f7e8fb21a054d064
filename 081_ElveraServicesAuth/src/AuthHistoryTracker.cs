using Elvera.Common.Batteries.Events;
using Elvera.Services.Auth.Data;
using Elvera.Services.Auth.Interfaces;
using LanguageExt;

namespace Elvera.Services.Auth
{
    /// <summary>
    /// Remembers what the user was before: premium, in an institution, of which organization
    /// type; it is told of each identity the session takes.
    /// </summary>
    public class AuthHistoryTracker : IAuthHistoryTracker
    {
        private bool _logOutExpected;

        public event Event<IdentityChange> IdentityChanged;

        public string LastOrganizationType { get; private set; }

        public bool WasPremium { get; private set; }

        public bool WasInstitution { get; private set; }

        public void ExpectedLogOutOccurred() => _logOutExpected = true;

        /// <summary>
        /// A signed-in identity is recorded; an anonymous one that no sign-out explains leaves the
        /// record as it was.
        /// </summary>
        public void OnIdentityChanged(AuthResult result, AuthIntent intent)
        {
            if (result.UserInfo.IsAnonymous)
            {
                _logOutExpected = false;
                return;
            }

            WasPremium |= result.UserInfo.IsPremium;
            WasInstitution |= result.InstitutionInfo.IsSome;
            result.InstitutionInfo.Iter(institution => LastOrganizationType = institution.ToString());
            IdentityChanged?.Invoke(IdentityChange.Recognized);
        }
    }
}
