using System;
using System.Reactive.Linq;
using AlertJson;
using Elvera.Api.Interfaces;
using Elvera.Batteries.Errors;
using Elvera.Json;
using Elvera.Logging;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

namespace Elvera.Api.CommonApi
{
    /// <summary>
    /// Calls over the checking websocket: each call is sent with a new "id" and ends with the reply that
    /// names that id, with the first error message the server sends, or with a connection break. Every JSON
    /// message that comes in is also handed on in Messages. With autoSendPing it pings a connected socket.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    [Serializable]
    public class CapiClient : ICapiClient
    {
        internal static readonly TimeSpan autoSendPingInterval = TimeSpan.FromSeconds(30.0);

        internal IWebSocketClient webSocket;

        internal ILoggerEx log;

        internal IObservable<JsonValue> messages;

        internal IObservable<Tuple<string, JsonValue>> errors;

        internal IDisposable pings;

        internal int lastMessageId;

        public CapiClient(IWebSocketClient webSocket, bool autoSendPing)
        {
            this.webSocket = webSocket;
            this.log = Logging.Logging.GetLogger("Elvera.Api.CommonApi");
            this.messages = webSocket.MessageReceived.SelectMany(new MessageHelpers.SocketMessageHandler { @this = this }.Invoke).Publish().RefCount();
            this.errors = this.messages.Select(MessageHelpers.ExtractReplyId.Invoke).Where(MessageHelpers.HasReplyId.Invoke).SelectMany(MessageHelpers.ReplyIdToObservable.Invoke);
            this.pings = autoSendPing
                ? webSocket.ConnectionStatus.Select(new MessageHelpers.PingIntervalSelector(autoSendPingInterval).Invoke).Switch()
                    .Subscribe(new MessageHelpers.PingSender { @this = this }.Invoke)
                : new MessageHelpers.NoOpDisposable();
        }

        internal string nextMessageId()
        {
            return System.Threading.Interlocked.Increment(ref this.lastMessageId).ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        FSharpAsync<Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>> ICapiClient.Call(JsonValue request)
        {
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new MessageHelpers.SendPayloadClosure { @this = this, data = request });
        }

        IObservable<JsonValue> ICapiClient.Messages => this.messages;

        IWebSocketClient ICapiClient.WebSocket => this.webSocket;

        void IDisposable.Dispose()
        {
            this.pings.Dispose();
            this.webSocket.Dispose();
        }
    }
}
