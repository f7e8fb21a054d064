/*
 * Turns authentication outcomes into F# async results. HttpStatusHandler reads an HTTP response's
 * status code: a 200 passes four cookies to a success continuation, 401 and 403 go to an
 * unauthorized mapper, and other codes become fixed AuthStatusError values. UnknownUserResponse
 * and ParseUserNotAuthorizedError have the shape that mapper takes. LimitedLoginKeyResponseHandler
 * turns a request result into an optional limited login key, logging each failure and yielding
 * None rather than failing. The small *Return classes are async bodies that complete at once with
 * a value fixed at construction, one type per branch. OAuthLoginStep starts an OAuth login through
 * the auth client and pairs it with a mapper to AuthDetailsEx.
 */
using Elvera.Batteries.Errors;
using Elvera.Http;
using Elvera.Json;
using Elvera.Logging;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using System;
using Elvera.Auth.Data;
using Elvera.Auth.Interfaces;
using AuthClient = Elvera.Auth.AuthApi.AuthClient;

namespace AuthFlows
{
    internal static partial class AnonymousLoginContinuations
    {
        internal sealed partial class OAuthLoginStep : FSharpFunc<Unit, FSharpAsync<AuthResult<AuthStatusInternal<AuthDetailsEx>>>>
        {
            /// <summary>
            /// Ignores its unit argument and builds the login from the step's authClient,
            /// oauthDetails and clientVersion fields, so those must be set before the step is
            /// invoked.
            /// </summary>
            public override FSharpAsync<AuthResult<AuthStatusInternal<AuthDetailsEx>>> Invoke(Unit unitVar)
            {
                // The credential is wrapped as the OAuth case of AuthCredentialType; the result is
                // Ok with a status over AuthDetails and AuthUserData, or Error with an exception.
                FSharpAsync<Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception>> login = authClient.newLogInOrAnonym(AuthCredentialType.NewOAuthDetails(oauthDetails), clientVersion);
                // The mapper turns that raw Result into the AuthResult over AuthDetailsEx that
                // this step must return.
                FSharpFunc<Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception>, FSharpAsync<AuthResult<AuthStatusInternal<AuthDetailsEx>>>> mapResult = new MapAuthDetailsToExAlt();
                // BindAuthResultAlt receives both the login computation and the mapper, and
                // MakeAsync wraps it as the body of the async returned to the caller.
                return AsyncPrimitives.MakeAsync<AuthResult<AuthStatusInternal<AuthDetailsEx>>>(new BindAuthResultAlt(login, mapResult));
            }
        }

        /// <summary>
        /// An async body that completes at once with the stored result, used for the 429 branch;
        /// its Error channel is never touched here.
        /// </summary>
        [Serializable]
        internal sealed class TooManyAttemptsReturn<T, TError> : FSharpFunc<AsyncActivation<Result<AuthStatusInternal<T>, TError>>, AsyncReturn>
        {
            /// <summary>
            /// Set once by the constructor and handed unchanged to OnSuccess each time the body
            /// runs.
            /// </summary>
            public Result<AuthStatusInternal<T>, TError> value;

            internal TooManyAttemptsReturn(Result<AuthStatusInternal<T>, TError> value)
            {
                this.value = value;
            }

            /// <summary>
            /// Never fails or awaits: it calls the success continuation straight away.
            /// </summary>
            public override AsyncReturn Invoke(AsyncActivation<Result<AuthStatusInternal<T>, TError>> ctxt)
            {
                return ctxt.OnSuccess(value);
            }
        }

        /// <summary>
        /// Same immediate-success body, used for the default branch that carries the status code
        /// and response body.
        /// </summary>
        [Serializable]
        internal sealed class OtherErrorReturn<T, TError> : FSharpFunc<AsyncActivation<Result<AuthStatusInternal<T>, TError>>, AsyncReturn>
        {
            public Result<AuthStatusInternal<T>, TError> value;

            internal OtherErrorReturn(Result<AuthStatusInternal<T>, TError> value)
            {
                this.value = value;
            }

            public override AsyncReturn Invoke(AsyncActivation<Result<AuthStatusInternal<T>, TError>> ctxt)
            {
                return ctxt.OnSuccess(value);
            }
        }

        /// <summary>
        /// Same immediate-success body, used for status 407.
        /// </summary>
        [Serializable]
        internal sealed class ProxyAuthRequiredReturn<T, TError> : FSharpFunc<AsyncActivation<Result<AuthStatusInternal<T>, TError>>, AsyncReturn>
        {
            public Result<AuthStatusInternal<T>, TError> value;

            internal ProxyAuthRequiredReturn(Result<AuthStatusInternal<T>, TError> value)
            {
                this.value = value;
            }

            public override AsyncReturn Invoke(AsyncActivation<Result<AuthStatusInternal<T>, TError>> ctxt)
            {
                return ctxt.OnSuccess(value);
            }
        }

        /// <summary>
        /// Same immediate-success body, used for status 403 after unAuthorizedFn has built the
        /// result.
        /// </summary>
        [Serializable]
        internal sealed class ForbiddenUnauthorizedReturn<T, TError> : FSharpFunc<AsyncActivation<Result<AuthStatusInternal<T>, TError>>, AsyncReturn>
        {
            public Result<AuthStatusInternal<T>, TError> value;

            internal ForbiddenUnauthorizedReturn(Result<AuthStatusInternal<T>, TError> value)
            {
                this.value = value;
            }

            public override AsyncReturn Invoke(AsyncActivation<Result<AuthStatusInternal<T>, TError>> ctxt)
            {
                return ctxt.OnSuccess(value);
            }
        }

        /// <summary>
        /// Same immediate-success body, used for status 404.
        /// </summary>
        [Serializable]
        internal sealed class UserNotFoundReturn<T, TError> : FSharpFunc<AsyncActivation<Result<AuthStatusInternal<T>, TError>>, AsyncReturn>
        {
            public Result<AuthStatusInternal<T>, TError> value;

            internal UserNotFoundReturn(Result<AuthStatusInternal<T>, TError> value)
            {
                this.value = value;
            }

            public override AsyncReturn Invoke(AsyncActivation<Result<AuthStatusInternal<T>, TError>> ctxt)
            {
                return ctxt.OnSuccess(value);
            }
        }

        /// <summary>
        /// Same immediate-success body, used for status 401 after unAuthorizedFn has built the
        /// result.
        /// </summary>
        [Serializable]
        internal sealed class UnauthorizedReturn<T, TError> : FSharpFunc<AsyncActivation<Result<AuthStatusInternal<T>, TError>>, AsyncReturn>
        {
            public Result<AuthStatusInternal<T>, TError> value;

            internal UnauthorizedReturn(Result<AuthStatusInternal<T>, TError> value)
            {
                this.value = value;
            }

            public override AsyncReturn Invoke(AsyncActivation<Result<AuthStatusInternal<T>, TError>> ctxt)
            {
                return ctxt.OnSuccess(value);
            }
        }

        [Serializable]
        internal sealed class HttpStatusHandler<T, TError> : FSharpFunc<Unit, FSharpAsync<Result<AuthStatusInternal<T>, TError>>>
        {
            /// <summary>
            /// Supplies the logger and the getCookie helper used for a 200 response.
            /// </summary>
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public AuthClient @this;

            /// <summary>
            /// The response being classified; its StatusCode selects the branch and its body feeds
            /// the default case.
            /// </summary>
            public HttpResp result;

            /// <summary>
            /// Curried: takes the response first, then the four optional cookie values, and returns
            /// its own async, so a 200 result is whatever it produces, Error included.
            /// </summary>
            public FSharpFunc<HttpResp, FSharpFunc<Tuple<FSharpOption<string>, FSharpOption<string>, FSharpOption<string>, FSharpOption<string>>, FSharpAsync<Result<AuthStatusInternal<T>, TError>>>> successFn;

            /// <summary>
            /// Shared by the 401 and 403 branches, so both codes yield the same kind of status;
            /// only the wrapper type differs.
            /// </summary>
            public FSharpFunc<HttpResp, Result<AuthStatusInternal<T>, TError>> unAuthorizedFn;

            /// <summary>
            /// Only the 200 branch can produce an Error result, through successFn; each other
            /// branch wraps an Ok carrying an AuthStatusError.
            /// </summary>
            public override FSharpAsync<Result<AuthStatusInternal<T>, TError>> Invoke(Unit unitVar)
            {
                // The code is logged as an integer before branching, so every response is traced
                // whichever branch follows.
                @this.log.Trace(PrintfModule.PrintFormatToStringThen(new PrintfFormat<FSharpFunc<int, string>, Unit, string, string, int>("Http response StatusCode: %d")).Invoke((int)result.StatusCode));
                var response = result.StatusCode;
                Result<AuthStatusInternal<T>, TError> status;
                // The match is on the numeric code, so any code not listed, such as 201 or 302,
                // falls to default.
                switch ((int)response)
                {
                    // All four cookies are read before successFn is invoked.
                    case 200:
                        var bramemex = @this.getCookie(result, "bramemex");
                        var csrfToken = @this.getCookie(result, "csrf-token");
                        var tdi = @this.getCookie(result, "tdi");
                        var authPolicy = @this.getCookie(result, "elvera-auth-policy");
                        // The cookie order here (bramemex, csrf-token, tdi, elvera-auth-policy) is
                        // the order successFn unpacks. Each value is an option, so successFn must
                        // cope with any of them being None.
                        var tuple = new Tuple<FSharpOption<string>, FSharpOption<string>, FSharpOption<string>, FSharpOption<string>>(bramemex, csrfToken, tdi, authPolicy);
                        return successFn.Invoke(result).Invoke(tuple);
                    // Builds the status eagerly, before the async is returned, so unAuthorizedFn
                    // runs when Invoke runs, not when the async is started.
                    case 401:
                        status = unAuthorizedFn.Invoke(result);
                        return AsyncPrimitives.MakeAsync<Result<AuthStatusInternal<T>, TError>>(new UnauthorizedReturn<T, TError>(status));
                    // Treated exactly like 401 apart from the wrapper type.
                    case 403:
                        status = unAuthorizedFn.Invoke(result);
                        return AsyncPrimitives.MakeAsync<Result<AuthStatusInternal<T>, TError>>(new ForbiddenUnauthorizedReturn<T, TError>(status));
                    // Status codes with a fixed meaning need nothing from the response and map to
                    // a constant error.
                    case 404:
                        status = Result<AuthStatusInternal<T>, TError>.NewOk(AuthStatusInternal<T>.NewAuthStatusError(AuthStatusError.AuthUserNotFound));
                        return AsyncPrimitives.MakeAsync<Result<AuthStatusInternal<T>, TError>>(new UserNotFoundReturn<T, TError>(status));
                    case 407:
                        status = Result<AuthStatusInternal<T>, TError>.NewOk(AuthStatusInternal<T>.NewAuthStatusError(AuthStatusError.AuthProxyAuthenticationRequired));
                        return AsyncPrimitives.MakeAsync<Result<AuthStatusInternal<T>, TError>>(new ProxyAuthRequiredReturn<T, TError>(status));
                    // Too many attempts is reported as an Ok status, so callers see it through the
                    // status, not through the Result's Error channel.
                    case 429:
                        status = Result<AuthStatusInternal<T>, TError>.NewOk(AuthStatusInternal<T>.NewAuthStatusError(AuthStatusError.AuthTooManyAttempts));
                        return AsyncPrimitives.MakeAsync<Result<AuthStatusInternal<T>, TError>>(new TooManyAttemptsReturn<T, TError>(status));
                    // Keeps both the code and the raw body, e.g. a 500 with body "x" gives
                    // Ok(AuthStatusError(AuthOtherError(500, "x"))).
                    default:
                        status = Result<AuthStatusInternal<T>, TError>.NewOk(AuthStatusInternal<T>.NewAuthStatusError(AuthStatusError.NewAuthOtherError((int)response, result.ResponseBody)));
                        return AsyncPrimitives.MakeAsync<Result<AuthStatusInternal<T>, TError>>(new OtherErrorReturn<T, TError>(status));
                }
            }
        }

        /// <summary>
        /// An unauthorized mapper that ignores the response and always reports the Unknown reason.
        /// </summary>
        [Serializable]
        internal sealed class UnknownUserResponse<T, TError> : FSharpFunc<HttpResp, Result<AuthStatusInternal<T>, TError>>
        {
            internal UnknownUserResponse()
            {
            }

            public override Result<AuthStatusInternal<T>, TError> Invoke(HttpResp _arg1)
            {
                return Result<AuthStatusInternal<T>, TError>.NewOk(AuthStatusInternal<T>.NewAuthStatusError(AuthStatusError.NewAuthUserNotAuthorized(AuthUserNotAuthorized.Unknown)));
            }
        }

        /// <summary>
        /// An unauthorized mapper that reads the reason from a JSON body's "error" string field and
        /// falls back to Unknown.
        /// </summary>
        [Serializable]
        internal sealed class ParseUserNotAuthorizedError<T, TError> : FSharpFunc<HttpResp, Result<AuthStatusInternal<T>, TError>>
        {
            internal ParseUserNotAuthorizedError()
            {
            }

            public override Result<AuthStatusInternal<T>, TError> Invoke(HttpResp r)
            {
                string body = r.ResponseBody;
                // Fails when the body is not JSON, lacks "error", or has a non-string "error";
                // each of these ends as Unknown below.
                var parsed = JsonR.readString(JsonR.field("error", JsonR.@string), body);
                FSharpOption<string> error;
                // A parse failure becomes None; F# represents None as null, hence the null
                // assignment.
                if ((object)parsed is Result<string, JsonError>.Ok)
                {
                    var ok = (Result<string, JsonError>.Ok)(object)parsed;
                    error = FSharpOption<string>.Some(ok.Item);
                }
                else
                {
                    error = null;
                }
                // FromString returns a plain AuthUserNotAuthorized, so mapped is None only when
                // parsing failed; e.g. {"error":"x"} yields FromString("x").
                var mapped = OptionModule.Map<string, AuthUserNotAuthorized>(AuthUserNotAuthorized.FromString, error);
                // A null option means no reason was read, so Unknown stands in for it.
                AuthUserNotAuthorized reason = (object)mapped == null ? AuthUserNotAuthorized.Unknown : mapped.Value;
                return Result<AuthStatusInternal<T>, TError>.NewOk(AuthStatusInternal<T>.NewAuthStatusError(AuthStatusError.NewAuthUserNotAuthorized(reason)));
            }
        }

        /// <summary>
        /// Completes at once with the stored key option; this type is used when the 200 body has no
        /// readable limitedLoginKey.
        /// </summary>
        [Serializable]
        internal sealed class JsonErrorLoginKeyReturn : FSharpFunc<AsyncActivation<FSharpOption<string>>, AsyncReturn>
        {
            public FSharpOption<string> value;

            internal JsonErrorLoginKeyReturn(FSharpOption<string> value)
            {
                this.value = value;
            }

            public override AsyncReturn Invoke(AsyncActivation<FSharpOption<string>> ctxt)
            {
                return ctxt.OnSuccess(value);
            }
        }

        /// <summary>
        /// Same immediate-success body, used when the key was read; it is the only path that
        /// carries Some.
        /// </summary>
        [Serializable]
        internal sealed class LoginKeyReturn : FSharpFunc<AsyncActivation<FSharpOption<string>>, AsyncReturn>
        {
            public FSharpOption<string> value;

            internal LoginKeyReturn(FSharpOption<string> value)
            {
                this.value = value;
            }

            public override AsyncReturn Invoke(AsyncActivation<FSharpOption<string>> ctxt)
            {
                return ctxt.OnSuccess(value);
            }
        }

        /// <summary>
        /// Same immediate-success body, used when the request itself ended in an exception.
        /// </summary>
        [Serializable]
        internal sealed class NoLoginKeyExceptionReturn : FSharpFunc<AsyncActivation<FSharpOption<string>>, AsyncReturn>
        {
            public FSharpOption<string> value;

            internal NoLoginKeyExceptionReturn(FSharpOption<string> value)
            {
                this.value = value;
            }

            public override AsyncReturn Invoke(AsyncActivation<FSharpOption<string>> ctxt)
            {
                return ctxt.OnSuccess(value);
            }
        }

        /// <summary>
        /// Same immediate-success body, used when the response status was not 200.
        /// </summary>
        [Serializable]
        internal sealed class NoLoginKeyStatusReturn : FSharpFunc<AsyncActivation<FSharpOption<string>>, AsyncReturn>
        {
            public FSharpOption<string> value;

            internal NoLoginKeyStatusReturn(FSharpOption<string> value)
            {
                this.value = value;
            }

            public override AsyncReturn Invoke(AsyncActivation<FSharpOption<string>> ctxt)
            {
                return ctxt.OnSuccess(value);
            }
        }

        /// <summary>
        /// Converts the outcome of a limited-login-key request into Some key or None, logging why
        /// when it is None; it never returns an Error or throws on its own.
        /// </summary>
        [Serializable]
        internal sealed class LimitedLoginKeyResponseHandler : FSharpFunc<Result<HttpResp, Exception>, FSharpAsync<FSharpOption<string>>>
        {
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public AuthClient @this;

            internal LimitedLoginKeyResponseHandler(AuthClient @this)
            {
                this.@this = @this;
            }

            /// <summary>
            /// Three exits give None (exception, non-200 status, unreadable body) and one gives
            /// Some, each through its own Return type.
            /// </summary>
            public override FSharpAsync<FSharpOption<string>> Invoke(Result<HttpResp, Exception> _arg4)
            {
                if ((object)_arg4 is Result<HttpResp, Exception>.Ok)
                {
                    var ok = (Result<HttpResp, Exception>.Ok)(object)_arg4;
                    var resp = ok.Item;
                    // A non-200 Ok skips this block and is handled by the final else branch.
                    if ((int)resp.StatusCode == 200)
                    {
                        resp = ok.Item;
                        @this.log.Debug("LimitedLoginKey response status is 200");
                        var str = resp.ResponseBody;
                        // Expects a top-level string field "limitedLoginKey"; a missing field or a
                        // wrong type counts as a JSON error.
                        var jsonParseResult = JsonR.readString(JsonR.field("limitedLoginKey", JsonR.@string), str);
                        if ((object)jsonParseResult is Result<string, JsonError>.Error)
                        {
                            @this.log.Warn("Can't get LimitedLoginKey: JsonError");
                            FSharpOption<string> noKey = null;
                            return AsyncPrimitives.MakeAsync<FSharpOption<string>>(new JsonErrorLoginKeyReturn(noKey));
                        }
                        else
                        {
                            var parsed = (Result<string, JsonError>.Ok)(object)jsonParseResult;
                            string key = parsed.Item;
                            @this.log.Trace("Limited login key successfully received");
                            // The key is logged only at trace level and without its value.
                            var someKey = FSharpOption<string>.Some(key);
                            return AsyncPrimitives.MakeAsync<FSharpOption<string>>(new LoginKeyReturn(someKey));
                        }
                    }
                }
                // Reached by an Error, or by an Ok whose status was not 200.
                if ((object)_arg4 is Result<HttpResp, Exception>.Error)
                {
                    var error = (Result<HttpResp, Exception>.Error)(object)_arg4;
                    var exception = error.Item;
                    @this.log.WarnException("Can't get LimitedLoginKey", exception);
                    FSharpOption<string> noKey = null;
                    return AsyncPrimitives.MakeAsync<FSharpOption<string>>(new NoLoginKeyExceptionReturn(noKey));
                }
                else
                {
                    // F# Result has only Ok and Error, so an input that is not Error must be Ok
                    // here, and its status was not 200.
                    var ok = (Result<HttpResp, Exception>.Ok)(object)_arg4;
                    var resp = ok.Item;
                    @this.log.Warn("Can't get LimitedLoginKey, Status code = {0}", (int)resp.StatusCode);
                    FSharpOption<string> noKey = null;
                    return AsyncPrimitives.MakeAsync<FSharpOption<string>>(new NoLoginKeyStatusReturn(noKey));
                }
            }
        }
    }
}
