/*
 * Exposes the host's edit-session operations on text, images, selection and document state as
 * Task-returning calls. Each method sends its typed request under a fixed "host.editSession.*"
 * action through the base SendMessage. A fresh TaskCompletionSource turns the one-shot result
 * callback into a Task. Success values pass straight through, so GetDocumentState and
 * GetCapabilities yield data from the reply while the other calls yield GOSNothing. A failure
 * result faults the task with the exception it carries.
 */
namespace Elvera.Gos.Sdk
{
    using System.Threading.Tasks;

    public sealed class GOSEditSessionClient : GOSComponentClient, IGOSEditSession
    {
        public GOSEditSessionClient(IGOSMessageHandler messageHandler)
            : base(messageHandler)
        {
        }

        public Task<GOSNothing> InsertText(GOSEditSessionTypes.InsertTextRequest request)
        {
            // The source is created without options, so continuations of the returned task can run
            // synchronously on whichever thread invokes the result callback.
            var source = new TaskCompletionSource<GOSNothing>();
            SendMessage<GOSEditSessionTypes.InsertTextRequest, GOSNothing>("host.editSession.insertText", request, (result) =>
            {
                if (result.IsSuccess)
                {
                    // SetResult and SetException throw once the task is complete, so the callback
                    // must be invoked at most once per request.
                    source.SetResult(result.SuccessValue);
                }
                else
                {
                    source.SetException(result.FailureValue);
                }
            });

            return source.Task;
        }

        public Task<GOSNothing> PasteImage(GOSEditSessionTypes.PasteImageRequest request)
        {
            var source = new TaskCompletionSource<GOSNothing>();
            SendMessage<GOSEditSessionTypes.PasteImageRequest, GOSNothing>("host.editSession.pasteImage", request, (result) =>
            {
                if (result.IsSuccess)
                {
                    source.SetResult(result.SuccessValue);
                }
                else
                {
                    // The received exception is not wrapped here, so await rethrows that same
                    // exception object.
                    source.SetException(result.FailureValue);
                }
            });

            return source.Task;
        }

        public Task<GOSNothing> CopyImage(GOSEditSessionTypes.CopyImageRequest request)
        {
            var source = new TaskCompletionSource<GOSNothing>();
            SendMessage<GOSEditSessionTypes.CopyImageRequest, GOSNothing>("host.editSession.copyImage", request, (result) =>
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

        /// <summary>
        /// Only this method and GetCapabilities return a task that yields data; the DocumentState
        /// is passed through from the reply unchanged.
        /// </summary>
        public Task<GOSEditSessionTypes.DocumentState> GetDocumentState(GOSEditSessionTypes.DocumentStateRequest request)
        {
            var source = new TaskCompletionSource<GOSEditSessionTypes.DocumentState>();
            SendMessage<GOSEditSessionTypes.DocumentStateRequest, GOSEditSessionTypes.DocumentState>("host.editSession.getDocumentState", request, (result) =>
            {
                if (result.IsSuccess)
                {
                    // The typed success value becomes the task's result; a null value completes
                    // the task with null rather than faulting it.
                    source.SetResult(result.SuccessValue);
                }
                else
                {
                    source.SetException(result.FailureValue);
                }
            });

            return source.Task;
        }

        public Task<GOSNothing> InsertAtCaret(GOSEditSessionTypes.InsertAtCaretRequest request)
        {
            var source = new TaskCompletionSource<GOSNothing>();
            SendMessage<GOSEditSessionTypes.InsertAtCaretRequest, GOSNothing>("host.editSession.insertAtCaret", request, (result) =>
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

        public Task<GOSNothing> SetSelection(GOSEditSessionTypes.SetSelectionRequest request)
        {
            var source = new TaskCompletionSource<GOSNothing>();
            // The method returns the task right after SendMessage returns. Nothing here orders
            // this call against earlier calls that are still pending, so callers that need
            // ordering must await each task.
            SendMessage<GOSEditSessionTypes.SetSelectionRequest, GOSNothing>("host.editSession.setSelection", request, (result) =>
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

        public Task<GOSNothing> ApplyDelta(GOSEditSessionTypes.ApplyDeltaRequest request)
        {
            var source = new TaskCompletionSource<GOSNothing>();
            // The request is passed through without validation here.
            SendMessage<GOSEditSessionTypes.ApplyDeltaRequest, GOSNothing>("host.editSession.applyDelta", request, (result) =>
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

        /// <summary>
        /// The request is GOSNothing, so only the action name tells the receiver what is asked. The
        /// Capabilities result comes from the reply's success value.
        /// </summary>
        public Task<GOSEditSessionTypes.Capabilities> GetCapabilities(GOSNothing request)
        {
            var source = new TaskCompletionSource<GOSEditSessionTypes.Capabilities>();
            SendMessage<GOSNothing, GOSEditSessionTypes.Capabilities>("host.editSession.getCapabilities", request, (result) =>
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

        public Task<GOSNothing> CopyText(GOSEditSessionTypes.CopyTextRequest request)
        {
            var source = new TaskCompletionSource<GOSNothing>();
            SendMessage<GOSEditSessionTypes.CopyTextRequest, GOSNothing>("host.editSession.copyText", request, (result) =>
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

        /// <summary>
        /// Like GetCapabilities, this sends GOSNothing, but its task also yields GOSNothing.
        /// Awaiting it only reports whether the reply was a success or a failure.
        /// </summary>
        public Task<GOSNothing> PartialPageModeNotificationDismissed(GOSNothing request)
        {
            var source = new TaskCompletionSource<GOSNothing>();
            SendMessage<GOSNothing, GOSNothing>("host.editSession.partialPageModeNotificationDismissed", request, (result) =>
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
