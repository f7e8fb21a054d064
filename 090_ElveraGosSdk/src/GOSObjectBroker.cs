/*
 * Routes RPC actions to message handlers by target, which is the part of an action name before its
 * last dot. Messages arriving on the transport go through SendMessageFromWebViewToNet, which looks
 * for one handler in this broker and then up the parent chain. BroadcastMessage instead sends an
 * action to every listener registered for the target and completes once all of them have answered.
 * Dispose removes the transport subscription made in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LanguageExt;

namespace Elvera.Gos.Sdk
{
    public class GOSObjectBroker : IDisposable
    {
        private readonly IGOSRPCTransport _transport;
        /// <summary>
        /// Holds one handler per target; a registration here shadows any parent handler for the
        /// same target.
        /// </summary>
        private Dictionary<string, IGOSMessageHandler> TargetToHandlerDictionary { get; set; }
        = new Dictionary<string, IGOSMessageHandler>();

        private readonly Dictionary<string, List<IGOSMessageHandler>> _listeners =
            new Dictionary<string, List<IGOSMessageHandler>>();

        public GOSObjectBroker(
            IGOSRPCTransport transport,
            GOSObjectBroker? parent = null)
        {
            Parent = parent;
            _transport = transport;
            Initialize();
        }

        private GOSObjectBroker? Parent { get; set; }

        private void Initialize()
        {
            _transport.MessageReceived += OnMessageReceived;
        }

        public void Dispose()
        {
            _transport.MessageReceived -= OnMessageReceived;
        }

        private void OnMessageReceived(object? sender, GOSRPCMessageReceivedEventArgs args)
        {
            SendMessageFromWebViewToNet(args.Action, args.Payload, args.CompletionHandler);
        }

        public IDisposable RegisterHandlerForTarget(string target, IGOSMessageHandler messageHandler)
        {
            // Dictionary.Add throws if the target is already registered in this broker, so a
            // second registration fails rather than replacing the first.
            TargetToHandlerDictionary.Add(target, messageHandler);
            return GOSDisposable.Create(() => { TargetToHandlerDictionary.Remove(target); });
        }

        public IGOSMessageHandler? GetHandlerForTarget(string target)
        {
            if (TargetToHandlerDictionary.TryGetValue(target, out var handler))
            {
                return handler;
            }

            // Lookup climbs one parent per call until it finds a match or reaches a null parent; a
            // miss at the root returns null.
            return Parent?.GetHandlerForTarget(target);
        }

        public void SendMessageFromWebViewToNet(
            string action, 
            object payload,
            Action<GOSResult<object, Exception>> completionHandler)
        {
            // Example: host.lifecycle.visuallyReady splits into three parts, and dropping the last
            // leaves host.lifecycle; an action with no dot gives an empty target.
            var target = string.Join(".", action.Split('.').SkipLast(1));
            var handler = GetHandlerForTarget(target);
            if (handler != null)
            {
                handler.SendMessage(action, payload, completionHandler);
            }
            else
            {
                // The unknown-action failure is posted with Task.Run, so this caller is answered
                // asynchronously, as in the broadcast case with no listeners.
                Task.Run(() => completionHandler(GOSResult<object, Exception>.Failure(new Exception("❌ Unknown action " + action))));
            }
        }

        public void RegisterListener(string target, IGOSMessageHandler messageHandler)
        {
            if (!_listeners.ContainsKey(target))
            {
                _listeners[target] = new List<IGOSMessageHandler>();
            }
            _listeners[target].Add(messageHandler);
        }

        public void BroadcastMessage(
            string action, 
            object payload,
            Action<GOSResult<object, Exception>> completionHandler)
        {
            var target = string.Join(".", action.Split('.').SkipLast(1));
            var pendingMessages = 0;
            // This value reaches the caller only when no listener list exists for the target; with
            // listeners, the caller gets the result of whichever listener finishes last.
            var anyResult = GOSResult<object, Exception>.Failure(new Exception("No handlers found"));
            
            if (_listeners.ContainsKey(target))
            {
                // The list is copied so that a RegisterListener call made during the sends cannot
                // change the collection being iterated.
                var listeners = _listeners[target].ToList();
                var sync = new object();
                // The counter is set before any send is issued, so a listener that completes
                // synchronously cannot bring it to zero early.
                pendingMessages = listeners.Count;
                foreach (var messageHandler in listeners)
                {
                    messageHandler.SendMessage(action, payload, result =>
                    {
                        bool done;
                        lock (sync)
                        {
                            anyResult = result;
                            // Example: three listeners start the counter at 3; completions bring
                            // it to 2, 1 and then 0, and only the completion that arrives last
                            // calls completionHandler, passing its own result.
                            done = --pendingMessages == 0;
                        }
                        if (done)
                        {
                            completionHandler(result);
                        }
                    });
                }
            }
            else
            {
                Task.Run(() => completionHandler(anyResult));
            }
        }
    }
}
