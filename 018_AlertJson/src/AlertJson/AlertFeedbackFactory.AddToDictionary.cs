/*
 * Builds curried F# function values that send alert feedback and an add-to-dictionary request
 * through a spellchecking session. AddToDictionaryPartial and AlertFeedbackPartial each take an
 * alert and get a function bound to the session and that alert from CreateAlertDismissFunc or
 * CreateAlertAckFunc. They then wrap the later argument steps in adapters, so callers can pass an
 * F# list where the inner function takes an IEnumerable. SubmitAlertFeedbackAsync composes an
 * async pipeline. AddToDictRequestBuilder sends an add_to_dict action with the alert's text,
 * BindFeedbackAckAsync chains that call to ParseFeedbackAckReply, and SuccessAsyncBody hands back
 * the parsed acknowledgement. The closures keep the session and alert in public fields and hold no
 * other state.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Elvera.Api.Data;
using Elvera.Api.Interfaces;
using Elvera.Json;
using SpellcheckingSession = Elvera.Api.SpellcheckingApi.SpellcheckingSession;

namespace AlertJson
{
    internal static partial class AlertFeedbackFactory
    {
        /// <summary>
        /// Last step of the chain that AddToDictionaryPartial starts. It holds the function already
        /// applied to the alert, feedback type and extra parameters, and forwards only the reply
        /// parser to it. Its result is the async optional unit that this function produces.
        /// </summary>
        [global::System.Serializable]
        internal sealed class ParseUnitReplyFn : FSharpFunc<FSharpFunc<JsonValue, Elvera.Batteries.Errors.Result<Unit, object>>, FSharpAsync<FSharpOption<Unit>>>
        {
            /// <summary>
            /// Function left after the feedback type and extra parameters have been applied; only
            /// the constructor sets it.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<FSharpFunc<JsonValue, Elvera.Batteries.Errors.Result<Unit, object>>, FSharpAsync<FSharpOption<Unit>>> ParseResultFn;

            [DebuggerNonUserCode]
            internal ParseUnitReplyFn(FSharpFunc<FSharpFunc<JsonValue, Elvera.Batteries.Errors.Result<Unit, object>>, FSharpAsync<FSharpOption<Unit>>> parseResultFn)
            {
                this.ParseResultFn = parseResultFn;
            }

            public override FSharpAsync<FSharpOption<Unit>> Invoke(FSharpFunc<JsonValue, Elvera.Batteries.Errors.Result<Unit, object>> parseFn)
            {
                // A pure pass-through with no parsing here, so how the parser's Result is used is
                // decided entirely by the wrapped function.
                return this.ParseResultFn.Invoke(parseFn);
            }
        }
        /// <summary>
        /// Adapts the extra-parameters step. The outer signature accepts an F# list, while the
        /// wrapped function takes an IEnumerable. This works because FSharpList implements
        /// IEnumerable, so the list is passed on without conversion.
        /// </summary>
        [global::System.Serializable]
        internal sealed class ExtraParamsFn : FSharpFunc<FSharpList<KeyValuePair<string, JsonValue>>, FSharpFunc<FSharpFunc<JsonValue, Elvera.Batteries.Errors.Result<Unit, object>>, FSharpAsync<FSharpOption<Unit>>>>
        {
            /// <summary>
            /// Function produced once the feedback type is applied; it still expects the extra
            /// parameters and then a reply parser.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<IEnumerable<KeyValuePair<string, JsonValue>>, FSharpFunc<FSharpFunc<JsonValue, Elvera.Batteries.Errors.Result<Unit, object>>, FSharpAsync<FSharpOption<Unit>>>> ExtraParamsFn2;

            [DebuggerNonUserCode]
            internal ExtraParamsFn(FSharpFunc<IEnumerable<KeyValuePair<string, JsonValue>>, FSharpFunc<FSharpFunc<JsonValue, Elvera.Batteries.Errors.Result<Unit, object>>, FSharpAsync<FSharpOption<Unit>>>> extraParamsFn)
            {
                this.ExtraParamsFn2 = extraParamsFn;
            }

            public override FSharpFunc<FSharpFunc<JsonValue, Elvera.Batteries.Errors.Result<Unit, object>>, FSharpAsync<FSharpOption<Unit>>> Invoke(FSharpList<KeyValuePair<string, JsonValue>> extraParams)
            {
                // The list is handed over as it is, and an empty list is passed on unchanged for
                // the wrapped function to interpret.
                FSharpFunc<FSharpFunc<JsonValue, Elvera.Batteries.Errors.Result<Unit, object>>, FSharpAsync<FSharpOption<Unit>>> callAPIasync = this.ExtraParamsFn2.Invoke(extraParams);
                // Wrapping the returned function keeps the outer chain's types uniform, so the
                // caller can apply the parser next.
                return new ParseUnitReplyFn(callAPIasync);
            }
        }
        /// <summary>
        /// Reply parser that passes every JSON reply to the session's dontNeedFn and returns that
        /// Result unchanged. Its object error type matches the parser type of the unit-result
        /// chain.
        /// </summary>
        [global::System.Serializable]
        internal sealed class DontNeedReplyParser : FSharpFunc<JsonValue, Elvera.Batteries.Errors.Result<Unit, object>>
        {
            /// <summary>
            /// There is no constructor, so this must be assigned before Invoke; a null session
            /// makes the call throw NullReferenceException.
            /// </summary>
            public SpellcheckingSession @this;

            public override Elvera.Batteries.Errors.Result<Unit, object> Invoke(JsonValue json)
            {
                return this.@this.dontNeedFn<JsonValue, object>(json);
            }
        }
        [global::System.Serializable]
        internal sealed partial class AlertFeedbackUnitClosure : OptimizedClosures.FSharpFunc<string, IEnumerable<KeyValuePair<string, JsonValue>>, FSharpFunc<JsonValue, Elvera.Batteries.Errors.Result<Unit, object>>, FSharpAsync<FSharpOption<Unit>>>
        {
            /// <summary>
            /// Captures the session and alert for a three-argument optimized closure over feedback
            /// type, extra parameters and a unit-result parser; the constructor only stores them.
            /// </summary>
            [DebuggerNonUserCode]
            internal AlertFeedbackUnitClosure(SpellcheckingSession @this, Alert alert)
            {
                this.@this = @this;
                this.alert = alert;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public SpellcheckingSession @this;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Alert alert;
        }
        internal sealed partial class FeedbackAckPartial : FSharpFunc<string, FSharpFunc<FSharpList<KeyValuePair<string, JsonValue>>, FSharpFunc<FSharpFunc<JsonValue, Elvera.Batteries.Errors.Result<FeedbackAlertAck, JsonError>>, FSharpAsync<FSharpOption<FeedbackAlertAck>>>>>
        {
            /// <summary>
            /// Adapter in the acknowledgement chain. Applying the feedback type to the wrapped
            /// function yields a function over IEnumerable pairs, which is wrapped in
            /// PairsToParserAdapter so the returned function takes an F# list, as the return type
            /// requires.
            /// </summary>
            [DebuggerNonUserCode]
            internal FeedbackAckPartial(FSharpFunc<string, FSharpFunc<IEnumerable<KeyValuePair<string, JsonValue>>, FSharpFunc<FSharpFunc<JsonValue, Elvera.Batteries.Errors.Result<FeedbackAlertAck, JsonError>>, FSharpAsync<FSharpOption<FeedbackAlertAck>>>>> submitAckFn)
            {
                this.SubmitAckFn = submitAckFn;
            }

            public override FSharpFunc<FSharpList<KeyValuePair<string, JsonValue>>, FSharpFunc<FSharpFunc<JsonValue, Elvera.Batteries.Errors.Result<FeedbackAlertAck, JsonError>>, FSharpAsync<FSharpOption<FeedbackAlertAck>>>> Invoke(string feedbackType)
            {
                FSharpFunc<IEnumerable<KeyValuePair<string, JsonValue>>, FSharpFunc<FSharpFunc<JsonValue, Elvera.Batteries.Errors.Result<FeedbackAlertAck, JsonError>>, FSharpAsync<FSharpOption<FeedbackAlertAck>>>> callAPIasync = this.SubmitAckFn.Invoke(feedbackType);
                return new PairsToParserAdapter(callAPIasync);
            }
        }
        /// <summary>
        /// Entry of the acknowledgement chain. Given an alert, it asks CreateAlertAckFunc for a
        /// function bound to this session and that alert, then wraps it so the later steps use
        /// list-typed signatures. Errors here are JsonError, and the final result is an optional
        /// FeedbackAlertAck.
        /// </summary>
        [global::System.Serializable]
        internal sealed class AlertFeedbackPartial : FSharpFunc<Alert, FSharpFunc<string, FSharpFunc<FSharpList<KeyValuePair<string, JsonValue>>, FSharpFunc<FSharpFunc<JsonValue, Elvera.Batteries.Errors.Result<FeedbackAlertAck, JsonError>>, FSharpAsync<FSharpOption<FeedbackAlertAck>>>>>>
        {
            /// <summary>
            /// Set by whoever creates the instance, since there is no constructor. It is read on
            /// each Invoke, so the alert is bound to whatever session is assigned at that moment.
            /// </summary>
            public SpellcheckingSession @this;

            public override FSharpFunc<string, FSharpFunc<FSharpList<KeyValuePair<string, JsonValue>>, FSharpFunc<FSharpFunc<JsonValue, Elvera.Batteries.Errors.Result<FeedbackAlertAck, JsonError>>, FSharpAsync<FSharpOption<FeedbackAlertAck>>>>> Invoke(Alert alert)
            {
                FSharpFunc<string, FSharpFunc<IEnumerable<KeyValuePair<string, JsonValue>>, FSharpFunc<FSharpFunc<JsonValue, Elvera.Batteries.Errors.Result<FeedbackAlertAck, JsonError>>, FSharpAsync<FSharpOption<FeedbackAlertAck>>>>> callAPIasync = AlertFeedbackFactory.CreateAlertAckFunc(this.@this, alert);
                return new FeedbackAckPartial(callAPIasync);
            }
        }
        /// <summary>
        /// Three-argument closure that passes all its arguments, together with the captured alert,
        /// straight to the session's submitAlertFeedback. It is instantiated for FeedbackAlertAck
        /// results and JsonError errors.
        /// </summary>
        [global::System.Serializable]
        internal sealed class SubmitAlertFeedbackClosure : OptimizedClosures.FSharpFunc<string, IEnumerable<KeyValuePair<string, JsonValue>>, FSharpFunc<JsonValue, Elvera.Batteries.Errors.Result<FeedbackAlertAck, JsonError>>, FSharpAsync<FSharpOption<FeedbackAlertAck>>>
        {
            [DebuggerNonUserCode]
            internal SubmitAlertFeedbackClosure(SpellcheckingSession @this, Alert alert)
            {
                this.@this = @this;
                this.alert = alert;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public SpellcheckingSession @this;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Alert alert;

            /// <summary>
            /// Deriving from the optimized closure base lets a caller that supplies all three
            /// arguments at once reach this method in one call, instead of through nested partial
            /// applications.
            /// </summary>
            public override FSharpAsync<FSharpOption<FeedbackAlertAck>> Invoke(string feedbackType, IEnumerable<KeyValuePair<string, JsonValue>> extraParams, FSharpFunc<JsonValue, Elvera.Batteries.Errors.Result<FeedbackAlertAck, JsonError>> parseResponseAckFn)
            {
                return this.@this.submitAlertFeedback<FeedbackAlertAck, JsonError>(this.alert, feedbackType, extraParams, parseResponseAckFn);
            }
        }
        /// <summary>
        /// Second step of the unit-result chain. It applies the feedback type string and wraps the
        /// resulting function in ExtraParamsFn, so the next argument may be an F# list.
        /// </summary>
        [global::System.Serializable]
        internal sealed class FeedbackTypeFn : FSharpFunc<string, FSharpFunc<FSharpList<KeyValuePair<string, JsonValue>>, FSharpFunc<FSharpFunc<JsonValue, Elvera.Batteries.Errors.Result<Unit, object>>, FSharpAsync<FSharpOption<Unit>>>>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<string, FSharpFunc<IEnumerable<KeyValuePair<string, JsonValue>>, FSharpFunc<FSharpFunc<JsonValue, Elvera.Batteries.Errors.Result<Unit, object>>, FSharpAsync<FSharpOption<Unit>>>>> FeedbackTypeFn2;

            [DebuggerNonUserCode]
            internal FeedbackTypeFn(FSharpFunc<string, FSharpFunc<IEnumerable<KeyValuePair<string, JsonValue>>, FSharpFunc<FSharpFunc<JsonValue, Elvera.Batteries.Errors.Result<Unit, object>>, FSharpAsync<FSharpOption<Unit>>>>> feedbackTypeFn)
            {
                this.FeedbackTypeFn2 = feedbackTypeFn;
            }

            public override FSharpFunc<FSharpList<KeyValuePair<string, JsonValue>>, FSharpFunc<FSharpFunc<JsonValue, Elvera.Batteries.Errors.Result<Unit, object>>, FSharpAsync<FSharpOption<Unit>>>> Invoke(string feedbackType)
            {
                FSharpFunc<IEnumerable<KeyValuePair<string, JsonValue>>, FSharpFunc<FSharpFunc<JsonValue, Elvera.Batteries.Errors.Result<Unit, object>>, FSharpAsync<FSharpOption<Unit>>>> callAPIasync = this.FeedbackTypeFn2.Invoke(feedbackType);
                return new ExtraParamsFn(callAPIasync);
            }
        }
        /// <summary>
        /// Entry of the unit-result chain. For an alert, it gets the function that
        /// CreateAlertDismissFunc binds to this session and alert, then wraps it in FeedbackTypeFn.
        /// The full order of application is alert, feedback type, extra-parameter list and reply
        /// parser, producing an async optional unit.
        /// </summary>
        [global::System.Serializable]
        internal sealed class AddToDictionaryPartial : FSharpFunc<Alert, FSharpFunc<string, FSharpFunc<FSharpList<KeyValuePair<string, JsonValue>>, FSharpFunc<FSharpFunc<JsonValue, Elvera.Batteries.Errors.Result<Unit, object>>, FSharpAsync<FSharpOption<Unit>>>>>>
        {
            /// <summary>
            /// Read on each Invoke and has no constructor, so it must be set before the first alert
            /// is applied.
            /// </summary>
            public SpellcheckingSession @this;

            public override FSharpFunc<string, FSharpFunc<FSharpList<KeyValuePair<string, JsonValue>>, FSharpFunc<FSharpFunc<JsonValue, Elvera.Batteries.Errors.Result<Unit, object>>, FSharpAsync<FSharpOption<Unit>>>>> Invoke(Alert alert)
            {
                FSharpFunc<string, FSharpFunc<IEnumerable<KeyValuePair<string, JsonValue>>, FSharpFunc<FSharpFunc<JsonValue, Elvera.Batteries.Errors.Result<Unit, object>>, FSharpAsync<FSharpOption<Unit>>>>> callAPIasync = AlertFeedbackFactory.CreateAlertDismissFunc(this.@this, alert);
                return new FeedbackTypeFn(callAPIasync);
            }
        }
        [global::System.Serializable]
        internal sealed partial class AddToDictRequestBuilder : FSharpFunc<CapiSessionState, FSharpAsync<Elvera.Batteries.Errors.Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>>>
        {
            /// <summary>
            /// Given the session state, which it does not read, this builds the add-to-dictionary
            /// request and sends it through the session's common API client. The constructor stores
            /// the session and alert that it uses.
            /// </summary>
            [DebuggerNonUserCode]
            internal AddToDictRequestBuilder(SpellcheckingSession @this, Alert alert)
            {
                this.@this = @this;
                this.alert = alert;
            }

            public SpellcheckingSession @this;

            public Alert alert;

            public override FSharpAsync<Elvera.Batteries.Errors.Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>> Invoke(CapiSessionState sessionState)
            {
                // The client is read from the session on every invocation rather than cached in
                // the closure.
                ICapiClient capi = this.@this.commonApi;
                string key = "action";
                FSharpList<KeyValuePair<string, JsonValue>> obj;
                JsonValue value = JsonValue.NewString("add_to_dict");
                KeyValuePair<string, JsonValue> item = new KeyValuePair<string, JsonValue>(key, value);
                // The alert's text is the word sent for addition.
                string word = this.alert._text;
                string key2 = "word";
                JsonValue value2;
                // A null text is sent as JSON null rather than a string, so the request always
                // carries a word key.
                if (object.ReferenceEquals(word, null))
                {
                    value2 = JsonValue.Null;
                }
                else
                {
                    value2 = JsonValue.NewString(word);
                }
                // Cons prepends, so the list is built from the inside out: the word pair goes onto
                // Empty, then the action pair goes in front, giving [action; word]. For example,
                // text "teh" yields action "add_to_dict" followed by word "teh".
                obj = FSharpList<KeyValuePair<string, JsonValue>>.Cons(item, FSharpList<KeyValuePair<string, JsonValue>>.Cons(new KeyValuePair<string, JsonValue>(key2, value2), FSharpList<KeyValuePair<string, JsonValue>>.Empty));
                // The pairs become one JSON object. The returned async yields either the reply
                // JSON or an error holding an array of name/value pairs and a JSON value.
                return capi.Call(JsonValue.ofPairs(obj));
            }
        }
        /// <summary>
        /// Async body that completes at once by passing its stored value to the continuation's
        /// success path. It does no work of its own.
        /// </summary>
        [global::System.Serializable]
        internal sealed class SuccessAsyncBody : FSharpFunc<AsyncActivation<FSharpOption<FeedbackAlertAck>>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpOption<FeedbackAlertAck> value;

            [DebuggerNonUserCode]
            internal SuccessAsyncBody(FSharpOption<FeedbackAlertAck> value)
            {
                this.value = value;
            }

            public override AsyncReturn Invoke(AsyncActivation<FSharpOption<FeedbackAlertAck>> ctxt)
            {
                return ctxt.OnSuccess(this.value);
            }
        }
        [global::System.Serializable]
        internal sealed partial class ParseFeedbackAckReply : FSharpFunc<Elvera.Batteries.Errors.Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>, FSharpAsync<FSharpOption<FeedbackAlertAck>>>
        {
            /// <summary>
            /// Binder for the add-to-dictionary reply. It turns the call's Result into an optional
            /// FeedbackAlertAck using the session's generic feedback reply parser, with
            /// readFeedbackAlertAck as the reader.
            /// </summary>
            [DebuggerNonUserCode]
            internal ParseFeedbackAckReply(SpellcheckingSession @this)
            {
                this.@this = @this;
            }

            public SpellcheckingSession @this;

            public override FSharpAsync<FSharpOption<FeedbackAlertAck>> Invoke(Elvera.Batteries.Errors.Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>> reply)
            {
                // Parsing runs synchronously inside Invoke. The whole Result, including its error
                // case, goes to parseFeedbackCapiReply, which decides the option returned.
                FSharpOption<FeedbackAlertAck> value = this.@this.parseFeedbackCapiReply<FeedbackAlertAck, JsonError>(this.@this.readFeedbackAlertAck, reply);
                // The option is already computed, so it is wrapped in an async that just returns
                // it, because the bind step requires an async result.
                return AsyncPrimitives.MakeAsync<FSharpOption<FeedbackAlertAck>>(new SuccessAsyncBody(value));
            }
        }
        /// <summary>
        /// Async body that runs the stored computation, passes its value to the binder, and
        /// continues with the binder's async. All of this runs under the same continuation context.
        /// </summary>
        [global::System.Serializable]
        internal sealed class BindFeedbackAckAsync : FSharpFunc<AsyncActivation<FSharpOption<FeedbackAlertAck>>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<Elvera.Batteries.Errors.Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>> computation;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Elvera.Batteries.Errors.Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>, FSharpAsync<FSharpOption<FeedbackAlertAck>>> binder;

            [DebuggerNonUserCode]
            internal BindFeedbackAckAsync(FSharpAsync<Elvera.Batteries.Errors.Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>> computation, FSharpFunc<Elvera.Batteries.Errors.Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>, FSharpAsync<FSharpOption<FeedbackAlertAck>>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<FSharpOption<FeedbackAlertAck>> ctxt)
            {
                return AsyncPrimitives.Bind<FSharpOption<FeedbackAlertAck>, Elvera.Batteries.Errors.Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>>(ctxt, this.computation, this.binder);
            }
        }
        /// <summary>
        /// Delayed async factory invoked with unit. Each call builds a fresh pipeline that sends
        /// the add_to_dict request for the captured alert in this session and parses the reply as a
        /// feedback acknowledgement.
        /// </summary>
        [global::System.Serializable]
        internal sealed class SubmitAlertFeedbackAsync : FSharpFunc<Unit, FSharpAsync<FSharpOption<FeedbackAlertAck>>>
        {
            /// <summary>
            /// Neither field has a constructor, so both must be set before Invoke. They are copied
            /// into the request builder and the parser when Invoke runs.
            /// </summary>
            public SpellcheckingSession @this;

            public Alert alert;

            public override FSharpAsync<FSharpOption<FeedbackAlertAck>> Invoke(Unit unitVar)
            {
                // The request builder, a function of the session state, is handed to
                // inThisSession. Its async result is the computation that the bind step consumes.
                FSharpAsync<Elvera.Batteries.Errors.Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>> computation = this.@this.inThisSession(new AddToDictRequestBuilder(this.@this, this.alert));
                FSharpFunc<Elvera.Batteries.Errors.Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>, FSharpAsync<FSharpOption<FeedbackAlertAck>>> binder = new ParseFeedbackAckReply(this.@this);
                // The bind body runs the request and then the parser only when the returned async
                // is started.
                return AsyncPrimitives.MakeAsync<FSharpOption<FeedbackAlertAck>>(new BindFeedbackAckAsync(computation, binder));
            }
        }
    }
}
