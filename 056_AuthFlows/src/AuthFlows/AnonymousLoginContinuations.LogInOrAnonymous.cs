/*
 * Runs a login that first asks an anonymous endpoint for session cookies and then logs in with
 * them, written as F# async closures. LogInAsyncStep builds the query and an optional cookie list
 * from the credentials, issues a GET to config.anonymousUrl, and binds the response through
 * BindResponseAsync to AnonymousUserResponseHandler. A successful response goes to
 * parseHttpResponse with CookieLoginResponseHandler. That handler unpacks four optional cookie
 * values and defers CookieLoginAsync, which needs the bramemex and csrf cookies and then calls
 * oauthLogIn or newLogIn. Failures handled in this code come back as Error results rather than
 * thrown exceptions, and the rest of the code is small unit-async and curried string-function
 * helpers.
 */
using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Elvera.Auth.AuthApi;
using Elvera.Auth.Interfaces;
using Elvera.Auth.Data;
using Elvera.Batteries.Errors;
using Elvera.Http;

namespace AuthFlows
{
    internal static partial class AnonymousLoginContinuations
    {
        internal sealed partial class StatusReturn : FSharpFunc<AsyncActivation<Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception>>, AsyncReturn>
        {
            /// <summary>
            /// Completes the async at once with the stored value, without any I/O; CookieLoginAsync
            /// uses it to return the missing-csrf error.
            /// </summary>
            public override AsyncReturn Invoke(AsyncActivation<Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception>> ctxt)
            {
                return ctxt.OnSuccess(value);
            }
        }

        /// <summary>
        /// Finishes an async with a precomputed result through OnSuccess, so even an Error result
        /// is delivered as a normal async value and not raised; CookieLoginAsync uses it when the
        /// bramemex cookie is absent.
        /// </summary>
        [Serializable]
        internal sealed class SuccessResultReturnClosure : FSharpFunc<AsyncActivation<Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception>>, AsyncReturn>
        {
            /// <summary>
            /// Result handed to the continuation; it is set once in the constructor, and each
            /// Invoke returns the same value.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception> value;

            [DebuggerNonUserCode]
            internal SuccessResultReturnClosure(Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception> value)
            {
                this.value = value;
            }

            public override AsyncReturn Invoke(AsyncActivation<Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception>> ctxt)
            {
                return ctxt.OnSuccess(value);
            }
        }

        /// <summary>
        /// Deferred body of the cookie login. It carries the client, the credentials, the version
        /// string, the tdi token known before the request and the four cookie values parsed from
        /// the anonymous response, and it does its work only when the surrounding async runs.
        /// </summary>
        [Serializable]
        internal sealed class CookieLoginAsync : FSharpFunc<Unit, FSharpAsync<Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception>>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public AuthClient @this;
            public AuthCredentialType creds;
            public string clientVersionString;
            /// <summary>
            /// Token taken from the credentials before the anonymous request; it is the fallback
            /// when the response carries no tdi cookie.
            /// </summary>
            public FSharpOption<string> tdiInitial;
            /// <summary>
            /// For these options F# None is null, so the null checks below test whether a cookie
            /// was present.
            /// </summary>
            public FSharpOption<string> bramemexCookie;
            public FSharpOption<string> csrfTokenCookie;
            public FSharpOption<string> tdiTokenCookie;
            public FSharpOption<string> authPolicy;

            internal CookieLoginAsync(AuthClient @this, AuthCredentialType creds, string clientVersionString, FSharpOption<string> tdiInitial, FSharpOption<string> bramemexCookie, FSharpOption<string> csrfTokenCookie, FSharpOption<string> tdiTokenCookie, FSharpOption<string> authPolicy)
            {
                this.@this = @this;
                this.creds = creds;
                this.clientVersionString = clientVersionString;
                this.tdiInitial = tdiInitial;
                this.bramemexCookie = bramemexCookie;
                this.csrfTokenCookie = csrfTokenCookie;
                this.tdiTokenCookie = tdiTokenCookie;
                this.authPolicy = authPolicy;
            }

            /// <summary>
            /// Bramemex is checked before csrf, so a response missing both reports "No bramemex
            /// cookie". The tdi and auth policy cookies stay optional, and both error paths give an
            /// Error result with no login call.
            /// </summary>
            public override FSharpAsync<Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception>> Invoke(Unit unitVar)
            {
                Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception> error;
                if (this.bramemexCookie != null)
                {
                    var bramemex = this.bramemexCookie;
                    if (this.csrfTokenCookie != null)
                    {
                        var csrfToken = this.csrfTokenCookie;
                        var tdiToken = this.tdiTokenCookie;
                        // Calling Value is sound here because both options passed the null checks
                        // above.
                        var csrfValue = csrfToken.Value;
                        var bramemexValue = bramemex.Value;
                        var policy = this.authPolicy;
                        this.@this.log.Trace("Reading bramemex from cookies...");
                        FSharpOption<string> tdiMaybe;
                        // The response's tdi cookie wins over the initial token: with tdiInitial
                        // Some "a" and cookie Some "b" the result is "b"; with cookie None it is
                        // "a"; with both None it stays None.
                        if (tdiToken == null)
                        {
                            tdiMaybe = this.tdiInitial;
                        }
                        else
                        {
                            tdiMaybe = tdiToken;
                        }

                        var tdi = tdiMaybe;
                        // OAuth credentials go to oauthLogIn with the unwrapped OAuth payload, and
                        // any other kind goes unchanged to newLogIn. Both receive the same
                        // AnonymousAuthDetails built from the cookies.
                        if (this.creds is AuthCredentialType.OAuthDetails)
                        {
                            var oauth = (AuthCredentialType.OAuthDetails)this.creds;
                            return this.@this.oauthLogIn(oauth.item, new AnonymousAuthDetails(bramemexValue, csrfValue, tdi, policy), this.clientVersionString);
                        }
                        return this.@this.newLogIn(this.creds, new AnonymousAuthDetails(bramemexValue, csrfValue, tdi, policy), this.clientVersionString);
                    }
                    // Reached when bramemex is present but csrf is not.
                    error = Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception>.NewError(new Exception("No csrf cookie"));
                    return AsyncPrimitives.MakeAsync<Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception>>(new StatusReturn(error));
                }
                error = Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception>.NewError(new Exception("No bramemex cookie"));
                return AsyncPrimitives.MakeAsync<Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception>>(new SuccessResultReturnClosure(error));
            }
        }

        /// <summary>
        /// Continuation given to parseHttpResponse. It reads the tuple positionally as (bramemex,
        /// csrf, tdi, auth policy) and does not use the HttpResp itself, so the tuple's order must
        /// match what the parser produces.
        /// </summary>
        [Serializable]
        internal sealed class CookieLoginResponseHandler : OptimizedClosures.FSharpFunc<HttpResp, Tuple<FSharpOption<string>, FSharpOption<string>, FSharpOption<string>, FSharpOption<string>>, FSharpAsync<Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception>>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public AuthClient @this;
            public AuthCredentialType creds;
            public string clientVersionString;
            public FSharpOption<string> tdiInitial;

            internal CookieLoginResponseHandler(AuthClient @this, AuthCredentialType creds, string clientVersionString, FSharpOption<string> tdiInitial)
            {
                this.@this = @this;
                this.creds = creds;
                this.clientVersionString = clientVersionString;
                this.tdiInitial = tdiInitial;
            }

            public override FSharpAsync<Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception>> Invoke(HttpResp _arg4, Tuple<FSharpOption<string>, FSharpOption<string>, FSharpOption<string>, FSharpOption<string>> tupledArg)
            {
                var bramemexCookie = tupledArg.Item1;
                var csrfTokenCookie = tupledArg.Item2;
                var tdiTokenCookie = tupledArg.Item3;
                var authPolicy = tupledArg.Item4;
                // Delay wraps the closure so the trace log and the login call happen only when the
                // async executes, not when this handler returns it.
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception>>(new CookieLoginAsync(this.@this, this.creds, this.clientVersionString, this.tdiInitial, bramemexCookie, csrfTokenCookie, tdiTokenCookie, authPolicy));
            }
        }

        /// <summary>
        /// Same shape as SuccessResultReturnClosure; AnonymousUserResponseHandler uses it to pass
        /// on the request's exception as an Error result.
        /// </summary>
        [Serializable]
        internal sealed class ErrorResultReturn : FSharpFunc<AsyncActivation<Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception>>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception> value;

            [DebuggerNonUserCode]
            internal ErrorResultReturn(Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception> value)
            {
                this.value = value;
            }

            public override AsyncReturn Invoke(AsyncActivation<Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception>> ctxt)
            {
                return ctxt.OnSuccess(value);
            }
        }

        /// <summary>
        /// Receives the outcome of the anonymous GET and decides whether to parse cookies or stop
        /// with the failure.
        /// </summary>
        [Serializable]
        internal sealed class AnonymousUserResponseHandler : FSharpFunc<Result<HttpResp, Exception>, FSharpAsync<Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception>>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public AuthClient @this;
            public AuthCredentialType creds;
            public string clientVersionString;
            public FSharpOption<string> tdiInitial;

            internal AnonymousUserResponseHandler(AuthClient @this, AuthCredentialType creds, string clientVersionString, FSharpOption<string> tdiInitial)
            {
                this.@this = @this;
                this.creds = creds;
                this.clientVersionString = clientVersionString;
                this.tdiInitial = tdiInitial;
            }

            public override FSharpAsync<Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception>> Invoke(Result<HttpResp, Exception> _arg17)
            {
                // On success the parsing continuation carries tdiInitial forward, so the cookie
                // login can fall back to the credentials' token.
                if (_arg17 is Result<HttpResp, Exception>.Ok)
                {
                    var ok = (Result<HttpResp, Exception>.Ok)_arg17;
                    return this.@this.parseHttpResponse<Tuple<AuthDetails, AuthUserData>, Exception>(ok.Item, new CookieLoginResponseHandler(this.@this, this.creds, this.clientVersionString, this.tdiInitial));
                }

                // Any result that is not Ok is the Error case here. The exception is logged as a
                // warning and returned inside Error unchanged, so the caller sees the original
                // exception.
                var error = (Result<HttpResp, Exception>.Error)_arg17;
                var exception = error.Item;
                this.@this.log.WarnException("Cannot get anonymous user", exception);
                var result = Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception>.NewError(exception);
                return AsyncPrimitives.MakeAsync<Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception>>(new ErrorResultReturn(result));
            }
        }

        /// <summary>
        /// Async body that runs the HTTP request and feeds its result to binder.
        /// AsyncPrimitives.Bind chains the binder's async onto ctxt, so the final login result
        /// reaches the caller's continuation.
        /// </summary>
        [Serializable]
        internal sealed class BindResponseAsync : FSharpFunc<AsyncActivation<Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception>>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<Result<HttpResp, Exception>> computation;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Result<HttpResp, Exception>, FSharpAsync<Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception>>> binder;

            [DebuggerNonUserCode]
            internal BindResponseAsync(FSharpAsync<Result<HttpResp, Exception>> computation, FSharpFunc<Result<HttpResp, Exception>, FSharpAsync<Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception>>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception>> ctxt)
            {
                return AsyncPrimitives.Bind<Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception>, Result<HttpResp, Exception>>(ctxt, this.computation, this.binder);
            }
        }

        /// <summary>
        /// Entry step of the flow: it assembles and sends the anonymous request and hands the rest
        /// to AnonymousUserResponseHandler.
        /// </summary>
        [Serializable]
        internal sealed class LogInAsyncStep : FSharpFunc<Unit, FSharpAsync<Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception>>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public AuthClient @this;
            public AuthCredentialType creds;
            public string clientVersionString;

            public override FSharpAsync<Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception>> Invoke(Unit unitVar)
            {
                // The query list puts ("app", config.app) first and appends the container-id
                // arguments from getContaierIdArgs(false). For example, [("app", X)] followed by
                // the container list.
                var queryArgs = Operators.op_Append<Tuple<string, string>>(FSharpList<Tuple<string, string>>.Cons(Tuple.Create("app", this.@this.config.app), FSharpList<Tuple<string, string>>.Empty), this.@this.getContaierIdArgs(false));
                this.@this.log.Trace("Logging in...");
                FSharpOption<string> tdiToken;
                // Only OAuth and login/password credentials carry a tdi token; every other kind
                // gives None, represented as null.
                switch (this.creds)
                {
                    case AuthCredentialType.OAuthDetails oauth:
                        tdiToken = oauth.item.tdiToken;
                        break;
                    case AuthCredentialType.AuthLoginPassword login:
                        tdiToken = login.item.tdiToken;
                        break;
                    default:
                        tdiToken = null;
                        break;
                }

                // With a token, TdiTokenArgs turns it into a cookie list. With None, DefaultArg
                // supplies the empty list, so the request is sent without cookies.
                var cookieArgsMaybe = OptionModule.Map<string, FSharpList<Tuple<string, string>>>(new TdiTokenArgs(), tdiToken);
                var cookieArgs = Operators.DefaultArg<FSharpList<Tuple<string, string>>>(cookieArgsMaybe, FSharpList<Tuple<string, string>>.Empty);
                // This builds the request computation; the GET runs only when BindResponseAsync
                // binds it.
                var request = Elvera.Http.IHttpClientEx.GetWithCookiesAndQuery(this.@this.http, new Uri(this.@this.config.anonymousUrl), cookieArgs, queryArgs);
                // The same token is passed on as tdiInitial for the later fallback.
                var handler = new AnonymousUserResponseHandler(this.@this, this.creds, this.clientVersionString, tdiToken);
                return AsyncPrimitives.MakeAsync<Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception>>(new BindResponseAsync(request, handler));
            }
        }

        /// <summary>
        /// Wraps a function from an HTTP result to a string and forwards each call to it unchanged.
        /// </summary>
        [Serializable]
        internal sealed class ResultToStringFunc<TError> : FSharpFunc<Result<HttpResp, TError>, string>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Result<HttpResp, TError>, string> innerFunc;

            [DebuggerNonUserCode]
            internal ResultToStringFunc(FSharpFunc<Result<HttpResp, TError>, string> innerFunc)
            {
                this.innerFunc = innerFunc;
            }

            public override string Invoke(Result<HttpResp, TError> arg20)
            {
                return this.innerFunc.Invoke(arg20);
            }
        }

        /// <summary>
        /// Curried form: applying a string gets the inner function from outerFunc and wraps it in
        /// ResultToStringFunc.
        /// </summary>
        [Serializable]
        internal sealed class CurriedResultToStringFunc<TError> : FSharpFunc<string, FSharpFunc<Result<HttpResp, TError>, string>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<string, FSharpFunc<Result<HttpResp, TError>, string>> outerFunc;

            [DebuggerNonUserCode]
            internal CurriedResultToStringFunc(FSharpFunc<string, FSharpFunc<Result<HttpResp, TError>, string>> outerFunc)
            {
                this.outerFunc = outerFunc;
            }

            public override FSharpFunc<Result<HttpResp, TError>, string> Invoke(string arg10)
            {
                var func = this.outerFunc.Invoke(arg10);
                return new ResultToStringFunc<TError>(func);
            }
        }

        /// <summary>
        /// Completes a unit async at once; null is how F# represents the unit value.
        /// </summary>
        [Serializable]
        internal sealed class UnitAsyncReturn : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerNonUserCode]
            internal UnitAsyncReturn()
            {
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return ctxt.OnSuccess(null);
            }
        }

        /// <summary>
        /// Each call returns a new unit async that completes immediately.
        /// </summary>
        [Serializable]
        internal sealed class UnitAsyncFactory : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            [DebuggerNonUserCode]
            internal UnitAsyncFactory()
            {
            }

            public override FSharpAsync<Unit> Invoke(Unit unitVar)
            {
                return AsyncPrimitives.MakeAsync<Unit>(new UnitAsyncReturn());
            }
        }

        /// <summary>
        /// Ignores its unit argument and returns the same stored async every time, so an existing
        /// computation can serve as a continuation.
        /// </summary>
        [Serializable]
        internal sealed class ComputationUnitFunc : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation2;

            [DebuggerNonUserCode]
            internal ComputationUnitFunc(FSharpAsync<Unit> computation2)
            {
                this.computation2 = computation2;
            }

            public override FSharpAsync<Unit> Invoke(Unit unitVar0)
            {
                return this.computation2;
            }
        }

        [Serializable]
        internal sealed partial class BindUnitAsync : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            /// <summary>
            /// Computation run first; part2 then supplies the unit async that follows it.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation1;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Unit, FSharpAsync<Unit>> part2;
        }
    }
}
