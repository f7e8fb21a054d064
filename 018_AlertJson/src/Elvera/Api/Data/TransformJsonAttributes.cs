using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Elvera.Json;

namespace Elvera.Api.Data
{
    /// <summary>The attributes of an alternative operation.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class TransformJsonAttributes
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string _type;

        public TransformJsonAttributes(string type)
        {
            this._type = type;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public string type => this._type;

        public static JsonReader<TransformJsonAttributes> jsonReader =>
            AutoOpens.readJson.Bind(JsonR.@field("type", JsonR.@string), new AlertJson.JsonReaderFactories.AttributesContinuation());
    }
}
