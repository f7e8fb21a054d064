/*
 * Declares one asynchronous contract that takes an HTTP request message and yields its response.
 */
using System.Net.Http;
using System.Threading.Tasks;

namespace Elvera.Services.Premium
{
    public interface IPremiumHttpClient
    {
        /// <summary>
        /// Callers await the task to obtain the response message.
        /// </summary>
        Task<HttpResponseMessage> AuthorizeAndSendAsync(HttpRequestMessage requestMessage);
    }
}
