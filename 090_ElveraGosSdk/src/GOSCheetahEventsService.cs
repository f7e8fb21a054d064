/*
 * Receives Cheetah selection-context actions and forwards them to an IGOSCheetahEvents
 * implementation. The returned task's outcome is turned into a GOSResult for the completion
 * callback. Any other action goes to UnknownMessage.
 */
namespace Elvera.Gos.Sdk
{
    using System;
    using System.Threading.Tasks;

    public sealed class GOSCheetahEventsService : GOSComponentService<IGOSCheetahEvents>
    {
        public GOSCheetahEventsService(IGOSCheetahEvents implementation)
            : base(implementation)
        {
        }

        public override void SendMessage(string action, object payload, Action<GOSResult<object, Exception>> completionHandler)
        {
            switch (action)
            {
                // Accepts both the short name and the "host.cheetah."-prefixed name that the
                // client uses.
                case "setSelectionContext":
                case "host.cheetah.setSelectionContext":
                    DispatchMessage<GOSCheetahEventsTypes.SetSelectionContextRequest, GOSNothing>(
                        (implementation) => (request, completion) =>
                        {
                            var messageTask = implementation.SetSelectionContext(request);
                            // The three continuations cover the three terminal task states, so
                            // exactly one of them calls completion for each dispatched request.
                            messageTask.ContinueWith((t) => completion(GOSResult<GOSNothing, Exception>.Success(t.Result)), TaskContinuationOptions.OnlyOnRanToCompletion);
                            // Faults arrive as the task's AggregateException; cancellation
                            // is reported as a TaskCanceledException.
                            messageTask.ContinueWith((t) => completion(GOSResult<GOSNothing, Exception>.Failure(t.Exception)), TaskContinuationOptions.OnlyOnFaulted);
                            // TaskCanceledException(t) keeps a reference to the cancelled task in
                            // its Task property.
                            messageTask.ContinueWith((t) => completion(GOSResult<GOSNothing, Exception>.Failure(new TaskCanceledException(t))), TaskContinuationOptions.OnlyOnCanceled);
                        }, payload, completionHandler);
                    break;
                default:
                    UnknownMessage(action, payload, completionHandler);
                    break;
            }
        }
    }
}
