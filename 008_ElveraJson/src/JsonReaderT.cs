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

        /// <summary>("name", default) ./! reader: the field read with the reader, or the default when it is absent or null.</summary>
        public static JsonReader<T> op_DotDivideBang(Tuple<string, T> field, JsonReader<T> reader) =>
            JsonReader.map(FSharpFunc<FSharpOption<T>, T>.FromConverter(value => value == null ? field.Item2 : value.Value), JsonR.optOptionField(field.Item1, reader));

        /// <summary>f &lt;!&gt; reader: the reader's value mapped with f.</summary>
        public static JsonReader<b> op_LessBangGreater<a, b>(FSharpFunc<a, b> f, JsonReader<a> reader) => JsonReader.map(f, reader);

        /// <summary>f &lt;*&gt; reader: the function read by f applied to the value the reader reads.</summary>
        public static JsonReader<b> op_LessMultiplyGreater<a, b>(JsonReader<FSharpFunc<a, b>> f, JsonReader<a> reader) => JsonReader.apply(f, reader);
    }
}
