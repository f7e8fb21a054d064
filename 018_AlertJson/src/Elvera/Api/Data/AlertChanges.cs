using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Elvera.Json;

namespace Elvera.Api.Data
{
    /// <summary>An "alert_changes" message: new extra properties of an alert.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class AlertChanges
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal AlertExtraProperties _extraProperties;

        public AlertChanges(string id, AlertExtraProperties extraProperties)
        {
            this._id = id;
            this._extraProperties = extraProperties;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public string id => this._id;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public AlertExtraProperties extra_properties => this._extraProperties;

        public static JsonReader<AlertChanges> jsonReader =>
            AutoOpens.readJson.Bind(JsonR.@field("id", JsonR.Weak.@string), new AlertJson.JsonReaderFactories.AlertChangesReader());
    }
}
