/*
 * Maps the generate type enum to and from the lowercase JSON strings compose and rephrase through
 * a custom converter attached to the enum itself.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.CheetahClient.Protocol
{
    [JsonConverter(typeof(MessageCheetahGenerateTypeJsonConverter))]
    public enum MessageCheetahGenerateType
    {
        Compose,
        Rephrase,
    }

    public class MessageCheetahGenerateTypeJsonConverter : JsonConverter<MessageCheetahGenerateType>
    {
        public override MessageCheetahGenerateType Read(ref Utf8JsonReader reader, System.Type typeToConvert, JsonSerializerOptions options)
        {
            // Reads the token as a string, so a JSON string is expected; matching is exact and
            // case-sensitive, so "Compose" does not match.
            var value = JsonSerializer.Deserialize<string>(ref reader, options);
            switch (value)
            {
                case "compose":
                    return MessageCheetahGenerateType.Compose;
                case "rephrase":
                    return MessageCheetahGenerateType.Rephrase;
            }
            // Any other value, including null, ends in an ArgumentException rather than falling
            // back to a default member.
            throw new System.ArgumentException($"Bad MessageCheetahGenerateType value: {value}");
        }

        public override void Write(Utf8JsonWriter writer, MessageCheetahGenerateType value, JsonSerializerOptions options)
        {
            // Each member is written as the same lowercase string Read accepts, so a round trip
            // gives back the same member.
            switch (value)
            {
                case MessageCheetahGenerateType.Compose:
                    JsonSerializer.Serialize(writer, "compose", options);
                    break;
                case MessageCheetahGenerateType.Rephrase:
                    JsonSerializer.Serialize(writer, "rephrase", options);
                    break;
            }
        }
    }
}
