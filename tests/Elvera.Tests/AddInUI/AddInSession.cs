using AddInApiServer;
using AuthServer;
using Elvera.Api.DoxApi;
using Elvera.Api.Interfaces;
using Elvera.Api.SessionManagement;
using Elvera.Api.SubscriptionApi;
using Elvera.Auth;
using Elvera.Auth.AuthApi;
using Elvera.Auth.DapiApi;
using Elvera.Auth.Interfaces;
using Elvera.Http;

namespace Elvera.Tests.AddInUI
{
    /// <summary>Test helper: the add-in's auth session as it opens one, anonymous at the sign-in stand-in, its orders and subscriptions at the add-in API stand-in.</summary>
    static class AddInSession
    {
        public const string Origin = "https://addin.elvera.test";
        public static readonly EdCredential EdCredential = new EdCredential("office_plugin", "word", "1.0.0");

        public static AuthSession Open(AuthHttpServer auth, ApiHttpServer api)
        {
            var authConfig = AuthApiConfig.CreateFromBaseUrl(auth.AuthUrl, Origin, "officeAddin", "office-addin");
            var authClient = new AuthClient(authConfig, Http(authConfig.OriginHeader), "container-1");
            var anonymous = ((IAuthApiClientEx)authClient).GetUserOrAnonymousEx(new AnonymousAuthDetails("", "", null, null)).Result;
            var details = ((AuthStatusInternal<AuthDetailsEx>.AuthLoggedIn)((AuthResult<AuthStatusInternal<AuthDetailsEx>>.Success)anonymous).Item).Item.AuthDetails;
            var dapiConfig = DapiApiConfig.CreateFromBaseUrl(auth.DapiUrl, Origin);
            return new AuthSession(authClient, new DapiClient(dapiConfig, Http(dapiConfig.OriginHeader)),
                new SubscriptionClient(SubscriptionApiConfig.CreateFromBaseUrl(api.BaseUrl + "subscriptions", Origin), Http(Origin)),
                new DoxClient(DoxApiConfig.CreateFromBaseUrl(api.BaseUrl + "dox", Origin), Http(Origin)),
                AuthSessionCredentials.NewAuthDetails(details), EdCredential, SavedUserExperimentalSettings.Empty);
        }

        private static IHttpClient Http(string origin) => IHttpClientEx.WithOriginHeader(new ApiHttpClient(), "1.0.0", "container-1", origin, null);
    }
}
