using System;
using System.Collections.Generic;
using Elvera.AddIn.Interfaces.Diagnostics;
using Elvera.Json;
using Microsoft.FSharp.Core;

namespace OfficeAddin.Tracking
{
    /// <summary>A crash of the host for the stability record: its message and when it happened (UTC, "u" format).</summary>
    [Serializable]
    internal sealed class CrashInfoToJson : FSharpFunc<CrashInfo, JsonValue>
    {
        public override JsonValue Invoke(CrashInfo info)
        {
            return JsonValue.ofPairs(new[]
            {
                TrackingHelpers.MakeStringPair("message", info.Message),
                TrackingHelpers.MakeStringPair("dateTime", info.DateTime.ToUniversalTime().ToString("u"))
            });
        }
    }
}
