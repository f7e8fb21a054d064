/*
 * Starts a CAPI session asynchronously and runs caller computations against it, using F# function
 * objects chained through the default async builder. A start runs StartSessionWithRecovery, then
 * ExecuteStartSession, which runs StartSessionWithAuth inside the auth session's ExecuteIn;
 * StartSessionDeferred then calls CapiSession.start, and ParseStartResponse turns its JSON result
 * into a session result. LogAndActivateSession logs the outcome and stores it, and
 * HandleStartException turns any exception into a StartError. BuildStartCall assembles the start
 * request's JSON fields and sends them through the common API client. Caller work passes
 * GuardSessionNotDisposed, AwaitCurrentSession, ResolveStartedSession and RequireSessionOk, which
 * close the current web socket and throw on failure; every stage reads the shared CapiSession held
 * in @this.
 */
namespace Elvera.CapiSessionWorkflow
{
    using Microsoft.FSharp.Collections;
    using Microsoft.FSharp.Control;
    using Microsoft.FSharp.Core;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;

    internal static partial class CapiSessionClosures
    {
        /// <summary>
        /// Converts the reply to a start request into a SessionResult. An Ok reply becomes
        /// SessionOk(Started(state)), and each error shape becomes BadSession. Every branch returns
        /// an already-completed async, so nothing here waits.
        /// </summary>
        [Serializable]
        internal class ParseStartResponse : FSharpFunc<Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue, Tuple<Tuple<string, Elvera.Json.JsonValue>[], Elvera.Json.JsonValue>>, FSharpAsync<Elvera.Api.Interfaces.SessionResult<Elvera.Api.Interfaces.CapiStartResult, Elvera.Api.Interfaces.AuthSessionError>>>
        {
            internal ParseStartResponse()
            {
            }

            public override FSharpAsync<Elvera.Api.Interfaces.SessionResult<Elvera.Api.Interfaces.CapiStartResult, Elvera.Api.Interfaces.AuthSessionError>> Invoke(Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue, Tuple<Tuple<string, Elvera.Json.JsonValue>[], Elvera.Json.JsonValue>> response)
            {
                // The Ok case is tested first, so a successful reply never reaches the error
                // handling below.
                if (response is Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue, Tuple<Tuple<string, Elvera.Json.JsonValue>[], Elvera.Json.JsonValue>>.Ok)
                {
                    Elvera.Json.JsonValue json = ((Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue, Tuple<Tuple<string, Elvera.Json.JsonValue>[], Elvera.Json.JsonValue>>.Ok) response).Item;
                    // Reads the "sid" field with JsonR.Weak.@string, which yields a Result rather
                    // than throwing.
                    Elvera.Json.JsonReader<string> sidReader = Elvera.Json.JsonR.@field<string>("sid", Elvera.Json.JsonR.Weak.@string);
                    Elvera.Batteries.Errors.Result<string, Elvera.Json.JsonError> sidResult = sidReader.Item.Invoke(json);
                    // A missing or unreadable sid does not fail the start. The session state is
                    // built with an empty string instead.
                    string sid = sidResult is Elvera.Batteries.Errors.Result<string, Elvera.Json.JsonError>.Ok
                        ? ((Elvera.Batteries.Errors.Result<string, Elvera.Json.JsonError>.Ok) sidResult).Item
                        : "";
                    // The new session state pairs the sid with 0.
                    return ExtraTopLevelOperators.DefaultAsyncBuilder.Return<Elvera.Api.Interfaces.SessionResult<Elvera.Api.Interfaces.CapiStartResult, Elvera.Api.Interfaces.AuthSessionError>>(Elvera.Api.Interfaces.SessionResult<Elvera.Api.Interfaces.CapiStartResult, Elvera.Api.Interfaces.AuthSessionError>.NewSessionOk(Elvera.Api.Interfaces.CapiStartResult.NewStarted(new Elvera.Api.Interfaces.CapiSessionState(sid, 0))));
                }

                // Patterns.sm is checked before the generic Error branch, so when it returns Some,
                // its pair becomes the AuthSessionError. If the two checks were swapped, the Error
                // branch would take every failure and this case would never be reached.
                FSharpOption<Tuple<string, Elvera.Json.JsonValue>> sendError = Elvera.Api.CommonApi.Patterns.sm(response);
                if (sendError != null)
                {
                    return ExtraTopLevelOperators.DefaultAsyncBuilder.Return<Elvera.Api.Interfaces.SessionResult<Elvera.Api.Interfaces.CapiStartResult, Elvera.Api.Interfaces.AuthSessionError>>(Elvera.Api.Interfaces.SessionResult<Elvera.Api.Interfaces.CapiStartResult, Elvera.Api.Interfaces.AuthSessionError>.NewBadSession(Elvera.Api.Interfaces.AuthSessionError.NewAuthSessionError(sendError.Value)));
                }

                // Generic failure: the reason is the first (key, json) pair in the error array.
                // For errors [("a", X), ("b", Y)] the reason is ("a", X). For an empty array it
                // falls back to ("unknown error", J), where J is the JSON carried in Item2.
                if (response is Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue, Tuple<Tuple<string, Elvera.Json.JsonValue>[], Elvera.Json.JsonValue>>.Error)
                {
                    Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue, Tuple<Tuple<string, Elvera.Json.JsonValue>[], Elvera.Json.JsonValue>>.Error error = (Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue, Tuple<Tuple<string, Elvera.Json.JsonValue>[], Elvera.Json.JsonValue>>.Error) response;
                    Elvera.Json.JsonValue json = error.Item.Item2;
                    FSharpOption<Tuple<string, Elvera.Json.JsonValue>> firstError = SeqModule.TryHead<Tuple<string, Elvera.Json.JsonValue>>(error.Item.Item1);
                    Tuple<string, Elvera.Json.JsonValue> unknownError = new Tuple<string, Elvera.Json.JsonValue>("unknown error", json);
                    Tuple<string, Elvera.Json.JsonValue> reason = firstError == null ? unknownError : firstError.Value;
                    return ExtraTopLevelOperators.DefaultAsyncBuilder.Return<Elvera.Api.Interfaces.SessionResult<Elvera.Api.Interfaces.CapiStartResult, Elvera.Api.Interfaces.AuthSessionError>>(Elvera.Api.Interfaces.SessionResult<Elvera.Api.Interfaces.CapiStartResult, Elvera.Api.Interfaces.AuthSessionError>.NewBadSession(Elvera.Api.Interfaces.AuthSessionError.NewAuthSessionError(reason)));
                }

                // Reached only when response matches none of the checks above, and raises
                // MatchFailureException.
                throw new MatchFailureException("C:\\BuildAgent\\work\\56afd1186e04df2\\src\\ElveraAddIn\\Elvera.Api\\CapiS" +
                    "ession.fs", 52, 22);
            }
        }

        [Serializable]
        internal partial class StartSessionDeferred : FSharpFunc<Unit, FSharpAsync<Elvera.Api.Interfaces.SessionResult<Elvera.Api.Interfaces.CapiStartResult, Elvera.Api.Interfaces.AuthSessionError>>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Elvera.Api.SessionManagement.CapiSession @this;

            public Elvera.Api.Interfaces.AuthDetails auth;

            public Elvera.Api.Data.AuthUserData userData;

            /// <summary>
            /// Runs only when the async built by StartSessionWithAuth is started, so
            /// start(auth.Token, userData) is not called when the function object is created. Bind
            /// hands the start result to a new ParseStartResponse.
            /// </summary>
            public override FSharpAsync<Elvera.Api.Interfaces.SessionResult<Elvera.Api.Interfaces.CapiStartResult, Elvera.Api.Interfaces.AuthSessionError>> Invoke(Unit unitVar)
            {
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Bind<Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue, Tuple<Tuple<string, Elvera.Json.JsonValue>[], Elvera.Json.JsonValue>>, Elvera.Api.Interfaces.SessionResult<Elvera.Api.Interfaces.CapiStartResult, Elvera.Api.Interfaces.AuthSessionError>>(this.@this.start(auth.Token, userData), new ParseStartResponse());
            }
        }

        [Serializable]
        internal partial class StartSessionWithAuth : FSharpFunc<Tuple<Elvera.Api.Interfaces.AuthDetails, Elvera.Api.Data.AuthUserData>, FSharpAsync<Elvera.Api.Interfaces.SessionResult<Elvera.Api.Interfaces.CapiStartResult, Elvera.Api.Interfaces.AuthSessionError>>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Elvera.Api.SessionManagement.CapiSession @this;

            /// <summary>
            /// The auth session supplies the (AuthDetails, AuthUserData) pair. Wrapping the
            /// captured values in Delay postpones the start call until the returned async actually
            /// runs.
            /// </summary>
            public override FSharpAsync<Elvera.Api.Interfaces.SessionResult<Elvera.Api.Interfaces.CapiStartResult, Elvera.Api.Interfaces.AuthSessionError>> Invoke(Tuple<Elvera.Api.Interfaces.AuthDetails, Elvera.Api.Data.AuthUserData> tupledArg)
            {
                Elvera.Api.Interfaces.AuthDetails auth = tupledArg.Item1;
                Elvera.Api.Data.AuthUserData userData = tupledArg.Item2;
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Elvera.Api.Interfaces.SessionResult<Elvera.Api.Interfaces.CapiStartResult, Elvera.Api.Interfaces.AuthSessionError>>(new StartSessionDeferred(this.@this, auth, userData));
            }
        }

        /// <summary>
        /// Continuation for PrintFormatToStringThen that returns the formatted text unchanged, so
        /// the %A formatting yields a plain string for the logger.
        /// </summary>
        [Serializable]
        internal class IdentityString : FSharpFunc<string, string>
        {
            internal IdentityString()
            {
            }

            public override string Invoke(string x)
            {
                return Operators.Identity<string>(x);
            }
        }

        [Serializable]
        internal partial class LogAndActivateSession : FSharpFunc<Elvera.Api.Interfaces.CapiStartResult, FSharpAsync<Elvera.Api.Interfaces.CapiStartResult>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Elvera.Api.SessionManagement.CapiSession @this;

            public Elvera.Logging.ILoggerEx log;

            /// <summary>
            /// Receives whatever ExecuteIn produced, logs it with %A formatting at Info level, and
            /// stores it as Active in capiSession. It does this for any CapiStartResult case,
            /// including StartError, then returns the same value.
            /// </summary>
            public override FSharpAsync<Elvera.Api.Interfaces.CapiStartResult> Invoke(Elvera.Api.Interfaces.CapiStartResult startResult)
            {
                this.log.Info<string>(PrintfModule.PrintFormatToStringThen<string, FSharpFunc<Elvera.Api.Interfaces.CapiStartResult, string>>(new IdentityString(), new PrintfFormat<FSharpFunc<Elvera.Api.Interfaces.CapiStartResult, string>, Unit, string, string, Elvera.Api.Interfaces.CapiStartResult>("Started new capi session: %A")).Invoke(startResult));
                this.@this.capiSession.Set(Elvera.Api.Interfaces.SessionStatus<Elvera.Api.Interfaces.CapiStartResult>.NewActive(startResult));
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Return<Elvera.Api.Interfaces.CapiStartResult>(startResult);
            }
        }

        [Serializable]
        internal partial class ExecuteStartSession : FSharpFunc<Unit, FSharpAsync<Elvera.Api.Interfaces.CapiStartResult>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Elvera.Api.SessionManagement.CapiSession @this;

            public Elvera.Logging.ILoggerEx log;

            public override FSharpAsync<Elvera.Api.Interfaces.CapiStartResult> Invoke(Unit unitVar)
            {
                // authSession is cast to its IClientSession interface to reach ExecuteIn. Logging
                // and storing the session run only after ExecuteIn's async yields a value. If that
                // async throws, LogAndActivateSession is skipped and the exception goes to the
                // TryWith in StartSessionWithRecovery.
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Bind<Elvera.Api.Interfaces.CapiStartResult, Elvera.Api.Interfaces.CapiStartResult>(((Elvera.Api.Interfaces.IClientSession<Tuple<Elvera.Api.Interfaces.AuthDetails, Elvera.Api.Data.AuthUserData>, Elvera.Api.Interfaces.AuthSessionStatus, Elvera.Api.Interfaces.AuthSessionError>) this.@this.authSession).ExecuteIn<Elvera.Api.Interfaces.CapiStartResult>(new StartSessionWithAuth(this.@this)), new LogAndActivateSession(this.@this, this.log));
            }
        }

        /// <summary>
        /// Exception handler for the start workflow. It logs the exception and returns StartError
        /// with an empty error array and JsonValue.Null rather than rethrowing.
        /// ResolveStartedSession would then throw "Couldn't start CAPI session: " with no keys
        /// after the colon.
        /// </summary>
        [Serializable]
        internal class HandleStartException : FSharpFunc<Exception, FSharpAsync<Elvera.Api.Interfaces.CapiStartResult>>
        {
            public Elvera.Logging.ILoggerEx log;

            internal HandleStartException(Elvera.Logging.ILoggerEx log)
            {
                this.log = log;
            }

            public override FSharpAsync<Elvera.Api.Interfaces.CapiStartResult> Invoke(Exception exception)
            {
                this.log.ErrorException("Cannpt start new capi session", exception);
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Return<Elvera.Api.Interfaces.CapiStartResult>(Elvera.Api.Interfaces.CapiStartResult.NewStartError(new Tuple<Tuple<string, Elvera.Json.JsonValue>[], Elvera.Json.JsonValue>(new Tuple<string, Elvera.Json.JsonValue>[0], Elvera.Json.JsonValue.Null)));
            }
        }

        [Serializable]
        internal class StartSessionWithRecovery : FSharpFunc<Unit, FSharpAsync<Elvera.Api.Interfaces.CapiStartResult>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Elvera.Api.SessionManagement.CapiSession @this;

            public Elvera.Logging.ILoggerEx log;

            public override FSharpAsync<Elvera.Api.Interfaces.CapiStartResult> Invoke(Unit unitVar)
            {
                this.log.Debug<string>("Starting new session");
                // ExecuteStartSession is wrapped in Delay inside TryWith, so exceptions raised
                // while building or running the start are caught. That includes exceptions thrown
                // in LogAndActivateSession, and all of them end in HandleStartException's
                // StartError.
                return ExtraTopLevelOperators.DefaultAsyncBuilder.TryWith<Elvera.Api.Interfaces.CapiStartResult>(ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Elvera.Api.Interfaces.CapiStartResult>(new ExecuteStartSession(this.@this, this.log)), new HandleStartException(this.log));
            }
        }

        /// <summary>
        /// Projects the key of a (key, json) error pair; ResolveStartedSession uses it to list
        /// failed keys in its exception message.
        /// </summary>
        [Serializable]
        internal class GetTupleKey : FSharpFunc<Tuple<string, Elvera.Json.JsonValue>, string>
        {
            internal GetTupleKey()
            {
            }

            public override string Invoke(Tuple<string, Elvera.Json.JsonValue> tuple)
            {
                return tuple.Item1;
            }
        }

        [Serializable]
        internal partial class RequireSessionOk<T> : FSharpFunc<Elvera.Api.Interfaces.SessionResult<T, Elvera.Api.Interfaces.CapiSessionError>, FSharpAsync<T>>
        {
            public Elvera.Api.SessionManagement.CapiSession @this;

            /// <summary>
            /// Unwraps the result of a caller's computation. BadSession closes the current web
            /// socket and throws, so the caller's async fails instead of returning a value. Any
            /// other case is cast to SessionOk, and a case that is not SessionOk would raise
            /// InvalidCastException.
            /// </summary>
            public override FSharpAsync<T> Invoke(Elvera.Api.Interfaces.SessionResult<T, Elvera.Api.Interfaces.CapiSessionError> sessionResult)
            {
                if (sessionResult is Elvera.Api.Interfaces.SessionResult<T, Elvera.Api.Interfaces.CapiSessionError>.BadSession)
                {
                    Elvera.Api.Interfaces.SessionResult<T, Elvera.Api.Interfaces.CapiSessionError>.BadSession badSession = (Elvera.Api.Interfaces.SessionResult<T, Elvera.Api.Interfaces.CapiSessionError>.BadSession) sessionResult;
                    // CapiSessionError wraps a (key, json) pair, and only its key goes into the
                    // message. A BadSession holding ("timeout", J) throws "Bad CAPI session:
                    // timeout".
                    Tuple<string, Elvera.Json.JsonValue> tuple1 = badSession.item.item;
                    // The socket is closed before the throw, so the close happens even though the
                    // exception ends this computation.
                    this.@this.commonApi.WebSocket.CurrentWebSocket.Close();
                    string message = "Bad CAPI session: " + tuple1.Item1;
                    throw new Exception(message);
                }
                Elvera.Api.Interfaces.SessionResult<T, Elvera.Api.Interfaces.CapiSessionError>.SessionOk success = (Elvera.Api.Interfaces.SessionResult<T, Elvera.Api.Interfaces.CapiSessionError>.SessionOk) sessionResult;
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Return<T>(success.item);
            }
        }

        [Serializable]
        internal partial class ResolveStartedSession<T> : FSharpFunc<Elvera.Api.Interfaces.CapiStartResult, FSharpAsync<T>>
        {
            public Elvera.Api.SessionManagement.CapiSession @this;

            public FSharpFunc<Elvera.Api.Interfaces.CapiSessionState, FSharpAsync<Elvera.Api.Interfaces.SessionResult<T, Elvera.Api.Interfaces.CapiSessionError>>> comp;

            /// <summary>
            /// Decides what to do with the current start result. StartError closes the socket and
            /// throws with the failed keys. Started runs the caller's comp with the session state
            /// and pipes its SessionResult into RequireSessionOk.
            /// </summary>
            public override FSharpAsync<T> Invoke(Elvera.Api.Interfaces.CapiStartResult startResult)
            {
                if (startResult is Elvera.Api.Interfaces.CapiStartResult.StartError)
                {
                    Elvera.Api.Interfaces.CapiStartResult.StartError startError = (Elvera.Api.Interfaces.CapiStartResult.StartError) startResult;
                    Tuple<string, Elvera.Json.JsonValue>[] values = startError.item.Item1;
                    this.@this.commonApi.WebSocket.CurrentWebSocket.Close();
                    // Keys are joined with ", ". Errors [("a", x), ("b", y)] give "Couldn't start
                    // CAPI session: a, b", and an empty array leaves nothing after the colon.
                    string key = "Couldn't start CAPI session: " + string.Join(", ", SeqModule.Map<Tuple<string, Elvera.Json.JsonValue>, string>(new GetTupleKey(), (IEnumerable<Tuple<string, Elvera.Json.JsonValue>>) values));
                    throw new Exception(key);
                }
                // Any case other than StartError is cast to Started, and an unexpected case raises
                // InvalidCastException.
                Elvera.Api.Interfaces.CapiStartResult.Started started = (Elvera.Api.Interfaces.CapiStartResult.Started) startResult;
                Elvera.Api.Interfaces.CapiSessionState item = started.item;
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Bind<Elvera.Api.Interfaces.SessionResult<T, Elvera.Api.Interfaces.CapiSessionError>, T>(this.comp.Invoke(item), new RequireSessionOk<T>(this.@this));
            }
        }

        [Serializable]
        internal partial class AwaitCurrentSession<T> : FSharpFunc<Unit, FSharpAsync<T>>
        {
            public Elvera.Api.SessionManagement.CapiSession @this;

            public FSharpFunc<Elvera.Api.Interfaces.CapiSessionState, FSharpAsync<Elvera.Api.Interfaces.SessionResult<T, Elvera.Api.Interfaces.CapiSessionError>>> comp;

            public override FSharpAsync<T> Invoke(Unit unitVar)
            {
                // currentSession.Value is read when this delayed step runs, not when the outer
                // function object is built. The async it yields gives the CapiStartResult that
                // ResolveStartedSession then inspects.
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Bind<Elvera.Api.Interfaces.CapiStartResult, T>(this.@this.currentSession.Value, new ResolveStartedSession<T>(this.@this, this.comp));
            }
        }

        /// <summary>
        /// Entry point for running a computation against the session. It throws at once when
        /// isDisposed is set, before any session lookup or socket use.
        /// </summary>
        [Serializable]
        internal class GuardSessionNotDisposed<T> : FSharpFunc<Unit, FSharpAsync<T>>
        {
            public Elvera.Api.SessionManagement.CapiSession @this;

            public FSharpFunc<Elvera.Api.Interfaces.CapiSessionState, FSharpAsync<Elvera.Api.Interfaces.SessionResult<T, Elvera.Api.Interfaces.CapiSessionError>>> comp;

            public override FSharpAsync<T> Invoke(Unit unitVar)
            {
                FSharpAsyncBuilder b = ExtraTopLevelOperators.DefaultAsyncBuilder;
                if (this.@this.isDisposed)
                {
                    throw new Exception("CAPI session is disposed!");
                }
                FSharpAsync<Unit> guard = ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
                // Combine runs the Zero guard and then the delayed AwaitCurrentSession. The
                // session lookup and the caller's comp therefore happen only when the returned
                // async is started.
                return b.Combine<T>(guard, ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<T>(new AwaitCurrentSession<T>(this.@this, this.comp)));
            }
        }

        /// <summary>
        /// Used with OptionModule.Bind, so a missing Settings value and a Settings value without a
        /// Dialect both give None.
        /// </summary>
        [Serializable]
        internal class GetSettingsDialect : FSharpFunc<Elvera.Api.Data.Settings, FSharpOption<string>>
        {
            internal GetSettingsDialect()
            {
            }

            public override FSharpOption<string> Invoke(Elvera.Api.Data.Settings s)
            {
                return s.Dialect;
            }
        }

        /// <summary>
        /// Pass-through continuation for Bind that returns the call result unchanged as a completed
        /// async.
        /// </summary>
        [Serializable]
        internal class ReturnResultAsync : FSharpFunc<Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue, Tuple<Tuple<string, Elvera.Json.JsonValue>[], Elvera.Json.JsonValue>>, FSharpAsync<Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue, Tuple<Tuple<string, Elvera.Json.JsonValue>[], Elvera.Json.JsonValue>>>>
        {
            internal ReturnResultAsync()
            {
            }

            public override FSharpAsync<Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue, Tuple<Tuple<string, Elvera.Json.JsonValue>[], Elvera.Json.JsonValue>>> Invoke(Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue, Tuple<Tuple<string, Elvera.Json.JsonValue>[], Elvera.Json.JsonValue>> result)
            {
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Return<Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue, Tuple<Tuple<string, Elvera.Json.JsonValue>[], Elvera.Json.JsonValue>>>(result);
            }
        }

        /// <summary>
        /// Builds the JSON object for the start request and sends it with ICapiClient.Call,
        /// returning the raw Result of that call. The request carries action, client,
        /// clientVersion, protocolVersion, token, docid and an optional dialect.
        /// </summary>
        [Serializable]
        internal class BuildStartCall : FSharpFunc<Unit, FSharpAsync<Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue, Tuple<Tuple<string, Elvera.Json.JsonValue>[], Elvera.Json.JsonValue>>>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Elvera.Api.SessionManagement.CapiSession @this;

            public string token;

            public Elvera.Api.Data.AuthUserData userData;

            private static Elvera.Json.JsonValue ToJson(string value)
            {
                // A null string becomes JsonValue.Null, so a null docId is sent as "docid": null
                // and the key is not dropped.
                return object.ReferenceEquals(value, null) ? Elvera.Json.JsonValue.Null : Elvera.Json.JsonValue.NewString(value);
            }

            private static FSharpOption<KeyValuePair<string, Elvera.Json.JsonValue>> Field(string name, string value)
            {
                // Always returns Some, which keeps each field built here in the list passed to
                // ofOptPairs.
                return FSharpOption<KeyValuePair<string, Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, Elvera.Json.JsonValue>(name, ToJson(value)));
            }

            public override FSharpAsync<Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue, Tuple<Tuple<string, Elvera.Json.JsonValue>[], Elvera.Json.JsonValue>>> Invoke(Unit unitVar)
            {
                // ConnectAsync is called before the request is built, and its return value is not
                // used here.
                this.@this.commonApi.WebSocket.ConnectAsync();
                FSharpAsyncBuilder b = ExtraTopLevelOperators.DefaultAsyncBuilder;
                Elvera.Api.Interfaces.ICapiClient client = this.@this.commonApi;
                FSharpOption<KeyValuePair<string, Elvera.Json.JsonValue>> action = Field("action", "start");
                FSharpOption<KeyValuePair<string, Elvera.Json.JsonValue>> clientName = Field("client", this.@this.clientName);
                FSharpOption<KeyValuePair<string, Elvera.Json.JsonValue>> clientVersion = Field("clientVersion", this.@this.clientVersion);
                // The action name and protocol version are fixed strings; client, clientVersion
                // and docid come from the shared CapiSession.
                FSharpOption<KeyValuePair<string, Elvera.Json.JsonValue>> protocolVersion = Field("protocolVersion", "1.0");
                FSharpOption<KeyValuePair<string, Elvera.Json.JsonValue>> tokenField = Field("token", this.token);
                FSharpOption<KeyValuePair<string, Elvera.Json.JsonValue>> docId = Field("docid", this.@this.docId);
                FSharpOption<string> dialect = OptionModule.Bind<Elvera.Api.Data.Settings, string>(new GetSettingsDialect(), this.userData.Settings);
                // dialectField is the only element that can be None: it is None whenever
                // userData.Settings or its Dialect is None.
                FSharpOption<KeyValuePair<string, Elvera.Json.JsonValue>> dialectField = dialect != null ? Field("dialect", dialect.Value) : null;
                // Field order in the list is action, client, clientVersion, protocolVersion,
                // token, docid, dialect.
                FSharpList<FSharpOption<KeyValuePair<string, Elvera.Json.JsonValue>>> select = FSharpList<FSharpOption<KeyValuePair<string, Elvera.Json.JsonValue>>>.Cons(action, FSharpList<FSharpOption<KeyValuePair<string, Elvera.Json.JsonValue>>>.Cons(clientName, FSharpList<FSharpOption<KeyValuePair<string, Elvera.Json.JsonValue>>>.Cons(clientVersion, FSharpList<FSharpOption<KeyValuePair<string, Elvera.Json.JsonValue>>>.Cons(protocolVersion, FSharpList<FSharpOption<KeyValuePair<string, Elvera.Json.JsonValue>>>.Cons(tokenField, FSharpList<FSharpOption<KeyValuePair<string, Elvera.Json.JsonValue>>>.Cons(docId, FSharpList<FSharpOption<KeyValuePair<string, Elvera.Json.JsonValue>>>.Cons(dialectField, FSharpList<FSharpOption<KeyValuePair<string, Elvera.Json.JsonValue>>>.Empty)))))));
                // The list of optional pairs is turned into one JSON value by ofOptPairs and sent
                // through Call, and ReturnResultAsync passes the reply through unchanged.
                return b.Bind<Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue, Tuple<Tuple<string, Elvera.Json.JsonValue>[], Elvera.Json.JsonValue>>, Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue, Tuple<Tuple<string, Elvera.Json.JsonValue>[], Elvera.Json.JsonValue>>>(client.Call(Elvera.Json.JsonValue.ofOptPairs((IEnumerable<FSharpOption<KeyValuePair<string, Elvera.Json.JsonValue>>>) select)), new ReturnResultAsync());
            }
        }
    }
}
