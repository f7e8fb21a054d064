using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Elvera.Gos.Sdk;
using Elvera.Desktop.WebView.Move.Transport.RPC;

namespace Elvera.Desktop.WebView.Move.Broker
{
    /// <summary>
    /// Class provides to route messages to the correct services.
    /// Another one single responsibility is to handle messages from the services
    /// and pass in the opposite direction to the applets runtime.
    /// </summary>
    public class GOSObjectBroker : IDisposable
    {
        /// <summary>
        /// Rpc transport for the messages handling.
        /// Rpc transport used to pass message on the applet's runtime from the native context.
        /// </summary>
        private readonly IGOSRPCTransport _transport;
        
        /// <summary>
        /// List of listeners which were registered in services.
        /// </summary>
        /// <remarks>The list contains service names.</remarks>
        private readonly Dictionary<string, List<IGOSMessageHandler>> _listeners = new();

        /// <summary>
        /// List of handlers to decode message from target services.
        /// The list contains service names.
        /// </summary>
        private Dictionary<string, IGOSMessageHandler> TargetToHandlerDictionary { get; set; } = new();
        /// <summary>
        /// Constructor for the object broker.
        /// </summary>
        /// <param name="transport">RPC transport.</param>
        /// <param name="parent">
        /// Optional parameter. Used to pass the reference to the parent object broker.
        /// Needed for the local dev mode.
        /// </param>
        public GOSObjectBroker(IGOSRPCTransport transport, GOSObjectBroker parent = null)
        {
            // A parent broker is consulted only for targets not registered here, so a child can
            // shadow a parent's target but not the reverse.
            Parent = parent;
            _transport = transport;
            // Subscribes at construction, so messages can arrive before any handler is registered;
            // those fail as unknown actions unless a parent handles the target.
            Initialize();
        }

        private GOSObjectBroker Parent { get; set; }
        
        public void Dispose()
        {
            // Only unsubscribes; the transport itself is not disposed here.
            _transport.MessageReceived -= OnMessageReceived;
        }

        /// <summary>
        /// Registers the target-handler pair in the object broker. This allows the object broker to handle messages
        /// for specific targets of the handler.
        /// </summary>
        /// <param name="target">The target name to which the handler is registered.</param>
        /// <param name="messageHandler">The message handler to manage messages and interactions with the target.</param>
        /// <returns>An instance of IDisposable that can be used to unregister the target-handler pair from the object broker when it is no longer needed.</returns>
        public IDisposable RegisterHandlerForTarget(string target, IGOSMessageHandler messageHandler)
        {
            // Dictionary.Add throws ArgumentException if the target is already registered in this
            // broker, so each target has one handler per broker.
            TargetToHandlerDictionary.Add(target, messageHandler);
            // Removing by key drops whatever handler holds the target at disposal time.
            return GOSDisposable.Create(() => TargetToHandlerDictionary.Remove(target));
        }
        
        /// <summary>
        /// Retrieves the message handler associated with the specified target.
        /// </summary>
        /// <param name="target">The unique identifier for the message handler.</param>
        /// <returns>The message handler associated with the specified target, or null if no handler is found.</returns>
        public IGOSMessageHandler GetHandlerForTarget(string target)
        {
            if (TargetToHandlerDictionary.TryGetValue(target, out var handler))
            {
                return handler;
            }

            return Parent?.GetHandlerForTarget(target);
        }
        
        public void SendMessageFromWebViewToNet(string action, object payload, Action<GOSResult<object, Exception>> completionHandler)
        {
            // The target is the action without its last segment: "host.sqlite.connect" gives
            // "host.sqlite"; an action without a dot gives an empty target.
            var target = string.Join(".",action.Split('.').SkipLast(1));
            
            IGOSMessageHandler handler = GetHandlerForTarget(target);
            if (handler is not null)
            {
                handler.SendMessage(action, payload, completionHandler);
            }
            else
            {
                // Unknown targets still get a reply, delivered on a pool thread rather than
                // inline.
                Task.Run(() => completionHandler(GOSResult<object, Exception>.Failure(new Exception("❌ Unknown action " + action))));
            }
        }
        
        /// <summary>
        /// Duplicates are not checked, so a handler added twice receives each broadcast twice.
        /// Listeners are never removed.
        /// </summary>
        public void RegisterListener(string target, IGOSMessageHandler messageHandler)
        {
            if (!_listeners.ContainsKey(target))
            {
                _listeners[target] = new();
            }
            _listeners[target].Add(messageHandler);
        }
        
        public void BroadcastMessage(string action, object payload, Action<GOSResult<object, Exception>> completionHandler)
        {
            var target = string.Join(".", action.Split('.').SkipLast(1));

            var pendingMessages = 0;

            var anyResult = GOSResult<object, Exception>.Failure(new Exception("No handlers found"));
            
            if (_listeners.ContainsKey(target) && _listeners[target].Count > 0)
            {
                // The counter is set before any send, so a handler replying synchronously cannot
                // bring it to zero early.
                pendingMessages = _listeners[target].Count;
                foreach (var handler in _listeners[target])
                {
                    handler.SendMessage(action, payload, result =>
                    {
                        // The reported result is whichever reply arrives last, and
                        // completionHandler runs once, on that reply's thread.
                        anyResult = result;
                        
                        if (Interlocked.Decrement(ref pendingMessages) == 0)
                            completionHandler(anyResult);
                    });
                }
            }
            else
            {
                // With no listeners the caller gets the "No handlers found" failure on a pool
                // thread.
                Task.Run(() => completionHandler(anyResult));
            }
        }
        
        /// <summary>
        /// Initializes the GOSObjectBroker by subscribing to the RPC transport's MessageReceived event.
        /// This allows the broker to receive and process messages from the RPC transport.
        /// </summary>
        private void Initialize()
        {
            _transport.MessageReceived += OnMessageReceived;
        }
        
        /// <summary>
        /// Handles the event triggered when a message is received from the RPC transport. Processes the received
        /// message and interacts with the message handling subscriber.
        /// </summary>
        /// <param name="sender">The object that triggered the event.</param>
        /// <param name="args">Provides data for a message reception event, including the sender, message action, payload, and sender identifier.</param>
        private void OnMessageReceived(object sender, GOSRPCMessageReceivedEventArgs args)
        {
            SendMessageFromWebViewToNet(args.Action, args.Payload, args.CompletionHandler);
        }
    }
}
