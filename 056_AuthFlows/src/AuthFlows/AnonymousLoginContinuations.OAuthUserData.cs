/*
 * Turns the result of an anonymous login request into a user-data lookup, built as a chain of F#
 * async closures. Every step in the chain carries the same Result of AuthStatusInternal over
 * AuthDetails and AuthUserData. HandleLoginResponse is the entry point: an HTTP error becomes an
 * Error result at once, while a response goes to parseHttpResponseForLogin together with
 * LoginCookieContinuation. That continuation receives four optional cookie values and defers
 * GetUserDataWorkflow. The workflow needs the bramemex cookie, fills missing values from the
 * anonymous details, calls getUserData and binds its outcome to LogUserDataResult, which logs it
 * and continues with an async built from the same result. The remaining classes are small adapters
 * that bind, sequence or return values inside the F# async runtime.
 */
using System;

namespace AuthFlows
{
    internal static partial class AnonymousLoginContinuations
    {
        /// <summary>
        /// Unit-taking function that hands out an async built earlier. LogUserDataResult builds
        /// that async once and wraps it here, because SequencedAuthStep needs its second part as a
        /// function of the unit produced by the first step.
        /// </summary>
        [System.Serializable]
        internal sealed class DeferredAuthResult : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Control.FSharpAsync<Elvera.Batteries.Errors.Result<Elvera.Auth.Interfaces.AuthStatusInternal<System.Tuple<Elvera.Auth.Interfaces.AuthDetails, Elvera.Auth.Data.AuthUserData>>, System.Exception>>>
        {
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public Microsoft.FSharp.Control.FSharpAsync<Elvera.Batteries.Errors.Result<Elvera.Auth.Interfaces.AuthStatusInternal<System.Tuple<Elvera.Auth.Interfaces.AuthDetails, Elvera.Auth.Data.AuthUserData>>, System.Exception>> computation2;

            [System.Diagnostics.DebuggerNonUserCode]
            internal DeferredAuthResult(Microsoft.FSharp.Control.FSharpAsync<Elvera.Batteries.Errors.Result<Elvera.Auth.Interfaces.AuthStatusInternal<System.Tuple<Elvera.Auth.Interfaces.AuthDetails, Elvera.Auth.Data.AuthUserData>>, System.Exception>> computation2)
            {
                this.computation2 = computation2;
            }

            /// <summary>
            /// The unit argument carries no data. Each call returns the same stored async instance,
            /// so calling it twice does not build the computation again.
            /// </summary>
            public override Microsoft.FSharp.Control.FSharpAsync<Elvera.Batteries.Errors.Result<Elvera.Auth.Interfaces.AuthStatusInternal<System.Tuple<Elvera.Auth.Interfaces.AuthDetails, Elvera.Auth.Data.AuthUserData>>, System.Exception>> Invoke(Microsoft.FSharp.Core.Unit unitVar0)
            {
                return computation2;
            }
        }

        /// <summary>
        /// Async body that runs a unit-returning step first and then the async produced by part2.
        /// LogUserDataResult uses it to place its Zero logging step in front of the step that
        /// returns the result.
        /// </summary>
        [System.Serializable]
        internal sealed class SequencedAuthStep : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Control.AsyncActivation<Elvera.Batteries.Errors.Result<Elvera.Auth.Interfaces.AuthStatusInternal<System.Tuple<Elvera.Auth.Interfaces.AuthDetails, Elvera.Auth.Data.AuthUserData>>, System.Exception>>, Microsoft.FSharp.Control.AsyncReturn>
        {
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit> computation1;

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Control.FSharpAsync<Elvera.Batteries.Errors.Result<Elvera.Auth.Interfaces.AuthStatusInternal<System.Tuple<Elvera.Auth.Interfaces.AuthDetails, Elvera.Auth.Data.AuthUserData>>, System.Exception>>> part2;

            [System.Diagnostics.DebuggerNonUserCode]
            internal SequencedAuthStep(Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit> computation1, Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Control.FSharpAsync<Elvera.Batteries.Errors.Result<Elvera.Auth.Interfaces.AuthStatusInternal<System.Tuple<Elvera.Auth.Interfaces.AuthDetails, Elvera.Auth.Data.AuthUserData>>, System.Exception>>> part2)
            {
                this.computation1 = computation1;
                this.part2 = part2;
            }

            public override Microsoft.FSharp.Control.AsyncReturn Invoke(Microsoft.FSharp.Control.AsyncActivation<Elvera.Batteries.Errors.Result<Elvera.Auth.Interfaces.AuthStatusInternal<System.Tuple<Elvera.Auth.Interfaces.AuthDetails, Elvera.Auth.Data.AuthUserData>>, System.Exception>> ctxt)
            {
                // Bind runs computation1 under the caller's activation. Only when it succeeds is
                // part2 called with the unit value, and the async that part2 returns then
                // completes ctxt.
                return Microsoft.FSharp.Control.AsyncPrimitives.Bind<Elvera.Batteries.Errors.Result<Elvera.Auth.Interfaces.AuthStatusInternal<System.Tuple<Elvera.Auth.Interfaces.AuthDetails, Elvera.Auth.Data.AuthUserData>>, System.Exception>, Microsoft.FSharp.Core.Unit>(ctxt, computation1, part2);
            }
        }

        [System.Serializable]
        internal sealed partial class LogUserDataResult : Microsoft.FSharp.Core.FSharpFunc<Elvera.Batteries.Errors.Result<Elvera.Auth.Interfaces.AuthStatusInternal<System.Tuple<Elvera.Auth.Interfaces.AuthDetails, Elvera.Auth.Data.AuthUserData>>, System.Exception>, Microsoft.FSharp.Control.FSharpAsync<Elvera.Batteries.Errors.Result<Elvera.Auth.Interfaces.AuthStatusInternal<System.Tuple<Elvera.Auth.Interfaces.AuthDetails, Elvera.Auth.Data.AuthUserData>>, System.Exception>>>
        {
            /// <summary>
            /// Owning client; this closure uses it only for its log.
            /// </summary>
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public Elvera.Auth.AuthApi.AuthClient @this;

            internal LogUserDataResult(Elvera.Auth.AuthApi.AuthClient @this)
            {
                this.@this = @this;
            }

            /// <summary>
            /// Binder that runs once getUserData has produced its Result. The log calls happen when
            /// this method is invoked, not when the returned async is started. Neither branch
            /// alters userDataResult, so logging never changes what the caller receives.
            /// </summary>
            public override Microsoft.FSharp.Control.FSharpAsync<Elvera.Batteries.Errors.Result<Elvera.Auth.Interfaces.AuthStatusInternal<System.Tuple<Elvera.Auth.Interfaces.AuthDetails, Elvera.Auth.Data.AuthUserData>>, System.Exception>> Invoke(Elvera.Batteries.Errors.Result<Elvera.Auth.Interfaces.AuthStatusInternal<System.Tuple<Elvera.Auth.Interfaces.AuthDetails, Elvera.Auth.Data.AuthUserData>>, System.Exception> userDataResult)
            {
                Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit> logStep;
                Elvera.Batteries.Errors.Result<Elvera.Auth.Interfaces.AuthStatusInternal<System.Tuple<Elvera.Auth.Interfaces.AuthDetails, Elvera.Auth.Data.AuthUserData>>, System.Exception>.Error error;
                System.Exception exception;
                Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit> logging;
                // An Error case carries the exception reported by the user-data call; it is logged
                // as a warning with that exception attached. Any other case, meaning Ok, gets only
                // a trace line.
                if (userDataResult is Elvera.Batteries.Errors.Result<Elvera.Auth.Interfaces.AuthStatusInternal<System.Tuple<Elvera.Auth.Interfaces.AuthDetails, Elvera.Auth.Data.AuthUserData>>, System.Exception>.Error)
                {
                    error = (Elvera.Batteries.Errors.Result<Elvera.Auth.Interfaces.AuthStatusInternal<System.Tuple<Elvera.Auth.Interfaces.AuthDetails, Elvera.Auth.Data.AuthUserData>>, System.Exception>.Error)userDataResult;
                    exception = error.Item;
                    this.@this.log.WarnException("Getting user data error.", exception);
                    // Zero is a unit async that completes immediately. Both branches produce one
                    // so that the logging and the return form a single async value of the expected
                    // type.
                    logging = Microsoft.FSharp.Core.ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
                }
                else
                {
                    this.@this.log.Trace<string>("Getting user data. OK");
                    logging = Microsoft.FSharp.Core.ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
                }
                logStep = logging;
                // Delay wraps ResultAsync, built from the unchanged userDataResult, so the async
                // that carries the result forward is created only when this part of the workflow
                // runs. Both Ok and Error results take this path.
                Microsoft.FSharp.Control.FSharpAsync<Elvera.Batteries.Errors.Result<Elvera.Auth.Interfaces.AuthStatusInternal<System.Tuple<Elvera.Auth.Interfaces.AuthDetails, Elvera.Auth.Data.AuthUserData>>, System.Exception>> returnResult = Microsoft.FSharp.Core.ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Elvera.Batteries.Errors.Result<Elvera.Auth.Interfaces.AuthStatusInternal<System.Tuple<Elvera.Auth.Interfaces.AuthDetails, Elvera.Auth.Data.AuthUserData>>, System.Exception>>(new AnonymousLoginContinuations.ResultAsync(userDataResult));
                Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Control.FSharpAsync<Elvera.Batteries.Errors.Result<Elvera.Auth.Interfaces.AuthStatusInternal<System.Tuple<Elvera.Auth.Interfaces.AuthDetails, Elvera.Auth.Data.AuthUserData>>, System.Exception>>> continuation = new AnonymousLoginContinuations.DeferredAuthResult(returnResult);
                // Runs logStep first and then the deferred result. Because logStep is a no-op
                // Zero, the result is the only value that reaches the caller.
                return Microsoft.FSharp.Control.AsyncPrimitives.MakeAsync<Elvera.Batteries.Errors.Result<Elvera.Auth.Interfaces.AuthStatusInternal<System.Tuple<Elvera.Auth.Interfaces.AuthDetails, Elvera.Auth.Data.AuthUserData>>, System.Exception>>(new AnonymousLoginContinuations.SequencedAuthStep(logStep, continuation));
            }
        }

        /// <summary>
        /// Async body that runs one computation and passes its Result into binder.
        /// GetUserDataWorkflow uses it to route the outcome of getUserData through
        /// LogUserDataResult. The input and output share one Result type, so the binder may pass a
        /// value on unchanged.
        /// </summary>
        [System.Serializable]
        internal sealed class BoundAuthStep : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Control.AsyncActivation<Elvera.Batteries.Errors.Result<Elvera.Auth.Interfaces.AuthStatusInternal<System.Tuple<Elvera.Auth.Interfaces.AuthDetails, Elvera.Auth.Data.AuthUserData>>, System.Exception>>, Microsoft.FSharp.Control.AsyncReturn>
        {
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public Microsoft.FSharp.Control.FSharpAsync<Elvera.Batteries.Errors.Result<Elvera.Auth.Interfaces.AuthStatusInternal<System.Tuple<Elvera.Auth.Interfaces.AuthDetails, Elvera.Auth.Data.AuthUserData>>, System.Exception>> computation;

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public Microsoft.FSharp.Core.FSharpFunc<Elvera.Batteries.Errors.Result<Elvera.Auth.Interfaces.AuthStatusInternal<System.Tuple<Elvera.Auth.Interfaces.AuthDetails, Elvera.Auth.Data.AuthUserData>>, System.Exception>, Microsoft.FSharp.Control.FSharpAsync<Elvera.Batteries.Errors.Result<Elvera.Auth.Interfaces.AuthStatusInternal<System.Tuple<Elvera.Auth.Interfaces.AuthDetails, Elvera.Auth.Data.AuthUserData>>, System.Exception>>> binder;

            [System.Diagnostics.DebuggerNonUserCode]
            internal BoundAuthStep(Microsoft.FSharp.Control.FSharpAsync<Elvera.Batteries.Errors.Result<Elvera.Auth.Interfaces.AuthStatusInternal<System.Tuple<Elvera.Auth.Interfaces.AuthDetails, Elvera.Auth.Data.AuthUserData>>, System.Exception>> computation, Microsoft.FSharp.Core.FSharpFunc<Elvera.Batteries.Errors.Result<Elvera.Auth.Interfaces.AuthStatusInternal<System.Tuple<Elvera.Auth.Interfaces.AuthDetails, Elvera.Auth.Data.AuthUserData>>, System.Exception>, Microsoft.FSharp.Control.FSharpAsync<Elvera.Batteries.Errors.Result<Elvera.Auth.Interfaces.AuthStatusInternal<System.Tuple<Elvera.Auth.Interfaces.AuthDetails, Elvera.Auth.Data.AuthUserData>>, System.Exception>>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override Microsoft.FSharp.Control.AsyncReturn Invoke(Microsoft.FSharp.Control.AsyncActivation<Elvera.Batteries.Errors.Result<Elvera.Auth.Interfaces.AuthStatusInternal<System.Tuple<Elvera.Auth.Interfaces.AuthDetails, Elvera.Auth.Data.AuthUserData>>, System.Exception>> ctxt)
            {
                // binder is invoked only if computation completes successfully. The async that
                // binder returns then decides what ctxt receives.
                return Microsoft.FSharp.Control.AsyncPrimitives.Bind<Elvera.Batteries.Errors.Result<Elvera.Auth.Interfaces.AuthStatusInternal<System.Tuple<Elvera.Auth.Interfaces.AuthDetails, Elvera.Auth.Data.AuthUserData>>, System.Exception>, Elvera.Batteries.Errors.Result<Elvera.Auth.Interfaces.AuthStatusInternal<System.Tuple<Elvera.Auth.Interfaces.AuthDetails, Elvera.Auth.Data.AuthUserData>>, System.Exception>>(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// Async body that completes with a stored Result through the success continuation. That
        /// Result may itself be an Error: GetUserDataWorkflow uses this class to deliver the
        /// missing-cookie error as an ordinary value, so callers handle a failed login as data
        /// instead of catching an async exception.
        /// </summary>
        [System.Serializable]
        internal sealed class SucceededAuthResult : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Control.AsyncActivation<Elvera.Batteries.Errors.Result<Elvera.Auth.Interfaces.AuthStatusInternal<System.Tuple<Elvera.Auth.Interfaces.AuthDetails, Elvera.Auth.Data.AuthUserData>>, System.Exception>>, Microsoft.FSharp.Control.AsyncReturn>
        {
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public Elvera.Batteries.Errors.Result<Elvera.Auth.Interfaces.AuthStatusInternal<System.Tuple<Elvera.Auth.Interfaces.AuthDetails, Elvera.Auth.Data.AuthUserData>>, System.Exception> value;

            [System.Diagnostics.DebuggerNonUserCode]
            internal SucceededAuthResult(Elvera.Batteries.Errors.Result<Elvera.Auth.Interfaces.AuthStatusInternal<System.Tuple<Elvera.Auth.Interfaces.AuthDetails, Elvera.Auth.Data.AuthUserData>>, System.Exception> value)
            {
                this.value = value;
            }

            public override Microsoft.FSharp.Control.AsyncReturn Invoke(Microsoft.FSharp.Control.AsyncActivation<Elvera.Batteries.Errors.Result<Elvera.Auth.Interfaces.AuthStatusInternal<System.Tuple<Elvera.Auth.Interfaces.AuthDetails, Elvera.Auth.Data.AuthUserData>>, System.Exception>> ctxt)
            {
                // OnSuccess is used whatever case value holds, so an Error here does not go
                // through ctxt's exception path.
                return ctxt.OnSuccess(value);
            }
        }

        [System.Serializable]
        internal sealed partial class GetUserDataWorkflow : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Control.FSharpAsync<Elvera.Batteries.Errors.Result<Elvera.Auth.Interfaces.AuthStatusInternal<System.Tuple<Elvera.Auth.Interfaces.AuthDetails, Elvera.Auth.Data.AuthUserData>>, System.Exception>>>
        {
            /// <summary>
            /// Client that provides the log and the getUserData call.
            /// </summary>
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public Elvera.Auth.AuthApi.AuthClient @this;

            /// <summary>
            /// Anonymous login details. Its tdiToken and elveraAuthPolicy fill in for values that
            /// the login response did not set.
            /// </summary>
            public Elvera.Auth.Interfaces.AnonymousAuthDetails auth;

            /// <summary>
            /// Bramemex cookie from the response. None, which F# represents as null, ends the
            /// workflow with an error before any user-data call.
            /// </summary>
            public Microsoft.FSharp.Core.FSharpOption<string> bramemexCookie;

            /// <summary>
            /// Passed into AuthDetails as it stands, with no fallback, so a missing CSRF cookie
            /// stays None.
            /// </summary>
            public Microsoft.FSharp.Core.FSharpOption<string> csrfTokenCookie;

            /// <summary>
            /// Used in place of auth.tdiToken whenever it is present.
            /// </summary>
            public Microsoft.FSharp.Core.FSharpOption<string> tdiTokenCookie;

            /// <summary>
            /// Used in place of auth.elveraAuthPolicy whenever it is present.
            /// </summary>
            public Microsoft.FSharp.Core.FSharpOption<string> authPolicy;

            internal GetUserDataWorkflow(Elvera.Auth.AuthApi.AuthClient @this, Elvera.Auth.Interfaces.AnonymousAuthDetails auth, Microsoft.FSharp.Core.FSharpOption<string> bramemexCookie, Microsoft.FSharp.Core.FSharpOption<string> csrfTokenCookie, Microsoft.FSharp.Core.FSharpOption<string> tdiTokenCookie, Microsoft.FSharp.Core.FSharpOption<string> authPolicy)
            {
                this.@this = @this;
                this.auth = auth;
                this.bramemexCookie = bramemexCookie;
                this.csrfTokenCookie = csrfTokenCookie;
                this.tdiTokenCookie = tdiTokenCookie;
                this.authPolicy = authPolicy;
            }

            /// <summary>
            /// Runs when the async that LoginCookieContinuation delayed is started. The bramemex
            /// cookie decides whether a user-data request is made at all.
            /// </summary>
            public override Microsoft.FSharp.Control.FSharpAsync<Elvera.Batteries.Errors.Result<Elvera.Auth.Interfaces.AuthStatusInternal<System.Tuple<Elvera.Auth.Interfaces.AuthDetails, Elvera.Auth.Data.AuthUserData> >,System.Exception> > Invoke(Microsoft.FSharp.Core.Unit unitVar)
            {
                Microsoft.FSharp.Core.FSharpOption<string> cookie;
                string bramemexValue;
                Microsoft.FSharp.Control.FSharpAsync<Elvera.Batteries.Errors.Result<Elvera.Auth.Interfaces.AuthStatusInternal<System.Tuple<Elvera.Auth.Interfaces.AuthDetails, Elvera.Auth.Data.AuthUserData>>, System.Exception>> userData;
                Microsoft.FSharp.Core.FSharpOption<string> fallback;
                Microsoft.FSharp.Core.FSharpFunc<Elvera.Batteries.Errors.Result<Elvera.Auth.Interfaces.AuthStatusInternal<System.Tuple<Elvera.Auth.Interfaces.AuthDetails, Elvera.Auth.Data.AuthUserData>>, System.Exception>, Microsoft.FSharp.Control.FSharpAsync<Elvera.Batteries.Errors.Result<Elvera.Auth.Interfaces.AuthStatusInternal<System.Tuple<Elvera.Auth.Interfaces.AuthDetails, Elvera.Auth.Data.AuthUserData>>, System.Exception>>> logResult;
                // None is null at runtime, so a non-null option means the bramemex cookie was set
                // and Value can be read safely.
                if (this.bramemexCookie != null)
                {
                    cookie = this.bramemexCookie;
                    bramemexValue = cookie.Value;
                    this.@this.log.Trace<string>("OAuth: getting user data...");
                    Elvera.Auth.AuthApi.AuthClient client = this.@this;
                    string token = "";
                    string bramemex = bramemexValue;
                    Microsoft.FSharp.Core.FSharpOption<string> csrfToken = this.csrfTokenCookie;
                    // Response value first, stored detail second. With tdiTokenCookie = None and
                    // auth.tdiToken = Some t, tdiToken becomes Some t. If both are Some, the
                    // cookie wins. If both are None, the result is None.
                    fallback = this.auth.tdiToken;
                    Microsoft.FSharp.Core.FSharpOption<string> tdiToken;
                    if (this.tdiTokenCookie == null)
                    {
                        tdiToken = fallback;
                    }
                    else
                    {
                        tdiToken = this.tdiTokenCookie;
                    }
                    // fallback is reused for the policy under the same precedence: authPolicy if
                    // present, otherwise auth.elveraAuthPolicy.
                    fallback = this.auth.elveraAuthPolicy;
                    Microsoft.FSharp.Core.FSharpOption<string> policy;
                    if (this.authPolicy == null)
                    {
                        policy = fallback;
                    }
                    else
                    {
                        policy = this.authPolicy;
                    }
                    // AuthDetails takes, in order, the token string, bramemex, CSRF token, tdi
                    // token and policy. The async from getUserData is then bound to
                    // LogUserDataResult, so every outcome is logged before it reaches the caller.
                    userData = client.getUserData(new Elvera.Auth.Interfaces.AuthDetails(token, bramemex, csrfToken, tdiToken, policy));
                    logResult = new AnonymousLoginContinuations.LogUserDataResult(this.@this);
                    return Microsoft.FSharp.Control.AsyncPrimitives.MakeAsync<Elvera.Batteries.Errors.Result<Elvera.Auth.Interfaces.AuthStatusInternal<System.Tuple<Elvera.Auth.Interfaces.AuthDetails, Elvera.Auth.Data.AuthUserData>>, System.Exception>>(new AnonymousLoginContinuations.BoundAuthStep(userData, logResult));
                }
                // No bramemex cookie means no request is made. The workflow completes normally
                // with an Error result that holds a new exception describing the missing cookie.
                Elvera.Batteries.Errors.Result<Elvera.Auth.Interfaces.AuthStatusInternal<System.Tuple<Elvera.Auth.Interfaces.AuthDetails, Elvera.Auth.Data.AuthUserData>>, System.Exception> missingCookie = Elvera.Batteries.Errors.Result<Elvera.Auth.Interfaces.AuthStatusInternal<System.Tuple<Elvera.Auth.Interfaces.AuthDetails, Elvera.Auth.Data.AuthUserData>>, System.Exception>.NewError(new System.Exception("No bramemex cookie"));
                return Microsoft.FSharp.Control.AsyncPrimitives.MakeAsync<Elvera.Batteries.Errors.Result<Elvera.Auth.Interfaces.AuthStatusInternal<System.Tuple<Elvera.Auth.Interfaces.AuthDetails, Elvera.Auth.Data.AuthUserData>>, System.Exception>>(new AnonymousLoginContinuations.SucceededAuthResult(missingCookie));
            }
        }

        [System.Serializable]
        internal sealed partial class LoginCookieContinuation : Microsoft.FSharp.Core.OptimizedClosures.FSharpFunc<Elvera.Http.HttpResp, System.Tuple<Microsoft.FSharp.Core.FSharpOption<string>, Microsoft.FSharp.Core.FSharpOption<string>, Microsoft.FSharp.Core.FSharpOption<string>, Microsoft.FSharp.Core.FSharpOption<string>>, Microsoft.FSharp.Control.FSharpAsync<Elvera.Batteries.Errors.Result<Elvera.Auth.Interfaces.AuthStatusInternal<System.Tuple<Elvera.Auth.Interfaces.AuthDetails, Elvera.Auth.Data.AuthUserData>>, System.Exception>>>
        {
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public Elvera.Auth.AuthApi.AuthClient @this;

            public Elvera.Auth.Interfaces.AnonymousAuthDetails auth;

            internal LoginCookieContinuation(Elvera.Auth.AuthApi.AuthClient @this, Elvera.Auth.Interfaces.AnonymousAuthDetails auth)
            {
                this.@this = @this;
                this.auth = auth;
            }

            /// <summary>
            /// Two-argument closure passed to parseHttpResponseForLogin. It receives the HTTP
            /// response and a tuple of four options in the order bramemex, CSRF token, tdi token
            /// and auth policy, and does not use the response. Delay postpones building
            /// GetUserDataWorkflow's body, including the cookie check and its trace line, until the
            /// async runs.
            /// </summary>
            public override Microsoft.FSharp.Control.FSharpAsync<Elvera.Batteries.Errors.Result<Elvera.Auth.Interfaces.AuthStatusInternal<System.Tuple<Elvera.Auth.Interfaces.AuthDetails, Elvera.Auth.Data.AuthUserData>>, System.Exception>> Invoke(Elvera.Http.HttpResp response, System.Tuple<Microsoft.FSharp.Core.FSharpOption<string>, Microsoft.FSharp.Core.FSharpOption<string>, Microsoft.FSharp.Core.FSharpOption<string>, Microsoft.FSharp.Core.FSharpOption<string>> tupledArg)
            {
                Microsoft.FSharp.Core.FSharpOption<string> bramemexCookie = tupledArg.Item1;
                Microsoft.FSharp.Core.FSharpOption<string> csrfTokenCookie = tupledArg.Item2;
                Microsoft.FSharp.Core.FSharpOption<string> tdiTokenCookie = tupledArg.Item3;
                Microsoft.FSharp.Core.FSharpOption<string> authPolicy = tupledArg.Item4;
                // Each option is handed over as it stands. Fallback to the anonymous details
                // happens later, inside GetUserDataWorkflow.
                return Microsoft.FSharp.Core.ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Elvera.Batteries.Errors.Result<Elvera.Auth.Interfaces.AuthStatusInternal<System.Tuple<Elvera.Auth.Interfaces.AuthDetails, Elvera.Auth.Data.AuthUserData>>, System.Exception>>(new AnonymousLoginContinuations.GetUserDataWorkflow(this.@this, this.auth, bramemexCookie, csrfTokenCookie, tdiTokenCookie, authPolicy));
            }
        }

        /// <summary>
        /// Async body that completes with a stored Result through the success continuation.
        /// HandleLoginResponse uses it to return an HTTP failure as an Error value instead of
        /// raising it.
        /// </summary>
        [System.Serializable]
        internal sealed class ReturnAuthResult : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Control.AsyncActivation<Elvera.Batteries.Errors.Result<Elvera.Auth.Interfaces.AuthStatusInternal<System.Tuple<Elvera.Auth.Interfaces.AuthDetails, Elvera.Auth.Data.AuthUserData>>, System.Exception>>, Microsoft.FSharp.Control.AsyncReturn>
        {
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public Elvera.Batteries.Errors.Result<Elvera.Auth.Interfaces.AuthStatusInternal<System.Tuple<Elvera.Auth.Interfaces.AuthDetails, Elvera.Auth.Data.AuthUserData>>, System.Exception> value;

            [System.Diagnostics.DebuggerNonUserCode]
            internal ReturnAuthResult(Elvera.Batteries.Errors.Result<Elvera.Auth.Interfaces.AuthStatusInternal<System.Tuple<Elvera.Auth.Interfaces.AuthDetails, Elvera.Auth.Data.AuthUserData>>, System.Exception> value)
            {
                this.value = value;
            }

            public override Microsoft.FSharp.Control.AsyncReturn Invoke(Microsoft.FSharp.Control.AsyncActivation<Elvera.Batteries.Errors.Result<Elvera.Auth.Interfaces.AuthStatusInternal<System.Tuple<Elvera.Auth.Interfaces.AuthDetails, Elvera.Auth.Data.AuthUserData>>, System.Exception>> ctxt)
            {
                // Completes ctxt through its success continuation even when value is an Error,
                // which keeps transport failures inside the Result type.
                return ctxt.OnSuccess(value);
            }
        }

        [System.Serializable]
        internal sealed partial class HandleLoginResponse : Microsoft.FSharp.Core.FSharpFunc<Elvera.Batteries.Errors.Result<Elvera.Http.HttpResp, System.Exception>, Microsoft.FSharp.Control.FSharpAsync<Elvera.Batteries.Errors.Result<Elvera.Auth.Interfaces.AuthStatusInternal<System.Tuple<Elvera.Auth.Interfaces.AuthDetails, Elvera.Auth.Data.AuthUserData>>, System.Exception>>>
        {
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public Elvera.Auth.AuthApi.AuthClient @this;

            public Elvera.Auth.Interfaces.AnonymousAuthDetails auth;

            internal HandleLoginResponse(Elvera.Auth.AuthApi.AuthClient @this, Elvera.Auth.Interfaces.AnonymousAuthDetails auth)
            {
                this.@this = @this;
                this.auth = auth;
            }

            /// <summary>
            /// Receives the Result of the HTTP login request and chooses between parsing the
            /// response and failing right away. The client and the anonymous details are passed on
            /// to LoginCookieContinuation so the later steps can use them.
            /// </summary>
            public override Microsoft.FSharp.Control.FSharpAsync<Elvera.Batteries.Errors.Result<Elvera.Auth.Interfaces.AuthStatusInternal<System.Tuple<Elvera.Auth.Interfaces.AuthDetails, Elvera.Auth.Data.AuthUserData>>, System.Exception>> Invoke(Elvera.Batteries.Errors.Result<Elvera.Http.HttpResp, System.Exception> httpResult)
            {
                Elvera.Batteries.Errors.Result<Elvera.Http.HttpResp, System.Exception>.Ok ok;
                // For an Ok value, the client parses the response and calls
                // LoginCookieContinuation with the four values it extracts. What happens when
                // parsing fails is decided inside parseHttpResponseForLogin.
                if (httpResult is Elvera.Batteries.Errors.Result<Elvera.Http.HttpResp, System.Exception>.Ok)
                {
                    ok = (Elvera.Batteries.Errors.Result<Elvera.Http.HttpResp, System.Exception>.Ok)httpResult;
                    return this.@this.parseHttpResponseForLogin<System.Tuple<Elvera.Auth.Interfaces.AuthDetails, Elvera.Auth.Data.AuthUserData>, System.Exception>(ok.Item, new AnonymousLoginContinuations.LoginCookieContinuation(this.@this, this.auth));
                }
                // Any value that is not Ok is cast to Error. Its exception is moved unchanged into
                // the auth Result type, so the caller gets the original transport exception.
                Elvera.Batteries.Errors.Result<Elvera.Http.HttpResp, System.Exception>.Error error = (Elvera.Batteries.Errors.Result<Elvera.Http.HttpResp, System.Exception>.Error)httpResult;
                System.Exception exception = error.Item;
                Elvera.Batteries.Errors.Result<Elvera.Auth.Interfaces.AuthStatusInternal<System.Tuple<Elvera.Auth.Interfaces.AuthDetails, Elvera.Auth.Data.AuthUserData>>, System.Exception> failed = Elvera.Batteries.Errors.Result<Elvera.Auth.Interfaces.AuthStatusInternal<System.Tuple<Elvera.Auth.Interfaces.AuthDetails, Elvera.Auth.Data.AuthUserData>>, System.Exception>.NewError(exception);
                return Microsoft.FSharp.Control.AsyncPrimitives.MakeAsync<Elvera.Batteries.Errors.Result<Elvera.Auth.Interfaces.AuthStatusInternal<System.Tuple<Elvera.Auth.Interfaces.AuthDetails, Elvera.Auth.Data.AuthUserData>>, System.Exception>>(new AnonymousLoginContinuations.ReturnAuthResult(failed));
            }
        }

        [System.Serializable]
        internal sealed partial class LoginBindContinuation : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Control.AsyncActivation<Elvera.Batteries.Errors.Result<Elvera.Auth.Interfaces.AuthStatusInternal<System.Tuple<Elvera.Auth.Interfaces.AuthDetails, Elvera.Auth.Data.AuthUserData>>, System.Exception>>, Microsoft.FSharp.Control.AsyncReturn>
        {
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public Microsoft.FSharp.Control.FSharpAsync<Elvera.Batteries.Errors.Result<Elvera.Http.HttpResp, System.Exception>> computation;

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public Microsoft.FSharp.Core.FSharpFunc<Elvera.Batteries.Errors.Result<Elvera.Http.HttpResp, System.Exception>, Microsoft.FSharp.Control.FSharpAsync<Elvera.Batteries.Errors.Result<Elvera.Auth.Interfaces.AuthStatusInternal<System.Tuple<Elvera.Auth.Interfaces.AuthDetails, Elvera.Auth.Data.AuthUserData>>, System.Exception>>> binder;
        }
    }
}
