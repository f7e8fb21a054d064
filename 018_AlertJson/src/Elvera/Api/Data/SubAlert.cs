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
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _highlightText;

        public SubAlert(string id, FSharpOption<string> label, TransformJson transformJson, string highlightText)
        {
            this._id = id;
            this._label = label;
            this._transformJson = transformJson;
            this._highlightText = highlightText;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public string id => this._id;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public FSharpOption<string> label => this._label;

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public TransformJson transformJson => this._transformJson;

        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public string highlightText => this._highlightText;

        public static JsonReader<SubAlert> jsonReader =>
            AutoOpens.readJson.Bind(JsonR.@field("id", JsonR.Weak.@string), new AlertJson.JsonReaderFactories.SubAlertLabelReader());
    }
}
