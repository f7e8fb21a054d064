using System;
using System.Collections.Generic;
using Elvera.Json;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using OfficeAddin.Tracking;

namespace Elvera.Tracking.Statsc
{
    /// <summary>One statsd metric: its name (tag) and value.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class Metric
    {
        internal readonly string tag;
        internal readonly MetricValue value;

        public Metric(string tag, MetricValue value)
        {
            this.tag = tag;
            this.value = value;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public string Tag
        {
            get { return this.tag; }
        }

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public MetricValue Value
        {
            get { return this.value; }
        }

        /// <summary>
        /// The statsd JSON form: one key per statsd type, each holding the metrics of that type grouped
        /// by tag, e.g. {"c":{"addin.loaded":[1,1]},"ms":{"doc.open":[120.5]}}.
        /// </summary>
        public static JsonValue AsStatsdJsonValue(IEnumerable<Metric> metrics)
        {
            IEnumerable<Tuple<string, IEnumerable<Metric>>> byType = SeqModule.GroupBy<Metric, string>(new MetricHelpers.MetricTypeName(), metrics);
            IEnumerable<Tuple<string, JsonValue>> pairs = SeqModule.Map<Tuple<string, IEnumerable<Metric>>, Tuple<string, JsonValue>>(new MetricHelpers.GroupToJsonMapper(new MetricHelpers.MetricValueToJson()), byType);
            return JsonValue.NewObject(JsonObject.NewJsonObject(MapModule.OfSeq<string, JsonValue>(pairs)));
        }
    }
}
