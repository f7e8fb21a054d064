/*
 * Declares one asynchronous operation that takes an HTTP request message and returns its response.
 */
using System.Net.Http;
using System.Threading.Tasks;

namespace Elvera.Services.IxtaVia
{
    public interface IGBApiHttpClient
    {
        Task<HttpResponseMessage> AuthorizeAndSendAsync(HttpRequestMessage requestMessage);
    }
}
