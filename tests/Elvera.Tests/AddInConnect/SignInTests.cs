using System;
using System.Linq;
using System.Net;
using System.Reactive.Concurrency;
using System.Threading;
using AddInApiServer;
using AuthServer;
using Elvera.AddIn.Connect;
using Elvera.AddIn.Connect.Configuration;
using Elvera.AddIn.Connect.Integration;
using Elvera.AddIn.Connect.Providers;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Interfaces.Office;
using Elvera.AddIn.Model.DocumentStorage;
using Elvera.AddIn.Settings;
using Elvera.AddIn.Settings.HostSpecific;
using Elvera.AddIn.Utils;
using Elvera.Api.CommonApi;
using Elvera.Api.DoxApi;
using Elvera.Api.SubscriptionApi;
using Elvera.Auth;
using Elvera.Auth.AuthApi;
using Elvera.Auth.DapiApi;
using Elvera.Http;
using Elvera.Logging;
using Elvera.Tests.AddIn;
using Elvera.Tracking;
using Elvera.Tracking.Felog;
using Elvera.Tracking.Gnar;
using Elvera.Tracking.Statsc;
using Moq;
using Xunit;

namespace Elvera.Tests.AddInConnect
{
    /// <summary>
    /// The add-in's sign-in in the browser and in the Google/Facebook window, against the sign-in
    /// stand-in: the add-in's application (047's AddInApplication over Connect's SpellcheckingApiFactory,
    /// 056's auth client) is handed what the settings view model hands it once the pipe or the
    /// window's page gives its result. The view model and the window hold WPF objects, which Mono
    /// lacks. Each runs in a child process, with a registry of its own for the user's settings.
    /// </summary>
    [Collection(AddInChildProcess.Collection)]
    public class SignInTests
    {
        private const string Origin = "https://addin.elvera.test";

        [Fact]
        public void TheCodeTheUrlHandlerWritesIntoThePipeSignsTheAddInIn() =>
            AddInChildProcess.Run(typeof(SignInTests), nameof(BrowserSignInScenario));

        [Fact]
        public void TheResultsOfTheGoogleAndFacebookPagesSignTheAddInIn() =>
            AddInChildProcess.Run(typeof(SignInTests), nameof(SocialSignInScenario));

        public static void BrowserSignInScenario()
        {
            using (var auth = new AuthHttpServer(AuthHttpServer.FreePort()))
            {
                // The API server's port is probed once the auth server holds its own.
                auth.Start();
                using var api = new ApiHttpServer(ApiHttpServer.FreePort());
                api.Start();
                var settings = NewSettings();
                var application = NewApplication(auth, api, settings);
                var appSettings = Mock.Of<IAppSettings>(s => s.OAuthSigninUrl == new Uri(auth.SignInUrl));
                using (var oauth = new OAuth())
                {
                    // The ribbon's Log In (OAuthSignInOpenBrowser): the codes, the page for the challenge, the pipe for the code.
                    var verifier = oauth.GenerateRandomCodeVerifier();
                    var challenge = oauth.CalculateCodeChallenge(verifier);
                    var page = new SignInOAuthUrlProvider(settings, new AuthClient(AuthConfig(auth), Http(Origin), "container-1"), appSettings)
                        .GetSignInOAuthUrl(challenge, true).Result;
                    OAuthCodes? received;
                    using (var pipe = new OAuthPipeServer(challenge))
                    {
                        var waiting = pipe.WaitForMessage();
                        // The user signs in in the browser, which calls the elvera:// URL handler; it writes the code into the pipe.
                        var codes = OAuthHelper.ParseAndVerifyOAuthQueryParams(new Uri(Browse(page + "&email=ann%40elvera.test&password=secret")), "elvera").Value;
                        using (var urlHandler = new OAuthPipeClient(codes.CodeChallenge))
                            urlHandler.TrySend(codes.Code, codes.CodeChallenge);
                        Assert.True(waiting.Wait(TimeSpan.FromSeconds(30)), "nothing came on the pipe");
                        received = waiting.Result;
                    }

                    Assert.Equal(challenge, received.Value.CodeChallenge);
                    // OAuthSignIn: the code with the verifier.
                    application.SetUserOAuthCredentials(new UserAccountOAuthCredentials { Code = received.Value.Code, CodeVerifier = verifier });
                    AssertSignedIn(application, "ann@elvera.test");
                }
            }
        }

        public static void SocialSignInScenario()
        {
            using (var auth = new AuthHttpServer(AuthHttpServer.FreePort()))
            {
                // The API server's port is probed once the auth server holds its own.
                auth.Start();
                using var api = new ApiHttpServer(ApiHttpServer.FreePort());
                api.Start();
                var application = NewApplication(auth, api, NewSettings());

                // Google: the page gives the account's access token (SocialSignInGoogle).
                var google = Result(Browse(auth.SignInUrl + "?provider=google&email=gus%40elvera.test"));
                application.SetUserGoogleCredentials(new UserAccountGoogleCredentials { AccessToken = google["access_token"].Single() });
                AssertSignedIn(application, "gus@elvera.test");

                // Facebook: the page gives the cookies of the session the service opened (SocialSignIn).
                var facebook = Result(Browse(auth.SignInUrl + "?provider=facebook&email=fay%40elvera.test"));
                application.SetAuthTokenCredentials(UserAccountTokenCredentials.Create(string.Empty, null, facebook["bramemex"].Single(), facebook["csrf-token"].Single(), facebook["tdi"].Single()));
                AssertSignedIn(application, "fay@elvera.test");
            }
        }

        /// <summary>Where the page sends the browser.</summary>
        private static string Browse(string page)
        {
            var browser = WebRequest.CreateHttp(page);
            browser.AllowAutoRedirect = false;
            using (var response = (HttpWebResponse) browser.GetResponse())
                return response.Headers["Location"];
        }

        /// <summary>The result the Google/Facebook page ends with, at elvera://social, as the window reads it.</summary>
        private static ILookup<string, string> Result(string end)
        {
            var uri = new Uri(end);
            Assert.Equal("elvera://social", uri.GetLeftPart(UriPartial.Authority));
            return uri.Query.TrimStart('?').Split('&').Select(pair => pair.Split('=')).ToLookup(pair => pair[0], pair => Uri.UnescapeDataString(pair[1]));
        }

        /// <summary>The add-in's user becomes the account's; the new session signs in with the first work in it (a document's checking, here the upgrade page's key).</summary>
        private static void AssertSignedIn(AddInApplication application, string email)
        {
            application.SpellcheckingApi.Value.AuthSession.GetLimitedAuthKey().Wait();
            Assert.True(SpinWait.SpinUntil(() => application.UserProfile.Value?.Username == email, TimeSpan.FromSeconds(30)), email + " is not signed in");
        }

        private static RegistryUserSettings NewSettings() =>
            new RegistryUserSettings(new WordUserSettings(), new OutlookUserSettings(), new WordAppSettings(), new OutlookAppSettings(),
                new SystemOfficeAddinPolicies(), false);

        private static AuthApiConfig AuthConfig(AuthHttpServer auth) => AuthApiConfig.CreateFromBaseUrl(auth.AuthUrl, Origin, "officeAddin", "office-addin");

        private static IHttpClient Http(string origin) => IHttpClientEx.WithOriginHeader(new ApiHttpClient(), "1.0.0", "container-1", origin, null);

        /// <summary>
        /// The add-in's application in Word as Connect binds it: its checking API (and sign-in) from
        /// SpellcheckingApiFactory over the services' settings, pointing at the stand-ins; Word and the
        /// windows are mocked, and tracking goes nowhere.
        /// </summary>
        private static AddInApplication NewApplication(AuthHttpServer auth, ApiHttpServer api, IUserSettings settings)
        {
            var host = new HostApplicationEvents();
            host.HostProperty.Set(Mock.Of<IOfficeApplicationInfo>(h => h.ApplicationType == OfficeApplicationType.Word && h.ApplicationName == "Word" && h.ApplicationVersion == new Version(16, 0)));
            var containerId = ContainerIdOption.NewExists(ContainerId.deriveFromString("test-machine"));
            var diagnostics = new DiagnosticHelper(() => new Version(16, 0), () => "64-bit", () => "Word", () => OfficeApplicationType.Word, () => 0, null);
            var tracking = new TrackingClient(new OfficeAddinGnar(new DummyGnarClient()), new OfficeAddinFelog(Mock.Of<IFelogClient>()), new DummyStatscClient(),
                AppSettings.Current, host, diagnostics, containerId);
            var version = Mock.Of<IAddInVersionProvider>(v => v.AddInVersion == new Version(1, 0, 0));
            var configuration = new ApplicationConfigurationProvider(AuthConfig(auth), DapiApiConfig.CreateFromBaseUrl(auth.DapiUrl, Origin),
                DoxApiConfig.CreateFromBaseUrl(api.BaseUrl + "dox", Origin), SubscriptionApiConfig.CreateFromBaseUrl(api.BaseUrl + "subscriptions", Origin),
                CapiConfig.CreateFromBaseUrl("ws://127.0.0.1:1/freews", Origin));
            return new AddInApplication(Elvera.Logging.Logging.GetLogger<SignInTests>(), Mock.Of<IDesktopDPIProvider>(), Mock.Of<IAddInChildInstanceFactory>(), host,
                ImmediateScheduler.Instance, Mock.Of<IMainThreadDispatcher>(), Mock.Of<IListenRibbonPropertyChanged>(), tracking, diagnostics,
                Mock.Of<IOfficeWindowFactory>(), Mock.Of<IDialogService>(), settings,
                Mock.Of<IDocumentStorage<DocumentTrackingSessionStorage>>(), containerId, configuration, new SpellcheckingApiFactory(version), version);
        }
    }
}
