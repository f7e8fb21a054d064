using System;
using System.Collections.Generic;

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
                // Reads errorMessage only when Error is a string-keyed dictionary holding a string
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
