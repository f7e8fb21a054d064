/*
 * Sends HTTP requests for a web view through an injected IElveraHttpClient, either with
 * authorization added or as given, and reports the outcome as an optional response record. Both
 * public send methods build an HttpRequestMessage from the method, URL, header map and body, send
 * it, and turn a successful response into its status, joined headers and body text. Any exception,
 * including one for a non-success status, is logged and yields None. The explicit interface
 * implementation adapts the web view's request and response types onto the authorized path and
 * turns None into a thrown HttpRequestException.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Elvera.Common.Logging;
using Elvera.Services.Common.Interfaces;
using LanguageExt;
using Newtonsoft.Json;
using static LanguageExt.Prelude;

namespace Elvera.Desktop.Services.WebViewService
{
    public interface IWebViewHttpClient
    {
        Task<Option<WebViewHttpClient.HttpResponseInfo>> SendAuthorizedHttpRequest(
            string method,
            string url,
            Dictionary<string, string> headers,
            string body);

        Task<Option<WebViewHttpClient.HttpResponseInfo>> SendUnauthorizedHttpRequest(
            string method,
            string url,
            Dictionary<string, string> headers,
            string body);
    }

    public class WebViewHttpClient : IWebViewHttpClient, Elvera.Desktop.WebView.IWebViewHttpClient
    {
        private readonly IElveraHttpClient _httpClient;
        private static readonly ILogger _logger = LoggingManager.GetLogger<WebViewHttpClient>();

        /// <summary>
        /// Status is always a success code, because ResponseInfoFromResponse calls
        /// EnsureSuccessStatusCode before filling it in.
        /// </summary>
        public class HttpResponseInfo
        {
            public int Status { get; set; }
            public IDictionary<string, string> Headers { get; set; }
            public string Body { get; set; }
        }

        public WebViewHttpClient(IElveraHttpClient httpClient)
        {
            _httpClient = httpClient;
        }

        public async Task<Option<HttpResponseInfo>> SendAuthorizedHttpRequest(
            string method,
            string url,
            Dictionary<string, string> headers,
            string body)
        {
            try
            {
                var httpRequest = AssembleHttpRequestMessage(method, url, headers, body);

                // The response is disposed when this block exits, after ResponseInfoFromResponse
                // has already read its body into a string.
                using (var response = await _httpClient.AuthorizeAndSendAsync(httpRequest))
                {
                    return await ResponseInfoFromResponse(response);
                }
            }
            catch (Exception e)
            {
                // Several failures end here: an unrecognised method, a send error, a non-success
                // status and a null header map.
                _logger.Error(e, $"{nameof(WebViewHttpClient)}.{nameof(SendAuthorizedHttpRequest)}: Failed to get HttpRequest");
                return None;
            }
        }

        public async Task<Option<HttpResponseInfo>> SendUnauthorizedHttpRequest(
            string method,
            string url,
            Dictionary<string, string> headers,
            string body)
        {
            try
            {
                var httpRequest = AssembleHttpRequestMessage(method, url, headers, body);

                // Follows the same path as the authorized send, but hands the request to SendAsync
                // with no authorization step.
                using (var response = await _httpClient.SendAsync(httpRequest))
                {
                    return await ResponseInfoFromResponse(response);
                }
            }
            catch (Exception e)
            {
                _logger.Error(e, $"{nameof(WebViewHttpClient)}.{nameof(SendUnauthorizedHttpRequest)}: Failed to get HttpRequest");
                return None;
            }
        }

        /// <summary>
        /// The web view handler's form of SendAuthorizedHttpRequest: a request that got no response
        /// fails the task.
        /// </summary>
        async Task<Elvera.Desktop.WebView.WebViewHttpClientResponseInfo> Elvera.Desktop.WebView.IWebViewHttpClient.SendAuthorizedRequest(
            Elvera.Desktop.WebView.WebViewHttpClientRequestInfo request)
        {
            var response = await SendAuthorizedHttpRequest(
                request.Method,
                request.Url,
                request.Headers.ToDictionary(header => header.Name, header => header.Value),
                request.Body);

            // Callers of this interface see a failed request as a faulted task, not as None; the
            // underlying exception was already logged by the send method.
            return response.Match(
                info => new Elvera.Desktop.WebView.WebViewHttpClientResponseInfo(
                    info.Status,
                    info.Headers.Select(header => new Elvera.Desktop.WebView.WebViewHttpClientHeader { Name = header.Key, Value = header.Value }).ToList(),
                    info.Body),
                () => throw new HttpRequestException($"{request.Method} {request.Url} failed"));
        }

        private HttpRequestMessage AssembleHttpRequestMessage(string method, string url, Dictionary<string, string> headers, string body)
        {
            var request = new HttpRequestMessage(MethodFromString(method), url);
            // A null or empty body leaves Content null, so the request carries no content headers.
            if (!string.IsNullOrEmpty(body))
            {
                request.Content = new StringContent(body);
            }

            foreach (var kvp in headers)
            {
                // Header names such as Content-Type belong on the content rather than the request,
                // so TryAddWithoutValidation rejects them on the request. They are moved to the
                // content, and any existing value, such as StringContent's default Content-Type,
                // is removed first. With no content, these headers are dropped.
                if (!request.Headers.TryAddWithoutValidation(kvp.Key, kvp.Value) && request.Content != null)
                {
                    request.Content.Headers.Remove(kvp.Key);
                    request.Content.Headers.TryAddWithoutValidation(kvp.Key, kvp.Value);
                }
            }

            return request;
        }

        private async Task<HttpResponseInfo> ResponseInfoFromResponse(HttpResponseMessage response)
        {
            response.EnsureSuccessStatusCode();
            // Multiple values are joined, so Cache-Control values "no-cache" and "no-store" become
            // "no-cache;no-store". Content headers live in response.Content.Headers and are not
            // copied.
            var responseHeaders = response.Headers.ToImmutableDictionary(entry => entry.Key, entry => string.Join(";", entry.Value));
            var responseContent = await response.Content.ReadAsStringAsync();
            return new HttpResponseInfo
            {
                Status = (int)response.StatusCode,
                Headers = responseHeaders,
                Body = responseContent
            };
        }

        private HttpMethod MethodFromString(string method)
        {
            // Only the exact strings "GET" and "POST" are recognised; any other value, including
            // "get" or "PUT", reaches the throw below.
            if (method == "GET")
            {
                return HttpMethod.Get;
            }

            if (method == "POST")
            {
                return HttpMethod.Post;
            }

            throw new Exception("Could not understand method: " + method);
        }

    }
}
