/*
 * Carries the two alert notifications, a changed alert collection and a changed selected alert, in
 * both directions over the message channel. GOSAlertsEventsClient turns each call into a message
 * under a qualified action name and exposes the reply callback as a Task through a
 * TaskCompletionSource. GOSAlertsEventsService takes an action name in short or qualified form,
 * calls the matching method of the wrapped IGOSAlertsEvents, and passes that task's outcome back
 * through the completion handler. Any unmatched name goes to UnknownMessage.
 */
using System;
using System.Text.Json;
using System.Threading.Tasks;
using Elvera.Gos.Sdk;
using static Elvera.Gos.Sdk.GOSAlertsEventsTypes;

namespace Elvera.Gos.Sdk
{
    public sealed class GOSAlertsEventsClient : GOSComponentClient, IGOSAlertsEvents
    {
        public GOSAlertsEventsClient(IGOSMessageHandler messageHandler) : base(messageHandler) { }

        public Task<GOSNothing> AlertCollectionChanged(AlertCollectionChangedRequest request)
        {
            // The task is returned at once but finishes only when the reply callback runs: success
            // sets the result, and failure makes awaiting callers throw the carried exception.
            var tcs = new TaskCompletionSource<GOSNothing>();
            SendMessage<AlertCollectionChangedRequest, GOSNothing>("applet.alerts.alertCollectionChanged", request, result => {
                if(result.IsSuccess) tcs.SetResult(result.SuccessValue);
                else tcs.SetException(result.FailureValue);
            });
            return tcs.Task;
        }
        public Task<GOSNothing> SelectedAlertChanged(SelectedAlertChangedRequest request)
        {
            var tcs = new TaskCompletionSource<GOSNothing>();
            SendMessage<SelectedAlertChangedRequest, GOSNothing>("applet.alerts.selectedAlertChanged", request, result => {
                if(result.IsSuccess) tcs.SetResult(result.SuccessValue);
                else tcs.SetException(result.FailureValue);
            });
            return tcs.Task;
        }
    }

    public sealed class GOSAlertsEventsService : GOSComponentService<IGOSAlertsEvents>
    {
        public GOSAlertsEventsService(IGOSAlertsEvents implementation) : base(implementation) { }

        /// <summary>
        /// The short name and the qualified name that the client sends select the same case, so
        /// either spelling reaches the implementation.
        /// </summary>
        public override void SendMessage(string action, object payload, Action<GOSResult<object, Exception>> completionHandler)
        {
            switch (action)
            {
                case "alertCollectionChanged":
                case "applet.alerts.alertCollectionChanged":
                {
                    // The lambda receives the wrapped implementation and returns the handler that
                    // DispatchMessage invokes with a request and a typed completion callback.
                    DispatchMessage<AlertCollectionChangedRequest, GOSNothing>((implementation) =>
                    {
                        return (request, completion) =>
                        {
                            var task = implementation.AlertCollectionChanged(request);
                            // The two continuations have complementary options, so exactly one
                            // runs per task: this one on success, where reading t.Result cannot
                            // block because the task has already finished.
                            task.ContinueWith(t => { completion(GOSResult<GOSNothing, Exception>.Success(t.Result)); }, TaskContinuationOptions.OnlyOnRanToCompletion);
                            // t.Exception is the AggregateException wrapping the inner errors. A
                            // cancelled task has none, so it is reported as a TaskCanceledException.
                            task.ContinueWith(t => { completion(GOSResult<GOSNothing, Exception>.Failure((Exception)t.Exception ?? new TaskCanceledException(t))); }, TaskContinuationOptions.NotOnRanToCompletion);
                        };
                    }, payload, completionHandler);
                    break;
                    
                }
                case "selectedAlertChanged":
                case "applet.alerts.selectedAlertChanged":
                {
                    DispatchMessage<SelectedAlertChangedRequest, GOSNothing>((implementation) =>
                    {
                        return (request, completion) =>
                        {
                            var task = implementation.SelectedAlertChanged(request);
                            // Same pairing as above, so completed, faulted and cancelled tasks
                            // each report exactly once.
                            task.ContinueWith(t => { completion(GOSResult<GOSNothing, Exception>.Success(t.Result)); }, TaskContinuationOptions.OnlyOnRanToCompletion);
                            task.ContinueWith(t => { completion(GOSResult<GOSNothing, Exception>.Failure((Exception)t.Exception ?? new TaskCanceledException(t))); }, TaskContinuationOptions.NotOnRanToCompletion);
                        };
                    }, payload, completionHandler);
                    break;
                    
                }
                default:
                    // An unrecognised action is handed on unchanged, with its original payload and
                    // completion handler.
                    UnknownMessage(action, payload, completionHandler);
                    break;
            }
        }
    }
}
