using System;
using System.Threading.Tasks;

namespace Elvera.Gos.Sdk.Sqlite;

/// <summary>
/// Host-side router of the "host.sqlite" object: maps each action to the matching IGOSSqlite method,
/// as GOSHostService does for "host.lifecycle".
/// </summary>
public sealed class GOSSqliteService : GOSComponentService<IGOSSqlite>
{
    public GOSSqliteService(IGOSSqlite implementation) : base(implementation)
    {
    }

    public override void SendMessage(string action, object? payload, Action<GOSResult<object?, Exception>> completionHandler)
    {
        switch (action)
        {
            case "connect":
            case "host.sqlite.connect":
                base.DispatchMessage<GOSSqliteTypes.ConnectRequest, GOSSqliteTypes.Connection>(implementation =>
                {
                    return (GOSSqliteTypes.ConnectRequest request, Action<GOSResult<GOSSqliteTypes.Connection, Exception>> completion) =>
                    {
                        var task = implementation.Connect(request);
                        task.ContinueWith(t => completion(GOSResult<GOSSqliteTypes.Connection, Exception>.Success(t.Result)), TaskContinuationOptions.OnlyOnRanToCompletion);
                        task.ContinueWith(t => completion(GOSResult<GOSSqliteTypes.Connection, Exception>.Failure(t.Exception)), TaskContinuationOptions.OnlyOnFaulted);
                    };
                }, payload, completionHandler);
                break;
            case "disconnect":
            case "host.sqlite.disconnect":
                base.DispatchMessage<GOSSqliteTypes.Connection, GOSNothing>(implementation =>
                {
                    return (GOSSqliteTypes.Connection request, Action<GOSResult<GOSNothing, Exception>> completion) =>
                    {
                        var task = implementation.Disconnect(request);
                        task.ContinueWith(t => completion(GOSResult<GOSNothing, Exception>.Success(t.Result)), TaskContinuationOptions.OnlyOnRanToCompletion);
                        task.ContinueWith(t => completion(GOSResult<GOSNothing, Exception>.Failure(t.Exception)), TaskContinuationOptions.OnlyOnFaulted);
                    };
                }, payload, completionHandler);
                break;
            case "exec":
            case "host.sqlite.exec":
                base.DispatchMessage<GOSSqliteTypes.ExecRequest, GOSNothing>(implementation =>
                {
                    return (GOSSqliteTypes.ExecRequest request, Action<GOSResult<GOSNothing, Exception>> completion) =>
                    {
                        var task = implementation.Exec(request);
                        task.ContinueWith(t => completion(GOSResult<GOSNothing, Exception>.Success(t.Result)), TaskContinuationOptions.OnlyOnRanToCompletion);
                        task.ContinueWith(t => completion(GOSResult<GOSNothing, Exception>.Failure(t.Exception)), TaskContinuationOptions.OnlyOnFaulted);
                    };
                }, payload, completionHandler);
                break;
            case "query":
            case "host.sqlite.query":
                base.DispatchMessage<GOSSqliteTypes.QueryRequest, GOSSqliteTypes.QueryResult>(implementation =>
                {
                    return (GOSSqliteTypes.QueryRequest request, Action<GOSResult<GOSSqliteTypes.QueryResult, Exception>> completion) =>
                    {
                        var task = implementation.Query(request);
                        task.ContinueWith(t => completion(GOSResult<GOSSqliteTypes.QueryResult, Exception>.Success(t.Result)), TaskContinuationOptions.OnlyOnRanToCompletion);
                        task.ContinueWith(t => completion(GOSResult<GOSSqliteTypes.QueryResult, Exception>.Failure(t.Exception)), TaskContinuationOptions.OnlyOnFaulted);
                    };
                }, payload, completionHandler);
                break;
            default:
                base.UnknownMessage(action, payload, completionHandler);
                break;
        }
    }
}
