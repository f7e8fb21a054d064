using System.Net.Http;
using System.Threading.Tasks;

namespace Elvera.Services.Common.Interfaces
{
    /// <summary>
    /// Sends through one <see cref="HttpClient"/>; AuthorizeAndSendAsync first lets the session's
    /// request authorizer add its headers.
    /// </summary>
    public class ElveraHttpClient : IElveraHttpClient, Elvera.Services.IxtaVia.IGBApiHttpClient
    {
        private readonly HttpClient _httpClient;
        private readonly IHttpRequestAuthorizer _requestAuthorizer;

        public ElveraHttpClient(HttpClient httpClient, IHttpRequestAuthorizer requestAuthorizer)
        {
            _httpClient = httpClient;
            _requestAuthorizer = requestAuthorizer;
        }

        public async Task<HttpResponseMessage> AuthorizeAndSendAsync(HttpRequestMessage requestMessage)
        {
            await _requestAuthorizer.AddAuthHeaders(requestMessage);
            return await _httpClient.SendAsync(requestMessage);
        }

        public Task<HttpResponseMessage> SendAsync(HttpRequestMessage requestMessage) => _httpClient.SendAsync(requestMessage);
    }
}
