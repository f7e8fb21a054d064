using System.Net.Http;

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
        void AddAuthHeaders(HttpRequestMessage requestMessage);
    }
}
