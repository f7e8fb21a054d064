/*
 * Forwards a web view's action-and-payload messages to an object broker that is held only weakly,
 * so this handler never keeps the broker alive. Once the broker has been collected, each send
 * fails asynchronously through the completion handler instead.
 */
using System;
using System.Threading.Tasks;
using Elvera.Desktop.WebView.Move.Broker;

namespace Elvera.Gos.Sdk
{
    /// <summary>
    /// <code>GOSObjectBrokerMessageHandler</code> is wrapper around <c>GOSObjectBroker</c> and
    /// is responsible for responding on messages from GOSObjectBroker.
    /// </summary>
    public class GOSObjectBrokerMessageHandler: IGOSMessageHandler
    {
        private WeakReference<GOSObjectBroker> ObjectBroker { get; set; }

        public GOSObjectBrokerMessageHandler(GOSObjectBroker objectBroker)
        {
            ObjectBroker = new WeakReference<GOSObjectBroker>(objectBroker);
        }

        public void SendMessage(string action, object payload, Action<GOSResult<object, Exception>> completionHandler)
        {
            if (ObjectBroker.TryGetTarget(out var broker))
            {
                broker.SendMessageFromWebViewToNet(action, payload, completionHandler);
            } else
            {
                // The failure is reported from a thread-pool task rather than inline, so the
                // caller's stack never runs the completion handler directly.
                Task.Run(() =>
                {
                    completionHandler(GOSResult<object, Exception>.Failure(new Exception("❌ Object broker deallocated")));
                });
            }
        }
    }
}
