/*
 * Lets the web view send HTTP requests through the host's authorized client. The constructor
 * registers a GOSAuthorizedHttpClientService wrapping this handler under the
 * "host.authorizedHttpClient" prefix. Each SendRequest converts the GOS request to the internal
 * request info, awaits IWebViewHttpClient.SendAuthorizedRequest and converts the internal response
 * back into GOS status, headers and body. A failure in either conversion or in the send is logged
 * and rethrown, so the returned task faults. Dispose removes the registration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Elvera.Common.Logging;
using Elvera.Desktop.WebView.Move.Broker;
using Elvera.Gos.Sdk;
using LanguageExt.UnsafeValueAccess;
using static Elvera.Gos.Sdk.GOSAuthorizedHttpClientTypes;
using Elvera.Services.Common.Interfaces;
using Elvera.Utils.Disposable;
using static Elvera.Common.Parallel.Tasks.TaskExtensions;
using LanguageExt;

namespace Elvera.Desktop.WebView.GosHandlers
{
    public class HttpClientGosHandler : AbstractGosHandler, IDisposable, IGOSAuthorizedHttpClient
    {
        private static readonly ILogger _logger = LoggingManager.GetLogger<HttpClientGosHandler>();

        // Protocol version
        public const string ProtocolVersion = "1.0.5";

        // Actions
        private const string _protocolActionPrefix = "host.authorizedHttpClient";
        /// <summary>
        /// Used only in the failure log text.
        /// </summary>
        private const string _sendAuthorizedRequestAction = "host.authorizedHttpClient.sendRequest";

        // Subscription management
        private readonly DisposeBag _disposeBag = new DisposeBag();

        // Our Stuff
        private readonly IBackendEnvironmentService _backendEnvironmentService;
        private readonly IWebViewHttpClient _webViewHttpClient;

        /// <summary>
        /// With no broker, nothing is registered, but SendRequest still works when called directly.
        /// </summary>
        public HttpClientGosHandler(Option<GOSObjectBroker> maybeObjectBroker, IWebViewHttpClient webViewHttpClient,
            IBackendEnvironmentService backendEnvironmentService)
        {
            _webViewHttpClient = webViewHttpClient;
            _backendEnvironmentService = backendEnvironmentService;
            maybeObjectBroker.Iter(objectBroker =>
            {
                _disposeBag.Add(objectBroker.RegisterHandlerForTarget(_protocolActionPrefix, new GOSAuthorizedHttpClientService(this)));
            });
        }

        protected override ILogger Logger => _logger;

        public void Dispose()
        {
            _disposeBag.Dispose();
        }

        /// <summary>
        /// Copies each name/value pair in order. Duplicate header names are kept as separate
        /// entries.
        /// </summary>
        private static IList<WebViewHttpClientHeader> GosHeadersToRequestInternalNetFormat(
            Elvera.Gos.Sdk.GOSAuthorizedHttpClientTypes.Header[] headers)
        {
            return headers.Select(header => 
                new WebViewHttpClientHeader {Name = header.Name, Value = header.Value}).ToList();
        }

        private static Elvera.Gos.Sdk.GOSAuthorizedHttpClientTypes.Header[] InternalNetHeadersToGosFormat(IList<WebViewHttpClientHeader> headers)
        {
            return headers.Select(header => new Elvera.Gos.Sdk.GOSAuthorizedHttpClientTypes.Header(header.Name, header.Value)).ToArray();
        }

        /// <summary>
        /// The method's enum name is uppercased, so a method named Post is sent as "POST". A
        /// missing body becomes an empty string, so the internal request never gets a null body
        /// from this path.
        /// </summary>
        private static WebViewHttpClientRequestInfo GosRequestToInternalNetFormat(Elvera.Gos.Sdk.GOSAuthorizedHttpClientTypes.Request request)
        {
            return new WebViewHttpClientRequestInfo(
                request.Method.ToString().ToUpper(),
                request.Url,
                GosHeadersToRequestInternalNetFormat(request.Headers),
                request.Body.IsSome ? request.Body.ValueUnsafe() : string.Empty);
        }

        /// <summary>
        /// Status and body pass through unchanged; only the headers need converting.
        /// </summary>
        private static Elvera.Gos.Sdk.GOSAuthorizedHttpClientTypes.Response InternalNetResponseToGosFormat(
            WebViewHttpClientResponseInfo response)
        {
            return new Elvera.Gos.Sdk.GOSAuthorizedHttpClientTypes.Response(
                response.Status,
                InternalNetHeadersToGosFormat(response.Headers),
                response.Body);
        }

        /// <summary>
        /// The page's request goes out through the web view's client with the user's authorization.
        /// </summary>
        public Task<Elvera.Gos.Sdk.GOSAuthorizedHttpClientTypes.Response> SendRequest(Elvera.Gos.Sdk.GOSAuthorizedHttpClientTypes.Request request) =>
            OnSendRequestFromWebView(request, _webViewHttpClient.SendAuthorizedRequest);

        /// <summary>
        /// The send function comes in as a parameter, and SendRequest supplies the authorized
        /// sender. The bare throw keeps the original stack trace after logging.
        /// </summary>
        private async Task<Elvera.Gos.Sdk.GOSAuthorizedHttpClientTypes.Response> OnSendRequestFromWebView(
            Elvera.Gos.Sdk.GOSAuthorizedHttpClientTypes.Request request,
            Func<WebViewHttpClientRequestInfo, Task<WebViewHttpClientResponseInfo>> requestFunc)
        {
            try
            {
                var internalRequest = GosRequestToInternalNetFormat(request);
                var response = await requestFunc(internalRequest);

                return InternalNetResponseToGosFormat(response);
            }
            catch (Exception ex)
            {
                _logger.LogWebViewInfo(ex, $"Action {_sendAuthorizedRequestAction}: Failed to send request");
                throw;
            }
        }
    }
}
