using Elvera.Batteries.Errors;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;

namespace Elvera.Json
{
    /// <summary>
    /// A JSON document as a union: Null, Bool, Float, Integer, String, Array, Object. Text is
    /// parsed and written with Newtonsoft.Json.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public abstract class JsonValue : IEquatable<JsonValue>
    {
        public static class Tags
        {
            public const int Null = 0;
            public const int Bool = 1;
            public const int Float = 2;
            public const int Integer = 3;
            public const int String = 4;
            public const int Array = 5;
            public const int Object = 6;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _tag;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly JsonValue _unique_Null = new _Null();

        [DebuggerNonUserCode]
        internal JsonValue(int tag)
        {
            this._tag = tag;
        }

        public int Tag => this._tag;

        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static JsonValue Null => _unique_Null;

        [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
        public static JsonValue NewBool(bool item) => new Bool(item);

        [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
        public static JsonValue NewFloat(double item) => new Float(item);

        [CompilationMapping(SourceConstructFlags.UnionCase, 3)]
        public static JsonValue NewInteger(long item) => new Integer(item);

        [CompilationMapping(SourceConstructFlags.UnionCase, 4)]
        public static JsonValue NewString(string item) => new String(item);

        [CompilationMapping(SourceConstructFlags.UnionCase, 5)]
        public static JsonValue NewArray(FSharpList<JsonValue> item) => new Array(item);

        [CompilationMapping(SourceConstructFlags.UnionCase, 6)]
        public static JsonValue NewObject(JsonObject item) => new Object(item);

        [Serializable]
        internal sealed class _Null : JsonValue
        {
            internal _Null() : base(0) { }
        }

        [Serializable]
        public sealed class Bool : JsonValue
        {
            internal readonly bool item;
            internal Bool(bool item) : base(1) { this.item = item; }
            [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
            public bool Item => this.item;
        }

        [Serializable]
        public sealed class Float : JsonValue
        {
            internal readonly double item;
            internal Float(double item) : base(2) { this.item = item; }
            [CompilationMapping(SourceConstructFlags.Field, 2, 0)]
            public double Item => this.item;
        }

        [Serializable]
        public sealed class Integer : JsonValue
        {
            internal readonly long item;
            internal Integer(long item) : base(3) { this.item = item; }
            [CompilationMapping(SourceConstructFlags.Field, 3, 0)]
            public long Item => this.item;
        }

        [Serializable]
        public sealed class String : JsonValue
        {
            internal readonly string item;
            internal String(string item) : base(4) { this.item = item; }
            [CompilationMapping(SourceConstructFlags.Field, 4, 0)]
            public string Item => this.item;
        }

        [Serializable]
        public sealed class Array : JsonValue
        {
            internal readonly FSharpList<JsonValue> item;
            internal Array(FSharpList<JsonValue> item) : base(5) { this.item = item; }
            [CompilationMapping(SourceConstructFlags.Field, 5, 0)]
            public FSharpList<JsonValue> Item => this.item;
        }

        [Serializable]
        public sealed class Object : JsonValue
        {
            internal readonly JsonObject item;
            internal Object(JsonObject item) : base(6) { this.item = item; }
            [CompilationMapping(SourceConstructFlags.Field, 6, 0)]
            public JsonObject Item => this.item;
        }

        internal object CaseItem()
        {
            switch (this._tag)
            {
                case 1: return ((Bool)this).item;
                case 2: return ((Float)this).item;
                case 3: return ((Integer)this).item;
                case 4: return ((String)this).item;
                case 5: return ((Array)this).item;
                case 6: return ((Object)this).item;
                default: return null;
            }
        }

        public bool Equals(JsonValue obj)
        {
            return obj != null && this._tag == obj._tag
                && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(this.CaseItem(), obj.CaseItem());
        }

        public override bool Equals(object obj) => this.Equals(obj as JsonValue);

        public override int GetHashCode()
        {
            return -1640531527 + LanguagePrimitives.HashCompare.GenericHashIntrinsic(this.CaseItem()) + ((this._tag << 6) + (this._tag >> 2));
        }

        public override string ToString()
        {
            return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<JsonValue, string>, Unit, string, string, JsonValue>("%+A")).Invoke(this);
        }

        public static JsonValue ofPairs(IEnumerable<KeyValuePair<string, JsonValue>> pairs)
        {
            return NewObject(JsonObject.ofPairs(pairs));
        }

        public static JsonValue ofOptPairs(IEnumerable<FSharpOption<KeyValuePair<string, JsonValue>>> pairs)
        {
            return NewObject(JsonObject.ofOptPairs(pairs));
        }

        /// <summary>
        /// Parses one JSON document. Malformed text, or text after the document, gives
        /// ErrorWithMessage with the parser's message. Strings that look like dates stay strings.
        /// </summary>
        public static Result<JsonValue, JsonError> deserialize(string json)
        {
            try
            {
                using (JsonTextReader reader = new JsonTextReader(new StringReader(json)))
                {
                    reader.DateParseHandling = DateParseHandling.None;
                    reader.FloatParseHandling = FloatParseHandling.Double;
                    JToken token = JToken.ReadFrom(reader);
                    if (reader.Read())
                        throw new JsonReaderException("Additional text found in JSON string after finishing deserializing object.");
                    return Result<JsonValue, JsonError>.NewOk(ofToken(token));
                }
            }
            catch (Exception ex) when (ex is JsonException || ex is ArgumentNullException)
            {
                return Result<JsonValue, JsonError>.NewError(JsonError.NewErrorWithMessage(ex.Message));
            }
        }

        internal static JsonValue ofToken(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Boolean:
                    return NewBool((bool)token);
                case JTokenType.Float:
                    return NewFloat((double)token);
                case JTokenType.Integer:
                    object value = ((JValue)token).Value;
                    return value is long ? NewInteger((long)value) : NewFloat(Convert.ToDouble(value, CultureInfo.InvariantCulture));
                case JTokenType.String:
                    return NewString((string)token);
                case JTokenType.Array:
                    return NewArray(ListModule.OfSeq(Microsoft.FSharp.Collections.SeqModule.Map(FSharpFunc<JToken, JsonValue>.FromConverter(ofToken), (JArray)token)));
                case JTokenType.Object:
                    FSharpMap<string, JsonValue> map = MapModule.Empty<string, JsonValue>();
                    foreach (JProperty property in ((JObject)token).Properties())
                        map = map.Add(property.Name, ofToken(property.Value));
                    return NewObject(JsonObject.NewJsonObject(map));
                case JTokenType.Null:
                case JTokenType.Undefined:
                    return Null;
                default:
                    return NewString(token.ToString(Formatting.None));
            }
        }

        /// <summary>
        /// Writes compact JSON. Object keys come out in the order of the map, which is sorted.
        /// </summary>
        public static string serialize(JsonValue value)
        {
            StringWriter text = new StringWriter(CultureInfo.InvariantCulture);
            using (JsonTextWriter writer = new JsonTextWriter(text))
            {
                write(writer, value);
            }
            return text.ToString();
        }

        internal static void write(JsonWriter writer, JsonValue value)
        {
            switch (value._tag)
            {
                case 1: writer.WriteValue(((Bool)value).item); break;
                case 2: writer.WriteValue(((Float)value).item); break;
                case 3: writer.WriteValue(((Integer)value).item); break;
                case 4: writer.WriteValue(((String)value).item); break;
                case 5:
                    writer.WriteStartArray();
                    foreach (JsonValue item in ((Array)value).item)
                        write(writer, item);
                    writer.WriteEndArray();
                    break;
                case 6:
                    writer.WriteStartObject();
                    foreach (KeyValuePair<string, JsonValue> pair in ((Object)value).item.item)
                    {
                        writer.WritePropertyName(pair.Key);
                        write(writer, pair.Value);
                    }
                    writer.WriteEndObject();
                    break;
                default: writer.WriteNull(); break;
            }
        }
    }
}
