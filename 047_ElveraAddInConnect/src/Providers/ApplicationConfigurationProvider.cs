/*
 * Holds the configuration objects for the auth, DAPI, Dox, subscription and CAPI clients. They are
 * passed in once at construction and exposed through read-only properties.
 */
using Elvera.Api.CommonApi;
using Elvera.Api.DoxApi;
using Elvera.Api.SubscriptionApi;
using Elvera.AddIn.Interfaces;
using Elvera.Auth.AuthApi;
using Elvera.Auth.DapiApi;
using JetBrains.Annotations;

namespace Elvera.AddIn.Connect.Providers
{
    public class ApplicationConfigurationProvider : IApplicationConfigurationProvider
    {
        public ApplicationConfigurationProvider([NotNull] AuthApiConfig authApiConfig, [NotNull] DapiApiConfig dapiApiConfig,
            [NotNull] DoxApiConfig doxApiConfig, [NotNull] SubscriptionApiConfig subApiConfig, [NotNull] CapiConfig capiConfig)
        {
            // Values are stored as given. The NotNull annotations state what callers must pass,
            // but nothing here checks for null.
            AuthApiConfig = authApiConfig;
            DapiApiConfig = dapiApiConfig;
            DoxApiConfig = doxApiConfig;
            SubApiConfig = subApiConfig;
            CapiConfig = capiConfig;
        }

        public AuthApiConfig AuthApiConfig { get; }
        public DapiApiConfig DapiApiConfig { get; }
        public DoxApiConfig DoxApiConfig { get; }
        public SubscriptionApiConfig SubApiConfig { get; }
        public CapiConfig CapiConfig { get; }
    }
}
