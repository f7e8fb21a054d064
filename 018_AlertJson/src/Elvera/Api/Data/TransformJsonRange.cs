using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Elvera.Json;

namespace Elvera.Api.Data
{
    /// <summary>A range of the text: "s" is its start, "e" its end.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class TransformJsonRange
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int _start;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int _end;

        public TransformJsonRange(int start, int end)
        {
            this._start = start;
            this._end = end;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public int start => this._start;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public int end => this._end;

        public static JsonReader<TransformJsonRange> jsonReader =>
            AutoOpens.readJson.Bind(JsonR.@field("s", JsonR.@int), new AlertJson.JsonReaderFactories.RangeStartReader());
    }
}
