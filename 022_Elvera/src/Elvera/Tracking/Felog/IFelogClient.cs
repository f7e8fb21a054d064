/*
 * Declares a disposable client contract for sending named events with JSON payloads; Send and
 * SendError return nothing, while SendCrash and Flush return awaitable tasks.
 */
using System;
using System.Reactive;
using System.Threading.Tasks;
using Elvera.Json;
using Microsoft.FSharp.Core;
using Unit = System.Reactive.Unit;

namespace Elvera.Tracking.Felog
{
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    public interface IFelogClient : IDisposable
    {
        [CompilationArgumentCounts(new[] { 1, 1 })]
        void Send(string name, JsonObject data);

        [CompilationArgumentCounts(new[] { 1, 1 })]
        void SendError(string name, JsonObject data);

        [CompilationArgumentCounts(new[] { 1, 1 })]
        Task<Unit> SendCrash(string message, JsonObject data);

        Task<Unit> Flush();
    }
}
