/*
 * Dispatches the Cheetah start action to an IGOSCheetah implementation and reports the Start
 * task's outcome back through the completion callback as a GOSResult. Any other action goes to
 * UnknownMessage.
 */
namespace Elvera.Gos.Sdk
{
    using System;
    using System.Threading.Tasks;

    public sealed class GOSCheetahService : GOSComponentService<IGOSCheetah>
    {
        public GOSCheetahService(IGOSCheetah implementation)
            : base(implementation)
        {
        }

        public override void SendMessage(string action, object payload, Action<GOSResult<object, Exception>> completionHandler)
        {
            switch (action)
            {
                // Matching is ordinal and case-sensitive, so "start" and "applet.cheetah.start"
                // are equivalent but "Start" is not.
                case "start":
                case "applet.cheetah.start":
                    DispatchMessage<GOSCheetahTypes.CheetahStartInfo, GOSNothing>(
                        (implementation) => (request, completion) =>
                        {
                            var messageTask = implementation.Start(request);
                            // Exactly one of the two continuations runs. In the second one, a
                            // faulted task has a non-null AggregateException. A cancelled task has
                            // a null t.Exception, so the ?? falls back to a new
                            // TaskCanceledException.
                            messageTask.ContinueWith((t) => completion(GOSResult<GOSNothing, Exception>.Success(t.Result)), TaskContinuationOptions.OnlyOnRanToCompletion);
                            // A faulted or cancelled start task is reported as a failure.
                            messageTask.ContinueWith((t) => completion(GOSResult<GOSNothing, Exception>.Failure(t.Exception ?? (Exception)new TaskCanceledException(t))), TaskContinuationOptions.NotOnRanToCompletion);
                        }, payload, completionHandler);
                    break;
                default:
                    UnknownMessage(action, payload, completionHandler);
                    break;
            }
        }
    }
}
