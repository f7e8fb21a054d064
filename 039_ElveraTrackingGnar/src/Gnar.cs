/*
 * Buffers analytics events raised by callers and ships them as numbered batches over HTTP.
 * GnarClient pushes each Send, SendLite or Flush onto a subject. An Rx Buffer cuts that stream
 * whenever the BufferTime timer fires or a flush signal arrives. Each non-empty buffer is numbered
 * in arrival order, turned into a full and a lite GnarBatch, and sent on the task pool, one buffer
 * at a time. GnarBatch is the immutable batch record with structural equality, ordering, hashing
 * and a JSON layout, GnarConfig holds the endpoint and timing settings, and DummyGnarClient offers
 * the same interface but sends nothing.
 */
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Elvera.Json;

namespace Elvera.Tracking.Gnar
{
    /// <summary>
    /// Immutable batch record: ordering goes by ContainerId, then InstanceId, BatchId and
    /// TimeStamp, with the later fields compared in GnarInternals, while equality and hashing use
    /// all eight fields.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType), Microsoft.FSharp.Core.RequireQualifiedAccess]
    public sealed class GnarBatch : IEquatable<GnarBatch>, IStructuralEquatable, IComparable<GnarBatch>, IComparable, IStructuralComparable
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal ContainerId containerId;
        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public ContainerId ContainerId { get { return this.containerId; } }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal InstanceId instanceId;
        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public InstanceId InstanceId { get { return this.instanceId; } }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int batchId;
        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public int BatchId { get { return this.batchId; } }

        /// <summary>
        /// In createOneBatch this is the UtcNow at the moment the batch is built, separate from
        /// each event's own timestamp.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<DateTime> timeStamp;
        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public FSharpOption<DateTime> TimeStamp { get { return this.timeStamp; } }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string appName;
        [CompilationMapping(SourceConstructFlags.Field, 4)]
        public string AppName { get { return this.appName; } }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string appVersion;
        [CompilationMapping(SourceConstructFlags.Field, 5)]
        public string AppVersion { get { return this.appVersion; } }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpList<GnarEvent> events;
        [CompilationMapping(SourceConstructFlags.Field, 6)]
        public FSharpList<GnarEvent> Events { get { return this.events; } }

        /// <summary>
        /// Tells the full batch from the lite batch built from the same buffer; both carry the same
        /// batchId, so this flag is what sets them apart in equality.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool isLite;
        [CompilationMapping(SourceConstructFlags.Field, 7)]
        public bool IsLite { get { return this.isLite; } }

        /// <summary>
        /// Stores the arguments as given with no checks, so null strings and an empty event list
        /// are accepted; toJsonValue writes null strings as JSON null.
        /// </summary>
        public GnarBatch(ContainerId containerId, InstanceId instanceId, int batchId, FSharpOption<DateTime> timeStamp, string appName, string appVersion, FSharpList<GnarEvent> events, bool isLite)
        {
            this.containerId = containerId;
            this.instanceId = instanceId;
            this.batchId = batchId;
            this.timeStamp = timeStamp;
            this.appName = appName;
            this.appVersion = appVersion;
            this.events = events;
            this.isLite = isLite;
        }

        public override string ToString()
        {
            // "%+A" prints the record through F# structured formatting, with field names.
            return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<GnarBatch, string>>(new PrintfFormat<FSharpFunc<GnarBatch, string>, Unit, string, string, GnarBatch>("%+A")).Invoke(this);
        }

        /// <summary>
        /// The first field pair that differs decides the result; a null obj makes this batch sort
        /// after it, returning 1 at the end.
        /// </summary>
        public int CompareTo(GnarBatch obj)
        {
            GnarBatch gnarBatch = this;
            if (gnarBatch == null)
            {
                return (obj == null) ? 0 : -1;
            }
            if (obj != null)
            {
                IComparer gEric = Microsoft.FSharp.Core.LanguagePrimitives.GenericComparer;
                int num = gnarBatch.containerId.CompareTo(obj.containerId, gEric);
                if (num < 0)
                {
                    return num;
                }
                if (num > 0)
                {
                    return num;
                }
                gEric = Microsoft.FSharp.Core.LanguagePrimitives.GenericComparer;
                num = gnarBatch.instanceId.CompareTo(obj.instanceId, gEric);
                if (num < 0)
                {
                    return num;
                }
                if (num > 0)
                {
                    return num;
                }
                gEric = Microsoft.FSharp.Core.LanguagePrimitives.GenericComparer;
                int num2 = gnarBatch.batchId;
                int num3 = obj.batchId;
                int num4;
                // Compared to -1/0/1 instead of subtracting, which would overflow for ids far
                // apart, such as int.MinValue against 1.
                if (num2 < num3)
                {
                    num4 = -1;
                }
                else
                {
                    num4 = ((num2 > num3) ? 1 : 0);
                }
                num = num4;
                if (num < 0)
                {
                    return num;
                }
                if (num > 0)
                {
                    return num;
                }
                // TimeStamp goes through the F# generic comparer, where None sorts before Some; a
                // negative result ends here, and anything else is handed on with num to
                // CompareRemainingFields.
                num = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<DateTime>>(gEric, gnarBatch.timeStamp, obj.timeStamp);
                if (num < 0)
                {
                    return num;
                }
                return GnarInternals.CompareRemainingFields(this, obj, num, null);
            }
            return 1;
        }

        /// <summary>
        /// The cast throws InvalidCastException for a non-GnarBatch argument; null casts to null
        /// and yields 1.
        /// </summary>
        public int CompareTo(object obj)
        {
            return this.CompareTo((GnarBatch)obj);
        }

        /// <summary>
        /// Same order as CompareTo(GnarBatch), but the caller's comparer is passed into the id
        /// comparisons and on to CompareRemainingFieldsWith, which handles the fields after
        /// BatchId.
        /// </summary>
        public int CompareTo(object obj, IComparer comp)
        {
            GnarBatch gnarBatch = this;
            if (gnarBatch == null)
            {
                return ((GnarBatch)obj == null) ? 0 : -1;
            }
            if ((GnarBatch)obj != null)
            {
                GnarBatch gnarBatch2 = (GnarBatch)obj;
                int num = gnarBatch.containerId.CompareTo(gnarBatch2.containerId, comp);
                if (num < 0)
                {
                    return num;
                }
                if (num > 0)
                {
                    return num;
                }
                num = gnarBatch.instanceId.CompareTo(gnarBatch2.instanceId, comp);
                if (num < 0)
                {
                    return num;
                }
                if (num > 0)
                {
                    return num;
                }
                int num2 = gnarBatch.batchId;
                int num3 = gnarBatch2.batchId;
                int num4;
                if (num2 < num3)
                {
                    num4 = -1;
                }
                else
                {
                    num4 = ((num2 > num3) ? 1 : 0);
                }
                num = num4;
                if (num < 0)
                {
                    return num;
                }
                if (num > 0)
                {
                    return num;
                }
                return GnarInternals.CompareRemainingFieldsWith(comp, this, gnarBatch2, null);
            }
            return 1;
        }

        /// <summary>
        /// Folds the fields in reverse declaration order, isLite first and containerId last; each
        /// step adds the constant, the field's hash and the running value shifted left 6 and right
        /// 2, with int wrap-around.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp)
        {
            GnarBatch gnarBatch = this;
            if (gnarBatch != null)
            {
                int num = 0;
                // Worked start: with num at 0 and isLite true, num becomes -1640531527 + 1 + 0 =
                // -1640531526.
                num = -1640531527 + (gnarBatch.isLite ? 1 : 0) + ((num << 6) + (num >> 2));
                num = -1640531527 + (gnarBatch.events.GetHashCode(comp) + ((num << 6) + (num >> 2)));
                string text = gnarBatch.appVersion;
                // A null string contributes 0, and string hashes ignore comp.
                num = -1640531527 + ((text != null) ? text.GetHashCode() : 0) + ((num << 6) + (num >> 2));
                text = gnarBatch.appName;
                num = -1640531527 + ((text != null) ? text.GetHashCode() : 0) + ((num << 6) + (num >> 2));
                num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<FSharpOption<DateTime>>(comp, gnarBatch.timeStamp) + ((num << 6) + (num >> 2)));
                num = -1640531527 + (gnarBatch.batchId + ((num << 6) + (num >> 2)));
                num = -1640531527 + (gnarBatch.instanceId.GetHashCode(comp) + ((num << 6) + (num >> 2)));
                num = -1640531527 + (gnarBatch.containerId.GetHashCode(comp) + ((num << 6) + (num >> 2)));
                return num;
            }
            return 0;
        }

        public sealed override int GetHashCode()
        {
            // Uses the F# generic equality comparer so that batches equal under Equals(GnarBatch)
            // hash alike.
            return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }

        /// <summary>
        /// Checks the fields in declaration order and stops at the first mismatch; obj that is not
        /// a GnarBatch gives false, and strings compare ordinally through string.Equals, ignoring
        /// comp.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp)
        {
            GnarBatch gnarBatch = this;
            if (gnarBatch != null)
            {
                var gnarBatch2 = obj as GnarBatch;
                if (gnarBatch2 != null)
                {
                    var containerId = gnarBatch.containerId;
                    var containerId2 = gnarBatch2.containerId;
                    if (containerId.Equals(containerId2, comp))
                    {
                        var instanceId = gnarBatch.instanceId;
                        var instanceId2 = gnarBatch2.instanceId;
                        if (instanceId.Equals(instanceId2, comp))
                        {
                            if (gnarBatch.batchId == gnarBatch2.batchId)
                            {
                                if (LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<FSharpOption<DateTime>>(comp, gnarBatch.timeStamp, gnarBatch2.timeStamp))
                                {
                                    if (string.Equals(gnarBatch.appName, gnarBatch2.appName))
                                    {
                                        if (string.Equals(gnarBatch.appVersion, gnarBatch2.appVersion))
                                        {
                                            FSharpList<GnarEvent> events = gnarBatch.events;
                                            FSharpList<GnarEvent> events2 = gnarBatch2.events;
                                            if (events.Equals(events2, comp))
                                            {
                                                return gnarBatch.isLite == gnarBatch2.isLite;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    return false;
                }
                return false;
            }
            return (obj == null);
        }

        /// <summary>
        /// Builds one JsonObject of the values shared by every event (client, clientVersion,
        /// batchId, containerId, instanceId) and gives it to EventToJson for each event; the result
        /// has only an "events" key, and TimeStamp and IsLite are not written.
        /// </summary>
        public static JsonValue toJsonValue(GnarBatch batch)
        {
            string appName = batch.appName;
            JsonValue client = object.ReferenceEquals(appName, null) ? JsonValue.Null : JsonValue.NewString(appName);
            string appVersion = batch.appVersion;
            JsonValue clientVersion = object.ReferenceEquals(appVersion, null) ? JsonValue.Null : JsonValue.NewString(appVersion);
            // Reads the string held inside the ContainerId; a null becomes JSON null, as for the
            // app strings above.
            string containerId = batch.containerId.item;
            JsonValue containerIdValue = object.ReferenceEquals(containerId, null) ? JsonValue.Null : JsonValue.NewString(containerId);
            string instanceId = batch.instanceId.item;
            JsonValue instanceIdValue = object.ReferenceEquals(instanceId, null) ? JsonValue.Null : JsonValue.NewString(instanceId);
            JsonObject jsonObject = JsonObject.ofPairs(
                FSharpList<KeyValuePair<string, JsonValue>>.Cons(new KeyValuePair<string, JsonValue>("client", client),
                FSharpList<KeyValuePair<string, JsonValue>>.Cons(new KeyValuePair<string, JsonValue>("clientVersion", clientVersion),
                FSharpList<KeyValuePair<string, JsonValue>>.Cons(new KeyValuePair<string, JsonValue>("batchId", JsonValue.NewInteger((long)batch.batchId)),
                FSharpList<KeyValuePair<string, JsonValue>>.Cons(new KeyValuePair<string, JsonValue>("containerId", containerIdValue),
                FSharpList<KeyValuePair<string, JsonValue>>.Cons(new KeyValuePair<string, JsonValue>("instanceId", instanceIdValue),
                FSharpList<KeyValuePair<string, JsonValue>>.Empty))))));
            FSharpFunc<GnarEvent, JsonValue> fSharpFunc = new GnarInternals.EventToJson(jsonObject);
            // Map keeps event order, and an empty event list maps to an empty JSON array.
            FSharpList<JsonValue> arrayOrNull = ListModule.Map<GnarEvent, JsonValue>(fSharpFunc, batch.events);
            JsonValue eventsValue = object.ReferenceEquals(arrayOrNull, null) ? JsonValue.Null : JsonValue.NewArray(arrayOrNull);
            return JsonValue.ofPairs(FSharpList<KeyValuePair<string, JsonValue>>.Cons(new KeyValuePair<string, JsonValue>("events", eventsValue), FSharpList<KeyValuePair<string, JsonValue>>.Empty));
        }

        /// <summary>
        /// Same field order as Equals(object, comp), but it uses the ids' own Equals and F# ER
        /// equality for TimeStamp and Events.
        /// </summary>
        public bool Equals(GnarBatch obj)
        {
            GnarBatch gnarBatch = this;
            if (gnarBatch != null)
            {
                if (obj != null)
                {
                    ContainerId containerId = gnarBatch.containerId;
                    if (containerId.Equals(obj.containerId))
                    {
                        InstanceId instanceId = gnarBatch.instanceId;
                        if (instanceId.Equals(obj.instanceId))
                        {
                            if (gnarBatch.batchId == obj.batchId)
                            {
                                if (LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpOption<DateTime>>(gnarBatch.timeStamp, obj.timeStamp))
                                {
                                    if (string.Equals(gnarBatch.appName, obj.appName))
                                    {
                                        if (string.Equals(gnarBatch.appVersion, obj.appVersion))
                                        {
                                            if (LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpList<GnarEvent>>(gnarBatch.events, obj.events))
                                            {
                                                return gnarBatch.isLite == obj.isLite;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    return false;
                }
                return false;
            }
            return (obj == null);
        }

        /// <summary>
        /// A non-GnarBatch obj becomes null through "as", which gives false for this instance.
        /// </summary>
        public sealed override bool Equals(object obj)
        {
            return this.Equals(obj as GnarBatch);
        }
    }

    /// <summary>
    /// Settings record for the HTTP sender; equality checks BaseUrl, HttpTimeout, BufferTime and
    /// OriginHeader in that order, and hashing runs in the reverse order.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class GnarConfig : IEquatable<GnarConfig>, IStructuralEquatable
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Uri baseUrl;
        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public Uri BaseUrl { get { return this.baseUrl; } }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal TimeSpan httpTimeout;
        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public TimeSpan HttpTimeout { get { return this.httpTimeout; } }

        /// <summary>
        /// Longest wait before queued events are cut into a buffer; GnarClient restarts this timer
        /// for each new buffer.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal TimeSpan bufferTime;
        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public TimeSpan BufferTime { get { return this.bufferTime; } }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string originHeader;
        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public string OriginHeader { get { return this.originHeader; } }

        public GnarConfig(Uri baseUrl, TimeSpan httpTimeout, TimeSpan bufferTime, string originHeader)
        {
            this.baseUrl = baseUrl;
            this.httpTimeout = httpTimeout;
            this.bufferTime = bufferTime;
            this.originHeader = originHeader;
        }

        public override string ToString()
        {
            return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<GnarConfig, string>>(new PrintfFormat<FSharpFunc<GnarConfig, string>, Unit, string, string, GnarConfig>("%+A")).Invoke(this);
        }

        public int GetHashCode(IEqualityComparer comp)
        {
            GnarConfig gnarConfig = this;
            if (gnarConfig != null)
            {
                int num = 0;
                string text = gnarConfig.originHeader;
                num = -1640531527 + ((text != null) ? text.GetHashCode() : 0) + ((num << 6) + (num >> 2));
                num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<TimeSpan>(comp, gnarConfig.bufferTime) + ((num << 6) + (num >> 2)));
                num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<TimeSpan>(comp, gnarConfig.httpTimeout) + ((num << 6) + (num >> 2)));
                num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Uri>(comp, gnarConfig.baseUrl) + ((num << 6) + (num >> 2)));
                return num;
            }
            return 0;
        }

        public sealed override int GetHashCode()
        {
            return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }

        public bool Equals(object obj, IEqualityComparer comp)
        {
            GnarConfig gnarConfig = this;
            if (gnarConfig != null)
            {
                var gnarConfig2 = obj as GnarConfig;
                if (gnarConfig2 != null)
                {
                    if (LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<Uri>(comp, gnarConfig.baseUrl, gnarConfig2.baseUrl))
                    {
                        if (LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<TimeSpan>(comp, gnarConfig.httpTimeout, gnarConfig2.httpTimeout))
                        {
                            return LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<TimeSpan>(comp, gnarConfig.bufferTime, gnarConfig2.bufferTime) && string.Equals(gnarConfig.originHeader, gnarConfig2.originHeader);
                        }
                    }
                    return false;
                }
                return false;
            }
            return (obj == null);
        }

        /// <summary>
        /// Resolved against BaseUrl by Uri rules: a base path ending in '/' gets "events" appended,
        /// otherwise "events" replaces its last segment. A new Uri is built on each read.
        /// </summary>
        public Uri EventsUrl
        {
            get
            {
                return new Uri(this.baseUrl, "events");
            }
        }

        /// <summary>
        /// Resolved the same way as EventsUrl, with "lite" as the relative part.
        /// </summary>
        public Uri LiteUrl
        {
            get
            {
                return new Uri(this.baseUrl, "lite");
            }
        }

        /// <summary>
        /// Defaults are a 5 s HTTP timeout and a 1 s buffer time; origin is passed through
        /// unchecked as OriginHeader.
        /// </summary>
        public static GnarConfig FromBaseUrl(Uri baseUrl, string origin)
        {
            return new GnarConfig(baseUrl, TimeSpan.FromSeconds(5.0), TimeSpan.FromSeconds(1.0), origin);
        }

        public bool Equals(GnarConfig obj)
        {
            GnarConfig gnarConfig = this;
            if (gnarConfig != null)
            {
                if (obj != null)
                {
                    if (LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<Uri>(gnarConfig.baseUrl, obj.baseUrl))
                    {
                        if (LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<TimeSpan>(gnarConfig.httpTimeout, obj.httpTimeout))
                        {
                            return LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<TimeSpan>(gnarConfig.bufferTime, obj.bufferTime) && string.Equals(gnarConfig.originHeader, obj.originHeader);
                        }
                    }
                    return false;
                }
                return false;
            }
            return (obj == null);
        }

        public sealed override bool Equals(object obj)
        {
            return this.Equals(obj as GnarConfig);
        }
    }

    /// <summary>
    /// No-op IGnarClient with no queue and no HTTP; every send is dropped.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    public class DummyGnarClient : IGnarClient
    {
        GnarClientEnvironment IGnarClient.Environment
        {
            get
            {
                // The environment is built afresh on each read, with a fixed container id, app
                // name and version, the test flag set to true, and a new call to InstanceId.mkNew.
                return new GnarClientEnvironment(ContainerId.NewContainerId("test-hardwareid"), InstanceId.mkNew(), "officeAddin", "6.9.9.9999", true);
            }
        }

        // Used when no container id can be had: events go nowhere and a flush is done at once.
        void IGnarClient.Send(FSharpOption<UserId> userId, string eventName, FSharpOption<JsonObject> eventProps)
        {
        }

        void IGnarClient.Send(FSharpOption<UserId> userId, string eventName, string action, FSharpOption<string> target, FSharpOption<string> objectId, FSharpOption<JsonObject> eventProps)
        {
        }

        /// <summary>
        /// Lite events are dropped as well.
        /// </summary>
        void IGnarClient.SendLite(FSharpOption<UserId> userId, string eventName, string action, FSharpOption<string> target, FSharpOption<string> objectId, FSharpOption<JsonObject> eventProps)
        {
        }

        /// <summary>
        /// Returns an already-completed task holding true, so awaiting callers go on at once.
        /// </summary>
        Task<bool> IGnarClient.Flush()
        {
            return Task.FromResult(true);
        }
    }

    /// <summary>
    /// Queue-and-batch client: queueSubject carries events and flush markers, flushSubject only
    /// closes buffers, and processRequests owns the pipeline subscription that ties them to the
    /// HTTP sends.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    public class GnarClient : IGnarClient, IDisposable
    {
        internal global::Elvera.Logging.ILoggerEx log;

        internal global::Elvera.Http.IHttpClient httpClient;

        internal GnarConfig gnarConfig;

        internal GnarClientEnvironment clientEnv;

        internal TimeSpan httpTimeout;

        /// <summary>
        /// Events and flush markers share this stream, so a flush request keeps its place after the
        /// events sent before it.
        /// </summary>
        internal Subject<EnqueueGnarEvent> queueSubject;

        /// <summary>
        /// Carries no data; each OnNext only closes the open buffer.
        /// </summary>
        internal Subject<Unit> flushSubject;

        /// <summary>
        /// Subscription to the whole pipeline; disposing it stops buffering, timers and further
        /// sends.
        /// </summary>
        internal IDisposable processRequests;

        /// <summary>
        /// Queued events are cut into a buffer every BufferTime, or at once by Flush; each buffer
        /// that holds anything becomes one numbered pair of batches (full and lite), sent in order
        /// off the caller's thread.
        /// </summary>
        public GnarClient(GnarClientEnvironment environment, GnarConfig config, global::Elvera.Http.IHttpClient httpClient)
        {
            this.log = global::Elvera.Logging.Logging.GetLogger<GnarClient>();
            this.httpClient = httpClient;
            this.gnarConfig = config;
            this.clientEnv = environment;
            this.httpTimeout = config.HttpTimeout;
            this.queueSubject = new Subject<EnqueueGnarEvent>();
            this.flushSubject = new Subject<Unit>();
            // Buffer calls the closing selector as each buffer opens, so the BufferTime timer
            // starts anew per buffer; Merge lets either the timer or a flush signal close it,
            // whichever comes first.
            this.processRequests = this.queueSubject
                .Buffer(() => Observable.Merge(Observable.Timer(config.BufferTime).Select(_ => (Unit)null), this.flushSubject))
                .Where(events => events.Count > 0)
                .Select((events, batchId) => this.createBatches(batchId, events))
                .ObserveOn(TaskPoolScheduler.Default)
                .Subscribe(batches => FSharpAsync.RunSynchronously(this.sendList(batches.Item1, batches.Item2), null, null));
        }

        /// <summary>
        /// Same client, sending through a new DefaultHttpClient.
        /// </summary>
        public GnarClient(GnarClientEnvironment environment, GnarConfig config)
            : this(environment, config, new global::Elvera.Http.DefaultHttpClient())
        {
        }

        /// <summary>
        /// The subscription is torn down before queueSubject, so the pipeline stops listening
        /// before its source is disposed.
        /// </summary>
        public void Dispose()
        {
            this.processRequests.Dispose();
            this.queueSubject.Dispose();
        }

        void IDisposable.Dispose()
        {
            this.Dispose();
        }

        /// <summary>
        /// Shorthand send with the fixed action "action", target "object" and no object id; the
        /// timestamp is taken in UTC when the event is queued, not when it is sent.
        /// </summary>
        void IGnarClient.Send(FSharpOption<UserId> userId, string eventName, FSharpOption<JsonObject> eventProps)
        {
            this.enqueue(EnqueueGnarEvent.NewEvent(new GnarEvent(eventName, "action", FSharpOption<string>.Some("object"), null, userId, FSharpOption<DateTime>.Some(this.newTimestamp()), eventProps, this.clientEnv.isTest)));
        }

        void IGnarClient.Send(FSharpOption<UserId> userId, string eventName, string action, FSharpOption<string> target, FSharpOption<string> objectId, FSharpOption<JsonObject> eventProps)
        {
            this.enqueue(EnqueueGnarEvent.NewEvent(new GnarEvent(eventName, action, target, objectId, userId, FSharpOption<DateTime>.Some(this.newTimestamp()), eventProps, this.clientEnv.isTest)));
        }

        /// <summary>
        /// Same fields as the full Send, but wrapped as a lite event, leaving CreateBatchFor to
        /// decide which batch it enters.
        /// </summary>
        void IGnarClient.SendLite(FSharpOption<UserId> userId, string eventName, string action, FSharpOption<string> target, FSharpOption<string> objectId, FSharpOption<JsonObject> eventProps)
        {
            this.enqueue(EnqueueGnarEvent.NewLiteEvent(new GnarEvent(eventName, action, target, objectId, userId, FSharpOption<DateTime>.Some(this.newTimestamp()), eventProps, this.clientEnv.isTest)));
        }

        GnarClientEnvironment IGnarClient.Environment
        {
            get
            {
                return clientEnv;
            }
        }

        /// <summary>
        /// The returned task completes only through this TaskCompletionSource, which createBatches
        /// hands to sendList along with the batches.
        /// </summary>
        Task<bool> IGnarClient.Flush()
        {
            var taskCompletionSource = new TaskCompletionSource<bool>();
            // The marker is queued before the close signal so it lands in the buffer being closed;
            // the other order would leave it in the next buffer, waiting up to a full BufferTime.
            this.enqueue(EnqueueGnarEvent.NewFlush(taskCompletionSource));
            // Since the buffer now holds at least the marker, it passes the empty-buffer filter
            // even when no events were pending.
            this.flushSubject.OnNext(null);
            return taskCompletionSource.Task;
        }

        /// <summary>
        /// Adds to the open buffer on the caller's thread; nothing is sent here.
        /// </summary>
        internal void enqueue(EnqueueGnarEvent e)
        {
            this.queueSubject.OnNext(e);
        }

        [CompilationArgumentCounts(new int[]
        {
            1,
            1
        })]
        internal FSharpAsync<Unit> send(GnarBatch batch, FSharpOption<TaskCompletionSource<bool>> tcs)
        {
            // Delay defers SendBody until the async is run, so building the value sends nothing.
            return global::Microsoft.FSharp.Core.ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new GnarInternals.SendBody(this, batch, tcs));
        }

        internal FSharpAsync<Unit> sendList(FSharpList<GnarBatch> batches, FSharpOption<TaskCompletionSource<bool>> tcs)
        {
            // Deferred like send; SendListBody receives the whole list together with the buffer's
            // flush source.
            return global::Microsoft.FSharp.Core.ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new GnarInternals.SendListBody(this, batches, tcs));
        }

        /// <summary>
        /// All event and batch times in this client come from here, in UTC.
        /// </summary>
        internal DateTime newTimestamp()
        {
            return global::System.DateTime.UtcNow;
        }

        [CompilationArgumentCounts(new int[]
        {
            1,
            1,
            1
        })]
        internal GnarBatch createOneBatch(int batchId, bool isLite, FSharpList<GnarEvent> events)
        {
            // Identity fields come from the client environment, and the batch gets a fresh UtcNow
            // stamp rather than any event's time.
            return new GnarBatch(this.clientEnv.containerId, this.clientEnv.instanceId, batchId, FSharpOption<DateTime>.Some(this.newTimestamp()), this.clientEnv.appName, this.clientEnv.appVersion, events, isLite);
        }

        [CompilationArgumentCounts(new int[]
        {
            1,
            1
        })]
        internal Tuple<FSharpList<GnarBatch>, FSharpOption<TaskCompletionSource<bool>>> createBatches(int batchId, IEnumerable<EnqueueGnarEvent> events)
        {
            // The buffer is turned into a list once, so both batch builds below see the same
            // events.
            FSharpList<EnqueueGnarEvent> list = SeqModule.ToList<EnqueueGnarEvent>(events);
            FSharpList<GnarBatch> fSharpList = FSharpList<GnarBatch>.Empty;
            // Full batch (isLite false) in a one-element list.
            fSharpList = FSharpList<GnarBatch>.Cons(GnarInternals.CreateBatchFor(this, batchId, list, false), fSharpList);
            FSharpList<GnarBatch> fSharpList2 = FSharpList<GnarBatch>.Empty;
            // Lite batch (isLite true) with the same batchId, in its own one-element list.
            fSharpList2 = FSharpList<GnarBatch>.Cons(GnarInternals.CreateBatchFor(this, batchId, list, true), fSharpList2);
            // Append puts the full batch before the lite one for sending; Collect gathers the
            // flush markers' sources in order, and TryHead keeps the first, or None when the
            // buffer held no flush.
            return new Tuple<FSharpList<GnarBatch>, FSharpOption<TaskCompletionSource<bool>>>(ListModule.Append<GnarBatch>(fSharpList, fSharpList2), ListModule.TryHead<TaskCompletionSource<bool>>(ListModule.Collect<EnqueueGnarEvent, TaskCompletionSource<bool>>(new GnarInternals.FlushCompletionSources(), list)));
        }
    }
}
