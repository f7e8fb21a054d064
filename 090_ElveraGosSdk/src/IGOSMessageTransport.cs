using System;
using System.Threading;

namespace Elvera.Gos.Sdk
{
    /// <summary>
    /// A message transport provides an abstraction between a sender and a receiver of messages.
    ///
    /// A sender must have access to the instance of <code>IGOSMessageTransport</code>, and may use the
    /// <see cref="SendMessage"/> method to pass a message to the transport. Upon receipt, the
    /// transport will call its <see cref="Delegate"/> to provide the message to the receiver.
    /// </summary>
    ///
    /// <remarks>
    /// A message transport manages a single-duplex channel. Both <code>Delegate</code> and
    /// <code>SendMessage</code> need to be thread-safe. Depending on the implementation,
    /// delegation may happen on a separate thread from the main thread. Care must be taken to
    /// ensure that <code>SendMessage</code> can be called from any thread. Thread execution
    /// information should be documented on all implementations.
    /// </remarks>
    public interface IGOSMessageTransport
    {
        /// <summary>
        /// Instances of <code>IGOSMessageTransportDelegate</code> that act as receiver of messages
        /// sent via this transport by calling to <see cref="SendMessage"/>. The object assigned
        /// to this property must retain a strong reference to this transport so that any messages may
        /// be delivered to it.
        /// </summary>
        ///
        /// <remarks>
        /// This property needs to be thread-safe, allowing setting and messages delivery on separate
        /// threads.
        /// </remarks>
        IGOSMessageTransportDelegate Delegate { get; set; }

        /// <summary>
        /// Call <code>SendMessage</code> to send messages to the existing instance of an
        /// <code>IGOSMessageTransportDelegate</code> instance set to the <code>Delegate</code> property.
        /// </summary>
        /// <param name="message">
        /// An object that is the outgoing message of any Serializable type.
        /// </param>
        void SendMessage(object message, Action<GOSResult<object, Exception>> completionHandler);
    }
}
