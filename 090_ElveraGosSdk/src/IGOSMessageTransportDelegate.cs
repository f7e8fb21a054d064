namespace Elvera.Gos.Sdk
{
    /// <summary>
    /// Receives the string messages delivered by an IGOSMessageTransport, on whatever thread that
    /// transport delivers on.
    /// </summary>
    public interface IGOSMessageTransportDelegate
    {
        /// <summary>
        /// Sent when a transport receives a message. This method is dispatched on the same thread as
        /// the message transport. Be sure to understand the threading context of any transport.
        /// </summary>
        /// <param name="transport">The GOSMessageTransport instance informing the delegate of this event.</param>
        /// <param name="message">The message content.</param>
        void MessageTransportDidReceiveMessage(IGOSMessageTransport transport, string message);
    }
}
