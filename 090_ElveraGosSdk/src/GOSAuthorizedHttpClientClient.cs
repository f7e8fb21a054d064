/*
 * Carries Request and Response values over the message channel under the host authorizedHttpClient
 * sendRequest action. The client posts a Request and resolves its Task from the callback reply.
 * The service routes the same action, or its short name, to the wrapped IGOSAuthorizedHttpClient
 * and returns the Response or a failure through the completion handler.
 */
using System;
using System.Text.Json;
using System.Threading.Tasks;
using Elvera.Gos.Sdk;
using static Elvera.Gos.Sdk.GOSAuthorizedHttpClientTypes;

namespace Elvera.Gos.Sdk
{
    public sealed class GOSAuthorizedHttpClientClient : GOSComponentClient, IGOSAuthorizedHttpClient
    {
        public GOSAuthorizedHttpClientClient(IGOSMessageHandler messageHandler) : base(messageHandler) { }

        public Task<Response> SendRequest(Request request)
        {
            var tcs = new TaskCompletionSource<Response>();
            // The reply callback decides the task's fate: SuccessValue becomes the Response, and
            // FailureValue is set as the task's exception.
            SendMessage<Request, Response>("host.authorizedHttpClient.sendRequest", request, result => {
                if(result.IsSuccess) tcs.SetResult(result.SuccessValue);
                else tcs.SetException(result.FailureValue);
            });
            return tcs.Task;
        }
    }

    public sealed class GOSAuthorizedHttpClientService : GOSComponentService<IGOSAuthorizedHttpClient>
    {
        public GOSAuthorizedHttpClientService(IGOSAuthorizedHttpClient implementation) : base(implementation) { }

        public override void SendMessage(string action, object payload, Action<GOSResult<object, Exception>> completionHandler)
        {
            switch (action)
            {
                case "sendRequest":
                case "host.authorizedHttpClient.sendRequest":
                {
                    DispatchMessage<Request, Response>((implementation) =>
                    {
                        return (request, completion) =>
                        {
                            var task = implementation.SendRequest(request);
                            // There are three continuations, one for each final task state, so the
                            // completion handler runs once whether the task completed, faulted or
                            // was cancelled.
                            task.ContinueWith(t => { completion(GOSResult<Response, Exception>.Success(t.Result)); }, TaskContinuationOptions.OnlyOnRanToCompletion);
                            // The failure carries t.Exception itself, an AggregateException, so
                            // the underlying errors sit in its InnerExceptions.
                            task.ContinueWith(t => { completion(GOSResult<Response, Exception>.Failure(t.Exception)); }, TaskContinuationOptions.OnlyOnFaulted);
                            // A cancelled task has no exception of its own, so a new
                            // TaskCanceledException that refers to the task is reported.
                            task.ContinueWith(t => { completion(GOSResult<Response, Exception>.Failure(new TaskCanceledException(t))); }, TaskContinuationOptions.OnlyOnCanceled);
                        };
                    }, payload, completionHandler);
                    break;
                    
                }
                default:
                    UnknownMessage(action, payload, completionHandler);
                    break;
            }
        }
    }
}
