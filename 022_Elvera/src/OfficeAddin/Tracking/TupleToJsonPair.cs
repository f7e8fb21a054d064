using System;
using System.Collections.Generic;
using Elvera.Json;
using Microsoft.FSharp.Core;

namespace OfficeAddin.Tracking
{
    /// <summary>A (name, text) pair of a log message as a JSON pair; null text becomes JSON null.</summary>
    [Serializable]
    internal sealed class TupleToJsonPair : FSharpFunc<ValueTuple<string, string>, KeyValuePair<string, JsonValue>>
    {
        public override KeyValuePair<string, JsonValue> Invoke(ValueTuple<string, string> pair)
        {
            return TrackingHelpers.MakeStringPair(pair.Item1, pair.Item2);
        }
    }
}
