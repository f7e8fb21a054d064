/*
 * Connects typed edit-session and focus-context calls to a message channel made of an action
 * string, an untyped payload and a completion callback. Each service class matches an incoming
 * action to one method of its injected interface. It then hands DispatchMessage a lambda that runs
 * that method's task and reports success or fault through the callback. Each client class does the
 * reverse: it sends a typed request under a fully prefixed action name and turns the callback into
 * a Task. Action names use the host.editSession, applet.editSession and host.focusContext
 * prefixes. Any action that no case matches goes to UnknownMessage.
 */
using System;
using System.Threading.Tasks;

namespace Elvera.Gos.Sdk
{
    /// <summary>
    ///     Service implementation for the <c>GOSEditSession</c> component.
    ///     Add pure API endpoints as <c>IGOSEditSession</c> implementation.
    /// </summary>
    public sealed class GOSEditSessionService : GOSComponentService<IGOSEditSession>
    {
        /// <summary>
        /// The constructor body is empty. The implementation goes to the base class, and each case
        /// below reaches it only through the implementation parameter of the lambda given to
        /// DispatchMessage.
        /// </summary>
        public GOSEditSessionService(IGOSEditSession implementation) : base(implementation)
        {
        }

        /// <summary>
        /// Entry point for one incoming message: action picks the interface method, payload is the
        /// untyped request, and completionHandler receives the outcome as an object-typed result.
        /// Matching is an exact, case-sensitive string comparison, so "InsertText" falls through to
        /// the default branch.
        /// </summary>
        public override void SendMessage(
            string action,
            object payload,
            Action<GOSResult<object, Exception>> completionHandler
        )
        {
            switch (action)
            {
                // Each action accepts two spellings, a bare name and the same name with the
                // "host.editSession." prefix, and both lead to the same method.
                case "insertText":
                case "host.editSession.insertText":
                    // The generic arguments give the request and response types, here
                    // InsertTextRequest and GOSNothing, so the reply carries no data. The factory
                    // maps the implementation to a handler that takes the typed request and a
                    // typed completion callback.
                    DispatchMessage<
                        GOSEditSessionTypes.InsertTextRequest,
                        GOSNothing
                    >(
                        implementation => (request, completion) =>
                        {
                            // The interface method is called directly. An exception thrown before
                            // it returns a task is not caught inside this lambda and does not take
                            // the Failure path below.
                            var s = implementation.InsertText(request);
                            // Two continuations are attached to the same task, and their option
                            // flags make them mutually exclusive. This one runs only after normal
                            // completion, so reading t.Result here neither blocks nor throws.
                            s.ContinueWith(
                                t => completion(GOSResult<GOSNothing, Exception>.Success(t.Result)),
                                TaskContinuationOptions.OnlyOnRanToCompletion
                            );
                            // Runs only when the task faulted. t.Exception is the
                            // AggregateException that wraps what was thrown, so Failure carries
                            // that wrapper rather than the original exception type. A faulted task
                            // always has a non-null Exception, which the null-forgiving operator
                            // relies on.
                            s.ContinueWith(
                                t => completion(GOSResult<GOSNothing, Exception>.Failure(t.Exception!)),
                                TaskContinuationOptions.OnlyOnFaulted
                            );
                        },
                        payload,
                        completionHandler
                    );
                    break;
                case "pasteImage":
                case "host.editSession.pasteImage":
                    // Same adapter shape as insertText, with PasteImageRequest in and GOSNothing
                    // out.
                    DispatchMessage<
                        GOSEditSessionTypes.PasteImageRequest,
                        GOSNothing
                    >(
                        implementation => (request, completion) =>
                        {
                            var s = implementation.PasteImage(request);
                            // No TaskScheduler is passed, so the continuations use
                            // TaskScheduler.Current at the time ContinueWith is called. The
                            // completion may therefore run on a different thread from the one that
                            // called SendMessage.
                            s.ContinueWith(
                                t => completion(GOSResult<GOSNothing, Exception>.Success(t.Result)),
                                TaskContinuationOptions.OnlyOnRanToCompletion
                            );
                            s.ContinueWith(
                                t => completion(GOSResult<GOSNothing, Exception>.Failure(t.Exception!)),
                                TaskContinuationOptions.OnlyOnFaulted
                            );
                        },
                        payload,
                        completionHandler
                    );
                    break;
                case "copyImage":
                case "host.editSession.copyImage":
                    // CopyImageRequest in, GOSNothing out: the caller learns only whether the task
                    // completed or faulted.
                    DispatchMessage<
                        GOSEditSessionTypes.CopyImageRequest,
                        GOSNothing
                    >(
                        implementation => (request, completion) =>
                        {
                            var s = implementation.CopyImage(request);
                            s.ContinueWith(
                                t => completion(GOSResult<GOSNothing, Exception>.Success(t.Result)),
                                TaskContinuationOptions.OnlyOnRanToCompletion
                            );
                            s.ContinueWith(
                                t => completion(GOSResult<GOSNothing, Exception>.Failure(t.Exception!)),
                                TaskContinuationOptions.OnlyOnFaulted
                            );
                        },
                        payload,
                        completionHandler
                    );
                    break;
                case "getDocumentState":
                case "host.editSession.getDocumentState":
                    // One of two edit-session actions whose reply carries data; the other is
                    // getCapabilities. The DocumentState produced by the completed task becomes
                    // the response value.
                    DispatchMessage<
                        GOSEditSessionTypes.DocumentStateRequest,
                        GOSEditSessionTypes.DocumentState
                    >(
                        implementation => (request, completion) =>
                        {
                            var s = implementation.GetDocumentState(request);
                            // The result type GOSResult<DocumentState, Exception> has to match the
                            // second generic argument of DispatchMessage for the completion call
                            // to type-check.
                            s.ContinueWith(
                                t => completion(GOSResult<GOSEditSessionTypes.DocumentState, Exception>.Success(t.Result)),
                                TaskContinuationOptions.OnlyOnRanToCompletion
                            );
                            s.ContinueWith(
                                t => completion(
                                    GOSResult<GOSEditSessionTypes.DocumentState, Exception>.Failure(t.Exception!)),
                                TaskContinuationOptions.OnlyOnFaulted
                            );
                        },
                        payload,
                        completionHandler
                    );
                    break;
                case "insertAtCaret":
                case "host.editSession.insertAtCaret":
                    // InsertAtCaretRequest in, GOSNothing out. Completion reports only success or
                    // fault.
                    DispatchMessage<
                        GOSEditSessionTypes.InsertAtCaretRequest,
                        GOSNothing
                    >(
                        implementation => (request, completion) =>
                        {
                            var s = implementation.InsertAtCaret(request);
                            s.ContinueWith(
                                t => completion(GOSResult<GOSNothing, Exception>.Success(t.Result)),
                                TaskContinuationOptions.OnlyOnRanToCompletion
                            );
                            s.ContinueWith(
                                t => completion(GOSResult<GOSNothing, Exception>.Failure(t.Exception!)),
                                TaskContinuationOptions.OnlyOnFaulted
                            );
                        },
                        payload,
                        completionHandler
                    );
                    break;
                case "setSelection":
                case "host.editSession.setSelection":
                    // SetSelectionRequest in, GOSNothing out, using the same pair of continuations
                    // as the other cases.
                    DispatchMessage<
                        GOSEditSessionTypes.SetSelectionRequest,
                        GOSNothing
                    >(
                        implementation => (request, completion) =>
                        {
                            var s = implementation.SetSelection(request);
                            s.ContinueWith(
                                t => completion(GOSResult<GOSNothing, Exception>.Success(t.Result)),
                                TaskContinuationOptions.OnlyOnRanToCompletion
                            );
                            s.ContinueWith(
                                t => completion(GOSResult<GOSNothing, Exception>.Failure(t.Exception!)),
                                TaskContinuationOptions.OnlyOnFaulted
                            );
                        },
                        payload,
                        completionHandler
                    );
                    break;
                case "applyDelta":
                case "host.editSession.applyDelta":
                    // ApplyDeltaRequest in, GOSNothing out. Whatever the implementation does with
                    // the delta, the reply is empty.
                    DispatchMessage<
                        GOSEditSessionTypes.ApplyDeltaRequest,
                        GOSNothing
                    >(
                        implementation => (request, completion) =>
                        {
                            var s = implementation.ApplyDelta(request);
                            s.ContinueWith(
                                t => completion(GOSResult<GOSNothing, Exception>.Success(t.Result)),
                                TaskContinuationOptions.OnlyOnRanToCompletion
                            );
                            s.ContinueWith(
                                t => completion(GOSResult<GOSNothing, Exception>.Failure(t.Exception!)),
                                TaskContinuationOptions.OnlyOnFaulted
                            );
                        },
                        payload,
                        completionHandler
                    );
                    break;
                case "getCapabilities":
                case "host.editSession.getCapabilities":
                    // The request type is GOSNothing, so callers send no arguments, and the
                    // payload is still passed through to DispatchMessage. The reply is a
                    // Capabilities value.
                    DispatchMessage<
                        GOSNothing,
                        GOSEditSessionTypes.Capabilities
                    >(
                        implementation => (request, completion) =>
                        {
                            var s = implementation.GetCapabilities(request);
                            s.ContinueWith(
                                t => completion(GOSResult<GOSEditSessionTypes.Capabilities, Exception>.Success(t.Result)),
                                TaskContinuationOptions.OnlyOnRanToCompletion
                            );
                            s.ContinueWith(
                                t => completion(
                                    GOSResult<GOSEditSessionTypes.Capabilities, Exception>.Failure(t.Exception!)),
                                TaskContinuationOptions.OnlyOnFaulted
                            );
                        },
                        payload,
                        completionHandler
                    );
                    break;
                case "copyText":
                case "host.editSession.copyText":
                    // CopyTextRequest in, GOSNothing out.
                    DispatchMessage<
                        GOSEditSessionTypes.CopyTextRequest,
                        GOSNothing
                    >(
                        implementation => (request, completion) =>
                        {
                            var s = implementation.CopyText(request);
                            s.ContinueWith(
                                t => completion(GOSResult<GOSNothing, Exception>.Success(t.Result)),
                                TaskContinuationOptions.OnlyOnRanToCompletion
                            );
                            s.ContinueWith(
                                t => completion(GOSResult<GOSNothing, Exception>.Failure(t.Exception!)),
                                TaskContinuationOptions.OnlyOnFaulted
                            );
                        },
                        payload,
                        completionHandler
                    );
                    break;
                case "partialPageModeNotificationDismissed":
                case "host.editSession.partialPageModeNotificationDismissed":
                    // Both types are GOSNothing, so this works as a notification. The reply only
                    // signals whether the implementation's task completed or faulted.
                    DispatchMessage<
                        GOSNothing,
                        GOSNothing
                    >(
                        implementation => (request, completion) =>
                        {
                            var s = implementation.PartialPageModeNotificationDismissed(request);
                            s.ContinueWith(
                                t => completion(GOSResult<GOSNothing, Exception>.Success(t.Result)),
                                TaskContinuationOptions.OnlyOnRanToCompletion
                            );
                            s.ContinueWith(
                                t => completion(GOSResult<GOSNothing, Exception>.Failure(t.Exception!)),
                                TaskContinuationOptions.OnlyOnFaulted
                            );
                        },
                        payload,
                        completionHandler
                    );
                    break;
                // Any action not listed above goes unchanged to UnknownMessage. This includes a
                // null action, which matches no case in a string switch.
                default:
                    UnknownMessage(action, payload, completionHandler);
                    break;
            }
        }
    }

    /// <summary>
    ///     Client implementation for the <c>GOSEditSessionEvents</c> component.
    ///     Use this to make pure API calls to endpoints, implemented as <c>IGOSEditSessionEvents</c> in the counter service.
    /// </summary>
    public sealed class GOSEditSessionEventsClient : GOSComponentClient, IGOSEditSessionEvents
    {
        /// <summary>
        /// The message handler goes to the base class, and every SendMessage call below goes
        /// through it.
        /// </summary>
        public GOSEditSessionEventsClient(IGOSMessageHandler messageHandler) : base(messageHandler)
        {
        }

        /// <summary>
        /// Bridges the callback-based SendMessage to a Task. A TaskCompletionSource is created, the
        /// request goes out under the full "applet.editSession.textUpdated" name, and the callback
        /// settles the task.
        /// </summary>
        public Task<GOSNothing> TextUpdated(GOSNothing request)
        {
            var tcs = new TaskCompletionSource<GOSNothing>();
            SendMessage<GOSNothing, GOSNothing>(
                "applet.editSession.textUpdated",
                request,
                result =>
                {
                    // IsSuccess chooses which value is read. The null-forgiving operators assume
                    // SuccessValue is set on success and FailureValue on failure.
                    if (result.IsSuccess)
                    {
                        // SetResult throws InvalidOperationException if the task is already
                        // settled, so the callback has to run at most once per message.
                        tcs.SetResult(result.SuccessValue!);
                    }
                    else
                    {
                        // The failure value becomes the task's exception, so awaiting the returned
                        // task rethrows it.
                        tcs.SetException(result.FailureValue!);
                    }
                }
            );
            // The task is returned without waiting. If the callback ran before SendMessage
            // returned, the task is already complete at this point.
            return tcs.Task;
        }

        /// <summary>
        /// Same pattern as TextUpdated under the "applet.editSession.selectionUpdated" action, with
        /// GOSNothing in both directions.
        /// </summary>
        public Task<GOSNothing> SelectionUpdated(GOSNothing request)
        {
            var tcs = new TaskCompletionSource<GOSNothing>();
            SendMessage<GOSNothing, GOSNothing>(
                "applet.editSession.selectionUpdated",
                request,
                result =>
                {
                    if (result.IsSuccess)
                    {
                        tcs.SetResult(result.SuccessValue!);
                    }
                    else
                    {
                        tcs.SetException(result.FailureValue!);
                    }
                }
            );
            return tcs.Task;
        }

        /// <summary>
        /// The only event in this client that carries a payload. The PartialPageModeRequest is sent
        /// as the request, and the reply is empty.
        /// </summary>
        public Task<GOSNothing> PartialPageRangeChanged(GOSEditSessionEventsTypes.PartialPageModeRequest request)
        {
            var tcs = new TaskCompletionSource<GOSNothing>();
            SendMessage<GOSEditSessionEventsTypes.PartialPageModeRequest, GOSNothing>(
                "applet.editSession.partialPageRangeChanged",
                request,
                result =>
                {
                    if (result.IsSuccess)
                    {
                        tcs.SetResult(result.SuccessValue!);
                    }
                    else
                    {
                        tcs.SetException(result.FailureValue!);
                    }
                }
            );
            return tcs.Task;
        }
    }

    /// <summary>
    ///     Service implementation for the <c>GOSEditSessionEvents</c> component.
    ///     Add pure API endpoints as <c>IGOSEditSessionEvents</c> implementation.
    /// </summary>
    public sealed class GOSEditSessionEventsService : GOSComponentService<IGOSEditSessionEvents>
    {
        /// <summary>
        /// The implementation goes to the base class; the constructor itself stores nothing.
        /// </summary>
        public GOSEditSessionEventsService(IGOSEditSessionEvents implementation) :
            base(implementation)
        {
        }

        /// <summary>
        /// Accepts the three applet.editSession actions that GOSEditSessionEventsClient sends, plus
        /// their bare names. Each one is forwarded to the matching IGOSEditSessionEvents method.
        /// </summary>
        public override void SendMessage(
            string action,
            object payload,
            Action<GOSResult<object, Exception>> completionHandler
        )
        {
            switch (action)
            {
                case "textUpdated":
                case "applet.editSession.textUpdated":
                    DispatchMessage<
                        GOSNothing,
                        GOSNothing
                    >(
                        implementation => (request, completion) =>
                        {
                            // The returned task is adapted by the same success/fault continuation
                            // pair used in GOSEditSessionService.
                            var s = implementation.TextUpdated(request);
                            s.ContinueWith(
                                t => completion(GOSResult<GOSNothing, Exception>.Success(t.Result)),
                                TaskContinuationOptions.OnlyOnRanToCompletion
                            );
                            s.ContinueWith(
                                t => completion(GOSResult<GOSNothing, Exception>.Failure(t.Exception!)),
                                TaskContinuationOptions.OnlyOnFaulted
                            );
                        },
                        payload,
                        completionHandler
                    );
                    break;
                case "selectionUpdated":
                case "applet.editSession.selectionUpdated":
                    DispatchMessage<
                        GOSNothing,
                        GOSNothing
                    >(
                        implementation => (request, completion) =>
                        {
                            // Both types are GOSNothing, so only the outcome of the task reaches
                            // the completion handler.
                            var s = implementation.SelectionUpdated(request);
                            s.ContinueWith(
                                t => completion(GOSResult<GOSNothing, Exception>.Success(t.Result)),
                                TaskContinuationOptions.OnlyOnRanToCompletion
                            );
                            s.ContinueWith(
                                t => completion(GOSResult<GOSNothing, Exception>.Failure(t.Exception!)),
                                TaskContinuationOptions.OnlyOnFaulted
                            );
                        },
                        payload,
                        completionHandler
                    );
                    break;
                case "partialPageRangeChanged":
                case "applet.editSession.partialPageRangeChanged":
                    // The only case here whose request is not GOSNothing. Whether the payload fits
                    // PartialPageModeRequest is left to DispatchMessage.
                    DispatchMessage<
                        GOSEditSessionEventsTypes.PartialPageModeRequest,
                        GOSNothing
                    >(
                        implementation => (request, completion) =>
                        {
                            var s = implementation.PartialPageRangeChanged(request);
                            s.ContinueWith(
                                t => completion(GOSResult<GOSNothing, Exception>.Success(t.Result)),
                                TaskContinuationOptions.OnlyOnRanToCompletion
                            );
                            // On fault the AggregateException from the task is passed on as is,
                            // without being unwrapped.
                            s.ContinueWith(
                                t => completion(GOSResult<GOSNothing, Exception>.Failure(t.Exception!)),
                                TaskContinuationOptions.OnlyOnFaulted
                            );
                        },
                        payload,
                        completionHandler
                    );
                    break;
                // Unmatched actions, including any host.editSession names sent to this service, go
                // to UnknownMessage.
                default:
                    UnknownMessage(action, payload, completionHandler);
                    break;
            }
        }
    }

    /// <summary>
    ///     Client implementation for the <c>GOSFocusContext</c> component.
    ///     Use this to make pure API calls to endpoints, implemented as <c>IGOSFocusContext</c> in the counter service.
    /// </summary>
    public sealed class GOSFocusContextClient : GOSComponentClient, IGOSFocusContext
    {
        /// <summary>
        /// Same construction as the other clients: the message handler goes to the base class.
        /// </summary>
        public GOSFocusContextClient(IGOSMessageHandler messageHandler) : base(messageHandler)
        {
        }

        /// <summary>
        /// Sends "host.focusContext.getFocusContext" with no arguments and resolves the task with
        /// the Context returned in the reply.
        /// </summary>
        public Task<GOSFocusContextTypes.Context> GetFocusContext(GOSNothing request)
        {
            var tcs = new TaskCompletionSource<GOSFocusContextTypes.Context>();
            SendMessage<GOSNothing, GOSFocusContextTypes.Context>(
                "host.focusContext.getFocusContext",
                request,
                result =>
                {
                    if (result.IsSuccess)
                    {
                        tcs.SetResult(result.SuccessValue!);
                    }
                    else
                    {
                        // The failure value from the reply faults the returned task.
                        tcs.SetException(result.FailureValue!);
                    }
                }
            );
            return tcs.Task;
        }
    }

    /// <summary>
    ///     Service implementation for the <c>GOSFocusContext</c> component.
    ///     Add pure API endpoints as <c>IGOSFocusContext</c> implementation.
    /// </summary>
    public sealed class GOSFocusContextService : GOSComponentService<IGOSFocusContext>
    {
        public GOSFocusContextService(IGOSFocusContext implementation) : base(implementation)
        {
        }

        /// <summary>
        /// Routes the bare and prefixed getFocusContext names to IGOSFocusContext.GetFocusContext
        /// and passes every other action to UnknownMessage.
        /// </summary>
        public override void SendMessage(
            string action,
            object payload,
            Action<GOSResult<object, Exception>> completionHandler
        )
        {
            switch (action)
            {
                case "getFocusContext":
                case "host.focusContext.getFocusContext":
                    DispatchMessage<
                        GOSNothing,
                        GOSFocusContextTypes.Context
                    >(
                        implementation => (request, completion) =>
                        {
                            // The Context from the completed task is wrapped in Success. If the
                            // task faulted, the AggregateException is wrapped in Failure.
                            var s = implementation.GetFocusContext(request);
                            s.ContinueWith(
                                t => completion(GOSResult<GOSFocusContextTypes.Context, Exception>.Success(t.Result)),
                                TaskContinuationOptions.OnlyOnRanToCompletion
                            );
                            s.ContinueWith(
                                t => completion(GOSResult<GOSFocusContextTypes.Context, Exception>.Failure(t.Exception!)),
                                TaskContinuationOptions.OnlyOnFaulted
                            );
                        },
                        payload,
                        completionHandler
                    );
                    break;
                default:
                    UnknownMessage(action, payload, completionHandler);
                    break;
            }
        }
    }
}
