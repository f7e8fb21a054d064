using Elvera.Batteries.Errors;
using Microsoft.FSharp.Core;
using System;
using System.Diagnostics;

namespace Elvera.Json
{
    /// <summary>
    /// A reader: the function from a JsonValue to the value read or the JsonError.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public sealed class JsonReader<T>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpFunc<JsonValue, Result<T, JsonError>> item;

        [DebuggerNonUserCode]
        internal JsonReader(FSharpFunc<JsonValue, Result<T, JsonError>> item)
        {
            this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static JsonReader<T> NewJsonReader(FSharpFunc<JsonValue, Result<T, JsonError>> item) => new JsonReader<T>(item);

        public int Tag => 0;

        [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
        public FSharpFunc<JsonValue, Result<T, JsonError>> Item => this.item;
    }
}
