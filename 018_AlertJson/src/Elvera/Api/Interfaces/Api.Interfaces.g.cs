using System;
using Elvera.Auth.Data;
using Elvera.Auth.Interfaces;
using Elvera.Batteries;
using Elvera.Batteries.Errors;
using Elvera.Json;
using Microsoft.FSharp.Control;
using WebSocketSharp;

namespace Elvera.Api.Interfaces
{
    using WebSocket = WebSocketSharp.WebSocket;

    public interface ICapiClient : IDisposable
    {
        FSharpAsync<Result<JsonValue, Tuple<Tuple<string, JsonValue>[], JsonValue>>> Call(JsonValue request);

        IObservable<JsonValue> Messages { get; }

        IWebSocketClient WebSocket { get; }
    }

    public interface IWebSocketClient : IDisposable
    {
        IObservableProperty<WebSocketConnectionStatus> ConnectionStatus { get; }

        WebSocket CurrentWebSocket { get; }

        IObservable<MessageEventArgs> MessageReceived { get; }

        void Send(string message);

        void ConnectAsync(AuthDetails auth, DapiUserData dapi);

        IObservable<bool> WebSocketConnectionObservable { get; }
    }
}
