using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Elvera.Http;
using Elvera.Json;
using Elvera.Logging;
using Microsoft.FSharp.Core;
using Tracking.Transport;
using Unit = System.Reactive.Unit;

namespace Elvera.Tracking.Felog
{
    /// <summary>
    /// Sends log records to the front-end log service: Send and SendError post to
    /// &lt;base&gt;/log, SendCrash to &lt;base&gt;/crash and tells its caller how the post went. A record
    /// is a JSON object of the app, its version and environment, the level, the message (the
    /// record's name) and the caller's data under "extra".
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    public class FelogClient : IFelogClient, IDisposable
    {
        internal ILoggerEx log;
        internal IHttpClient httpClient;
        internal FSharpOption<TimeSpan> httpTimeout;
        internal FelogEnvironment environment;
        internal Uri logUrl;
        internal Uri crashUrl;
        internal readonly List<Task<Microsoft.FSharp.Core.Unit>> pending = new List<Task<Microsoft.FSharp.Core.Unit>>();

        public FelogClient(FelogConfig config, FelogEnvironment environment, IHttpClient httpClient)
        {
            this.log = Elvera.Logging.Logging.GetLogger<FelogClient>();
            this.httpClient = httpClient;
            this.httpTimeout = FSharpOption<TimeSpan>.Some(config.HttpTimeout);
            this.environment = environment;
            string baseUrl = string.Format(config.BaseUrl, environment.Environment).TrimEnd('/');
            this.logUrl = new Uri(baseUrl + "/log");
            this.crashUrl = new Uri(baseUrl + "/crash");
        }

        public FelogClient(FelogConfig config, FelogEnvironment environment)
            : this(config, environment, new DefaultHttpClient())
        {
        }

        void IFelogClient.Send(string name, JsonObject data)
        {
            this.enqueue(this.logUrl, null, this.record("INFO", name, data));
        }

        void IFelogClient.SendError(string name, JsonObject data)
        {
            this.enqueue(this.logUrl, null, this.record("ERROR", name, data));
        }

        Task<Unit> IFelogClient.SendCrash(string message, JsonObject data)
        {
            var completion = new TaskCompletionSource<Unit>();
            this.enqueue(this.crashUrl, FSharpOption<TaskCompletionSource<Unit>>.Some(completion), this.record("FATAL", message, data));
            return completion.Task;
        }

        /// <summary>Completes once every record handed over before the call has been posted (or failed).</summary>
        Task<Unit> IFelogClient.Flush()
        {
            Task[] started;
            lock (this.pending)
            {
                started = this.pending.ToArray();
            }
            return Task.WhenAll(started).ContinueWith(_ => Unit.Default);
        }

        internal JsonObject record(string level, string message, JsonObject data)
        {
            return JsonObject.ofPairs(new[]
            {
                pair("app", this.environment.App),
                pair("version", this.environment.Version),
                pair("env", this.environment.Environment),
                pair("level", level),
                pair("message", message),
                new KeyValuePair<string, JsonValue>("extra", data == null ? JsonValue.Null : JsonValue.NewObject(data))
            });
        }

        private static KeyValuePair<string, JsonValue> pair(string key, string value)
        {
            return new KeyValuePair<string, JsonValue>(key, value == null ? JsonValue.Null : JsonValue.NewString(value));
        }

        internal void enqueue(Uri uri, FSharpOption<TaskCompletionSource<Unit>> tcs, JsonObject data)
        {
            Task<Microsoft.FSharp.Core.Unit> sending = new FelogSendWorkflows.FelogSendStarter { @this = this }.Invoke(Tuple.Create(uri, tcs, data));
            lock (this.pending)
            {
                this.pending.Add(sending);
            }
            sending.ContinueWith(done =>
            {
                lock (this.pending)
                {
                    this.pending.Remove(sending);
                }
            });
        }

        /// <summary>Posts one record (see FelogSendWorkflows); failures are logged and handed to tcs, never thrown.</summary>
        internal Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit> send(Uri uri, FSharpOption<TaskCompletionSource<Unit>> tcs, JsonObject data)
        {
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new FelogSendWorkflows.SendWithErrorHandling { @this = this, uri = uri, tcs = tcs, data = data });
        }

        public void Dispose()
        {
        }
    }
}
