using Elvera.AddIn.Interfaces;
using Elvera.Api.CommonApi;
using Elvera.Api.Data;
using Elvera.Api.DoxApi;
using Elvera.Api.Interfaces;
using Elvera.Api.SessionManagement;
using Elvera.Api.SpellcheckingApi;
using Elvera.Api.SubscriptionApi;
using Elvera.Auth.AuthApi;
using Elvera.Auth.DapiApi;
using Elvera.Auth.Interfaces;
using Elvera.Http;
using LanguageExt;

namespace Elvera.AddIn.Connect
{
    /// <summary>
    /// Makes the checking API of one signed-in user: an auth session over the auth, data,
    /// subscription and proofreading services, and the checking sessions over it.
    /// </summary>
    public class SpellcheckingApiFactory : ISpellcheckingApiFactory
    {
        private readonly IAddInVersionProvider addInVersionProvider;

        public SpellcheckingApiFactory(IAddInVersionProvider addInVersionProvider)
        {
            this.addInVersionProvider = addInVersionProvider;
        }

        public ISpellcheckingApi CreateSpellcheckingApi(
            EdCredential edCredential,
            AuthSessionCredentials authSessionCredentials,
            SavedUserExperimentalSettings savedUserExperimentalSettings,
            AuthApiConfig authApiConfig,
            CapiConfig capiConfig,
            DapiApiConfig dapiConfig,
            DoxApiConfig doxConfig,
            SubscriptionApiConfig subConfig,
            string containerId,
            Option<string> elveraEnrollmentToken)
        {
            var token = LanguageExt.FSharp.fs(elveraEnrollmentToken);
            IHttpClient Http(string origin) =>
                IHttpClientEx.WithOriginHeader(new ApiHttpClient(), addInVersionProvider.AddInVersion.ToString(), containerId, origin, token);

            var authSession = new AuthSession(
                new AuthClient(authApiConfig, Http(authApiConfig.OriginHeader), containerId),
                new DapiClient(dapiConfig, Http(dapiConfig.OriginHeader)),
                new SubscriptionClient(subConfig, Http(subConfig.OriginHeader)),
                new DoxClient(doxConfig, Http(doxConfig.OriginHeader)),
                authSessionCredentials,
                edCredential,
                savedUserExperimentalSettings);
            return new SpellcheckingApi(authSession, capiConfig, edCredential, containerId, token);
        }
    }
}
