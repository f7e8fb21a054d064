/*
 * Exposes host lifecycle calls as Task-returning methods, sending each request through the base
 * class's SendMessage under a fixed "host.lifecycle.*" action string. Every method follows one
 * pattern. It creates a TaskCompletionSource and passes a callback that turns the incoming
 * GOSResult into either a result or an exception on that source. It then returns the source's
 * Task. A returned task completes only when the message handler invokes the callback, so anything
 * awaiting it depends on the handler answering that message.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using LanguageExt;
using static LanguageExt.Prelude;

namespace Elvera.Gos.Sdk;

/// <summary>
/// Calling side of IGOSHost; GOSHostService accepts these same "host.lifecycle.*" action strings
/// and routes them to an IGOSHost implementation.
/// </summary>
public sealed class GOSHostClient : GOSComponentClient, IGOSHost
{
    /// <summary>
    /// The handler is only passed to the base class; this class holds no fields, so all messaging
    /// goes through the base.
    /// </summary>
    public GOSHostClient(IGOSMessageHandler messageHandler) : base(messageHandler)
    {
    }

    public Task<GOSHostTypes.InitializeResponse> Initialize(GOSHostTypes.InitializeRequest request)
    {
        TaskCompletionSource<GOSHostTypes.InitializeResponse> completion = new();
        // The callback may run on whatever thread the handler uses, and the task completes there.
        // A TaskCompletionSource can be completed only once, so a second invocation of this
        // callback would throw.
        base.SendMessage("host.lifecycle.initialize", request, (GOSResult<GOSHostTypes.InitializeResponse, Exception> result) =>
        {
            if (result.IsSuccess)
            {
                completion.SetResult(result.SuccessValue);
            }
            else
            {
                // FailureValue is set as the task's exception, so an awaiting caller sees that
                // exception directly rather than an AggregateException.
                completion.SetException(result.FailureValue);
            }
        });
        // Returned before any reply arrives; the task stays pending until the callback above runs.
        return completion.Task;
    }
    
    /// <summary>
    /// Sends a GOSNothing payload and resolves with the GOSNothing the handler returns; same
    /// completion pattern as Initialize.
    /// </summary>
    public Task<GOSNothing> VisuallyReady(GOSNothing request)
    {
        TaskCompletionSource<GOSNothing> completion = new();
        base.SendMessage("host.lifecycle.visuallyReady", request, (GOSResult<GOSNothing, Exception> result) =>
        {
            if (result.IsSuccess)
            {
                completion.SetResult(result.SuccessValue);
            }
            else
            {
                completion.SetException(result.FailureValue);
            }
        });
        return completion.Task;
    }
    
    /// <summary>
    /// Takes a typed request but, like VisuallyReady, resolves with GOSNothing, so success signals
    /// only that the host answered.
    /// </summary>
    public Task<GOSNothing> InteractionReady(GOSHostTypes.InteractionReadyRequest request)
    {
        TaskCompletionSource<GOSNothing> completion = new();
        base.SendMessage("host.lifecycle.interactionReady", request, (GOSResult<GOSNothing, Exception> result) =>
        {
            if (result.IsSuccess)
            {
                completion.SetResult(result.SuccessValue);
            }
            else
            {
                completion.SetException(result.FailureValue);
            }
        });
        return completion.Task;
    }

    [Obsolete("Use resize()")]
    public Task<GOSNothing> ResizeFrame(GOSSharedTypes.Size request)
    {
        TaskCompletionSource<GOSNothing> completion = new();
        // Sends its own "host.lifecycle.resizeFrame" action with a bare Size, distinct from the
        // action Resize sends.
        base.SendMessage("host.lifecycle.resizeFrame", request, (GOSResult<GOSNothing, Exception> result) =>
        {
            if (result.IsSuccess)
            {
                completion.SetResult(result.SuccessValue);
            }
            else
            {
                completion.SetException(result.FailureValue);
            }
        });
        return completion.Task;
    }
    
    /// <summary>
    /// Unlike ResizeFrame, this one resolves with a ResizeResponse taken from the handler's success
    /// value.
    /// </summary>
    public Task<GOSHostTypes.ResizeResponse> Resize(GOSHostTypes.ResizeRequest request)
    {
        TaskCompletionSource<GOSHostTypes.ResizeResponse> completion = new();
        base.SendMessage("host.lifecycle.resize", request, (GOSResult<GOSHostTypes.ResizeResponse, Exception> result) =>
        {
            if (result.IsSuccess)
            {
                completion.SetResult(result.SuccessValue);
            }
            else
            {
                completion.SetException(result.FailureValue);
            }
        });
        return completion.Task;
    }
    
    /// <summary>
    /// The options object is sent as the payload and the task resolves with GOSNothing once the
    /// host replies.
    /// </summary>
    public Task<GOSNothing> RequestClose(GOSHostTypes.RequestCloseOptions request)
    {
        TaskCompletionSource<GOSNothing> completion = new();
        base.SendMessage("host.lifecycle.requestClose", request, (GOSResult<GOSNothing, Exception> result) =>
        {
            if (result.IsSuccess)
            {
                completion.SetResult(result.SuccessValue);
            }
            else
            {
                completion.SetException(result.FailureValue);
            }
        });
        return completion.Task;
    }
    
    public Task<GOSNothing> StartDragMove(Option<GOSHostTypes.StartDragMoveRequest> request)
    {
        TaskCompletionSource<GOSNothing> completion = new();
        // The Option itself is the payload, so how None or Some is carried is left to the handler
        // rather than decided here.
        base.SendMessage("host.lifecycle.startDragMove", request, (GOSResult<GOSNothing, Exception> result) =>
        {
            if (result.IsSuccess)
            {
                completion.SetResult(result.SuccessValue);
            }
            else
            {
                completion.SetException(result.FailureValue);
            }
        });
        return completion.Task;
    }
    
    /// <summary>
    /// Resolves only after the host acknowledges the log message, not when it is sent.
    /// </summary>
    public Task<GOSNothing> Log(GOSHostTypes.LogRequest request)
    {
        TaskCompletionSource<GOSNothing> completion = new();
        base.SendMessage("host.lifecycle.log", request, (GOSResult<GOSNothing, Exception> result) =>
        {
            if (result.IsSuccess)
            {
                completion.SetResult(result.SuccessValue);
            }
            else
            {
                completion.SetException(result.FailureValue);
            }
        });
        return completion.Task;
    }
    
    public Task<GOSNothing> OpenURL(GOSHostTypes.OpenURLRequest request)
    {
        TaskCompletionSource<GOSNothing> completion = new();
        base.SendMessage("host.lifecycle.openURL", request, (GOSResult<GOSNothing, Exception> result) =>
        {
            if (result.IsSuccess)
            {
                completion.SetResult(result.SuccessValue);
            }
            else
            {
                completion.SetException(result.FailureValue);
            }
        });
        return completion.Task;
    }
    
    /// <summary>
    /// Last of the lifecycle calls; like most of them it resolves with GOSNothing, so success
    /// carries no data beyond completion.
    /// </summary>
    public Task<GOSNothing> TriggerSettingsMenu(GOSHostTypes.TriggerSettingsRequest request)
    {
        TaskCompletionSource<GOSNothing> completion = new();
        base.SendMessage("host.lifecycle.triggerSettingsMenu", request, (GOSResult<GOSNothing, Exception> result) =>
        {
            if (result.IsSuccess)
            {
                completion.SetResult(result.SuccessValue);
            }
            else
            {
                completion.SetException(result.FailureValue);
            }
        });
        return completion.Task;
    }
}
