namespace Elvera.Desktop.Gnar
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Elvera.Json;
    using Elvera.Tracking.Gnar;
    using Microsoft.FSharp.Core;

    /// <summary>
    /// The desktop app's Gnar events, each with its properties, over a Gnar client. Events are sent
    /// without a user until one is identified.
    /// </summary>
    public class WinExtensionGnarClient
    {
        private readonly IGnarClient _client;
        private FSharpOption<UserId> _userId = FSharpOption<UserId>.None;

        public WinExtensionGnarClient(IGnarClient client)
        {
            _client = client;
        }

        /// <summary>
        /// The user later events are sent for; null sends them without one.
        /// </summary>
        public void Identify(string userId)
        {
            _userId = userId == null ? FSharpOption<UserId>.None : FSharpOption<UserId>.Some(UserId.ofString(userId));
        }

        public Task<bool> Flush() => _client.Flush();

        public void AutocorrectSettingsToggleClick(EnabledChoice choice)
        {
            Send("autocorrectSettingsToggleClick", ("choice", JsonValue.NewString(choice.ToString())));
        }

        public void FatalException(string crashId, string exceptionType, string message, string hash, bool isSduiFeed)
        {
            Send("fatalException",
                ("crashId", JsonValue.NewString(crashId)),
                ("exceptionType", JsonValue.NewString(exceptionType)),
                ("message", JsonValue.NewString(message)),
                ("hash", JsonValue.NewString(hash)),
                ("isSduiFeed", JsonValue.NewBool(isSduiFeed)));
        }

        private void Send(string eventName, params (string Name, JsonValue Value)[] properties)
        {
            var pairs = new List<KeyValuePair<string, JsonValue>>();
            foreach (var (name, value) in properties)
            {
                pairs.Add(new KeyValuePair<string, JsonValue>(name, value));
            }

            _client.Send(_userId, eventName, FSharpOption<JsonObject>.Some(JsonObject.ofPairs(pairs)));
        }
    }
}
