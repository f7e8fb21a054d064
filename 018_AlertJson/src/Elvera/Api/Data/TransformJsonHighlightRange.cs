using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Elvera.Json;

namespace Elvera.Api.Data
{
    /// <summary>A highlighted range and which highlight it is.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class TransformJsonHighlightRange
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int _start;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int _end;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal TransformJsonHighlightRangeType _type;

        public TransformJsonHighlightRange(int start, int end, TransformJsonHighlightRangeType type)
        {
            this._start = start;
            this._end = end;
            this._type = type;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public int start => this._start;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public int end => this._end;

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public TransformJsonHighlightRangeType type => this._type;

        public static JsonReader<TransformJsonHighlightRange> jsonReader =>
            AutoOpens.readJson.Bind(JsonR.@field("s", JsonR.@int), new AlertJson.JsonReaderFactories.HighlightRangeStartReader());
    }
}
