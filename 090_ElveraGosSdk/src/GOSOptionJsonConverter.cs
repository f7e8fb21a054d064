using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using LanguageExt;

namespace Elvera.Gos.Sdk
{
    /// <summary>
    /// Reads and writes LanguageExt's Option&lt;T&gt; as T: Some writes its value, None writes null
    /// (properties marked WhenWritingDefault leave None out), and a JSON null reads as None.
    /// </summary>
    internal class GOSOptionJsonConverter : JsonConverterFactory
    {
        public override bool CanConvert(Type typeToConvert)
        {
            return typeToConvert.IsGenericType && typeToConvert.GetGenericTypeDefinition() == typeof(Option<>);
        }

        public override JsonConverter CreateConverter(Type typeToConvert, JsonSerializerOptions options)
        {
            return (JsonConverter)Activator.CreateInstance(
                typeof(OptionConverter<>).MakeGenericType(typeToConvert.GetGenericArguments()[0]))!;
        }

        private class OptionConverter<T> : JsonConverter<Option<T>>
        {
            public override bool HandleNull => true;

            public override Option<T> Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                if (reader.TokenType == JsonTokenType.Null)
                {
                    return Option<T>.None;
                }

                return Prelude.Optional(JsonSerializer.Deserialize<T>(ref reader, options)!);
            }

            public override void Write(Utf8JsonWriter writer, Option<T> value, JsonSerializerOptions options)
            {
                value.Match(
                    some => JsonSerializer.Serialize(writer, some, options),
                    () => writer.WriteNullValue());
            }
        }
    }
}
