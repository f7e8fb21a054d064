/*
 * Sends SDUI item-collection change notifications as protocol messages, exposing the call as a
 * Task through IGOSSDUIEvents. The callback result is copied into a TaskCompletionSource, so
 * success completes the task and failure faults it.
 */
using System.Threading.Tasks;

using static Elvera.Gos.Sdk.GOSSDUIEventsTypes;

namespace Elvera.Gos.Sdk
{
    public sealed class GOSSDUIEventsClient : GOSComponentClient, IGOSSDUIEvents
    {
        public GOSSDUIEventsClient(IGOSMessageHandler messageHandler) : base(messageHandler)
        {
        }

        /// <summary>
        /// Method: 'applet.sdui.itemCollectionChanged'.
        /// Notification of sdui item collection change.
        /// Protocol analog of <see cref="IGOSSDUIEvents.ItemCollectionChanged"/>.
        /// </summary>
        public Task<GOSNothing> ItemCollectionChanged(ItemCollectionChangedRequest request) {
            TaskCompletionSource<GOSNothing> taskCompletionSource = new TaskCompletionSource<GOSNothing>();
            // The action uses the "applet.sdui." prefix, unlike the "host.sdui." actions of
            // GOSSDUIClient. The prefix is part of the exact name the receiving side must match.
            SendMessage<ItemCollectionChangedRequest, GOSNothing>("applet.sdui.itemCollectionChanged", request, result => {
                if (result.IsSuccess) {
                    taskCompletionSource.SetResult(result.SuccessValue);
                } else {
                    taskCompletionSource.SetException(result.FailureValue);
                }
            });
            return taskCompletionSource.Task;
        }

    }

}
