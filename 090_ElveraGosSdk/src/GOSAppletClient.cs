/*
 * Sends and receives the applet lifecycle terminate request, whose request and reply both carry
 * GOSNothing. GOSAppletClient sends the qualified action and wraps the callback reply in a Task.
 * GOSAppletService accepts that action or its short form and forwards it to the wrapped
 * IGOSApplet.
 */
using System;
using System.Text.Json;
using System.Threading.Tasks;
using Elvera.Gos.Sdk;
using LanguageExt;
using static LanguageExt.Prelude;

namespace Elvera.Gos.Sdk
{
    public sealed class GOSAppletClient : GOSComponentClient, IGOSApplet
    {
        public GOSAppletClient(IGOSMessageHandler messageHandler) : base(messageHandler) { }

        public Task<GOSNothing> Terminate(GOSNothing request)
        {
            var tcs = new TaskCompletionSource<GOSNothing>();
            // A failed reply makes the returned task fault with the carried exception. A
            // successful one completes it with the GOSNothing value.
            SendMessage<GOSNothing, GOSNothing>("applet.lifecycle.terminate", request, result => {
                if(result.IsSuccess) tcs.SetResult(result.SuccessValue);
                else tcs.SetException(result.FailureValue);
            });
            return tcs.Task;
        }
    }

    public sealed class GOSAppletService : GOSComponentService<IGOSApplet>
    {
        public GOSAppletService(IGOSApplet implementation) : base(implementation) { }

        public override void SendMessage(string action, object payload, Action<GOSResult<object, Exception>> completionHandler)
        {
            switch (action)
            {
                case "terminate":
                case "applet.lifecycle.terminate":
                {
                    DispatchMessage<GOSNothing, GOSNothing>((implementation) =>
                    {
                        return (request, completion) =>
                        {
                            var task = implementation.Terminate(request);
                            // Success and fault each get one continuation. The fault passes
                            // t.Exception, the AggregateException around the task's errors, rather
                            // than the inner exception.
                            task.ContinueWith(t => { completion(GOSResult<GOSNothing, Exception>.Success(t.Result)); }, TaskContinuationOptions.OnlyOnRanToCompletion);
                            task.ContinueWith(t => { completion(GOSResult<GOSNothing, Exception>.Failure(t.Exception)); }, TaskContinuationOptions.OnlyOnFaulted);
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
