/*
 * Routes incoming host actions to an IGOSHost implementation and reports each outcome back through
 * a callback. SendMessage matches the action name, accepting a short form and a "host.lifecycle.*"
 * form. It passes DispatchMessage a factory that, given the implementation, returns an adapter
 * from a typed request and completion callback to the matching interface method. Each adapter
 * starts the implementation's Task and attaches continuations that translate its result or
 * exception into a GOSResult. Actions matching no case go to UnknownMessage.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using LanguageExt;
using static LanguageExt.Prelude;

namespace Elvera.Gos.Sdk;

/// <summary>
/// Receiving counterpart of GOSHostClient: every action string that client sends is accepted by a
/// case below.
/// </summary>
public sealed class GOSHostService : GOSComponentService<IGOSHost>
{
    public GOSHostService(IGOSHost implementation) : base(implementation)
    {
    }

    /// <summary>
    /// completionHandler is not called from this switch directly; each adapter calls its completion
    /// from task continuations once the implementation's task finishes.
    /// </summary>
    public override void SendMessage(string action, object? payload, Action<GOSResult<object?, Exception>> completionHandler)
    {
        switch (action)
        {
            // Three names reach initialize: the bare name, the namespaced name, and a
            // "host.lifecycle.init" alias that no other action has.
            case "initialize":
            case "host.lifecycle.initialize":
            case "host.lifecycle.init":
                // The type arguments fix the request and result types for this action;
                // DispatchMessage connects them to the untyped payload and completionHandler.
                base.DispatchMessage<GOSHostTypes.InitializeRequest, GOSHostTypes.InitializeResponse>(implementation =>
                {
                    return (GOSHostTypes.InitializeRequest request, Action<GOSResult<GOSHostTypes.InitializeResponse, Exception>> completion) =>
                    {
                        // The task is not awaited; the adapter returns right away and the
                        // continuations below deliver the outcome later.
                        var task = implementation.Initialize(request);
                        // t.Result is read only in the RanToCompletion continuation, so it neither
                        // blocks nor rethrows.
                        task.ContinueWith(t => completion(GOSResult<GOSHostTypes.InitializeResponse, Exception>.Success(t.Result)), TaskContinuationOptions.OnlyOnRanToCompletion);
                        // NotOnRanToCompletion covers both Faulted and Canceled, so exactly one of
                        // the two continuations runs. A canceled task has a null Exception, which
                        // is why a TaskCanceledException built from the task is used instead.
                        task.ContinueWith(t => completion(GOSResult<GOSHostTypes.InitializeResponse, Exception>.Failure(t.Exception ?? (Exception)new TaskCanceledException(t))), TaskContinuationOptions.NotOnRanToCompletion);
                    };
                }, payload, completionHandler);
                break;
            case "visuallyReady":
            case "host.lifecycle.visuallyReady":
                // GOSNothing on both sides: neither the payload nor the result carries data.
                base.DispatchMessage<GOSNothing, GOSNothing>(implementation =>
                {
                    return (GOSNothing request, Action<GOSResult<GOSNothing, Exception>> completion) =>
                    {
                        var task = implementation.VisuallyReady(request);
                        task.ContinueWith(t => completion(GOSResult<GOSNothing, Exception>.Success(t.Result)), TaskContinuationOptions.OnlyOnRanToCompletion);
                        // t.Exception is the task's AggregateException, so the reported failure
                        // wraps whatever the implementation threw.
                        task.ContinueWith(t => completion(GOSResult<GOSNothing, Exception>.Failure(t.Exception)), TaskContinuationOptions.OnlyOnFaulted);
                    };
                }, payload, completionHandler);
                break;
            case "interactionReady":
            case "host.lifecycle.interactionReady":
                // Typed request in, GOSNothing out; the adapter follows the same two-continuation
                // shape as visuallyReady.
                base.DispatchMessage<GOSHostTypes.InteractionReadyRequest, GOSNothing>(implementation =>
                {
                    return (GOSHostTypes.InteractionReadyRequest request, Action<GOSResult<GOSNothing, Exception>> completion) =>
                    {
                        var task = implementation.InteractionReady(request);
                        task.ContinueWith(t => completion(GOSResult<GOSNothing, Exception>.Success(t.Result)), TaskContinuationOptions.OnlyOnRanToCompletion);
                        task.ContinueWith(t => completion(GOSResult<GOSNothing, Exception>.Failure(t.Exception)), TaskContinuationOptions.OnlyOnFaulted);
                    };
                }, payload, completionHandler);
                break;
            case "resizeFrame":
            case "host.lifecycle.resizeFrame":
                // Uses the shared Size type, matching the client's ResizeFrame, rather than a
                // host-specific request type.
                base.DispatchMessage<Elvera.Gos.Sdk.GOSSharedTypes.Size, GOSNothing>(implementation =>
                {
                    return (Elvera.Gos.Sdk.GOSSharedTypes.Size request, Action<GOSResult<GOSNothing, Exception>> completion) =>
                    {
                        var task = implementation.ResizeFrame(request);
                        task.ContinueWith(t => completion(GOSResult<GOSNothing, Exception>.Success(t.Result)), TaskContinuationOptions.OnlyOnRanToCompletion);
                        task.ContinueWith(t => completion(GOSResult<GOSNothing, Exception>.Failure(t.Exception)), TaskContinuationOptions.OnlyOnFaulted);
                    };
                }, payload, completionHandler);
                break;
            case "resize":
            case "host.lifecycle.resize":
                // The only case besides initialize that returns a typed response; Success carries
                // the ResizeResponse from t.Result.
                base.DispatchMessage<GOSHostTypes.ResizeRequest, GOSHostTypes.ResizeResponse>(implementation =>
                {
                    return (GOSHostTypes.ResizeRequest request, Action<GOSResult<GOSHostTypes.ResizeResponse, Exception>> completion) =>
                    {
                        var task = implementation.Resize(request);
                        task.ContinueWith(t => completion(GOSResult<GOSHostTypes.ResizeResponse, Exception>.Success(t.Result)), TaskContinuationOptions.OnlyOnRanToCompletion);
                        task.ContinueWith(t => completion(GOSResult<GOSHostTypes.ResizeResponse, Exception>.Failure(t.Exception)), TaskContinuationOptions.OnlyOnFaulted);
                    };
                }, payload, completionHandler);
                break;
            case "requestClose":
            case "host.lifecycle.requestClose":
                // The options object is handed to RequestClose unchanged; only the task's outcome
                // is reported back.
                base.DispatchMessage<GOSHostTypes.RequestCloseOptions, GOSNothing>(implementation =>
                {
                    return (GOSHostTypes.RequestCloseOptions request, Action<GOSResult<GOSNothing, Exception>> completion) =>
                    {
                        var task = implementation.RequestClose(request);
                        task.ContinueWith(t => completion(GOSResult<GOSNothing, Exception>.Success(t.Result)), TaskContinuationOptions.OnlyOnRanToCompletion);
                        task.ContinueWith(t => completion(GOSResult<GOSNothing, Exception>.Failure(t.Exception)), TaskContinuationOptions.OnlyOnFaulted);
                    };
                }, payload, completionHandler);
                break;
            case "startDragMove":
            case "host.lifecycle.startDragMove":
                // The request type is an Option, so the implementation receives Some or None
                // exactly as dispatched and decides what an absent request means.
                base.DispatchMessage<Option<GOSHostTypes.StartDragMoveRequest>, GOSNothing>(implementation =>
                {
                    return (Option<GOSHostTypes.StartDragMoveRequest> request, Action<GOSResult<GOSNothing, Exception>> completion) =>
                    {
                        var task = implementation.StartDragMove(request);
                        task.ContinueWith(t => completion(GOSResult<GOSNothing, Exception>.Success(t.Result)), TaskContinuationOptions.OnlyOnRanToCompletion);
                        task.ContinueWith(t => completion(GOSResult<GOSNothing, Exception>.Failure(t.Exception)), TaskContinuationOptions.OnlyOnFaulted);
                    };
                }, payload, completionHandler);
                break;
            case "log":
            case "host.lifecycle.log":
                base.DispatchMessage<GOSHostTypes.LogRequest, GOSNothing>(implementation =>
                {
                    return (GOSHostTypes.LogRequest request, Action<GOSResult<GOSNothing, Exception>> completion) =>
                    {
                        // Completion waits on the implementation's Log task, so the caller's
                        // acknowledgement reflects when logging finished.
                        var task = implementation.Log(request);
                        task.ContinueWith(t => completion(GOSResult<GOSNothing, Exception>.Success(t.Result)), TaskContinuationOptions.OnlyOnRanToCompletion);
                        task.ContinueWith(t => completion(GOSResult<GOSNothing, Exception>.Failure(t.Exception)), TaskContinuationOptions.OnlyOnFaulted);
                    };
                }, payload, completionHandler);
                break;
            case "openURL":
            case "host.lifecycle.openURL":
                base.DispatchMessage<GOSHostTypes.OpenURLRequest, GOSNothing>(implementation =>
                {
                    return (GOSHostTypes.OpenURLRequest request, Action<GOSResult<GOSNothing, Exception>> completion) =>
                    {
                        // Same adapter shape; the OpenURLRequest is passed through without
                        // inspection here.
                        var task = implementation.OpenURL(request);
                        task.ContinueWith(t => completion(GOSResult<GOSNothing, Exception>.Success(t.Result)), TaskContinuationOptions.OnlyOnRanToCompletion);
                        task.ContinueWith(t => completion(GOSResult<GOSNothing, Exception>.Failure(t.Exception)), TaskContinuationOptions.OnlyOnFaulted);
                    };
                }, payload, completionHandler);
                break;
            case "triggerSettingsMenu":
            case "host.lifecycle.triggerSettingsMenu":
                base.DispatchMessage<GOSHostTypes.TriggerSettingsRequest, GOSNothing>(implementation =>
                {
                    return (GOSHostTypes.TriggerSettingsRequest request, Action<GOSResult<GOSNothing, Exception>> completion) =>
                    {
                        // Last routed action; like the others its failure continuation fires only
                        // for a faulted task.
                        var task = implementation.TriggerSettingsMenu(request);
                        task.ContinueWith(t => completion(GOSResult<GOSNothing, Exception>.Success(t.Result)), TaskContinuationOptions.OnlyOnRanToCompletion);
                        task.ContinueWith(t => completion(GOSResult<GOSNothing, Exception>.Failure(t.Exception)), TaskContinuationOptions.OnlyOnFaulted);
                    };
                }, payload, completionHandler);
                break;
            default:
                // C# string switches are case-sensitive, so any name not matched exactly,
                // including one differing only in case, is passed to UnknownMessage with its
                // payload and completionHandler.
                base.UnknownMessage(action, payload, completionHandler);
                break;
        }
    }
}
