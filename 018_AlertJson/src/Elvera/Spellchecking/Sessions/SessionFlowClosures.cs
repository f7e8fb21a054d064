/*
 * Builds the asynchronous steps that start a CAPI spellchecking session and then run work against
 * it, as F# function objects chained with the async builder's Bind, Delay and TryWith. Starting
 * goes StartSessionWithRecovery, ExecuteStartInAuth inside the auth session's ExecuteIn,
 * StartWithAuthTuple, StartWithAuth, the session's start and sendContainerId calls, then
 * ParseSessionStartReply. LogAndActivateStarted, or StartFailureHandler on an exception, stores
 * the outcome as capiSession's Active status. Work goes DisposedCheckedRun,
 * CurrentSessionContinuation, StartResultHandler, SessionResultHandler, which throw on a failed
 * start or a bad session. Request closures build JSON "start" and "option" calls and turn
 * exceptions into Error results.
 */
using System.Diagnostics;
using System;
using System.Collections.Generic;
using Elvera.Api.Data;
using Elvera.Auth.Data;
using Elvera.Auth.Interfaces;
using Elvera.Api.Interfaces;
using Elvera.Api.SessionManagement;
using Elvera.Batteries.Errors;
using Elvera.Json;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using CallResult = Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue, System.Tuple<System.Tuple<string, Elvera.Json.JsonValue>[], Elvera.Json.JsonValue>>;
using StartOutcome = Elvera.Api.Interfaces.SessionResult<Elvera.Api.Interfaces.CapiStartResult, Elvera.Api.Interfaces.AuthSessionError>;
namespace Elvera.Spellchecking.Sessions
{
    internal static partial class SessionFlowClosures
    {
        /// <summary>
        /// A null string becomes JSON null rather than a JSON string, so a null clientSubtype is
        /// still sent, as "clientSubtype": null.
        /// </summary>
        private static JsonValue ToJson(string text)
        {
            return text == null ? JsonValue.Null : JsonValue.NewString(text);
        }

        /// <summary>
        /// Always yields Some, so every entry built with it stays in the request. The one entry
        /// that can be left out is the dialect entry, which the caller replaces with null (F# None)
        /// when there is no dialect.
        /// </summary>
        private static FSharpOption<KeyValuePair<string, JsonValue>> OptionalField(string key, JsonValue value)
        {
            return FSharpOption<KeyValuePair<string, JsonValue>>.Some(new KeyValuePair<string, JsonValue>(key, value));
        }

        /// <summary>
        /// Turns an exception into an already completed Error result whose message list has one
        /// entry: the exception message with JSON null as its data. The extra JSON value is also
        /// null. Both exception handlers below use it, so a thrown exception looks to callers like
        /// a failed call.
        /// </summary>
        private static FSharpAsync<CallResult> ErrorFromException(Exception exception)
        {
            Tuple<string, JsonValue>[] messages = new[] { new Tuple<string, JsonValue>(exception.Message, JsonValue.Null) };
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Return(CallResult.NewError(new Tuple<Tuple<string, JsonValue>[], JsonValue>(messages, JsonValue.Null)));
        }

        /// <summary>
        /// Turns the call result of the start sequence into a session result: an Error becomes
        /// BadSession carrying one message, and an Ok becomes SessionOk with a Started state.
        /// </summary>
        [Serializable]
        internal class ParseSessionStartReply : FSharpFunc<CallResult, FSharpAsync<StartOutcome>>
        {
            internal ParseSessionStartReply()
            {
            }

            public override FSharpAsync<StartOutcome> Invoke(CallResult reply)
            {
                // Only two cases of the result are handled: Error here, and anything else is cast
                // to Ok below.
                CallResult.Error error = reply as CallResult.Error;
                if (error != null)
                {
                    JsonValue errorData = error.Item.Item2;
                    Tuple<string, JsonValue>[] item = error.Item.Item1;
                    // Only the first error message is kept. With an empty message list the
                    // fallback pairs "unknown error" with the error's own JSON data, so that data
                    // is not lost.
                    FSharpOption<Tuple<string, JsonValue>> optionalMessage = SeqModule.TryHead(item);
                    Tuple<string, JsonValue> message = optionalMessage == null ? new Tuple<string, JsonValue>("unknown error", errorData) : optionalMessage.Value;
                    return ExtraTopLevelOperators.DefaultAsyncBuilder.Return(StartOutcome.NewBadSession(AuthSessionError.NewAuthSessionError(message)));
                }
                JsonValue initial = ((CallResult.Ok)reply).Item;
                FSharpAsyncBuilder builder = ExtraTopLevelOperators.DefaultAsyncBuilder;
                // The session id is read from the "sid" field with the weak string reader.
                JsonReader<string> sidReader = JsonR.field<string>("sid", JsonR.Weak.@string);
                Result<string, JsonError> response = sidReader.Item.Invoke(initial);
                Result<string, JsonError>.Ok sid = response as Result<string, JsonError>.Ok;
                // A missing or unreadable "sid" does not fail the start: the session still starts,
                // with an empty string as its id.
                string sessionId = sid == null ? "" : sid.Item;
                // The muted categories come as "userMuteCategories"; a reply without them (or with
                // unreadable ones) mutes none.
                JsonReader<MutedCategory[]> mutedReader = JsonReader<MutedCategory[]>.op_DotDivideBang(
                    new Tuple<string, MutedCategory[]>("userMuteCategories", new MutedCategory[0]), JsonR.arrayOf(MutedCategory.jsonReader));
                // Any reader failure is treated like an absent field, so the session starts with
                // an empty muted list instead of an error.
                Result<MutedCategory[], JsonError>.Ok muted = mutedReader.Item.Invoke(initial) as Result<MutedCategory[], JsonError>.Ok;
                // The new state is built from the session id, the number 0 and the muted
                // categories, and is always reported as SessionOk.
                return builder.Return(StartOutcome.NewSessionOk(CapiStartResult.NewStarted(new CapiSessionState(sessionId, 0, muted == null ? new MutedCategory[0] : muted.Item))));
            }
        }

        [Serializable]
        internal partial class StartAfterContainerId : FSharpFunc<CallResult, FSharpAsync<StartOutcome>>
        {
            /// <summary>
            /// Captures the session so the start reply can be followed by the container-id step on
            /// that same session.
            /// </summary>
            [DebuggerNonUserCode]
            internal StartAfterContainerId(CapiSession @this)
            {
                this.@this = @this;
            }

            public CapiSession @this;

            /// <summary>
            /// The start reply first goes through the session's sendContainerId, and only the reply
            /// that comes back from it is parsed. A failure in the container-id step therefore
            /// shows up as BadSession, just like a failed start.
            /// </summary>
            public override FSharpAsync<StartOutcome> Invoke(CallResult startReply)
            {
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Bind(this.@this.sendContainerId(startReply), new ParseSessionStartReply());
            }
        }

        [Serializable]
        internal partial class StartWithAuth : FSharpFunc<Unit, FSharpAsync<StartOutcome>>
        {
            /// <summary>
            /// Holds the three parts of the auth data so the start call can run later, when the
            /// delayed async is started.
            /// </summary>
            [DebuggerNonUserCode]
            internal StartWithAuth(CapiSession @this, AuthDetails auth, AuthUserData userData, DapiUserData dapi)
            {
                this.@this = @this;
                this.auth = auth;
                this.userData = userData;
                this.dapi = dapi;
            }

            public CapiSession @this;
            public AuthDetails auth;
            public AuthUserData userData;

            public DapiUserData dapi;

            /// <summary>
            /// Runs the session's start call with the captured auth data, then hands its reply to
            /// the container-id and parse steps.
            /// </summary>
            public override FSharpAsync<StartOutcome> Invoke(Unit unit)
            {
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Bind(this.@this.start(auth, userData, dapi), new StartAfterContainerId(this.@this));
            }
        }

        [Serializable]
        internal partial class StartWithAuthTuple : FSharpFunc<Tuple<AuthDetails, AuthUserData, DapiUserData>, FSharpAsync<StartOutcome>>
        {
            [DebuggerNonUserCode]
            internal StartWithAuthTuple(CapiSession @this)
            {
                this.@this = @this;
            }

            public CapiSession @this;

            /// <summary>
            /// Unpacks the auth tuple that the auth session supplies. Delay keeps the start from
            /// running until the returned async is actually run, not at the moment this function is
            /// called.
            /// </summary>
            public override FSharpAsync<StartOutcome> Invoke(Tuple<AuthDetails, AuthUserData, DapiUserData> tupledArg)
            {
                AuthDetails auth = tupledArg.Item1;
                AuthUserData userData = tupledArg.Item2;
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new StartWithAuth(this.@this, auth, userData, tupledArg.Item3));
            }
        }

        /// <summary>
        /// Used as the final step of the printf formatter, so the formatted text is returned
        /// unchanged.
        /// </summary>
        [Serializable]
        internal class IdentityString : FSharpFunc<string, string>
        {
            internal IdentityString()
            {
            }

            public override string Invoke(string x)
            {
                return Operators.Identity(x);
            }
        }

        [Serializable]
        internal partial class LogAndActivateStarted : FSharpFunc<CapiStartResult, FSharpAsync<CapiStartResult>>
        {
            [DebuggerNonUserCode]
            internal LogAndActivateStarted(CapiSession @this)
            {
                this.@this = @this;
            }

            public CapiSession @this;

            /// <summary>
            /// Logs the start result with %A formatting, then stores it as capiSession's Active
            /// status before returning it. Whatever result reaches this step is stored in this way.
            /// </summary>
            public override FSharpAsync<CapiStartResult> Invoke(CapiStartResult started)
            {
                PrintfFormat<FSharpFunc<CapiStartResult, string>, Unit, string, string> format = new PrintfFormat<FSharpFunc<CapiStartResult, string>, Unit, string, string, CapiStartResult>("Started new capi session: %A");
                this.@this.log.Info<string>(PrintfModule.PrintFormatToStringThen(new IdentityString(), format).Invoke(started));
                this.@this.capiSession.Set(SessionStatus<CapiStartResult>.NewActive(started));
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Return(started);
            }
        }

        [Serializable]
        internal partial class ExecuteStartInAuth : FSharpFunc<Unit, FSharpAsync<CapiStartResult>>
        {
            [DebuggerNonUserCode]
            internal ExecuteStartInAuth(CapiSession @this)
            {
                this.@this = @this;
            }

            public CapiSession @this;

            /// <summary>
            /// Runs the start inside the auth session's ExecuteIn, which supplies the auth tuple.
            /// The result is then logged and stored.
            /// </summary>
            public override FSharpAsync<CapiStartResult> Invoke(Unit unit)
            {
                IClientSession<Tuple<AuthDetails, AuthUserData, DapiUserData>, AuthSessionStatus, AuthSessionError> authSession = this.@this.authSession;
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Bind(authSession.ExecuteIn<CapiStartResult>(new StartWithAuthTuple(this.@this)), new LogAndActivateStarted(this.@this));
            }
        }

        [Serializable]
        internal partial class StartFailureHandler : FSharpFunc<Exception, FSharpAsync<CapiStartResult>>
        {
            [DebuggerNonUserCode]
            internal StartFailureHandler(CapiSession @this)
            {
                this.@this = @this;
            }

            public CapiSession @this;

            /// <summary>
            /// Logs the exception, then builds a StartError that holds the exception message with
            /// JSON null data. That StartError is stored as the Active status and also returned. A
            /// thrown start therefore still leaves a definite status, and StartResultHandler later
            /// reports it as "Couldn't start CAPI session".
            /// </summary>
            public override FSharpAsync<CapiStartResult> Invoke(Exception exception)
            {
                this.@this.log.ErrorException("Cannot start new capi session", exception);
                Tuple<string, JsonValue>[] errors = new[] { new Tuple<string, JsonValue>(exception.Message, JsonValue.Null) };
                CapiStartResult failed = CapiStartResult.NewStartError(new Tuple<Tuple<string, JsonValue>[], JsonValue>(errors, JsonValue.Null));
                this.@this.capiSession.Set(SessionStatus<CapiStartResult>.NewActive(failed));
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Return(failed);
            }
        }

        [Serializable]
        internal partial class StartSessionWithRecovery : FSharpFunc<Unit, FSharpAsync<CapiStartResult>>
        {
            [DebuggerNonUserCode]
            internal StartSessionWithRecovery(CapiSession @this)
            {
                this.@this = @this;
            }

            public CapiSession @this;

            /// <summary>
            /// Delay puts the whole start, including any exception thrown while the async is built,
            /// inside TryWith. This way StartFailureHandler catches it instead of the exception
            /// reaching the caller.
            /// </summary>
            public override FSharpAsync<CapiStartResult> Invoke(Unit unit)
            {
                this.@this.log.Debug<string>("Starting new session");
                FSharpAsyncBuilder builder = ExtraTopLevelOperators.DefaultAsyncBuilder;
                return builder.TryWith(builder.Delay(new ExecuteStartInAuth(this.@this)), new StartFailureHandler(this.@this));
            }
        }

        /// <summary>
        /// Decides whether a WebSocket status counts as an abnormal end.
        /// </summary>
        [Serializable]
        internal sealed class IsAbnormalClose
        {
            public IsAbnormalClose()
            {
            }

            /// <summary>
            /// A close with code 1001 returns false, and a close with any other code returns true.
            /// Disconnected returns true, and every other status returns false.
            /// </summary>
            internal bool Invoke(WebSocketConnectionStatus status)
            {
                if (status.IsWsConnectionClosed)
                {
                    WebSocketConnectionStatus.WsConnectionClosed closed = (WebSocketConnectionStatus.WsConnectionClosed)status;
                    return closed.item != 1001;
                }
                return status.IsDisconnected;
            }
        }

        [Serializable]
        internal sealed partial class DisconnectHandler
        {
            [DebuggerNonUserCode]
            internal DisconnectHandler(CapiSession @this)
            {
                this.@this = @this;
            }

            public CapiSession @this;

            /// <summary>
            /// The status is ignored: every call switches the session to Disconnected.
            /// </summary>
            internal void Invoke(WebSocketConnectionStatus status)
            {
                this.@this.switchTo(CapiStartResult.Disconnected);
            }
        }

        [Serializable]
        internal partial class SessionResultHandler<TResult> : FSharpFunc<SessionResult<TResult, CapiSessionError>, FSharpAsync<TResult>>
        {
            [DebuggerNonUserCode]
            internal SessionResultHandler(CapiSession @this)
            {
                this.@this = @this;
            }

            public CapiSession @this;

            /// <summary>
            /// BadSession first closes the web socket and switches to Disconnected, and only then
            /// throws. That way the next use does not reuse the broken session. The exception
            /// message carries only the error text, not its JSON data.
            /// </summary>
            public override FSharpAsync<TResult> Invoke(SessionResult<TResult, CapiSessionError> result)
            {
                SessionResult<TResult, CapiSessionError>.BadSession badSession = result as SessionResult<TResult, CapiSessionError>.BadSession;
                if (badSession != null)
                {
                    Tuple<string, JsonValue> error = badSession.item.item;
                    this.@this.tryCloseWebSocket();
                    this.@this.switchTo(CapiStartResult.Disconnected);
                    throw new Exception("Bad CAPI session: " + error.Item1);
                }
                // Anything that is not BadSession is taken to be SessionOk, and its value is
                // returned as the result of the work.
                SessionResult<TResult, CapiSessionError>.SessionOk ok = (SessionResult<TResult, CapiSessionError>.SessionOk)result;
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Return(ok.item);
            }
        }

        /// <summary>
        /// Picks the message text from an error entry, for joining into exception messages.
        /// </summary>
        [Serializable]
        internal class ErrorMessageSelector : FSharpFunc<Tuple<string, JsonValue>, string>
        {
            internal ErrorMessageSelector()
            {
            }

            public override string Invoke(Tuple<string, JsonValue> tuple)
            {
                return tuple.Item1;
            }
        }

        [Serializable]
        internal partial class StartResultHandler<TResult> : FSharpFunc<CapiStartResult, FSharpAsync<TResult>>
        {
            [DebuggerNonUserCode]
            internal StartResultHandler(CapiSession @this, FSharpFunc<CapiSessionState, FSharpAsync<SessionResult<TResult, CapiSessionError>>> comp)
            {
                this.@this = @this;
                this.comp = comp;
            }

            public CapiSession @this;
            public FSharpFunc<CapiSessionState, FSharpAsync<SessionResult<TResult, CapiSessionError>>> comp;

            /// <summary>
            /// Checks the start result before the work runs. StartError closes the web socket and
            /// throws; for example, messages "a" and "b" give "Couldn't start CAPI session: a, b".
            /// Disconnected throws without closing. Started runs the work with the session state
            /// and passes its result to SessionResultHandler.
            /// </summary>
            public override FSharpAsync<TResult> Invoke(CapiStartResult startResult)
            {
                if (startResult.IsStartError)
                {
                    Tuple<string, JsonValue>[] errors = ((CapiStartResult.StartError)startResult).item.Item1;
                    this.@this.tryCloseWebSocket();
                    throw new Exception("Couldn't start CAPI session: " + string.Join(", ", SeqModule.Map(new ErrorMessageSelector(), errors)));
                }
                if (startResult.IsDisconnected)
                {
                    throw new Exception("Bad CAPI session, Disconnected");
                }
                CapiSessionState state = ((CapiStartResult.Started)startResult).item;
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Bind(comp.Invoke(state), new SessionResultHandler<TResult>(this.@this));
            }
        }

        [Serializable]
        internal partial class CurrentSessionContinuation<TResult> : FSharpFunc<Unit, FSharpAsync<TResult>>
        {
            [DebuggerNonUserCode]
            internal CurrentSessionContinuation(CapiSession @this, FSharpFunc<CapiSessionState, FSharpAsync<SessionResult<TResult, CapiSessionError>>> comp)
            {
                this.@this = @this;
                this.comp = comp;
            }

            public CapiSession @this;
            public FSharpFunc<CapiSessionState, FSharpAsync<SessionResult<TResult, CapiSessionError>>> comp;

            /// <summary>
            /// Waits on the session's currentSession value for a start result, then checks it
            /// before running the work.
            /// </summary>
            public override FSharpAsync<TResult> Invoke(Unit unit)
            {
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Bind(this.@this.currentSession.Value, new StartResultHandler<TResult>(this.@this, comp));
            }
        }

        [Serializable]
        internal partial class DisposedCheckedRun<TResult> : FSharpFunc<Unit, FSharpAsync<TResult>>
        {
            [DebuggerNonUserCode]
            internal DisposedCheckedRun(CapiSession @this, FSharpFunc<CapiSessionState, FSharpAsync<SessionResult<TResult, CapiSessionError>>> comp)
            {
                this.@this = @this;
                this.comp = comp;
            }

            public CapiSession @this;
            public FSharpFunc<CapiSessionState, FSharpAsync<SessionResult<TResult, CapiSessionError>>> comp;

            /// <summary>
            /// The disposed check happens when the delayed async runs, not when the closure is
            /// created. A session disposed in between is therefore still rejected.
            /// </summary>
            public override FSharpAsync<TResult> Invoke(Unit unit)
            {
                FSharpAsyncBuilder builder = ExtraTopLevelOperators.DefaultAsyncBuilder;
                if (this.@this.isDisposed)
                {
                    throw new Exception("CAPI session is disposed!");
                }
                // Zero is a no-op, so Combine just runs the delayed continuation after the
                // disposed check.
                return builder.Combine(builder.Zero(), builder.Delay(new CurrentSessionContinuation<TResult>(this.@this, comp)));
            }
        }

        /// <summary>
        /// Picks DialectStrong from the settings. Because OptionModule.Bind is used, missing
        /// settings and a missing dialect both give None.
        /// </summary>
        [Serializable]
        internal class DialectSelector : FSharpFunc<Settings, FSharpOption<string>>
        {
            internal DialectSelector()
            {
            }

            public override FSharpOption<string> Invoke(Settings s)
            {
                return s.DialectStrong;
            }
        }

        [Serializable]
        internal class ReturnResult : FSharpFunc<CallResult, FSharpAsync<CallResult>>
        {
            internal ReturnResult()
            {
            }

            public override FSharpAsync<CallResult> Invoke(CallResult result)
            {
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Return(result);
            }
        }

        [Serializable]
        internal partial class SendStartRequest : FSharpFunc<Unit, FSharpAsync<CallResult>>
        {
            [DebuggerNonUserCode]
            internal SendStartRequest(CapiSession @this, AuthDetails auth, AuthUserData userData, DapiUserData dapi)
            {
                this.@this = @this;
                this.auth = auth;
                this.userData = userData;
                this.dapi = dapi;
            }

            public CapiSession @this;
            public AuthDetails auth;
            public AuthUserData userData;
            public DapiUserData dapi;

            /// <summary>
            /// Asks the web socket to connect with the auth and DAPI data before the start call is
            /// built and sent.
            /// </summary>
            public override FSharpAsync<CallResult> Invoke(Unit unit)
            {
                this.@this.commonApi.WebSocket.ConnectAsync(auth, dapi);
                FSharpOption<string> dialect = OptionModule.Bind(new DialectSelector(), userData.Settings);
                FSharpAsyncBuilder builder = ExtraTopLevelOperators.DefaultAsyncBuilder;
                ICapiClient client = this.@this.commonApi;
                // The start request carries the action, the client name, subtype and version, the
                // fixed protocol version "1.0" and the document id. The dialect entry is None when
                // the settings give no dialect.
                FSharpList<FSharpOption<KeyValuePair<string, JsonValue>>> fields = ListModule.OfArray(new[]
                {
                    OptionalField("action", ToJson("start")),
                    OptionalField("client", ToJson(this.@this.clientName)),
                    OptionalField("clientSubtype", ToJson(this.@this.clientSubtype)),
                    OptionalField("clientVersion", ToJson(this.@this.clientVersion)),
                    OptionalField("protocolVersion", ToJson("1.0")),
                    OptionalField("docid", ToJson(this.@this.docId)),
                    dialect == null ? null : OptionalField("dialect", ToJson(dialect.Value))
                });
                return builder.Bind(client.Call(JsonValue.ofOptPairs(fields)), new ReturnResult());
            }
        }

        [Serializable]
        internal class ExceptionToError : FSharpFunc<Exception, FSharpAsync<CallResult>>
        {
            internal ExceptionToError()
            {
            }

            public override FSharpAsync<CallResult> Invoke(Exception exception)
            {
                return ErrorFromException(exception);
            }
        }

        [Serializable]
        internal partial class SendStartRequestSafe : FSharpFunc<Unit, FSharpAsync<CallResult>>
        {
            [DebuggerNonUserCode]
            internal SendStartRequestSafe(CapiSession @this, AuthDetails auth, AuthUserData userData, DapiUserData dapi)
            {
                this.@this = @this;
                this.auth = auth;
                this.userData = userData;
                this.dapi = dapi;
            }

            public CapiSession @this;
            public AuthDetails auth;
            public AuthUserData userData;
            public DapiUserData dapi;

            /// <summary>
            /// Wraps the start request so that any exception, thrown or raised while the call runs,
            /// becomes an Error result instead of a faulted async.
            /// </summary>
            public override FSharpAsync<CallResult> Invoke(Unit unit)
            {
                FSharpAsyncBuilder builder = ExtraTopLevelOperators.DefaultAsyncBuilder;
                return builder.TryWith(builder.Delay(new SendStartRequest(this.@this, auth, userData, dapi)), new ExceptionToError());
            }
        }

        [Serializable]
        internal class ReturnResultPassthrough : FSharpFunc<CallResult, FSharpAsync<CallResult>>
        {
            internal ReturnResultPassthrough()
            {
            }

            public override FSharpAsync<CallResult> Invoke(CallResult result)
            {
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Return(result);
            }
        }

        [Serializable]
        internal partial class SendOptionRequest : FSharpFunc<Unit, FSharpAsync<CallResult>>
        {
            [DebuggerNonUserCode]
            internal SendOptionRequest(CapiSession @this, string name, string value)
            {
                this.@this = @this;
                this.name = name;
                this.value = value;
            }

            public CapiSession @this;
            public string name;
            public string value;

            /// <summary>
            /// Sends {"action":"option","name":name,"value":value}; a null value is sent as JSON
            /// null.
            /// </summary>
            public override FSharpAsync<CallResult> Invoke(Unit unit)
            {
                FSharpAsyncBuilder builder = ExtraTopLevelOperators.DefaultAsyncBuilder;
                ICapiClient client = this.@this.commonApi;
                FSharpList<KeyValuePair<string, JsonValue>> pairs = ListModule.OfArray(new[]
                {
                    new KeyValuePair<string, JsonValue>("action", ToJson("option")),
                    new KeyValuePair<string, JsonValue>("name", ToJson(name)),
                    new KeyValuePair<string, JsonValue>("value", ToJson(value))
                });
                return builder.Bind(client.Call(JsonValue.ofPairs(pairs)), new ReturnResultPassthrough());
            }
        }

        /// <summary>
        /// Holds a call result and returns it as an already finished async.
        /// </summary>
        [Serializable]
        internal class ReturnCapturedResult : FSharpFunc<Unit, FSharpAsync<CallResult>>
        {
            public CallResult startReply;

            internal ReturnCapturedResult(CallResult startReply)
            {
                this.startReply = startReply;
            }

            public override FSharpAsync<CallResult> Invoke(Unit unit)
            {
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Return(startReply);
            }
        }

        [Serializable]
        internal class ReturnIfError : FSharpFunc<CallResult, FSharpAsync<CallResult>>
        {
            public CallResult startReply;

            internal ReturnIfError(CallResult startReply)
            {
                this.startReply = startReply;
            }

            /// <summary>
            /// An Error reply to the option call takes the place of the start reply, so the start
            /// is seen as failed. Otherwise the original start reply is passed on, so the parser
            /// reads "sid" from it and not from the option reply. If the start reply itself is an
            /// Error, it still passes through.
            /// </summary>
            public override FSharpAsync<CallResult> Invoke(CallResult optionReply)
            {
                if (optionReply is CallResult.Error)
                {
                    return ExtraTopLevelOperators.DefaultAsyncBuilder.Return(optionReply);
                }
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Return(startReply);
            }
        }

        [Serializable]
        internal partial class SendContainerIdOption : FSharpFunc<Unit, FSharpAsync<CallResult>>
        {
            [DebuggerNonUserCode]
            internal SendContainerIdOption(CapiSession @this, CallResult startReply)
            {
                this.@this = @this;
                this.startReply = startReply;
            }

            public CapiSession @this;
            public CallResult startReply;

            /// <summary>
            /// Sends the session's containerId as the "gnar_containerId" option, then keeps the
            /// start reply unless that option call fails.
            /// </summary>
            public override FSharpAsync<CallResult> Invoke(Unit unit)
            {
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Bind(this.@this.sendOption("gnar_containerId", this.@this.containerId), new ReturnIfError(startReply));
            }
        }

        [Serializable]
        internal class ExceptionToErrorResult : FSharpFunc<Exception, FSharpAsync<CallResult>>
        {
            internal ExceptionToErrorResult()
            {
            }

            public override FSharpAsync<CallResult> Invoke(Exception exception)
            {
                return ErrorFromException(exception);
            }
        }

        [Serializable]
        internal partial class SendContainerIdIfPresent : FSharpFunc<Unit, FSharpAsync<CallResult>>
        {
            [DebuggerNonUserCode]
            internal SendContainerIdIfPresent(CapiSession @this, CallResult startReply)
            {
                this.@this = @this;
                this.startReply = startReply;
            }

            public CapiSession @this;
            public CallResult startReply;

            /// <summary>
            /// With a null or empty containerId, no option is sent and the start reply passes
            /// through unchanged. Otherwise exceptions from the option call become Error results,
            /// which ReturnIfError's caller then parses as a bad session.
            /// </summary>
            public override FSharpAsync<CallResult> Invoke(Unit unit)
            {
                FSharpAsyncBuilder builder = ExtraTopLevelOperators.DefaultAsyncBuilder;
                if (string.IsNullOrEmpty(this.@this.containerId))
                {
                    return builder.Return(startReply);
                }
                return builder.TryWith(builder.Delay(new SendContainerIdOption(this.@this, startReply)), new ExceptionToErrorResult());
            }
        }

        /// <summary>
        /// Holds a start result and returns it as an already finished async.
        /// </summary>
        [Serializable]
        internal class ReturnMode : FSharpFunc<Unit, FSharpAsync<CapiStartResult>>
        {
            public CapiStartResult mode;

            internal ReturnMode(CapiStartResult mode)
            {
                this.mode = mode;
            }

            public override FSharpAsync<CapiStartResult> Invoke(Unit unit)
            {
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Return(mode);
            }
        }
    }
}
