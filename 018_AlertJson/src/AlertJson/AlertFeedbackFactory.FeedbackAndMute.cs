/*
 * Builds the JSON requests that send feedback and mute settings through a spellchecking session,
 * and turns each reply into an optional parsed acknowledgement, with every step written as an F#
 * function object so the steps compose into F# async values. FeedbackRequestState,
 * SendFeedbackTypeRequest and MuteRequest each take the session state, assemble key/value pairs
 * that start with action "feedback", and pass the resulting JSON object to the session's
 * commonApi.Call. The Send...Async classes hand one of these builders to the session's
 * inThisSession. They then bind the async that comes back to a Parse...Async object, which runs
 * parseFeedbackCapiReply with a caller-supplied parser and completes with the resulting option.
 * Each object keeps the session and request inputs in public fields, and the Send...Async chains
 * are built only when invoked with unit.
 */
namespace AlertJson

{
    using Microsoft.FSharp.Collections;
    using Microsoft.FSharp.Control;
    using Microsoft.FSharp.Core;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;

    internal static partial class AlertFeedbackFactory
    {
        internal sealed partial class FeedbackRequestState : FSharpFunc<Elvera.Api.Interfaces.CapiSessionState, FSharpAsync<Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue, Tuple<Tuple<string, Elvera.Json.JsonValue>[], Elvera.Json.JsonValue>>>>
        {
            /// <summary>
            /// Builds the request for feedback on one alert: fixed pairs for action, type, sentence
            /// number and alert id, placed after the caller's extra parameters. The result is the
            /// async that commonApi.Call returns, so a failed call comes back as the error side of
            /// the Result.
            /// </summary>
            public override FSharpAsync<Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue, Tuple<Tuple<string, Elvera.Json.JsonValue>[], Elvera.Json.JsonValue>>> Invoke(Elvera.Api.Interfaces.CapiSessionState _arg2)
            {
                // Requests go through the owning session's common client, so they travel with that
                // session's connection rather than a client of their own.
                Elvera.Api.Interfaces.ICapiClient commonApi = this.@this.commonApi;
                string item = "action";
                // The literal is never null, so action is always the JSON string "feedback"; the
                // null check only keeps the same shape as the other fields.
                Elvera.Json.JsonValue jsonValue = (!object.ReferenceEquals("feedback", null)) ? Elvera.Json.JsonValue.NewString("feedback") : Elvera.Json.JsonValue.Null;
                KeyValuePair<string, Elvera.Json.JsonValue> item2 = new KeyValuePair<string, Elvera.Json.JsonValue>(item, jsonValue);
                string item3 = "type";
                // A null feedbackType is sent as JSON null rather than left out, so the "type" key
                // is present on every request.
                Elvera.Json.JsonValue jsonValue2 = (!object.ReferenceEquals(this.feedbackType, null)) ? Elvera.Json.JsonValue.NewString(this.feedbackType) : Elvera.Json.JsonValue.Null;
                KeyValuePair<string, Elvera.Json.JsonValue> item4 = new KeyValuePair<string, Elvera.Json.JsonValue>(item3, jsonValue2);
                // Formatting with the invariant culture keeps the number's text the same whatever
                // the machine's locale is; it is sent as a JSON string, not as a JSON number.
                string text = this.alert.SentenceNo.ToString(CultureInfo.InvariantCulture);
                string item6 = "sentenceNo";
                Elvera.Json.JsonValue jsonValue3 = (!object.ReferenceEquals(text, null)) ? Elvera.Json.JsonValue.NewString(text) : Elvera.Json.JsonValue.Null;
                KeyValuePair<string, Elvera.Json.JsonValue> item7 = new KeyValuePair<string, Elvera.Json.JsonValue>(item6, jsonValue3);
                // The alert id is turned into text the same way as the sentence number, so both go
                // out as strings.
                string text2 = this.alert.AlertId.ToString(CultureInfo.InvariantCulture);
                string item8 = "alertId";
                Elvera.Json.JsonValue jsonValue4 = (!object.ReferenceEquals(text2, null)) ? Elvera.Json.JsonValue.NewString(text2) : Elvera.Json.JsonValue.Null;
                // Order of the fixed pairs: action, type, sentenceNo, alertId.
                FSharpList<KeyValuePair<string, Elvera.Json.JsonValue>> pairs = FSharpList<KeyValuePair<string, Elvera.Json.JsonValue>>.Cons(item2,
                    FSharpList<KeyValuePair<string, Elvera.Json.JsonValue>>.Cons(item4,
                        FSharpList<KeyValuePair<string, Elvera.Json.JsonValue>>.Cons(item7,
                            FSharpList<KeyValuePair<string, Elvera.Json.JsonValue>>.Cons(new KeyValuePair<string, Elvera.Json.JsonValue>(item8, jsonValue4),
                                FSharpList<KeyValuePair<string, Elvera.Json.JsonValue>>.Empty))));
                // SeqModule.Append puts extraParams first and the fixed pairs after them. With
                // extras ("lang","en") the object is built from lang, action, type, sentenceNo,
                // alertId, in that order.
                IEnumerable<KeyValuePair<string, Elvera.Json.JsonValue>> source = SeqModule.Append<KeyValuePair<string, Elvera.Json.JsonValue>>(this.extraParams, pairs);
                return commonApi.Call(Elvera.Json.JsonValue.ofPairs(source));
            }
        }

        /// <summary>
        /// Completes an async with an option that has already been computed; invoking it only
        /// signals success with the stored value and does no further work.
        /// </summary>
        [Serializable]
        internal sealed class ReturnOptionAsync<a> : FSharpFunc<AsyncActivation<FSharpOption<a>>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpOption<a> value;

            [DebuggerNonUserCode]
            internal ReturnOptionAsync(FSharpOption<a> value)
            {
                this.value = value;
            }

            public override AsyncReturn Invoke(AsyncActivation<FSharpOption<a>> ctxt)
            {
                // OnSuccess hands the stored option to the continuation, so a None from parsing
                // ends the async as a success carrying None, not as a failure.
                return ctxt.OnSuccess(this.value);
            }
        }

        /// <summary>
        /// Second half of the alert-feedback chain: receives the raw Result of the feedback call
        /// and turns it into an optional parsed value using the caller's parser.
        /// </summary>
        [Serializable]
        internal sealed class ParseFeedbackReplyAsync<a, b> : FSharpFunc<Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue, Tuple<Tuple<string, Elvera.Json.JsonValue>[], Elvera.Json.JsonValue>>, FSharpAsync<FSharpOption<a>>>
        {
            [DebuggerNonUserCode]
            internal ParseFeedbackReplyAsync(Elvera.Api.SpellcheckingApi.SpellcheckingSession @this, FSharpFunc<Elvera.Json.JsonValue, Elvera.Batteries.Errors.Result<a, b>> parseResponseAckFn)
            {
                this.@this = @this;
                this.parseResponseAckFn = parseResponseAckFn;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Elvera.Api.SpellcheckingApi.SpellcheckingSession @this;
            /// <summary>
            /// Caller's parser for the JSON reply body; its error type b appears only in this
            /// parser, since the chain's output is just an option of a.
            /// </summary>
            public FSharpFunc<Elvera.Json.JsonValue, Elvera.Batteries.Errors.Result<a, b>> parseResponseAckFn;

            public override FSharpAsync<FSharpOption<a>> Invoke(Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue, Tuple<Tuple<string, Elvera.Json.JsonValue>[], Elvera.Json.JsonValue>> _arg6)
            {
                // parseFeedbackCapiReply merges two outcomes into one option: how the call Result
                // and this parser's result map to Some or None is decided there.
                FSharpOption<a> value = this.@this.parseFeedbackCapiReply<a, b>(this.parseResponseAckFn, _arg6);
                // Parsing has already run synchronously at this point; MakeAsync only wraps the
                // finished option so it can be returned where an async is expected.
                return AsyncPrimitives.MakeAsync<FSharpOption<a>>(new AlertFeedbackFactory.ReturnOptionAsync<a>(value));
            }
        }

        /// <summary>
        /// Sequences the request async with the reply parser, in the same way as a let! followed by
        /// the rest of an async block.
        /// </summary>
        [Serializable]
        internal sealed class BindFeedbackReplyAsync<a> : FSharpFunc<AsyncActivation<FSharpOption<a>>, AsyncReturn>
        {
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public FSharpAsync<Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue, Tuple<Tuple<string, Elvera.Json.JsonValue>[], Elvera.Json.JsonValue>>> computation;
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public FSharpFunc<Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue, Tuple<Tuple<string, Elvera.Json.JsonValue>[], Elvera.Json.JsonValue>>, FSharpAsync<FSharpOption<a>>> binder;

            [DebuggerNonUserCode]
            internal BindFeedbackReplyAsync(FSharpAsync<Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue, Tuple<Tuple<string, Elvera.Json.JsonValue>[], Elvera.Json.JsonValue>>> computation, FSharpFunc<Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue, Tuple<Tuple<string, Elvera.Json.JsonValue>[], Elvera.Json.JsonValue>>, FSharpAsync<FSharpOption<a>>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<FSharpOption<a>> ctxt)
            {
                // AsyncPrimitives.Bind starts computation under ctxt and passes its Result to
                // binder; the option that binder's async produces becomes this async's result.
                return AsyncPrimitives.Bind<FSharpOption<a>, Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue, Tuple<Tuple<string, Elvera.Json.JsonValue>[], Elvera.Json.JsonValue>>>(ctxt, this.computation, this.binder);
            }
        }

        /// <summary>
        /// Entry point for sending feedback on one alert: invoked with unit, it builds the
        /// request-then-parse async from the captured session, alert, type, extras and parser.
        /// </summary>
        [Serializable]
        internal sealed class SendFeedbackAndParseAsync<a, b> : FSharpFunc<Unit, FSharpAsync<FSharpOption<a>>>
        {
            [DebuggerNonUserCode]
            internal SendFeedbackAndParseAsync(Elvera.Api.SpellcheckingApi.SpellcheckingSession @this, Elvera.Api.Data.Alert alert, string feedbackType, IEnumerable<KeyValuePair<string, Elvera.Json.JsonValue>> extraParams, FSharpFunc<Elvera.Json.JsonValue, Elvera.Batteries.Errors.Result<a, b>> parseResponseAckFn)
            {
                this.@this = @this;
                this.alert = alert;
                this.feedbackType = feedbackType;
                this.extraParams = extraParams;
                this.parseResponseAckFn = parseResponseAckFn;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Elvera.Api.SpellcheckingApi.SpellcheckingSession @this;
            public Elvera.Api.Data.Alert alert;
            public string feedbackType;
            public IEnumerable<KeyValuePair<string, Elvera.Json.JsonValue>> extraParams;
            public FSharpFunc<Elvera.Json.JsonValue, Elvera.Batteries.Errors.Result<a, b>> parseResponseAckFn;

            public override FSharpAsync<FSharpOption<a>> Invoke(Unit unitVar)
            {
                // inThisSession receives the request builder and returns the async carrying the
                // call's Result; FeedbackRequestState captures the same session, alert, type and
                // extras, so the request matches this object's inputs.
                FSharpAsync<Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue, Tuple<Tuple<string, Elvera.Json.JsonValue>[], Elvera.Json.JsonValue>>> continuation = this.@this.inThisSession(new FeedbackRequestState(this.@this, this.alert, this.feedbackType, this.extraParams));
                // The parser is bound after the call, so it only ever sees the Result produced by
                // that request.
                FSharpFunc<Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue, Tuple<Tuple<string, Elvera.Json.JsonValue>[], Elvera.Json.JsonValue>>, FSharpAsync<FSharpOption<a>>> binder = new ParseFeedbackReplyAsync<a, b>(this.@this, this.parseResponseAckFn);
                // The returned async yields Some parsed value or None; no exception path is added
                // here beyond what the call or the parser may raise.
                return AsyncPrimitives.MakeAsync<FSharpOption<a>>(new BindFeedbackReplyAsync<a>(continuation, binder));
            }
        }

        /// <summary>
        /// Builds a feedback request that carries only the type and the caller's extras, with no
        /// sentence number or alert id.
        /// </summary>
        [Serializable]
        internal sealed class SendFeedbackTypeRequest : FSharpFunc<Elvera.Api.Interfaces.CapiSessionState, FSharpAsync<Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue, Tuple<Tuple<string, Elvera.Json.JsonValue>[], Elvera.Json.JsonValue>>>>
        {
            [DebuggerNonUserCode]
            internal SendFeedbackTypeRequest(Elvera.Api.SpellcheckingApi.SpellcheckingSession @this, string feedbackType, IEnumerable<KeyValuePair<string, Elvera.Json.JsonValue>> extraParams)
            {
                this.@this = @this;
                this.feedbackType = feedbackType;
                this.extraParams = extraParams;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Elvera.Api.SpellcheckingApi.SpellcheckingSession @this;
            public string feedbackType;
            public IEnumerable<KeyValuePair<string, Elvera.Json.JsonValue>> extraParams;

            /// <summary>
            /// Same pattern as the alert feedback request, but with two fixed pairs, action and
            /// type.
            /// </summary>
            public override FSharpAsync<Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue, Tuple<Tuple<string, Elvera.Json.JsonValue>[], Elvera.Json.JsonValue>>> Invoke(Elvera.Api.Interfaces.CapiSessionState _arg3)
            {
                Elvera.Api.Interfaces.ICapiClient commonApi = this.@this.commonApi;
                string item = "action";
                Elvera.Json.JsonValue jsonValue = (!object.ReferenceEquals("feedback", null)) ? Elvera.Json.JsonValue.NewString("feedback") : Elvera.Json.JsonValue.Null;
                KeyValuePair<string, Elvera.Json.JsonValue> item2 = new KeyValuePair<string, Elvera.Json.JsonValue>(item, jsonValue);
                string item3 = "type";
                // As in the alert request, a null feedbackType becomes JSON null under "type".
                Elvera.Json.JsonValue jsonValue2 = (!object.ReferenceEquals(this.feedbackType, null)) ? Elvera.Json.JsonValue.NewString(this.feedbackType) : Elvera.Json.JsonValue.Null;
                FSharpList<KeyValuePair<string, Elvera.Json.JsonValue>> pairs = FSharpList<KeyValuePair<string, Elvera.Json.JsonValue>>.Cons(item2,
                    FSharpList<KeyValuePair<string, Elvera.Json.JsonValue>>.Cons(new KeyValuePair<string, Elvera.Json.JsonValue>(item3, jsonValue2),
                        FSharpList<KeyValuePair<string, Elvera.Json.JsonValue>>.Empty));
                // extraParams come first again, so the order is the caller's pairs, then action,
                // then type.
                IEnumerable<KeyValuePair<string, Elvera.Json.JsonValue>> source = SeqModule.Append<KeyValuePair<string, Elvera.Json.JsonValue>>(this.extraParams, pairs);
                return commonApi.Call(Elvera.Json.JsonValue.ofPairs(source));
            }
        }

        /// <summary>
        /// Same role as ReturnOptionAsync: completes with an option computed before the async runs.
        /// </summary>
        [Serializable]
        internal sealed class ReturnOptionReplyAsync<a> : FSharpFunc<AsyncActivation<FSharpOption<a>>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpOption<a> value;

            [DebuggerNonUserCode]
            internal ReturnOptionReplyAsync(FSharpOption<a> value)
            {
                this.value = value;
            }

            public override AsyncReturn Invoke(AsyncActivation<FSharpOption<a>> ctxt)
            {
                return ctxt.OnSuccess(this.value);
            }
        }

        /// <summary>
        /// Parses the reply to the type-only feedback request in the same way as
        /// ParseFeedbackReplyAsync, sharing parseFeedbackCapiReply.
        /// </summary>
        [Serializable]
        internal sealed class ParseMuteReplyAsync<a, b> : FSharpFunc<Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue, Tuple<Tuple<string, Elvera.Json.JsonValue>[], Elvera.Json.JsonValue>>, FSharpAsync<FSharpOption<a>>>
        {
            [DebuggerNonUserCode]
            internal ParseMuteReplyAsync(Elvera.Api.SpellcheckingApi.SpellcheckingSession @this, FSharpFunc<Elvera.Json.JsonValue, Elvera.Batteries.Errors.Result<a, b>> parseResponseAckFn)
            {
                this.@this = @this;
                this.parseResponseAckFn = parseResponseAckFn;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Elvera.Api.SpellcheckingApi.SpellcheckingSession @this;
            public FSharpFunc<Elvera.Json.JsonValue, Elvera.Batteries.Errors.Result<a, b>> parseResponseAckFn;

            public override FSharpAsync<FSharpOption<a>> Invoke(Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue, Tuple<Tuple<string, Elvera.Json.JsonValue>[], Elvera.Json.JsonValue>> _arg7)
            {
                // Same merging of call Result and parser result into an option as in the alert
                // chain.
                FSharpOption<a> value = this.@this.parseFeedbackCapiReply<a, b>(this.parseResponseAckFn, _arg7);
                return AsyncPrimitives.MakeAsync<FSharpOption<a>>(new AlertFeedbackFactory.ReturnOptionReplyAsync<a>(value));
            }
        }

        /// <summary>
        /// Binds the type-only request's async to ParseMuteReplyAsync; it behaves the same as
        /// BindFeedbackReplyAsync.
        /// </summary>
        [Serializable]
        internal sealed class BindMuteReplyAsync<a> : FSharpFunc<AsyncActivation<FSharpOption<a>>, AsyncReturn>
        {
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public FSharpAsync<Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue, Tuple<Tuple<string, Elvera.Json.JsonValue>[], Elvera.Json.JsonValue>>> computation;
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public FSharpFunc<Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue, Tuple<Tuple<string, Elvera.Json.JsonValue>[], Elvera.Json.JsonValue>>, FSharpAsync<FSharpOption<a>>> binder;

            [DebuggerNonUserCode]
            internal BindMuteReplyAsync(FSharpAsync<Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue, Tuple<Tuple<string, Elvera.Json.JsonValue>[], Elvera.Json.JsonValue>>> computation, FSharpFunc<Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue, Tuple<Tuple<string, Elvera.Json.JsonValue>[], Elvera.Json.JsonValue>>, FSharpAsync<FSharpOption<a>>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<FSharpOption<a>> ctxt)
            {
                return AsyncPrimitives.Bind<FSharpOption<a>, Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue, Tuple<Tuple<string, Elvera.Json.JsonValue>[], Elvera.Json.JsonValue>>>(ctxt, this.computation, this.binder);
            }
        }

        /// <summary>
        /// Entry point for the type-only chain: invoked with unit, it pairs SendFeedbackTypeRequest
        /// with ParseMuteReplyAsync.
        /// </summary>
        [Serializable]
        internal sealed class SendMuteFeedbackAsync<a, b> : FSharpFunc<Unit, FSharpAsync<FSharpOption<a>>>
        {
            [DebuggerNonUserCode]
            internal SendMuteFeedbackAsync(Elvera.Api.SpellcheckingApi.SpellcheckingSession @this, string feedbackType, IEnumerable<KeyValuePair<string, Elvera.Json.JsonValue>> extraParams, FSharpFunc<Elvera.Json.JsonValue, Elvera.Batteries.Errors.Result<a, b>> parseResponseAckFn)
            {
                this.@this = @this;
                this.feedbackType = feedbackType;
                this.extraParams = extraParams;
                this.parseResponseAckFn = parseResponseAckFn;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Elvera.Api.SpellcheckingApi.SpellcheckingSession @this;
            public string feedbackType;
            public IEnumerable<KeyValuePair<string, Elvera.Json.JsonValue>> extraParams;
            public FSharpFunc<Elvera.Json.JsonValue, Elvera.Batteries.Errors.Result<a, b>> parseResponseAckFn;

            public override FSharpAsync<FSharpOption<a>> Invoke(Unit unitVar)
            {
                // The builder is given this object's session, type and extras; no alert is
                // captured, so the request carries no alert fields.
                FSharpAsync<Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue, Tuple<Tuple<string, Elvera.Json.JsonValue>[], Elvera.Json.JsonValue>>> continuation = this.@this.inThisSession(new SendFeedbackTypeRequest(this.@this, this.feedbackType, this.extraParams));
                FSharpFunc<Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue, Tuple<Tuple<string, Elvera.Json.JsonValue>[], Elvera.Json.JsonValue>>, FSharpAsync<FSharpOption<a>>> binder = new ParseMuteReplyAsync<a, b>(this.@this, this.parseResponseAckFn);
                // The result is an async of an option of a, the same shape as the alert chain, so
                // callers can handle both the same way.
                return AsyncPrimitives.MakeAsync<FSharpOption<a>>(new BindMuteReplyAsync<a>(continuation, binder));
            }
        }

        /// <summary>
        /// Wraps each category string as a JSON string when MuteRequest builds the category array.
        /// </summary>
        [Serializable]
        internal sealed class StringToJsonValue : FSharpFunc<string, Elvera.Json.JsonValue>
        {
            [DebuggerNonUserCode]
            internal StringToJsonValue()
            {
            }

            public override Elvera.Json.JsonValue Invoke(string x)
            {
                // Each element becomes a JSON string as given; there is no null check here, unlike
                // the single-value fields.
                return Elvera.Json.JsonValue.NewString(x);
            }
        }

        /// <summary>
        /// Builds a request that sets muting: action "feedback" plus the mute type, the scope and a
        /// list of categories; it adds no caller extras.
        /// </summary>
        [Serializable]
        internal sealed class MuteRequest : FSharpFunc<Elvera.Api.Interfaces.CapiSessionState, FSharpAsync<Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue, Tuple<Tuple<string, Elvera.Json.JsonValue>[], Elvera.Json.JsonValue>>>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Elvera.Api.SpellcheckingApi.SpellcheckingSession @this;
            public Elvera.Api.Data.MuteType muteType;
            public Elvera.Api.Data.MuteScope muteScope;
            /// <summary>
            /// Any sequence of category names; each name is sent in the order the sequence yields
            /// it.
            /// </summary>
            public IEnumerable<string> muteCategories;

            public override FSharpAsync<Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue, Tuple<Tuple<string, Elvera.Json.JsonValue>[], Elvera.Json.JsonValue>>> Invoke(Elvera.Api.Interfaces.CapiSessionState _arg4)
            {
                Elvera.Api.Interfaces.ICapiClient commonApi = this.@this.commonApi;
                string item = "action";
                Elvera.Json.JsonValue jsonValue = (!object.ReferenceEquals("feedback", null)) ? Elvera.Json.JsonValue.NewString("feedback") : Elvera.Json.JsonValue.Null;
                KeyValuePair<string, Elvera.Json.JsonValue> item2 = new KeyValuePair<string, Elvera.Json.JsonValue>(item, jsonValue);
                string text;
                // Only the Unmute tag gives "UNMUTE"; every other MuteType tag falls to the
                // default and is sent as "MUTE".
                switch (this.muteType.Tag)
                {
                    case Elvera.Api.Data.MuteType.Tags.Unmute:
                        text = "UNMUTE";
                        break;
                    default:
                        text = "MUTE";
                        break;
                }
                string item3 = "type";
                Elvera.Json.JsonValue jsonValue2 = (!object.ReferenceEquals(text, null)) ? Elvera.Json.JsonValue.NewString(text) : Elvera.Json.JsonValue.Null;
                KeyValuePair<string, Elvera.Json.JsonValue> item4 = new KeyValuePair<string, Elvera.Json.JsonValue>(item3, jsonValue2);
                // text is reused for the scope: Document gives "DOCUMENT", Session gives
                // "SESSION", and any other tag gives "GLOBAL".
                switch (this.muteScope.Tag)
                {
                    case Elvera.Api.Data.MuteScope.Tags.Document:
                        text = "DOCUMENT";
                        break;
                    case Elvera.Api.Data.MuteScope.Tags.Session:
                        text = "SESSION";
                        break;
                    default:
                        text = "GLOBAL";
                        break;
                }
                string item5 = "userMuteScope";
                Elvera.Json.JsonValue jsonValue3 = (!object.ReferenceEquals(text, null)) ? Elvera.Json.JsonValue.NewString(text) : Elvera.Json.JsonValue.Null;
                KeyValuePair<string, Elvera.Json.JsonValue> item6 = new KeyValuePair<string, Elvera.Json.JsonValue>(item5, jsonValue3);
                // Materialises the categories as an F# list so they can be mapped into JSON
                // values.
                FSharpList<string> fList = ListModule.OfSeq<string>(this.muteCategories);
                string item7 = "userMuteCategories";
                // Mapping keeps order and length: categories ["a","b"] become the JSON strings "a"
                // and "b" in that order.
                FSharpList<Elvera.Json.JsonValue> categories = ListModule.Map<string, Elvera.Json.JsonValue>(new StringToJsonValue(), fList);
                // The mapped list is an F# list, which is never a null reference even when empty,
                // so an empty category sequence is sent as an empty JSON array, not as null.
                Elvera.Json.JsonValue jsonValue4 = (!object.ReferenceEquals(categories, null)) ? Elvera.Json.JsonValue.NewArray(categories) : Elvera.Json.JsonValue.Null;
                // Order of the pairs: action, type, userMuteScope, userMuteCategories.
                FSharpList<KeyValuePair<string, Elvera.Json.JsonValue>> source = FSharpList<KeyValuePair<string, Elvera.Json.JsonValue>>.Cons(item2,
                    FSharpList<KeyValuePair<string, Elvera.Json.JsonValue>>.Cons(item4,
                        FSharpList<KeyValuePair<string, Elvera.Json.JsonValue>>.Cons(item6,
                            FSharpList<KeyValuePair<string, Elvera.Json.JsonValue>>.Cons(new KeyValuePair<string, Elvera.Json.JsonValue>(item7, jsonValue4),
                                FSharpList<KeyValuePair<string, Elvera.Json.JsonValue>>.Empty))));
                // The JSON object goes out through the session's common client, and the async
                // Result of that call is returned unparsed.
                return commonApi.Call(Elvera.Json.JsonValue.ofPairs(source));
            }
        }

        /// <summary>
        /// Completion step for the typed acknowledgement chain, fixed to FeedbackAlertAck instead
        /// of a generic parameter.
        /// </summary>
        [Serializable]
        internal sealed class FeedbackAckOptionAsync : FSharpFunc<AsyncActivation<FSharpOption<Elvera.Api.Data.FeedbackAlertAck>>, AsyncReturn>
        {
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public FSharpOption<Elvera.Api.Data.FeedbackAlertAck> value;

            [DebuggerNonUserCode]
            internal FeedbackAckOptionAsync(FSharpOption<Elvera.Api.Data.FeedbackAlertAck> value)
            {
                this.value = value;
            }

            public override AsyncReturn Invoke(AsyncActivation<FSharpOption<Elvera.Api.Data.FeedbackAlertAck>> ctxt)
            {
                return ctxt.OnSuccess(this.value);
            }
        }

        [Serializable]
        internal sealed partial class ParseFeedbackAckAsync : FSharpFunc<Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue, Tuple<Tuple<string, Elvera.Json.JsonValue>[], Elvera.Json.JsonValue>>, FSharpAsync<FSharpOption<Elvera.Api.Data.FeedbackAlertAck>>>
        {
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public Elvera.Api.SpellcheckingApi.SpellcheckingSession @this;

            /// <summary>
            /// Same parse step as the generic parsers, but with the session's own
            /// readFeedbackAlertAck as the parser and JsonError as its error type.
            /// </summary>
            public override FSharpAsync<FSharpOption<Elvera.Api.Data.FeedbackAlertAck>> Invoke(Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue, Tuple<Tuple<string, Elvera.Json.JsonValue>[], Elvera.Json.JsonValue>> reply)
            {
                // The session supplies both the parser and the merge logic here, so callers of
                // this chain pass no parse function.
                FSharpOption<Elvera.Api.Data.FeedbackAlertAck> value = this.@this.parseFeedbackCapiReply<Elvera.Api.Data.FeedbackAlertAck, Elvera.Json.JsonError>(this.@this.readFeedbackAlertAck, reply);
                // Wraps the finished option in an async that completes at once with it.
                return AsyncPrimitives.MakeAsync<FSharpOption<Elvera.Api.Data.FeedbackAlertAck>>(new FeedbackAckOptionAsync(value));
            }
        }
    }

}
