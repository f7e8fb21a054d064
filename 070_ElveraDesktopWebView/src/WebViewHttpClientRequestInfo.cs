using System.Collections.Generic;

namespace Elvera.Desktop.WebView
{
    /// <summary>
    /// A request of the web view: method in upper case ("GET"), URL, headers and body (empty for
    /// none).
    /// </summary>
    public class WebViewHttpClientRequestInfo
    {
        public WebViewHttpClientRequestInfo(string method, string url, IList<WebViewHttpClientHeader> headers, string body)
        {
            Method = method;
            Url = url;
            Headers = headers;
            Body = body;
        }

        public string Method { get; }

        public string Url { get; }

        public IList<WebViewHttpClientHeader> Headers { get; }

        public string Body { get; }
    }
}
