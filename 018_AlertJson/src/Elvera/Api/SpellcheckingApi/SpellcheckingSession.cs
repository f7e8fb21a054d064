/*
 * Sends a document's text for checking over one CAPI session and turns the replies into
 * observables and async results. Text operations are split into chunks by the length limit, and
 * each chunk takes the next number from the shared revision counter. submitRevisions connects
 * replaying listeners on the session's message stream for that revision range, then sends the
 * requests one after another, so replies that arrive during sending are kept. Feedback, mute and
 * ack-reading calls run through inThisSession, and a failed call or an unreadable reply yields
 * None instead of an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using AlertJson;
using Elvera.Api.Data;
using Elvera.Api.Interfaces;
using Elvera.Batteries.Errors;
using Elvera.Json;
using Elvera.Logging;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using CallResult = Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue, System.Tuple<System.Tuple<string, Elvera.Json.JsonValue>[], Elvera.Json.JsonValue>>;

namespace Elvera.Api.SpellcheckingApi
{
    /// <summary>
    /// Checking of one document over its CAPI session: text changes go out as numbered revisions
    /// ("submit_ot", split to the message length limit), and the alerts, alert changes and "finished" of each
    /// revision come back through its SubmitResult; feedback on alerts, mutes, the dictionary, synonyms and
    /// plagiarism checks are calls in the same session, and removals and emotions come unbound.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    [Serializable]
    public class SpellcheckingSession : ISpellcheckingSession
    {
        /// <summary>
        /// Comes from the factory once per session object and is disposed together with this
        /// object.
        /// </summary>
        internal ICapiSession capiSession;

        /// <summary>
        /// Passed into every submit_ot request built by SubmitOT.
        /// </summary>
        internal FSharpOption<Genre> genre;

        /// <summary>
        /// Upper bound handed to Helper.splitOT; when no limit is given it is int.MaxValue, so
        /// operations are chunked only as splitOT itself decides.
        /// </summary>
        internal int messageLengthLimit;

        internal ILoggerEx log;

        /// <summary>
        /// The next unused revision number, starting at 0; SubmitOT and SubmitPlagiarism both
        /// reserve their numbers from it before anything is sent.
        /// </summary>
        internal FSharpRef<int> revisionCounter;

        internal IUnboundMessages unbound;

        internal ISessionConnectionStatus connectionStatus;

        public SpellcheckingSession(FSharpFunc<Unit, ICapiSession> capiSessionFactory, FSharpOption<Genre> genre, FSharpOption<int> messageLengthLimit)
        {
            // The factory takes F# unit, which is passed as null here.
            this.capiSession = capiSessionFactory.Invoke(null);
            this.genre = genre;
            this.messageLengthLimit = messageLengthLimit == null ? int.MaxValue : messageLengthLimit.Value;
            this.log = Logging.Logging.GetLogger("Elvera.Api.SpellcheckingSession");
            this.revisionCounter = new FSharpRef<int>(0);
            this.unbound = new AlertFeedbackFactory.UnboundMessageSource { __ = this };
            this.connectionStatus = new SessionConnectionStatus(this);
        }

        internal ICapiClient commonApi => this.capiSession.CapiClient;

        /// <summary>
        /// A new parser object is built on every read of this property.
        /// </summary>
        internal FSharpFunc<JsonValue, Result<FeedbackAlertAck, JsonError>> readFeedbackAlertAck => new AlertFeedbackFactory.FeedbackAckParser(FeedbackAlertAck.jsonReader);

        /// <summary>Runs the call in the CAPI session; an error reply makes the session bad.</summary>
        internal FSharpAsync<CallResult> inThisSession(FSharpFunc<CapiSessionState, FSharpAsync<CallResult>> comp)
        {
            // The computation is wrapped so that it runs lazily inside the session's ExecuteIn,
            // receiving the current CapiSessionState.
            return this.capiSession.ExecuteIn(new AlertFeedbackFactory.DelayedSessionComputation(this, comp));
        }

        /// <summary>The first of the errors, or an "unknown error" with the reply's data when there is none.</summary>
        internal Tuple<string, JsonValue> getFirstErrorOrAny<T>(IEnumerable<Tuple<string, T>> errors, JsonValue data)
        {
            Tuple<string, T> first = errors.FirstOrDefault();
            // An error whose payload is not a JsonValue falls back to the reply data, e.g.
            // ("bad_rev", 3) gives ("bad_rev", data), while an empty list gives ("unknown error",
            // data).
            return first == null ? new Tuple<string, JsonValue>("unknown error", data) : new Tuple<string, JsonValue>(first.Item1, first.Item2 as JsonValue ?? data);
        }

        /// <summary>The reply read with the parser; a failed call or a reply that cannot be read gives None (and a warning).</summary>
        internal FSharpOption<a> parseFeedbackCapiReply<a, b>(FSharpFunc<JsonValue, Result<a, b>> parse, CallResult reply)
        {
            if (reply is CallResult.Error failed)
            {
                // Only the error names are logged, joined with commas; their JSON payloads are
                // left out.
                this.log.Warn("Feedback call failed: {0}", string.Join(", ", failed.Item.Item1.Select(e => e.Item1)));
                return null;
            }
            // Reaching here means the call succeeded, so the cast to Ok cannot fail.
            Result<a, b> read = parse.Invoke(((CallResult.Ok)reply).Item);
            if (read is Result<a, b>.Error error)
            {
                AlertFeedbackFactory.LogAckParseWarning(this, error.Item?.ToString());
                return null;
            }
            return FSharpOption<a>.Some(((Result<a, b>.Ok)read).Item);
        }

        /// <summary>For a call whose reply carries nothing to read.</summary>
        internal Result<Unit, b> dontNeedFn<a, b>(a reply)
        {
            // Ignores the reply entirely and always succeeds with unit, so a call whose reply
            // needs no reading still gives Some.
            return Result<Unit, b>.NewOk(null);
        }

        internal FSharpAsync<FSharpOption<a>> submitAlertFeedback<a, b>(Alert alert, string feedbackType, IEnumerable<KeyValuePair<string, JsonValue>> extraParams, FSharpFunc<JsonValue, Result<a, b>> parseResponseAckFn)
        {
            // Delay means nothing is sent until the returned async is started, and each start
            // builds and sends the feedback again.
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new AlertFeedbackFactory.SendFeedbackAndParseAsync<a, b>(this, alert, feedbackType, extraParams, parseResponseAckFn));
        }

        internal FSharpAsync<FSharpOption<a>> submitFeedback<a, b>(string feedbackType, IEnumerable<KeyValuePair<string, JsonValue>> extraParams, FSharpFunc<JsonValue, Result<a, b>> parseResponseAckFn)
        {
            // Same lazy pattern as submitAlertFeedback, but without an alert to attach.
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new AlertFeedbackFactory.SendMuteFeedbackAsync<a, b>(this, feedbackType, extraParams, parseResponseAckFn));
        }

        /// <summary>The messages with the given action that answer no call, read with the reader.</summary>
        internal IObservable<T> unboundMessages<T>(string action, JsonReader<T> jsonReader)
        {
            // Messages whose body the reader cannot handle come back as None and are dropped by
            // the SelectMany below.
            FSharpFunc<JsonValue, FSharpOption<T>> parse = AlertFeedbackFactory.CreateOptionalParser(this, action, jsonReader);
            // The action match ignores case, and messages without a readable action (null) never
            // match a non-null action; nothing is filtered by revision here.
            return this.commonApi.Messages
                .Where(json => string.Equals(actionOf(json), action, StringComparison.OrdinalIgnoreCase))
                .SelectMany(json => { FSharpOption<T> value = parse.Invoke(json); return value == null ? Observable.Empty<T>() : Observable.Return(value.Value); });
        }

        internal static string actionOf(JsonValue json)
        {
            // A missing field, a non-string value and a parse error all give null.
            Result<FSharpOption<string>, JsonError> action = JsonR.tryField("action", JsonR.@string).Item.Invoke(json);
            return action is Result<FSharpOption<string>, JsonError>.Ok ok && ok.Item != null ? ok.Item.Value : null;
        }

        internal static FSharpOption<int> revisionOf(JsonValue json)
        {
            // The weak int reader is used for "rev"; a missing or unreadable field gives None,
            // which excludes the message from any revision range.
            Result<FSharpOption<int>, JsonError> rev = JsonR.tryField("rev", JsonR.Weak.@int).Item.Invoke(json);
            return rev is Result<FSharpOption<int>, JsonError>.Ok ok ? ok.Item : null;
        }

        /// <summary>
        /// Listens for the alerts, alert changes and "finished" of revisions firstRevision..lastRevision
        /// (replayed from now on, so that nothing that comes before the sending is lost), then runs the sending.
        /// </summary>
        internal FSharpAsync<SubmitResult> submitRevisions(int firstRevision, FSharpList<Tuple<int, JsonValue>> requests)
        {
            // For example, firstRevision 5 with three requests covers revisions 5 to 7; an empty
            // request list would give a range that no message can satisfy.
            int lastRevision = firstRevision + requests.Length - 1;
            IObservable<JsonValue> messages = this.commonApi.Messages;
            IObservable<Tuple<string, FSharpOption<int>, JsonValue>> ofRevisions = messages
                .Select(json => new Tuple<string, FSharpOption<int>, JsonValue>(actionOf(json), revisionOf(json), json))
                .Where(m => m.Item2 != null && m.Item2.Value >= firstRevision && m.Item2.Value <= lastRevision);
            // finished is matched against lastRevision only, takes its first message and replays
            // it, so later subscribers such as finishedTask still see it.
            IConnectableObservable<Finished> finished = ofRevisions
                .Where(m => AlertFeedbackFactory.IsMatchingRevisionMessage("finished", lastRevision, m.Item2, FSharpOption<string>.Some(m.Item1)))
                .SelectMany(m => AlertFeedbackFactory.ToOptionObservable(AlertFeedbackFactory.CreateActionParser(this, "finished", Finished.jsonReader, m.Item3).Invoke(m.Item1)))
                .Take(1).Replay(1);
            // Alerts stop when finished fires; Replay with no bound keeps every alert so a caller
            // subscribing after sending still receives all of them.
            IConnectableObservable<Alert> alerts = ofRevisions.TakeUntil(finished)
                .SelectMany(m => AlertFeedbackFactory.ToOptionObservable(AlertFeedbackFactory.CreateActionParser(this, "alert", Alert.jsonReader, m.Item3).Invoke(m.Item1)))
                .Replay();
            IConnectableObservable<AlertChanges> alertChanges = ofRevisions.TakeUntil(finished)
                .SelectMany(m => AlertFeedbackFactory.ToOptionObservable(AlertFeedbackFactory.CreateActionParser(this, "alert_changes", AlertChanges.jsonReader, m.Item3).Invoke(m.Item1)))
                .Replay();
            // All three are connected before any request is sent; connecting later could miss
            // alerts or a finished message that arrives while the send loop is still running.
            IDisposable listening = new System.Reactive.Disposables.CompositeDisposable(finished.Connect(), alerts.Connect(), alertChanges.Connect());
            // Subscribes now, so the finished message is captured even if it arrives before
            // SubmitResult is returned.
            Task<Finished> finishedTask = finished.FirstAsync().ToTask();
            FSharpAsync<Unit> sending = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(FSharpFunc<Unit, FSharpAsync<Unit>>.FromConverter(_ =>
            {
                foreach (Tuple<int, JsonValue> request in requests)
                {
                    // Each request waits for its reply before the next one goes out, keeping
                    // revisions in ascending order; the reply itself is not inspected.
                    CallResult reply = FSharpAsync.RunSynchronously(this.inThisSession(FSharpFunc<CapiSessionState, FSharpAsync<CallResult>>.FromConverter(
                        state => this.commonApi.Call(request.Item2))), null, null);
                    this.log.Trace("submitted revision {0}", request.Item1);
                }
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
            }));
            return ExtraTopLevelOperators.DefaultAsyncBuilder.TryWith(
                ExtraTopLevelOperators.DefaultAsyncBuilder.Bind(sending, FSharpFunc<Unit, FSharpAsync<SubmitResult>>.FromConverter(_ =>
                {
                    // The listening subscriptions are handed to WhenAllThenDispose together with
                    // the result, and the task it returns becomes the finished task of the
                    // SubmitResult.
                    Task<Finished> done = AlertFeedbackFactory.WhenAllThenDispose(listening, Task.FromResult(new[] { new SubmitResult(requests.Length, Task.CompletedTask, alerts, alertChanges, finishedTask) }));
                    return ExtraTopLevelOperators.DefaultAsyncBuilder.Return(new SubmitResult(requests.Length, Task.CompletedTask, alerts, alertChanges, done));
                })),
                FSharpFunc<Exception, FSharpAsync<SubmitResult>>.FromConverter(e => { listening.Dispose(); throw e; }));
        }

        /// <summary>The "submit_ot" of each chunk of the operations, each its own revision.</summary>
        FSharpAsync<SubmitResult> ISpellcheckingSession.SubmitOT(IEnumerable<CapiTextOperation> operations)
        {
            // Each chunk is sent as its own request with its own revision.
            FSharpList<FSharpList<CapiTextTransformAction>> chunks = ListModule.OfSeq(Helper.splitOT(this.messageLengthLimit, operations));
            int first = this.revisionCounter.contents;
            // At least one revision is reserved even for no chunks; with the counter at 4 and
            // three chunks, revisions 4, 5 and 6 are used and the counter becomes 7.
            this.revisionCounter.contents = first + Math.Max(chunks.Length, 1);
            List<Tuple<int, JsonValue>> requests = new List<Tuple<int, JsonValue>>();
            int rev = first;
            // An empty operation list still sends one submit_ot with an empty chunk, so a finished
            // message can arrive for the reserved revision.
            foreach (FSharpList<CapiTextTransformAction> chunk in chunks.IsEmpty ? ListModule.OfArray(new[] { FSharpList<CapiTextTransformAction>.Empty }) : chunks)
            {
                requests.Add(new Tuple<int, JsonValue>(rev, AlertFeedbackFactory.SubmitOtRequest(rev, chunk, this.genre)));
                rev++;
            }
            return this.submitRevisions(first, ListModule.OfSeq(requests));
        }

        FSharpAsync<SubmitResult> ISpellcheckingSession.SubmitPlagiarism()
        {
            // A plagiarism check consumes one revision from the same counter as text submissions,
            // so its replies are matched the same way.
            int rev = this.revisionCounter.contents;
            this.revisionCounter.contents = rev + 1;
            return this.submitRevisions(rev, ListModule.OfArray(new[] { new Tuple<int, JsonValue>(rev, new AlertFeedbackFactory.PlagiarismRequestBuilder().Invoke(rev)) }));
        }

        FSharpAsync<FSharpOption<Unit>> ISpellcheckingSession.AlertViewed(Alert alert)
        {
            // The dismiss function is curried: the feedback type, then no extra parameters, then a
            // parser that ignores the reply.
            return AlertFeedbackFactory.CreateAlertDismissFunc(this, alert).Invoke("VIEWED").Invoke(FSharpList<KeyValuePair<string, JsonValue>>.Empty).Invoke(new AlertFeedbackFactory.DontNeedReplyParser { @this = this });
        }

        FSharpAsync<FSharpOption<Unit>> ISpellcheckingSession.EmotionFeedback(string emotion, Feedback feedback)
        {
            IEnumerable<KeyValuePair<string, JsonValue>> extra = new[] { new KeyValuePair<string, JsonValue>("emotion", AlertFeedbackFactory.ToNullableJsonString(emotion)) };
            // The feedback value chooses between the two feedback types, and the emotion is sent
            // as a nullable JSON string.
            return AlertFeedbackFactory.CreateFeedbackTypeFunc(this, feedback.IsLike ? "EMOTION_LIKE" : "EMOTION_DISLIKE").Invoke(extra).Invoke(new AlertFeedbackFactory.DontNeedReplyParser { @this = this });
        }

        FSharpAsync<FSharpOption<FeedbackAlertAck>> ISpellcheckingSession.IgnoreAlert(Alert alert)
        {
            // The acknowledgement is read as a FeedbackAlertAck; IGNORE, IGNORE_ALL, ACCEPTED and
            // UNDO differ only in feedback type and extra parameters.
            return this.submitAlertFeedback(alert, "IGNORE", FSharpList<KeyValuePair<string, JsonValue>>.Empty, this.readFeedbackAlertAck);
        }

        FSharpAsync<FSharpOption<FeedbackAlertAck>> ISpellcheckingSession.IgnoreAll(Alert alert)
        {
            return this.submitAlertFeedback(alert, "IGNORE_ALL", FSharpList<KeyValuePair<string, JsonValue>>.Empty, this.readFeedbackAlertAck);
        }

        FSharpAsync<FSharpOption<FeedbackAlertAck>> ISpellcheckingSession.AlertAccepted(Alert alert, string replacement)
        {
            // The chosen replacement goes along as a nullable JSON string.
            IEnumerable<KeyValuePair<string, JsonValue>> extra = new[] { new KeyValuePair<string, JsonValue>("replacement", AlertFeedbackFactory.ToNullableJsonString(replacement)) };
            return this.submitAlertFeedback(alert, "ACCEPTED", extra, this.readFeedbackAlertAck);
        }

        FSharpAsync<FSharpOption<FeedbackAlertAck>> ISpellcheckingSession.AlertUndo(Alert alert)
        {
            return this.submitAlertFeedback(alert, "UNDO", FSharpList<KeyValuePair<string, JsonValue>>.Empty, this.readFeedbackAlertAck);
        }

        FSharpAsync<FSharpOption<FeedbackAlertAck>> ISpellcheckingSession.AddToDictionary(Alert alert)
        {
            // Lazy like the other feedback calls; the request is built and sent only when the
            // async runs.
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new AlertFeedbackFactory.SubmitAlertFeedbackAsync { @this = this, alert = alert });
        }

        FSharpAsync<FSharpOption<FeedbackAlertAck>> ISpellcheckingSession.Mute(MuteType muteType, MuteScope scope, IEnumerable<string> muteCategories)
        {
            // The mute request runs inside the session, and its reply is then read as a feedback
            // acknowledgement.
            FSharpAsync<CallResult> call = this.inThisSession(new AlertFeedbackFactory.MuteRequest { @this = this, muteType = muteType, muteScope = scope, muteCategories = muteCategories });
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Bind(call, new AlertFeedbackFactory.ParseFeedbackAckAsync { @this = this });
        }

        FSharpAsync<EnhancementResult> ISpellcheckingSession.Enhancement(int position)
        {
            // The position is passed on as the start of the token to enhance.
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new AlertFeedbackFactory.SessionTokenEnhancement { @this = this, tokenStart = position });
        }

        ISessionConnectionStatus ISpellcheckingSession.ConnectionStatus => this.connectionStatus;

        ICapiSession ISpellcheckingSession.CapiSession => this.capiSession;

        IUnboundMessages ISpellcheckingSession.UnboundMessages => this.unbound;

        IObservable<bool> ISpellcheckingSession.WebSocketConnectionObservable => this.commonApi.WebSocket.WebSocketConnectionObservable;

        void IDisposable.Dispose()
        {
            // Only the CAPI session is disposed here; the listeners set up in submitRevisions are
            // released on their own path.
            this.capiSession.Dispose();
        }
    }
}
