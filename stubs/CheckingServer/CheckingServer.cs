// Stand-in for the checking service: a websocket server (websocket-sharp) on 127.0.0.1 that speaks the
// checking protocol (CapiProtocol) to each connection. What the clients sent is kept for tests to read;
// a test may refuse a token or make the next call of an action fail.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Newtonsoft.Json.Linq;
using WebSocketSharp.Server;

namespace CheckingServer
{
    public sealed class CheckingServer : IDisposable
    {
        public const string Path = "/freews";

        private readonly WebSocketServer server;
        private readonly ConcurrentQueue<JObject> received = new ConcurrentQueue<JObject>();
        private readonly ConcurrentDictionary<string, bool> refusedTokens = new ConcurrentDictionary<string, bool>();
        private readonly ConcurrentDictionary<string, string> failNext = new ConcurrentDictionary<string, string>();
        private readonly ConcurrentDictionary<string, bool> cookiesSeen = new ConcurrentDictionary<string, bool>();

        public CheckingServer(int port)
        {
            Port = port;
            server = new WebSocketServer(IPAddress.Loopback, port, false);
            server.AddWebSocketService(Path, () => new CapiProtocol(this));
            Thesaurus = new WordNetThesaurus(WordNetThesaurus.DefaultFolder);
        }

        public int Port { get; }

        /// <summary>The address the add-in's capiUrl setting points at.</summary>
        public string CapiUrl => "ws://127.0.0.1:" + Port + Path;

        public WordNetThesaurus Thesaurus { get; }

        /// <summary>Every message the clients sent, in order.</summary>
        public IReadOnlyList<JObject> Received => received.ToList();

        /// <summary>The messages with this action.</summary>
        public IReadOnlyList<JObject> ReceivedOf(string action) =>
            received.Where(m => string.Equals((string) m["action"], action, StringComparison.OrdinalIgnoreCase)).ToList();

        /// <summary>Connections that carry this token (in any cookie) are refused at "start".</summary>
        public void RefuseToken(string token) => refusedTokens[token] = true;

        /// <summary>The next call of this action is answered with this error.</summary>
        public void FailNext(string action, string error) => failNext[action] = error;

        /// <summary>The values of the cookies that the sessions started with.</summary>
        public IReadOnlyCollection<string> CookiesSeen => cookiesSeen.Keys.ToList();

        internal bool IsRefused(IEnumerable<string> cookieValues)
        {
            foreach (var value in cookieValues)
                cookiesSeen[value] = true;
            return cookieValues.Any(v => refusedTokens.ContainsKey(v));
        }

        internal string TakeFailure(string action) => failNext.TryRemove(action, out var error) ? error : null;

        internal void Record(JObject message) => received.Enqueue(message);

        public void Start() => server.Start();

        public static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint) probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public void Dispose()
        {
            if (server.IsListening)
                server.Stop();
        }
    }
}
