/*
 * Exposes IndexedDB operations as awaitable tasks by sending each request under a fixed
 * host.indexedDB.* message name. Every method has the same shape: create a TaskCompletionSource,
 * pass the request and a reply callback to the inherited SendMessage, and return the task at once.
 * The callback turns a successful result into the task's value and a failed one into a faulted
 * task carrying the failure exception. Calls share no state, since each request owns its own
 * completion source.
 */
namespace Elvera.Gos.Sdk;

using System.Threading.Tasks;
using static GOSIndexedDBTypes;

/// <summary>
/// Sealed implementation of IGOSIndexedDB that hands all transport work to the GOSComponentClient
/// base.
/// </summary>
public sealed class GOSIndexedDBClient : GOSComponentClient, IGOSIndexedDB
{
    /// <summary>
    /// The handler goes straight to the base constructor, and this class keeps no reference of its
    /// own.
    /// </summary>
    public GOSIndexedDBClient(IGOSMessageHandler messageHandler)
        : base(messageHandler)
    {
    }

    public Task<VersionChangeResponse> BeginVersionChange(VersionChangeRequest request)
    {
        // The task stays pending until the reply callback runs. No creation options are given, so
        // continuations attached with await may run synchronously inside that callback.
        var tcs = new TaskCompletionSource<VersionChangeResponse>();
        SendMessage<VersionChangeRequest, VersionChangeResponse>("host.indexedDB.beginVersionChange", request,
            result =>
            {
                // Success completes the task with the reply payload, and failure faults it so
                // awaiting callers see FailureValue rethrown. Each source may be completed only
                // once, because a second SetResult or SetException throws.
                if (result.IsSuccess) tcs.SetResult(result.SuccessValue);
                else tcs.SetException(result.FailureValue);
            });
        // The task is returned before any reply arrives, and the caller awaits the outcome.
        return tcs.Task;
    }

    public Task<GOSNothing> FinishVersionChange(FinishVersionChangeRequest request)
    {
        var tcs = new TaskCompletionSource<GOSNothing>();
        // GOSNothing stands for an empty reply, so the task result carries no data and only
        // success or failure matters.
        SendMessage<FinishVersionChangeRequest, GOSNothing>("host.indexedDB.finishVersionChange", request, result =>
        {
            if (result.IsSuccess) tcs.SetResult(result.SuccessValue);
            else tcs.SetException(result.FailureValue);
        });
        return tcs.Task;
    }

    public Task<GOSNothing> CreateObjectStore(CreateObjectStoreRequest request)
    {
        var tcs = new TaskCompletionSource<GOSNothing>();
        // This wrapper follows the same request-reply pattern as those above, and only the message
        // name and request type change.
        SendMessage<CreateObjectStoreRequest, GOSNothing>("host.indexedDB.createObjectStore", request, result =>
        {
            if (result.IsSuccess) tcs.SetResult(result.SuccessValue);
            else tcs.SetException(result.FailureValue);
        });
        return tcs.Task;
    }

    public Task<GOSNothing> DeleteObjectStore(DeleteObjectStoreRequest request)
    {
        var tcs = new TaskCompletionSource<GOSNothing>();
        SendMessage<DeleteObjectStoreRequest, GOSNothing>("host.indexedDB.deleteObjectStore", request,
            result =>
            {
                if (result.IsSuccess) tcs.SetResult(result.SuccessValue);
                else tcs.SetException(result.FailureValue);
            });
        return tcs.Task;
    }

    public Task<GOSNothing> CreateIndex(CreateIndexRequest request)
    {
        var tcs = new TaskCompletionSource<GOSNothing>();
        SendMessage<CreateIndexRequest, GOSNothing>("host.indexedDB.createIndex", request, result =>
        {
            if (result.IsSuccess) tcs.SetResult(result.SuccessValue);
            else tcs.SetException(result.FailureValue);
        });
        return tcs.Task;
    }

    public Task<GOSNothing> CreateFullTextIndex(CreateFullTextIndexRequest request)
    {
        var tcs = new TaskCompletionSource<GOSNothing>();
        SendMessage<CreateFullTextIndexRequest, GOSNothing>("host.indexedDB.createFullTextIndex", request,
            result =>
            {
                if (result.IsSuccess) tcs.SetResult(result.SuccessValue);
                else tcs.SetException(result.FailureValue);
            });
        return tcs.Task;
    }

    public Task<GOSNothing> DeleteIndex(DeleteIndexRequest request)
    {
        var tcs = new TaskCompletionSource<GOSNothing>();
        SendMessage<DeleteIndexRequest, GOSNothing>("host.indexedDB.deleteIndex", request, result =>
        {
            if (result.IsSuccess) tcs.SetResult(result.SuccessValue);
            else tcs.SetException(result.FailureValue);
        });
        return tcs.Task;
    }

    public Task<ConnectResponse> Connect(ConnectRequest request)
    {
        var tcs = new TaskCompletionSource<ConnectResponse>();
        // Connect yields a ConnectResponse payload rather than GOSNothing, so the host's reply
        // value is passed through to the caller.
        SendMessage<ConnectRequest, ConnectResponse>("host.indexedDB.connect", request, result =>
        {
            if (result.IsSuccess) tcs.SetResult(result.SuccessValue);
            else tcs.SetException(result.FailureValue);
        });
        return tcs.Task;
    }

    public Task<GOSNothing> Disconnect(DisconnectRequest request)
    {
        var tcs = new TaskCompletionSource<GOSNothing>();
        SendMessage<DisconnectRequest, GOSNothing>("host.indexedDB.disconnect", request, result =>
        {
            if (result.IsSuccess) tcs.SetResult(result.SuccessValue);
            else tcs.SetException(result.FailureValue);
        });
        return tcs.Task;
    }

    public Task<SetResponse> Set(SetRequest request)
    {
        var tcs = new TaskCompletionSource<SetResponse>();
        // Set passes its SetResponse through unchanged.
        SendMessage<SetRequest, SetResponse>("host.indexedDB.set", request, result =>
        {
            if (result.IsSuccess) tcs.SetResult(result.SuccessValue);
            else tcs.SetException(result.FailureValue);
        });
        return tcs.Task;
    }

    public Task<GetResponse> Get(GetRequest request)
    {
        var tcs = new TaskCompletionSource<GetResponse>();
        SendMessage<GetRequest, GetResponse>("host.indexedDB.get", request, result =>
        {
            if (result.IsSuccess) tcs.SetResult(result.SuccessValue);
            else tcs.SetException(result.FailureValue);
        });
        return tcs.Task;
    }

    public Task<DeleteResponse> Delete(DeleteRequest request)
    {
        var tcs = new TaskCompletionSource<DeleteResponse>();
        // Delete, like Get, returns a typed response, and a host failure faults the returned task
        // instead of producing a response.
        SendMessage<DeleteRequest, DeleteResponse>("host.indexedDB.delete", request, result =>
        {
            if (result.IsSuccess) tcs.SetResult(result.SuccessValue);
            else tcs.SetException(result.FailureValue);
        });
        return tcs.Task;
    }
}
