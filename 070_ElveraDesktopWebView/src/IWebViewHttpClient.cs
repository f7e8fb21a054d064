using System.Threading.Tasks;

namespace Elvera.Desktop.WebView
{
    /// <summary>
    /// Sends the web view's HTTP requests on the signed-in user's behalf.
    /// </summary>
    public interface IWebViewHttpClient
    {
        /// <summary>
        /// The response of a request the back end answered with success; a failure throws.
        /// </summary>
        Task<WebViewHttpClientResponseInfo> SendAuthorizedRequest(WebViewHttpClientRequestInfo request);
    }
}
