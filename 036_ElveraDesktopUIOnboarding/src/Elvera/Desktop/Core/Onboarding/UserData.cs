using Elvera.Services.Auth.Data;
using LanguageExt;
using static LanguageExt.Prelude;

namespace Elvera.Desktop.Core.Onboarding
{
    /// <summary>
    /// The user as the onboarding page is told of them.
    /// </summary>
    public class UserData
    {
        public UserData(string id, string email, bool isAnonymous, bool isPremium)
        {
            Id = id;
            Email = email;
            IsAnonymous = isAnonymous;
            IsPremium = isPremium;
        }

        public string Id { get; }

        public string Email { get; }

        public bool IsAnonymous { get; }

        public bool IsPremium { get; }

        public static UserData FromUserInfo(UserInfo userInfo) =>
            new UserData(userInfo.Id, userInfo.Email, userInfo.IsAnonymous, userInfo.IsPremium);

        /// <summary>
        /// The role that a key of the role survey names ("school", "work", "other projects");
        /// empty for any other text.
        /// </summary>
        public static Option<UserRole> ConvertStringToUserRole(string role) =>
            role switch
            {
                "school" => Some(UserRole.Student),
                "work" => Some(UserRole.Work),
                "other projects" => Some(UserRole.Other),
                _ => None
            };
    }
}
