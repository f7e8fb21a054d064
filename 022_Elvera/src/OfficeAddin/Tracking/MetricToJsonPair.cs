using System;
using System.Collections.Generic;
using Elvera.Json;
using Microsoft.FSharp.Core;

namespace OfficeAddin.Tracking
{
    /// <summary>A latency metric as a JSON pair: its name and value.</summary>
    [Serializable]
    internal sealed class MetricToJsonPair : FSharpFunc<KeyValuePair<string, double>, KeyValuePair<string, JsonValue>>
    {
        public override KeyValuePair<string, JsonValue> Invoke(KeyValuePair<string, double> metric)
        {
            return new KeyValuePair<string, JsonValue>(metric.Key, JsonValue.NewFloat(metric.Value));
        }
    }
}
