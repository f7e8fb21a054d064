/*
 * Builds curried F# function values that submit feedback through a SpellcheckingSession in two
 * flavours: a Unit flavour, whose response parser yields Result<Unit, object>, and an ack flavour,
 * whose parser yields Result<FeedbackAlertAck, JsonError>. The wrapper chains take one argument
 * per Invoke: an alert or a feedback type first, then an FSharpList of extra parameters, then the
 * parser. Each stage calls its inner function once and wraps the result as the next stage. The
 * optimized closures instead take their last arguments in one Invoke and call submitFeedback or
 * submitAlertFeedback on the session.
 */
using Elvera.Api;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;

namespace AlertJson
{
    internal static partial class AlertFeedbackFactory
    {
        internal sealed partial class AlertFeedbackUnitClosure : OptimizedClosures.FSharpFunc<string, IEnumerable<KeyValuePair<string, Elvera.Json.JsonValue>>, FSharpFunc<Elvera.Json.JsonValue, Elvera.Batteries.Errors.Result<Unit, object>>, FSharpAsync<FSharpOption<Unit>>>
        {
            /// <summary>
            /// Three-argument entry point of an optimized closure. The single-argument Invoke
            /// inherited from OptimizedClosures builds partial applications that end here, so
            /// callers may pass feedbackType, extraParams and the parser one at a time or all at
            /// once. The alert and the session come from the closure's fields, not from the
            /// arguments.
            /// </summary>
            public override FSharpAsync<FSharpOption<Unit>> Invoke(string feedbackType, IEnumerable<KeyValuePair<string, Elvera.Json.JsonValue>> extraParams, FSharpFunc<Elvera.Json.JsonValue, Elvera.Batteries.Errors.Result<Unit, object>> parseResponseAckFn)
            {
                // The Unit and object type arguments match the parser's Result<Unit, object>. The
                // FSharpAsync is returned as is, and nothing here starts it.
                return this.@this.submitAlertFeedback<Unit, object>(alert, feedbackType, extraParams, parseResponseAckFn);
            }
        }

        /// <summary>
        /// Last stage of the Unit chain: it holds a function that waits for the response parser and
        /// applies it to that parser. It adds no logic of its own; ExtraParamsListClosure returns
        /// one of these as its declared FSharpFunc result.
        /// </summary>
        [Serializable]
        internal sealed class UnitAckPartialClosure : FSharpFunc<FSharpFunc<Elvera.Json.JsonValue, Elvera.Batteries.Errors.Result<Unit, object>>, FSharpAsync<FSharpOption<Unit>>>
        {
            /// <summary>
            /// Function produced by the previous stage; it is set once in the constructor and only
            /// read by Invoke.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] public FSharpFunc<FSharpFunc<Elvera.Json.JsonValue, Elvera.Batteries.Errors.Result<Unit, object>>, FSharpAsync<FSharpOption<Unit>>> innerFunction;
            [DebuggerNonUserCode]
            internal UnitAckPartialClosure(FSharpFunc<FSharpFunc<Elvera.Json.JsonValue, Elvera.Batteries.Errors.Result<Unit, object>>, FSharpAsync<FSharpOption<Unit>>> innerFunction)
            {
                this.innerFunction = innerFunction;
            }
            public override FSharpAsync<FSharpOption<Unit>> Invoke(FSharpFunc<Elvera.Json.JsonValue, Elvera.Batteries.Errors.Result<Unit, object>> arg20)
            {
                // Forwards the parser unchanged. When this stage is reached through
                // FeedbackTypeClosure, the result is the async built by the chain that
                // CreateFeedbackTypeFunc returned.
                return innerFunction.Invoke(arg20);
            }
        }

        /// <summary>
        /// Middle stage of the Unit chain. It accepts the extra parameters as an FSharpList,
        /// although its inner function is typed on IEnumerable; the list is passed to it as that
        /// sequence.
        /// </summary>
        [Serializable]
        internal sealed class ExtraParamsListClosure : FSharpFunc<FSharpList<KeyValuePair<string, Elvera.Json.JsonValue>>, FSharpFunc<FSharpFunc<Elvera.Json.JsonValue, Elvera.Batteries.Errors.Result<Unit, object>>, FSharpAsync<FSharpOption<Unit>>>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] public FSharpFunc<IEnumerable<KeyValuePair<string, Elvera.Json.JsonValue>>, FSharpFunc<FSharpFunc<Elvera.Json.JsonValue, Elvera.Batteries.Errors.Result<Unit, object>>, FSharpAsync<FSharpOption<Unit>>>> innerFunction;
            [DebuggerNonUserCode]
            internal ExtraParamsListClosure(FSharpFunc<IEnumerable<KeyValuePair<string, Elvera.Json.JsonValue>>, FSharpFunc<FSharpFunc<Elvera.Json.JsonValue, Elvera.Batteries.Errors.Result<Unit, object>>, FSharpAsync<FSharpOption<Unit>>>> innerFunction)
            {
                this.innerFunction = innerFunction;
            }
            public override FSharpFunc<FSharpFunc<Elvera.Json.JsonValue, Elvera.Batteries.Errors.Result<Unit, object>>, FSharpAsync<FSharpOption<Unit>>> Invoke(FSharpList<KeyValuePair<string, Elvera.Json.JsonValue>> arg10)
            {
                // Applies the inner function on every call, so calling this stage twice with the
                // same list builds two separate next stages.
                FSharpFunc<FSharpFunc<Elvera.Json.JsonValue, Elvera.Batteries.Errors.Result<Unit, object>>, FSharpAsync<FSharpOption<Unit>>> next = innerFunction.Invoke(arg10);
                // Wraps the partial result so that the value returned is the next curried stage,
                // which waits for the parser.
                return new UnitAckPartialClosure(next);
            }
        }

        /// <summary>
        /// First stage of the Unit chain when no alert is involved. Given a feedback type, it asks
        /// CreateFeedbackTypeFunc for a function over the session and that type, then wraps it for
        /// the list stage. Trace: Invoke("t") gives an ExtraParamsListClosure, Invoke(list) on that
        /// gives a UnitAckPartialClosure, and Invoke(parser) on that gives the async.
        /// </summary>
        [Serializable]
        internal sealed class FeedbackTypeClosure : FSharpFunc<string, FSharpFunc<FSharpList<KeyValuePair<string, Elvera.Json.JsonValue>>, FSharpFunc<FSharpFunc<Elvera.Json.JsonValue, Elvera.Batteries.Errors.Result<Unit, object>>, FSharpAsync<FSharpOption<Unit>>>>>
        {
            /// <summary>
            /// This field is public and no constructor sets it, so it must be assigned, for example
            /// in an object initializer, before Invoke. Every call passes this same session onward.
            /// </summary>
            public Elvera.Api.SpellcheckingApi.SpellcheckingSession @this;
            public override FSharpFunc<FSharpList<KeyValuePair<string, Elvera.Json.JsonValue>>, FSharpFunc<FSharpFunc<Elvera.Json.JsonValue, Elvera.Batteries.Errors.Result<Unit, object>>, FSharpAsync<FSharpOption<Unit>>>> Invoke(string arg00)
            {
                FSharpFunc<IEnumerable<KeyValuePair<string, Elvera.Json.JsonValue>>, FSharpFunc<FSharpFunc<Elvera.Json.JsonValue, Elvera.Batteries.Errors.Result<Unit, object>>, FSharpAsync<FSharpOption<Unit>>>> next = AlertFeedbackFactory.CreateFeedbackTypeFunc(this.@this, arg00);
                return new ExtraParamsListClosure(next);
            }
        }

        /// <summary>
        /// Adapts the session's dontNeedFn, instantiated at JsonValue and object, to the parser
        /// shape Result&lt;Unit, object&gt;. That is the shape the Unit chain's last stage and the
        /// Unit submitters accept as parseResponseAckFn.
        /// </summary>
        [Serializable]
        internal sealed class DontNeedClosure : FSharpFunc<Elvera.Json.JsonValue, Elvera.Batteries.Errors.Result<Unit, object>>
        {
            /// <summary>
            /// Like the session field of FeedbackTypeClosure, this is assigned after construction
            /// and read on each Invoke.
            /// </summary>
            public Elvera.Api.SpellcheckingApi.SpellcheckingSession @this;
            public override Elvera.Batteries.Errors.Result<Unit, object> Invoke(Elvera.Json.JsonValue _arg2)
            {
                // The JSON value is passed straight through, and whatever dontNeedFn returns
                // becomes the parse result.
                return this.@this.dontNeedFn<Elvera.Json.JsonValue, object>(_arg2);
            }
        }

        /// <summary>
        /// Two-argument submitter for feedback that is not tied to an alert. The session and the
        /// feedback type are fixed at construction; the extra parameters and the parser arrive in
        /// Invoke and go to submitFeedback.
        /// </summary>
        [Serializable]
        internal sealed class FeedbackUnitClosure : OptimizedClosures.FSharpFunc<IEnumerable<KeyValuePair<string, Elvera.Json.JsonValue>>, FSharpFunc<Elvera.Json.JsonValue, Elvera.Batteries.Errors.Result<Unit, object>>, FSharpAsync<FSharpOption<Unit>>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] public Elvera.Api.SpellcheckingApi.SpellcheckingSession @this;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] public string feedbackType;
            /// <summary>
            /// Captures both values for the life of the closure, so the same feedback type is sent
            /// on every Invoke.
            /// </summary>
            [DebuggerNonUserCode]
            internal FeedbackUnitClosure(Elvera.Api.SpellcheckingApi.SpellcheckingSession @this, string feedbackType)
            {
                this.@this = @this;
                this.feedbackType = feedbackType;
            }
            public override FSharpAsync<FSharpOption<Unit>> Invoke(IEnumerable<KeyValuePair<string, Elvera.Json.JsonValue>> extraParams, FSharpFunc<Elvera.Json.JsonValue, Elvera.Batteries.Errors.Result<Unit, object>> parseResponseAckFn)
            {
                // Unlike the alert closures, this passes no alert. The Unit and object type
                // arguments match the parser's Result<Unit, object>.
                return this.@this.submitFeedback<Unit, object>(feedbackType, extraParams, parseResponseAckFn);
            }
        }

        /// <summary>
        /// Final stage of the ack chain that AlertAckClosure builds. It applies the held function
        /// to a parser yielding Result&lt;FeedbackAlertAck, JsonError&gt;, which produces an async
        /// optional FeedbackAlertAck.
        /// </summary>
        [Serializable]
        internal sealed class AckPartialClosure : FSharpFunc<FSharpFunc<Elvera.Json.JsonValue, Elvera.Batteries.Errors.Result<Elvera.Api.Data.FeedbackAlertAck, Elvera.Json.JsonError>>, FSharpAsync<FSharpOption<Elvera.Api.Data.FeedbackAlertAck>>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] public FSharpFunc<FSharpFunc<Elvera.Json.JsonValue, Elvera.Batteries.Errors.Result<Elvera.Api.Data.FeedbackAlertAck, Elvera.Json.JsonError>>, FSharpAsync<FSharpOption<Elvera.Api.Data.FeedbackAlertAck>>> innerFunction;
            [DebuggerNonUserCode]
            internal AckPartialClosure(FSharpFunc<FSharpFunc<Elvera.Json.JsonValue, Elvera.Batteries.Errors.Result<Elvera.Api.Data.FeedbackAlertAck, Elvera.Json.JsonError>>, FSharpAsync<FSharpOption<Elvera.Api.Data.FeedbackAlertAck>>> innerFunction)
            {
                this.innerFunction = innerFunction;
            }
            public override FSharpAsync<FSharpOption<Elvera.Api.Data.FeedbackAlertAck>> Invoke(FSharpFunc<Elvera.Json.JsonValue, Elvera.Batteries.Errors.Result<Elvera.Api.Data.FeedbackAlertAck, Elvera.Json.JsonError>> arg30)
            {
                // Only forwards the parser: it is not called here, just handed to the inner
                // function.
                return innerFunction.Invoke(arg30);
            }
        }

        /// <summary>
        /// List stage of the ack chain. It follows the same pattern as ExtraParamsListClosure but
        /// with FeedbackAlertAck results, passing the FSharpList to an inner function typed on
        /// IEnumerable.
        /// </summary>
        [Serializable]
        internal sealed class ExtraParamsListAckClosure : FSharpFunc<FSharpList<KeyValuePair<string, Elvera.Json.JsonValue>>, FSharpFunc<FSharpFunc<Elvera.Json.JsonValue, Elvera.Batteries.Errors.Result<Elvera.Api.Data.FeedbackAlertAck, Elvera.Json.JsonError>>, FSharpAsync<FSharpOption<Elvera.Api.Data.FeedbackAlertAck>>>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] public FSharpFunc<IEnumerable<KeyValuePair<string, Elvera.Json.JsonValue>>, FSharpFunc<FSharpFunc<Elvera.Json.JsonValue, Elvera.Batteries.Errors.Result<Elvera.Api.Data.FeedbackAlertAck, Elvera.Json.JsonError>>, FSharpAsync<FSharpOption<Elvera.Api.Data.FeedbackAlertAck>>>> innerFunction;
            [DebuggerNonUserCode]
            internal ExtraParamsListAckClosure(FSharpFunc<IEnumerable<KeyValuePair<string, Elvera.Json.JsonValue>>, FSharpFunc<FSharpFunc<Elvera.Json.JsonValue, Elvera.Batteries.Errors.Result<Elvera.Api.Data.FeedbackAlertAck, Elvera.Json.JsonError>>, FSharpAsync<FSharpOption<Elvera.Api.Data.FeedbackAlertAck>>>> innerFunction)
            {
                this.innerFunction = innerFunction;
            }
            public override FSharpFunc<FSharpFunc<Elvera.Json.JsonValue, Elvera.Batteries.Errors.Result<Elvera.Api.Data.FeedbackAlertAck, Elvera.Json.JsonError>>, FSharpAsync<FSharpOption<Elvera.Api.Data.FeedbackAlertAck>>> Invoke(FSharpList<KeyValuePair<string, Elvera.Json.JsonValue>> arg20)
            {
                FSharpFunc<FSharpFunc<Elvera.Json.JsonValue, Elvera.Batteries.Errors.Result<Elvera.Api.Data.FeedbackAlertAck, Elvera.Json.JsonError>>, FSharpAsync<FSharpOption<Elvera.Api.Data.FeedbackAlertAck>>> next = innerFunction.Invoke(arg20);
                return new AckPartialClosure(next);
            }
        }

        /// <summary>
        /// Feedback-type stage of the ack chain. When AlertAckClosure creates it, the held function
        /// is the one CreateAlertAckRetryFunc returned for a particular alert, and this stage
        /// applies it to the feedback type string.
        /// </summary>
        [Serializable]
        internal sealed class FeedbackTypeAckClosure : FSharpFunc<string, FSharpFunc<FSharpList<KeyValuePair<string, Elvera.Json.JsonValue>>, FSharpFunc<FSharpFunc<Elvera.Json.JsonValue, Elvera.Batteries.Errors.Result<Elvera.Api.Data.FeedbackAlertAck, Elvera.Json.JsonError>>, FSharpAsync<FSharpOption<Elvera.Api.Data.FeedbackAlertAck>>>>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] public FSharpFunc<string, FSharpFunc<IEnumerable<KeyValuePair<string, Elvera.Json.JsonValue>>, FSharpFunc<FSharpFunc<Elvera.Json.JsonValue, Elvera.Batteries.Errors.Result<Elvera.Api.Data.FeedbackAlertAck, Elvera.Json.JsonError>>, FSharpAsync<FSharpOption<Elvera.Api.Data.FeedbackAlertAck>>>>> innerFunction;
            [DebuggerNonUserCode]
            internal FeedbackTypeAckClosure(FSharpFunc<string, FSharpFunc<IEnumerable<KeyValuePair<string, Elvera.Json.JsonValue>>, FSharpFunc<FSharpFunc<Elvera.Json.JsonValue, Elvera.Batteries.Errors.Result<Elvera.Api.Data.FeedbackAlertAck, Elvera.Json.JsonError>>, FSharpAsync<FSharpOption<Elvera.Api.Data.FeedbackAlertAck>>>>> innerFunction)
            {
                this.innerFunction = innerFunction;
            }
            public override FSharpFunc<FSharpList<KeyValuePair<string, Elvera.Json.JsonValue>>, FSharpFunc<FSharpFunc<Elvera.Json.JsonValue, Elvera.Batteries.Errors.Result<Elvera.Api.Data.FeedbackAlertAck, Elvera.Json.JsonError>>, FSharpAsync<FSharpOption<Elvera.Api.Data.FeedbackAlertAck>>>> Invoke(string arg10)
            {
                FSharpFunc<IEnumerable<KeyValuePair<string, Elvera.Json.JsonValue>>, FSharpFunc<FSharpFunc<Elvera.Json.JsonValue, Elvera.Batteries.Errors.Result<Elvera.Api.Data.FeedbackAlertAck, Elvera.Json.JsonError>>, FSharpAsync<FSharpOption<Elvera.Api.Data.FeedbackAlertAck>>>> next = innerFunction.Invoke(arg10);
                // Wraps the result so that the caller next supplies the extra parameters as an
                // FSharpList.
                return new ExtraParamsListAckClosure(next);
            }
        }

        /// <summary>
        /// Entry to the ack chain: each alert passed in yields a new function from
        /// CreateAlertAckRetryFunc over the session and that alert. Trace: Invoke(alert) gives a
        /// FeedbackTypeAckClosure, then Invoke("type") an ExtraParamsListAckClosure, then
        /// Invoke(list) an AckPartialClosure, then Invoke(parser) the async. So four Invoke calls
        /// are needed before an FSharpAsync exists.
        /// </summary>
        [Serializable]
        internal sealed class AlertAckClosure : FSharpFunc<Elvera.Api.Data.Alert, FSharpFunc<string, FSharpFunc<FSharpList<KeyValuePair<string, Elvera.Json.JsonValue>>, FSharpFunc<FSharpFunc<Elvera.Json.JsonValue, Elvera.Batteries.Errors.Result<Elvera.Api.Data.FeedbackAlertAck, Elvera.Json.JsonError>>, FSharpAsync<FSharpOption<Elvera.Api.Data.FeedbackAlertAck>>>>>>
        {
            /// <summary>
            /// Set after construction; every alert passed to Invoke is paired with this same
            /// session.
            /// </summary>
            public Elvera.Api.SpellcheckingApi.SpellcheckingSession @this;
            public override FSharpFunc<string, FSharpFunc<FSharpList<KeyValuePair<string, Elvera.Json.JsonValue>>, FSharpFunc<FSharpFunc<Elvera.Json.JsonValue, Elvera.Batteries.Errors.Result<Elvera.Api.Data.FeedbackAlertAck, Elvera.Json.JsonError>>, FSharpAsync<FSharpOption<Elvera.Api.Data.FeedbackAlertAck>>>>> Invoke(Elvera.Api.Data.Alert arg00)
            {
                FSharpFunc<string, FSharpFunc<IEnumerable<KeyValuePair<string, Elvera.Json.JsonValue>>, FSharpFunc<FSharpFunc<Elvera.Json.JsonValue, Elvera.Batteries.Errors.Result<Elvera.Api.Data.FeedbackAlertAck, Elvera.Json.JsonError>>, FSharpAsync<FSharpOption<Elvera.Api.Data.FeedbackAlertAck>>>>> next = AlertFeedbackFactory.CreateAlertAckRetryFunc(this.@this, arg00);
                return new FeedbackTypeAckClosure(next);
            }
        }

        /// <summary>
        /// Three-argument ack submitter bound to one session and one alert. It differs from
        /// AlertFeedbackUnitClosure only in its result and error types, FeedbackAlertAck and
        /// JsonError.
        /// </summary>
        [Serializable]
        internal sealed class AlertFeedbackAckClosure : OptimizedClosures.FSharpFunc<string, IEnumerable<KeyValuePair<string, Elvera.Json.JsonValue>>, FSharpFunc<Elvera.Json.JsonValue, Elvera.Batteries.Errors.Result<Elvera.Api.Data.FeedbackAlertAck, Elvera.Json.JsonError>>, FSharpAsync<FSharpOption<Elvera.Api.Data.FeedbackAlertAck>>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] public Elvera.Api.SpellcheckingApi.SpellcheckingSession @this;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] public Elvera.Api.Data.Alert alert;
            /// <summary>
            /// Both captured values are fixed here, so the same alert is submitted on every Invoke.
            /// </summary>
            [DebuggerNonUserCode]
            internal AlertFeedbackAckClosure(Elvera.Api.SpellcheckingApi.SpellcheckingSession @this, Elvera.Api.Data.Alert alert)
            {
                this.@this = @this;
                this.alert = alert;
            }
            public override FSharpAsync<FSharpOption<Elvera.Api.Data.FeedbackAlertAck>> Invoke(string feedbackType, IEnumerable<KeyValuePair<string, Elvera.Json.JsonValue>> extraParams, FSharpFunc<Elvera.Json.JsonValue, Elvera.Batteries.Errors.Result<Elvera.Api.Data.FeedbackAlertAck, Elvera.Json.JsonError>> parseResponseAckFn)
            {
                // The type arguments must match the parser's Result<FeedbackAlertAck, JsonError>.
                // The async is returned without being started.
                return this.@this.submitAlertFeedback<Elvera.Api.Data.FeedbackAlertAck, Elvera.Json.JsonError>(alert, feedbackType, extraParams, parseResponseAckFn);
            }
        }

        /// <summary>
        /// Parser-waiting stage created by ExtraParamsListAckWrapper, with the same shape and
        /// forwarding behaviour as AckPartialClosure.
        /// </summary>
        [Serializable]
        internal sealed class AckSubmitClosure : FSharpFunc<FSharpFunc<Elvera.Json.JsonValue, Elvera.Batteries.Errors.Result<Elvera.Api.Data.FeedbackAlertAck, Elvera.Json.JsonError>>, FSharpAsync<FSharpOption<Elvera.Api.Data.FeedbackAlertAck>>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] public FSharpFunc<FSharpFunc<Elvera.Json.JsonValue, Elvera.Batteries.Errors.Result<Elvera.Api.Data.FeedbackAlertAck, Elvera.Json.JsonError>>, FSharpAsync<FSharpOption<Elvera.Api.Data.FeedbackAlertAck>>> innerFunction;
            [DebuggerNonUserCode]
            internal AckSubmitClosure(FSharpFunc<FSharpFunc<Elvera.Json.JsonValue, Elvera.Batteries.Errors.Result<Elvera.Api.Data.FeedbackAlertAck, Elvera.Json.JsonError>>, FSharpAsync<FSharpOption<Elvera.Api.Data.FeedbackAlertAck>>> innerFunction)
            {
                this.innerFunction = innerFunction;
            }
            public override FSharpAsync<FSharpOption<Elvera.Api.Data.FeedbackAlertAck>> Invoke(FSharpFunc<Elvera.Json.JsonValue, Elvera.Batteries.Errors.Result<Elvera.Api.Data.FeedbackAlertAck, Elvera.Json.JsonError>> arg30)
            {
                return innerFunction.Invoke(arg30);
            }
        }

        /// <summary>
        /// List stage that pairs with AckSubmitClosure instead of AckPartialClosure. Otherwise it
        /// matches ExtraParamsListAckClosure: it turns an FSharpList of extra parameters into the
        /// stage that waits for the parser.
        /// </summary>
        [Serializable]
        internal sealed class ExtraParamsListAckWrapper : FSharpFunc<FSharpList<KeyValuePair<string, Elvera.Json.JsonValue>>, FSharpFunc<FSharpFunc<Elvera.Json.JsonValue, Elvera.Batteries.Errors.Result<Elvera.Api.Data.FeedbackAlertAck, Elvera.Json.JsonError>>, FSharpAsync<FSharpOption<Elvera.Api.Data.FeedbackAlertAck>>>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] public FSharpFunc<IEnumerable<KeyValuePair<string, Elvera.Json.JsonValue>>, FSharpFunc<FSharpFunc<Elvera.Json.JsonValue, Elvera.Batteries.Errors.Result<Elvera.Api.Data.FeedbackAlertAck, Elvera.Json.JsonError>>, FSharpAsync<FSharpOption<Elvera.Api.Data.FeedbackAlertAck>>>> innerFunction;
            [DebuggerNonUserCode]
            internal ExtraParamsListAckWrapper(FSharpFunc<IEnumerable<KeyValuePair<string, Elvera.Json.JsonValue>>, FSharpFunc<FSharpFunc<Elvera.Json.JsonValue, Elvera.Batteries.Errors.Result<Elvera.Api.Data.FeedbackAlertAck, Elvera.Json.JsonError>>, FSharpAsync<FSharpOption<Elvera.Api.Data.FeedbackAlertAck>>>> innerFunction)
            {
                this.innerFunction = innerFunction;
            }
            public override FSharpFunc<FSharpFunc<Elvera.Json.JsonValue, Elvera.Batteries.Errors.Result<Elvera.Api.Data.FeedbackAlertAck, Elvera.Json.JsonError>>, FSharpAsync<FSharpOption<Elvera.Api.Data.FeedbackAlertAck>>> Invoke(FSharpList<KeyValuePair<string, Elvera.Json.JsonValue>> arg20)
            {
                // The FSharpList is passed where the inner function expects an IEnumerable, and
                // the inner function is called once per Invoke.
                FSharpFunc<FSharpFunc<Elvera.Json.JsonValue, Elvera.Batteries.Errors.Result<Elvera.Api.Data.FeedbackAlertAck, Elvera.Json.JsonError>>, FSharpAsync<FSharpOption<Elvera.Api.Data.FeedbackAlertAck>>> next = innerFunction.Invoke(arg20);
                return new AckSubmitClosure(next);
            }
        }
    }
}
