/*
 * Sends a SetSelectionContextRequest to the host under "host.cheetah.setSelectionContext" and
 * exposes the reply as a Task through a TaskCompletionSource.
 */
namespace Elvera.Gos.Sdk
{
    using System.Threading.Tasks;

    public sealed class GOSCheetahEventsClient : GOSComponentClient, IGOSCheetahEvents
    {
        public GOSCheetahEventsClient(IGOSMessageHandler messageHandler)
            : base(messageHandler)
        {
        }

        public Task<GOSNothing> SetSelectionContext(GOSCheetahEventsTypes.SetSelectionContextRequest request)
        {
            var source = new TaskCompletionSource<GOSNothing>();
            // The returned task completes only when this callback runs; if it is never invoked,
            // awaiters wait indefinitely.
            SendMessage<GOSCheetahEventsTypes.SetSelectionContextRequest, GOSNothing>("host.cheetah.setSelectionContext", request, (result) =>
            {
                if (result.IsSuccess)
                {
                    source.SetResult(result.SuccessValue);
                }
                else
                {
                    source.SetException(result.FailureValue);
                }
            });

            return source.Task;
        }
    }
}
