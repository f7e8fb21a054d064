using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace Elvera.Desktop.WebView.Move.Transport.RPC
{
    public class GOSRPCError: Exception
    {
        public GOSRPCError(object error)
        {
            Error = error;
        }

        public object Error { get; }

        public override string Message
        {
            get
            {
                // A parsed failure response holds the message under data.errorMessage.
                if (Error is JsonObject obj &&
                    (obj["data"] as JsonObject)?["errorMessage"] is JsonValue msgValue &&
                    msgValue.TryGetValue<string>(out var msgNode))
                {
                    return msgNode;
                }
                // Reads errorMessage when Error is a string-keyed dictionary holding a string
                // under that key; otherwise the fixed fallback text is returned.
                if (Error is Dictionary<string, object> dict &&
                    dict.TryGetValue("errorMessage", out var msg) &&
                    msg is string msgString)
                {
                    return msgString;
                }
                return "No message provided";
            }
        }
    }
}
