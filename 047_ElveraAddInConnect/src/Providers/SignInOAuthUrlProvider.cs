using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Elvera.AddIn.Interfaces;
using Elvera.Auth.AuthApi;
using JetBrains.Annotations;
using LanguageExt;
using static LanguageExt.FSharp;
using ScopedInterfaces = Elvera.Auth.Interfaces;

namespace Elvera.AddIn.Connect.Providers
{
    public class SignInOAuthUrlProvider : ISignInOAuthUrlProvider
    {
        [NotNull]
        private readonly IUserSettings userSettings;
        [NotNull]
        private readonly ScopedInterfaces.IAuthApiClient authApiClient;
        [NotNull]
        private readonly IAppSettings appSettings;

        public SignInOAuthUrlProvider([NotNull] IUserSettings userSettings, [NotNull] ScopedInterfaces.IAuthApiClient authApiClient, [NotNull] IAppSettings appSettings)
        {
            this.userSettings = userSettings;
            this.authApiClient = authApiClient;
            this.appSettings = appSettings;
        }

        public async Task<string> GetSignInOAuthUrl(string codeChallenge, bool showSuccessStateInBrowser) {
            // @showSuccessState is a query param defined in DAPI.
            // If the browser is in charge of creating your account and will keep you signed in, then the normal signin page will be shown.
            // But, if client itself will either keep you logged in, or present the show success screen, then DAPI has to have explicit directions from the client to show success screen.
            var showSuccessStateQP = showSuccessStateInBrowser 
                                       ? "showSuccessState=true"
                                       : string.Empty;
            // The SSO lookup only runs when an enrollment token is present; the value itself isn't
            // used. Without a token, or when no SSO URL comes back, the plain sign-in URL is built
            // instead.
            var urlFromDapi = await userSettings.SystemOfficeAddinPolicies.ElveraEnrollmentToken.BindAsync(async isOrgEnrollment => {
                // With no stored credentials, the ?. passes null as the token.
                var edc = fs(await authApiClient.FlatGetSsoInfo(userSettings.UserAccountTokenCredentials?.TDIToken));
                return edc.Bind(x => fs(x.SsoUrl)).ToAsync();
            }).Match(
                customSsoUrl => {
                    // create base-64 of addin's signin page with the code challenge, urlencode it
                    // Pass the urlencoded base url as @originalLocation in the SSO url (already has codechallenge etc)
                    var originalLocation = Uri.EscapeDataString(Convert.ToBase64String(Encoding.UTF8.GetBytes(AddParams(appSettings.OAuthSigninUrl, codeChallenge, "is_sso=true", showSuccessStateQP))));
                    // Base-64 output can contain '+', '/' and '=', which is why it is escaped
                    // before going in as a query value.
                    return AddParams(new Uri(customSsoUrl), codeChallenge, $"originalLocation={originalLocation}");
                },
                () => AddParams(appSettings.OAuthSigninUrl, codeChallenge, showSuccessStateQP));
            return urlFromDapi;
        }


        /// <summary>
        /// The query is always started with '?', so RedirectUrl must not carry a query of its own.
        /// The code challenge is inserted without escaping.
        /// </summary>
        public string GetJoinElveraBusinessUrl(string codeChallenge)
        {
            return $"{appSettings.RedirectUrl}?business_join=1"
                   + "&client_id=office-addin"
                   + $"&code_challenge={codeChallenge}";
        }

        /// <summary>
        /// Example: with no existing query, challenge "abc" and extras "" and "a=1", the result is
        /// {uri}?client_id=office-addin&amp;ignoreRedirect=true&amp;code_challenge=abc&amp;a=1.
        /// </summary>
        private static string AddParams(Uri uri, string codeChallenge, params string[] extraParams) {
            // Uri.Query is empty when there is no query, so the fixed params start it; otherwise
            // they append to it.
            var querySeparator = string.IsNullOrEmpty(uri.Query) ? "?" : "&";
            // Empty extras, such as the success-state param when it is off, are dropped so no "&&"
            // or trailing '&' appears.
            var joinedExtraParams = extraParams.Where(str => !string.IsNullOrEmpty(str)).ToList();
            var finalExtraParams = joinedExtraParams.Count == 0 ? string.Empty : "&" + string.Join("&", joinedExtraParams);
            return $"{uri}{querySeparator}client_id=office-addin&ignoreRedirect=true&code_challenge={codeChallenge}{finalExtraParams}";
        }
    }
}
