using System;
using System.Threading.Tasks;
using Elvera.Gos.Sdk;

namespace Elvera.Desktop.WebView.Move.Broker
{
    /// <summary>
    /// Implementation of the message handler for listening to object broker messages.
    /// </summary>
    public class GOSObjectBrokerListenerMessageHandler : IGOSMessageHandler
    {
        /// <summary>
        /// Weak reference to the object broker to acquire the reference only when
        /// the target service is registered to receive events.
        /// </summary>
        private readonly WeakReference<GOSObjectBroker> _objectBroker;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="GOSObjectBrokerListenerMessageHandler"/> class.
        /// </summary>
        /// <param name="objectBroker">Weak reference to the object broker to be manipulated with.</param>
        public GOSObjectBrokerListenerMessageHandler(GOSObjectBroker objectBroker)
        {
            // Held weakly so this handler never keeps the broker alive.
            _objectBroker = new WeakReference<GOSObjectBroker>(objectBroker);
        }

        public void SendMessage(string action, object payload, Action<GOSResult<object, Exception>> completionHandler)
        {
            // Once the broker is collected, every call fails on a pool thread instead of throwing.
            if (!_objectBroker.TryGetTarget(out GOSObjectBroker broker))
            {
                // if object was deallocated return error
                Task.Run(() => completionHandler(GOSResult<object,Exception>.Failure(new Exception("❌ Object broker deallocated"))));
                return;
            }
            
            // Fans out to all listeners of the action's target rather than to one registered
            // handler.
            broker.BroadcastMessage(action, payload, completionHandler);
        }
    }
}
