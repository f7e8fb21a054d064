using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Elvera.Json;

namespace Elvera.Api.Data
{
    /// <summary>One alternative: the operations ("ops") that turn the context into it.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class TransformJsonAlternative
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal TransformJsonAlternativeOp[] _operations;

        public TransformJsonAlternative(TransformJsonAlternativeOp[] operations)
        {
            this._operations = operations;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public TransformJsonAlternativeOp[] operations => this._operations;

        public static JsonReader<TransformJsonAlternative> jsonReader =>
            AutoOpens.readJson.Bind(JsonR.@field("ops", JsonR.arrayOf(TransformJsonAlternativeOp.jsonReader)), new AlertJson.JsonReaderFactories.AlternativeArrayContinuation());
    }
}
