/*
 * Builds the spellchecking API from credentials, saved experimental settings and one config object
 * per backend service, plus a container id and an enrollment token. The token is an Option,
 * matching ISystemOfficeAddinPolicies.ElveraEnrollmentToken, so a caller passes None rather than
 * null when there is none.
 */
using Elvera.Api.CommonApi;
using Elvera.Api.Data;
using Elvera.Api.DoxApi;
using Elvera.Api.Interfaces;
using Elvera.Api.SubscriptionApi;
using Elvera.Auth.AuthApi;
using Elvera.Auth.DapiApi;
using Elvera.Auth.Interfaces;
using LanguageExt;

namespace Elvera.AddIn.Interfaces {
    public interface ISpellcheckingApiFactory {
        ISpellcheckingApi CreateSpellcheckingApi(
            EdCredential edCredential, 
            AuthSessionCredentials authSessionCredentials,
            SavedUserExperimentalSettings savedUserExperimentalSettings,
            AuthApiConfig authApiConfig, 
            CapiConfig capiConfig, 
            DapiApiConfig dapiConfig, 
            DoxApiConfig doxConfig,
            SubscriptionApiConfig subConfig,
            string containerId,
            Option<string> elveraEnrollmentToken);
    }
}
