using System.Collections.Generic;

namespace Elvera.Desktop.WebView
{
    public class WebViewHttpClientResponseInfo
    {
        public WebViewHttpClientResponseInfo(int status, IList<WebViewHttpClientHeader> headers, string body)
        {
            Status = status;
            Headers = headers;
            Body = body;
        }

        public int Status { get; }

        public IList<WebViewHttpClientHeader> Headers { get; }

        public string Body { get; }
    }
}
