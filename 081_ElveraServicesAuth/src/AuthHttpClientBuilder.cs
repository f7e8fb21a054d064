using Elvera.Http;
using Elvera.Services.Auth.Interfaces;

namespace Elvera.Services.Auth
{
    /// <summary>
    /// The auth client sends through the app's HTTP client as it is.
    /// </summary>
    public class AuthHttpClientBuilder : IAuthHttpClientBuilder
    {
        public IHttpClient CreateClient(IHttpClient nativeClient, IAuthClientLogSource authClientLogSource) => nativeClient;
    }
}
