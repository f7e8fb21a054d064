using System;
using Elvera.Common.Batteries.Events;
using Elvera.Services.CoreApi.Messages;
using Newtonsoft.Json.Linq;

namespace Elvera.Services.CoreApi.Interfaces
{
    /// <summary>
    /// One websocket to the checking service, carrying JSON messages each way.
    /// </summary>
    public interface ICapiConnection : IDisposable
    {
        event Event Opened;

        /// <summary>
        /// Raised once when the socket closes, fails to open in time, or is closed by Close.
        /// </summary>
        event Event<CloseEvent> Closed;

        /// <summary>
        /// Every message from the service, parsed; its "action" names what it is.
        /// </summary>
        event Event<JObject> MessageReceived;

        void Open();

        void Close();

        /// <summary>
        /// Numbers the message with the next id and sends it; returns that id.
        /// </summary>
        int Send(CapiMessage message);
    }
}
