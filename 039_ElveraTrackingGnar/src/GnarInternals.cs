using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Threading.Tasks;
using Elvera.Batteries.Errors;
using Elvera.Http;
using Elvera.Json;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

namespace Elvera.Tracking.Gnar
{
    /// <summary>The closures and helpers of GnarBatch and GnarClient.</summary>
    [CompilationMapping(SourceConstructFlags.Module)]
    internal static class GnarInternals
    {
        /// <summary>The order of two batches after their timestamps, which already gave timeStampOrder (not below 0).</summary>
        internal static int CompareRemainingFields(GnarBatch x, GnarBatch y, int timeStampOrder, Unit unitVar)
        {
            if (timeStampOrder > 0)
            {
                return timeStampOrder;
            }
            return CompareAfterTimeStamp(LanguagePrimitives.GenericComparer, x, y);
        }

        /// <summary>The order of two batches from their timestamps on, with the caller's comparer.</summary>
        internal static int CompareRemainingFieldsWith(IComparer comp, GnarBatch x, GnarBatch y, Unit unitVar)
        {
            int num = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<DateTime>>(comp, x.timeStamp, y.timeStamp);
            if (num != 0)
            {
                return num;
            }
            return CompareAfterTimeStamp(comp, x, y);
        }

        private static int CompareAfterTimeStamp(IComparer comp, GnarBatch x, GnarBatch y)
        {
            int num = string.CompareOrdinal(x.appName, y.appName);
            if (num != 0)
            {
                return num;
            }
            num = string.CompareOrdinal(x.appVersion, y.appVersion);
            if (num != 0)
            {
                return num;
            }
            num = ((IStructuralComparable)x.events).CompareTo(y.events, comp);
            if (num != 0)
            {
                return num;
            }
            return x.isLite.CompareTo(y.isLite);
        }

        /// <summary>The batch made of the full (or, for isLite, the lite) events among the queued items.</summary>
        internal static GnarBatch CreateBatchFor(GnarClient client, int batchId, FSharpList<EnqueueGnarEvent> items, bool isLite)
        {
            return client.createOneBatch(batchId, isLite, ListModule.Choose<EnqueueGnarEvent, GnarEvent>(new EventsOfKind(isLite), items));
        }

        [Serializable]
        internal sealed class EventsOfKind : FSharpFunc<EnqueueGnarEvent, FSharpOption<GnarEvent>>
        {
            public bool isLite;

            [DebuggerNonUserCode]
            internal EventsOfKind(bool isLite)
            {
                this.isLite = isLite;
            }

            public override FSharpOption<GnarEvent> Invoke(EnqueueGnarEvent item)
            {
                if (!isLite && item is EnqueueGnarEvent.Event)
                {
                    return FSharpOption<GnarEvent>.Some(((EnqueueGnarEvent.Event)item).item);
                }
                if (isLite && item is EnqueueGnarEvent.LiteEvent)
                {
                    return FSharpOption<GnarEvent>.Some(((EnqueueGnarEvent.LiteEvent)item).item);
                }
                return null;
            }
        }

        [Serializable]
        internal sealed class FlushCompletionSources : FSharpFunc<EnqueueGnarEvent, FSharpList<TaskCompletionSource<bool>>>
        {
            [DebuggerNonUserCode]
            internal FlushCompletionSources()
            {
            }

            public override FSharpList<TaskCompletionSource<bool>> Invoke(EnqueueGnarEvent item)
            {
                if (item is EnqueueGnarEvent.Flush)
                {
                    return FSharpList<TaskCompletionSource<bool>>.Cons(((EnqueueGnarEvent.Flush)item).item, FSharpList<TaskCompletionSource<bool>>.Empty);
                }
                return FSharpList<TaskCompletionSource<bool>>.Empty;
            }
        }

        /// <summary>One event's JSON: its own fields, its timestamp (epoch milliseconds) and the batch's fields.</summary>
        [Serializable]
        internal sealed class EventToJson : FSharpFunc<GnarEvent, JsonValue>
        {
            public JsonObject batchObject;

            [DebuggerNonUserCode]
            internal EventToJson(JsonObject batchObject)
            {
                this.batchObject = batchObject;
            }

            public override JsonValue Invoke(GnarEvent e)
            {
                JsonObject eventObject = GnarEvent.toJsonObject(e);
                if (e.timeStamp != null)
                {
                    eventObject = JsonObject.union(eventObject, JsonObject.ofPairs(new[] { new KeyValuePair<string, JsonValue>("timestamp", JsonValue.NewInteger(GnarUtils.dateTimeToEpochMillis(e.timeStamp.Value))) }));
                }
                return JsonValue.NewObject(JsonObject.union(eventObject, batchObject));
            }
        }

        /// <summary>Posts one batch to the events (or lite) URL; a failure sets the flush result, if any, to false.</summary>
        [Serializable]
        internal sealed class SendBody : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            public GnarClient client;

            public GnarBatch batch;

            public FSharpOption<TaskCompletionSource<bool>> tcs;

            [DebuggerNonUserCode]
            internal SendBody(GnarClient client, GnarBatch batch, FSharpOption<TaskCompletionSource<bool>> tcs)
            {
                this.client = client;
                this.batch = batch;
                this.tcs = tcs;
            }

            public override FSharpAsync<Unit> Invoke(Unit unitVar)
            {
                GnarConfig config = client.gnarConfig;
                Uri url = batch.isLite ? config.LiteUrl : config.EventsUrl;
                FSharpList<Tuple<string, string>> headers = FSharpList<Tuple<string, string>>.Cons(new Tuple<string, string>("Origin", config.originHeader), FSharpList<Tuple<string, string>>.Empty);
                string json = JsonValue.serialize(GnarBatch.toJsonValue(batch));
                FSharpAsync<Result<HttpResp, Exception>> post = client.httpClient.PostJson(url, headers, json, FSharpOption<TimeSpan>.Some(client.httpTimeout));
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Bind(post, new SendResult(client, url, tcs));
            }
        }

        [Serializable]
        internal sealed class SendResult : FSharpFunc<Result<HttpResp, Exception>, FSharpAsync<Unit>>
        {
            public GnarClient client;

            public Uri url;

            public FSharpOption<TaskCompletionSource<bool>> tcs;

            [DebuggerNonUserCode]
            internal SendResult(GnarClient client, Uri url, FSharpOption<TaskCompletionSource<bool>> tcs)
            {
                this.client = client;
                this.url = url;
                this.tcs = tcs;
            }

            public override FSharpAsync<Unit> Invoke(Result<HttpResp, Exception> result)
            {
                if (result is Result<HttpResp, Exception>.Error)
                {
                    client.log.WarnException("Failed to send Gnar events to " + url, ((Result<HttpResp, Exception>.Error)result).Item);
                    Fail();
                }
                else
                {
                    HttpStatusCode status = ((Result<HttpResp, Exception>.Ok)result).Item.StatusCode;
                    if ((int)status < 200 || (int)status > 299)
                    {
                        client.log.Warn("Gnar answered {0} for {1}", status, url);
                        Fail();
                    }
                }
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
            }

            private void Fail()
            {
                if (tcs != null)
                {
                    tcs.Value.TrySetResult(false);
                }
            }
        }

        /// <summary>Sends each batch that has events, in order, then completes the flush, if any.</summary>
        [Serializable]
        internal sealed class SendListBody : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            public GnarClient client;

            public FSharpList<GnarBatch> batches;

            public FSharpOption<TaskCompletionSource<bool>> tcs;

            [DebuggerNonUserCode]
            internal SendListBody(GnarClient client, FSharpList<GnarBatch> batches, FSharpOption<TaskCompletionSource<bool>> tcs)
            {
                this.client = client;
                this.batches = batches;
                this.tcs = tcs;
            }

            public override FSharpAsync<Unit> Invoke(Unit unitVar)
            {
                FSharpAsync<Unit> sendAll = ExtraTopLevelOperators.DefaultAsyncBuilder.For(batches, new SendIfAny(client, tcs));
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Bind(sendAll, new CompleteFlush(tcs));
            }
        }

        [Serializable]
        internal sealed class SendIfAny : FSharpFunc<GnarBatch, FSharpAsync<Unit>>
        {
            public GnarClient client;

            public FSharpOption<TaskCompletionSource<bool>> tcs;

            [DebuggerNonUserCode]
            internal SendIfAny(GnarClient client, FSharpOption<TaskCompletionSource<bool>> tcs)
            {
                this.client = client;
                this.tcs = tcs;
            }

            public override FSharpAsync<Unit> Invoke(GnarBatch batch)
            {
                if (batch.events.IsEmpty)
                {
                    return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
                }
                return client.send(batch, tcs);
            }
        }

        [Serializable]
        internal sealed class CompleteFlush : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            public FSharpOption<TaskCompletionSource<bool>> tcs;

            [DebuggerNonUserCode]
            internal CompleteFlush(FSharpOption<TaskCompletionSource<bool>> tcs)
            {
                this.tcs = tcs;
            }

            public override FSharpAsync<Unit> Invoke(Unit unitVar)
            {
                if (tcs != null)
                {
                    tcs.Value.TrySetResult(true);
                }
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
            }
        }
    }
}
