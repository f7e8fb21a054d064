/*
 * Maps LanguageExt Option values to and from JSON: a JSON null reads as None, any other token as
 * Some, and None writes nothing.
 */
using Newtonsoft.Json;
using System;


namespace Elvera.Services.CoreApi.Models
{
    /// <summary>
    /// Reading yields Some for a value, and a JSON null becomes None.
    /// </summary>
    public class OptionConverter<T> : JsonConverter<LanguageExt.Option<T>>
    {
        public override LanguageExt.Option<T> ReadJson(JsonReader reader, Type objectType, LanguageExt.Option<T> existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                return LanguageExt.Option<T>.None;
            }
            // The inner value is read with the calling serializer, so T's own converters and
            // settings still apply.
            return LanguageExt.Option<T>.Some(serializer.Deserialize<T>(reader));
        }

        public override void WriteJson(JsonWriter writer, LanguageExt.Option<T> value, JsonSerializer serializer)
        {
            value.IfSome(val => serializer.Serialize(writer, val));
        }
    }
}
