using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Elvera.Auth.Interfaces;
using Elvera.Http;
using Elvera.Json;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Tracking.Transport;
using HttpResult = Elvera.Batteries.Errors.Result<Elvera.Http.HttpResp, System.Exception>;

namespace Elvera.Tracking.Dapi
{
    /// <summary>
    /// Pings the data API (dapiUrl/ping) for each product use. Pings are gathered for bufferTime;
    /// each ping of a batch is then posted as JSON with the user's token as its session cookie.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    public class DapiTrackingClient : IDapiClient, IDisposable
    {
        internal IHttpClient http;
        internal FSharpOption<TimeSpan> timeout;
        internal Uri pingUrl;
        internal Subject<DapiEvent> queueSubject;
        internal IDisposable processRequests;

        public DapiTrackingClient(string dapiUrl, IHttpClient http, TimeSpan bufferTime)
        {
            this.http = http;
            this.timeout = FSharpOption<TimeSpan>.Some(TimeSpan.FromSeconds(10.0));
            this.pingUrl = new Uri(dapiUrl + "/ping");
            this.queueSubject = new Subject<DapiEvent>();
            var sendBatch = new DapiSendWorkflows.DapiBatchMapper { @this = this };
            this.processRequests = this.queueSubject
                .Buffer(bufferTime)
                .Where(new DapiSendWorkflows.HasEventsPredicate().Invoke)
                .SelectMany(events => Task.WhenAll(sendBatch.Invoke(events)))
                .Subscribe();
        }

        void IDapiClient.Ping(string gProduct, string capiToken)
        {
            this.queueSubject.OnNext(new DapiEvent(gProduct, capiToken));
        }

        internal FSharpAsync<HttpResult> send(DapiEvent x)
        {
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new DapiSendWorkflows.DapiPostAction { @this = this, x = x });
        }

        /// <summary>The ping's JSON body, its cookies and the URI it goes to.</summary>
        internal Tuple<string, FSharpList<Tuple<string, string>>, Uri> toJsonCookiesAndUri(DapiEvent x)
        {
            string json = JsonValue.serialize(JsonValue.ofPairs(new[] {
                new KeyValuePair<string, JsonValue>("gProduct", x.gProduct == null ? JsonValue.Null : JsonValue.NewString(x.gProduct)) }));
            return new Tuple<string, FSharpList<Tuple<string, string>>, Uri>(json, AuthDetails.converToCookies(x.capiToken, null, null), this.pingUrl);
        }

        public void Dispose()
        {
            this.processRequests.Dispose();
            this.queueSubject.Dispose();
        }
    }
}
