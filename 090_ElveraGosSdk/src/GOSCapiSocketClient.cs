/*
 * Carries five host socket operations over the message channel: sending an outgoing message, two
 * ways of subscribing to messages, and converting text between sanitized and unsanitized forms.
 * GOSCapiSocketClient turns each call into a message under a qualified host.capiSocket action name
 * and returns a Task resolved by the reply callback. GOSCapiSocketService matches the short or
 * qualified name, calls the same-named method on the wrapped IGOSCapiSocket, and reports success
 * or fault through the completion handler. Each client action string is matched by exactly one
 * service case, so changing a string on one side alone leaves that operation unroutable.
 */
using System;
using System.Text.Json;
using System.Threading.Tasks;
using Elvera.Gos.Sdk;
using static Elvera.Gos.Sdk.GOSCapiSocketTypes;
#pragma warning disable 618

namespace Elvera.Gos.Sdk
{
    public sealed class GOSCapiSocketClient : GOSComponentClient, IGOSCapiSocket
    {
        public GOSCapiSocketClient(IGOSMessageHandler messageHandler) : base(messageHandler) { }

        /// <summary>
        /// This public SendMessage shares its name with the inherited helper. The call below names
        /// both type arguments and passes three arguments, so it resolves to the base generic
        /// method and does not call itself.
        /// </summary>
        public Task<SendMessageResponse> SendMessage(OutgoingMessageWrapper request)
        {
            var tcs = new TaskCompletionSource<SendMessageResponse>();
            // This is the same bridge used by every method here: the reply callback completes or
            // faults the TaskCompletionSource, and its Task is returned before any reply arrives.
            SendMessage<OutgoingMessageWrapper, SendMessageResponse>("host.capiSocket.sendMessage", request, result => {
                if(result.IsSuccess) tcs.SetResult(result.SuccessValue);
                else tcs.SetException(result.FailureValue);
            });
            return tcs.Task;
        }
        /// <summary>
        /// This is kept alongside its replacement SubscribeToMessages. Each uses its own action
        /// name, and the service still routes both.
        /// </summary>
        [Obsolete("this method has been replaced by subscribeToMessages")]
        public Task<GOSNothing> SubscribeToMessage(SubscribeToMessageRequest request)
        {
            var tcs = new TaskCompletionSource<GOSNothing>();
            SendMessage<SubscribeToMessageRequest, GOSNothing>("host.capiSocket.subscribeToMessage", request, result => {
                if(result.IsSuccess) tcs.SetResult(result.SuccessValue);
                else tcs.SetException(result.FailureValue);
            });
            return tcs.Task;
        }
        public Task<GOSNothing> SubscribeToMessages(SubscribeToMessagesRequest request)
        {
            var tcs = new TaskCompletionSource<GOSNothing>();
            // The plural form has its own request type and action name, and the reply carries only
            // GOSNothing.
            SendMessage<SubscribeToMessagesRequest, GOSNothing>("host.capiSocket.subscribeToMessages", request, result => {
                if(result.IsSuccess) tcs.SetResult(result.SuccessValue);
                else tcs.SetException(result.FailureValue);
            });
            return tcs.Task;
        }
        /// <summary>
        /// UnsanitizeText and SanitizeText mirror each other's types: each takes the other's result
        /// type as its request.
        /// </summary>
        public Task<UnsanitizedText> UnsanitizeText(SanitizedText request)
        {
            var tcs = new TaskCompletionSource<UnsanitizedText>();
            SendMessage<SanitizedText, UnsanitizedText>("host.capiSocket.unsanitizeText", request, result => {
                if(result.IsSuccess) tcs.SetResult(result.SuccessValue);
                else tcs.SetException(result.FailureValue);
            });
            return tcs.Task;
        }
        public Task<SanitizedText> SanitizeText(UnsanitizedText request)
        {
            var tcs = new TaskCompletionSource<SanitizedText>();
            SendMessage<UnsanitizedText, SanitizedText>("host.capiSocket.sanitizeText", request, result => {
                if(result.IsSuccess) tcs.SetResult(result.SuccessValue);
                else tcs.SetException(result.FailureValue);
            });
            return tcs.Task;
        }
    }

    public sealed class GOSCapiSocketService : GOSComponentService<IGOSCapiSocket>
    {
        public GOSCapiSocketService(IGOSCapiSocket implementation) : base(implementation) { }

        /// <summary>
        /// Each case lists both the short name and the qualified name the client sends, so either
        /// spelling reaches the implementation.
        /// </summary>
        public override void SendMessage(string action, object payload, Action<GOSResult<object, Exception>> completionHandler)
        {
            switch (action)
            {
                case "sendMessage":
                case "host.capiSocket.sendMessage":
                {
                    // The lambda maps the wrapped implementation to the handler that
                    // DispatchMessage invokes with the typed request and completion callback.
                    DispatchMessage<OutgoingMessageWrapper, SendMessageResponse>((implementation) =>
                    {
                        return (request, completion) =>
                        {
                            var task = implementation.SendMessage(request);
                            // Only success and fault get continuations here. The fault reports
                            // t.Exception, the AggregateException around the task's errors.
                            task.ContinueWith(t => { completion(GOSResult<SendMessageResponse, Exception>.Success(t.Result)); }, TaskContinuationOptions.OnlyOnRanToCompletion);
                            task.ContinueWith(t => { completion(GOSResult<SendMessageResponse, Exception>.Failure(t.Exception)); }, TaskContinuationOptions.OnlyOnFaulted);
                        };
                    }, payload, completionHandler);
                    break;
                    
                }
                case "subscribeToMessage":
                case "host.capiSocket.subscribeToMessage":
                {
                    DispatchMessage<SubscribeToMessageRequest, GOSNothing>((implementation) =>
                    {
                        return (request, completion) =>
                        {
                            // The Obsolete single-message subscription is still forwarded, so
                            // senders of the older action keep reaching the implementation.
                            var task = implementation.SubscribeToMessage(request);
                            task.ContinueWith(t => { completion(GOSResult<GOSNothing, Exception>.Success(t.Result)); }, TaskContinuationOptions.OnlyOnRanToCompletion);
                            task.ContinueWith(t => { completion(GOSResult<GOSNothing, Exception>.Failure(t.Exception)); }, TaskContinuationOptions.OnlyOnFaulted);
                        };
                    }, payload, completionHandler);
                    break;
                    
                }
                case "subscribeToMessages":
                case "host.capiSocket.subscribeToMessages":
                {
                    DispatchMessage<SubscribeToMessagesRequest, GOSNothing>((implementation) =>
                    {
                        return (request, completion) =>
                        {
                            // This follows the same pattern as the other cases, with
                            // SubscribeToMessagesRequest decoding to a GOSNothing reply.
                            var task = implementation.SubscribeToMessages(request);
                            task.ContinueWith(t => { completion(GOSResult<GOSNothing, Exception>.Success(t.Result)); }, TaskContinuationOptions.OnlyOnRanToCompletion);
                            task.ContinueWith(t => { completion(GOSResult<GOSNothing, Exception>.Failure(t.Exception)); }, TaskContinuationOptions.OnlyOnFaulted);
                        };
                    }, payload, completionHandler);
                    break;
                    
                }
                case "unsanitizeText":
                case "host.capiSocket.unsanitizeText":
                {
                    DispatchMessage<SanitizedText, UnsanitizedText>((implementation) =>
                    {
                        return (request, completion) =>
                        {
                            var task = implementation.UnsanitizeText(request);
                            task.ContinueWith(t => { completion(GOSResult<UnsanitizedText, Exception>.Success(t.Result)); }, TaskContinuationOptions.OnlyOnRanToCompletion);
                            task.ContinueWith(t => { completion(GOSResult<UnsanitizedText, Exception>.Failure(t.Exception)); }, TaskContinuationOptions.OnlyOnFaulted);
                        };
                    }, payload, completionHandler);
                    break;
                    
                }
                case "sanitizeText":
                case "host.capiSocket.sanitizeText":
                {
                    DispatchMessage<UnsanitizedText, SanitizedText>((implementation) =>
                    {
                        return (request, completion) =>
                        {
                            var task = implementation.SanitizeText(request);
                            // On success the SanitizedText that the implementation returned goes
                            // back as the reply value.
                            task.ContinueWith(t => { completion(GOSResult<SanitizedText, Exception>.Success(t.Result)); }, TaskContinuationOptions.OnlyOnRanToCompletion);
                            task.ContinueWith(t => { completion(GOSResult<SanitizedText, Exception>.Failure(t.Exception)); }, TaskContinuationOptions.OnlyOnFaulted);
                        };
                    }, payload, completionHandler);
                    break;
                    
                }
                default:
                    // Any action not matched above is passed unchanged to UnknownMessage, with its
                    // payload and completion handler.
                    UnknownMessage(action, payload, completionHandler);
                    break;
            }
        }
    }
}
