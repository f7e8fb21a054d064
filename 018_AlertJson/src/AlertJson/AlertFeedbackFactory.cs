/*
 * Builds and parses the JSON side of alert feedback on a spellchecking session. The Create methods
 * capture a session and an alert, a feedback type, or a reader into curried F# function objects,
 * so callers can supply a string, key-value pairs and a reply decoder one argument at a time. The
 * remaining helpers turn reader results into Result or option values, log parse failures on the
 * session's logger and build request bodies. The nested selector and adapter classes are small
 * FSharpFunc subclasses that let this code be passed where F# code expects first-class functions.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Elvera.Api;
using Elvera.Api.Data;
using Elvera.Api.Interfaces;
using Elvera.Batteries;
using Elvera.Batteries.Errors;
using Elvera.Json;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using SpellcheckingSession = Elvera.Api.SpellcheckingApi.SpellcheckingSession;
using SpellcheckingApi = Elvera.Api.SpellcheckingApi;

namespace AlertJson
{
    internal static partial class AlertFeedbackFactory
    {
        /// <summary>
        /// Returns a curried function taking a string, the request pairs and a decoder from the
        /// reply JSON to Result, and yielding an async optional ack; session and alert are fixed at
        /// creation.
        /// </summary>
        internal static FSharpFunc<string, FSharpFunc<IEnumerable<KeyValuePair<string, JsonValue>>, FSharpFunc<FSharpFunc<JsonValue, Result<FeedbackAlertAck, JsonError>>, FSharpAsync<FSharpOption<FeedbackAlertAck>>>>> CreateAlertAckFunc(SpellcheckingSession session, Alert alert)
        {
            return new SubmitAlertFeedbackClosure(session, alert);
        }

        /// <summary>
        /// Same three-step curried shape as the ack factories, but the decoder's error type is
        /// widened to object and the async result carries Unit.
        /// </summary>
        internal static FSharpFunc<string, FSharpFunc<IEnumerable<KeyValuePair<string, JsonValue>>, FSharpFunc<FSharpFunc<JsonValue, Result<Unit, object>>, FSharpAsync<FSharpOption<Unit>>>>> CreateAlertDismissFunc(SpellcheckingSession session, Alert alert)
        {
            return new AlertFeedbackUnitClosure(session, alert);
        }

        /// <summary>
        /// Takes no alert and no leading string; it starts directly at the pairs, with the feedback
        /// type fixed up front.
        /// </summary>
        internal static FSharpFunc<IEnumerable<KeyValuePair<string, JsonValue>>, FSharpFunc<FSharpFunc<JsonValue, Result<Unit, object>>, FSharpAsync<FSharpOption<Unit>>>> CreateFeedbackTypeFunc(SpellcheckingSession session, string feedbackType)
        {
            return new FeedbackUnitClosure(session, feedbackType);
        }

        /// <summary>
        /// Has the same signature as CreateAlertAckFunc, so callers can swap one for the other;
        /// only the wrapped class differs.
        /// </summary>
        internal static FSharpFunc<string, FSharpFunc<IEnumerable<KeyValuePair<string, JsonValue>>, FSharpFunc<FSharpFunc<JsonValue, Result<FeedbackAlertAck, JsonError>>, FSharpAsync<FSharpOption<FeedbackAlertAck>>>>> CreateAlertAckRetryFunc(SpellcheckingSession session, Alert alert)
        {
            return new AlertFeedbackAckClosure(session, alert);
        }

        internal static FSharpFunc<string, FSharpFunc<IEnumerable<KeyValuePair<string, JsonValue>>, FSharpFunc<FSharpFunc<JsonValue, Result<FeedbackAlertAck, JsonError>>, FSharpAsync<FSharpOption<FeedbackAlertAck>>>>> CreateAlertAckLoggedFunc(SpellcheckingSession session, Alert alert)
        {
            return new AlertFeedbackSubmitter(session, alert);
        }

        internal static FSharpFunc<string, FSharpFunc<IEnumerable<KeyValuePair<string, JsonValue>>, FSharpFunc<FSharpFunc<JsonValue, Result<FeedbackAlertAck, JsonError>>, FSharpAsync<FSharpOption<FeedbackAlertAck>>>>> CreateAlertAckTimedFunc(SpellcheckingSession session, Alert alert)
        {
            return new AlertFeedbackSubmitterWrapper(session, alert);
        }

        /// <summary>
        /// Reads the reply's "synonyms" field with EnhancementResult.jsonReader, then rebuilds the
        /// Result so a JsonError fits the object error type callers expect.
        /// </summary>
        internal static Result<EnhancementResult, object> ParseEnhancementResult(JsonValue json)
        {
            JsonReader<EnhancementResult> synonymsReader = JsonR.field<EnhancementResult>("synonyms", EnhancementResult.jsonReader);
            Result<EnhancementResult, JsonError> parsed = synonymsReader.Item.Invoke(json);
            // The type test splits Error from Ok; anything that is not Error is cast to Ok on the
            // next step.
            var error = parsed as Result<EnhancementResult, JsonError>.Error;
            if (error != null)
            {
                return Result<EnhancementResult, object>.NewError(error.Item);
            }
            var ok = (Result<EnhancementResult, JsonError>.Ok)parsed;
            return Result<EnhancementResult, object>.NewOk(ok.Item);
        }

        /// <summary>
        /// Logs at Warn level; errorMsg fills the single %s slot of the fixed message.
        /// </summary>
        internal static void LogAckParseWarning(SpellcheckingSession session, string errorMsg)
        {
            session.log.Warn<string>(PrintfModule.PrintFormatToStringThen<FSharpFunc<string, string>>(new PrintfFormat<FSharpFunc<string, string>, Unit, string, string, string>("Cannot parse alert feedback ack message: %s")).Invoke(errorMsg));
        }

        /// <summary>
        /// Both reply options must be Some, since F# None is null here; otherwise the reply never
        /// matches. The revision is checked before the type text, so revision 3 against a reply of
        /// Some 4 returns false without comparing message types.
        /// </summary>
        internal static bool IsMatchingRevisionMessage(string messageType, int revision, FSharpOption<int> replyRevision, FSharpOption<string> replyMessageType)
        {
            if (replyRevision != null && replyMessageType != null)
            {
                return replyRevision.Value == revision && StringEx.CompareIgnoreCase(replyMessageType.Value, messageType);
            }
            return false;
        }

        /// <summary>
        /// Errors are logged at Debug level by applying the caller's format to the JsonError. The
        /// result then comes back as a fresh Result with the same item, so the method can sit
        /// inside a parsing pipeline without changing its outcome.
        /// </summary>
        internal static Result<T, JsonError> LogResultError<T, TMessage>(SpellcheckingSession session, PrintfFormat<FSharpFunc<JsonError, TMessage>, Unit, string, string> errorMessage, Result<T, JsonError> result)
        {
            var error = result as Result<T, JsonError>.Error;
            if (error != null)
            {
                session.log.Debug<TMessage>(FSharpFunc<PrintfFormat<FSharpFunc<JsonError, TMessage>, Unit, string, string>, JsonError>.InvokeFast<TMessage>(new FormatApplier<TMessage>(), errorMessage, error.Item));
                return Result<T, JsonError>.NewError(error.Item);
            }
            var ok = (Result<T, JsonError>.Ok)result;
            return Result<T, JsonError>.NewOk(ok.Item);
        }

        /// <summary>
        /// Curried: the caller first gives the error-message format, then a JsonValue, and gets an
        /// observable of T built with the captured reader and session.
        /// </summary>
        internal static FSharpFunc<PrintfFormat<FSharpFunc<JsonError, TMessage>, Unit, string, string>, FSharpFunc<JsonValue, IObservable<T>>> CreateUnboundMessageObservable<T, TMessage>(SpellcheckingSession session, JsonReader<T> jsonReader)
        {
            return new UnboundMessageParser<T, TMessage>(jsonReader, session);
        }

        /// <summary>
        /// Only a null reference becomes JSON null; any other string, whatever its content, becomes
        /// a JSON string.
        /// </summary>
        internal static JsonValue ToNullableJsonString(string x)
        {
            if (ReferenceEquals(x, null))
            {
                return JsonValue.Null;
            }
            return JsonValue.NewString(x);
        }

        /// <summary>
        /// Reading rs.Result blocks until the array of submit results is ready, and rethrows its
        /// failure if that task faulted. The continuation then waits on every result's Finished
        /// task and runs DisposeOnFinished with sub once all of them have completed.
        /// </summary>
        internal static Task<Finished> WhenAllThenDispose(IDisposable sub, Task<SubmitResult[]> rs)
        {
            SubmitResult[] results = rs.Result;
            Task<Finished>[] tasks = Array.ConvertAll<SubmitResult, Task<Finished>>(results, r => r.Finished);
            return Task.Factory.ContinueWhenAll<Finished, Finished>(tasks, new Func<Task<Finished>[], Finished>(new DisposeOnFinished(sub).Invoke));
        }

        /// <summary>
        /// Any Error collapses to null, which F# reads as None, so the error detail is lost; log it
        /// first if it matters.
        /// </summary>
        internal static FSharpOption<T> ToOption<T>(Result<T, JsonError> x)
        {
            var ok = x as Result<T, JsonError>.Ok;
            if (ok != null)
            {
                return FSharpOption<T>.Some(ok.Item);
            }
            return null;
        }

        /// <summary>
        /// Warns with the action name in %s and the error's structured %A rendering, then returns
        /// the same error so the call can sit inside a mapping step.
        /// </summary>
        internal static JsonError LogParseFailure(SpellcheckingSession session, string actionName, JsonError e)
        {
            FSharpFunc<string, FSharpFunc<JsonError, string>> format = PrintfModule.PrintFormatToStringThen<FSharpFunc<string, FSharpFunc<JsonError, string>>>(new PrintfFormat<FSharpFunc<string, FSharpFunc<JsonError, string>>, Unit, string, string, Tuple<string, JsonError>>("Failed to parse '%s': %A"));
            session.log.Warn<string>(FSharpFunc<string, JsonError>.InvokeFast<string>(format, actionName, e));
            return e;
        }

        /// <summary>
        /// Captures the session, action name, reader and JSON together; the returned function only
        /// needs the remaining string argument.
        /// </summary>
        internal static FSharpFunc<string, FSharpOption<T>> CreateActionParser<T>(SpellcheckingSession session, string actionName, JsonReader<T> jsonReader, JsonValue json)
        {
            return new ActionParser<T>(session, actionName, jsonReader, json);
        }

        /// <summary>
        /// Chains three steps: the reader parses the JSON, the logger sees its Result, and the last
        /// wrapper turns that Result into an option. Swapping the order would convert to option
        /// before logging and lose the error text.
        /// </summary>
        internal static FSharpFunc<JsonValue, FSharpOption<T>> CreateOptionalParser<T>(SpellcheckingSession session, string actionName, JsonReader<T> jsonReader)
        {
            FSharpFunc<Result<T, JsonError>, Result<T, JsonError>> logError = new ParseErrorLogger<T>(actionName, session);
            FSharpFunc<JsonValue, Result<T, JsonError>> parse = new LoggingReader<T>(jsonReader, logError);
            return new ResultToOptionFn<T>(parse);
        }

        /// <summary>
        /// Maps a genre to its id, always wrapped in Some, even when GenreId is null.
        /// </summary>
        [Serializable]
        internal sealed class GenreIdSelector : FSharpFunc<Genre, FSharpOption<string>>
        {
            internal GenreIdSelector()
            {
            }

            public override FSharpOption<string> Invoke(Genre g)
            {
                return FSharpOption<string>.Some(g.GenreId);
            }
        }

        /// <summary>
        /// Exposes a JsonReader as a plain F# function by invoking the reader's Item function on
        /// each JSON value.
        /// </summary>
        [Serializable]
        internal sealed class FeedbackAckParser : FSharpFunc<JsonValue, Result<FeedbackAlertAck, JsonError>>
        {
            /// <summary>
            /// Kept public so the reader can be swapped after the parser is built.
            /// </summary>
            public JsonReader<FeedbackAlertAck> jsonReader;

            internal FeedbackAckParser(JsonReader<FeedbackAlertAck> jsonReader)
            {
                this.jsonReader = jsonReader;
            }

            public override Result<FeedbackAlertAck, JsonError> Invoke(JsonValue x)
            {
                return jsonReader.Item.Invoke(x);
            }
        }

        /// <summary>
        /// Each property read calls unboundMessages again with its own message tag and reader;
        /// nothing is cached between reads.
        /// </summary>
        [Serializable]
        internal sealed class UnboundMessageSource : IUnboundMessages
        {
            /// <summary>
            /// Session that supplies the unbound message streams; it must be set before either
            /// property is read.
            /// </summary>
            public SpellcheckingSession __;

            IObservable<Removed> IUnboundMessages.AlertRemoved
            {
                get
                {
                    return __.unboundMessages<Removed>("remove", Removed.jsonReader);
                }
            }

            IObservable<Emotions> IUnboundMessages.Emotions
            {
                get
                {
                    return __.unboundMessages<Emotions>("emotions", Emotions.jsonReader);
                }
            }
        }

        /// <summary>
        /// Delegates to the session helper's length estimate, so it can be passed to F# collection
        /// functions such as a sum or map.
        /// </summary>
        [Serializable]
        internal sealed class TransformActionLengthSelector : FSharpFunc<CapiTextTransformAction, int>
        {
            internal TransformActionLengthSelector()
            {
            }

            public override int Invoke(CapiTextTransformAction action)
            {
                return SpellcheckingApi.Helper.estimateTransformActionLength(action);
            }
        }

        /// <summary>
        /// Projects an operation onto its list of transform actions held in item.
        /// </summary>
        [Serializable]
        internal sealed class OperationActionsSelector : FSharpFunc<CapiTextOperation, FSharpList<CapiTextTransformAction>>
        {
            internal OperationActionsSelector()
            {
            }

            public override FSharpList<CapiTextTransformAction> Invoke(CapiTextOperation operation)
            {
                return operation.item;
            }
        }

        /// <summary>
        /// Builds a plagiarism request object with action, rev and text fields, in that order. The
        /// revision is formatted with the invariant culture, so 1234 becomes "1234" with no group
        /// separator on any machine locale.
        /// </summary>
        [Serializable]
        internal sealed class PlagiarismRequestBuilder : FSharpFunc<int, JsonValue>
        {
            internal PlagiarismRequestBuilder()
            {
            }

            public override JsonValue Invoke(int revision)
            {
                // ToNullableJsonString never receives null here, so all three fields come out as
                // JSON strings, including rev.
                FSharpList<KeyValuePair<string, JsonValue>> pairs =
                    FSharpList<KeyValuePair<string, JsonValue>>.Cons(new KeyValuePair<string, JsonValue>("action", ToNullableJsonString("plagiarism")),
                    FSharpList<KeyValuePair<string, JsonValue>>.Cons(new KeyValuePair<string, JsonValue>("rev", ToNullableJsonString(revision.ToString(CultureInfo.InvariantCulture))),
                    FSharpList<KeyValuePair<string, JsonValue>>.Cons(new KeyValuePair<string, JsonValue>("text", ToNullableJsonString("")),
                    FSharpList<KeyValuePair<string, JsonValue>>.Empty)));
                return JsonValue.ofPairs(pairs);
            }
        }

        /// <summary>
        /// Forwards the decoder unchanged to the wrapped function; it adds a distinct closure type
        /// without changing behaviour.
        /// </summary>
        [Serializable]
        internal sealed class FeedbackAckAsyncAdapter : FSharpFunc<FSharpFunc<JsonValue, Result<FeedbackAlertAck, JsonError>>, FSharpAsync<FSharpOption<FeedbackAlertAck>>>
        {
            public FSharpFunc<FSharpFunc<JsonValue, Result<FeedbackAlertAck, JsonError>>, FSharpAsync<FSharpOption<FeedbackAlertAck>>> innerFunction;

            internal FeedbackAckAsyncAdapter(FSharpFunc<FSharpFunc<JsonValue, Result<FeedbackAlertAck, JsonError>>, FSharpAsync<FSharpOption<FeedbackAlertAck>>> innerFunction)
            {
                this.innerFunction = innerFunction;
            }

            public override FSharpAsync<FSharpOption<FeedbackAlertAck>> Invoke(FSharpFunc<JsonValue, Result<FeedbackAlertAck, JsonError>> decoder)
            {
                return innerFunction.Invoke(decoder);
            }
        }

        /// <summary>
        /// Bridges F# list input to a function typed over IEnumerable. FSharpList implements
        /// IEnumerable, so the list is passed straight through, and the next stage is wrapped in
        /// FeedbackAckAsyncAdapter.
        /// </summary>
        [Serializable]
        internal sealed class PairsToParserAdapter : FSharpFunc<FSharpList<KeyValuePair<string, JsonValue>>, FSharpFunc<FSharpFunc<JsonValue, Result<FeedbackAlertAck, JsonError>>, FSharpAsync<FSharpOption<FeedbackAlertAck>>>>
        {
            public FSharpFunc<IEnumerable<KeyValuePair<string, JsonValue>>, FSharpFunc<FSharpFunc<JsonValue, Result<FeedbackAlertAck, JsonError>>, FSharpAsync<FSharpOption<FeedbackAlertAck>>>> innerFunction;

            internal PairsToParserAdapter(FSharpFunc<IEnumerable<KeyValuePair<string, JsonValue>>, FSharpFunc<FSharpFunc<JsonValue, Result<FeedbackAlertAck, JsonError>>, FSharpAsync<FSharpOption<FeedbackAlertAck>>>> innerFunction)
            {
                this.innerFunction = innerFunction;
            }

            public override FSharpFunc<FSharpFunc<JsonValue, Result<FeedbackAlertAck, JsonError>>, FSharpAsync<FSharpOption<FeedbackAlertAck>>> Invoke(FSharpList<KeyValuePair<string, JsonValue>> pairs)
            {
                FSharpFunc<FSharpFunc<JsonValue, Result<FeedbackAlertAck, JsonError>>, FSharpAsync<FSharpOption<FeedbackAlertAck>>> next = innerFunction.Invoke(pairs);
                return new FeedbackAckAsyncAdapter(next);
            }
        }

        [Serializable]
        internal sealed partial class FeedbackAckPartial : FSharpFunc<string, FSharpFunc<FSharpList<KeyValuePair<string, JsonValue>>, FSharpFunc<FSharpFunc<JsonValue, Result<FeedbackAlertAck, JsonError>>, FSharpAsync<FSharpOption<FeedbackAlertAck>>>>>
        {
            /// <summary>
            /// Typed over IEnumerable pairs, while the enclosing class is typed over FSharpList;
            /// PairsToParserAdapter bridges the same difference one argument further along.
            /// </summary>
            public FSharpFunc<string, FSharpFunc<IEnumerable<KeyValuePair<string, JsonValue>>, FSharpFunc<FSharpFunc<JsonValue, Result<FeedbackAlertAck, JsonError>>, FSharpAsync<FSharpOption<FeedbackAlertAck>>>>> SubmitAckFn;
        }
    }
}
