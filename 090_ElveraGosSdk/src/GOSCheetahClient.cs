/*
 * Sends the Cheetah start request under the "applet.cheetah.start" action. The reply comes back as
 * a Task that completes with the success value or faults with the failure exception.
 */
namespace Elvera.Gos.Sdk
{
    using System.Threading.Tasks;

    public sealed class GOSCheetahClient : GOSComponentClient, IGOSCheetah
    {
        public GOSCheetahClient(IGOSMessageHandler messageHandler)
            : base(messageHandler)
        {
        }

        public Task<GOSNothing> Start(GOSCheetahTypes.CheetahStartInfo request)
        {
            var source = new TaskCompletionSource<GOSNothing>();
            SendMessage<GOSCheetahTypes.CheetahStartInfo, GOSNothing>("applet.cheetah.start", request, (result) =>
            {
                if (result.IsSuccess)
                {
                    source.SetResult(result.SuccessValue);
                }
                else
                {
                    // Faulting the source with this exception makes an await on the returned task
                    // throw that same exception.
                    source.SetException(result.FailureValue);
                }
            });

            return source.Task;
        }
    }
}
