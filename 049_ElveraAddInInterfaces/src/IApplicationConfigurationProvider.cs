/*
 * Supplies one configuration object for each backend API client: AuthApi, DapiApi, DoxApi,
 * SubscriptionApi and Capi.
 */
using Elvera.Api;
using Elvera.Api.CommonApi;
using Elvera.Api.DoxApi;
using Elvera.Api.Interfaces;
using Elvera.Api.SubscriptionApi;
using Elvera.Auth.AuthApi;
using Elvera.Auth.DapiApi;
using Elvera.Logging;

namespace Elvera.AddIn.Interfaces
{
  public interface IApplicationConfigurationProvider
  {
    AuthApiConfig AuthApiConfig { get; }

    DapiApiConfig DapiApiConfig { get; }

    DoxApiConfig DoxApiConfig { get; }

    SubscriptionApiConfig SubApiConfig { get; }

    CapiConfig CapiConfig { get; }
  }
}
