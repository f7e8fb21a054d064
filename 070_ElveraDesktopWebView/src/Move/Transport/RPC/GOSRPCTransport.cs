/*
 * Runs request-and-response RPC over a message transport. SendMessage numbers each request, stores
 * its completion handler under that id with a deadline one second ahead, and sends the formatted
 * request. A matching response, a failed send or the timeout sweep each remove the id before
 * completing the handler, so whichever comes first wins and the others find nothing. Incoming
 * requests are raised as MessageReceived, with a handler that sends the result back under the same
 * id and action.
 */
using System;
using System.Collections.Concurrent;
using System.Text.Json;
using System.Timers;
using Elvera.Gos.Sdk;
using Elvera.Desktop.WebView.Move.Abstractions;
using Elvera.Desktop.WebView.Move.Transport.Message;

namespace Elvera.Desktop.WebView.Move.Transport.RPC
{
    public class GOSRPCTransport: IDisposable, IGOSRPCTransport
    {
        /// <summary>
        /// With the 500 ms sweep, an unanswered request fails roughly one to one and a half seconds
        /// after it is sent.
        /// </summary>
        private const int TimeoutSeconds = 1;

        public GOSRPCTransport(IGOSEnvironment environment, IGOSSecureMessageTransport messageTransport)
        {
            Environment = environment;
            Logger = Environment.MakeLogger("GOSRPCTransport");
            MessageTransport = messageTransport;

            _messageTimeoutTimer.Elapsed += CheckForTimedOutMessages;
            _messageTimeoutTimer.Start();
            MessageTransport.MessageReceived += OnMessageTransportDidReceiveMessage;
        }

        public void SendMessage(string action, object payload, Action<GOSResult<object, Exception>> completionHandler)
        {
            // Ids run "1", "2", and so on, per instance.
            _lastId++;
            var id = _lastId.ToString();
            var contextToDelete = new MessageContext(
                completionHandler,
                id,
                DateTime.UtcNow.AddSeconds(TimeoutSeconds));
            _messageContextsWaitingForResponse[id] = contextToDelete;
            // Every context gets the same timeout, so the queue stays in deadline order for the
            // sweep.
            _messageContextTimeoutQueue.Enqueue(contextToDelete);
            MessageTransport.SendMessage(
                new GOSRequest(id, action, payload).Format(),
                (GOSResult<object, Exception> result) =>
                {
                    
                    // A successful send completes nothing here. The handler waits for the response
                    // or the timeout.
                    if (result.IsFailure && _messageContextsWaitingForResponse.TryGetValue(id, out var context))
                    {
                        _messageContextsWaitingForResponse.TryRemove(id, out _);
                        context.CompletionHandler(GOSResult<object, Exception>.Failure(result.FailureValue!));
                    }
                    
                });
        }

        public void OnMessageTransportDidReceiveMessage(IGOSSecureMessageTransport transport, string message)
        {
            GOSRPCMessage? rpcMessage = null;
            try
            {
                rpcMessage = GOSRPCMessage.Parse(message);
            }
            catch (Exception exception) when (exception is JsonException || exception is InvalidOperationException)
            {
                // Text that is no JSON object is left to the malformed-message branch below.
            }

            if (rpcMessage is GOSRequest request)
            {
                // Handle `request` message
                Action<GOSResult<object, Exception>> wrappedCompletionHandler = (GOSResult<object, Exception> outerResult) =>
                {
                    // The response reuses the request's id and action so the other side can match
                    // it to its pending call.
                    MessageTransport.SendMessage(
                        new GOSResponse(request.Id, request.Action, outerResult).Format(),
                        (GOSResult<object, Exception> result) =>
                        {
                            if (result.IsFailure) {
                                // A failed response send is only logged, because the request
                                // handler has already produced its result.
                                Logger.Warn("❌ Failed to send response message: " + result.FailureValue!.Message);
                            }
                        });
                };
                // Each call of the wrapped handler sends one response message, so calling it twice
                // sends two.
                MessageReceived?.Invoke(this, new GOSRPCMessageReceivedEventArgs(request.Action, request.Payload, wrappedCompletionHandler));
                return;
            }
            else if (rpcMessage is GOSResponse response)
            {
                // Handle `response` message
                // The id is removed before the handler runs, so a later duplicate reply or the
                // timeout sweep finds nothing to complete.
                if (_messageContextsWaitingForResponse.TryRemove(response.Id, out var context))
                {
                    context.CompletionHandler(response.Payload);
                    return;
                }
                // A response whose id is no longer pending, such as one arriving after its
                // timeout, ends up here.
                Logger.Warn($@"❌ ❌ Unexpected response message received: `{response.Action}`");
                return;
            } else {
                // Not a valid message... ignore...
                Logger.Warn("❌ Malformed message received");
                return;
            }
        }

        // Dispose

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        void Dispose(bool disposing)
        {
            // After this, neither the sweep nor incoming responses complete any handlers still
            // pending.
            if (disposing) {
                _messageTimeoutTimer.Elapsed -= CheckForTimedOutMessages;
                _messageTimeoutTimer.Stop();
                _messageTimeoutTimer.Dispose();
                MessageTransport.MessageReceived -= OnMessageTransportDidReceiveMessage;
            }
        }

        public event EventHandler<GOSRPCMessageReceivedEventArgs>? MessageReceived;

        private IGOSEnvironment Environment { get; }
        private IGOSLogger Logger { get; }
        private IGOSSecureMessageTransport MessageTransport { get; }

        /// <summary>
        /// A pending call: the handler to complete, its id, and the UTC time after which the sweep
        /// fails it.
        /// </summary>
        readonly struct MessageContext
        {
            public MessageContext(
                Action<GOSResult<object, Exception>> completionHandler,
                string id,
                DateTime deleteAfterTime)
            {
                CompletionHandler = completionHandler;
                Id = id;
                DeleteAfterTime = deleteAfterTime;
            }

            public Action<GOSResult<object, Exception>> CompletionHandler { get; }
            public string Id { get; }
            public DateTime DeleteAfterTime { get; }
        }

        private int _lastId;
        private readonly ConcurrentDictionary<string, MessageContext> _messageContextsWaitingForResponse = new ConcurrentDictionary<string, MessageContext>();
        private readonly ConcurrentQueue<MessageContext> _messageContextTimeoutQueue = new ConcurrentQueue<MessageContext>();
        /// <summary>
        /// System.Timers.Timer raises Elapsed on thread-pool threads, so timeout failures reach
        /// completion handlers there.
        /// </summary>
        private readonly Timer _messageTimeoutTimer = new Timer(500);
        
        private void CheckForTimedOutMessages(object? sender, ElapsedEventArgs e)
        {
            // Only the head of the queue is checked. Since deadlines are in order, the loop stops
            // at the first one not yet due.
            while (_messageContextTimeoutQueue.TryPeek(out var contextToDelete) && contextToDelete.DeleteAfterTime < DateTime.UtcNow)
            {
                _messageContextTimeoutQueue.TryDequeue(out contextToDelete);
                // Contexts that were already answered stay queued until due. They are then
                // dequeued and skipped, because their id is gone.
                if (_messageContextsWaitingForResponse.TryRemove(contextToDelete.Id, out contextToDelete))
                {
                    // Example: a deadline of 10.000 s swept at 10.300 s is logged as 300 ms late.
                    var ms = (long) (DateTime.UtcNow - contextToDelete.DeleteAfterTime).TotalMilliseconds;
                    Logger.Warn($"RPCTransport.CheckForTimedOutMessages: message Id {contextToDelete.Id} response from webview is late by ms: {ms}");
                    contextToDelete.CompletionHandler(GOSResult<object, Exception>.Failure(new Exception("❌ RPCTransport.CheckForTimedOutMessages: RPC call timed out for Id: " + contextToDelete.Id)));
                }
            }
        }
    }

    /// <summary>
    /// Carries an incoming request's action and payload, plus the callback that sends its response.
    /// </summary>
    public class GOSRPCMessageReceivedEventArgs
    {
        public GOSRPCMessageReceivedEventArgs(string action, object payload, Action<GOSResult<object, Exception>> completionHandler)
        {
            Action = action;
            Payload = payload;
            CompletionHandler = completionHandler;
        }

        public string Action { get; }
        public object Payload { get; }
        public Action<GOSResult<object, Exception>> CompletionHandler { get; }
    }
}
