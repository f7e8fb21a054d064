/*
 * Declares a callback-style sender that reports a GOSResult of object or Exception to its
 * completion handler.
 */
using System;
using Elvera;
using Elvera.Gos.Sdk;
using Hash = System.UInt32;

namespace Elvera.Gos.Sdk
{
    public interface IGOSMessageHandler
    {
        void SendMessage(string action, object payload, Action<GOSResult<object, Exception>> completionHandler);
    }
}
