/*
 * Runs two asynchronous calls of the anonymous login flow as chained async steps, each holding the
 * shared AuthClient (@this) for its log, http client, config and special groups.
 * GetUserOrAnonymousRequest sends a GET with the anonymous session's cookies and CSRF header, and
 * ResponseBindStep passes the transport result to UserOrAnonymousResponseHandler. On success that
 * handler gives the reply to parseHttpResponse with a UserDataResponseHandler, which defers to
 * ParseUserDataStep. ParseUserDataStep merges the reply's cookies with the stored anonymous
 * tokens, parses the body into AuthUserData and builds the auth status. LimitedLoginKeyRequest
 * follows the same request-then-bind shape with a POST built from signed-in details. Failures
 * travel as Error values rather than exceptions, and no request is sent until the returned async
 * is started.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using Microsoft.FSharp.Core;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Collections;

using Elvera.Batteries.Errors;
using Elvera.Http;
using Elvera.Json;
using Elvera.Logging;

using I = Elvera.Auth.Interfaces;
using D = Elvera.Auth.Data;

namespace AuthFlows
{
    internal static partial class AnonymousLoginContinuations
    {
        /// <summary>
        /// Async step that runs computation and hands its Result to binder, continuing on the
        /// caller's activation so the binder's async supplies the final optional string.
        /// </summary>
        [Serializable]
        internal sealed class LimitedKeyBind : FSharpFunc<AsyncActivation<FSharpOption<string>>, AsyncReturn>
        {
            /// <summary>
            /// The pending POST for the limited login key; it is not running yet when stored here.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<Elvera.Batteries.Errors.Result<HttpResp, Exception>> computation;
            /// <summary>
            /// Continuation that turns the POST's Result into the optional key.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Elvera.Batteries.Errors.Result<HttpResp, Exception>, FSharpAsync<FSharpOption<string>>> binder;

            [DebuggerNonUserCode]
            internal LimitedKeyBind(FSharpAsync<Elvera.Batteries.Errors.Result<HttpResp, Exception>> computation, FSharpFunc<Elvera.Batteries.Errors.Result<HttpResp, Exception>, FSharpAsync<FSharpOption<string>>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            /// <summary>
            /// AsyncPrimitives.Bind starts computation on ctxt and invokes binder with its outcome,
            /// so cancellation and exception continuations of ctxt carry through to the binder's
            /// async.
            /// </summary>
            public override AsyncReturn Invoke(AsyncActivation<FSharpOption<string>> ctxt)
            {
                return AsyncPrimitives.Bind<FSharpOption<string>, Elvera.Batteries.Errors.Result<HttpResp, Exception>>(ctxt, this.computation, this.binder);
            }
        }

        /// <summary>
        /// Deferred body of the limited login key request; Invoke builds the POST and its
        /// continuation only when the async is run.
        /// </summary>
        [Serializable]
        internal sealed class LimitedLoginKeyRequest : FSharpFunc<Unit, FSharpAsync<FSharpOption<string>>>
        {
            /// <summary>
            /// Client whose log, http client and config the request uses; the response handler gets
            /// the same instance.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Elvera.Auth.AuthApi.AuthClient @this;
            /// <summary>
            /// Signed-in details whose tokens become the cookies and CSRF header of the POST.
            /// </summary>
            public I.AuthDetails auth;

            /// <summary>
            /// Returns a cold async: the POST is only described here, and is sent when the returned
            /// async is started.
            /// </summary>
            public override FSharpAsync<FSharpOption<string>> Invoke(Unit unitVar)
            {
                this.@this.log.Trace<string>("Getting limited login key...");
                // Both the CSRF header and the cookie set use csrfToken. The cookies are built from authToken,
                // csrfToken and tdiToken of the signed-in details and posted to config.limitedLoginKeyUrl.
                FSharpAsync<Elvera.Batteries.Errors.Result<HttpResp, Exception>> computation = IHttpClientEx.PostWithCookies(IHttpClientEx.WithCsrfHeader(this.@this.http, this.auth.csrfToken), new Uri(this.@this.config.limitedLoginKeyUrl), (IEnumerable<Tuple<string, string>>)I.AuthDetails.converToCookies(this.auth.authToken, this.auth.csrfToken, this.auth.tdiToken));
                // The handler receives only the client, not auth, so anything it needs from the
                // reply has to come from the client or the response itself.
                FSharpFunc<Elvera.Batteries.Errors.Result<HttpResp, Exception>, FSharpAsync<FSharpOption<string>>> binder = new LimitedLoginKeyResponseHandler(this.@this);
                // Wrapping LimitedKeyBind in MakeAsync yields an async that, when run, performs
                // the POST and then the handler as one sequence.
                return AsyncPrimitives.MakeAsync<FSharpOption<string>>((FSharpFunc<AsyncActivation<FSharpOption<string>>, AsyncReturn>)new LimitedKeyBind(computation, binder));
            }
        }

        /// <summary>
        /// Final step that completes the async at once with a Result already computed; an Error
        /// value also goes out through OnSuccess, so callers inspect the Result instead of catching
        /// an exception.
        /// </summary>
        [Serializable]
        internal sealed class SuccessReturn : FSharpFunc<AsyncActivation<Elvera.Batteries.Errors.Result<I.AuthStatusInternal<Tuple<I.AuthDetails, D.AuthUserData>>, Exception>>, AsyncReturn>
        {
            /// <summary>
            /// The finished auth result, Ok or Error, that Invoke passes on.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Elvera.Batteries.Errors.Result<I.AuthStatusInternal<Tuple<I.AuthDetails, D.AuthUserData>>, Exception> value;

            [DebuggerNonUserCode]
            internal SuccessReturn(Elvera.Batteries.Errors.Result<I.AuthStatusInternal<Tuple<I.AuthDetails, D.AuthUserData>>, Exception> value)
            {
                this.value = value;
            }

            /// <summary>
            /// Calls the success continuation directly; no further awaiting happens after parsing.
            /// </summary>
            public override AsyncReturn Invoke(AsyncActivation<Elvera.Batteries.Errors.Result<I.AuthStatusInternal<Tuple<I.AuthDetails, D.AuthUserData>>, Exception>> ctxt)
            {
                return ctxt.OnSuccess(this.value);
            }
        }

        /// <summary>
        /// Merges the reply's cookies with the stored anonymous session, parses the body and yields
        /// the auth status. It runs when the async made by UserDataResponseHandler is started.
        /// </summary>
        [Serializable]
        internal sealed class ParseUserDataStep : FSharpFunc<Unit, FSharpAsync<Elvera.Batteries.Errors.Result<I.AuthStatusInternal<Tuple<I.AuthDetails, D.AuthUserData>>, Exception>>>
        {
            /// <summary>
            /// Client supplying the log, specialGroups and the helpers CreateAuthStatus and
            /// ConvertJsonError.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Elvera.Auth.AuthApi.AuthClient @this;
            /// <summary>
            /// Stored anonymous session that fills in any cookie the reply did not set.
            /// </summary>
            public I.AnonymousAuthDetails auth;
            /// <summary>
            /// HTTP reply whose ResponseBody is parsed as user data.
            /// </summary>
            public HttpResp result;
            /// <summary>
            /// These four options come from the reply in the order bramemex, CSRF, TDI, auth
            /// policy; each is None when absent.
            /// </summary>
            public FSharpOption<string> bramemexCookie;
            public FSharpOption<string> csrfTokenCookie;
            public FSharpOption<string> tdiTokenCookie;
            public FSharpOption<string> authPolicy;

            /// <summary>
            /// Only copies the captured values; all work is done in Invoke.
            /// </summary>
            internal ParseUserDataStep(Elvera.Auth.AuthApi.AuthClient @this, I.AnonymousAuthDetails auth, HttpResp result, FSharpOption<string> bramemexCookie, FSharpOption<string> csrfTokenCookie, FSharpOption<string> tdiTokenCookie, FSharpOption<string> authPolicy)
            {
                this.@this = @this;
                this.auth = auth;
                this.result = result;
                this.bramemexCookie = bramemexCookie;
                this.csrfTokenCookie = csrfTokenCookie;
                this.tdiTokenCookie = tdiTokenCookie;
                this.authPolicy = authPolicy;
            }

            /// <summary>
            /// Each stored value and its reply cookie resolve the same way: a Some from the reply
            /// wins, otherwise the stored value is used. For example, with bramemexCookie None,
            /// auth.authToken "a" and csrfTokenCookie Some "c2", the result is token "a" and
            /// csrfToken Some "c2".
            /// </summary>
            public override FSharpAsync<Elvera.Batteries.Errors.Result<I.AuthStatusInternal<Tuple<I.AuthDetails, D.AuthUserData>>, Exception>> Invoke(Unit unitVar)
            {
                this.@this.log.Trace<string>("User data http result successfully parsed.");
                string token;
                string tokenValue;
                // A bramemex cookie in the reply takes precedence over the stored authToken. token is
                // a plain string, so one of the two values is always used.
                if (this.bramemexCookie == null)
                {
                    // A None option is null at runtime, so the null test selects the stored token
                    // when the reply carried no bramemex cookie.
                    tokenValue = this.auth.authToken;
                }
                else
                    tokenValue = this.bramemexCookie.Value;
                token = tokenValue;
                // The value taken is auth.csrfToken; its only use is as the fallback wrapped in
                // Some below.
                string anonymousUserId = this.auth.csrfToken;
                FSharpOption<string> csrfToken;
                // When the reply sets no CSRF cookie, the stored anonymous CSRF token stands in,
                // so csrfToken is always Some after this step. The request in
                // GetUserOrAnonymousRequest sends the same csrfToken value as its CSRF header.
                FSharpOption<string> anonymousCsrfToken = FSharpOption<string>.Some(anonymousUserId);
                FSharpOption<string> csrfTokenValue;
                // A reply cookie of Some replaces the stored token as a whole.
                if (this.csrfTokenCookie == null)
                {
                    csrfTokenValue = anonymousCsrfToken;
                }
                else
                    csrfTokenValue = this.csrfTokenCookie;
                csrfToken = csrfTokenValue;
                FSharpOption<string> storedTdiToken = this.auth.tdiToken;
                FSharpOption<string> tdiToken;
                // Unlike csrfToken, tdiToken has no default. It stays None when neither the reply
                // cookie nor the stored tdiToken holds a value.
                if (this.tdiTokenCookie == null)
                {
                    tdiToken = storedTdiToken;
                }
                else
                    tdiToken = this.tdiTokenCookie;
                // The auth policy resolves like tdiToken: reply first, then auth.elveraAuthPolicy,
                // possibly None.
                FSharpOption<string> storedAuthPolicy = this.auth.elveraAuthPolicy;
                FSharpOption<string> authPolicyValue;
                // authPolicyValue is used only by CreateAuthStatus; the JSON reader below does not
                // receive it.
                if (this.authPolicy == null)
                {
                    authPolicyValue = storedAuthPolicy;
                }
                else
                    authPolicyValue = this.authPolicy;
                // The reader gets the merged token, csrfToken and tdiToken, together with the
                // client's specialGroups, so the parsed AuthUserData uses the same tokens that go
                // into the auth status.
                JsonReader<D.AuthUserData> reader = D.AuthUserData.jsonReader(this.@this.specialGroups, token, csrfToken, tdiToken);
                this.@this.log.Trace<string>("Parsing response body...");
                Elvera.Batteries.Errors.Result<I.AuthStatusInternal<Tuple<I.AuthDetails, D.AuthUserData>>, Exception> authResult;
                Elvera.Batteries.Errors.Result<I.AuthStatusInternal<Tuple<I.AuthDetails, D.AuthUserData>>, JsonError> parsedStatus;
                // The whole response body is read as one JSON string; a malformed body or a
                // missing field surfaces as a JsonError instead of an exception.
                Elvera.Batteries.Errors.Result<D.AuthUserData, JsonError> parsedUserData = JsonR.readString<D.AuthUserData>(reader, this.result.ResponseBody);
                Elvera.Batteries.Errors.Result<I.AuthStatusInternal<Tuple<I.AuthDetails, D.AuthUserData>>, JsonError> statusValue;
                // First match: a parse failure keeps its JsonError, and a success becomes the auth
                // status built by CreateAuthStatus.
                if (parsedUserData is Elvera.Batteries.Errors.Result<D.AuthUserData, JsonError>.Error)
                {
                    Elvera.Batteries.Errors.Result<D.AuthUserData, JsonError>.Error parseError = (Elvera.Batteries.Errors.Result<D.AuthUserData, JsonError>.Error)parsedUserData;
                    statusValue = Elvera.Batteries.Errors.Result<I.AuthStatusInternal<Tuple<I.AuthDetails, D.AuthUserData>>, JsonError>.NewError(parseError.Item);
                }
                else
                {
                    Elvera.Batteries.Errors.Result<D.AuthUserData, JsonError>.Ok parseOk = (Elvera.Batteries.Errors.Result<D.AuthUserData, JsonError>.Ok)parsedUserData;
                    D.AuthUserData userData = parseOk.Item;
                    // CreateAuthStatus gets the same merged values as the reader plus the resolved
                    // auth policy.
                    statusValue = Elvera.Batteries.Errors.Result<I.AuthStatusInternal<Tuple<I.AuthDetails, D.AuthUserData>>, JsonError>.NewOk(AnonymousLoginContinuations.CreateAuthStatus(this.@this, token, csrfToken, tdiToken, authPolicyValue, userData));
                }
                parsedStatus = statusValue;
                Elvera.Batteries.Errors.Result<I.AuthStatusInternal<Tuple<I.AuthDetails, D.AuthUserData>>, JsonError> statusResult = parsedStatus;
                Elvera.Batteries.Errors.Result<I.AuthStatusInternal<Tuple<I.AuthDetails, D.AuthUserData>>, Exception> authValue;
                // Second match: a JsonError becomes an Exception through ConvertJsonError, so this
                // step's error type is the same as that of transport failures in
                // UserOrAnonymousResponseHandler.
                if (statusResult is Elvera.Batteries.Errors.Result<I.AuthStatusInternal<Tuple<I.AuthDetails, D.AuthUserData>>, JsonError>.Error)
                {
                    Elvera.Batteries.Errors.Result<I.AuthStatusInternal<Tuple<I.AuthDetails, D.AuthUserData>>, JsonError>.Error statusError = (Elvera.Batteries.Errors.Result<I.AuthStatusInternal<Tuple<I.AuthDetails, D.AuthUserData>>, JsonError>.Error)statusResult;
                    JsonError je = statusError.Item;
                    authValue = Elvera.Batteries.Errors.Result<I.AuthStatusInternal<Tuple<I.AuthDetails, D.AuthUserData>>, Exception>.NewError(AnonymousLoginContinuations.ConvertJsonError(this.@this, je));
                }
                else
                {
                    Elvera.Batteries.Errors.Result<I.AuthStatusInternal<Tuple<I.AuthDetails, D.AuthUserData>>, JsonError>.Ok ok = (Elvera.Batteries.Errors.Result<I.AuthStatusInternal<Tuple<I.AuthDetails, D.AuthUserData>>, JsonError>.Ok)statusResult;
                    // The Ok status passes through unchanged; only the error type changes.
                    authValue = Elvera.Batteries.Errors.Result<I.AuthStatusInternal<Tuple<I.AuthDetails, D.AuthUserData>>, Exception>.NewOk(ok.Item);
                }
                authResult = authValue;
                // The async completes immediately with authResult through SuccessReturn, whether
                // it holds Ok or Error.
                return AsyncPrimitives.MakeAsync<Elvera.Batteries.Errors.Result<I.AuthStatusInternal<Tuple<I.AuthDetails, D.AuthUserData>>, Exception>>((FSharpFunc<AsyncActivation<Elvera.Batteries.Errors.Result<I.AuthStatusInternal<Tuple<I.AuthDetails, D.AuthUserData>>, Exception>>, AsyncReturn>)new SuccessReturn(authResult));
            }
        }

        /// <summary>
        /// Two-argument handler for parseHttpResponse, receiving the reply and a tuple of four
        /// cookie or header options.
        /// </summary>
        [Serializable]
        internal sealed class UserDataResponseHandler : OptimizedClosures.FSharpFunc<HttpResp, Tuple<FSharpOption<string>, FSharpOption<string>, FSharpOption<string>, FSharpOption<string>>, FSharpAsync<Elvera.Batteries.Errors.Result<I.AuthStatusInternal<Tuple<I.AuthDetails, D.AuthUserData>>, Exception>>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Elvera.Auth.AuthApi.AuthClient @this;
            public I.AnonymousAuthDetails auth;

            internal UserDataResponseHandler(Elvera.Auth.AuthApi.AuthClient @this, I.AnonymousAuthDetails auth)
            {
                this.@this = @this;
                this.auth = auth;
            }

            /// <summary>
            /// Splits the tuple by position and returns a delayed async, so ParseUserDataStep does
            /// no parsing until the async is started.
            /// </summary>
            public override FSharpAsync<Elvera.Batteries.Errors.Result<I.AuthStatusInternal<Tuple<I.AuthDetails, D.AuthUserData>>, Exception>> Invoke(HttpResp result, Tuple<FSharpOption<string>, FSharpOption<string>, FSharpOption<string>, FSharpOption<string>> tupledArg)
            {
                Tuple<FSharpOption<string>, FSharpOption<string>, FSharpOption<string>, FSharpOption<string>> tuple = tupledArg;
                // The tuple order is fixed: bramemex, CSRF, TDI, then auth policy. A cookie missing
                // from the reply arrives as None and is filled from the stored session in
                // ParseUserDataStep.
                FSharpOption<string> bramemexCookie = tuple.Item1;
                FSharpOption<string> csrfTokenCookie = tuple.Item2;
                FSharpOption<string> tdiTokenCookie = tuple.Item3;
                FSharpOption<string> authPolicy = tuple.Item4;
                // DefaultAsyncBuilder.Delay defers building ParseUserDataStep's async until the
                // delayed async runs.
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Elvera.Batteries.Errors.Result<I.AuthStatusInternal<Tuple<I.AuthDetails, D.AuthUserData>>, Exception>>((FSharpFunc<Unit, FSharpAsync<Elvera.Batteries.Errors.Result<I.AuthStatusInternal<Tuple<I.AuthDetails, D.AuthUserData>>, Exception>>>)new ParseUserDataStep(this.@this, this.auth, result, bramemexCookie, csrfTokenCookie, tdiTokenCookie, authPolicy));
            }
        }

        /// <summary>
        /// Completes the async with a prepared Result; it is used for transport failures, so its
        /// value is an Error carried through OnSuccess.
        /// </summary>
        [Serializable]
        internal sealed class ErrorReturn : FSharpFunc<AsyncActivation<Elvera.Batteries.Errors.Result<I.AuthStatusInternal<Tuple<I.AuthDetails, D.AuthUserData>>, Exception>>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Elvera.Batteries.Errors.Result<I.AuthStatusInternal<Tuple<I.AuthDetails, D.AuthUserData>>, Exception> value;

            [DebuggerNonUserCode]
            internal ErrorReturn(Elvera.Batteries.Errors.Result<I.AuthStatusInternal<Tuple<I.AuthDetails, D.AuthUserData>>, Exception> value)
            {
                this.value = value;
            }

            /// <summary>
            /// Passing the Error through OnSuccess keeps the failure as a value for the caller
            /// instead of raising it.
            /// </summary>
            public override AsyncReturn Invoke(AsyncActivation<Elvera.Batteries.Errors.Result<I.AuthStatusInternal<Tuple<I.AuthDetails, D.AuthUserData>>, Exception>> ctxt)
            {
                return ctxt.OnSuccess(this.value);
            }
        }

        /// <summary>
        /// Continuation of the GET that sorts the transport Result into a user data parse or an
        /// immediate Error.
        /// </summary>
        [Serializable]
        internal sealed class UserOrAnonymousResponseHandler : FSharpFunc<Elvera.Batteries.Errors.Result<HttpResp, Exception>, FSharpAsync<Elvera.Batteries.Errors.Result<I.AuthStatusInternal<Tuple<I.AuthDetails, D.AuthUserData>>, Exception>>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Elvera.Auth.AuthApi.AuthClient @this;
            public I.AnonymousAuthDetails auth;

            internal UserOrAnonymousResponseHandler(Elvera.Auth.AuthApi.AuthClient @this, I.AnonymousAuthDetails auth)
            {
                this.@this = @this;
                this.auth = auth;
            }

            /// <summary>
            /// On Ok the reply goes to parseHttpResponse; on Error the exception is logged and
            /// returned as an Error result without being rethrown.
            /// </summary>
            public override FSharpAsync<Elvera.Batteries.Errors.Result<I.AuthStatusInternal<Tuple<I.AuthDetails, D.AuthUserData>>, Exception>> Invoke(Elvera.Batteries.Errors.Result<HttpResp, Exception> response)
            {
                this.@this.log.Trace<string>("User data or anonymous response is received.");
                Elvera.Batteries.Errors.Result<HttpResp, Exception>.Ok okResponse;
                if (response is Elvera.Batteries.Errors.Result<HttpResp, Exception>.Ok)
                {
                    okResponse = (Elvera.Batteries.Errors.Result<HttpResp, Exception>.Ok)response;
                    HttpResp result = okResponse.Item;
                    // The status code is logged before parsing, whatever its value; handling of
                    // statuses is left to parseHttpResponse.
                    this.@this.log.Trace<string>(PrintfModule.PrintFormatToStringThen<FSharpFunc<int, string>>(new PrintfFormat<FSharpFunc<int, string>, Unit, string, string, int>("User data or anonymous response status: %d")).Invoke((int)result.StatusCode));
                    // parseHttpResponse receives a new UserDataResponseHandler holding the same
                    // client and anonymous session.
                    return this.@this.parseHttpResponse<Tuple<I.AuthDetails, D.AuthUserData>, Exception>(result, new UserDataResponseHandler(this.@this, this.auth));
                }
                // This cast is reached only when response is not Ok, so the Result is treated as
                // Error here.
                Elvera.Batteries.Errors.Result<HttpResp, Exception>.Error errorResponse = (Elvera.Batteries.Errors.Result<HttpResp, Exception>.Error)response;
                Exception exception = errorResponse.Item;
                // A warning is logged with the exception before it is wrapped.
                this.@this.log.WarnException("User data or anonymous response error", exception);
                Elvera.Batteries.Errors.Result<I.AuthStatusInternal<Tuple<I.AuthDetails, D.AuthUserData>>, Exception> failure = Elvera.Batteries.Errors.Result<I.AuthStatusInternal<Tuple<I.AuthDetails, D.AuthUserData>>, Exception>.NewError(exception);
                // ErrorReturn completes the async right away; no further request is made after a
                // transport failure.
                return AsyncPrimitives.MakeAsync<Elvera.Batteries.Errors.Result<I.AuthStatusInternal<Tuple<I.AuthDetails, D.AuthUserData>>, Exception>>((FSharpFunc<AsyncActivation<Elvera.Batteries.Errors.Result<I.AuthStatusInternal<Tuple<I.AuthDetails, D.AuthUserData>>, Exception>>, AsyncReturn>)new ErrorReturn(failure));
            }
        }

        /// <summary>
        /// Same bind shape as LimitedKeyBind, typed for the user-or-anonymous result: run the GET,
        /// then hand its Result to the binder.
        /// </summary>
        [Serializable]
        internal sealed class ResponseBindStep : FSharpFunc<AsyncActivation<Elvera.Batteries.Errors.Result<I.AuthStatusInternal<Tuple<I.AuthDetails, D.AuthUserData>>, Exception>>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<Elvera.Batteries.Errors.Result<HttpResp, Exception>> computation;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Elvera.Batteries.Errors.Result<HttpResp, Exception>, FSharpAsync<Elvera.Batteries.Errors.Result<I.AuthStatusInternal<Tuple<I.AuthDetails, D.AuthUserData>>, Exception>>> binder;

            [DebuggerNonUserCode]
            internal ResponseBindStep(FSharpAsync<Elvera.Batteries.Errors.Result<HttpResp, Exception>> computation, FSharpFunc<Elvera.Batteries.Errors.Result<HttpResp, Exception>, FSharpAsync<Elvera.Batteries.Errors.Result<I.AuthStatusInternal<Tuple<I.AuthDetails, D.AuthUserData>>, Exception>>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            /// <summary>
            /// Bind chains computation into binder on ctxt, so the GET and its handling run as one
            /// async sequence.
            /// </summary>
            public override AsyncReturn Invoke(AsyncActivation<Elvera.Batteries.Errors.Result<I.AuthStatusInternal<Tuple<I.AuthDetails, D.AuthUserData>>, Exception>> ctxt)
            {
                return AsyncPrimitives.Bind<Elvera.Batteries.Errors.Result<I.AuthStatusInternal<Tuple<I.AuthDetails, D.AuthUserData>>, Exception>, Elvera.Batteries.Errors.Result<HttpResp, Exception>>(ctxt, this.computation, this.binder);
            }
        }

        /// <summary>
        /// Deferred body of the user-or-anonymous request; Invoke builds the GET and its
        /// continuation each time it is called.
        /// </summary>
        [Serializable]
        internal sealed class GetUserOrAnonymousRequest : FSharpFunc<Unit, FSharpAsync<Elvera.Batteries.Errors.Result<I.AuthStatusInternal<Tuple<I.AuthDetails, D.AuthUserData>>, Exception>>>
        {
            /// <summary>
            /// Client providing log, http client, config and getContaierIdArgs.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Elvera.Auth.AuthApi.AuthClient @this;
            /// <summary>
            /// Anonymous session whose cookies and csrfToken go on the GET, and which
            /// ParseUserDataStep later uses for fallbacks.
            /// </summary>
            public I.AnonymousAuthDetails auth;

            /// <summary>
            /// Returns a cold async; the GET is sent only when the result is started.
            /// </summary>
            public override FSharpAsync<Elvera.Batteries.Errors.Result<I.AuthStatusInternal<Tuple<I.AuthDetails, D.AuthUserData>>, Exception>> Invoke(Unit unitVar)
            {
                this.@this.log.Trace<string>("getUserOrAnonymous...");
                // The query list starts with ("app", config.app), and the container id arguments
                // from getContaierIdArgs(false) are appended after it.
                FSharpList<Tuple<string, string>> queryTail = Operators.op_Append<Tuple<string, string>>(FSharpList<Tuple<string, string>>.Cons(new Tuple<string, string>("app", this.@this.config.app), FSharpList<Tuple<string, string>>.Empty), this.@this.getContaierIdArgs(false));
                // The CSRF header and the cookies both come from the anonymous session, and csrfToken
                // doubles as the CSRF header value. The request is a GET to config.anonymousUrl.
                FSharpAsync<Elvera.Batteries.Errors.Result<HttpResp, Exception>> computation = IHttpClientEx.GetWithCookiesAndQuery(IHttpClientEx.WithCsrfHeader(this.@this.http, FSharpOption<string>.Some(this.auth.csrfToken)), new Uri(this.@this.config.anonymousUrl), (IEnumerable<Tuple<string, string>>)this.auth.toCookies(), (IEnumerable<Tuple<string, string>>)queryTail);
                // The handler gets the same client and session, so any fallback tokens come from
                // the session that was sent.
                FSharpFunc<Elvera.Batteries.Errors.Result<HttpResp, Exception>, FSharpAsync<Elvera.Batteries.Errors.Result<I.AuthStatusInternal<Tuple<I.AuthDetails, D.AuthUserData>>, Exception>>> binder = new UserOrAnonymousResponseHandler(this.@this, this.auth);
                // For example, if getContaierIdArgs(false) yields [("x","1")], the GET runs with
                // query [("app", config.app); ("x","1")] and its Result then flows through
                // UserOrAnonymousResponseHandler.
                return AsyncPrimitives.MakeAsync<Elvera.Batteries.Errors.Result<I.AuthStatusInternal<Tuple<I.AuthDetails, D.AuthUserData>>, Exception>>((FSharpFunc<AsyncActivation<Elvera.Batteries.Errors.Result<I.AuthStatusInternal<Tuple<I.AuthDetails, D.AuthUserData>>, Exception>>, AsyncReturn>)new ResponseBindStep(computation, binder));
            }
        }

        [Serializable]
        internal sealed partial class OkResultReturner : FSharpFunc<AsyncActivation<Elvera.Batteries.Errors.Result<I.AuthStatusInternal<Tuple<I.AuthDetails, D.AuthUserData>>, Exception>>, AsyncReturn>
        {
            /// <summary>
            /// Holds a Result of the same type that SuccessReturn and ErrorReturn deliver, auth
            /// status on Ok or Exception on Error.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Elvera.Batteries.Errors.Result<I.AuthStatusInternal<Tuple<I.AuthDetails, D.AuthUserData>>, Exception> value;
        }
    }
}
