/*
 * Declares a contract for sending named tracking events: each Send or SendLite call takes an
 * optional user id, an event name and optional JSON properties, and Flush returns a task that
 * yields a bool.
 */
using System.Threading.Tasks;
using Elvera.Json;
using Microsoft.FSharp.Core;
namespace Elvera.Tracking.Gnar
{
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    public interface IGnarClient
    {
        GnarClientEnvironment Environment { get; }
        void Send(FSharpOption<UserId> userId, string eventName, FSharpOption<JsonObject> eventProperties);
        /// <summary>
        /// This overload adds an action plus the optional strings p3 and objectId.
        /// </summary>
        void Send(FSharpOption<UserId> userId, string eventName, string action, FSharpOption<string> p3, FSharpOption<string> objectId, FSharpOption<JsonObject> eventProperties);
        void SendLite(FSharpOption<UserId> userId, string eventName, string action, FSharpOption<string> p3, FSharpOption<string> objectId, FSharpOption<JsonObject> eventProperties);
        Task<bool> Flush();
    }
}
