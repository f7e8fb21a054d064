using System;
using System.Collections.Generic;
using System.IO.Pipes;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using AuthServer;
using Elvera.Auth;
using Elvera.Common.Abstractions;
using Elvera.Common.Batteries.Events;
using Elvera.Common.Parallel.Tasks;
using Elvera.Desktop.BusinessMetric.Abstractions;
using Elvera.Http;
using Elvera.Services.Auth;
using Elvera.Services.Auth.Data;
using Elvera.Services.Auth.Interfaces;
using Elvera.Services.Common.Interfaces;
using Elvera.Services.DataApi;
using Elvera.Services.OAuth2;
using Elvera.Services.OAuth2.Data;
using Elvera.Services.OAuth2.Models;
using Elvera.Tracking;
using Elvera.Utils;
using Elvera.Utils.Pipes;
using LanguageExt;
using Xunit;

namespace Elvera.Tests.DesktopAuth
{
    /// <summary>
    /// The desktop's sign-in (081's AuthSession and OAuth2FallbackSession over 083's OAuth2 client
    /// and token manager) against the sign-in stand-in (stubs/AuthServer), wired as the app wires
    /// them; the settings point the clients at the stand-in. The test plays the user's browser.
    /// </summary>
    public class DesktopSignInTests : IDisposable
    {
        private readonly AuthHttpServer server = new AuthHttpServer(AuthHttpServer.FreePort());
        private readonly Settings settings;
        private readonly Metrics metrics = new Metrics();
        private readonly Pipes pipes = new Pipes();
        private readonly AuthSession authSession;
        private readonly OAuth2FallbackSession session;

        public DesktopSignInTests()
        {
            server.Start();
            settings = new Settings(server);
            var http = new HttpClient();
            var taskRunner = new TaskRunner();
            var info = new Reports();
            var clock = new DateTimeProvider();
            var bramemexTokens = new BramemexTokenManager(settings, metrics);
            authSession = new AuthSession(settings, new PlainHttpClients(), http, metrics, metrics, new History(), taskRunner, info, bramemexTokens, clock, pipes);
            var oAuth2Service = new OAuth2AuthorizationService(settings, http);
            var oAuth2Session = new OAuth2AuthSession(metrics, settings, taskRunner, info, new OAuth2TokensManager(oAuth2Service, metrics), oAuth2Service, clock);
            session = new OAuth2FallbackSession(metrics, settings, oAuth2Session, authSession, taskRunner, info, oAuth2Service, bramemexTokens, clock);
        }

        public void Dispose() => server.Dispose();

        // Access tokens that expire within the test, for the tests of their refresh.
        private void ShortLivedAccessTokens() => OAuth2Endpoints.GrantsOf(server.Store).AccessTokenLifetime = TimeSpan.FromSeconds(1);

        /// <summary>
        /// Browser sign-in as the user does it: the app opens the sign-in page and waits on the pipe
        /// that its code challenge names; the user signs in on the page, which sends the browser to
        /// the app's callback URL; the URL handler writes the code into the pipe.
        /// </summary>
        private async Task<AuthAction> SignInInBrowser(string email, string password)
        {
            var authorizing = session.AuthorizeAsync(AuthIntent.SignIn, UiArea.Hub, Option<string>.None);
            var challenge = (await pipes.Created).Substring(OAuthHelper.GetPipeName("").Length);
            var page = await authSession.GetAuthUrl(AuthIntent.SignIn, UiArea.Hub, challenge, false, "", Option<string>.None);
            var browser = WebRequest.CreateHttp(page + "&email=" + Uri.EscapeDataString(email) + "&password=" + Uri.EscapeDataString(password));
            browser.AllowAutoRedirect = false;
            string callback;
            using (var response = (HttpWebResponse) browser.GetResponse())
                callback = response.Headers["Location"];
            var codes = OAuthHelper.ParseAndVerifyOAuthQueryParams(new Uri(callback), "elvera").Value;
            using (var urlHandler = new OAuthPipeClient(codes.CodeChallenge))
                urlHandler.TrySend(codes.Code, codes.CodeChallenge);
            return await authorizing;
        }

        private static string AccessToken((Either<Option<AuthTokens>, Option<OAuth2Tokens>>, AuthResult) refreshed) =>
            refreshed.Item1.Match(oAuth2 => oAuth2.Map(t => t.AccessToken).IfNone(""), bramemex => "");

        [Fact]
        public async Task AnonymousSessionThenBrowserSignInTokenRefreshAndSignOut()
        {
            ShortLivedAccessTokens();
            var started = await session.StartAuthAsync(AuthIntent.Init, true, false);
            Assert.Equal(AuthStatus.Anonymous, started.AuthStatus);
            Assert.True(started.UserInfo.IsAnonymous);
            Assert.True(settings.UserAccountCredentials.IsAnonymous);

            Assert.Equal(AuthAction.SignIn, await SignInInBrowser("ann@elvera.test", "secret"));
            Assert.Equal(AuthStatus.Auth, session.AuthStatus);
            Assert.Equal("ann@elvera.test", session.UserInfo.Email);
            Assert.Equal("ann@elvera.test", settings.UserAccountCredentials.Username);
            var signedIn = server.Store.Find(settings.UserAccountCredentials.AuthToken);
            Assert.Equal("ann@elvera.test", signedIn.Account.Email);
            // The new session was exchanged for OAuth2 tokens, which the app now uses.
            var exchanged = await session.RefreshAuth(false);
            Assert.Equal(AuthorizationType.OAuth2Migrated, exchanged.Item2.AuthorizationType);
            Assert.Equal(settings.OAuth2Tokens.AccessToken, AccessToken(exchanged));

            // Once the access token expires, the next refresh renews it.
            await Task.Delay(1200);
            var refreshed = await session.RefreshAuth(false);
            Assert.Equal(AuthStatus.Auth, refreshed.Item2.AuthStatus);
            Assert.NotEqual(AccessToken(exchanged), AccessToken(refreshed));
            Assert.Equal(settings.OAuth2Tokens.AccessToken, AccessToken(refreshed));

            await session.LogOutAsync(true, false);
            Assert.Equal(AuthStatus.Anonymous, session.AuthStatus);
            Assert.True(session.UserInfo.IsAnonymous);
            Assert.Null(settings.OAuth2Tokens);
            Assert.True(settings.UserAccountCredentials.IsAnonymous);
            Assert.True(signedIn.Revoked);
            Assert.Contains("RemoveBramemexTokens", metrics.Calls);
        }

        [Fact]
        public async Task RefusedTokensLogTheUserOutToAnAnonymousSession()
        {
            ShortLivedAccessTokens();
            await session.StartAuthAsync(AuthIntent.Init, false, false);
            await SignInInBrowser("bob@elvera.test", "secret");
            Assert.Equal(AuthStatus.Auth, session.AuthStatus);

            // The user signs out elsewhere: the service refuses the session and its OAuth2 tokens.
            server.Store.Revoke(server.Store.Find(settings.UserAccountCredentials.AuthToken));
            await Task.Delay(1200);
            var refreshed = await session.RefreshAuth(true);

            Assert.Contains("OAuth2ForcedLogOut", metrics.Calls);
            Assert.Equal(AuthStatus.Anonymous, refreshed.Item2.AuthStatus);
            Assert.Equal(AuthStatus.Anonymous, session.AuthStatus);
            Assert.True(session.UserInfo.IsAnonymous);
            Assert.Null(settings.OAuth2Tokens);
            Assert.True(settings.UserAccountCredentials.IsAnonymous);
            // The session's tokens were refused too, so they were dropped for a new anonymous session.
            Assert.Contains("RemoveBramemexTokens", metrics.Calls);
        }

        [Fact]
        public async Task UserPropertiesThroughTheDataApiClient()
        {
            await session.StartAuthAsync(AuthIntent.Init, false, false);
            await SignInInBrowser("cat@elvera.test", "secret");
            var dapi = new DapiClient(settings, new ElveraHttpClient(new HttpClient(), session.CreateHttpRequestAuthorizer(false)));

            await dapi.SetPropertyAsync("dialectStrong", "en-GB");
            Assert.Equal("\"en-GB\"", await dapi.GetPropertyAsync("dialectStrong"));
            Assert.Equal("en-GB", (await dapi.GetPropertiesAsync())["dialectStrong"]);
            Assert.Equal("en-GB", server.Store.FindByEmail("cat@elvera.test").Props["dialectStrong"]);
            await Assert.ThrowsAsync<HttpRequestException>(() => dapi.GetPropertyAsync("dialectWeak"));
        }

        [Fact]
        public async Task RequestAuthorizerAddsTheSessionsTokens()
        {
            var authorizer = session.CreateHttpRequestAuthorizer(false);
            await session.StartAuthAsync(AuthIntent.Init, false, false);

            var anonymous = new HttpRequestMessage(HttpMethod.Get, server.DapiUrl);
            Assert.Equal((AuthorizationType.Online, AuthorizationTokenType.Bramemex), await authorizer.AddAuthHeaders(anonymous));
            Assert.Equal(settings.UserAccountCredentials.AuthToken, string.Join(",", anonymous.Headers.GetValues("bramemex")));
            Assert.Equal(settings.UserAccountCredentials.CsrfToken, string.Join(",", anonymous.Headers.GetValues("csrf")));
            Assert.Equal(settings.UserAccountCredentials.TdiToken, string.Join(",", anonymous.Headers.GetValues("tdi")));
            Assert.Null(anonymous.Headers.Authorization);

            await SignInInBrowser("dan@elvera.test", "secret");
            var signedIn = new HttpRequestMessage(HttpMethod.Get, server.DapiUrl);
            Assert.Equal((AuthorizationType.OAuth2Migrated, AuthorizationTokenType.OAuth2), await authorizer.AddAuthHeaders(signedIn));
            Assert.Equal("Bearer", signedIn.Headers.Authorization.Scheme);
            Assert.Equal(settings.OAuth2Tokens.AccessToken, signedIn.Headers.Authorization.Parameter);
            Assert.False(signedIn.Headers.Contains("bramemex"));
        }

        /// <summary>The app's sign-in settings, kept in memory, pointing at the stand-in.</summary>
        private sealed class Settings : IAuthSettingsProvider, IDapiSettingsProvider
        {
            public Settings(AuthHttpServer server)
            {
                AuthBaseUrl = server.AuthUrl;
                SignInUrl = server.SignInUrl;
                SignUpUrl = server.SignInUrl;
                BlockedBaseUrl = server.BaseUrl + "/blocked";
                OAuth2BaseUrl = server.BaseUrl + OAuth2Endpoints.Base + "/";
                DapiBaseUrl = server.DapiUrl + "/";
            }

            public string AuthBaseUrl { get; }
            public string SignInUrl { get; }
            public string SignUpUrl { get; }
            public string BlockedBaseUrl { get; }
            public string OAuth2BaseUrl { get; }
            public string DapiBaseUrl { get; }
            public string ClientId => "desktop";
            public string Origin => "https://desktop.elvera.test";
            public Version ClientVersion => new Version(1, 2, 3);
            public string ContainerId => "container-7";
            public string Tdi => null;
            public string ElveraEnrollmentToken => null;
            public bool IsBramemexTokenMigrated => true;
            public UserAccountCredentials UserAccountCredentials { get; set; }
            public OAuth2Tokens OAuth2Tokens { get; set; }
            public DateTime LastSignOutTimestamp { get; set; }
        }

        /// <summary>
        /// Mono's named pipes take neither message mode nor access rules, so the pipe is made in byte
        /// mode without them; its name tells the test the code challenge.
        /// </summary>
        internal sealed class Pipes : INamedPipeServerStreamFactory
        {
            private readonly TaskCompletionSource<string> created = new TaskCompletionSource<string>();

            public Task<string> Created => created.Task;

            public NamedPipeServerStream Create(string pipeName, PipeDirection direction, int maxNumberOfServerInstances, PipeTransmissionMode transmissionMode, PipeOptions options, int inBufferSize, int outBufferSize, PipeSecurity pipeSecurity)
            {
                var pipe = new NamedPipeServerStream(pipeName, direction, maxNumberOfServerInstances, PipeTransmissionMode.Byte, options, inBufferSize, outBufferSize);
                created.TrySetResult(pipeName);
                return pipe;
            }
        }

        private sealed class PlainHttpClients : IAuthHttpClientBuilder
        {
            public IHttpClient CreateClient(IHttpClient nativeClient, IAuthClientLogSource authClientLogSource) => nativeClient;
        }

        private sealed class Metrics : IAuthMetricTracker, ICommonIdentityMetricTracker
        {
            public List<string> Calls { get; } = new List<string>();
            public void StoreBramemexTokens(bool isAnonymous, bool hasUserName) => Calls.Add("StoreBramemexTokens");
            public void RemoveBramemexTokens() => Calls.Add("RemoveBramemexTokens");
            public void OAuth2ForcedLogOut() => Calls.Add("OAuth2ForcedLogOut");
            public void OAuth2BramemexFallback(bool isAuthorized) => Calls.Add("OAuth2BramemexFallback");
            public void Authorized(string authStatus, string userType, AuthorizationType authorizationType) => Calls.Add("Authorized");
            public void AuthorizationCompleted(string authIntent, string authStatus, bool upgradeAfterAuth) => Calls.Add("AuthorizationCompleted");
            public void CodeExchange(bool isSuccessful, int lastHttpStatus, string reason, string endpointVersion) => Calls.Add("CodeExchange");
            public void BramemexRenewal(int httpStatus) => Calls.Add("BramemexRenewal");
        }

        private sealed class History : IAuthHistoryTracker
        {
            public event Event<IdentityChange> IdentityChanged { add { } remove { } }
            public string LastOrganizationType => null;
            public bool WasPremium => false;
            public bool WasInstitution => false;
            public void ExpectedLogOutOccurred() { }
        }

        private sealed class Reports : IInfoStorage
        {
            public void Report(string description, IDictionary<string, object> data = null) { }
            public void Report<TSource>(string description, IDictionary<string, object> data = null) { }
            public void ReportNoUserId(string description, IDictionary<string, object> data) { }
        }
    }
}
