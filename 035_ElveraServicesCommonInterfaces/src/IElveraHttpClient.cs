using System.Net.Http;
using System.Threading.Tasks;

namespace Elvera.Services.Common.Interfaces
{
    /// <summary>
    /// Sends requests to the back end, with or without the signed-in user's authorization.
    /// </summary>
    public interface IElveraHttpClient
    {
        /// <summary>
        /// Adds the auth headers of the current session, then sends.
        /// </summary>
        Task<HttpResponseMessage> AuthorizeAndSendAsync(HttpRequestMessage requestMessage);

        Task<HttpResponseMessage> SendAsync(HttpRequestMessage requestMessage);
    }
}
