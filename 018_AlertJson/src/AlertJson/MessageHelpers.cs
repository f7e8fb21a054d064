/*
 * Sends JSON requests over a client's web socket and waits for the first of three outcomes: a
 * matching reply, an item from the client's error stream, or the socket closing. Each request is
 * stamped with a fresh "id". A replayed confirmation stream is connected, the text is sent, and
 * the first confirmation is awaited and turned into a Result of the reply or an error list. Nested
 * async Using blocks own the reply-logging subscription and the stream connection, and the message
 * is sent only after that connection is made. Other helpers parse incoming frames into JSON values
 * and send text pings while the socket reports Connected. Every stateful helper shares one client
 * object through its @this field and uses its log, socket, message and error streams and id
 * counter.
 */
using System.Diagnostics;
using System;
using Elvera.Api;
using Elvera.Json;
using Elvera.Logging;
using Elvera.Batteries.Errors;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Collections;
using System.Collections.Concurrent;
using System.Reactive.Linq;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using WebSocketSharp;
using CommonApi = Elvera.Api.CommonApi;


namespace AlertJson {
  static class MessageHelpers {
    /// <summary>
    /// Reads the "error" field with the weak string reader and returns it as Some. A missing field
    /// or any reader failure gives None (null), so callers learn only whether an error text was
    /// found, not why reading failed.
    /// </summary>
    internal static FSharpOption<string> TryGetErrorMessage( Elvera.Json.JsonValue x ) {
      Elvera.Json.JsonReader<string> reader = Elvera.Json.JsonR.@field<string>("error", Elvera.Json.JsonR.Weak.@string);
      Elvera.Batteries.Errors.Result<string,Elvera.Json.JsonError> matchValue = reader.Item.Invoke(x);
      if (matchValue is Elvera.Batteries.Errors.Result<string,Elvera.Json.JsonError>.Ok) {
          return FSharpOption<string>.Some(((Elvera.Batteries.Errors.Result<string,Elvera.Json.JsonError>.Ok)matchValue).Item);
        }
        else {
          return null;
        };
    }
    

    /// <summary>
    /// Wraps one JSON value in an observable that emits it once and completes. SocketMessageHandler
    /// uses it as the mapping function for its option, so a parsed frame becomes a one-item stream.
    /// </summary>
    [System.Serializable]
    internal class JustJsonObservable : FSharpFunc<Elvera.Json.JsonValue,IObservable<Elvera.Json.JsonValue>> {
      public override IObservable<Elvera.Json.JsonValue> Invoke( Elvera.Json.JsonValue json ) {
        return Observable.Return<Elvera.Json.JsonValue>(json);
      }

      internal JustJsonObservable() {
      }
    }

    [System.Serializable]
    internal class SocketMessageHandler {
      public CommonApi.CapiClient @this;

      /// <summary>
      /// Turns one incoming socket frame into zero or one JSON values. The raw text is trace-logged
      /// before parsing. A frame that fails to parse yields an empty observable rather than an
      /// error, so one malformed frame does not end a stream built from these results.
      /// </summary>
      internal IObservable<Elvera.Json.JsonValue> Invoke( WebSocketSharp.MessageEventArgs x ) {
        this.@this.log.Trace<string>("<<- {0}", x.Data);
        FSharpOption<IObservable<Elvera.Json.JsonValue>> processed;
        Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue,Elvera.Json.JsonError> parseResult = Elvera.Json.JsonValue.deserialize(x.Data);
        FSharpOption<Elvera.Json.JsonValue> matchValue;
        if (parseResult is Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue,Elvera.Json.JsonError>.Ok) {
            matchValue = FSharpOption<Elvera.Json.JsonValue>.Some(((Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue,Elvera.Json.JsonError>.Ok)parseResult).Item);
          }
          else {
            matchValue = null;
          };
        // Option.Map keeps None as None, so processed is null exactly when parsing failed.
        processed = OptionModule.Map<Elvera.Json.JsonValue,IObservable<Elvera.Json.JsonValue>>(new MessageHelpers.JustJsonObservable(), matchValue);
        return processed == null ? Observable.Empty<Elvera.Json.JsonValue>() : processed.Value;
      }

      internal SocketMessageHandler() {
      }
    }

    [System.Serializable]
    internal class PingIntervalSelector {
      public TimeSpan autoSendPingInterval;

      /// <summary>
      /// Connected gives a tick stream at the stored interval; every other status gives an empty
      /// stream, so no ticks come from a non-Connected status. Observable.Interval's first tick
      /// comes one full interval after subscription: with a 30 s interval, the first ping follows
      /// 30 s after Connected is seen.
      /// </summary>
      internal IObservable<long> Invoke( Elvera.Api.Interfaces.WebSocketConnectionStatus status ) {
        switch (status.Tag) {
          case Elvera.Api.Interfaces.WebSocketConnectionStatus.Tags.Connected:
            return Observable.Interval(autoSendPingInterval);
          default:
            return Observable.Empty<long>();
        }
      }

      public PingIntervalSelector( TimeSpan autoSendPingInterval ) {
        this.autoSendPingInterval = autoSendPingInterval;
      }
    }

    [System.Serializable]
    internal class PingSender {
      public CommonApi.CapiClient @this;

      /// <summary>
      /// Sends the text frame "ping" on each tick and ignores the tick value. Any exception from
      /// Send is logged as a warning and swallowed, so a failed ping does not propagate out of the
      /// tick handler.
      /// </summary>
      internal void Invoke( long tick ) {
        this.@this.log.Trace<string>("==> sending Ping");
        try {
          this.@this.webSocket.Send("ping");
          return;
        } catch (System.Exception ex) {
          // Objects thrown that do not derive from Exception arrive wrapped in
          // RuntimeWrappedException; unwrapping makes the log show the inner exception instead of
          // the wrapper.
          var exception = ex is System.Runtime.CompilerServices.RuntimeWrappedException ? (System.Exception)((System.Runtime.CompilerServices.RuntimeWrappedException)ex).WrappedException : ex;
          this.@this.log.WarnException("Couldn't send Ping", exception);
          return;
        }
      }

      internal PingSender() {
      }
    }

    /// <summary>
    /// An IDisposable whose Dispose does nothing, for call sites that need a disposable with no
    /// cleanup.
    /// </summary>
    [System.Serializable]
    internal class NoOpDisposable: System.IDisposable {    
      void System.IDisposable.Dispose() { }
    }

    [System.Serializable]
    internal class ReplyActionPredicate : FSharpFunc<FSharpOption<string>,Elvera.Json.JsonReader<bool>> {
      public string msgId;
      public FSharpOption<string> action;

      /// <summary>
      /// This is the last step of the reply check. The action comes from "action" and replyId from
      /// "id". The returned reader always succeeds. It yields true only when both are present, the
      /// negated case-insensitive comparison of the action with "alert" is true, and the id equals
      /// msgId by ordinal ==. If either field is absent, it yields false.
      /// </summary>
      public override Elvera.Json.JsonReader<bool> Invoke( FSharpOption<string> replyId ) {
        FSharpOption<string> matchValue = this.action;
        if (matchValue != null) {
            FSharpOption<string> replyIdValue = replyId;
            if (replyIdValue != null) {
                string errorType = replyIdValue.Value;
                string msgType = matchValue.Value;
                // Here errorType holds the reply's "id" text and msgType holds its "action" text.
                switch ((!Elvera.Batteries.StringEx.CompareIgnoreCase(msgType, "alert")) && (errorType == this.msgId)) {
                  case true:
                    return AutoOpens.readJson.Return<bool>(true);
                }
            }
          }
        
        return AutoOpens.readJson.Return<bool>(false);
      }

      internal ReplyActionPredicate( string msgId, FSharpOption<string> action ) {
        this.msgId = msgId;
        this.action = action;
      }
    }

    [System.Serializable]
    internal class ReplyIdMatcher : FSharpFunc<FSharpOption<string>,Elvera.Json.JsonReader<bool>> {
      public string msgId;

      /// <summary>
      /// This is the middle step: it reads the optional "id" field with the weak string reader and
      /// hands it, together with the action read earlier, to ReplyActionPredicate.
      /// </summary>
      public override Elvera.Json.JsonReader<bool> Invoke( FSharpOption<string> action ) {
        return AutoOpens.readJson.Bind<FSharpOption<string>,bool>(JsonR.tryField<string>("id", JsonR.Weak.@string), new MessageHelpers.ReplyActionPredicate(this.msgId, action));
      }

      internal ReplyIdMatcher( string msgId ) {
        this.msgId = msgId;
      }
    }

    [System.Serializable]
    internal class ReplyMatchChecker {
      public string msgId;

      /// <summary>
      /// Decides whether a parsed message answers msgId by chaining readers: the optional "action"
      /// with the strict string reader, then the optional "id", then the comparison. Any reader
      /// Error counts as no match, so the Where filter receives only true or false. Example: for
      /// msgId "12", a message whose "id" is "12" passes only if the action condition also holds;
      /// an "id" of "13" never passes.
      /// </summary>
      internal bool Invoke( Elvera.Json.JsonValue x ) {
        Elvera.Json.JsonReader<bool> action_type = AutoOpens.readJson.Bind<FSharpOption<string>,bool>(JsonR.tryField<string>("action", JsonR.@string), new MessageHelpers.ReplyIdMatcher(this.msgId));
        Elvera.Batteries.Errors.Result<bool,Elvera.Json.JsonError> matchValue = action_type.Item.Invoke(x);
        FSharpOption<bool> processed;
        if (matchValue is Elvera.Batteries.Errors.Result<bool,Elvera.Json.JsonError>.Ok) {
            processed = FSharpOption<bool>.Some(((Elvera.Batteries.Errors.Result<bool,Elvera.Json.JsonError>.Ok)matchValue).Item);
          }
          else {
            processed = null;
          };
        return processed == null ? false : processed.Value;
      }

      public ReplyMatchChecker( string msgId ) {
        this.msgId = msgId;
      }
    }

    /// <summary>
    /// Trace-logs each reply that matches msgId. SendPayloadClosure subscribes it only for logging,
    /// and the outer Using disposes that subscription when the request's async ends.
    /// </summary>
    [System.Serializable]
    internal class ReplyLogger {
      public CommonApi.CapiClient @this;
      public string msgId;

      internal void Invoke( Elvera.Json.JsonValue x ) {
        this.@this.log.Trace<string>("<<- got reply to {0}", this.msgId);
      }
    }

    [System.Serializable]
    internal static class IsClosedStatus {
      /// <summary>
      /// Decides whether a status ends the wait for a reply. WsConnectionClosed and WsError do.
      /// Disconnected, Connecting, Connected and any other tag do not.
      /// </summary>
      internal static bool Invoke( Elvera.Api.Interfaces.WebSocketConnectionStatus status ) {
        switch (status.Tag) {
          case Elvera.Api.Interfaces.WebSocketConnectionStatus.Tags.Disconnected:
          case Elvera.Api.Interfaces.WebSocketConnectionStatus.Tags.Connecting:
          case Elvera.Api.Interfaces.WebSocketConnectionStatus.Tags.Connected:
          default:
            return false;
          case Elvera.Api.Interfaces.WebSocketConnectionStatus.Tags.WsConnectionClosed:
          case Elvera.Api.Interfaces.WebSocketConnectionStatus.Tags.WsError:
            return true;
        }
      }
    }

    [System.Serializable]
    internal static class ExtractReplyId {
      /// <summary>
      /// Pairs a message with its "error" text (None when absent), so later steps can filter and
      /// unpack without reading the field again.
      /// </summary>
      internal static Tuple<FSharpOption<string>,Elvera.Json.JsonValue> Invoke( Elvera.Json.JsonValue x ) {
        return new Tuple<FSharpOption<string>,Elvera.Json.JsonValue>(MessageHelpers.TryGetErrorMessage(x), x);
      }
    }

    [System.Serializable]
    internal static class HasReplyId {
      /// <summary>
      /// Keeps only the pairs whose first item is Some, that is, messages with a readable "error"
      /// field.
      /// </summary>
      internal static bool Invoke( Tuple<FSharpOption<string>,Elvera.Json.JsonValue> pair ) {
        return pair.Item1 != null;
      }
    }

    [System.Serializable]
    internal static class ReplyIdToObservable {
      /// <summary>
      /// Unpacks a pair into one (text, message) tuple, or an empty stream when the text is None.
      /// As a SelectMany step, it filters and unwraps in one pass.
      /// </summary>
      internal static IObservable<Tuple<string,Elvera.Json.JsonValue>> Invoke( Tuple<FSharpOption<string>,Elvera.Json.JsonValue> pair ) {
        if (pair.Item1 != null) {
            FSharpOption<string> confirmationId = pair.Item1;
            Elvera.Json.JsonValue confirmation = pair.Item2;
            string confirmationId_1 = confirmationId.Value;
            return Observable.Return<Tuple<string,Elvera.Json.JsonValue>>(new Tuple<string,Elvera.Json.JsonValue>(confirmationId_1, confirmation));
          }
          else {
            return Observable.Empty<Tuple<string,Elvera.Json.JsonValue>>();
          };
      }
    }

    [System.Serializable]
    internal static class HasErrorMessage {
      /// <summary>
      /// True when the message has a readable "error" field; it is the same test as
      /// TryGetErrorMessage without keeping the text.
      /// </summary>
      internal static bool Invoke( Elvera.Json.JsonValue x ) {
        return MessageHelpers.TryGetErrorMessage(x) != null;
      }
    }

    [System.Serializable]
    internal static class ToConfirmed {
      /// <summary>
      /// A matching reply becomes Confirmed carrying the whole reply JSON, which later becomes the
      /// Ok value.
      /// </summary>
      internal static CommonApi.CapiConfirmation Invoke( Elvera.Json.JsonValue json ) {
        return CommonApi.CapiConfirmation.NewConfirmed(json);
      }
    }

    [System.Serializable]
    internal static class ToConnectionBreak {
      /// <summary>
      /// Any closing status becomes the same ConnectionBreak value; whether it was
      /// WsConnectionClosed or WsError is discarded.
      /// </summary>
      internal static CommonApi.CapiConfirmation Invoke( Elvera.Api.Interfaces.WebSocketConnectionStatus status ) {
        return CommonApi.CapiConfirmation.ConnectionBreak;
      }
    }

    [System.Serializable]
    internal static class ToConfirmationError {
      /// <summary>
      /// An item from the client's error stream becomes ConfirmationError, keeping its (string,
      /// JSON) pair intact for ConfirmationToResult.
      /// </summary>
      internal static CommonApi.CapiConfirmation Invoke( Tuple<string,Elvera.Json.JsonValue> error ) {
        return CommonApi.CapiConfirmation.NewConfirmationError(error);
      }
    }

    /// <summary>
    /// An async body that completes at once with a precomputed value through the continuation's
    /// OnSuccess. It serves Ok and Error results alike, so the name refers to the async succeeding,
    /// not to the Result case.
    /// </summary>
    [System.Serializable]
    internal class AsyncOkResult : FSharpFunc<Microsoft.FSharp.Control.AsyncActivation<Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue,Tuple<Tuple<string,Elvera.Json.JsonValue>[],Elvera.Json.JsonValue>>>,Microsoft.FSharp.Control.AsyncReturn> {
      public Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue,Tuple<Tuple<string,Elvera.Json.JsonValue>[],Elvera.Json.JsonValue>> value;

      public override Microsoft.FSharp.Control.AsyncReturn Invoke( Microsoft.FSharp.Control.AsyncActivation<Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue,Tuple<Tuple<string,Elvera.Json.JsonValue>[],Elvera.Json.JsonValue>>> ctxt ) {
        return ctxt.OnSuccess(this.value);
      }

      internal AsyncOkResult( Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue,Tuple<Tuple<string,Elvera.Json.JsonValue>[],Elvera.Json.JsonValue>> value ) {
        this.value = value;
      }
    }

    [System.Serializable]
    internal class ConfirmationToResult : FSharpFunc<CommonApi.CapiConfirmation,FSharpAsync<Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue,Tuple<Tuple<string,Elvera.Json.JsonValue>[],Elvera.Json.JsonValue>>>> {
            [DebuggerNonUserCode]
            internal ConfirmationToResult(CommonApi.CapiClient @this, string msgId)
            {
                this.@this = @this;
                this.msgId = msgId;
            }

      public CommonApi.CapiClient @this;
      public string msgId;

      /// <summary>
      /// Converts the first confirmation into the request's Result and trace-logs the outcome.
      /// Confirmed j gives Ok j. ConfirmationError (t, j) gives Error with a one-entry list [(t,
      /// j)] plus j again as detail. Any other case, which here is ConnectionBreak, gives a single
      /// "ws_connection_error" entry whose JSON and detail are both empty objects.
      /// </summary>
      public override FSharpAsync<Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue,Tuple<Tuple<string,Elvera.Json.JsonValue>[],Elvera.Json.JsonValue>>> Invoke( CommonApi.CapiConfirmation confirmation ) {
        CommonApi.CapiConfirmation matchValue = confirmation;
        Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue,Tuple<Tuple<string,Elvera.Json.JsonValue>[],Elvera.Json.JsonValue>> value;
        if (matchValue is CommonApi.CapiConfirmation.Confirmed) {
            Elvera.Json.JsonValue innards = ((CommonApi.CapiConfirmation.Confirmed)matchValue).item;
            this.@this.log.Trace<string>("<<- confirmation for #{0}, 0 errors", this.msgId);
            value = Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue,Tuple<Tuple<string,Elvera.Json.JsonValue>[],Elvera.Json.JsonValue>>.NewOk(innards);
          }
          else {
            if (matchValue is CommonApi.CapiConfirmation.ConfirmationError) {
                Elvera.Json.JsonValue innards_1 = ((CommonApi.CapiConfirmation.ConfirmationError)matchValue).item.Item2;
                string errorType = ((CommonApi.CapiConfirmation.ConfirmationError)matchValue).item.Item1;
                this.@this.log.Trace<string>("<<- confirmation for #{0}, 1 error", this.msgId);
                value = Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue,Tuple<Tuple<string,Elvera.Json.JsonValue>[],Elvera.Json.JsonValue>>.NewError(new Tuple<Tuple<string,Elvera.Json.JsonValue>[],Elvera.Json.JsonValue>(new Tuple<string,Elvera.Json.JsonValue>[] { new Tuple<string,Elvera.Json.JsonValue>(errorType, innards_1) }, innards_1));
              }
              else {
                // Example: if the socket closes before any reply, the caller gets
                // Error(([("ws_connection_error", {})], {})).
                value = Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue,Tuple<Tuple<string,Elvera.Json.JsonValue>[],Elvera.Json.JsonValue>>.NewError(new Tuple<Tuple<string,Elvera.Json.JsonValue>[],Elvera.Json.JsonValue>(new Tuple<string,Elvera.Json.JsonValue>[] { new Tuple<string,Elvera.Json.JsonValue>("ws_connection_error", Elvera.Json.JsonValue.NewObject(Elvera.Json.JsonObject.NewJsonObject(MapModule.OfSeq<string,Elvera.Json.JsonValue>(FSharpList<Tuple<string,Elvera.Json.JsonValue>>.Empty)))) }, Elvera.Json.JsonValue.NewObject(Elvera.Json.JsonObject.NewJsonObject(MapModule.OfSeq<string,Elvera.Json.JsonValue>(FSharpList<Tuple<string,Elvera.Json.JsonValue>>.Empty)))));
              };
          };
        // The result is already computed, so the async only hands it on; the waiting happened in
        // the child async this function is bound to.
        return AsyncPrimitives.MakeAsync<Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue,Tuple<Tuple<string,Elvera.Json.JsonValue>[],Elvera.Json.JsonValue>>>(new MessageHelpers.AsyncOkResult(value));
      }
    }

    [System.Serializable]
    internal class BindConfirmation : FSharpFunc<Microsoft.FSharp.Control.AsyncActivation<Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue,Tuple<Tuple<string,Elvera.Json.JsonValue>[],Elvera.Json.JsonValue>>>,Microsoft.FSharp.Control.AsyncReturn> {
      public FSharpAsync<CommonApi.CapiConfirmation> pendingConfirmation;
      public FSharpFunc<CommonApi.CapiConfirmation,FSharpAsync<Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue,Tuple<Tuple<string,Elvera.Json.JsonValue>[],Elvera.Json.JsonValue>>>> binder;

      /// <summary>
      /// Runs the pending child async and feeds its confirmation into the binder,
      /// ConfirmationToResult, through the async continuation, as let! does in an async block.
      /// </summary>
      public override Microsoft.FSharp.Control.AsyncReturn Invoke( Microsoft.FSharp.Control.AsyncActivation<Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue,Tuple<Tuple<string,Elvera.Json.JsonValue>[],Elvera.Json.JsonValue>>> ctxt ) {
        return AsyncPrimitives.Bind<Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue,Tuple<Tuple<string,Elvera.Json.JsonValue>[],Elvera.Json.JsonValue>>, CommonApi.CapiConfirmation>(ctxt, this.pendingConfirmation, this.binder);
      }

      internal BindConfirmation( FSharpAsync<CommonApi.CapiConfirmation> pendingConfirmation, FSharpFunc<CommonApi.CapiConfirmation,FSharpAsync<Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue,Tuple<Tuple<string,Elvera.Json.JsonValue>[],Elvera.Json.JsonValue>>>> binder ) {
        this.pendingConfirmation = pendingConfirmation;
        this.binder = binder;
      }
    }

    [System.Serializable]
    internal class AwaitConfirmation : FSharpFunc<FSharpAsync<CommonApi.CapiConfirmation>,FSharpAsync<Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue,Tuple<Tuple<string,Elvera.Json.JsonValue>[],Elvera.Json.JsonValue>>>> {
            [DebuggerNonUserCode]
            internal AwaitConfirmation(CommonApi.CapiClient @this, string msgId)
            {
                this.@this = @this;
                this.msgId = msgId;
            }

      public CommonApi.CapiClient @this;
      public string msgId;

      /// <summary>
      /// Receives the handle from StartChild and builds an async that awaits it and then maps the
      /// confirmation with ConfirmationToResult for this msgId.
      /// </summary>
      public override FSharpAsync<Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue,Tuple<Tuple<string,Elvera.Json.JsonValue>[],Elvera.Json.JsonValue>>> Invoke( FSharpAsync<CommonApi.CapiConfirmation> pendingConfirmation ) {
        FSharpFunc<CommonApi.CapiConfirmation,FSharpAsync<Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue,Tuple<Tuple<string,Elvera.Json.JsonValue>[],Elvera.Json.JsonValue>>>> value = new MessageHelpers.ConfirmationToResult(this.@this, this.msgId);
        return AsyncPrimitives.MakeAsync<Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue,Tuple<Tuple<string,Elvera.Json.JsonValue>[],Elvera.Json.JsonValue>>>(new MessageHelpers.BindConfirmation(pendingConfirmation, value));
      }
    }

    [System.Serializable]
    internal class BindAsyncConfirmation : FSharpFunc<Microsoft.FSharp.Control.AsyncActivation<Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue,Tuple<Tuple<string,Elvera.Json.JsonValue>[],Elvera.Json.JsonValue>>>,Microsoft.FSharp.Control.AsyncReturn> {
      public FSharpAsync<FSharpAsync<CommonApi.CapiConfirmation>> computation;
      public FSharpFunc<FSharpAsync<CommonApi.CapiConfirmation>,FSharpAsync<Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue,Tuple<Tuple<string,Elvera.Json.JsonValue>[],Elvera.Json.JsonValue>>>> binder;

      /// <summary>
      /// Runs the StartChild computation, which starts the child and yields an async that awaits
      /// it, and passes that handle on to AwaitConfirmation.
      /// </summary>
      public override Microsoft.FSharp.Control.AsyncReturn Invoke( Microsoft.FSharp.Control.AsyncActivation<Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue,Tuple<Tuple<string,Elvera.Json.JsonValue>[],Elvera.Json.JsonValue>>> ctxt ) {
        return AsyncPrimitives.Bind<Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue,Tuple<Tuple<string,Elvera.Json.JsonValue>[],Elvera.Json.JsonValue>>, FSharpAsync<CommonApi.CapiConfirmation>>(ctxt, this.computation, this.binder);
      }

      internal BindAsyncConfirmation( FSharpAsync<FSharpAsync<CommonApi.CapiConfirmation>> computation, FSharpFunc<FSharpAsync<CommonApi.CapiConfirmation>,FSharpAsync<Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue,Tuple<Tuple<string,Elvera.Json.JsonValue>[],Elvera.Json.JsonValue>>>> binder ) {
        this.computation = computation;
        this.binder = binder;
      }
    }

    [System.Serializable]
    internal class SendAndAwaitConfirmation : FSharpFunc<System.IDisposable,FSharpAsync<Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue,Tuple<Tuple<string,Elvera.Json.JsonValue>[],Elvera.Json.JsonValue>>>> {
            [DebuggerNonUserCode]
            internal SendAndAwaitConfirmation(CommonApi.CapiClient @this, string msgId, string msg, IConnectableObservable<CommonApi.CapiConfirmation> confirmation)
            {
                this.@this = @this;
                this.msgId = msgId;
                this.msg = msg;
                this.confirmation = confirmation;
            }

      public CommonApi.CapiClient @this;
      public string msgId;
      public string msg;
      public IConnectableObservable<CommonApi.CapiConfirmation> confirmation;

      /// <summary>
      /// Runs inside the Using that owns the stream connection, so the merged sources are already
      /// subscribed when the message goes out. The message is sent synchronously, and only
      /// afterwards does the wait for the first confirmation start as a child async.
      /// </summary>
      public override FSharpAsync<Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue,Tuple<Tuple<string,Elvera.Json.JsonValue>[],Elvera.Json.JsonValue>>> Invoke( System.IDisposable connection ) {
        this.@this.log.Trace<string,string>("==> sending message #{0}: {1}", this.msgId, this.msg);
        // Send exceptions are not caught here, unlike in PingSender, so they fail the returned
        // async. The enclosing Using blocks still dispose the connection and the logging
        // subscription.
        this.@this.webSocket.Send(this.msg);
        // The confirmation stream goes through an AsyncObservable helper and is started as a
        // child. The null timeout option means StartChild itself applies no timeout.
        FSharpAsync<FSharpAsync<CommonApi.CapiConfirmation>> computation = FSharpAsync.StartChild<CommonApi.CapiConfirmation>(Elvera.Batteries.Async.AsyncObservable.__n69f177fa51220e9d0228e862<IConnectableObservable<CommonApi.CapiConfirmation>,CommonApi.CapiConfirmation>(this.confirmation), null);
        FSharpFunc<FSharpAsync<CommonApi.CapiConfirmation>,FSharpAsync<Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue,Tuple<Tuple<string,Elvera.Json.JsonValue>[],Elvera.Json.JsonValue>>>> binder = new MessageHelpers.AwaitConfirmation(this.@this, this.msgId);
        return AsyncPrimitives.MakeAsync<Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue,Tuple<Tuple<string,Elvera.Json.JsonValue>[],Elvera.Json.JsonValue>>>(new MessageHelpers.BindAsyncConfirmation(computation, binder));
      }
    }

    [System.Serializable]
    internal class SendMessageWithConfirmation : FSharpFunc<System.IDisposable,FSharpAsync<Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue,Tuple<Tuple<string,Elvera.Json.JsonValue>[],Elvera.Json.JsonValue>>>> {
      public CommonApi.CapiClient @this;
      public string msgId;
      public string msg;
      public IConnectableObservable<CommonApi.CapiConfirmation> confirmation;

      /// <summary>
      /// Connect subscribes the replayed, merged stream to messages, errors and connection status
      /// and returns the handle, which Using disposes when the request ends or fails. The
      /// subscription argument is not used here; the outer Using owns it.
      /// </summary>
      public override FSharpAsync<Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue,Tuple<Tuple<string,Elvera.Json.JsonValue>[],Elvera.Json.JsonValue>>> Invoke( System.IDisposable subscription ) {
        return ExtraTopLevelOperators.DefaultAsyncBuilder.Using<System.IDisposable,Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue,Tuple<Tuple<string,Elvera.Json.JsonValue>[],Elvera.Json.JsonValue>>>(this.confirmation.Connect(), new MessageHelpers.SendAndAwaitConfirmation(this.@this, this.msgId, this.msg, this.confirmation));
      }
    }

    [System.Serializable]
    internal class SendPayloadClosure : FSharpFunc<Microsoft.FSharp.Core.Unit,FSharpAsync<Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue,Tuple<Tuple<string,Elvera.Json.JsonValue>[],Elvera.Json.JsonValue>>>> {
        public CommonApi.CapiClient @this;
        public Elvera.Json.JsonValue data;

        /// <summary>
        /// Gives the request a new "id", listens for its reply, for an error message and for the socket
        /// closing (replayed, so that an answer that comes before the wait starts is kept), then sends it.
        /// </summary>
        public override FSharpAsync<Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue,Tuple<Tuple<string,Elvera.Json.JsonValue>[],Elvera.Json.JsonValue>>> Invoke( Microsoft.FSharp.Core.Unit unitVar ) {
          // A new id is drawn on every invocation, and only replies carrying this exact id are
          // matched.
          string msgId = this.@this.nextMessageId();
          // Only an object payload keeps its fields; any other JSON value is replaced by an empty
          // object, so the sent message then holds only "id".
          Elvera.Json.JsonObject fields = this.data is Elvera.Json.JsonValue.Object obj ? obj.Item : Elvera.Json.JsonObject.NewJsonObject(MapModule.Empty<string,Elvera.Json.JsonValue>());
          // Map.Add replaces any existing "id" key. Example: the payload {"action":"x"} with msgId
          // "7" is sent as an object holding action "x" and id "7".
          string msg = Elvera.Json.JsonValue.serialize(Elvera.Json.JsonValue.NewObject(Elvera.Json.JsonObject.NewJsonObject(fields.Item.Add("id", Elvera.Json.JsonValue.NewString(msgId)))));
          // This only defines the filtered stream; the id check runs for each message once the
          // stream is subscribed.
          IObservable<Elvera.Json.JsonValue> replies = this.@this.messages.Where(new MessageHelpers.ReplyMatchChecker(msgId).Invoke);
          // Take(1) lets the first of reply, error item or closing status decide the outcome.
          // Replay(1) makes the result connectable, so no source is subscribed until Connect in
          // SendMessageWithConfirmation.
          IConnectableObservable<CommonApi.CapiConfirmation> confirmation = Observable.Merge(
              replies.Select(MessageHelpers.ToConfirmed.Invoke),
              this.@this.errors.Select(MessageHelpers.ToConfirmationError.Invoke),
              this.@this.webSocket.ConnectionStatus.Where(MessageHelpers.IsClosedStatus.Invoke).Select(MessageHelpers.ToConnectionBreak.Invoke))
            .Take(1).Replay(1);
          // Subscribes at once, when Invoke runs, to trace matching replies; the Using below
          // disposes it when the request's async ends, normally or by exception.
          System.IDisposable logging = replies.Subscribe(new MessageHelpers.ReplyLogger { @this = this.@this, msgId = msgId }.Invoke);
          // Nesting order: this Using owns the logging subscription, the next one connects the
          // confirmation stream, and the innermost step sends the message and awaits the result.
          return ExtraTopLevelOperators.DefaultAsyncBuilder.Using<System.IDisposable,Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue,Tuple<Tuple<string,Elvera.Json.JsonValue>[],Elvera.Json.JsonValue>>>(logging, new MessageHelpers.SendMessageWithConfirmation { @this = this.@this, msgId = msgId, msg = msg, confirmation = confirmation });
        }
    }
  }
}
