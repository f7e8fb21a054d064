/*
 * Exposes the three CAPI socket notifications as awaitable calls. Each method sends its request
 * under a fixed "applet.capiSocket.*" action through the base SendMessage. A TaskCompletionSource
 * turns the single result callback into the returned Task. That task stays pending until the
 * callback runs, then completes with the success value or faults with the failure exception.
 */
namespace Elvera.Gos.Sdk
{
    using System.Threading.Tasks;

    public sealed class GOSCapiSocketEventsClient : GOSComponentClient, IGOSCapiSocketEvents
    {
        public GOSCapiSocketEventsClient(IGOSMessageHandler messageHandler)
            : base(messageHandler)
        {
        }

        public Task<GOSNothing> MessageReceived(GOSCapiSocketEventsTypes.IncomingMessageWrapper request)
        {
            // A new source is made on each call, so concurrent calls never share completion state.
            var source = new TaskCompletionSource<GOSNothing>();
            SendMessage<GOSCapiSocketEventsTypes.IncomingMessageWrapper, GOSNothing>("applet.capiSocket.messageReceived", request, (result) =>
            {
                if (result.IsSuccess)
                {
                    source.SetResult(result.SuccessValue);
                }
                else
                {
                    // SetException throws if the source is already completed, so the callback must
                    // run at most once per call.
                    source.SetException(result.FailureValue);
                }
            });

            return source.Task;
        }

        public Task<GOSNothing> Disconnected(GOSNothing request)
        {
            var source = new TaskCompletionSource<GOSNothing>();
            // Disconnected carries no data and sends GOSNothing as its request.
            SendMessage<GOSNothing, GOSNothing>("applet.capiSocket.disconnected", request, (result) =>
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

        public Task<GOSNothing> Connected(GOSCapiSocketEventsTypes.ConnectedEvent request)
        {
            var source = new TaskCompletionSource<GOSNothing>();
            SendMessage<GOSCapiSocketEventsTypes.ConnectedEvent, GOSNothing>("applet.capiSocket.connected", request, (result) =>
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
