using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Elvera.Json
{
    /// <summary>
    /// The fields of a JSON object, keyed by name.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public sealed class JsonObject : IEquatable<JsonObject>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpMap<string, JsonValue> item;

        [DebuggerNonUserCode]
        internal JsonObject(FSharpMap<string, JsonValue> item)
        {
            this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static JsonObject NewJsonObject(FSharpMap<string, JsonValue> item) => new JsonObject(item);

        public int Tag => 0;

        [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
        public FSharpMap<string, JsonValue> Item => this.item;

        /// <summary>
        /// A later pair with the same name replaces an earlier one.
        /// </summary>
        public static JsonObject ofPairs(IEnumerable<KeyValuePair<string, JsonValue>> pairs)
        {
            FSharpMap<string, JsonValue> map = MapModule.Empty<string, JsonValue>();
            foreach (KeyValuePair<string, JsonValue> pair in pairs)
                map = map.Add(pair.Key, pair.Value);
            return new JsonObject(map);
        }

        /// <summary>
        /// None entries are left out.
        /// </summary>
        public static JsonObject ofOptPairs(IEnumerable<FSharpOption<KeyValuePair<string, JsonValue>>> pairs)
        {
            return ofPairs(SeqModule.Choose(FSharpFunc<FSharpOption<KeyValuePair<string, JsonValue>>, FSharpOption<KeyValuePair<string, JsonValue>>>.FromConverter(p => p), pairs));
        }

        /// <summary>
        /// All fields of both objects; where a name is in both, b's value is kept.
        /// </summary>
        [CompilationArgumentCounts(new int[] { 1, 1 })]
        public static JsonObject union(JsonObject a, JsonObject b)
        {
            FSharpMap<string, JsonValue> map = a.item;
            foreach (KeyValuePair<string, JsonValue> pair in b.item)
                map = map.Add(pair.Key, pair.Value);
            return new JsonObject(map);
        }

        public bool Equals(JsonObject obj) => obj != null && this.item.Equals(obj.item);

        public override bool Equals(object obj) => this.Equals(obj as JsonObject);

        public override int GetHashCode() => this.item.GetHashCode();

        public override string ToString()
        {
            return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<JsonObject, string>, Unit, string, string, JsonObject>("%+A")).Invoke(this);
        }
    }
}
