using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using LanguageExt;

namespace Elvera.Gos.Sdk
{
    public static partial class GOSCapiSocketEventsTypes
    {
        public class ConnectedEvent
        {
            public ConnectedEvent(string capiSessionUuid)
            {
                CapiSessionUuid = capiSessionUuid;
            }

            public string CapiSessionUuid { get; private set; }
        }

        public class IncomingMessageWrapper
        {
            public IncomingMessageWrapper(JsonNode message)
            {
                Message = message;
            }

            public JsonNode Message { get; private set; }
        }
    }
}
