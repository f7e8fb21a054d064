/*
 * Exposes the SDUI subscription calls in two directions. GOSSDUIClient implements IGOSSDUI by
 * sending each call as a named protocol message and turning the callback result into a Task.
 * GOSSDUIService receives those messages and forwards them to a local IGOSSDUI implementation,
 * reporting the task outcome back as a GOSResult. The client sends the "host.sdui."-prefixed
 * action names, and the service accepts both those and the bare names.
 */
using System;
using System.Threading.Tasks;

using static Elvera.Gos.Sdk.GOSSDUITypes;
using static Elvera.Gos.Sdk.GOSSDUIEventsTypes;

namespace Elvera.Gos.Sdk
{

    /// <summary>
    /// Callers use this type as an ordinary IGOSSDUI. Each interface method is carried out remotely
    /// through the message handler passed to the constructor.
    /// </summary>
    public sealed class GOSSDUIClient : GOSComponentClient, IGOSSDUI
    {
        public GOSSDUIClient(IGOSMessageHandler messageHandler) : base(messageHandler)
        {
        }

        /// <summary>
        /// Method: 'host.sdui.subscribeToItemCollection'.
        /// Registration of a component for an itemCollection.
        /// Protocol analog of <see cref="IGOSSDUI.SubscribeToItemCollection"/>.
        /// </summary>
        public Task<GOSNothing> SubscribeToItemCollection(SubscribeToItemCollectionRequest request) {
            // The TaskCompletionSource bridges the callback-based SendMessage to the Task the
            // interface requires. SetResult and SetException throw if the task is already
            // completed, so the result callback must be invoked at most once per call.
            TaskCompletionSource<GOSNothing> taskCompletionSource = new TaskCompletionSource<GOSNothing>();
            // The fully prefixed action name is sent. GOSSDUIService matches it through its
            // "host.sdui.subscribeToItemCollection" case label.
            SendMessage<SubscribeToItemCollectionRequest, GOSNothing>("host.sdui.subscribeToItemCollection", request, result => {
                if (result.IsSuccess) {
                    taskCompletionSource.SetResult(result.SuccessValue);
                } else {
                    // FailureValue becomes the faulted task's exception. Awaiting the returned
                    // task rethrows that same exception object.
                    taskCompletionSource.SetException(result.FailureValue);
                }
            });
            return taskCompletionSource.Task;
        }

        /// <summary>
        /// Method: 'host.sdui.unsubscribeToItemCollection'.
        /// Cancelling registration of my component for target.
        /// Protocol analog of <see cref="IGOSSDUI.UnsubscribeToItemCollection"/>.
        /// </summary>
        public Task<GOSNothing> UnsubscribeToItemCollection(GOSNothing request) {
            TaskCompletionSource<GOSNothing> taskCompletionSource = new TaskCompletionSource<GOSNothing>();
            // The request is GOSNothing, so the message carries no payload data identifying what
            // to unsubscribe from.
            SendMessage<GOSNothing, GOSNothing>("host.sdui.unsubscribeToItemCollection", request, result => {
                if (result.IsSuccess) {
                    taskCompletionSource.SetResult(result.SuccessValue);
                } else {
                    taskCompletionSource.SetException(result.FailureValue);
                }
            });
            return taskCompletionSource.Task;
        }

    }

    /// <summary>
    /// A component with the service role.
    /// </summary>
    public sealed class GOSSDUIService : GOSComponentService<IGOSSDUI>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GOSSDUIService"/> class.
        /// </summary>
        public GOSSDUIService(IGOSSDUI implementation) : base(implementation)
        {
        }

        /// <inheritdoc />
        public override void SendMessage(string action, object payload, Action<GOSResult<object, Exception>> completionHandler) {
            // The cases mirror the client's action names, plus the bare method names. Matching is
            // ordinal and case-sensitive, and anything else, including null, goes to default.
            switch (action) {
                case "subscribeToItemCollection":
                case "host.sdui.subscribeToItemCollection":
                    DispatchMessage<SubscribeToItemCollectionRequest, GOSNothing>(implementation => {
                        return (request, completion) => {
                            // The task outcome is mapped exactly as in the other services. Success
                            // carries t.Result, and a fault carries the task's AggregateException.
                            var task = implementation.SubscribeToItemCollection(request);
                            task.ContinueWith(t => {
                                completion(GOSResult<GOSNothing, Exception>.Success(t.Result));
                            }, TaskContinuationOptions.OnlyOnRanToCompletion);
                            task.ContinueWith(t => {
                                completion(GOSResult<GOSNothing, Exception>.Failure(t.Exception));
                            }, TaskContinuationOptions.OnlyOnFaulted);
                        };
                    }, payload, completionHandler);
                    break;
                case "unsubscribeToItemCollection":
                case "host.sdui.unsubscribeToItemCollection":
                    DispatchMessage<GOSNothing, GOSNothing>(implementation => {
                        return (request, completion) => {
                            var task = implementation.UnsubscribeToItemCollection(request);
                            task.ContinueWith(t => {
                                completion(GOSResult<GOSNothing, Exception>.Success(t.Result));
                            }, TaskContinuationOptions.OnlyOnRanToCompletion);
                            task.ContinueWith(t => {
                                completion(GOSResult<GOSNothing, Exception>.Failure(t.Exception));
                            }, TaskContinuationOptions.OnlyOnFaulted);
                        };
                    }, payload, completionHandler);
                    break;
                default:
                    // Unmatched actions are passed unchanged to UnknownMessage, which decides the
                    // reply.
                    UnknownMessage(action, payload, completionHandler);
                    break;
            }
        }

    }

}
