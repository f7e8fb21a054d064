/*
 * Contract for producing an HTTP client from a native client and a log source.
 */
using Elvera.Http;

namespace Elvera.Services.Auth.Interfaces
{
    public interface IAuthHttpClientBuilder
    {
        IHttpClient CreateClient(IHttpClient nativeClient, IAuthClientLogSource authClientLogSource);
    }
}
