using System;
using System.Linq;
using System.Net.Http;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using AuthServer;
using Elvera.Desktop.BusinessMetric.Abstractions;
using Elvera.Desktop.Services.WebViewService;
using Elvera.Desktop.WebView.GosHandlers;
using Elvera.Desktop.WebView.Move.Broker;
using Elvera.Services.Common.Interfaces;
using Elvera.Tests.Gos;
using LanguageExt;
using Xunit;

namespace Elvera.Tests.WebView
{
    /// <summary>
    /// The applet's requests through "host.authorizedHttpClient": the handler sends them with the
    /// web view's HTTP client, which puts the session's token on them, to the data API of the sign-in
    /// stand-in (stubs/AuthServer).
    /// </summary>
    public class HttpClientGosHandlerTests : IDisposable
    {
        private readonly AuthHttpServer server = new AuthHttpServer(AuthHttpServer.FreePort());
        private readonly GosTestRuntime runtime = new GosTestRuntime();
        private readonly Session session;
        private readonly HttpClientGosHandler handler;

        public HttpClientGosHandlerTests()
        {
            server.Start();
            var account = server.Store.NewAccount(false, "ann@elvera.test", "secret", "email");
            account.Props["dialect"] = "british";
            session = server.Store.Open(account, null, null);
            var client = new WebViewHttpClient(new ElveraHttpClient(new HttpClient(), new SessionToken(session)));
            handler = new HttpClientGosHandler(Option<GOSObjectBroker>.Some(runtime.Broker), client, new NoBackend());
        }

        public void Dispose()
        {
            handler.Dispose();
            runtime.Dispose();
            server.Dispose();
        }

        /// <summary>The signed-in session's authorizer: its token goes on the request as the header "bramemex".</summary>
        private sealed class SessionToken : IHttpRequestAuthorizer
        {
            private readonly Session session;

            public SessionToken(Session session) => this.session = session;

            public Task<(AuthorizationType, AuthorizationTokenType)> AddAuthHeaders(HttpRequestMessage requestMessage)
            {
                requestMessage.Headers.Add("bramemex", session.Token);
                return Task.FromResult((AuthorizationType.Online, AuthorizationTokenType.Bramemex));
            }
        }

        private sealed class NoBackend : IBackendEnvironmentService
        {
            public string AutocorrectModelsBaseUrl => throw new NotSupportedException();
            public string BugReportingProxyServiceUrl => throw new NotSupportedException();
        }

        private JsonNode Send(string method, string url)
        {
            runtime.Bridge.FromApplet("{\"id\":\"h\",\"type\":\"request\",\"action\":\"host.authorizedHttpClient.sendRequest\",\"data\":" +
                "{\"method\":\"" + method + "\",\"url\":\"" + url + "\",\"headers\":[{\"name\":\"Accept\",\"value\":\"application/json\"}]}}");
            return JsonNode.Parse(runtime.Bridge.NextPosted())!["data"]!;
        }

        [Fact]
        public void Applet_request_goes_out_authorized_and_its_response_comes_back()
        {
            var reply = Send("GET", server.DapiUrl + "/props/v2");

            Assert.Equal("success", (string)reply["status"]!);
            var response = reply["data"]!;
            Assert.Equal(200, (int)response["status"]!);
            Assert.Equal("british", (string)JsonNode.Parse((string)response["body"]!)!["dialect"]!);
            Assert.NotEmpty(response["headers"]!.AsArray());
        }

        [Fact]
        public void A_request_the_back_end_refuses_fails_for_the_applet()
        {
            session.Revoked = true;

            var reply = Send("GET", server.DapiUrl + "/props/v2");

            Assert.Equal("failure", (string)reply["status"]!);
        }

        [Fact]
        public void Applet_post_with_a_content_type_header_goes_out_with_its_body()
        {
            runtime.Bridge.FromApplet("{\"id\":\"h\",\"type\":\"request\",\"action\":\"host.authorizedHttpClient.sendRequest\",\"data\":" +
                "{\"method\":\"POST\",\"url\":\"" + server.AuthUrl + "/user/sync\",\"headers\":[{\"name\":\"Content-Type\",\"value\":\"application/json\"}," +
                "{\"name\":\"X-CSRF-Token\",\"value\":\"" + session.Csrf + "\"}],\"body\":\"{\\\"theme\\\":\\\"dark\\\"}\"}}");
            var reply = JsonNode.Parse(runtime.Bridge.NextPosted())!["data"]!;

            Assert.Equal("success", (string)reply["status"]!);
            Assert.Equal("dark", session.Account.Props["theme"]);
        }
    }
}
