/*
 * Declares a client that sends named tracking events, optionally tied to a user and carrying JSON
 * properties, with optional values passed as F# options, plus an asynchronous flush.
 */
using System.Threading.Tasks;
using Elvera.Json;
using Microsoft.FSharp.Core;

namespace Elvera.Tracking.Gnar
{
    public interface IGnarClient
    {
        GnarClientEnvironment Environment { get; }

        void Send(FSharpOption<UserId> userId,
            string eventName,
            FSharpOption<JsonObject> eventProperties);

        /// <summary>
        /// Adds a required action string and optional category and object id to the basic event.
        /// </summary>
        void Send(FSharpOption<UserId> userId,
            string eventName,
            string action,
            FSharpOption<string> category,
            FSharpOption<string> objectId,
            FSharpOption<JsonObject> eventProperties);

        /// <summary>
        /// Takes the same parameters as the fuller Send overload.
        /// </summary>
        void SendLite(FSharpOption<UserId> userId,
            string eventName,
            string action,
            FSharpOption<string> category,
            FSharpOption<string> objectId,
            FSharpOption<JsonObject> eventProperties);

        Task<bool> Flush();
    }
}
