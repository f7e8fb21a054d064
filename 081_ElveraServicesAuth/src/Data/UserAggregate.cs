/*
 * Groups a user's credentials, user info and optional institution into one value for use inside
 * the assembly. Because it is a struct, assignments copy the value.
 */
using LanguageExt;

namespace Elvera.Services.Auth.Data
{
    internal struct UserAggregate
    {
        public UserAggregate(UserAccountCredentials credentials, UserInfo userInfo, Option<InstitutionInfo> institutionInfo)
        {
            UserCredentials = credentials;
            UserInfo = userInfo;
            InstitutionInfo = institutionInfo;
        }

        public UserInfo UserInfo { get; }
        public Option<InstitutionInfo> InstitutionInfo { get; }
        public UserAccountCredentials UserCredentials { get; }
    }
}
