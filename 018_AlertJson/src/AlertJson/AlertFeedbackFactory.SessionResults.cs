/*
 * Builds the F# async steps that run requests inside a spellchecking session and turn their JSON
 * replies into typed results, with each step written as a closure object that derives from
 * FSharpFunc. A reply is a Result whose Ok case holds a JsonValue and whose Error case holds an
 * array of name/JsonValue pairs plus one more JsonValue. On the session path,
 * DelayedSessionComputation defers a request until the async starts, RunSessionComputation binds
 * that request to SessionResultClassifier, and the classifier yields either BadSession or
 * SessionOk. On the enhancement path, SessionTokenEnhancement sends a request through the session
 * and binds ResultToEnhancementAsync, which parses the JSON with ParseEnhancementResult.
 * FeedbackResultMapper turns any error into a single fixed message.
 */
using Elvera.Batteries.Errors;
using Elvera.Json;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace AlertJson
{
    internal static partial class AlertFeedbackFactory
    {
        internal sealed partial class ResultToEnhancementAsync : FSharpFunc<Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>, FSharpAsync<Elvera.Api.Data.EnhancementResult>>
        {
            /// <summary>
            /// Maps a raw reply to an async EnhancementResult in three steps: widen the error
            /// payload to object, parse the Ok JSON, then either fail or wrap the parsed value. An
            /// Error reply never reaches the parser; its pair array and trailing JsonValue travel
            /// on as the error item.
            /// </summary>
            public override FSharpAsync<Elvera.Api.Data.EnhancementResult> Invoke(Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>> response)
            {
                Result<Elvera.Api.Data.EnhancementResult, object> enhancementResult;
                Result<JsonValue, object> jsonResult;
                Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>.Error errorCase;
                Tuple<Tuple<string, JsonValue>[], JsonValue> errorDetails;
                Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>.Ok okCase;
                Result<JsonValue, object> mappedJson;
                // First step: the Error case keeps its tuple but is retyped to object, so the
                // later stages can hold parser errors of other types in the same Result.
                if (response is Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>.Error)
                {
                    errorCase = (Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>.Error)response;
                    errorDetails = errorCase.Item;
                    mappedJson = Result<JsonValue, object>.NewError(errorDetails);
                }
                else
                {
                    okCase = (Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>.Ok)response;
                    mappedJson = Result<JsonValue, object>.NewOk(okCase.Item);
                }
                jsonResult = mappedJson;
                Result<JsonValue, object>.Error jsonError;
                Result<JsonValue, object>.Ok jsonOk;
                Result<Elvera.Api.Data.EnhancementResult, object> parsed;
                // Second step: only Ok JSON is handed to ParseEnhancementResult. An error from the
                // first step is copied over unchanged, so from here on a reply error and a parse
                // error are handled the same way.
                if (jsonResult is Result<JsonValue, object>.Error)
                {
                    jsonError = (Result<JsonValue, object>.Error)jsonResult;
                    parsed = Result<Elvera.Api.Data.EnhancementResult, object>.NewError(jsonError.Item);
                }
                else
                {
                    jsonOk = (Result<JsonValue, object>.Ok)jsonResult;
                    parsed = AlertFeedbackFactory.ParseEnhancementResult(jsonOk.Item);
                }
                enhancementResult = parsed;
                Result<Elvera.Api.Data.EnhancementResult, object>.Error resultError;
                object failure;
                Elvera.Api.Data.EnhancementResult result;
                // Third step: any error, whether it came from the reply or from the parser, ends
                // the workflow here.
                if (enhancementResult is Result<Elvera.Api.Data.EnhancementResult, object>.Error)
                {
                    resultError = (Result<Elvera.Api.Data.EnhancementResult, object>.Error)enhancementResult;
                    failure = resultError.Item;
                    // PrintFormatToStringThenFail is F#'s failwithf. It renders the failure with
                    // %A and throws an exception that carries that text, so for a reply error the
                    // message shows the pair array and the JsonValue.
                    result = PrintfModule.PrintFormatToStringThenFail<FSharpFunc<object, Elvera.Api.Data.EnhancementResult>, Elvera.Api.Data.EnhancementResult>((Microsoft.FSharp.Core.PrintfFormat<Microsoft.FSharp.Core.FSharpFunc<object, Elvera.Api.Data.EnhancementResult>, Microsoft.FSharp.Core.Unit, string, Elvera.Api.Data.EnhancementResult>)new Microsoft.FSharp.Core.PrintfFormat<FSharpFunc<object, Elvera.Api.Data.EnhancementResult>, Unit, string, Elvera.Api.Data.EnhancementResult, object>("%A")).Invoke(failure);
                    return AsyncPrimitives.MakeAsync<Elvera.Api.Data.EnhancementResult>(new EnhancementResultSuccess(result));
                }

                Result<Elvera.Api.Data.EnhancementResult, object>.Ok resultOk = (Result<Elvera.Api.Data.EnhancementResult, object>.Ok)enhancementResult;
                result = resultOk.Item;
                // Success path: the parsed result is handed to EnhancementResultSuccessAlt, which
                // is the body that makes the async.
                return AsyncPrimitives.MakeAsync<Elvera.Api.Data.EnhancementResult>(new EnhancementResultSuccessAlt(result));
            }
        }

        /// <summary>
        /// Async body for a let!-style step. It runs computation, passes the reply to binder, and
        /// continues with whatever async binder returns. SessionTokenEnhancement uses it to chain
        /// the session request to ResultToEnhancementAsync.
        /// </summary>
        [global::System.Serializable]
        internal sealed class BindEnhancementAsync : FSharpFunc<AsyncActivation<Elvera.Api.Data.EnhancementResult>, AsyncReturn>
        {
            /// <summary>
            /// The async that produces the reply. It runs only when the async machinery calls
            /// Invoke, not when this object is constructed.
            /// </summary>
            [global::System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>> computation;
            /// <summary>
            /// Continuation applied to the reply; in the code shown it is a
            /// ResultToEnhancementAsync.
            /// </summary>
            [global::System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>, FSharpAsync<Elvera.Api.Data.EnhancementResult>> binder;

            [global::System.Diagnostics.DebuggerNonUserCode]
            internal BindEnhancementAsync(FSharpAsync<Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>> computation, FSharpFunc<Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>, FSharpAsync<Elvera.Api.Data.EnhancementResult>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<Elvera.Api.Data.EnhancementResult> ctxt)
            {
                // AsyncPrimitives.Bind starts computation under ctxt and, on success, calls binder
                // with the reply. Exceptions and cancellation go to the handlers in ctxt rather
                // than to binder.
                return AsyncPrimitives.Bind<Elvera.Api.Data.EnhancementResult, Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>>(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// Delayed body that requests synonyms for one token in the session and yields the parsed
        /// EnhancementResult. Both fields are public and are set by whoever creates the closure;
        /// Invoke reads them each time it runs.
        /// </summary>
        [global::System.Serializable]
        internal sealed class SessionTokenEnhancement : FSharpFunc<Unit, FSharpAsync<Elvera.Api.Data.EnhancementResult>>
        {
            public Elvera.Api.SpellcheckingApi.SpellcheckingSession @this;
            /// <summary>
            /// Token start position, passed to SynonymsRequestStarter together with the session.
            /// </summary>
            public int tokenStart;

            public override FSharpAsync<Elvera.Api.Data.EnhancementResult> Invoke(Unit unitVar)
            {
                // inThisSession wraps the starter and gives back the reply as an async.
                FSharpAsync<Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>> request = @this.inThisSession(new SynonymsRequestStarter(@this, tokenStart));
                // A new mapper is created on each call; it holds no fields.
                FSharpFunc<Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>, FSharpAsync<Elvera.Api.Data.EnhancementResult>> continuation = new ResultToEnhancementAsync();
                // Chains the request to the mapper so the parsed result becomes this async's
                // value. A reply error or parse error throws from the mapper instead.
                return AsyncPrimitives.MakeAsync<Elvera.Api.Data.EnhancementResult>(new BindEnhancementAsync(request, continuation));
            }
        }

        /// <summary>
        /// Async body that completes at once with a stored SessionResult. SessionResultClassifier
        /// uses it for the BadSession case.
        /// </summary>
        [global::System.Serializable]
        internal sealed class SessionOkContinuation : FSharpFunc<AsyncActivation<Elvera.Api.Interfaces.SessionResult<Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>, Elvera.Api.Interfaces.CapiSessionError>>, AsyncReturn>
        {
            [global::System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Elvera.Api.Interfaces.SessionResult<Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>, Elvera.Api.Interfaces.CapiSessionError> value;

            [global::System.Diagnostics.DebuggerNonUserCode]
            internal SessionOkContinuation(Elvera.Api.Interfaces.SessionResult<Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>, Elvera.Api.Interfaces.CapiSessionError> value)
            {
                this.value = value;
            }
            public override AsyncReturn Invoke(AsyncActivation<Elvera.Api.Interfaces.SessionResult<Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>, Elvera.Api.Interfaces.CapiSessionError>> ctxt)
            {
                // OnSuccess hands value to the waiting continuation without doing any further
                // work.
                return ctxt.OnSuccess(value);
            }
        }

        /// <summary>
        /// Behaves the same as SessionOkContinuation and completes at once with the stored value.
        /// The classifier uses it for the SessionOk case.
        /// </summary>
        [global::System.Serializable]
        internal sealed class SessionResultContinuation : FSharpFunc<AsyncActivation<Elvera.Api.Interfaces.SessionResult<Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>, Elvera.Api.Interfaces.CapiSessionError>>, AsyncReturn>
        {
            [global::System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Elvera.Api.Interfaces.SessionResult<Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>, Elvera.Api.Interfaces.CapiSessionError> value;

            [global::System.Diagnostics.DebuggerNonUserCode]
            internal SessionResultContinuation(Elvera.Api.Interfaces.SessionResult<Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>, Elvera.Api.Interfaces.CapiSessionError> value)
            {
                this.value = value;
            }
            public override AsyncReturn Invoke(AsyncActivation<Elvera.Api.Interfaces.SessionResult<Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>, Elvera.Api.Interfaces.CapiSessionError>> ctxt)
            {
                return ctxt.OnSuccess(value);
            }
        }

        /// <summary>
        /// Sorts a raw reply into a SessionResult. An Error reply becomes BadSession carrying one
        /// CapiSessionError, and an Ok reply becomes SessionOk wrapping the reply itself. The
        /// session is kept only so it can choose the error.
        /// </summary>
        [global::System.Serializable]
        internal sealed class SessionResultClassifier : FSharpFunc<Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>, FSharpAsync<Elvera.Api.Interfaces.SessionResult<Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>, Elvera.Api.Interfaces.CapiSessionError>>>
        {
            [DebuggerNonUserCode]
            internal SessionResultClassifier(Elvera.Api.SpellcheckingApi.SpellcheckingSession @this)
            {
                this.@this = @this;
            }

            /// <summary>
            /// Session whose getFirstErrorOrAny chooses the error for a BadSession result.
            /// </summary>
            [global::System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Elvera.Api.SpellcheckingApi.SpellcheckingSession @this;

            public override FSharpAsync<Elvera.Api.Interfaces.SessionResult<Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>, Elvera.Api.Interfaces.CapiSessionError>> Invoke(Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>> response)
            {
                Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>.Error errorCase;
                Tuple<Tuple<string, JsonValue>[], JsonValue> errorDetails;
                Elvera.Api.Interfaces.SessionResult<Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>, Elvera.Api.Interfaces.CapiSessionError> sessionResult;
                // Error case: the tuple is split into its pair array and its trailing JsonValue,
                // and the session's getFirstErrorOrAny picks one error from them.
                if (response is Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>.Error)
                {
                    errorCase = (Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>.Error)response;
                    errorDetails = errorCase.Item;
                    var gdrs = errorDetails.Item1;
                    var firstChatGdr = errorDetails.Item2;
                    // The array is passed as an IEnumerable of pairs, which is the form
                    // getFirstErrorOrAny takes.
                    IEnumerable<Tuple<string, JsonValue>> errors = gdrs;
                    // The chosen value is wrapped first in CapiSessionError and then in
                    // BadSession. The pair array itself is not kept in the result.
                    sessionResult = Elvera.Api.Interfaces.SessionResult<Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>, Elvera.Api.Interfaces.CapiSessionError>.NewBadSession(Elvera.Api.Interfaces.CapiSessionError.NewCapiSessionError(@this.getFirstErrorOrAny<JsonValue>(errors, firstChatGdr)));
                    return AsyncPrimitives.MakeAsync<Elvera.Api.Interfaces.SessionResult<Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>, Elvera.Api.Interfaces.CapiSessionError>>(new SessionOkContinuation(sessionResult));
                }

                // Ok case: the whole Result, still in its Ok shape, is stored inside SessionOk, so
                // callers unwrap twice to reach the JsonValue. For example, Ok j becomes
                // SessionOk(Ok j).
                sessionResult = Elvera.Api.Interfaces.SessionResult<Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>, Elvera.Api.Interfaces.CapiSessionError>.NewSessionOk(response);
                return AsyncPrimitives.MakeAsync<Elvera.Api.Interfaces.SessionResult<Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>, Elvera.Api.Interfaces.CapiSessionError>>(new SessionResultContinuation(sessionResult));
            }
        }

        /// <summary>
        /// Bind step for the session path. It runs computation and feeds the reply to binder, which
        /// in RunSessionComputation is a SessionResultClassifier.
        /// </summary>
        [global::System.Serializable]
        internal sealed class BindSessionResult : FSharpFunc<AsyncActivation<Elvera.Api.Interfaces.SessionResult<Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>, Elvera.Api.Interfaces.CapiSessionError>>, AsyncReturn>
        {
            [global::System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>> computation;
            [global::System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>, FSharpAsync<Elvera.Api.Interfaces.SessionResult<Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>, Elvera.Api.Interfaces.CapiSessionError>>> binder;

            [global::System.Diagnostics.DebuggerNonUserCode]
            internal BindSessionResult(FSharpAsync<Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>> computation, FSharpFunc<Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>, FSharpAsync<Elvera.Api.Interfaces.SessionResult<Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>, Elvera.Api.Interfaces.CapiSessionError>>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<Elvera.Api.Interfaces.SessionResult<Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>, Elvera.Api.Interfaces.CapiSessionError>> ctxt)
            {
                // Uses the same AsyncPrimitives.Bind as BindEnhancementAsync, typed here for
                // SessionResult output.
                return AsyncPrimitives.Bind<Elvera.Api.Interfaces.SessionResult<Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>, Elvera.Api.Interfaces.CapiSessionError>, Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>>(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// Body of a delayed async. It calls comp with the captured session state to get the reply,
        /// then binds that reply to a classifier for the same session. DelayedSessionComputation
        /// creates it.
        /// </summary>
        [global::System.Serializable]
        internal sealed class RunSessionComputation : FSharpFunc<Unit, FSharpAsync<Elvera.Api.Interfaces.SessionResult<Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>, Elvera.Api.Interfaces.CapiSessionError>>>
        {
            [DebuggerNonUserCode]
            internal RunSessionComputation(Elvera.Api.SpellcheckingApi.SpellcheckingSession @this, FSharpFunc<Elvera.Api.Interfaces.CapiSessionState, FSharpAsync<Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>>> comp, Elvera.Api.Interfaces.CapiSessionState session)
            {
                this.@this = @this;
                this.comp = comp;
                this.session = session;
            }

            /// <summary>
            /// Session handed on to each new SessionResultClassifier.
            /// </summary>
            [global::System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Elvera.Api.SpellcheckingApi.SpellcheckingSession @this;
            /// <summary>
            /// Builds the reply async from the session state; it is called once per Invoke.
            /// </summary>
            public FSharpFunc<Elvera.Api.Interfaces.CapiSessionState, FSharpAsync<Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>>> comp;
            /// <summary>
            /// Session state passed to comp, the same state on every run.
            /// </summary>
            public Elvera.Api.Interfaces.CapiSessionState session;

            public override FSharpAsync<Elvera.Api.Interfaces.SessionResult<Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>, Elvera.Api.Interfaces.CapiSessionError>> Invoke(Unit unitVar)
            {
                // comp runs here, inside the delayed body, so any work it does to create the
                // request happens only when the async starts.
                var request = comp.Invoke(session);
                var classifier = new SessionResultClassifier(@this);
                return AsyncPrimitives.MakeAsync<Elvera.Api.Interfaces.SessionResult<Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>, Elvera.Api.Interfaces.CapiSessionError>>(new BindSessionResult(request, classifier));
            }
        }

        /// <summary>
        /// Entry point of the session path. Given session state, it returns an async that calls
        /// comp on that state and classifies the reply each time it is started. Because the work
        /// sits behind Delay, calling Invoke itself does not call comp.
        /// </summary>
        [global::System.Serializable]
        internal sealed class DelayedSessionComputation : FSharpFunc<Elvera.Api.Interfaces.CapiSessionState, FSharpAsync<Elvera.Api.Interfaces.SessionResult<Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>, Elvera.Api.Interfaces.CapiSessionError>>>
        {
            [DebuggerNonUserCode]
            internal DelayedSessionComputation(Elvera.Api.SpellcheckingApi.SpellcheckingSession @this, FSharpFunc<Elvera.Api.Interfaces.CapiSessionState, FSharpAsync<Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>>> comp)
            {
                this.@this = @this;
                this.comp = comp;
            }

            [global::System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Elvera.Api.SpellcheckingApi.SpellcheckingSession @this;

            public FSharpFunc<Elvera.Api.Interfaces.CapiSessionState, FSharpAsync<Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>>> comp;

            public override FSharpAsync<Elvera.Api.Interfaces.SessionResult<Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>, Elvera.Api.Interfaces.CapiSessionError>> Invoke(Elvera.Api.Interfaces.CapiSessionState session)
            {
                // DefaultAsyncBuilder.Delay is the Delay of the F# async builder. It runs
                // RunSessionComputation on every start of the returned async, so a restarted async
                // builds a new request.
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Elvera.Api.Interfaces.SessionResult<Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>, Elvera.Api.Interfaces.CapiSessionError>>(new RunSessionComputation(@this, comp, session));
            }
        }

        /// <summary>
        /// Generic mapper that keeps an Ok value as it is and replaces any error, whatever its type
        /// or content, with one fixed text. For example, Error 42 becomes Error "Cannot parse
        /// feedback response", while Ok v stays Ok v.
        /// </summary>
        [global::System.Serializable]
        internal sealed class FeedbackResultMapper<TValue, TError> : FSharpFunc<Result<TValue, TError>, Result<TValue, string>>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal FeedbackResultMapper()
            {
            }

            public override Result<TValue, string> Invoke(Result<TValue, TError> result)
            {
                if (result is Result<TValue, TError>.Error)
                {
                    // The original error item is discarded, so callers only ever see this one
                    // message.
                    return Result<TValue, string>.NewError("Cannot parse feedback response");
                }
                // Every value that is not Error is the Ok case, so this cast matches for any
                // Result of these types.
                Result<TValue, TError>.Ok okCase = (Result<TValue, TError>.Ok)result;
                return Result<TValue, string>.NewOk(okCase.Item);
            }
        }

        [global::System.Serializable]
        internal sealed partial class FeedbackRequestState : FSharpFunc<Elvera.Api.Interfaces.CapiSessionState, FSharpAsync<Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>>>
        {
            /// <summary>
            /// Captures what a feedback request needs: the session, the alert, the feedback type
            /// string and extra parameters. Values are stored as given with no checks, so null or
            /// empty inputs reach whatever reads these fields.
            /// </summary>
            [DebuggerNonUserCode]
            internal FeedbackRequestState(Elvera.Api.SpellcheckingApi.SpellcheckingSession @this, Elvera.Api.Data.Alert alert, string feedbackType, System.Collections.Generic.IEnumerable<KeyValuePair<string, JsonValue>> extraParams)
            {
                this.@this = @this;
                this.alert = alert;
                this.feedbackType = feedbackType;
                this.extraParams = extraParams;
            }

            /// <summary>
            /// Session the feedback request is tied to.
            /// </summary>
            [global::System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Elvera.Api.SpellcheckingApi.SpellcheckingSession @this;
            public Elvera.Api.Data.Alert alert;
            public string feedbackType;
            /// <summary>
            /// Extra key/JsonValue pairs. The enumerable is stored as given rather than copied, so
            /// a lazy sequence is evaluated only when a reader enumerates it.
            /// </summary>
            public System.Collections.Generic.IEnumerable<KeyValuePair<string, JsonValue>> extraParams;
        }
    }
}
