using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Elvera.Json;

namespace Elvera.Api.Interfaces
{
    /// <summary>The error that made a checking session bad.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public sealed class CapiSessionError
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly Tuple<string, JsonValue> item;

        internal CapiSessionError(Tuple<string, JsonValue> item)
        {
            this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static CapiSessionError NewCapiSessionError(Tuple<string, JsonValue> item) => new CapiSessionError(item);

        public int Tag => 0;

        [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
        public Tuple<string, JsonValue> Item => this.item;
    }
}
