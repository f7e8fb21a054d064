/*
 * Matches outgoing RPC requests to their responses and turns incoming requests into events over an
 * IGOSSecureMessageTransport. SendMessage gives each call a new id and records its callback and
 * deadline both in a dictionary keyed by id and in a queue kept in send order. A pending call is
 * completed by one of three paths: a matching response from OnMessageTransportDidReceiveMessage, a
 * send failure, or the timer-driven timeout scan. Each path first takes the id out of the
 * dictionary, so a late path finds nothing to complete. Incoming requests raise MessageReceived,
 * and the handler's result is sent back as a response under the request's id.
 */
using System;
using System.Collections.Concurrent;
using System.Text.Json;
using System.Timers;

namespace Elvera.Gos.Sdk
{
    public class GOSRPCTransport : IDisposable, IGOSRPCTransport
    {
        /// <summary>
        /// One pending call. The same value is stored in the dictionary, so a response can be found
        /// by id, and in the queue, so the timeout scan can visit calls by age.
        /// </summary>
        private struct MessageContext
        {
            public Action<GOSResult<object, Exception>> CompletionHandler { get; }
            public string Id { get; }
            public DateTime DeleteAfterTime { get; }

            public MessageContext(Action<GOSResult<object, Exception>> completionHandler, string id, DateTime deleteAfterTime)
            {
                CompletionHandler = completionHandler;
                Id = id;
                DeleteAfterTime = deleteAfterTime;
            }
        }

        private readonly ConcurrentDictionary<string, MessageContext> _messageContextsWaitingForResponse = new ConcurrentDictionary<string, MessageContext>();
        /// <summary>
        /// Every call gets the same timeout and is enqueued at send time, so the head holds the
        /// earliest deadline. Entries for calls that already completed stay here until they reach
        /// the head and are dropped.
        /// </summary>
        private readonly ConcurrentQueue<MessageContext> _messageContextTimeoutQueue = new ConcurrentQueue<MessageContext>();
        private readonly Timer _messageTimeoutTimer = new Timer(500);
        private int _lastId = 0;
        /// <summary>
        /// Example: a call sent at 10:00:00.000 gets the deadline 10:00:01.000. With 500 ms ticks,
        /// the scan that fails it runs somewhere between 10:00:01.000 and about 10:00:01.500.
        /// </summary>
        private const int TimeoutSeconds = 1;

        public event EventHandler<GOSRPCMessageReceivedEventArgs> MessageReceived;

        private IGOSEnvironment Environment { get; }
        private IGOSLogger Logger { get; }
        private IGOSSecureMessageTransport MessageTransport { get; }

        public GOSRPCTransport(IGOSEnvironment environment, IGOSSecureMessageTransport messageTransport)
        {
            Environment = environment;
            Logger = Environment.MakeLogger(nameof(GOSRPCTransport));
            MessageTransport = messageTransport;

            _messageTimeoutTimer.Elapsed += CheckForTimedOutMessages;
            _messageTimeoutTimer.Start();
            MessageTransport.MessageReceived += OnMessageTransportDidReceiveMessage;
        }

        /// <summary>
        /// Runs on each timer tick. It pops entries only while the head is overdue and stops at the
        /// first one that is not, so newer calls are never examined early.
        /// </summary>
        private void CheckForTimedOutMessages(object sender, ElapsedEventArgs e)
        {
            while (true)
            {
                if (_messageContextTimeoutQueue.TryPeek(out var messageContext) && messageContext.DeleteAfterTime < DateTime.UtcNow)
                {
                    _messageContextTimeoutQueue.TryDequeue(out messageContext);
                    // This fails when a response or send failure already took the id. The dequeued
                    // entry is then discarded without calling anything.
                    if (_messageContextsWaitingForResponse.TryRemove(messageContext.Id, out messageContext))
                    {
                        // Example: a deadline of 10:00:01.000 checked at 10:00:01.320 gives
                        // lateByMs = 320.
                        var lateByMs = (long)(DateTime.UtcNow - messageContext.DeleteAfterTime).TotalMilliseconds;
                        Logger.Warn($"RPCTransport.CheckForTimedOutMessages: message Id {messageContext.Id} response from webview is late by ms: {lateByMs}");
                        messageContext.CompletionHandler(GOSResult<object, Exception>.Failure(new Exception($"❌ RPCTransport.CheckForTimedOutMessages: RPC call timed out for Id: {messageContext.Id}")));
                    }
                }
                else
                {
                    // no overdue items at the head of the queue, stop trying to remove any
                    break;
                }
            }
        }

        public void SendMessage(string action, object payload, Action<GOSResult<object, Exception>> completionHandler)
        {
            // Ids are the decimal text of a counter that starts at 1, so the first call uses "1".
            _lastId++;
            var id = _lastId.ToString();
            var context = new MessageContext(completionHandler, id, DateTime.UtcNow.AddSeconds(TimeoutSeconds));
            // The call is registered before anything is sent. A response or send failure that
            // arrives straight away therefore finds the entry.
            _messageContextsWaitingForResponse[id] = context;
            _messageContextTimeoutQueue.Enqueue(context);
            var request = new GOSRequest(id, action, payload);
            MessageTransport.SendMessage(
                request.Format(),
                result =>
                {
                    // This callback acts only on failure. A successful send leaves the call
                    // waiting for a response or the timeout.
                    if (result.IsFailure && _messageContextsWaitingForResponse.TryGetValue(id, out var _context))
                    {
                        _messageContextsWaitingForResponse.TryRemove(id, out _);
                        _context.CompletionHandler(GOSResult<object, Exception>.Failure(result.FailureValue));
                    }
                });
        }

        public void OnMessageTransportDidReceiveMessage(IGOSSecureMessageTransport transport, string message)
        {
            GOSRPCMessage? messageParsed = null;
            try
            {
                messageParsed = GOSRPCMessage.Parse(message);
            }
            catch (Exception exception) when (exception is JsonException || exception is InvalidOperationException)
            {
                // Text that is no JSON object is left to the malformed-message branch below.
            }
            

            // The subscriber's callback result is sent back as a GOSResponse carrying the
            // request's id and action. A failure to send it is only logged.
            if (messageParsed is GOSRequest request)
            {
                MessageReceived?.Invoke(this, new GOSRPCMessageReceivedEventArgs(request.Action, request.Payload, outerResult =>
                {
                    MessageTransport.SendMessage(
                        new GOSResponse(request.Id, request.Action, outerResult).Format(),
                        result =>
                        {
                            if (result.IsFailure)
                            {
                                Logger.Error($"❌ Failed to send response message: {result.FailureValue.Message}");
                            }
                        });
                }));
            }
            else if (messageParsed is GOSResponse response)
            {
                // An id that is unknown, or that was already completed by the timeout, is logged
                // as unexpected and otherwise ignored.
                if (_messageContextsWaitingForResponse.TryRemove(response.Id, out var context))
                {
                    context.CompletionHandler(response.Payload);
                }
                else
                {
                    Logger.Error($"❌ ❌ Unexpected response message received: `{response.Action}`");
                }
            }
            else
            {
                Logger.Error($"❌ Malformed message received");
            }
        }

        /// <summary>
        /// Only the disposing path does work. Afterwards no timeouts fire and incoming messages are
        /// no longer handled, and calls still pending are not completed.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                _messageTimeoutTimer.Elapsed -= CheckForTimedOutMessages;
                _messageTimeoutTimer.Stop();
                _messageTimeoutTimer.Dispose();
                MessageTransport.MessageReceived -= OnMessageTransportDidReceiveMessage;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}
