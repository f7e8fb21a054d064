using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using LanguageExt;

namespace Elvera.Gos.Sdk
{
    public static partial class GOSCapiSocketTypes
    {
        /// <summary>
        /// A message for the checking socket; InjectRevisionNumberAt names where the socket puts the revision.
        /// </summary>
        public class OutgoingMessageWrapper
        {
            public OutgoingMessageWrapper(JsonNode message, Option<string> injectRevisionNumberAt)
            {
                Message = message;
                InjectRevisionNumberAt = injectRevisionNumberAt;
            }

            public JsonNode Message { get; private set; }

            [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
            public Option<string> InjectRevisionNumberAt { get; private set; }
        }

        /// <summary>
        /// Carries no fields that a caller in this tree reads.
        /// </summary>
        public class SendMessageResponse
        {
            public SendMessageResponse()
            {
            }
        }

        public class SubscribeToMessageRequest
        {
            public SubscribeToMessageRequest(string[] actions)
            {
                Actions = actions;
            }

            public string[] Actions { get; private set; }
        }

        /// <summary>
        /// One socket action to forward; ReplayLatest also sends the latest message seen.
        /// </summary>
        public class Subscription
        {
            public Subscription(string actionName, bool replayLatest)
            {
                ActionName = actionName;
                ReplayLatest = replayLatest;
            }

            public string ActionName { get; private set; }

            public bool ReplayLatest { get; private set; }
        }

        public class SubscribeToMessagesRequest
        {
            public SubscribeToMessagesRequest(Subscription[] subscriptions)
            {
                Subscriptions = subscriptions;
            }

            public Subscription[] Subscriptions { get; private set; }
        }

        public class SanitizedText
        {
            public SanitizedText(string text)
            {
                Text = text;
            }

            public string Text { get; private set; }
        }

        public class UnsanitizedText
        {
            public UnsanitizedText(string text)
            {
                Text = text;
            }

            public string Text { get; private set; }
        }
    }
}
