using Elvera.Auth.Interfaces;
using Elvera.Services.OAuth2.Models;

namespace Elvera.Services.Auth.Data
{
    /// <summary>
    /// The signed-in user as the app shows them. The default value is an anonymous user.
    /// </summary>
    public struct UserInfo
    {
        private readonly bool _isSignedIn;

        public UserInfo(string id, string email, bool isAnonymous, bool isPremium, bool isInstitution)
        {
            Id = id;
            Email = email;
            _isSignedIn = !isAnonymous;
            IsPremium = isPremium;
            IsInstitution = isInstitution;
        }

        public string Id { get; }

        public string Email { get; }

        public bool IsAnonymous => !_isSignedIn;

        public bool IsPremium { get; private set; }

        public bool IsInstitution { get; }

        public void UpdateProStatus(bool isPro)
        {
            IsPremium = isPro;
        }

        /// <summary>
        /// "anonymous", "institution", "premium" or "free", in that order of precedence.
        /// </summary>
        public string ConvertUserTypeToString()
        {
            if (IsAnonymous)
                return "anonymous";
            if (IsInstitution)
                return "institution";
            return IsPremium ? "premium" : "free";
        }

        public static UserInfo FromAuthDetailsEx(AuthDetailsEx authDetailsEx)
        {
            var userData = authDetailsEx.AuthUserData;
            return new UserInfo(
                userData.Id,
                userData.Email?.Value,
                userData.Anonymous,
                userData.UserType.IsPremium,
                userData.InstitutionInfo != null);
        }

        public static UserInfo FromOAuth2UserData(UserData userData)
        {
            return new UserInfo(userData.Id, userData.Email, userData.IsAnonymous, userData.IsPremium, userData.InstitutionInfo != null);
        }
    }
}
