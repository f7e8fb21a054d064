using System.Net.Http;
using System.Threading.Tasks;
using Elvera.Desktop.BusinessMetric.Abstractions;

namespace Elvera.Services.Common.Interfaces
{
    /// <summary>
    /// Represents service that is able to add auth headers to <see cref="HttpRequestMessage"/>
    /// </summary>
    public interface IHttpRequestAuthorizer
    {
        /// <summary>
        /// Add auth headers to request message 
        /// </summary>
        /// <param name="requestMessage">Add new auth header into</param>
        /// <returns>How the session was authorized and which kind of token went on the request</returns>
        Task<(AuthorizationType, AuthorizationTokenType)> AddAuthHeaders(HttpRequestMessage requestMessage);
    }
}
