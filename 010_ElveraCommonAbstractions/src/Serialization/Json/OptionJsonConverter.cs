using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using LanguageExt;

namespace Elvera.Common.Serialization.Json
{
    /// <summary>
    /// System.Text.Json converter for LanguageExt's Option: None is written as null and null reads
    /// as None; Some is written as its value.
    /// </summary>
    public sealed class OptionJsonConverter : JsonConverterFactory
    {
        public override bool CanConvert(Type typeToConvert) =>
            typeToConvert.IsGenericType && typeToConvert.GetGenericTypeDefinition() == typeof(Option<>);

        public override JsonConverter CreateConverter(Type typeToConvert, JsonSerializerOptions options) =>
            (JsonConverter)Activator.CreateInstance(typeof(OptionConverter<>).MakeGenericType(typeToConvert.GetGenericArguments()[0]));

        private sealed class OptionConverter<T> : JsonConverter<Option<T>>
        {
            public override bool HandleNull => true;

            public override Option<T> Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) =>
                reader.TokenType == JsonTokenType.Null
                    ? Option<T>.None
                    : Prelude.Optional(JsonSerializer.Deserialize<T>(ref reader, options));

            public override void Write(Utf8JsonWriter writer, Option<T> value, JsonSerializerOptions options) =>
                value.Match(
                    some => JsonSerializer.Serialize(writer, some, options),
                    () => writer.WriteNullValue());
        }
    }
}
