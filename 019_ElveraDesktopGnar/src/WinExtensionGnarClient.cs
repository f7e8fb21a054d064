namespace Elvera.Desktop.Gnar
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Elvera.Json;
    using Elvera.Tracking.Gnar;
    using Microsoft.FSharp.Core;

    /// <summary>
    /// The desktop app's Gnar events, each with its properties, over a Gnar client.
    /// </summary>
    public class WinExtensionGnarClient
    {
        private readonly IGnarClient _client;
        private FSharpOption<UserId> _userId = FSharpOption<UserId>.None;

        public WinExtensionGnarClient(IGnarClient client)
        {
            _client = client;
        }

        public Task<bool> Flush() => _client.Flush();

        /// <summary>
        /// The user the events are sent for from now on; none for null (an anonymous user).
        /// </summary>
        public void Identify(string userId)
        {
            _userId = userId == null ? FSharpOption<UserId>.None : FSharpOption<UserId>.Some(UserId.ofString(userId));
        }

        public void AutocorrectSettingsToggleClick(EnabledChoice choice)
        {
            Send("autocorrectSettingsToggleClick", ("choice", JsonValue.NewString(choice.ToString())));
        }

        public void LongDocumentNotificationClose(LongDocumentNotificationType notificationType, bool isLimitedDocumentRangeEnabled)
        {
            Send("longDocumentNotificationClose",
                ("notificationType", JsonValue.NewString(notificationType.ToString())),
                ("isLimitedDocumentRangeEnabled", JsonValue.NewBool(isLimitedDocumentRangeEnabled)));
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

        /// <summary>
        /// An event whose properties are all text.
        /// </summary>
        public void Send(string eventName, params (string Name, string Value)[] properties)
        {
            var values = new (string, JsonValue)[properties.Length];
            for (var i = 0; i < properties.Length; i++)
            {
                values[i] = (properties[i].Name, JsonValue.NewString(properties[i].Value));
            }

            Send(eventName, values);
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
