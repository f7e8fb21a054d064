/*
 * Wraps an HTTP call on the auth client with logging, and posts a logout form with cookies.
 * TraceAndCallAsync traces the start, gets the call's async, and binds it through BindResultAsync
 * to ResultLogger. ResultLogger writes a trace line with the body on a readable 200 success, or a
 * warning otherwise, then binds that step to a continuation through BindUnitAsync.
 * PostCookiesAsync has the shape TraceAndCallAsync expects for asyncCall when the error type is
 * Exception.
 */
using System;
using System.Diagnostics;
using AuthApi = Elvera.Auth.AuthApi;
using Elvera.Auth.Interfaces;
using Elvera.Batteries.Errors;
using Elvera.Http;
using Elvera.Logging;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

namespace AuthFlows
{
    internal static partial class AnonymousLoginContinuations
    {
        internal sealed partial class BindUnitAsync : FSharpFunc<AsyncActivation<Unit>, AsyncReturn> {
            [DebuggerNonUserCode]
            internal BindUnitAsync(FSharpAsync<Unit> computation1, FSharpFunc<Unit, FSharpAsync<Unit>> part2)
            {
                this.computation1 = computation1;
                this.part2 = part2;
            }
            /// <summary>
            /// Runs computation1 in the caller's activation and passes its unit result to part2, so
            /// part2 starts only after computation1 finishes.
            /// </summary>
            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return AsyncPrimitives.Bind<Unit, Unit>(ctxt, computation1, part2);
            }
        }

        [Serializable]
        internal sealed partial class ResultLogger<TError> : FSharpFunc<Result<HttpResp, TError>, FSharpAsync<Unit>> {
            /// <summary>
            /// The auth client whose log receives both the success trace and the failure warning.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public AuthApi.AuthClient @this;
            /// <summary>
            /// Label put before every message, e.g. "Log out" gives "Log out OK: &lt;body&gt;" or
            /// "Log out failed: &lt;result&gt;".
            /// </summary>
            public string traceMessage;
            internal ResultLogger(AuthApi.AuthClient @this, string traceMessage)
            {
                this.@this = @this;
                this.traceMessage = traceMessage;
            }

            /// <summary>
            /// Writes the log line synchronously while Invoke runs, then returns an async that only
            /// sequences a no-op Zero step with the continuation.
            /// </summary>
            public override FSharpAsync<Unit> Invoke(Result<HttpResp, TError> result)
            {
                FSharpAsync<Unit> logStep = null;
                Result<HttpResp, TError>.Ok ok = result as Result<HttpResp, TError>.Ok;
                if (ok != null) {
                    // A transport-level Ok is not enough: when TryGetOk200 yields Error, body
                    // stays null and control falls through to the warning branch, which logs the
                    // Ok result.
                    Result<string, Exception> okBody = IHttpClientEx.TryGetOk200(ok.Item);
                    FSharpOption<string> body = okBody is Result<string, Exception>.Ok okText ? FSharpOption<string>.Some(okText.Item) : null;
                    if (body != null) {
                        this.@this.log.Trace<string, string>("{0} OK: {1}", this.traceMessage, body.Value);
                        logStep = ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
                    }
                }
                // Reached for any Error result and for an Ok whose 200 body could not be read; %A
                // prints the whole result structurally after the label.
                if (logStep == null) {
                    ILoggerEx logger = this.@this.log;
                    FSharpFunc<string, FSharpFunc<Result<HttpResp, TError>, string>> format = PrintfModule.PrintFormatToStringThen<FSharpFunc<string, FSharpFunc<Result<HttpResp, TError>, string>>>(new PrintfFormat<FSharpFunc<string, FSharpFunc<Result<HttpResp, TError>, string>>, Unit, string, string, Tuple<string, Result<HttpResp, TError>>>("%s failed: %A"));
                    logger.Warn<string>(FSharpFunc<string, Result<HttpResp, TError>>.InvokeFast<string>(new CurriedResultToStringFunc<TError>(format), this.traceMessage, result));
                    logStep = ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
                }
                FSharpAsync<Unit> continuation = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new UnitAsyncFactory());
                FSharpFunc<Unit, FSharpAsync<Unit>> next = new ComputationUnitFunc(continuation);
                return AsyncPrimitives.MakeAsync<Unit>(new BindUnitAsync(logStep, next));
            }
        }

        [Serializable]
        internal sealed class BindResultAsync<TError> : FSharpFunc<AsyncActivation<Unit>, AsyncReturn> {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<Result<HttpResp, TError>> computation;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Result<HttpResp, TError>, FSharpAsync<Unit>> binder;
            [DebuggerNonUserCode]
            internal BindResultAsync(FSharpAsync<Result<HttpResp, TError>> computation, FSharpFunc<Result<HttpResp, TError>, FSharpAsync<Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }
            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                // Awaits the call's result in the caller's activation and hands it to binder,
                // which is a ResultLogger when TraceAndCallAsync builds it.
                return AsyncPrimitives.Bind<Unit, Result<HttpResp, TError>>(ctxt, computation, binder);
            }
        }

        [Serializable]
        internal sealed class TraceAndCallAsync<TError> : FSharpFunc<Unit, FSharpAsync<Unit>> {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public AuthApi.AuthClient @this;
            public string traceMessage;
            public FSharpFunc<Unit, FSharpAsync<Result<HttpResp, TError>>> asyncCall;
            /// <summary>
            /// Traces "&lt;label&gt;..." before the call is even created, so the start line comes
            /// ahead of the result line; all three fields must be set before this runs.
            /// </summary>
            public override FSharpAsync<Unit> Invoke(Unit unitVar)
            {
                this.@this.log.Trace<string>("{0}...", this.traceMessage);
                // null is the F# unit value here; the returned async is only created, and it runs
                // when BindResultAsync binds it.
                FSharpAsync<Result<HttpResp, TError>> call = this.asyncCall.Invoke(null);
                FSharpFunc<Result<HttpResp, TError>, FSharpAsync<Unit>> resultLogger = new ResultLogger<TError>(this.@this, this.traceMessage);
                return AsyncPrimitives.MakeAsync<Unit>(new BindResultAsync<TError>(call, resultLogger));
            }
        }

        [Serializable]
        internal sealed class PostCookiesAsync : FSharpFunc<Unit, FSharpAsync<Result<HttpResp, Exception>>> {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public AuthApi.AuthClient @this;
            public string token;
            public FSharpOption<string> csrfToken;
            public FSharpOption<string> tdiToken;
            /// <summary>
            /// Builds the logout request against config.logOutUrl; the Uri constructor throws on a
            /// malformed URL while Invoke runs, before any async is returned.
            /// </summary>
            public override FSharpAsync<Result<HttpResp, Exception>> Invoke(Unit unitVar0)
            {
                // csrfToken is used twice: for the request header and, with token and tdiToken,
                // for the cookie list; the form body is an empty list.
                return IHttpClientEx.PostFormWithCookies(IHttpClientEx.WithCsrfHeader(this.@this.http, csrfToken), new Uri(this.@this.config.logOutUrl), AuthDetails.converToCookies(token, csrfToken, tdiToken), FSharpList<Tuple<string, string>>.Empty);
            }
        }
    }
}
