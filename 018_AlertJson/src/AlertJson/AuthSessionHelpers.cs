/*
 * Builds the async steps an authenticated session runs on. The first is getting auth data from a
 * saved token, a credential or a token, with retry. A successful login is then enriched with
 * experimental settings and subscription data. The outcome is published to the session status and
 * stored for relogin. Caller computations run against the current session token either with retry
 * and an exception on failure, or with retry and a fallback value. Every nested class is one step
 * of an F# async workflow. "Delay" steps build the next async only when started, "binder" steps
 * run one async and pass its result on, and "return" steps complete with a stored value. The steps
 * share the AuthSession passed to them and its mutable state: authDetailsForRelogin,
 * userExperimentalSettings, authSession, currentToken and log.
 */
namespace AlertJson
{
    using System;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Threading.Tasks;
    using Elvera.Api.Data;
    using Elvera.Api.Interfaces;
    using Elvera.Api.SessionManagement;
    using Elvera.Auth.Data;
    using Elvera.Auth.Interfaces;
    using Elvera.Batteries.Async;
    using Elvera.Batteries.Errors;
    using Microsoft.FSharp.Collections;
    using Microsoft.FSharp.Control;
    using Microsoft.FSharp.Core;

    /// <summary>
    /// Holds two helper methods plus the step objects composed by AuthSession. Most steps come in
    /// pairs. A class built from an async and a binder calls AsyncPrimitives.Bind, and MakeAsync
    /// around it yields the combined async. A class holding one value calls OnSuccess and acts like
    /// "return value".
    /// </summary>
    internal static class AuthSessionHelpers
    {
        /// <summary>
        /// Collapses a login result to plain session details. Any Error, whatever its payload type,
        /// becomes AuthSessionNetError and the payload is dropped. Ok yields its details unchanged.
        /// So Ok(Established …) stays Established, while Error(timeout exception) and Error("x")
        /// both become the network-error case.
        /// </summary>
        internal static AuthSessionDetails UnwrapSessionDetails<a>(Result<AuthSessionDetails, a> _arg1) =>
            _arg1 is Result<AuthSessionDetails, a>.Error
                ? AuthSessionDetails.AuthSessionNetError
                : ((Result<AuthSessionDetails, a>.Ok)_arg1).Item;

        /// <summary>
        /// Exception path of ExecuteWithFailValueDelayed, reached through AuthExceptionHandler. The
        /// exception is logged at error level with its stack, and the result is an async that
        /// completes successfully with failValue. The caller therefore sees the fallback value
        /// instead of an exception.
        /// </summary>
        internal static FSharpAsync<b> LogAndReturnFallback<b>(
            AuthSession @this,
            b failValue,
            Exception _arg16
        )
        {
            AuthSession a = @this;
            a.log.ErrorException("Cannot execute in auth context", _arg16);
            // FailValueSuccessReturn only calls OnSuccess, so this async does no further work; it
            // is the async equivalent of "return failValue".
            var clo1 = new FailValueSuccessReturn<b>(failValue);
            return AsyncPrimitives.MakeAsync<b>(clo1);
        }

        /// <summary>
        /// Chooses how to start a new auth session when invoked with unit, and returns the auth API
        /// async without running it. The saved relogin details are checked before the credentials,
        /// so once a login has succeeded, later starts reuse the saved AuthDetails even if
        /// credentials were supplied.
        /// </summary>
        [Serializable]
        internal sealed class LoginStarter : FSharpFunc<Unit, FSharpAsync<Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception>>>
        {
            [DebuggerNonUserCode]
            internal LoginStarter(AuthSession @this, AuthSessionCredentials authSessionCredentials, EdCredential edCredential)
            {
                this.@this = @this;
                this.authSessionCredentials = authSessionCredentials;
                this.edCredential = edCredential;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public AuthSession @this;

            /// <summary>
            /// The credentials the session was created with; read only when no relogin details have
            /// been saved yet.
            /// </summary>
            public AuthSessionCredentials authSessionCredentials;

            /// <summary>
            /// Passed through to NewLogIn only on the credential path; the token paths ignore it.
            /// </summary>
            public EdCredential edCredential;

            public override FSharpAsync<Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception>> Invoke(Unit unitVar0)
            {
                // authDetailsForRelogin is a mutable ref shared with EstablishedSessionHandler,
                // which fills it after each successful login. It is read at invocation time, not
                // at construction, so a login that finished in between is picked up.
                FSharpOption<Tuple<AuthDetails, AuthUserData>> a = this.@this.authDetailsForRelogin.contents;
                FSharpOption<Tuple<AuthDetails, AuthUserData>> b;
                AuthDetails c;
                if (a != null)
                {
                    b = a;
                    c = b.Value.Item1;
                    this.@this.log.Info<string>("Starting new AUTH session from saved token...");
                    // Only the AuthDetails half of the saved pair is used; the saved AuthUserData
                    // is fetched again by GetUserData.
                    return this.@this.authApi.GetUserData(c);
                }

                AuthSessionCredentials.AuthCredential d;
                AuthCredentialType e;
                // A credential-typed value means a fresh login with the credential item and
                // edCredential.
                if (authSessionCredentials is AuthSessionCredentials.AuthCredential)
                {
                    d = (AuthSessionCredentials.AuthCredential)authSessionCredentials;
                    e = d.item;
                    this.@this.log.Info<string>("Starting new AUTH session from credentials...");
                    return this.@this.authApi.NewLogIn(e, edCredential);
                }

                // Every other value is cast to the AuthDetails case, so the credentials are
                // expected to be one of these two cases; a value of any other case would throw
                // InvalidCastException here.
                AuthSessionCredentials.AuthDetails f = (AuthSessionCredentials.AuthDetails)authSessionCredentials;
                c = f.item;
                this.@this.log.Info<string>("Starting new AUTH session from token...");
                return this.@this.authApi.GetUserData(c);
            }
        }

        /// <summary>
        /// Captures the client and the word count so that the request can later be run with
        /// whatever AuthDetails the auth context supplies. Invoke only forwards, and it performs no
        /// retry or error handling of its own.
        /// </summary>
        [Serializable]
        internal sealed class TurnaroundOptionsRequest : FSharpFunc<AuthDetails, FSharpAsync<ProofitTurnaroundOptions>>
        {
            public Elvera.Api.DoxApi.DoxClient doxApi;

            public int wordCount;

            [DebuggerNonUserCode]
            internal TurnaroundOptionsRequest(Elvera.Api.DoxApi.DoxClient doxApi, int wordCount)
            {
                this.doxApi = doxApi;
                this.wordCount = wordCount;
            }

            public override FSharpAsync<ProofitTurnaroundOptions> Invoke(AuthDetails arg10)
            {
                return doxApi.TurnaroundOptions(wordCount, arg10);
            }
        }

        /// <summary>
        /// Captures the client and the job options so that the request runs only once the auth
        /// context provides AuthDetails. Like TurnaroundOptionsRequest, it adds nothing beyond
        /// forwarding the call.
        /// </summary>
        [Serializable]
        internal sealed class CreateJobRequest : FSharpFunc<AuthDetails, FSharpAsync<ProofitCreateJob>>
        {
            public Elvera.Api.DoxApi.DoxClient doxApi;

            public DoxApiCreateJobOptions options;

            [DebuggerNonUserCode]
            internal CreateJobRequest(Elvera.Api.DoxApi.DoxClient doxApi, DoxApiCreateJobOptions options)
            {
                this.doxApi = doxApi;
                this.options = options;
            }

            public override FSharpAsync<ProofitCreateJob> Invoke(AuthDetails arg10)
            {
                return doxApi.CreateJob(options, arg10);
            }
        }

        /// <summary>
        /// Exposes the auth-dependent client calls as Task-returning interface methods. There is no
        /// constructor, so whoever creates the adapter must assign both public fields before any
        /// call, or the first call fails on a null reference.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
        [SpecialName]
        [CompilationMapping(SourceConstructFlags.Closure)]
        internal sealed class ProofitApiClientAdapter : IProofitApiClient
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public AuthSession @this;

            public Elvera.Api.DoxApi.DoxClient doxApi;

            /// <summary>
            /// The GenericError value is what execTaskInAuthContext is given as its fallback, and
            /// the request object supplies the call to make once an AuthDetails value is available.
            /// </summary>
            Task<ProofitTurnaroundOptions> IProofitApiClient.TurnaroundOptions(int wordCount) =>
                this.@this.execTaskInAuthContext<ProofitTurnaroundOptions>(ProofitTurnaroundOptions.GenericError,
                    new TurnaroundOptionsRequest(doxApi, wordCount));

            /// <summary>
            /// Same pattern as TurnaroundOptions, with GenericError of the create-job type as the
            /// fallback and the options captured for the deferred call.
            /// </summary>
            Task<ProofitCreateJob> IProofitApiClient.CreateJob(DoxApiCreateJobOptions options) =>
                this.@this.execTaskInAuthContext<ProofitCreateJob>(ProofitCreateJob.GenericError,
                    new CreateJobRequest(doxApi, options));
        }

        /// <summary>
        /// Defers GetLimitedLoginKey until an AuthDetails value is supplied. The result is an
        /// optional string, so "no key" reaches the caller as None, not as an error.
        /// </summary>
        [Serializable]
        internal sealed class LimitedLoginKeyRequest : FSharpFunc<AuthDetails, FSharpAsync<FSharpOption<string>>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public IAuthApiClient objectArg;

            [DebuggerNonUserCode]
            internal LimitedLoginKeyRequest(IAuthApiClient objectArg)
            {
                this.objectArg = objectArg;
            }

            public override FSharpAsync<FSharpOption<string>> Invoke(AuthDetails arg00)
            {
                return objectArg.GetLimitedLoginKey(arg00);
            }
        }

        /// <summary>
        /// Return step used by ResultToSessionDetails. MakeAsync around it produces an async that,
        /// when started, immediately reports the stored details as its result.
        /// </summary>
        [Serializable]
        internal sealed class SuccessReturn : FSharpFunc<AsyncActivation<AuthSessionDetails>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public AuthSessionDetails value;

            [DebuggerNonUserCode]
            internal SuccessReturn(AuthSessionDetails value)
            {
                this.value = value;
            }

            public override AsyncReturn Invoke(AsyncActivation<AuthSessionDetails> ctxt)
            {
                return ctxt.OnSuccess(value);
            }
        }

        /// <summary>
        /// Binder that turns a finished login Result into plain session details through
        /// UnwrapSessionDetails, so that any Error becomes AuthSessionNetError before
        /// EstablishedSessionHandler sees it.
        /// </summary>
        [Serializable]
        internal sealed class ResultToSessionDetails<a> : FSharpFunc<Result<AuthSessionDetails, a>, FSharpAsync<AuthSessionDetails>>
        {
            [DebuggerNonUserCode]
            internal ResultToSessionDetails()
            {
            }

            public override FSharpAsync<AuthSessionDetails> Invoke(Result<AuthSessionDetails, a> _arg1)
            {
                AuthSessionDetails b = UnwrapSessionDetails<a>(_arg1);
                FSharpFunc<AsyncActivation<AuthSessionDetails>, AsyncReturn> clo1 = new SuccessReturn(b);
                return AsyncPrimitives.MakeAsync<AuthSessionDetails>(clo1);
            }
        }

        /// <summary>
        /// Runs auth and then hands its Result to binder. If auth throws or is cancelled, binder is
        /// skipped and the failure goes straight to the surrounding workflow.
        /// </summary>
        [Serializable]
        internal sealed class BindSessionDetails<a> : FSharpFunc<AsyncActivation<AuthSessionDetails>, AsyncReturn>
        {
            public FSharpAsync<Result<AuthSessionDetails, a>> auth;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Result<AuthSessionDetails, a>, FSharpAsync<AuthSessionDetails>> binder;

            [DebuggerNonUserCode]
            internal BindSessionDetails(FSharpAsync<Result<AuthSessionDetails, a>> auth, FSharpFunc<Result<AuthSessionDetails, a>, FSharpAsync<AuthSessionDetails>> binder)
            {
                this.auth = auth;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<AuthSessionDetails> ctxt)
            {
                return AsyncPrimitives.Bind<AuthSessionDetails, Result<AuthSessionDetails, a>>(ctxt, auth, binder);
            }
        }

        /// <summary>
        /// Invoked through Delay by SessionDetailsWorkflow, so a fresh bind of auth with
        /// ResultToSessionDetails is built each time the delayed async is started, not when the
        /// workflow object is created.
        /// </summary>
        [Serializable]
        internal sealed class DelayedSessionDetails<a> : FSharpFunc<Unit, FSharpAsync<AuthSessionDetails>>
        {
            public FSharpAsync<Result<AuthSessionDetails, a>> auth;

            [DebuggerNonUserCode]
            internal DelayedSessionDetails(FSharpAsync<Result<AuthSessionDetails, a>> auth)
            {
                this.auth = auth;
            }

            public override FSharpAsync<AuthSessionDetails> Invoke(Unit unitVar)
            {
                FSharpFunc<Result<AuthSessionDetails, a>, FSharpAsync<AuthSessionDetails>> binder = new ResultToSessionDetails<a>();
                FSharpFunc<AsyncActivation<AuthSessionDetails>, AsyncReturn> clo1 = new BindSessionDetails<a>(auth, binder);
                return AsyncPrimitives.MakeAsync<AuthSessionDetails>(clo1);
            }
        }

        /// <summary>
        /// Return step that completes with the details EstablishedSessionHandler was given, after
        /// its logging and state updates are done.
        /// </summary>
        [Serializable]
        internal sealed class SessionDetailsSuccess : FSharpFunc<AsyncActivation<AuthSessionDetails>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public AuthSessionDetails _arg2;

            [DebuggerNonUserCode]
            internal SessionDetailsSuccess(AuthSessionDetails _arg2)
            {
                this._arg2 = _arg2;
            }

            public override AsyncReturn Invoke(AsyncActivation<AuthSessionDetails> ctxt)
            {
                return ctxt.OnSuccess(_arg2);
            }
        }

        /// <summary>
        /// Delayed wrapper around SessionDetailsSuccess, so the return is built only after the
        /// state-update step before it has finished.
        /// </summary>
        [Serializable]
        internal sealed class DelayedSessionDetailsSuccess : FSharpFunc<Unit, FSharpAsync<AuthSessionDetails>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public AuthSessionDetails _arg2;

            [DebuggerNonUserCode]
            internal DelayedSessionDetailsSuccess(AuthSessionDetails _arg2)
            {
                this._arg2 = _arg2;
            }

            public override FSharpAsync<AuthSessionDetails> Invoke(Unit unitVar)
            {
                return AsyncPrimitives.MakeAsync<AuthSessionDetails>(new SessionDetailsSuccess(_arg2));
            }
        }

        /// <summary>
        /// Continuation for a unit-producing step: it ignores the unit and yields the already-built
        /// async, so that the two run one after the other.
        /// </summary>
        [Serializable]
        internal sealed class ContinueWithSessionDetails : FSharpFunc<Unit, FSharpAsync<AuthSessionDetails>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<AuthSessionDetails> computation2;

            [DebuggerNonUserCode]
            internal ContinueWithSessionDetails(FSharpAsync<AuthSessionDetails> computation2)
            {
                this.computation2 = computation2;
            }

            public override FSharpAsync<AuthSessionDetails> Invoke(Unit unitVar0)
            {
                return computation2;
            }
        }

        /// <summary>
        /// Runs computation1 for its side effects, then part2. EstablishedSessionHandler uses it to
        /// publish state before it returns the details.
        /// </summary>
        [Serializable]
        internal sealed class SequencedSessionDetails : FSharpFunc<AsyncActivation<AuthSessionDetails>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation1;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Unit, FSharpAsync<AuthSessionDetails>> part2;

            [DebuggerNonUserCode]
            internal SequencedSessionDetails(FSharpAsync<Unit> computation1, FSharpFunc<Unit, FSharpAsync<AuthSessionDetails>> part2)
            {
                this.computation1 = computation1;
                this.part2 = part2;
            }

            public override AsyncReturn Invoke(AsyncActivation<AuthSessionDetails> ctxt)
            {
                return AsyncPrimitives.Bind<AuthSessionDetails, Unit>(ctxt, computation1, part2);
            }
        }

        /// <summary>
        /// Applies a login outcome to the session's shared state and then returns that outcome
        /// unchanged. A status error or a success updates the published session status. A network
        /// error is only logged and leaves the status as it was.
        /// </summary>
        [Serializable]
        internal sealed class EstablishedSessionHandler : FSharpFunc<AuthSessionDetails, FSharpAsync<AuthSessionDetails>>
        {
            [DebuggerNonUserCode]
            internal EstablishedSessionHandler(AuthSession @this)
            {
                this.@this = @this;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public AuthSession @this;

            public override FSharpAsync<AuthSessionDetails> Invoke(AuthSessionDetails _arg2)
            {
                FSharpAsync<Unit> a;
                AuthSessionDetails b = _arg2;
                FSharpAsync<Unit> o;
                // Auth answered, but the user is not logged in. The error is logged with %A
                // formatting, and the session becomes Active carrying that error, so readers see a
                // settled result and not a pending request.
                if (b is AuthSessionDetails.AuthSessionStatusError)
                {
                    AuthSessionDetails.AuthSessionStatusError j = (AuthSessionDetails.AuthSessionStatusError)_arg2;
                    AuthStatusError l = j.item;
                    this.@this.log.Info<string>(
                        PrintfModule.PrintFormatToStringThen<FSharpFunc<AuthStatusError, string>>(
                            new PrintfFormat<FSharpFunc<AuthStatusError, string>, Unit, string, string, AuthStatusError>("Not logged in: %A")
                        ).Invoke(l)
                    );
                    this.@this.authSession.Set(
                        SessionStatus<AuthSessionStatus>.NewActive(
                            new AuthSessionStatus(
                                AuthStatus.NewAuthStatus(
                                    AuthStatusInternal<Tuple<AuthDetails, AuthUserData, DapiUserData, SubscriptionUserData>>.NewAuthStatusError(l)
                                )
                            )
                        )
                    );
                    // Zero is a completed unit async; each branch ends with one so all three can
                    // be sequenced with the final return in the same way.
                    o = ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
                }
                else if (b is AuthSessionDetails._AuthSessionNetError)
                {
                    // Network errors leave authSession and authDetailsForRelogin untouched. A
                    // network failure therefore neither clears a previous login nor replaces it.
                    this.@this.log.Info<string>(
                        PrintfModule.PrintFormatToStringThen<string>(
                            new PrintfFormat<string, Unit, string, string, Unit>("Network error")
                        )
                    );
                    o = ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
                }
                else
                {
                    // Field order of the established case: item1 AuthDetails, item2 AuthUserData,
                    // item3 DapiUserData, item4 SubscriptionUserData. SubscriptionMerger builds it
                    // in that order.
                    AuthSessionDetails.AuthSessionStatusEstablished c = (AuthSessionDetails.AuthSessionStatusEstablished)_arg2;
                    AuthUserData d = c.item2;
                    SubscriptionUserData e = c.item4;
                    DapiUserData f = c.item3;
                    AuthDetails g = c.item1;
                    this.@this.log.Info<string>("Logged in");
                    // Saving the AuthDetails/AuthUserData pair here is what later makes
                    // LoginStarter take the saved-token path and RelogSessionStarter pass false as
                    // its initial-request flag.
                    FSharpRef<FSharpOption<Tuple<AuthDetails, AuthUserData>>> h = this.@this.authDetailsForRelogin;
                    Tuple<AuthDetails, AuthUserData> i = new Tuple<AuthDetails, AuthUserData>(g, d);
                    h.contents = FSharpOption<Tuple<AuthDetails, AuthUserData>>.Some(i);
                    // The published status carries all four parts, while the relogin slot keeps
                    // only the first two.
                    this.@this.authSession.Set(
                        SessionStatus<AuthSessionStatus>.NewActive(
                            new AuthSessionStatus(
                                AuthStatus.NewAuthStatus(
                                    AuthStatusInternal<Tuple<AuthDetails, AuthUserData, DapiUserData, SubscriptionUserData>>.NewAuthLoggedIn(
                                        new Tuple<AuthDetails, AuthUserData, DapiUserData, SubscriptionUserData>(g, d, f, e)
                                    )
                                )
                            )
                        )
                    );
                    o = ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
                }

                a = o;
                // The details returned are the same ones received. This handler only adds side
                // effects and does not change what callers of the session-details async get.
                FSharpAsync<AuthSessionDetails> m = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<AuthSessionDetails>(new DelayedSessionDetailsSuccess(_arg2));
                FSharpFunc<Unit, FSharpAsync<AuthSessionDetails>> n = new ContinueWithSessionDetails(m);
                FSharpFunc<AsyncActivation<AuthSessionDetails>, AsyncReturn> clo1 = new SequencedSessionDetails(a, n);
                return AsyncPrimitives.MakeAsync<AuthSessionDetails>(clo1);
            }
        }

        /// <summary>
        /// Binds the unwrapped session details into EstablishedSessionHandler, so the state updates
        /// run only after the login result is known.
        /// </summary>
        [Serializable]
        internal sealed class BindSessionDetailsResult : FSharpFunc<AsyncActivation<AuthSessionDetails>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<AuthSessionDetails> computation;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<AuthSessionDetails, FSharpAsync<AuthSessionDetails>> binder;

            [DebuggerNonUserCode]
            internal BindSessionDetailsResult(FSharpAsync<AuthSessionDetails> computation, FSharpFunc<AuthSessionDetails, FSharpAsync<AuthSessionDetails>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<AuthSessionDetails> ctxt)
            {
                return AsyncPrimitives.Bind<AuthSessionDetails, AuthSessionDetails>(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// Full path from a login Result to published session details. Auth is awaited, an Error
        /// becomes AuthSessionNetError, EstablishedSessionHandler updates the state, and the
        /// details are returned. For example, Error(exn) leads only to a "Network error" log, while
        /// Ok(Established …) stores relogin data, sets LoggedIn and returns the same value.
        /// </summary>
        [Serializable]
        internal sealed class SessionDetailsWorkflow<a> : FSharpFunc<Unit, FSharpAsync<AuthSessionDetails>>
        {
            [DebuggerNonUserCode]
            internal SessionDetailsWorkflow(AuthSession @this, FSharpAsync<Result<AuthSessionDetails, a>> auth)
            {
                this.@this = @this;
                this.auth = auth;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public AuthSession @this;

            public FSharpAsync<Result<AuthSessionDetails, a>> auth;

            public override FSharpAsync<AuthSessionDetails> Invoke(Unit unitVar)
            {
                // The unwrap step is delayed, so auth starts only when the returned async is run.
                FSharpAsync<AuthSessionDetails> b = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<AuthSessionDetails>(new DelayedSessionDetails<a>(auth));
                FSharpFunc<AuthSessionDetails, FSharpAsync<AuthSessionDetails>> c = new EstablishedSessionHandler(this.@this);
                FSharpFunc<AsyncActivation<AuthSessionDetails>, AsyncReturn> clo1 = new BindSessionDetailsResult(b, c);
                return AsyncPrimitives.MakeAsync<AuthSessionDetails>(clo1);
            }
        }

        /// <summary>
        /// Return step for the Error branch of AuthDataResultHandler. It completes successfully
        /// with a Result whose case is Error, so the failure travels as data, not as an exception.
        /// </summary>
        [Serializable]
        internal sealed class ErrorResultSuccess : FSharpFunc<AsyncActivation<Result<AuthSessionDetails, Exception>>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Result<AuthSessionDetails, Exception> value;

            [DebuggerNonUserCode]
            internal ErrorResultSuccess(Result<AuthSessionDetails, Exception> value)
            {
                this.value = value;
            }

            public override AsyncReturn Invoke(AsyncActivation<Result<AuthSessionDetails, Exception>> ctxt)
            {
                return ctxt.OnSuccess(value);
            }
        }

        /// <summary>
        /// Return step for the bad-status branch of AuthDataResultHandler, completing with an Ok
        /// result that wraps a status error.
        /// </summary>
        [Serializable]
        internal sealed class ErrorResultReturn : FSharpFunc<AsyncActivation<Result<AuthSessionDetails, Exception>>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Result<AuthSessionDetails, Exception> value;

            [DebuggerNonUserCode]
            internal ErrorResultReturn(Result<AuthSessionDetails, Exception> value)
            {
                this.value = value;
            }

            public override AsyncReturn Invoke(AsyncActivation<Result<AuthSessionDetails, Exception>> ctxt)
            {
                return ctxt.OnSuccess(value);
            }
        }

        /// <summary>
        /// Receives the awaiter produced by StartChild and discards it, replacing it with a
        /// completed unit. The child keeps running on its own, and the login flow continues without
        /// waiting for its completion or its outcome.
        /// </summary>
        [Serializable]
        internal sealed class ZeroAsyncStep : FSharpFunc<FSharpAsync<Unit>, FSharpAsync<Unit>>
        {
            [DebuggerNonUserCode]
            internal ZeroAsyncStep()
            {
            }

            public override FSharpAsync<Unit> Invoke(FSharpAsync<Unit> _arg4)
            {
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
            }
        }

        /// <summary>
        /// Starts the child computation and then applies ZeroAsyncStep. Only the start is awaited;
        /// the child's own result is not.
        /// </summary>
        [Serializable]
        internal sealed class BindUnitStep : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<FSharpAsync<Unit>> computation;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<FSharpAsync<Unit>, FSharpAsync<Unit>> binder;

            [DebuggerNonUserCode]
            internal BindUnitStep(FSharpAsync<FSharpAsync<Unit>> computation, FSharpFunc<FSharpAsync<Unit>, FSharpAsync<Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return AsyncPrimitives.Bind<Unit, FSharpAsync<Unit>>(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// Return step that completes SubscriptionMerger with the finished Ok(Established …)
        /// result.
        /// </summary>
        [Serializable]
        internal sealed class ResultSuccessReturn : FSharpFunc<AsyncActivation<Result<AuthSessionDetails, Exception>>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Result<AuthSessionDetails, Exception> value;

            [DebuggerNonUserCode]
            internal ResultSuccessReturn(Result<AuthSessionDetails, Exception> value)
            {
                this.value = value;
            }

            public override AsyncReturn Invoke(AsyncActivation<Result<AuthSessionDetails, Exception>> ctxt)
            {
                return ctxt.OnSuccess(value);
            }
        }

        /// <summary>
        /// Final step of a successful login. It assembles the established session details from the
        /// user data, the auth details, the resolved experimental settings and the subscription
        /// lookup, and wraps them in Ok.
        /// </summary>
        [Serializable]
        internal sealed class SubscriptionMerger : FSharpFunc<FSharpOption<SubscriptionUserData>, FSharpAsync<Result<AuthSessionDetails, Exception>>>
        {
            public AuthUserData userData;

            public AuthDetails authDetails;

            public DapiUserData dapiUserDataMerged;

            [DebuggerNonUserCode]
            internal SubscriptionMerger(AuthUserData userData, AuthDetails authDetails, DapiUserData dapiUserDataMerged)
            {
                this.userData = userData;
                this.authDetails = authDetails;
                this.dapiUserDataMerged = dapiUserDataMerged;
            }

            public override FSharpAsync<Result<AuthSessionDetails, Exception>> Invoke(FSharpOption<SubscriptionUserData> _arg6)
            {
                SubscriptionUserData a;
                // Default used when the subscription lookup yields None. It is built on every
                // call, even when it is not needed.
                SubscriptionUserData b = new SubscriptionUserData(PaymentMethodType.Empty);
                SubscriptionUserData d;
                // A null FSharpOption is None, so a missing subscription becomes the default with
                // PaymentMethodType.Empty and does not fail the login.
                if (_arg6 == null)
                {
                    d = b;
                }
                else
                {
                    d = _arg6.Value;
                }

                a = d;
                // The result is always Ok here: by this step the login itself has succeeded, and
                // missing optional data has already been replaced by defaults.
                Result<AuthSessionDetails, Exception> c = Result<AuthSessionDetails, Exception>.NewOk(
                    AuthSessionDetails.NewAuthSessionStatusEstablished(
                        authDetails,
                        userData,
                        dapiUserDataMerged,
                        a
                    )
                );
                var clo1 = new ResultSuccessReturn(c);
                return AsyncPrimitives.MakeAsync<Result<AuthSessionDetails, Exception>>(clo1);
            }
        }

        /// <summary>
        /// Runs the subscription lookup and passes its optional result to SubscriptionMerger.
        /// </summary>
        [Serializable]
        internal sealed class SubscriptionBinder : FSharpFunc<AsyncActivation<Result<AuthSessionDetails, Exception>>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<FSharpOption<SubscriptionUserData>> computation;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<FSharpOption<SubscriptionUserData>, FSharpAsync<Result<AuthSessionDetails, Exception>>> binder;

            [DebuggerNonUserCode]
            internal SubscriptionBinder(FSharpAsync<FSharpOption<SubscriptionUserData>> computation, FSharpFunc<FSharpOption<SubscriptionUserData>, FSharpAsync<Result<AuthSessionDetails, Exception>>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<Result<AuthSessionDetails, Exception>> ctxt)
            {
                return AsyncPrimitives.Bind<Result<AuthSessionDetails, Exception>, FSharpOption<SubscriptionUserData>>(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// Decides which experimental settings the session uses, and keeps a single-entry cache
        /// keyed by user id in userExperimentalSettings. The subscription lookup starts only after
        /// this decision, so the two calls run one after the other, not in parallel.
        /// </summary>
        [Serializable]
        internal sealed class DapiSettingsResolver : FSharpFunc<FSharpOption<DapiUserData>, FSharpAsync<Result<AuthSessionDetails, Exception>>>
        {
            [DebuggerNonUserCode]
            internal DapiSettingsResolver(AuthSession @this, AuthUserData userData, AuthDetails authDetails)
            {
                this.@this = @this;
                this.userData = userData;
                this.authDetails = authDetails;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public AuthSession @this;

            public AuthUserData userData;

            public AuthDetails authDetails;

            public override FSharpAsync<Result<AuthSessionDetails, Exception>> Invoke(FSharpOption<DapiUserData> _arg5)
            {
                DapiUserData a;
                // Read the cache before branching. The ref is shared by every login on this
                // AuthSession, so it may hold settings from an earlier login.
                SavedUserExperimentalSettings b = this.@this.userExperimentalSettings.contents;
                FSharpOption<DapiUserData> c;
                DapiUserData d, g;
                // No fresh settings came back from the API. The cached copy is used only when it
                // belongs to the same user.
                if (_arg5 == null)
                {
                    // Static string.Equals is null-tolerant: two nulls match, while one null and
                    // one value do not. For example, cache id "u1" with current id "u1" reuses the
                    // cached settings, and cache id "u1" with current id "u2" falls through to
                    // empty settings.
                    if (string.Equals(b._userId, userData.Id))
                    {
                        g = b._dapiUserData;
                    }
                    else
                    {
                        // Empty settings (an empty list) stop another user's cached settings from
                        // being applied.
                        g = new DapiUserData(FSharpList<string>.Empty);
                    }
                }
                else
                {
                    c = _arg5;
                    d = c.Value;
                    // A fresh API value replaces the cache entry for this user, so it becomes the
                    // fallback when a later lookup returns None.
                    this.@this.userExperimentalSettings.contents = new SavedUserExperimentalSettings(userData.Id, d);
                    g = d;
                }

                a = g;
                FSharpAsync<FSharpOption<SubscriptionUserData>> e = this.@this.subApi.GetUserSubscriptionSettings(authDetails);
                FSharpFunc<FSharpOption<SubscriptionUserData>, FSharpAsync<Result<AuthSessionDetails, Exception>>> f = new SubscriptionMerger(userData, authDetails, a);
                return AsyncPrimitives.MakeAsync<Result<AuthSessionDetails, Exception>>(new SubscriptionBinder(e, f));
            }
        }

        /// <summary>
        /// Runs the experimental-settings lookup and passes its optional result to
        /// DapiSettingsResolver.
        /// </summary>
        [Serializable]
        internal sealed class DapiSettingsBinder : FSharpFunc<AsyncActivation<Result<AuthSessionDetails, Exception>>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<FSharpOption<DapiUserData>> computation;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<FSharpOption<DapiUserData>, FSharpAsync<Result<AuthSessionDetails, Exception>>> binder;

            [DebuggerNonUserCode]
            internal DapiSettingsBinder(FSharpAsync<FSharpOption<DapiUserData>> computation, FSharpFunc<FSharpOption<DapiUserData>, FSharpAsync<Result<AuthSessionDetails, Exception>>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<Result<AuthSessionDetails, Exception>> ctxt)
            {
                return AsyncPrimitives.Bind<Result<AuthSessionDetails, Exception>, FSharpOption<DapiUserData>>(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// Started after a logged-in result. It fetches the experimental settings, and
        /// DapiSettingsResolver goes on to fetch the subscription data, so the two lookups run
        /// strictly in sequence for the same AuthDetails.
        /// </summary>
        [Serializable]
        internal sealed class UserSubscriptionFetcher : FSharpFunc<Unit, FSharpAsync<Result<AuthSessionDetails, Exception>>>
        {
            [DebuggerNonUserCode]
            internal UserSubscriptionFetcher(AuthSession @this, AuthUserData userData, AuthDetails authDetails)
            {
                this.@this = @this;
                this.userData = userData;
                this.authDetails = authDetails;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public AuthSession @this;

            public AuthUserData userData;

            public AuthDetails authDetails;

            public override FSharpAsync<Result<AuthSessionDetails, Exception>> Invoke(Unit unitVar)
            {
                FSharpAsync<FSharpOption<DapiUserData>> a = this.@this.dapiApi.GetUserExperimentalSettings(authDetails);
                FSharpFunc<FSharpOption<DapiUserData>, FSharpAsync<Result<AuthSessionDetails, Exception>>> b = new DapiSettingsResolver(this.@this, userData, authDetails);
                return AsyncPrimitives.MakeAsync<Result<AuthSessionDetails, Exception>>(new DapiSettingsBinder(a, b));
            }
        }

        /// <summary>
        /// Lets the freemium step, which yields unit, be followed by the delayed
        /// settings-and-subscription fetch.
        /// </summary>
        [Serializable]
        internal sealed class ResultContinuation : FSharpFunc<Unit, FSharpAsync<Result<AuthSessionDetails, Exception>>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<Result<AuthSessionDetails, Exception>> computation2;

            [DebuggerNonUserCode]
            internal ResultContinuation(FSharpAsync<Result<AuthSessionDetails, Exception>> computation2)
            {
                this.computation2 = computation2;
            }

            public override FSharpAsync<Result<AuthSessionDetails, Exception>> Invoke(Unit unitVar0)
            {
                return computation2;
            }
        }

        /// <summary>
        /// Runs the unit-producing freemium step first, then the settings fetch. Because only the
        /// child's start is awaited, the fetch can begin while the freemium call is still running.
        /// </summary>
        [Serializable]
        internal sealed class ResultSequencedStep : FSharpFunc<AsyncActivation<Result<AuthSessionDetails, Exception>>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation1;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Unit, FSharpAsync<Result<AuthSessionDetails, Exception>>> part2;

            [DebuggerNonUserCode]
            internal ResultSequencedStep(FSharpAsync<Unit> computation1, FSharpFunc<Unit, FSharpAsync<Result<AuthSessionDetails, Exception>>> part2)
            {
                this.computation1 = computation1;
                this.part2 = part2;
            }

            public override AsyncReturn Invoke(AsyncActivation<Result<AuthSessionDetails, Exception>> ctxt)
            {
                return AsyncPrimitives.Bind<Result<AuthSessionDetails, Exception>, Unit>(ctxt, computation1, part2);
            }
        }

        /// <summary>
        /// Converts one raw auth-data attempt into a session-details Result. The retry wrapper sees
        /// these as results, not exceptions. Transport-level failures stay Error. Auth status
        /// errors become Ok with a status-error payload. A successful login goes on to the
        /// freemium, settings and subscription steps.
        /// </summary>
        [Serializable]
        internal sealed class AuthDataResultHandler : FSharpFunc<Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception>, FSharpAsync<Result<AuthSessionDetails, Exception>>>
        {
            [DebuggerNonUserCode]
            internal AuthDataResultHandler(AuthSession @this)
            {
                this.@this = @this;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public AuthSession @this;

            public override FSharpAsync<Result<AuthSessionDetails, Exception>> Invoke(
                Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception> _arg3
            )
            {
                Exception a;
                Result<AuthSessionDetails, Exception> b;
                // Error means the auth call itself failed. It is logged at warning level with the
                // exception and kept as Error, so the retry wrapper and SessionFailureReporter see
                // it.
                if (_arg3 is Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception>.Error)
                {
                    a = ((Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception>.Error)_arg3).Item;
                    this.@this.log.WarnException("AuthSession result: error.", a);
                    b = Result<AuthSessionDetails, Exception>.NewError(a);
                    FSharpFunc<AsyncActivation<Result<AuthSessionDetails, Exception>>, AsyncReturn> clo1 = new ErrorResultSuccess(b);
                    return AsyncPrimitives.MakeAsync<Result<AuthSessionDetails, Exception>>(clo1);
                }

                Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception>.Ok c =
                    (Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception>.Ok)_arg3;
                AuthStatusError d;
                // The server answered with a status error, for example not logged in. It is logged
                // only at trace level and wrapped in Ok, so it travels as a successful result
                // carrying the error case.
                if (c.Item is AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>.AuthStatusError)
                {
                    d = ((AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>.AuthStatusError)c.Item).Item;
                    this.@this.log.Trace<string>(
                        PrintfModule.PrintFormatToStringThen<FSharpFunc<AuthStatusError, string>>(
                            new PrintfFormat<FSharpFunc<AuthStatusError, string>, Unit, string, string, AuthStatusError>(
                                "AuthSession result: bad status: %A"
                            )
                        ).Invoke(d)
                    );
                    b = Result<AuthSessionDetails, Exception>.NewOk(
                        AuthSessionDetails.NewAuthSessionStatusError(d)
                    );
                    FSharpFunc<AsyncActivation<Result<AuthSessionDetails, Exception>>, AsyncReturn> clo2 = new ErrorResultReturn(b);
                    return AsyncPrimitives.MakeAsync<Result<AuthSessionDetails, Exception>>(clo2);
                }

                // Logged-in case: item1 of the pair is AuthDetails and item2 is AuthUserData.
                AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>.AuthLoggedIn e =
                    (AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>.AuthLoggedIn)c.Item;
                AuthUserData f = e.Item.Item2;
                AuthDetails h = e.Item.Item1;
                this.@this.log.Trace<string>("AuthSession result is OK.");
                FSharpAsync<Unit> i;
                FSharpAsync<FSharpAsync<Unit>> j;
                FSharpAsync<Unit> l;
                FSharpFunc<FSharpAsync<Unit>, FSharpAsync<Unit>> m;
                FSharpAsync<Unit> r;
                // Only users without the freemium group trigger SetFreemiumGroup; users who
                // already have it skip straight to the settings fetch.
                if (!f.HasFreemiumGroup)
                {
                    l = this.@this.authApi.SetFreemiumGroup(h);
                    // The null option means StartChild is given no timeout. The child is started
                    // and never awaited (see ZeroAsyncStep), so a slow or failing SetFreemiumGroup
                    // call does not delay or fail this login.
                    j = FSharpAsync.StartChild<Unit>(l, (FSharpOption<int>)null);
                    m = new ZeroAsyncStep();
                    r = AsyncPrimitives.MakeAsync<Unit>(new BindUnitStep(j, m));
                }
                else
                {
                    r = ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
                }

                i = r;
                // The fetch is delayed, so it is built only after the freemium step has completed.
                FSharpAsync<Result<AuthSessionDetails, Exception>> n = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Result<AuthSessionDetails, Exception>>(
                    new UserSubscriptionFetcher(this.@this, f, h));
                FSharpFunc<Unit, FSharpAsync<Result<AuthSessionDetails, Exception>>> o = new ResultContinuation(n);
                return AsyncPrimitives.MakeAsync<Result<AuthSessionDetails, Exception>>(new ResultSequencedStep(i, o));
            }
        }

        /// <summary>
        /// Runs one auth-data attempt and passes its Result to AuthDataResultHandler.
        /// </summary>
        [Serializable]
        internal sealed class AuthDataRetryBinder : FSharpFunc<AsyncActivation<Result<AuthSessionDetails, Exception>>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception>> computation;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception>, FSharpAsync<Result<AuthSessionDetails, Exception>>> binder;

            [DebuggerNonUserCode]
            internal AuthDataRetryBinder(FSharpAsync<Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception>> computation, FSharpFunc<Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception>, FSharpAsync<Result<AuthSessionDetails, Exception>>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<Result<AuthSessionDetails, Exception>> ctxt)
            {
                return AsyncPrimitives.Bind<Result<AuthSessionDetails, Exception>, Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception>>
                (ctxt, computation, binder);
            }
        }

        /// <summary>
        /// One retryable attempt. It is wrapped in Delay, so Invoke runs again each time the retry
        /// wrapper starts the async, and every run bumps the shared counter and calls getAuthDataFn
        /// afresh.
        /// </summary>
        [Serializable]
        internal sealed class AuthDataRetryAttempt : FSharpFunc<Unit, FSharpAsync<Result<AuthSessionDetails, Exception>>>
        {
            [DebuggerNonUserCode]
            internal AuthDataRetryAttempt(AuthSession @this, FSharpFunc<Unit, FSharpAsync<Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception>>> getAuthDataFn, FSharpRef<int> retryCount)
            {
                this.@this = @this;
                this.getAuthDataFn = getAuthDataFn;
                this.retryCount = retryCount;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public AuthSession @this;

            public FSharpFunc<Unit, FSharpAsync<Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception>>> getAuthDataFn;

            /// <summary>
            /// Shared with RetryingSessionDetails, which creates it at 0 for each run. It counts
            /// attempts across retries and is used only for the trace message.
            /// </summary>
            public FSharpRef<int> retryCount;

            public override FSharpAsync<Result<AuthSessionDetails, Exception>> Invoke(Unit unitVar)
            {
                // Incremented before logging, so the first attempt logs "try #1" and the third
                // logs "try #3".
                retryCount.contents = retryCount.contents + 1;
                this.@this.log.Trace<string>(
                    PrintfModule.PrintFormatToStringThen<FSharpFunc<int, string>>(
                        new PrintfFormat<FSharpFunc<int, string>, Unit, string, string, int>(
                            "AuthSession start getting auth data; try #%d"
                        )
                    ).Invoke(retryCount.contents)
                );
                // null is the F# unit value, so getAuthDataFn (a LoginStarter, for example) is
                // called with no real argument and decides the login path at this moment.
                FSharpAsync<Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception>> a = getAuthDataFn.Invoke(null);
                FSharpFunc<Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception>, FSharpAsync<Result<AuthSessionDetails, Exception>>> b = new AuthDataResultHandler(this.@this);
                FSharpFunc<AsyncActivation<Result<AuthSessionDetails, Exception>>, AsyncReturn> clo1 = new AuthDataRetryBinder(a, b);
                return AsyncPrimitives.MakeAsync<Result<AuthSessionDetails, Exception>>(clo1);
            }
        }

        /// <summary>
        /// Observer for the retry progress stream on an initial request. Each Error result emitted
        /// moves the session to Requesting with that exception, so a caller watching authSession
        /// sees why the first login is still pending.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
        [SpecialName]
        [CompilationMapping(SourceConstructFlags.Closure)]
        internal sealed class SessionFailureReporter
        {
            [DebuggerNonUserCode]
            internal SessionFailureReporter(AuthSession @this)
            {
                this.@this = @this;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public AuthSession @this;

            internal void Invoke(Result<AuthSessionDetails, Exception> _arg7)
            {
                // Ok results, including Ok with a status-error payload, are ignored here;
                // EstablishedSessionHandler publishes those.
                if (_arg7 is Result<AuthSessionDetails, Exception>.Error)
                {
                    Result<AuthSessionDetails, Exception>.Error a =
                        (Result<AuthSessionDetails, Exception>.Error)_arg7;
                    Exception b = a.Item;
                    // Requesting, not Active: the session is still waiting for a first successful
                    // answer, and the exception is attached for display or diagnostics.
                    this.@this.authSession.Set(
                        SessionStatus<AuthSessionStatus>.NewRequesting(
                            FSharpOption<Exception>.Some(b)
                        )
                    );
                    return;
                }
            }
        }

        [Serializable]
        [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
        [SpecialName]
        [CompilationMapping(SourceConstructFlags.Closure)]
        internal sealed class EmptyDisposable : IDisposable
        {
            void IDisposable.Dispose()
            {
            }
        }

        /// <summary>
        /// Body of the Using block in RetryingSessionDetails. The disposable is ignored; it exists
        /// only so that the subscription is disposed when getSessionDetails finishes.
        /// </summary>
        [Serializable]
        internal sealed class SessionDetailsUsing : FSharpFunc<IDisposable, FSharpAsync<AuthSessionDetails>>
        {
            [DebuggerNonUserCode]
            internal SessionDetailsUsing(AuthSession @this, FSharpAsync<Result<AuthSessionDetails, Exception>> auth)
            {
                this.@this = @this;
                this.auth = auth;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public AuthSession @this;

            public FSharpAsync<Result<AuthSessionDetails, Exception>> auth;

            public override FSharpAsync<AuthSessionDetails> Invoke(IDisposable _arg8)
            {
                return this.@this.getSessionDetails<Exception>(auth);
            }
        }

        /// <summary>
        /// Runs the retried auth-data fetch and converts its final Result into session details
        /// through getSessionDetails. initialRequest selects both the option passed to the retry
        /// helper and whether failed attempts are reported to authSession while retrying continues.
        /// </summary>
        [Serializable]
        internal sealed class RetryingSessionDetails : FSharpFunc<Unit, FSharpAsync<AuthSessionDetails>>
        {
            [DebuggerNonUserCode]
            internal RetryingSessionDetails(AuthSession @this, FSharpFunc<Unit, FSharpAsync<Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception>>> getAuthDataFn, bool initialRequest)
            {
                this.@this = @this;
                this.getAuthDataFn = getAuthDataFn;
                this.initialRequest = initialRequest;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public AuthSession @this;

            public FSharpFunc<Unit, FSharpAsync<Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception>>> getAuthDataFn;

            public bool initialRequest;

            public override FSharpAsync<AuthSessionDetails> Invoke(Unit unitVar)
            {
                FSharpOption<int> f;
                // The option passed to retryResultWithBackoffProgress is None for an initial
                // request and Some(6) otherwise.
                if (initialRequest)
                {
                    f = null;
                }
                else
                {
                    f = FSharpOption<int>.Some(6);
                }

                FSharpOption<int> a = f;
                // A new counter per invocation, so the try numbers in the trace log restart at 1
                // for every relogin.
                FSharpRef<int> b = new FSharpRef<int>(0);
                // The retry helper returns both the retried async and an observable of per-attempt
                // results; the observable is consumed only on the initial path.
                Tuple<FSharpAsync<Result<AuthSessionDetails, Exception>>, IObservable<Result<AuthSessionDetails, Exception>>> c =
                    AsyncRetry.retryResultWithBackoffProgress<AuthSessionDetails, Exception>(a,
                        ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Result<AuthSessionDetails, Exception>>(new AuthDataRetryAttempt(this.@this, getAuthDataFn, b)));
                IObservable<Result<AuthSessionDetails, Exception>> d = c.Item2;
                FSharpAsync<Result<AuthSessionDetails, Exception>> e = c.Item1;
                FSharpAsyncBuilder g = ExtraTopLevelOperators.DefaultAsyncBuilder;
                IDisposable h;
                // Subscribing before the retried async runs means the failures of the first
                // attempts are also reported.
                if (initialRequest)
                {
                    h = ObservableExtensions.Subscribe<Result<AuthSessionDetails, Exception>>(d,
                        new Action<Result<AuthSessionDetails, Exception>>(new SessionFailureReporter(this.@this).Invoke));
                }
                else
                {
                    h = new EmptyDisposable();
                }

                // Using disposes h when getSessionDetails completes, whether it succeeds, fails or
                // is cancelled, so the progress subscription does not outlive this run.
                return g.Using<IDisposable, AuthSessionDetails>(h, new SessionDetailsUsing(this.@this, e));
            }
        }

        /// <summary>
        /// Continuation that ignores the unit from the status step and yields the delayed retrying
        /// fetch.
        /// </summary>
        [Serializable]
        internal sealed class SessionDetailsContinuation : FSharpFunc<Unit, FSharpAsync<AuthSessionDetails>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<AuthSessionDetails> computation2;

            [DebuggerNonUserCode]
            internal SessionDetailsContinuation(FSharpAsync<AuthSessionDetails> computation2)
            {
                this.computation2 = computation2;
            }

            public override FSharpAsync<AuthSessionDetails> Invoke(Unit unitVar0)
            {
                return computation2;
            }
        }

        /// <summary>
        /// Runs the optional status reset first, then the retrying fetch, so the session shows
        /// Requesting before any attempt starts.
        /// </summary>
        [Serializable]
        internal sealed class SessionDetailsSequencedStep : FSharpFunc<AsyncActivation<AuthSessionDetails>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation1;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Unit, FSharpAsync<AuthSessionDetails>> part2;

            [DebuggerNonUserCode]
            internal SessionDetailsSequencedStep(FSharpAsync<Unit> computation1, FSharpFunc<Unit, FSharpAsync<AuthSessionDetails>> part2)
            {
                this.computation1 = computation1;
                this.part2 = part2;
            }

            public override AsyncReturn Invoke(AsyncActivation<AuthSessionDetails> ctxt)
            {
                return AsyncPrimitives.Bind<AuthSessionDetails, Unit>(ctxt, computation1, part2);
            }
        }

        /// <summary>
        /// Starts or restarts an auth session. Whether relogin details were saved decides the
        /// initial-request flag. Without saved details, the session is reset to Requesting and
        /// failures are reported while retrying; with saved details, the published status stays as
        /// it is until a result arrives.
        /// </summary>
        [Serializable]
        internal sealed class RelogSessionStarter : FSharpFunc<Unit, FSharpAsync<AuthSessionDetails>>
        {
            [DebuggerNonUserCode]
            internal RelogSessionStarter(AuthSession @this, FSharpFunc<Unit, FSharpAsync<Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception>>> getAuthDataFn)
            {
                this.@this = @this;
                this.getAuthDataFn = getAuthDataFn;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public AuthSession @this;

            public FSharpFunc<Unit, FSharpAsync<Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception>>> getAuthDataFn;

            public override FSharpAsync<AuthSessionDetails> Invoke(Unit unitVar)
            {
                // This message is logged on both paths, including when no saved token exists yet.
                this.@this.log.Info<string>("Starting new AUTH session from token...");
                // Read once here; the flag is passed on to RetryingSessionDetails, even if the ref
                // changes while the retries run.
                bool a = this.@this.authDetailsForRelogin.contents == null;
                FSharpAsync<Unit> e;
                if (a)
                {
                    // Requesting with no exception marks a first login as pending before any
                    // attempt has failed.
                    this.@this.authSession.Set(SessionStatus<AuthSessionStatus>.NewRequesting(null));
                    e = ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
                }
                else
                {
                    e = ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
                }

                FSharpAsync<Unit> b = e;
                // Delayed so that the retry helper is set up only after the status step has run.
                FSharpAsync<AuthSessionDetails> c = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<AuthSessionDetails>(new RetryingSessionDetails(this.@this, getAuthDataFn, a));
                FSharpFunc<Unit, FSharpAsync<AuthSessionDetails>> d = new SessionDetailsContinuation(c);
                FSharpFunc<AsyncActivation<AuthSessionDetails>, AsyncReturn> clo1 = new SessionDetailsSequencedStep(b, d);
                return AsyncPrimitives.MakeAsync<AuthSessionDetails>(clo1);
            }
        }

        /// <summary>
        /// Projects the strong-dialect setting out of a Settings value.
        /// </summary>
        [Serializable]
        internal sealed class DialectStrongSelector : FSharpFunc<Elvera.Auth.Data.Settings, FSharpOption<string>>
        {
            [DebuggerNonUserCode]
            internal DialectStrongSelector()
            {
            }

            public override FSharpOption<string> Invoke(Elvera.Auth.Data.Settings x)
            {
                return x.DialectStrong;
            }
        }

        /// <summary>
        /// Lifts the strong-dialect projection over an optional Settings: None stays None, and Some
        /// s yields s.DialectStrong, which may itself be None.
        /// </summary>
        [Serializable]
        internal sealed class DialectStrongOptionBinder : FSharpFunc<FSharpOption<Elvera.Auth.Data.Settings>, FSharpOption<string>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Elvera.Auth.Data.Settings, FSharpOption<string>> binder;

            [DebuggerNonUserCode]
            internal DialectStrongOptionBinder(FSharpFunc<Elvera.Auth.Data.Settings, FSharpOption<string>> binder)
            {
                this.binder = binder;
            }

            public override FSharpOption<string> Invoke(FSharpOption<Elvera.Auth.Data.Settings> option)
            {
                return OptionModule.Bind<Elvera.Auth.Data.Settings, string>(binder, option);
            }
        }

        /// <summary>
        /// Projects the weak-dialect setting out of a Settings value.
        /// </summary>
        [Serializable]
        internal sealed class DialectWeakSelector : FSharpFunc<Elvera.Auth.Data.Settings, FSharpOption<string>>
        {
            [DebuggerNonUserCode]
            internal DialectWeakSelector()
            {
            }

            public override FSharpOption<string> Invoke(Elvera.Auth.Data.Settings x)
            {
                return x.DialectWeak;
            }
        }

        /// <summary>
        /// Lifts the weak-dialect projection over an optional Settings, with the same None handling
        /// as the strong-dialect binder.
        /// </summary>
        [Serializable]
        internal sealed class DialectWeakOptionBinder : FSharpFunc<FSharpOption<Elvera.Auth.Data.Settings>, FSharpOption<string>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Elvera.Auth.Data.Settings, FSharpOption<string>> binder;

            [DebuggerNonUserCode]
            internal DialectWeakOptionBinder(FSharpFunc<Elvera.Auth.Data.Settings, FSharpOption<string>> binder)
            {
                this.binder = binder;
            }

            public override FSharpOption<string> Invoke(FSharpOption<Elvera.Auth.Data.Settings> option)
            {
                return OptionModule.Bind<Elvera.Auth.Data.Settings, string>(binder, option);
            }
        }

        /// <summary>
        /// Completes a unit async; null is how F# represents the unit value.
        /// </summary>
        [Serializable]
        internal sealed class CompletedUnitReturn : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerNonUserCode]
            internal CompletedUnitReturn()
            {
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return ctxt.OnSuccess(null);
            }
        }

        /// <summary>
        /// Return step used by SessionResultHandler for its BadSession branch; it completes with
        /// the stored Result, whatever its case.
        /// </summary>
        [Serializable]
        internal sealed class ResultOkReturn<b> : FSharpFunc<AsyncActivation<Result<b, string>>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Result<b, string> value;

            [DebuggerNonUserCode]
            internal ResultOkReturn(Result<b, string> value)
            {
                this.value = value;
            }

            public override AsyncReturn Invoke(AsyncActivation<Result<b, string>> ctxt)
            {
                return ctxt.OnSuccess(value);
            }
        }

        /// <summary>
        /// Return step used by SessionResultHandler for the SessionOk branch.
        /// </summary>
        [Serializable]
        internal sealed class ResultValueReturn<b> : FSharpFunc<AsyncActivation<Result<b, string>>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Result<b, string> value;

            [DebuggerNonUserCode]
            internal ResultValueReturn(Result<b, string> value)
            {
                this.value = value;
            }

            public override AsyncReturn Invoke(AsyncActivation<Result<b, string>> ctxt)
            {
                return ctxt.OnSuccess(value);
            }
        }

        /// <summary>
        /// Interprets the outcome of the caller's computation. BadSession marks the current token
        /// invalid and yields an Error, so the retry wrapper in RetryWithBackoff sees a failed
        /// attempt. SessionOk unwraps the value into Ok.
        /// </summary>
        [Serializable]
        internal sealed class SessionResultHandler<b, c> : FSharpFunc<SessionResult<b, c>, FSharpAsync<Result<b, string>>>
        {
            [DebuggerNonUserCode]
            internal SessionResultHandler(AuthSession @this)
            {
                this.@this = @this;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public AuthSession @this;

            public override FSharpAsync<Result<b, string>> Invoke(SessionResult<b, c> _arg11)
            {
                Result<b, string> a;
                if (_arg11 is SessionResult<b, c>.BadSession)
                {
                    // invalidateToken runs before the Error is produced, so the next attempt,
                    // which reads currentToken afresh, runs after the invalidation.
                    this.@this.invalidateToken();
                    a = Result<b, string>.NewError("Bad capi session");
                    FSharpFunc<AsyncActivation<Result<b, string>>, AsyncReturn> clo1 = new ResultOkReturn<b>(a);
                    return AsyncPrimitives.MakeAsync<Result<b, string>>(clo1);
                }

                SessionResult<b, c>.SessionOk d =
                    (SessionResult<b, c>.SessionOk)_arg11;
                b e = d.item;
                a = Result<b, string>.NewOk(e);
                FSharpFunc<AsyncActivation<Result<b, string>>, AsyncReturn> clo2 = new ResultValueReturn<b>(a);
                return AsyncPrimitives.MakeAsync<Result<b, string>>(clo2);
            }
        }

        /// <summary>
        /// Runs the caller's computation and passes its SessionResult to SessionResultHandler.
        /// </summary>
        [Serializable]
        internal sealed class SessionResultBinder<b, c> : FSharpFunc<AsyncActivation<Result<b, string>>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<SessionResult<b, c>> computation;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<SessionResult<b, c>, FSharpAsync<Result<b, string>>> binder;

            [DebuggerNonUserCode]
            internal SessionResultBinder(FSharpAsync<SessionResult<b, c>> computation, FSharpFunc<SessionResult<b, c>, FSharpAsync<Result<b, string>>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<Result<b, string>> ctxt)
            {
                return AsyncPrimitives.Bind<Result<b, string>, SessionResult<b, c>>(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// Runs the caller's computation with user data whose Settings have been merged with the
        /// freshly fetched user props. Every other AuthUserData field is copied positionally from
        /// the session's user data.
        /// </summary>
        [Serializable]
        internal sealed class UserPropsResolver<b, c> : FSharpFunc<FSharpOption<Elvera.Auth.Data.Settings>, FSharpAsync<Result<b, string>>>
        {
            [DebuggerNonUserCode]
            internal UserPropsResolver(AuthSession @this, FSharpFunc<Tuple<AuthDetails, AuthUserData, DapiUserData>, FSharpAsync<SessionResult<b, c>>> comp, AuthUserData userData, DapiUserData dapiUserData, AuthDetails authDetails)
            {
                this.@this = @this;
                this.comp = comp;
                this.userData = userData;
                this.dapiUserData = dapiUserData;
                this.authDetails = authDetails;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public AuthSession @this;

            public FSharpFunc<Tuple<AuthDetails, AuthUserData, DapiUserData>, FSharpAsync<SessionResult<b, c>>> comp;

            public AuthUserData userData;

            public DapiUserData dapiUserData;

            public AuthDetails authDetails;

            public override FSharpAsync<Result<b, string>> Invoke(FSharpOption<Elvera.Auth.Data.Settings> _arg10)
            {
                // Copy with only Settings replaced. The arguments follow the constructor order, so
                // adding or reordering a field of AuthUserData requires updating this list.
                AuthUserData a = new AuthUserData(
                    userData.Id,
                    userData.Anonymous,
                    userData.UserType,
                    userData.IsConfirmed,
                    userData.IsDisabled,
                    userData.IsFreemium,
                    userData.IsTrial,
                    userData.Email,
                    userData.LoginType,
                    userData.AuthToken,
                    userData.CsrfToken,
                    userData.TDIToken,
                    userData.HasFreemiumGroup,
                    userData.HasFreebieGroup,
                    userData.HasClaimedGroup,
                    this.@this.mergeSettings(_arg10, userData.Settings),
                    userData.InstitutionInfo,
                    userData.EditorFeatures
                );

                // The session's AuthUserData is not modified. The merged copy exists only for this
                // computation.
                FSharpAsync<SessionResult<b, c>>
                    computation = this.comp.Invoke(new Tuple<AuthDetails, AuthUserData, DapiUserData>(authDetails, a, dapiUserData));

                FSharpFunc<SessionResult<b, c>, FSharpAsync<Result<b, string>>>
                    clo1 = new SessionResultHandler<b, c>(this.@this);
                var clo2 = new SessionResultBinder<b, c>(computation, clo1);

                return AsyncPrimitives.MakeAsync<Result<b, string>>(clo2);
            }
        }

        /// <summary>
        /// Runs the user-props fetch and passes the optional settings to UserPropsResolver.
        /// </summary>
        [Serializable]
        internal sealed class UserPropsBinder<b> : FSharpFunc<AsyncActivation<Result<b, string>>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<FSharpOption<Elvera.Auth.Data.Settings>> computation;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<FSharpOption<Elvera.Auth.Data.Settings>, FSharpAsync<Result<b, string>>> binder;

            [DebuggerNonUserCode]
            internal UserPropsBinder(FSharpAsync<FSharpOption<Elvera.Auth.Data.Settings>> computation, FSharpFunc<FSharpOption<Elvera.Auth.Data.Settings>, FSharpAsync<Result<b, string>>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<Result<b, string>> ctxt)
            {
                return AsyncPrimitives.Bind<Result<b, string>, FSharpOption<Elvera.Auth.Data.Settings>>(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// Return step for the network-error branch of SessionDetailsHandler.
        /// </summary>
        [Serializable]
        internal sealed class ResultErrorReturn<b> : FSharpFunc<AsyncActivation<Result<b, string>>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Result<b, string> value;

            [DebuggerNonUserCode]
            internal ResultErrorReturn(Result<b, string> value)
            {
                this.value = value;
            }

            public override AsyncReturn Invoke(AsyncActivation<Result<b, string>> ctxt)
            {
                return ctxt.OnSuccess(value);
            }
        }

        /// <summary>
        /// Adapts the second stage of the curried "code, message" formatter back into a plain
        /// string function.
        /// </summary>
        [Serializable]
        internal sealed class FormattedStringFunc : FSharpFunc<string, string>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<string, string> formatter;

            [DebuggerNonUserCode]
            internal FormattedStringFunc(FSharpFunc<string, string> formatter)
            {
                this.formatter = formatter;
            }

            public override string Invoke(string arg20)
            {
                return formatter.Invoke(arg20);
            }
        }

        /// <summary>
        /// Feeds the error code to the formatter and wraps the resulting message function, so
        /// InvokeFast can apply both arguments at once.
        /// </summary>
        [Serializable]
        internal sealed class FormatStringCurried : FSharpFunc<int, FSharpFunc<string, string>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<int, FSharpFunc<string, string>> formatter;

            [DebuggerNonUserCode]
            internal FormatStringCurried(FSharpFunc<int, FSharpFunc<string, string>> formatter)
            {
                this.formatter = formatter;
            }

            public override FSharpFunc<string, string> Invoke(int arg10)
            {
                FSharpFunc<string, string> a = formatter.Invoke(arg10);
                return new FormattedStringFunc(a);
            }
        }

        /// <summary>
        /// Return step for the other-error branch of SessionDetailsHandler.
        /// </summary>
        [Serializable]
        internal sealed class ResultValueReturnAlt<b> : FSharpFunc<AsyncActivation<Result<b, string>>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Result<b, string> value;

            [DebuggerNonUserCode]
            internal ResultValueReturnAlt(Result<b, string> value)
            {
                this.value = value;
            }

            public override AsyncReturn Invoke(AsyncActivation<Result<b, string>> ctxt)
            {
                return ctxt.OnSuccess(value);
            }
        }

        /// <summary>
        /// Return step for the remaining status-error branch of SessionDetailsHandler.
        /// </summary>
        [Serializable]
        internal sealed class ResultErrorReturnAlt<b> : FSharpFunc<AsyncActivation<Result<b, string>>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Result<b, string> value;

            [DebuggerNonUserCode]
            internal ResultErrorReturnAlt(Result<b, string> value)
            {
                this.value = value;
            }

            public override AsyncReturn Invoke(AsyncActivation<Result<b, string>> ctxt)
            {
                return ctxt.OnSuccess(value);
            }
        }

        /// <summary>
        /// Turns the current session details into either an Error string that the retry wrapper
        /// treats as a failed attempt, or the result of the caller's computation. Both error cases
        /// invalidate the token first. Only an established session fetches user props and runs the
        /// computation.
        /// </summary>
        [Serializable]
        internal sealed class SessionDetailsHandler<b, c> : FSharpFunc<AuthSessionDetails, FSharpAsync<Result<b, string>>>
        {
            [DebuggerNonUserCode]
            internal SessionDetailsHandler(AuthSession @this, FSharpFunc<Tuple<AuthDetails, AuthUserData, DapiUserData>, FSharpAsync<SessionResult<b, c>>> comp)
            {
                this.@this = @this;
                this.comp = comp;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public AuthSession @this;

            public FSharpFunc<Tuple<AuthDetails, AuthUserData, DapiUserData>, FSharpAsync<SessionResult<b, c>>> comp;

            public override FSharpAsync<Result<b, string>> Invoke(AuthSessionDetails _arg9)
            {
                AuthSessionDetails a = _arg9;
                Result<b, string> j;
                // A network error gives a fixed message and no further detail.
                if (a is AuthSessionDetails._AuthSessionNetError)
                {
                    this.@this.invalidateToken();
                    j = Result<b, string>.NewError("Auth session network error");
                    FSharpFunc<AsyncActivation<Result<b, string>>, AsyncReturn> clo1 = new ResultErrorReturn<b>(j);
                    return AsyncPrimitives.MakeAsync<Result<b, string>>(clo1);
                }

                if (a is AuthSessionDetails.AuthSessionStatusError)
                {
                    AuthSessionDetails.AuthSessionStatusError l = (AuthSessionDetails.AuthSessionStatusError)_arg9;
                    AuthStatusError m = l.item;
                    this.@this.invalidateToken();
                    // AuthOtherError carries a numeric code (Item1) and a message (Item2), which
                    // are both placed in the error text.
                    if (m is AuthStatusError.AuthOtherError)
                    {
                        AuthStatusError.AuthOtherError n = (AuthStatusError.AuthOtherError)m;
                        string o = n.Item2;
                        int r = n.Item1;
                        FSharpFunc<int, FSharpFunc<string, string>> s = PrintfModule.PrintFormatToStringThen<FSharpFunc<int, FSharpFunc<string, string>>>(
                            new PrintfFormat<FSharpFunc<int, FSharpFunc<string, string>>, Unit, string, string, Tuple<int, string>>(
                                "Auth Other error, code: %d, message: %s"
                            )
                        );

                        // For example, code 7 with message "timeout" becomes "Auth Other error,
                        // code: 7, message: timeout".
                        j = Result<b, string>.NewError(FSharpFunc<int, string>.InvokeFast<string>(new FormatStringCurried(s), r, o));
                        FSharpFunc<AsyncActivation<Result<b, string>>, AsyncReturn> clo2 = new ResultValueReturnAlt<b>(j);
                        return AsyncPrimitives.MakeAsync<Result<b, string>>(clo2);
                    }

                    // Every other status error is rendered with %A, so the text shows the case
                    // name and its fields.
                    j = Result<b, string>.NewError(
                        PrintfModule.PrintFormatToStringThen<FSharpFunc<AuthStatusError, string>>(
                            new PrintfFormat<FSharpFunc<AuthStatusError, string>, Unit, string, string, AuthStatusError>(
                                "Not logged in: %A"
                            )
                        ).Invoke(m)
                    );

                    FSharpFunc<AsyncActivation<Result<b, string>>, AsyncReturn> clo3 = new ResultErrorReturnAlt<b>(j);
                    return AsyncPrimitives.MakeAsync<Result<b, string>>(clo3);
                }

                // Only AuthDetails, AuthUserData and DapiUserData are used; the subscription part
                // of the established case is not passed to the computation.
                AuthSessionDetails.AuthSessionStatusEstablished d = (AuthSessionDetails.AuthSessionStatusEstablished)_arg9;
                AuthUserData e = d.item2;
                DapiUserData f = d.item3;
                AuthDetails g = d.item1;
                // Props are fetched on every call, not cached, so each computation sees the
                // current server-side props merged in.
                FSharpAsync<FSharpOption<Elvera.Auth.Data.Settings>> h = this.@this.dapiApi.GetUserProps(g);
                FSharpFunc<FSharpOption<Elvera.Auth.Data.Settings>, FSharpAsync<Result<b, string>>> i = new UserPropsResolver<b, c>(this.@this, comp, e, f, g);
                return AsyncPrimitives.MakeAsync<Result<b, string>>(new UserPropsBinder<b>(h, i));
            }
        }

        /// <summary>
        /// Awaits the current session details and passes them to SessionDetailsHandler.
        /// </summary>
        [Serializable]
        internal sealed class SessionDetailsBinder<b> : FSharpFunc<AsyncActivation<Result<b, string>>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<AuthSessionDetails> computation;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<AuthSessionDetails, FSharpAsync<Result<b, string>>> binder;

            [DebuggerNonUserCode]
            internal SessionDetailsBinder(FSharpAsync<AuthSessionDetails> computation, FSharpFunc<AuthSessionDetails, FSharpAsync<Result<b, string>>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<Result<b, string>> ctxt)
            {
                return AsyncPrimitives.Bind<Result<b, string>, AuthSessionDetails>(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// One retryable attempt for ExecuteInAuthContext. currentToken.Value is read each time the
        /// delayed attempt starts, not once, so an attempt that follows invalidateToken reads the
        /// value again.
        /// </summary>
        [Serializable]
        internal sealed class CurrentTokenRetry<b, c> : FSharpFunc<Unit, FSharpAsync<Result<b, string>>>
        {
            [DebuggerNonUserCode]
            internal CurrentTokenRetry(AuthSession @this, FSharpFunc<Tuple<AuthDetails, AuthUserData, DapiUserData>, FSharpAsync<SessionResult<b, c>>> comp)
            {
                this.@this = @this;
                this.comp = comp;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public AuthSession @this;

            public FSharpFunc<Tuple<AuthDetails, AuthUserData, DapiUserData>, FSharpAsync<SessionResult<b, c>>> comp;

            public override FSharpAsync<Result<b, string>> Invoke(Unit unitVar)
            {
                FSharpAsync<AuthSessionDetails> a = this.@this.currentToken.Value;
                FSharpFunc<AuthSessionDetails, FSharpAsync<Result<b, string>>> d = new SessionDetailsHandler<b, c>(this.@this, comp);
                return AsyncPrimitives.MakeAsync<Result<b, string>>(new SessionDetailsBinder<b>(a, d));
            }
        }

        /// <summary>
        /// Return step completing a computation with a plain value.
        /// </summary>
        [Serializable]
        internal sealed class ValueReturn<b> : FSharpFunc<AsyncActivation<b>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public b value;

            [DebuggerNonUserCode]
            internal ValueReturn(b value)
            {
                this.value = value;
            }

            public override AsyncReturn Invoke(AsyncActivation<b> ctxt)
            {
                return ctxt.OnSuccess(value);
            }
        }

        /// <summary>
        /// Return step used by ResultUnwrapper for the Ok case.
        /// </summary>
        [Serializable]
        internal sealed class ValueSuccessReturn<b> : FSharpFunc<AsyncActivation<b>, AsyncReturn>
        {
            public b item;

            [DebuggerNonUserCode]
            internal ValueSuccessReturn(b item)
            {
                this.item = item;
            }

            public override AsyncReturn Invoke(AsyncActivation<b> ctxt)
            {
                return ctxt.OnSuccess(item);
            }
        }

        /// <summary>
        /// Final step of RetryWithBackoff: the Error left after retrying is logged at debug level
        /// and thrown as an Exception carrying that text, and Ok yields its value.
        /// </summary>
        [Serializable]
        internal sealed class ResultUnwrapper<b> : FSharpFunc<Result<b, string>, FSharpAsync<b>>
        {
            [DebuggerNonUserCode]
            internal ResultUnwrapper(AuthSession @this)
            {
                this.@this = @this;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public AuthSession @this;

            public override FSharpAsync<b> Invoke(Result<b, string> _arg12)
            {
                Result<b, string>.Error a;
                string c;
                if (_arg12 is Result<b, string>.Error)
                {
                    a = (Result<b, string>.Error)_arg12;
                    c = a.Item;
                    this.@this.log.Debug<string>("ExecuteIn error: {0}", c);
                    // The throw happens inside the async continuation, so it reaches the awaiting
                    // caller as a failed async with the error text as its message.
                    throw new Exception(c);
                }

                b d;
                Result<b, string>.Ok e = (Result<b, string>.Ok)_arg12;
                d = e.Item;
                return AsyncPrimitives.MakeAsync<b>(new ValueSuccessReturn<b>(d));
            }
        }

        /// <summary>
        /// Awaits the retried Result and passes it to ResultUnwrapper.
        /// </summary>
        [Serializable]
        internal sealed class ResultBindStep<b> : FSharpFunc<AsyncActivation<b>, AsyncReturn>
        {
            public FSharpAsync<Result<b, string>> asyncResult;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Result<b, string>, FSharpAsync<b>> binder;

            [DebuggerNonUserCode]
            internal ResultBindStep(FSharpAsync<Result<b, string>> asyncResult, FSharpFunc<Result<b, string>, FSharpAsync<b>> binder)
            {
                this.asyncResult = asyncResult;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<b> ctxt)
            {
                return AsyncPrimitives.Bind<b, Result<b, string>>(ctxt, asyncResult, binder);
            }
        }

        /// <summary>
        /// Retries CurrentTokenRetry through retryResultWithBackoffProgress, with Some(3) as the
        /// option, then unwraps the final Result, throwing on Error.
        /// </summary>
        [Serializable]
        internal sealed class RetryWithBackoff<b, c> : FSharpFunc<Unit, FSharpAsync<b>>
        {
            [DebuggerNonUserCode]
            internal RetryWithBackoff(AuthSession @this, FSharpFunc<Tuple<AuthDetails, AuthUserData, DapiUserData>, FSharpAsync<SessionResult<b, c>>> comp)
            {
                this.@this = @this;
                this.comp = comp;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public AuthSession @this;

            public FSharpFunc<Tuple<AuthDetails, AuthUserData, DapiUserData>, FSharpAsync<SessionResult<b, c>>> comp;

            public override FSharpAsync<b> Invoke(Unit unitVar)
            {
                Tuple<FSharpAsync<Result<b, string>>, IObservable<Result<b, string>>> a =
                    AsyncRetry.retryResultWithBackoffProgress<b, string>(FSharpOption<int>.Some(3),
                        ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Result<b, string>>(new CurrentTokenRetry<b, c>(this.@this, comp)));
                // Only the retried async is used; the progress observable (Item2) is not
                // subscribed.
                FSharpAsync<Result<b, string>> d = a.Item1;
                FSharpFunc<Result<b, string>, FSharpAsync<b>> e = new ResultUnwrapper<b>(this.@this);
                return AsyncPrimitives.MakeAsync<b>(new ResultBindStep<b>(d, e));
            }
        }

        /// <summary>
        /// Continuation yielding the delayed retry once the leading unit step completes.
        /// </summary>
        [Serializable]
        internal sealed class DelayedComputation<b> : FSharpFunc<Unit, FSharpAsync<b>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<b> computation2;

            [DebuggerNonUserCode]
            internal DelayedComputation(FSharpAsync<b> computation2)
            {
                this.computation2 = computation2;
            }

            public override FSharpAsync<b> Invoke(Unit unitVar0)
            {
                return computation2;
            }
        }

        /// <summary>
        /// Runs a unit step, then the main computation.
        /// </summary>
        [Serializable]
        internal sealed class SequencedComputation<b> : FSharpFunc<AsyncActivation<b>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation1;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Unit, FSharpAsync<b>> part2;

            [DebuggerNonUserCode]
            internal SequencedComputation(FSharpAsync<Unit> computation1, FSharpFunc<Unit, FSharpAsync<b>> part2)
            {
                this.computation1 = computation1;
                this.part2 = part2;
            }

            public override AsyncReturn Invoke(AsyncActivation<b> ctxt)
            {
                return AsyncPrimitives.Bind<b, Unit>(ctxt, computation1, part2);
            }
        }

        /// <summary>
        /// Entry step that runs a caller computation in the auth context and throws when it
        /// ultimately fails. The computation receives AuthDetails, merged AuthUserData and
        /// DapiUserData, and a failure is either a bad-session answer or a session that never
        /// becomes established.
        /// </summary>
        [Serializable]
        internal sealed class ExecuteInAuthContext<b, c> : FSharpFunc<Unit, FSharpAsync<b>>
        {
            [DebuggerNonUserCode]
            internal ExecuteInAuthContext(AuthSession @this, FSharpFunc<Tuple<AuthDetails, AuthUserData, DapiUserData>, FSharpAsync<SessionResult<b, c>>> comp)
            {
                this.@this = @this;
                this.comp = comp;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public AuthSession @this;

            public FSharpFunc<Tuple<AuthDetails, AuthUserData, DapiUserData>, FSharpAsync<SessionResult<b, c>>> comp;

            public override FSharpAsync<b> Invoke(Unit unitVar)
            {
                // Checked when Invoke runs, before any retry is set up; a disposed session fails
                // at once with this exception and no call is made.
                if (this.@this.isDisposed)
                {
                    throw new Exception("Auth session is disposed!");
                }

                // A completed unit step placed before the retry; it adds no work.
                FSharpAsync<Unit> a = ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
                FSharpAsync<b> d = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<b>(new RetryWithBackoff<b, c>(this.@this, comp));
                FSharpFunc<Unit, FSharpAsync<b>> e = new DelayedComputation<b>(d);
                return AsyncPrimitives.MakeAsync<b>(new SequencedComputation<b>(a, e));
            }
        }

        /// <summary>
        /// Return step completing ResultWrapOk with Ok(value).
        /// </summary>
        [Serializable]
        internal sealed class ResultSuccessValue<b> : FSharpFunc<AsyncActivation<Result<b, string>>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Result<b, string> value;

            [DebuggerNonUserCode]
            internal ResultSuccessValue(Result<b, string> value)
            {
                this.value = value;
            }

            public override AsyncReturn Invoke(AsyncActivation<Result<b, string>> ctxt)
            {
                return ctxt.OnSuccess(value);
            }
        }

        /// <summary>
        /// Wraps the plain value of the caller's function in Ok, so that it matches the Result type
        /// that the retry helper expects.
        /// </summary>
        [Serializable]
        internal sealed class ResultWrapOk<b> : FSharpFunc<b, FSharpAsync<Result<b, string>>>
        {
            [DebuggerNonUserCode]
            internal ResultWrapOk()
            {
            }

            public override FSharpAsync<Result<b, string>> Invoke(b _arg14)
            {
                Result<b, string> a = Result<b, string>.NewOk(_arg14);
                return AsyncPrimitives.MakeAsync<Result<b, string>>(new ResultSuccessValue<b>(a));
            }
        }

        /// <summary>
        /// Awaits the caller's function and passes its value to ResultWrapOk. An exception thrown
        /// by the function propagates rather than becoming an Error result.
        /// </summary>
        [Serializable]
        internal sealed class ResultBindStep2<b> : FSharpFunc<AsyncActivation<Result<b, string>>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<b> computation;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<b, FSharpAsync<Result<b, string>>> binder;

            [DebuggerNonUserCode]
            internal ResultBindStep2(FSharpAsync<b> computation, FSharpFunc<b, FSharpAsync<Result<b, string>>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<Result<b, string>> ctxt)
            {
                return AsyncPrimitives.Bind<Result<b, string>, b>(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// Return step for the network-error branch of SessionDetailsMapper.
        /// </summary>
        [Serializable]
        internal sealed class ResultErrorValue<b> : FSharpFunc<AsyncActivation<Result<b, string>>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Result<b, string> value;

            [DebuggerNonUserCode]
            internal ResultErrorValue(Result<b, string> value)
            {
                this.value = value;
            }

            public override AsyncReturn Invoke(AsyncActivation<Result<b, string>> ctxt)
            {
                return ctxt.OnSuccess(value);
            }
        }

        /// <summary>
        /// Second-stage adapter of the curried "code, message" formatter used by
        /// SessionDetailsMapper.
        /// </summary>
        [Serializable]
        internal sealed class FormattedStringFuncAlt : FSharpFunc<string, string>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<string, string> formatter;

            [DebuggerNonUserCode]
            internal FormattedStringFuncAlt(FSharpFunc<string, string> formatter)
            {
                this.formatter = formatter;
            }

            public override string Invoke(string arg20)
            {
                return formatter.Invoke(arg20);
            }
        }

        /// <summary>
        /// Feeds the error code to the formatter and wraps the message stage, as
        /// FormatStringCurried does for SessionDetailsHandler.
        /// </summary>
        [Serializable]
        internal sealed class FormatStringCurriedAlt : FSharpFunc<int, FSharpFunc<string, string>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<int, FSharpFunc<string, string>> formatter;

            [DebuggerNonUserCode]
            internal FormatStringCurriedAlt(FSharpFunc<int, FSharpFunc<string, string>> formatter)
            {
                this.formatter = formatter;
            }

            public override FSharpFunc<string, string> Invoke(int arg10)
            {
                FSharpFunc<string, string> a = formatter.Invoke(arg10);
                return new FormattedStringFuncAlt(a);
            }
        }

        /// <summary>
        /// Return step for the other-error branch of SessionDetailsMapper.
        /// </summary>
        [Serializable]
        internal sealed class ResultErrorValueAlt<b> : FSharpFunc<AsyncActivation<Result<b, string>>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Result<b, string> value;

            [DebuggerNonUserCode]
            internal ResultErrorValueAlt(Result<b, string> value)
            {
                this.value = value;
            }

            public override AsyncReturn Invoke(AsyncActivation<Result<b, string>> ctxt)
            {
                return ctxt.OnSuccess(value);
            }
        }

        /// <summary>
        /// Return step for the remaining status-error branch of SessionDetailsMapper.
        /// </summary>
        [Serializable]
        internal sealed class ResultErrorValueAlt2<b> : FSharpFunc<AsyncActivation<Result<b, string>>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Result<b, string> value;

            [DebuggerNonUserCode]
            internal ResultErrorValueAlt2(Result<b, string> value)
            {
                this.value = value;
            }

            public override AsyncReturn Invoke(AsyncActivation<Result<b, string>> ctxt)
            {
                return ctxt.OnSuccess(value);
            }
        }

        /// <summary>
        /// Variant of SessionDetailsHandler for functions that need only AuthDetails. The error
        /// cases are the same (token invalidated, Error text produced), but an established session
        /// calls fn directly, with no user-props fetch and no SessionResult check.
        /// </summary>
        [Serializable]
        internal sealed class SessionDetailsMapper<b> : FSharpFunc<AuthSessionDetails, FSharpAsync<Result<b, string>>>
        {
            [DebuggerNonUserCode]
            internal SessionDetailsMapper(AuthSession @this, FSharpFunc<AuthDetails, FSharpAsync<b>> fn)
            {
                this.@this = @this;
                this.fn = fn;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public AuthSession @this;

            public FSharpFunc<AuthDetails, FSharpAsync<b>> fn;

            public override FSharpAsync<Result<b, string>> Invoke(AuthSessionDetails _arg13)
            {
                AuthSessionDetails a = _arg13;
                Result<b, string> g;
                // Network error: the token is invalidated and a fixed Error is produced, so the
                // retry helper sees a failed attempt.
                if (a is AuthSessionDetails._AuthSessionNetError)
                {
                    this.@this.invalidateToken();
                    g = Result<b, string>.NewError("Auth session network error");
                    return AsyncPrimitives.MakeAsync<Result<b, string>>(new ResultErrorValue<b>(g));
                }

                if (a is AuthSessionDetails.AuthSessionStatusError)
                {
                    AuthSessionDetails.AuthSessionStatusError h = (AuthSessionDetails.AuthSessionStatusError)_arg13;
                    AuthStatusError i = h.item;
                    this.@this.invalidateToken();
                    // For example, code 7 with message "denied" becomes "Auth Other error, code:
                    // 7, message: denied".
                    if (i is AuthStatusError.AuthOtherError)
                    {
                        AuthStatusError.AuthOtherError j = (AuthStatusError.AuthOtherError)i;
                        string l = j.Item2;
                        int m = j.Item1;
                        FSharpFunc<int, FSharpFunc<string, string>> n = PrintfModule.PrintFormatToStringThen<FSharpFunc<int, FSharpFunc<string, string>>>(
                            new PrintfFormat<FSharpFunc<int, FSharpFunc<string, string>>, Unit, string, string, Tuple<int, string>>(
                                "Auth Other error, code: %d, message: %s"
                            )
                        );
                        g = Result<b, string>.NewError(FSharpFunc<int, string>.InvokeFast<string>(new FormatStringCurriedAlt(n), m, l));
                        return AsyncPrimitives.MakeAsync<Result<b, string>>(new ResultErrorValueAlt<b>(g));
                    }

                    // Any other status error is rendered with %A into a "Not logged in" message.
                    g = Result<b, string>.NewError(
                        PrintfModule.PrintFormatToStringThen<FSharpFunc<AuthStatusError, string>>(
                            new PrintfFormat<FSharpFunc<AuthStatusError, string>, Unit, string, string, AuthStatusError>(
                                "Not logged in: %A"
                            )
                        ).Invoke(i)
                    );
                    return AsyncPrimitives.MakeAsync<Result<b, string>>(new ResultErrorValueAlt2<b>(g));
                }

                // Only item1 (AuthDetails) of the established session reaches fn.
                AuthSessionDetails.AuthSessionStatusEstablished c = (AuthSessionDetails.AuthSessionStatusEstablished)_arg13;
                AuthDetails d = c.item1;
                FSharpAsync<b> e = fn.Invoke(d);
                FSharpFunc<b, FSharpAsync<Result<b, string>>> f = new ResultWrapOk<b>();
                return AsyncPrimitives.MakeAsync<Result<b, string>>(new ResultBindStep2<b>(e, f));
            }
        }

        /// <summary>
        /// Awaits the current session details and passes them to SessionDetailsMapper.
        /// </summary>
        [Serializable]
        internal sealed class SessionDetailsMapBinder<b> : FSharpFunc<AsyncActivation<Result<b, string>>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<AuthSessionDetails> computation;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<AuthSessionDetails, FSharpAsync<Result<b, string>>> binder;

            [DebuggerNonUserCode]
            internal SessionDetailsMapBinder(FSharpAsync<AuthSessionDetails> computation, FSharpFunc<AuthSessionDetails, FSharpAsync<Result<b, string>>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<Result<b, string>> ctxt)
            {
                return AsyncPrimitives.Bind<Result<b, string>, AuthSessionDetails>(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// One retryable attempt for ExecuteWithFailValue. Like CurrentTokenRetry, it reads
        /// currentToken.Value anew on every start, so each attempt sees the token as it is at that
        /// moment.
        /// </summary>
        [Serializable]
        internal sealed class ExecuteInAuthContextRetry<b> : FSharpFunc<Unit, FSharpAsync<Result<b, string>>>
        {
            [DebuggerNonUserCode]
            internal ExecuteInAuthContextRetry(AuthSession @this, FSharpFunc<AuthDetails, FSharpAsync<b>> fn)
            {
                this.@this = @this;
                this.fn = fn;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public AuthSession @this;

            public FSharpFunc<AuthDetails, FSharpAsync<b>> fn;

            public override FSharpAsync<Result<b, string>> Invoke(Unit unitVar)
            {
                FSharpAsync<AuthSessionDetails> a = this.@this.currentToken.Value;
                FSharpFunc<AuthSessionDetails, FSharpAsync<Result<b, string>>> c = new SessionDetailsMapper<b>(this.@this, fn);
                return AsyncPrimitives.MakeAsync<Result<b, string>>(new SessionDetailsMapBinder<b>(a, c));
            }
        }

        /// <summary>
        /// Return step that completes with the fallback value when the retried Result is an Error.
        /// </summary>
        [Serializable]
        internal sealed class FailValueReturn<b> : FSharpFunc<AsyncActivation<b>, AsyncReturn>
        {
            public b failValue;

            [DebuggerNonUserCode]
            internal FailValueReturn(b failValue)
            {
                this.failValue = failValue;
            }

            public override AsyncReturn Invoke(AsyncActivation<b> ctxt)
            {
                return ctxt.OnSuccess(failValue);
            }
        }

        /// <summary>
        /// Return step that completes with the value from an Ok result.
        /// </summary>
        [Serializable]
        internal sealed class ValueReturnAlt<b> : FSharpFunc<AsyncActivation<b>, AsyncReturn>
        {
            public b item;

            [DebuggerNonUserCode]
            internal ValueReturnAlt(b item)
            {
                this.item = item;
            }

            public override AsyncReturn Invoke(AsyncActivation<b> ctxt)
            {
                return ctxt.OnSuccess(item);
            }
        }

        /// <summary>
        /// Final step of ExecuteWithFailValue. Unlike ResultUnwrapper, an Error left after retrying
        /// is logged at debug level and replaced by failValue instead of being thrown, so the
        /// caller always gets a value of the expected type.
        /// </summary>
        [Serializable]
        internal sealed class ResultFailOrValue<b> : FSharpFunc<Result<b, string>, FSharpAsync<b>>
        {
            [DebuggerNonUserCode]
            internal ResultFailOrValue(AuthSession @this, b failValue)
            {
                this.@this = @this;
                this.failValue = failValue;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public AuthSession @this;

            public b failValue;

            public override FSharpAsync<b> Invoke(Result<b, string> _arg15)
            {
                Result<b, string>.Error a;
                string c;
                if (_arg15 is Result<b, string>.Error)
                {
                    a = (Result<b, string>.Error)_arg15;
                    c = a.Item;
                    this.@this.log.Debug<string>("ExecuteIn error: {0}", c);

                    FSharpFunc<AsyncActivation<b>, AsyncReturn> clo1 = new FailValueReturn<b>(failValue);
                    return AsyncPrimitives.MakeAsync<b>(clo1);
                }

                Result<b, string>.Ok d = (Result<b, string>.Ok)_arg15;
                b e = d.Item;
                FSharpFunc<AsyncActivation<b>, AsyncReturn> clo2 = new ValueReturnAlt<b>(e);
                return AsyncPrimitives.MakeAsync<b>(clo2);
            }
        }

        /// <summary>
        /// Awaits the retried Result and passes it to ResultFailOrValue.
        /// </summary>
        [Serializable]
        internal sealed class ResultBindFailOrValue<b> : FSharpFunc<AsyncActivation<b>, AsyncReturn>
        {
            public FSharpAsync<Result<b, string>> asyncResult;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Result<b, string>, FSharpAsync<b>> binder;

            [DebuggerNonUserCode]
            internal ResultBindFailOrValue(FSharpAsync<Result<b, string>> asyncResult, FSharpFunc<Result<b, string>, FSharpAsync<b>> binder)
            {
                this.asyncResult = asyncResult;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<b> ctxt)
            {
                return AsyncPrimitives.Bind<b, Result<b, string>>(ctxt, asyncResult, binder);
            }
        }

        /// <summary>
        /// Retries ExecuteInAuthContextRetry through retryResultWithBackoffProgress with Some(3),
        /// then maps the final Error to failValue. Exceptions are not caught here;
        /// ExecuteWithFailValueDelayed handles them.
        /// </summary>
        [Serializable]
        internal sealed class ExecuteWithFailValue<b> : FSharpFunc<Unit, FSharpAsync<b>>
        {
            [DebuggerNonUserCode]
            internal ExecuteWithFailValue(AuthSession @this, b failValue, FSharpFunc<AuthDetails, FSharpAsync<b>> fn)
            {
                this.@this = @this;
                this.failValue = failValue;
                this.fn = fn;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public AuthSession @this;

            public b failValue;

            public FSharpFunc<AuthDetails, FSharpAsync<b>> fn;

            public override FSharpAsync<b> Invoke(Unit unitVar)
            {
                Tuple<FSharpAsync<Result<b, string>>, IObservable<Result<b, string>>> a =
                    AsyncRetry.retryResultWithBackoffProgress<b, string>(FSharpOption<int>.Some(3),
                        ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Result<b, string>>(new ExecuteInAuthContextRetry<b>(this.@this, fn)));
                FSharpAsync<Result<b, string>> c = a.Item1;
                FSharpFunc<Result<b, string>, FSharpAsync<b>> d = new ResultFailOrValue<b>(this.@this, failValue);
                return AsyncPrimitives.MakeAsync<b>(new ResultBindFailOrValue<b>(c, d));
            }
        }

        /// <summary>
        /// Handler for TryWith. It returns Some for every exception, so no exception type
        /// propagates; each one is logged through LogAndReturnFallback and becomes failValue.
        /// </summary>
        [Serializable]
        internal sealed class AuthExceptionHandler<b> : FSharpFunc<Exception, FSharpOption<FSharpAsync<b>>>
        {
            [DebuggerNonUserCode]
            internal AuthExceptionHandler(AuthSession @this, b failValue)
            {
                this.@this = @this;
                this.failValue = failValue;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public AuthSession @this;

            public b failValue;

            public override FSharpOption<FSharpAsync<b>> Invoke(Exception edi)
            {
                return FSharpOption<FSharpAsync<b>>.Some(LogAndReturnFallback<b>(this.@this, failValue, edi));
            }
        }

        /// <summary>
        /// Wraps the fallback computation in try/with, so that exceptions raised while it runs,
        /// including those thrown by the caller's function, are caught by AuthExceptionHandler.
        /// </summary>
        [Serializable]
        internal sealed class TryWithFailValue<b> : FSharpFunc<AsyncActivation<b>, AsyncReturn>
        {
            [DebuggerNonUserCode]
            internal TryWithFailValue(AuthSession @this, b failValue, FSharpAsync<b> computation)
            {
                this.@this = @this;
                this.failValue = failValue;
                this.computation = computation;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public AuthSession @this;

            public b failValue;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<b> computation;

            public override AsyncReturn Invoke(AsyncActivation<b> ctxt)
            {
                return AsyncPrimitives.TryWith<b>(ctxt, computation, new AuthExceptionHandler<b>(this.@this, failValue));
            }
        }

        /// <summary>
        /// Entry step for running a function that needs only AuthDetails without ever failing.
        /// Error results after retrying and exceptions of any kind both end as failValue, with a
        /// debug or error log entry respectively.
        /// </summary>
        [Serializable]
        internal sealed class ExecuteWithFailValueDelayed<b> : FSharpFunc<Unit, FSharpAsync<b>>
        {
            [DebuggerNonUserCode]
            internal ExecuteWithFailValueDelayed(AuthSession @this, b failValue, FSharpFunc<AuthDetails, FSharpAsync<b>> fn)
            {
                this.@this = @this;
                this.failValue = failValue;
                this.fn = fn;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public AuthSession @this;

            public b failValue;

            public FSharpFunc<AuthDetails, FSharpAsync<b>> fn;

            public override FSharpAsync<b> Invoke(Unit unitVar)
            {
                // Delayed so that an exception thrown while building the retry is also inside the
                // try/with.
                FSharpAsync<b> a = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<b>(new ExecuteWithFailValue<b>(this.@this, failValue, fn));
                return AsyncPrimitives.MakeAsync<b>(new TryWithFailValue<b>(this.@this, failValue, a));
            }
        }

        /// <summary>
        /// Return step used by LogAndReturnFallback to complete with the fallback value after an
        /// exception has been logged.
        /// </summary>
        [Serializable]
        internal sealed class FailValueSuccessReturn<b> : FSharpFunc<AsyncActivation<b>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public b failValue;

            [DebuggerNonUserCode]
            internal FailValueSuccessReturn(b failValue)
            {
                this.failValue = failValue;
            }

            public override AsyncReturn Invoke(AsyncActivation<b> ctxt)
            {
                return ctxt.OnSuccess(failValue);
            }
        }
    }
}
