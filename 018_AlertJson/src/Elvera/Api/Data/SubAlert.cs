using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Elvera.Json;

namespace Elvera.Api.Data
{
    /// <summary>A part of a multi-range alert.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class SubAlert
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<string> _label;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal TransformJson _transformJson;

        public SubAlert(string id, FSharpOption<string> label, TransformJson transformJson)
        {
            this._id = id;
            this._label = label;
            this._transformJson = transformJson;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public string id => this._id;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public FSharpOption<string> label => this._label;

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public TransformJson transformJson => this._transformJson;

        public static JsonReader<SubAlert> jsonReader =>
            AutoOpens.readJson.Bind(JsonR.@field("id", JsonR.Weak.@string), new AlertJson.JsonReaderFactories.SubAlertLabelReader());
    }
}
