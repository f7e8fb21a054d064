/*
 * Lets a broker act as a listener-style handler: SendMessage broadcasts the action to that
 * broker's listeners, and the broker is held only through a weak reference, so this handler does
 * not keep it alive.
 */
using System;
using System.Threading.Tasks;
using EnumParser;

namespace Elvera.Gos.Sdk
{
    public class GOSObjectBrokerListenerMessageHandler : IGOSMessageHandler
    {
        private readonly WeakReference<GOSObjectBroker> _objectBroker;
        public GOSObjectBrokerListenerMessageHandler(GOSObjectBroker objectBroker)
        {
            _objectBroker = new WeakReference<GOSObjectBroker>(objectBroker);
        }

        public void SendMessage(
            string action, 
            object payload,
            Action<GOSResult<object, Exception>> completionHandler)
        {
            // If the broker has been collected, the failure is delivered asynchronously through
            // Task.Run.
            if (!_objectBroker.TryGetTarget(out var objectBroker))
            {
               Task.Run(() => completionHandler(GOSResult<object, Exception>.
                   Failure(new Exception("❌ Object broker deallocated"))));
               return;
            }
            
            objectBroker.BroadcastMessage(action, payload, completionHandler);
        }
    }
}
