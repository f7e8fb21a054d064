using System;
using System.Net;
using System.Threading.Tasks;
using Elvera.Auth;
using Elvera.Auth.AuthApi;
using Elvera.Auth.Data;
using Elvera.Auth.DapiApi;
using Elvera.Auth.Interfaces;
using Elvera.Batteries.Errors;
using Elvera.Http;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using AuthServer;
using Xunit;
using SignInResult = Elvera.Batteries.Errors.Result<Elvera.Auth.Interfaces.AuthStatusInternal<System.Tuple<Elvera.Auth.Interfaces.AuthDetails, Elvera.Auth.Data.AuthUserData>>, System.Exception>;

namespace Elvera.Tests.Auth
{
    /// <summary>
    /// 056's AuthClient and DapiClient against the sign-in stand-in (stubs/AuthServer), built as the
    /// add-in's Connect builds them: the config from the auth and data URLs, ApiHttpClient with the
    /// origin header.
    /// </summary>
    public class AuthFlowsTests : IDisposable
    {
        private const string ClientId = "office-addin";
        private readonly AuthHttpServer server = new AuthHttpServer(AuthHttpServer.FreePort());
        private readonly AuthClient client;

        public AuthFlowsTests()
        {
            server.Start();
            var config = AuthApiConfig.CreateFromBaseUrl(server.AuthUrl, "https://addin.elvera.test", "officeAddin", ClientId);
            client = new AuthClient(config, Http(config.OriginHeader), "container-1");
        }

        public void Dispose() => server.Dispose();

        private static IHttpClient Http(string origin) => IHttpClientEx.WithOriginHeader(new ApiHttpClient(), "1.0.0", "container-1", origin, null);

        private static T Run<T>(FSharpAsync<T> computation) => FSharpAsync.RunSynchronously(computation, null, null);

        private static EdCredential Ed => new EdCredential("office_plugin", "word", "1.0.0");

        private static Tuple<AuthDetails, AuthUserData> SignedIn(SignInResult result)
        {
            var status = ((SignInResult.Ok) result).Item;
            Assert.True(status.IsAuthLoggedIn, status.ToString());
            return status.AsAuthLoggedInUnsafe();
        }

        private static AuthStatusError Refused(SignInResult result)
        {
            var status = ((SignInResult.Ok) result).Item;
            Assert.True(status.IsAuthStatusError, status.ToString());
            return status.AsAuthStatusErrorUnsafe();
        }

        /// <summary>The user's step in the browser: the sign-in page with the challenge, the user's e-mail and password; the callback URL it sends the browser to.</summary>
        private string BrowserSignIn(string challenge, string email, string password)
        {
            var request = WebRequest.CreateHttp(server.SignInUrl + "?client_id=" + ClientId + "&ignoreRedirect=true&code_challenge=" + challenge
                + "&email=" + Uri.EscapeDataString(email) + "&password=" + Uri.EscapeDataString(password));
            request.AllowAutoRedirect = false;
            using (var response = (HttpWebResponse) request.GetResponse())
                return response.Headers["Location"];
        }

        private Tuple<AuthDetails, AuthUserData> SignInInBrowser(string email, string password)
        {
            using (var oauth = new OAuth())
            {
                var verifier = oauth.GenerateRandomCodeVerifier();
                var challenge = oauth.CalculateCodeChallenge(verifier);
                var codes = OAuthHelper.ParseAndVerifyOAuthQueryParams(new Uri(BrowserSignIn(challenge, email, password)), "elvera").Value;
                Assert.Equal(challenge, codes.CodeChallenge);
                var oauthDetails = new OAuthDetails(codes.Code, verifier, FSharpOption<string>.Some("device-1"));
                return SignedIn(Run(((IAuthApiClient) client).NewLogIn(AuthCredentialType.NewOAuthDetails(oauthDetails), Ed)));
            }
        }

        [Fact]
        public async Task AnonymousSessionThenBrowserSignInRenewalAndSignOut()
        {
            // Anonymous session: no tokens yet, the service opens one.
            var anonymous = await ((IAuthApiClientEx) client).GetUserOrAnonymousEx(new AnonymousAuthDetails("", "", null, null));
            var anonymousUser = ((AuthStatusInternal<AuthDetailsEx>.AuthLoggedIn) ((AuthResult<AuthStatusInternal<AuthDetailsEx>>.Success) anonymous).Item).Item;
            Assert.True(anonymousUser.AuthUserData.Anonymous);
            Assert.False(string.IsNullOrEmpty(anonymousUser.AuthDetails.AuthToken));

            // Sign-in by browser: the code of the callback, exchanged with the verifier.
            var signedIn = SignInInBrowser("ann@elvera.test", "secret");
            var details = signedIn.Item1;
            Assert.False(signedIn.Item2.Anonymous);
            Assert.Equal("ann@elvera.test", signedIn.Item2.Email.Value);
            Assert.NotEqual(anonymousUser.AuthDetails.AuthToken, details.AuthToken);
            Assert.Equal(details.AuthToken, signedIn.Item2.AuthToken);
            Assert.Equal("device-1", details.TDIToken.Value);

            // The token expires: the user's data comes with a renewed token, and the old one is refused.
            server.Store.Advance(server.Store.TokenLifetime + TimeSpan.FromMinutes(1));
            var renewed = SignedIn(Run(((IAuthApiClient) client).GetUserData(details))).Item1;
            Assert.NotEqual(details.AuthToken, renewed.AuthToken);
            Assert.Equal(details.CsrfToken.Value, renewed.CsrfToken.Value);
            var refused = Refused(Run(((IAuthApiClient) client).GetUserData(details)));
            Assert.True(refused.IsAuthUserNotAuthorized);
            Assert.True(AuthStatusInternal<AuthDetailsEx>.NewAuthStatusError(refused).ShouldLogout());

            // Sign-out: the renewed token is refused too, and a new anonymous session follows.
            await client.FlatLogOut(renewed.AuthToken, renewed.CsrfToken.Value, renewed.TDIToken.Value);
            Assert.Same(AuthUserNotAuthorized.Unknown, ((AuthStatusError.AuthUserNotAuthorized) Refused(Run(((IAuthApiClient) client).GetUserData(renewed)))).Item);
            var afterSignOut = await ((IAuthApiClientEx) client).GetUserOrAnonymousEx(new AnonymousAuthDetails(renewed.AuthToken, renewed.CsrfToken.Value, renewed.TDIToken, null));
            Assert.True(((AuthStatusInternal<AuthDetailsEx>.AuthLoggedIn) ((AuthResult<AuthStatusInternal<AuthDetailsEx>>.Success) afterSignOut).Item).Item.AuthUserData.Anonymous);
        }

        [Fact]
        public async Task RefusedSignInsGiveTheStatusesTheCodeNames()
        {
            SignInInBrowser("bob@elvera.test", "right");
            var password = new AuthCredential("bob@elvera.test", "wrong", null);

            // An unknown user (404) and a wrong password (401 with its reason) sign the user out.
            var unknown = Refused(await client.FlatLogIn(new AuthCredential("nobody@elvera.test", "x", null)));
            Assert.True(unknown.IsAuthUserNotFound);
            var wrong = Refused(await client.FlatLogIn(password));
            Assert.Same(AuthUserNotAuthorized.FAILURE, ((AuthStatusError.AuthUserNotAuthorized) wrong).Item);
            Assert.True(AuthStatusInternal<AuthDetailsEx>.NewAuthStatusError(wrong).ShouldLogout());

            // Too many attempts (429) keeps the session.
            for (var i = 1; i < server.Store.MaxFailedLogins; i++)
                await client.FlatLogIn(password);
            var tooMany = Refused(await client.FlatLogIn(new AuthCredential("bob@elvera.test", "right", null)));
            Assert.True(tooMany.IsAuthTooManyAttempts);
            Assert.False(AuthStatusInternal<AuthDetailsEx>.NewAuthStatusError(tooMany).ShouldLogout());

            // A browser code whose verifier is not the challenge's is refused, and cannot be used again.
            using (var oauth = new OAuth())
            {
                var verifier = oauth.GenerateRandomCodeVerifier();
                var codes = OAuthHelper.ParseAndVerifyOAuthQueryParams(new Uri(BrowserSignIn(oauth.CalculateCodeChallenge(verifier), "bob@elvera.test", "right")), "elvera").Value;
                var login = ((IAuthApiClient) client).NewLogIn(AuthCredentialType.NewOAuthDetails(new OAuthDetails(codes.Code, oauth.GenerateRandomCodeVerifier(), null)), Ed);
                Assert.Same(AuthUserNotAuthorized.FAILURE, ((AuthStatusError.AuthUserNotAuthorized) Refused(Run(login))).Item);
                login = ((IAuthApiClient) client).NewLogIn(AuthCredentialType.NewOAuthDetails(new OAuthDetails(codes.Code, verifier, null)), Ed);
                Assert.True(Refused(Run(login)).IsAuthUserNotAuthorized);
            }

            // A password sign-in keeps the name it was made with.
            server.Store.FindByEmail("bob@elvera.test").FailedLogins = 0;
            Assert.Equal("bob@elvera.test", SignedIn(await client.FlatLogIn(new AuthCredential("bob@elvera.test", "right", null))).Item1.Username);
        }

        [Fact]
        public async Task UserPropertiesThroughTheDataApi()
        {
            var details = SignInInBrowser("cat@elvera.test", "secret").Item1;
            var config = DapiApiConfig.CreateFromBaseUrl(server.DapiUrl, "https://addin.elvera.test");
            IDapiApiClient dapi = new DapiClient(config, Http(config.OriginHeader));

            Assert.Null(Run(dapi.GetUserProps(details)).Value.DialectStrong);

            // Another client (the desktop's) writes the property with the session's token.
            var put = WebRequest.CreateHttp(config.UserPropsUrl + "/dialectStrong");
            put.Method = "PUT";
            put.Headers["bramemex"] = details.AuthToken;
            using (var body = put.GetRequestStream())
                body.Write(new byte[] { (byte) 'e', (byte) 'n', (byte) '-', (byte) 'G', (byte) 'B' }, 0, 5);
            put.GetResponse().Dispose();

            var settings = Run(dapi.GetUserProps(details)).Value;
            Assert.Equal("en-GB", settings.DialectStrong.Value);
            Assert.Null(settings.DialectWeak);
            Assert.Equal(0, Run(dapi.GetUserExperimentalSettings(details)).Value.Groups.Length);

            // A session that is gone gives no properties.
            await client.FlatLogOut(details.AuthToken, details.CsrfToken.Value, details.TDIToken.Value);
            Assert.Null(Run(dapi.GetUserProps(details)));
        }
    }
}
