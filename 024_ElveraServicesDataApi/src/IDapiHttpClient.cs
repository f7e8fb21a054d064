/*
 * Declares one asynchronous method that takes an HTTP request and returns its response.
 */
using System.Net.Http;
using System.Threading.Tasks;
namespace Elvera.Services.DataApi
{
    public interface IDapiHttpClient
    {
        Task<HttpResponseMessage> AuthorizeAndSendAsync(HttpRequestMessage requestMessage);
    }
}
