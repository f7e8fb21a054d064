/*
 * Turns the steps of starting a CAPI session and running work inside it into chained F# async
 * continuations, each a small FSharpFunc subclass that holds the CapiSession it acts on in its
 * @this field. BeginNewSession runs AuthenticatedStartFunc inside the auth session; the start
 * call's JSON result goes through StartResultMapper, and StoreStartedSession logs the result and
 * stores it in capiSession as Active. To run work, ExecuteIfNotDisposed checks isDisposed,
 * AwaitCurrentSession awaits currentSession, and HandleStartResult either throws on a start error
 * or runs the caller's computation with the session state. HandleSessionResult returns the value,
 * or on a bad session restarts, waits two seconds and runs the computation again through the
 * session. BuildStartRequest assembles the JSON "start" request sent through commonApi.
 */
namespace Elvera.Api.Spellchecking
{
    using Elvera.Api.Data;
    using Elvera.Api.Interfaces;
    using Elvera.Api.SessionManagement;
    using Elvera.Batteries.Errors;
    using Elvera.Json;
    using Elvera.Logging;
    using Microsoft.FSharp.Collections;
    using Microsoft.FSharp.Control;
    using Microsoft.FSharp.Core;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;

    /// <summary>
    /// Holds the private JSON helper plus every continuation class; these classes keep no state of
    /// their own beyond the fields set when they are built.
    /// </summary>
    internal static class CapiSessionContinuations
    {
        /// <summary>
        /// A null string becomes JSON null instead of a JSON string, so null client, version, token
        /// or docid values still yield a field in the request.
        /// </summary>
        private static JsonValue ToJsonValue(string value)
        {
            return (value == null) ? JsonValue.Null : JsonValue.NewString(value);
        }

        /// <summary>
        /// Maps the raw start-call result onto a session result with three outcomes: an error
        /// matched by CommonApi.Patterns.sa becomes BadSession, any other error becomes SessionOk
        /// carrying StartError, and Ok becomes SessionOk carrying Started.
        /// </summary>
        [Serializable]
        internal class StartResultMapper : FSharpFunc<Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>, FSharpAsync<SessionResult<CapiStartResult, AuthSessionError>>>
        {
            internal StartResultMapper()
            {
            }

            public override FSharpAsync<SessionResult<CapiStartResult, AuthSessionError>> Invoke(Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>> _arg2)
            {
                Elvera.Json.JsonValue json;
                FSharpOption<string> sid;
                FSharpAsyncBuilder defaultAsyncBuilder;
                FSharpOption<Tuple<string, Elvera.Json.JsonValue>> args;
                Tuple<Tuple<string, Elvera.Json.JsonValue>[], Elvera.Json.JsonValue> data;
                if (!_arg2.IsOk)
                {
                    // Checked before the generic error case, so an error this pattern matches is
                    // reported as a bad auth session rather than as a start error.
                    args = CommonApi.Patterns.sa(_arg2);
                    if (args != null)
                    {
                        var tuple = args.Value;
                        defaultAsyncBuilder = ExtraTopLevelOperators.DefaultAsyncBuilder;
                        SessionResult<CapiStartResult, AuthSessionError> bad = SessionResult<CapiStartResult, AuthSessionError>.NewBadSession(AuthSessionError.NewAuthSessionError(tuple));
                        return defaultAsyncBuilder.Return<SessionResult<CapiStartResult, AuthSessionError>>(bad);
                    }
                    // Here the auth session counts as fine (SessionOk) even though the start
                    // failed; the error pair is passed unchanged into StartError, where
                    // HandleStartResult later reads its key list.
                    if (_arg2.IsError)
                    {
                        data = ((Result<JsonValue, Tuple<Tuple<string, JsonValue>[], Elvera.Json.JsonValue>>.Error) _arg2).Item;
                        defaultAsyncBuilder = ExtraTopLevelOperators.DefaultAsyncBuilder;
                        SessionResult<CapiStartResult, AuthSessionError> error = SessionResult<CapiStartResult, AuthSessionError>.NewSessionOk(CapiStartResult.NewStartError(data));
                        return defaultAsyncBuilder.Return<SessionResult<CapiStartResult, AuthSessionError>>(error);
                    }
                }
                else
                {
                    json = ((Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>.Ok) _arg2).Item;
                    defaultAsyncBuilder = ExtraTopLevelOperators.DefaultAsyncBuilder;
                    // Reads the "sid" field with the weak string reader; field lookup and
                    // conversion happen when innerFunction is invoked on the response JSON.
                    FSharpFunc<JsonValue, Result<string, JsonError>> innerFunction = JsonR.@field<string>("sid", JsonR.Weak.@string).Item;
                    Result<string, JsonError> result = innerFunction.Invoke(json);
                    // A missing or unreadable sid is not an error: sid becomes None and the id
                    // falls back to an empty string, so a response without "sid" still yields
                    // Started.
                    sid = result.IsOk ? FSharpOption<string>.Some(((Result<string, JsonError>.Ok) result).Item) : null;
                    string id = (sid == null) ? "" : sid.Value;
                    // Every new session state is built with the parsed id and 0 as its second
                    // argument.
                    CapiSessionState state = new CapiSessionState(id, 0);
                    SessionResult<CapiStartResult, AuthSessionError> success = SessionResult<CapiStartResult, AuthSessionError>.NewSessionOk(CapiStartResult.NewStarted(state));
                    return defaultAsyncBuilder.Return<SessionResult<CapiStartResult, AuthSessionError>>(success);
                }
                throw new MatchFailureException(@"C:\BuildAgent\work\56afd1186e04df2\src\ElveraAddIn\Elvera.Api\CapiSession.fs", 50, 0x12);
            }
        }

        /// <summary>
        /// Holds the session, auth details and user data so that the start call is made only when
        /// the async is run, not when the continuation is built.
        /// </summary>
        [Serializable]
        internal class StartWithAuthContinuation : FSharpFunc<Unit, FSharpAsync<SessionResult<CapiStartResult, AuthSessionError>>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public CapiSession @this;
            public AuthDetails auth;
            public AuthUserData userData;

            public override FSharpAsync<SessionResult<CapiStartResult, AuthSessionError>> Invoke(Unit unitVar)
            {
                // The start call is given the auth details' pw value and the user data; its result
                // is then bound to StartResultMapper.
                FSharpAsync<Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>> async = this.@this.start(this.auth.pw, this.userData);
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Bind<Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>, SessionResult<CapiStartResult, AuthSessionError>>(async, new StartResultMapper());
            }
        }

        /// <summary>
        /// The function handed to the auth session's ExecuteIn; it receives the auth details and
        /// user data as one tuple and splits them for StartWithAuthContinuation.
        /// </summary>
        [Serializable]
        internal class AuthenticatedStartFunc : FSharpFunc<Tuple<AuthDetails, AuthUserData>, FSharpAsync<SessionResult<CapiStartResult, AuthSessionError>>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public CapiSession @this;

            public override FSharpAsync<SessionResult<CapiStartResult, AuthSessionError>> Invoke(Tuple<AuthDetails, AuthUserData> tupledArg)
            {
                AuthDetails details = tupledArg.Item1;
                AuthUserData data = tupledArg.Item2;
                FSharpAsyncBuilder defaultAsyncBuilder = ExtraTopLevelOperators.DefaultAsyncBuilder;
                StartWithAuthContinuation continuation = new StartWithAuthContinuation(this.@this, details, data);
                // Delay wraps the continuation so the start request is not issued while this
                // function runs, only when the returned async runs.
                return defaultAsyncBuilder.Delay<SessionResult<CapiStartResult, AuthSessionError>>(continuation);
            }
        }

        /// <summary>
        /// Identity continuation for PrintFormatToStringThen, so the formatted text comes back
        /// unchanged as the log message.
        /// </summary>
        [Serializable]
        internal class StringIdentity : FSharpFunc<string, string>
        {
            internal StringIdentity()
            {
            }

            public override string Invoke(string x)
            {
                return x;
            }
        }

        /// <summary>
        /// Final step of starting a session: logs the start result, stores it in capiSession as
        /// Active, and passes the same result on.
        /// </summary>
        [Serializable]
        internal class StoreStartedSession : FSharpFunc<CapiStartResult, FSharpAsync<CapiStartResult>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public CapiSession @this;
            public ILoggerEx log;

            public override FSharpAsync<CapiStartResult> Invoke(CapiStartResult _arg6)
            {
                var state = _arg6;
                // %A formats the whole CapiStartResult, e.g. "Started new capi session: Started
                // ..." for a successful start.
                string message = PrintfModule.PrintFormatToStringThen<string, FSharpFunc<CapiStartResult, string>>(new StringIdentity(), new PrintfFormat<FSharpFunc<CapiStartResult, string>, Unit, string, string, CapiStartResult>("Started new capi session: %A")).Invoke(_arg6);
                log.Info<string>(message);
                // Whatever result reaches this step, StartError included, is stored as Active; the
                // caller receives the same object that was stored.
                this.@this.capiSession.Set(SessionStatus<CapiStartResult>.NewActive(state));
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Return(_arg6);
            }
        }

        /// <summary>
        /// Entry continuation for a new session: logs at debug level, runs the authenticated start
        /// inside authSession, then binds the outcome to StoreStartedSession.
        /// </summary>
        [Serializable]
        internal class BeginNewSession : FSharpFunc<Unit, FSharpAsync<CapiStartResult>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public CapiSession @this;
            public ILoggerEx log;

            public override FSharpAsync<CapiStartResult> Invoke(Unit unitVar)
            {
                this.log.Debug<string>("Starting new session");
                // The cast selects the IClientSession view of authSession whose input is the auth
                // tuple, so ExecuteIn can supply AuthenticatedStartFunc with details and user
                // data.
                FSharpAsync<CapiStartResult> result = ((IClientSession<Tuple<AuthDetails, AuthUserData>, AuthSessionStatus, AuthSessionError>) this.@this.authSession).ExecuteIn<CapiStartResult>(new AuthenticatedStartFunc(this.@this));
                StoreStartedSession funcExecutor = new StoreStartedSession(this.@this, this.log);
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Bind<CapiStartResult, CapiStartResult>(result, funcExecutor);
            }
        }

        /// <summary>
        /// Projects each (key, JSON) error pair onto its key; used to build the start-failure
        /// message.
        /// </summary>
        [Serializable]
        internal class TupleKeySelector : FSharpFunc<Tuple<string, JsonValue>, string>
        {
            internal TupleKeySelector()
            {
            }

            public override string Invoke(Tuple<string, JsonValue> tuple)
            {
                return tuple.Item1;
            }
        }

        /// <summary>
        /// Re-runs the caller's computation through the CapiSession's own ExecuteIn once the
        /// post-restart delay has elapsed.
        /// </summary>
        [Serializable]
        internal class ExecuteAfterDelay<a> : FSharpFunc<Unit, FSharpAsync<a>>
        {
            public CapiSession @this;
            public FSharpFunc<CapiSessionState, FSharpAsync<SessionResult<a, CapiSessionError>>> comp;

            public override FSharpAsync<a> Invoke(Unit _arg9)
            {
                return ((IClientSession<CapiSessionState, CapiStartResult, CapiSessionError>) @this).ExecuteIn<a>(comp);
            }
        }

        /// <summary>
        /// Inspects the computation's session result: a bad session triggers restart and a delayed
        /// retry, anything else is unwrapped and returned.
        /// </summary>
        [Serializable]
        internal class HandleSessionResult<a> : FSharpFunc<SessionResult<a, CapiSessionError>, FSharpAsync<a>>
        {
            public CapiSession @this;
            public FSharpFunc<CapiSessionState, FSharpAsync<SessionResult<a, CapiSessionError>>> comp;

            public override FSharpAsync<a> Invoke(SessionResult<a, CapiSessionError> _arg8)
            {
                if (_arg8.IsBadSession)
                {
                    // restartSession is called before the delay, and the retry goes back through
                    // ExecuteIn rather than reusing the state that failed.
                    this.@this.restartSession();
                    ExecuteAfterDelay<a> repeat = new ExecuteAfterDelay<a>(this.@this, comp);
                    // The retry waits 2000 ms; the sleep is bound first so ExecuteAfterDelay runs
                    // only after it completes.
                    FSharpAsync<Unit> sleep = FSharpAsync.Sleep(2000);
                    return ExtraTopLevelOperators.DefaultAsyncBuilder.Bind<Unit, a>(sleep, repeat);
                }
                // Any result that is not BadSession is treated as SessionOk and cast directly to
                // read its item.
                SessionResult<a, CapiSessionError>.SessionOk ok = (SessionResult<a, CapiSessionError>.SessionOk)_arg8;
                a result = ok.item;
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Return(result);
            }
        }

        /// <summary>
        /// Runs the caller's computation with the state from a successful start, or fails the whole
        /// async when the session could not be started.
        /// </summary>
        [Serializable]
        internal class HandleStartResult<a> : FSharpFunc<CapiStartResult, FSharpAsync<a>>
        {
            public CapiSession @this;
            public FSharpFunc<CapiSessionState, FSharpAsync<SessionResult<a, CapiSessionError>>> comp;

            public override FSharpAsync<a> Invoke(CapiStartResult _arg7)
            {
                if (_arg7.IsStartError)
                {
                    CapiStartResult.StartError error = (CapiStartResult.StartError)_arg7;
                    var data = error.item.Item1;
                    // Only the keys of the error pairs are listed; e.g. pairs ("token", v1) and
                    // ("docid", v2) give "Couldn't start CAPI session: token, docid".
                    string message = ("Couldn't start CAPI session: " + string.Join(", ", SeqModule.Map(new TupleKeySelector(), data)));
                    throw new Exception(message);
                }
                CapiSessionState state = ((CapiStartResult.Started)_arg7).item;
                // The computation runs with the started state, and its session result goes to
                // HandleSessionResult, which holds the same comp for a possible retry.
                FSharpAsync<SessionResult<a, CapiSessionError>> async1 = comp.Invoke(state);
                HandleSessionResult<a> processResult = new HandleSessionResult<a>(this.@this, comp);
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Bind<SessionResult<a, CapiSessionError>, a>(async1, processResult);
            }
        }

        /// <summary>
        /// Awaits currentSession.Value to get the session's start result, then hands that result to
        /// HandleStartResult.
        /// </summary>
        [Serializable]
        internal class AwaitCurrentSession<a> : FSharpFunc<Unit, FSharpAsync<a>>
        {
            public CapiSession @this;
            public FSharpFunc<CapiSessionState, FSharpAsync<SessionResult<a, CapiSessionError>>> comp;

            public override FSharpAsync<a> Invoke(Unit unitVar)
            {
                FSharpAsync<CapiStartResult> async = this.@this.currentSession.Value;
                HandleStartResult<a> continuation = new HandleStartResult<a>(this.@this, comp);
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Bind<CapiStartResult, a>(async, continuation);
            }
        }

        /// <summary>
        /// Outermost step of running work in the session: refuses to run after disposal, otherwise
        /// chains into AwaitCurrentSession.
        /// </summary>
        [Serializable]
        internal class ExecuteIfNotDisposed<a> : FSharpFunc<Unit, FSharpAsync<a>>
        {
            public CapiSession @this;
            public FSharpFunc<CapiSessionState, FSharpAsync<SessionResult<a, CapiSessionError>>> comp;

            public override FSharpAsync<a> Invoke(Unit unitVar)
            {
                FSharpAsyncBuilder defaultAsyncBuilder = ExtraTopLevelOperators.DefaultAsyncBuilder;
                // isDisposed is read when the async runs, not when this object is created, so a
                // session disposed in between is still caught.
                if (this.@this.isDisposed)
                {
                    throw new Exception("CAPI session is disposed!");
                }
                // Combining Zero with a delayed AwaitCurrentSession means the current session is
                // not touched until after the disposed check has passed.
                return defaultAsyncBuilder.Combine<a>(defaultAsyncBuilder.Zero(), defaultAsyncBuilder.Delay<a>(new AwaitCurrentSession<a>(this.@this, comp)));
            }
        }

        /// <summary>
        /// Used with Option.Bind, so the result is None when either the outer optional settings or
        /// the selected pq value is None.
        /// </summary>
        [Serializable]
        internal class SettingsDialectSelector : FSharpFunc<Settings, FSharpOption<string>>
        {
            internal SettingsDialectSelector()
            {
            }

            public override FSharpOption<string> Invoke(Settings s)
            {
                return s.pq;
            }
        }

        /// <summary>
        /// Returns the call result unchanged, so binding with it yields the same result the client
        /// call produced.
        /// </summary>
        [Serializable]
        internal class ReturnResult : FSharpFunc<Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>, FSharpAsync<Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>>>
        {
            internal ReturnResult()
            {
            }

            public override FSharpAsync<Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>> Invoke(Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>> _arg1)
            {
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Return(_arg1);
            }
        }

        /// <summary>
        /// Builds the start request from the session's client name, client version, document id and
        /// the given token, plus an optional dialect from the user data, and sends it through
        /// commonApi.
        /// </summary>
        [Serializable]
        internal class BuildStartRequest : FSharpFunc<Unit, FSharpAsync<Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public CapiSession @this;
            public string token;
            public AuthUserData userData;

            public override FSharpAsync<Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>> Invoke(Unit unitVar)
            {
                var asyncDefaults = ExtraTopLevelOperators.DefaultAsyncBuilder;
                var client = this.@this.commonApi;
                FSharpList<FSharpOption<KeyValuePair<string, Elvera.Json.JsonValue>>> args;
                // Every field except dialect is always present; string values pass through
                // ToJsonValue, so a null becomes JSON null.
                FSharpOption<KeyValuePair<string, Elvera.Json.JsonValue>> item = FSharpOption<KeyValuePair<string, Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, Elvera.Json.JsonValue>("action", ToJsonValue("start")));
                string clientName = this.@this.clientName;
                FSharpOption<KeyValuePair<string, Elvera.Json.JsonValue>> option2 = FSharpOption<KeyValuePair<string, Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, Elvera.Json.JsonValue>("client", ToJsonValue(clientName)));
                clientName = this.@this.clientVersion;
                FSharpOption<KeyValuePair<string, Elvera.Json.JsonValue>> option3 = FSharpOption<KeyValuePair<string, Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, Elvera.Json.JsonValue>("clientVersion", ToJsonValue(clientName)));
                // The protocol version is fixed at "1.0" rather than taken from the session.
                FSharpOption<KeyValuePair<string, Elvera.Json.JsonValue>> option4 = FSharpOption<KeyValuePair<string, Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, Elvera.Json.JsonValue>("protocolVersion", ToJsonValue("1.0")));
                FSharpOption<KeyValuePair<string, Elvera.Json.JsonValue>> option5 = FSharpOption<KeyValuePair<string, Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, Elvera.Json.JsonValue>("token", ToJsonValue(token)));
                FSharpOption<KeyValuePair<string, Elvera.Json.JsonValue>> option1 = FSharpOption<KeyValuePair<string, Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, Elvera.Json.JsonValue>("docid", ToJsonValue(this.@this.docId)));
                // Takes the dialect from userData.qf through SettingsDialectSelector; if either
                // level is None, no dialect is set.
                FSharpOption<string> dialect = OptionModule.Bind<Settings, string>(new SettingsDialectSelector(), userData.qf);
                // Only the dialect entry can be None here, and it is placed last in the option
                // list.
                FSharpOption<KeyValuePair<string, Elvera.Json.JsonValue>> option7 = (dialect == null)
                    ? null
                    : FSharpOption<KeyValuePair<string, Elvera.Json.JsonValue>>.Some(new KeyValuePair<string, Elvera.Json.JsonValue>("dialect", ToJsonValue(dialect.Value)));
                // Field order in the list is action, client, clientVersion, protocolVersion,
                // token, docid, dialect.
                args = ListModule.OfArray<FSharpOption<KeyValuePair<string, Elvera.Json.JsonValue>>>(new FSharpOption<KeyValuePair<string, Elvera.Json.JsonValue>>[] { item, option2, option3, option4, option5, option1, option7 });
                // The optional pairs are turned into one JSON value and sent with client.Call; the
                // call result is then passed on through ReturnResult.
                return asyncDefaults.Bind<Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>, Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>>(client.Call(Elvera.Json.JsonValue.ofOptPairs(args)), new ReturnResult());
            }
        }
    }
}
