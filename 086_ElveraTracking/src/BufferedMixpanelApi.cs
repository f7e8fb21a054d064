/*
 * Batches outgoing Mixpanel payloads and posts each batch as one HTTP form request. Send and Flush
 * push a QueueItem, holding the payload and a TaskCompletionSource, into queueSubject. The
 * constructor's Rx pipeline cuts the queue into batches on every timer tick or Flush signal and
 * posts each non-empty batch through PostBatch with retries. It then completes the task of every
 * caller in that batch, so a caller's task resolves only after its batch is handled, not when Send
 * returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Concurrency;
using Elvera.Batteries;
using Elvera.Http;
using Elvera.Logging;
using Newtonsoft.Json;
using IDataDictionary = System.Collections.Generic.IDictionary<string, object>;
using DataDictionary = System.Collections.Generic.Dictionary<string, object>;

namespace Elvera.Tracking
{
    /// <summary>
    /// Mixpanel API client.
    /// Call Send(data) with mixpanel data.
    /// It will buffer the requests so returning task will be resolved on actual request.
    /// </summary>
    public class BufferedMixpanelApi : IMixpanelApi, IDisposable
    {
        readonly ILoggerEx log = Elvera.Logging.Logging.GetLogger<BufferedMixpanelApi>();

        readonly Uri endPointUri;
        readonly int batchLimit;
        readonly Subject<QueueItem> queueSubject =
            new Subject<QueueItem>();
        readonly Subject<long> flushSubject =
            new Subject<long>();
        readonly IDisposable processingSubscription;

        readonly IHttpClient commonHttpClient;

        static readonly TimeSpan DefaultBufferTime = TimeSpan.FromSeconds(5);

        /// <summary>
        /// Instantiate.
        /// </summary>
        public BufferedMixpanelApi(Uri endPoint, int batchLimit, IHttpClient commonHttpClient,
            IScheduler scheduler = null, TimeSpan? bufferTime = null)
        {
            this.endPointUri = endPoint;
            this.batchLimit = batchLimit;
            this.commonHttpClient = commonHttpClient;

            var bufferTimeSpan = bufferTime ?? DefaultBufferTime;
            var commonScheduler = scheduler ?? Scheduler.Default;
            // We can flush queue either by reaching buffer time span, or by explicit Flush request.
            var flush = Observable.Merge(
                Observable.Interval(bufferTimeSpan, commonScheduler), // flush by buffer time span
                flushSubject); // flush by explicit request
            // Buffer(flush) emits the items gathered since the previous boundary, and the Where
            // drops empty windows so idle ticks cause no request. The subscription is kept so
            // Dispose can stop the pipeline.
            processingSubscription = 
                queueSubject.Buffer(flush)
                    .Where(x => x.Count > 0)
                    .SelectMany(batch =>
                    {
                        // FromAsync starts a new PostBatch call on each subscription, so each
                        // retry resends the same batch. Null Data, which Flush enqueues as a
                        // marker, is filtered out before posting.
                        var batchTask = Observable.FromAsync(() => 
                            PostBatch(batch.Select(x => x.Data).Where(x => x != null))
                        )
                        .RetryWithBackoffStrategy(int.MaxValue, scheduler:commonScheduler);
                        // Every promise in the batch gets true after a successful post and false
                        // if the retried observable ends in error.
                        return batchTask
                            .Do(

                                onNext: _ => batch.ToList().ForEach(k => k.Promise.SetResult(true)),
                                onError: _ => batch.ToList().ForEach(k => k.Promise.SetResult(false)));
                    })
                    .Subscribe();
        }

        /// <summary>
        /// Sends the batch as a JSON array, UTF-8 encoded and then Base64, in the form field named
        /// data. An empty list returns at once without a request, which is how a batch holding only
        /// a Flush marker completes.
        /// </summary>
        async Task<Unit> PostBatch(IEnumerable<object> data)
        {
            var dataList = data.ToList();
            if (dataList.Count == 0) return Unit.Default;
            var bodyString = JsonConvert.SerializeObject(dataList);

            var resp = (await commonHttpClient.PostForm(endPointUri, new[] { Tuple.Create("data", Convert.ToBase64String(Encoding.UTF8.GetBytes(bodyString))) }).StartAsTask().ConfigureAwait(false)).GetSuccess();
            // Success needs both HTTP 200 and a body of exactly "1". Anything else throws, which
            // hands the batch back to the retry policy.
            if (!resp.IsOk200 || !string.Equals("1", resp.ResponseBody))
            {
                log.Trace("Failed sending mixpanel batch: {0}, {1}", resp.StatusCode.ToString(), resp.ResponseBody);
                throw new MixpanelApiException(resp.ToString());
            }

            log.Trace("Ok.");
            return Unit.Default;
        }

        #region Feeding batching queue
        class QueueItem
        {
            public object Data;
            public TaskCompletionSource<bool> Promise;
        }

        Task<bool> Enqueue(object data)
        {
            var res = new TaskCompletionSource<bool>();
            queueSubject.OnNext(new QueueItem
            {
                Data = data,
                Promise = res
            });
            return res.Task;
        }
        #endregion

        public Task<bool> Send(IDataDictionary data)
        {
            return Enqueue(data);
        }

        public Task<bool> Flush()
        {
            // The null marker is enqueued before the flush signal so it lands in the buffer being
            // closed; in reverse order it would wait for the next boundary. Example: two Sends and
            // then Flush give one batch of three items, two posted, and all three tasks get the
            // same result.
            var pr = Enqueue(null);
            flushSubject.OnNext(0);
            return pr;
        }

        public void Dispose()
        {
            processingSubscription.Dispose();
            queueSubject.Dispose();
            flushSubject.Dispose();
        }

        class MixpanelApiException : Exception
        {
            public MixpanelApiException(string msg) : base(msg) { }
            public MixpanelApiException(string msg, Exception ex) : base(msg, ex) { }
        }
    }
}
