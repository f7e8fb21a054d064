/*
 * Fetches the current user's data over HTTP and turns the response into an auth status, using F#
 * async closures written out as classes. FetchUserData starts the chain: it sends a GET to the
 * configured user URL with the session cookies, a CSRF header and query args, and BindResponse
 * binds that request to UserDataHttpResultHandler. A transport error is logged and returned as an
 * Error value. A received response goes to client.parseHttpResponse with a ResponseHandler, which
 * splits out four optional cookie and policy values and defers UserDataComputation. That
 * computation falls back to the values already in auth for any missing option, parses the body as
 * AuthUserData and builds the final Result.
 */
using System;
using System.Collections.Generic;
using AuthApi = Elvera.Auth.AuthApi;
using Elvera.Auth.Data;
using Elvera.Auth.Interfaces;
using Elvera.Batteries.Errors;
using Elvera.Http;
using Elvera.Json;
using Elvera.Logging;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using UserDataResult = Elvera.Batteries.Errors.Result<Elvera.Auth.Interfaces.AuthStatusInternal<System.Tuple<Elvera.Auth.Interfaces.AuthDetails, Elvera.Auth.Data.AuthUserData>>, System.Exception>;
using ParsedAuthStatus = Elvera.Batteries.Errors.Result<Elvera.Auth.Interfaces.AuthStatusInternal<System.Tuple<Elvera.Auth.Interfaces.AuthDetails, Elvera.Auth.Data.AuthUserData>>, Elvera.Json.JsonError>;
using ParsedUserData = Elvera.Batteries.Errors.Result<Elvera.Auth.Data.AuthUserData, Elvera.Json.JsonError>;
using HttpResult = Elvera.Batteries.Errors.Result<Elvera.Http.HttpResp, System.Exception>;

namespace AuthFlows
{
    internal static partial class AnonymousLoginContinuations
    {
        internal sealed partial class OkResultReturner : FSharpFunc<AsyncActivation<UserDataResult>, AsyncReturn>
        {
            /// <summary>
            /// Holds an already finished result, so the async built from this class completes at
            /// once without further work.
            /// </summary>
            internal OkResultReturner(UserDataResult value)
            {
                this.value = value;
            }

            public override AsyncReturn Invoke(AsyncActivation<UserDataResult> ctxt)
            {
                // Reports success to the continuation even when value is an Error, because
                // failures travel inside the Result instead of being raised as exceptions.
                return ctxt.OnSuccess(value);
            }
        }

        internal sealed partial class UserDataComputation : FSharpFunc<Unit, FSharpAsync<UserDataResult>>
        {
            public AuthApi.AuthClient client;

            public AuthDetails auth;

            public HttpResp result;

            /// <summary>
            /// Each of these four options is None when the response did not supply that value, and
            /// Invoke then uses the matching value already held in auth.
            /// </summary>
            public FSharpOption<string> bramemexCookie;

            public FSharpOption<string> csrfTokenCookie;

            public FSharpOption<string> tdiTokenCookie;

            public FSharpOption<string> authPolicy;

            internal UserDataComputation(AuthApi.AuthClient client, AuthDetails auth, HttpResp result, FSharpOption<string> bramemexCookie, FSharpOption<string> csrfTokenCookie, FSharpOption<string> tdiTokenCookie, FSharpOption<string> authPolicy)
            {
                this.client = client;
                this.auth = auth;
                this.result = result;
                this.bramemexCookie = bramemexCookie;
                this.csrfTokenCookie = csrfTokenCookie;
                this.tdiTokenCookie = tdiTokenCookie;
                this.authPolicy = authPolicy;
            }

            /// <summary>
            /// Picks the token values, parses the response body with them and maps the outcome to a
            /// single Result, so JSON errors become Exception errors that callers handle like
            /// transport errors.
            /// </summary>
            public override FSharpAsync<UserDataResult> Invoke(Unit unitVar)
            {
                this.client.log.Trace<string>("User data http result successfully parsed.");
                // F# represents None as null, so a null check means the cookie was absent; for
                // example, with no new cookie and auth.authToken "abc", the reader gets "abc". The
                // token is unwrapped to a plain string here, while the other three stay options.
                string bramemexCookieAlt = bramemexCookie == null ? auth.authToken : bramemexCookie.Value;
                FSharpOption<string> csrfTokenCookieAlt = csrfTokenCookie == null ? auth.csrfToken : csrfTokenCookie;
                FSharpOption<string> tdiTokenCookieAlt = tdiTokenCookie == null ? auth.tdiToken : tdiTokenCookie;
                FSharpOption<string> authPolicyAlt = authPolicy == null ? auth.elveraAuthPolicy : authPolicy;
                // The chosen tokens are handed to the reader so the parsed AuthUserData carries
                // the values actually in effect; the policy is not used by the reader and goes
                // only to getAuthResult.
                JsonReader<AuthUserData> reader = AuthUserData.jsonReader(this.client.specialGroups, bramemexCookieAlt, csrfTokenCookieAlt, tdiTokenCookieAlt);
                this.client.log.Trace<string>("Parsing response body...");
                ParsedUserData userData = JsonR.readString<AuthUserData>(reader, result.ResponseBody);
                ParsedAuthStatus parsed;
                // The parse outcome is mapped in two stages: first into an auth status that still
                // carries a JsonError, then below into the Exception-typed result that this chain
                // returns.
                if (userData is ParsedUserData.Error readError)
                {
                    parsed = ParsedAuthStatus.NewError(readError.Item);
                }
                else
                {
                    AuthUserData ud = ((ParsedUserData.Ok)userData).Item;
                    parsed = ParsedAuthStatus.NewOk(getAuthResult(this.client, auth, bramemexCookieAlt, csrfTokenCookieAlt, tdiTokenCookieAlt, authPolicyAlt, ud));
                }
                UserDataResult l;
                if (parsed is ParsedAuthStatus.Error parseError)
                {
                    JsonError je = parseError.Item;
                    // ConvertJsonError turns the parse failure into an Exception, keeping the
                    // error branch the same type as an HTTP failure.
                    l = UserDataResult.NewError(ConvertJsonError(this.client, je));
                }
                else
                {
                    l = UserDataResult.NewOk(((ParsedAuthStatus.Ok)parsed).Item);
                }
                // Wraps the finished result in an async value, so the caller can bind it like any
                // other step.
                return AsyncPrimitives.MakeAsync<UserDataResult>(new OkResultReturner(l));
            }
        }

        internal sealed partial class ResponseHandler : OptimizedClosures.FSharpFunc<HttpResp, Tuple<FSharpOption<string>, FSharpOption<string>, FSharpOption<string>, FSharpOption<string>>, FSharpAsync<UserDataResult>>
        {
            public AuthApi.AuthClient client;

            public AuthDetails auth;

            internal ResponseHandler(AuthApi.AuthClient client, AuthDetails auth)
            {
                this.client = client;
                this.auth = auth;
            }

            /// <summary>
            /// The tuple order is fixed: bramemex cookie, CSRF token cookie, tdi token cookie, then
            /// auth policy; swapping items here would feed the wrong token to the reader.
            /// </summary>
            public override FSharpAsync<UserDataResult> Invoke(HttpResp result, Tuple<FSharpOption<string>, FSharpOption<string>, FSharpOption<string>, FSharpOption<string>> resp)
            {
                FSharpOption<string> bramemexCookie = resp.Item1;
                FSharpOption<string> csrfTokenCookie = resp.Item2;
                FSharpOption<string> tdiTokenCookie = resp.Item3;
                FSharpOption<string> authPolicy = resp.Item4;
                // Delay defers the parsing work until the returned async is actually run, instead
                // of doing it while the response is being dispatched.
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<UserDataResult>(new UserDataComputation(this.client, auth, result, bramemexCookie, csrfTokenCookie, tdiTokenCookie, authPolicy));
            }
        }

        internal sealed class ErrorResultReturner : FSharpFunc<AsyncActivation<UserDataResult>, AsyncReturn>
        {
            public UserDataResult value;

            internal ErrorResultReturner(UserDataResult value)
            {
                this.value = value;
            }

            public override AsyncReturn Invoke(AsyncActivation<UserDataResult> ctxt)
            {
                // Like OkResultReturner, it completes with success and carries the transport Error
                // inside the Result value.
                return ctxt.OnSuccess(value);
            }
        }

        internal sealed partial class UserDataHttpResultHandler : FSharpFunc<HttpResult, FSharpAsync<UserDataResult>>
        {
            public AuthApi.AuthClient client;

            public AuthDetails auth;

            internal UserDataHttpResultHandler(AuthApi.AuthClient client, AuthDetails auth)
            {
                this.client = client;
                this.auth = auth;
            }

            /// <summary>
            /// Splits the HTTP outcome: a response goes on to parsing, and an exception ends the
            /// chain with an Error result.
            /// </summary>
            public override FSharpAsync<UserDataResult> Invoke(HttpResult response)
            {
                this.client.log.Trace<string>("User data response is received.");
                if (response is HttpResult.Ok ok)
                {
                    HttpResp result = ok.Item;
                    // Logs the numeric status code through an F# "%d" format before parsing, so it
                    // appears even when the body later fails to parse.
                    this.client.log.Trace<string>(PrintfModule.PrintFormatToStringThen<FSharpFunc<int, string>>(new PrintfFormat<FSharpFunc<int, string>, Unit, string, string, int>("User data response status: %d")).Invoke((int)result.StatusCode));
                    // The response and a ResponseHandler bound to the same client and auth are
                    // passed to the client's shared response parser.
                    return this.client.parseHttpResponse<Tuple<AuthDetails, AuthUserData>, Exception>(result, new ResponseHandler(this.client, auth));
                }
                Exception ex = ((HttpResult.Error)response).Item;
                this.client.log.WarnException("User data response error", ex);
                // The exception is returned as a value rather than rethrown, so callers see every
                // failure as an Error result.
                UserDataResult l2 = UserDataResult.NewError(ex);
                return AsyncPrimitives.MakeAsync<UserDataResult>(new ErrorResultReturner(l2));
            }
        }

        internal sealed class BindResponse : FSharpFunc<AsyncActivation<UserDataResult>, AsyncReturn>
        {
            public FSharpAsync<HttpResult> computation;

            public FSharpFunc<HttpResult, FSharpAsync<UserDataResult>> binder;

            internal BindResponse(FSharpAsync<HttpResult> computation, FSharpFunc<HttpResult, FSharpAsync<UserDataResult>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<UserDataResult> ctxt)
            {
                // Runs computation and passes its HttpResult to binder, with the final result
                // delivered to the same continuation ctxt.
                return AsyncPrimitives.Bind<UserDataResult, HttpResult>(ctxt, computation, binder);
            }
        }

        internal sealed partial class FetchUserData : FSharpFunc<Unit, FSharpAsync<UserDataResult>>
        {
            public AuthApi.AuthClient client;

            public AuthDetails auth;

            /// <summary>
            /// Builds the user data request and binds it to the response handler. The client and
            /// auth fields must be set before Invoke runs, because both the request and the handler
            /// read them.
            /// </summary>
            public override FSharpAsync<UserDataResult> Invoke(Unit unitVar)
            {
                this.client.log.Trace<string>("Getting user data...");
                // The query always begins with the "app" pair from the client config, followed by
                // whatever getContaierIdArgs returns for the false flag.
                FSharpList<Tuple<string, string>> args = ListModule.Append<Tuple<string, string>>(
                    FSharpList<Tuple<string, string>>.Cons(new Tuple<string, string>("app", this.client.config.app), FSharpList<Tuple<string, string>>.Empty), this.client.getContaierIdArgs(false));
                // The request sends auth.csrfToken as a header and the auth, CSRF and tdi tokens
                // as cookies, to the URL parsed from config.getUserUrl.
                FSharpAsync<HttpResult> computation = IHttpClientEx.GetWithCookiesAndQuery(
                    IHttpClientEx.WithCsrfHeader(this.client.http, auth.csrfToken),
                    new Uri(this.client.config.getUserUrl),
                    AuthDetails.converToCookies(auth.authToken, auth.csrfToken, auth.tdiToken),
                    args);
                // The handler gets the same client and auth, so fallback tokens in later steps
                // come from the auth used for this request.
                FSharpFunc<HttpResult, FSharpAsync<UserDataResult>> binder = new UserDataHttpResultHandler(this.client, auth);
                return AsyncPrimitives.MakeAsync<UserDataResult>(new BindResponse(computation, binder));
            }
        }

        internal sealed class ArgPairToJsonEntry : FSharpFunc<Tuple<string, string>, KeyValuePair<string, JsonValue>>
        {
            internal ArgPairToJsonEntry()
            {
            }

            public override KeyValuePair<string, JsonValue> Invoke(Tuple<string, string> arg)
            {
                string key = arg.Item1;
                string value = arg.Item2;
                // A null value becomes JSON null and any other value becomes a JSON string; for
                // example ("id", null) maps to id: null, and ("app", "web") maps to app: "web".
                JsonValue json = value == null ? JsonValue.Null : JsonValue.NewString(value);
                return new KeyValuePair<string, JsonValue>(key, json);
            }
        }

        internal sealed class ResultActivation : FSharpFunc<AsyncActivation<UserDataResult>, AsyncReturn>
        {
            /// <summary>
            /// Holds a precomputed result that the continuation receives unchanged as a success.
            /// </summary>
            public UserDataResult result;

            internal ResultActivation(UserDataResult result)
            {
                this.result = result;
            }

            public override AsyncReturn Invoke(AsyncActivation<UserDataResult> ctxt)
            {
                return ctxt.OnSuccess(result);
            }
        }

        internal sealed class ResultAsync : FSharpFunc<Unit, FSharpAsync<UserDataResult>>
        {
            public UserDataResult result;

            /// <summary>
            /// Captures the result so it can be returned later as an async value.
            /// </summary>
            internal ResultAsync(UserDataResult result)
            {
                this.result = result;
            }

            /// <summary>
            /// Takes a Unit argument, so it fits where a delayed async is expected; each call
            /// builds a new async that yields the stored result.
            /// </summary>
            public override FSharpAsync<UserDataResult> Invoke(Unit unitVar)
            {
                return AsyncPrimitives.MakeAsync<UserDataResult>(new ResultActivation(result));
            }
        }
    }
}
