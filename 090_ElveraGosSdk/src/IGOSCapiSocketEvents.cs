/*
 * Declares the socket events: a received message, a disconnect that takes GOSNothing, and a
 * connect that carries a ConnectedEvent.
 */
using System;
using System.Threading.Tasks;
using Elvera;
using Elvera.Gos.Sdk;
using static Elvera.Gos.Sdk.GOSCapiSocketEventsTypes;
using Hash = System.UInt32;

namespace Elvera.Gos.Sdk
{
    public interface IGOSCapiSocketEvents
    {
        Task<GOSNothing> MessageReceived(IncomingMessageWrapper request);
        Task<GOSNothing> Disconnected(GOSNothing request);
        Task<GOSNothing> Connected(ConnectedEvent request);
    }
}
