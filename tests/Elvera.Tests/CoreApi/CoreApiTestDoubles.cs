using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using Elvera.Common.Batteries.Events;
using Elvera.Common.Parallel.Tasks;
using Elvera.Services.CoreApi.Interfaces;
using Elvera.Services.CoreApi.Messages;
using Elvera.Services.CoreApi.Models;
using Elvera.Services.CoreApi.Session;
using Elvera.Services.IxtaVia.Models;
using Elvera.Utils.CollectionUpdateTracking;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Elvera.Tests.CoreApi
{
    /// <summary>The session's settings as the app hands them in.</summary>
    internal sealed class TestCapiSettings : ICapiSettingsProvider
    {
        public Uri CapiUrl { get; set; }
        public bool DlpEnabled { get; set; }
        public DlpConfiguration DlpConfiguration { get; set; }
    }

    internal sealed class CountingMetricTracker : ICapiMetricTracker
    {
        public readonly List<string> Events = new List<string>();
        public void WebSocketError() => Add("WebSocketError");
        public void CapiErrorMessage() => Add("CapiErrorMessage");
        public void UnknownAction(string action) => Add("UnknownAction:" + action);
        public void ConnectionTimeout() => Add("ConnectionTimeout");
        public void Connected(int instanceCount) => Add("Connected");
        public void Disconnected(int code) => Add("Disconnected:" + code);
        public void SubmitOtTimeout() => Add("SubmitOtTimeout");
        private void Add(string e) { lock (Events) Events.Add(e); }
    }

    /// <summary>Records what the session tells its listener.</summary>
    internal sealed class RecordingListener : ICapiSessionListener
    {
        public readonly List<CollectionUpdates<Alert>> AlertUpdates = new List<CollectionUpdates<Alert>>();
        public readonly List<string> Calls = new List<string>();
        public readonly List<RawSnippets> Snippets = new List<RawSnippets>();
        public readonly List<RawEmotions> Emotions = new List<RawEmotions>();
        public readonly ManualResetEventSlim Finished = new ManualResetEventSlim();

        public void OnAlertsReset() => Call("reset");
        public void OnSnippetsReceived(RawSnippets rawSnippets) { lock (Calls) Snippets.Add(rawSnippets); Call("snippets"); }
        public void OnTextCheckStarted() => Call("started");
        public void OnTextCheckFinished(bool foreign) { Call("finished"); Finished.Set(); }
        public readonly ManualResetEventSlim AlertsUpdated = new ManualResetEventSlim();
        public void OnAlertsUpdated(CollectionUpdates<Alert> updates) { lock (Calls) AlertUpdates.Add(updates); Call("alerts"); AlertsUpdated.Set(); }
        public void OnCapiStateChanged(SessionState sessionState) => Call(sessionState.ToString());
        public void OnEmotionDetected(RawEmotions rawEmotions) { lock (Calls) Emotions.Add(rawEmotions); Call("emotions"); }
        private void Call(string name) { lock (Calls) Calls.Add(name); }
    }

    /// <summary>A connection whose far end is the test: it keeps what is sent and lets the test answer.</summary>
    internal sealed class ScriptedConnection : ICapiConnection
    {
        private int _lastId;
        public readonly List<JObject> Sent = new List<JObject>();
        public event Event Opened;
        public event Event<CloseEvent> Closed;
        public event Event<JObject> MessageReceived;
        public Action Opening;
        public void Open() => Opening?.Invoke();
        public void Close() => Closed?.Invoke(new CloseEvent(1000, "closed"));
        public void Dispose() { }
        public int Send(CapiMessage message)
        {
            message.Id = Interlocked.Increment(ref _lastId);
            lock (Sent) Sent.Add(JObject.FromObject(message, JsonSerializer.Create(new JsonSerializerSettings
            {
                ContractResolver = new Newtonsoft.Json.Serialization.CamelCasePropertyNamesContractResolver(),
                NullValueHandling = NullValueHandling.Ignore,
            })));
            return message.Id;
        }
        public void RaiseOpened() => Opened?.Invoke();
        public void Receive(string json) => MessageReceived?.Invoke(JObject.Parse(json));
        public void Drop() => Closed?.Invoke(new CloseEvent(1006, "dropped"));
    }

    internal sealed class ScriptedConnectionProvider : ICapiConnectionProvider
    {
        public readonly List<ScriptedConnection> Connections = new List<ScriptedConnection>();
        public readonly AutoResetEvent Created = new AutoResetEvent(false);

        public ICapiConnection CreateConnection(ICapiSettingsProvider capiSettingsProvider, ICapiMetricTracker metricTracker, CookieContainer cookieContainer, ITaskRunner taskRunner)
        {
            // Signalled once the session has subscribed and opens the connection.
            var connection = new ScriptedConnection { Opening = () => Created.Set() };
            lock (Connections) Connections.Add(connection);
            return connection;
        }
    }

    internal static class AlertJson
    {
        public static T Read<T>(string json) => JsonConvert.DeserializeObject<T>(json,
            new JsonSerializerSettings { ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor });
    }
}
