using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using AuthFlows;
using Elvera.Auth.Data;
using Elvera.Auth.Interfaces;
using Elvera.Batteries.Errors;
using Elvera.Http;
using Elvera.Logging;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

namespace Elvera.Auth.AuthApi
{
    /// <summary>
    /// The add-in's client of the auth service (the URLs of AuthApiConfig): the anonymous session,
    /// sign-in by password, Google token or browser code, the user's data, sign-out, the limited
    /// login key and the managed-mode facts. The session lives in cookies (bramemex, csrf-token, tdi,
    /// elvera-auth-policy) that the service sets and that go back with each request; the steps of each
    /// request are the closures of AnonymousLoginContinuations.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    [Serializable]
    public class AuthClient : IAuthApiClient, IAuthApiClientEx
    {
        internal AuthApiConfig config;
        internal IHttpClient http;
        internal string containerId;
        internal ILoggerEx log;
        internal SpecialGroups specialGroups;

        public AuthClient(AuthApiConfig config, IHttpClient http, string containerId)
        {
            this.config = config;
            this.http = http;
            this.containerId = containerId;
            this.log = Logging.Logging.GetLogger("Elvera.Auth.AuthApi.AuthClient");
            this.specialGroups = new SpecialGroups("freemium", "freebie", "claimed");
        }

        /// <summary>The value of a cookie that the answer sets; None when it sets no such cookie.</summary>
        internal FSharpOption<string> getCookie(HttpResp resp, string name)
        {
            Cookie cookie = resp.WebResponse?.Cookies[name];
            return cookie == null ? null : FSharpOption<string>.Some(cookie.Value);
        }

        /// <summary>The container id as a query argument, or (inBody) as a field of a JSON body; nothing when there is none.</summary>
        internal FSharpList<Tuple<string, string>> getContaierIdArgs(bool inBody)
        {
            if (string.IsNullOrEmpty(this.containerId))
                return FSharpList<Tuple<string, string>>.Empty;
            return FSharpList<Tuple<string, string>>.Cons(new Tuple<string, string>(inBody ? "container_id" : "containerId", this.containerId), FSharpList<Tuple<string, string>>.Empty);
        }

        /// <summary>An answer to a user request: a 401 or 403 refuses the session for no stated reason.</summary>
        internal FSharpAsync<Result<AuthStatusInternal<T>, TError>> parseHttpResponse<T, TError>(HttpResp result, FSharpFunc<HttpResp, FSharpFunc<Tuple<FSharpOption<string>, FSharpOption<string>, FSharpOption<string>, FSharpOption<string>>, FSharpAsync<Result<AuthStatusInternal<T>, TError>>>> successFn)
        {
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new AnonymousLoginContinuations.HttpStatusHandler<T, TError>
            {
                @this = this,
                result = result,
                successFn = successFn,
                unAuthorizedFn = new AnonymousLoginContinuations.UnknownUserResponse<T, TError>()
            });
        }

        /// <summary>An answer to a sign-in: a 401 or 403 names its reason in the body's "error".</summary>
        internal FSharpAsync<Result<AuthStatusInternal<T>, TError>> parseHttpResponseForLogin<T, TError>(HttpResp result, FSharpFunc<HttpResp, FSharpFunc<Tuple<FSharpOption<string>, FSharpOption<string>, FSharpOption<string>, FSharpOption<string>>, FSharpAsync<Result<AuthStatusInternal<T>, TError>>>> successFn)
        {
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new AnonymousLoginContinuations.HttpStatusHandler<T, TError>
            {
                @this = this,
                result = result,
                successFn = successFn,
                unAuthorizedFn = new AnonymousLoginContinuations.ParseUserNotAuthorizedError<T, TError>()
            });
        }

        internal FSharpAsync<Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception>> getUserOrAnonymous(AnonymousAuthDetails auth)
        {
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new AnonymousLoginContinuations.GetUserOrAnonymousRequest { @this = this, auth = auth });
        }

        internal FSharpAsync<Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception>> getUserData(AuthDetails auth)
        {
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new AnonymousLoginContinuations.FetchUserData { client = this, auth = auth });
        }

        /// <summary>Sign-in by password or Google token, from the anonymous session auth.</summary>
        internal FSharpAsync<Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception>> newLogIn(AuthCredentialType creds, AnonymousAuthDetails auth, string clientVersionString)
        {
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new AnonymousLoginContinuations.CredentialLoginState { @this = this, creds = creds, auth = auth, clientVersionString = clientVersionString });
        }

        /// <summary>Sign-in by the code of browser sign-in, from the anonymous session auth.</summary>
        internal FSharpAsync<Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception>> oauthLogIn(OAuthDetails creds, AnonymousAuthDetails auth, string clientVersionString)
        {
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new AnonymousLoginContinuations.OAuthLoginRequest { @this = this, creds = creds, auth = auth, clientVersionString = clientVersionString });
        }

        /// <summary>Opens an anonymous session (with the device's TDI token, if any) and signs in from it.</summary>
        internal FSharpAsync<Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception>> newLogInOrAnonym(AuthCredentialType creds, string clientVersionString)
        {
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new AnonymousLoginContinuations.LogInAsyncStep { @this = this, creds = creds, clientVersionString = clientVersionString });
        }

        /// <summary>Runs a request whose answer only gets logged.</summary>
        internal FSharpAsync<Unit> traceCall(string traceMessage, FSharpFunc<Unit, FSharpAsync<Result<HttpResp, Exception>>> asyncCall)
        {
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new AnonymousLoginContinuations.TraceAndCallAsync<Exception> { @this = this, traceMessage = traceMessage, asyncCall = asyncCall });
        }

        FSharpAsync<Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception>> IAuthApiClient.NewLogIn(AuthCredentialType creds, EdCredential edCredential)
        {
            return this.newLogInOrAnonym(creds, edCredential.ClientVersion);
        }

        FSharpAsync<Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception>> IAuthApiClient.GetUserData(AuthDetails auth)
        {
            return this.getUserData(auth);
        }

        FSharpAsync<Unit> IAuthApiClient.SetFreemiumGroup(AuthDetails auth)
        {
            return this.traceCall("Setting freemium group", new AnonymousLoginContinuations.PostGroupAsync { @this = this, auth = auth, group = this.specialGroups.Freemium });
        }

        FSharpAsync<Unit> IAuthApiClient.LogOut(string token, FSharpOption<string> csrfToken, FSharpOption<string> tdiToken)
        {
            return this.traceCall("Logging out", new AnonymousLoginContinuations.PostCookiesAsync { @this = this, token = token, csrfToken = csrfToken, tdiToken = tdiToken });
        }

        FSharpAsync<FSharpOption<AuthEDC>> IAuthApiClient.GetSsoInfo(FSharpOption<string> tdiToken)
        {
            FSharpAsync<Result<AuthEDC, Exception>> edc = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new AnonymousLoginContinuations.FetchEdcAsync { @this = this, tdiToken = tdiToken });
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Bind(edc, new AnonymousLoginContinuations.EdcResultToOption());
        }

        FSharpAsync<FSharpOption<string>> IAuthApiClient.GetLimitedLoginKey(AuthDetails auth)
        {
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new AnonymousLoginContinuations.LimitedLoginKeyRequest { @this = this, auth = auth });
        }

        Task<AuthResult<AuthStatusInternal<AuthDetailsEx>>> IAuthApiClientEx.GetUserOrAnonymousEx(AnonymousAuthDetails auth)
        {
            return FSharpAsync.StartAsTask(ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new AnonymousLoginContinuations.AnonymousAuthWorkflow(this, auth)), null, null);
        }

        Task IAuthApiClientEx.LogOutEx(string token, FSharpOption<string> csrfToken, FSharpOption<string> tdiToken)
        {
            return FSharpAsync.StartAsTask(((IAuthApiClient) this).LogOut(token, csrfToken, tdiToken), null, null);
        }

        Task<AuthResult<AuthStatusInternal<AuthDetailsEx>>> IAuthApiClientEx.LogInEx(OAuthDetails oauthDetails, string clientVersion)
        {
            return FSharpAsync.StartAsTask(ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new AnonymousLoginContinuations.OAuthLoginStep(this, oauthDetails, clientVersion)), null, null);
        }

        /// <summary>Posts the fields (a JSON object) to the user's data (SyncUrl) in the session's cookies; a failure is only logged.</summary>
        Task IAuthApiClientEx.SetUserDataEx(AuthDetails auth, IDictionary<string, object> userData)
        {
            return FSharpAsync.StartAsTask(this.traceCall("Saving user data", FSharpFunc<Unit, FSharpAsync<Result<HttpResp, Exception>>>.FromConverter(_ =>
                IHttpClientEx.PostJson(IHttpClientEx.WithCsrfHeader(this.http, auth.CsrfToken), new Uri(this.config.SyncUrl), FSharpList<Tuple<string, string>>.Empty, auth.toCookies(), Newtonsoft.Json.JsonConvert.SerializeObject(userData)))), null, null);
        }
    }
}
