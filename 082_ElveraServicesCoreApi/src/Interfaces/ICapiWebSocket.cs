using System;
using Elvera.Common.Batteries.Events;

namespace Elvera.Services.CoreApi.Interfaces
{
    /// <summary>
    /// The checking websocket as the connection sees it: every call returns at once and the
    /// outcome comes back through the events.
    /// </summary>
    public interface ICapiWebSocket : IDisposable
    {
        event Event<CloseEvent> OnClose;

        event Event<ErrorEvent> OnError;

        event Event<MessageEvent> OnMessage;

        event Event OnOpen;

        void ConnectAsync();

        void CloseAsync(WebSocketSharp.CloseStatusCode code);

        void SendAsync(string data, Action<bool> completed);
    }
}
