/*
 * Reads a JSON object as the concrete Message subtype named by its action property, and writes a
 * Message through its runtime type. Reading first scans a copy of the reader for the action value,
 * then hands the untouched original, still at the object's start, to that subtype's converter.
 */
using System;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.VbarsLockedui.Protocol;

public class MessageJsonConverter : JsonConverter<Message>
{
    private static readonly byte[] TypeDiscriminator = Encoding.UTF8.GetBytes("action");

    public override Message Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        if (reader.TokenType != JsonTokenType.StartObject)
        {
            throw new JsonException("Expected StartObject token");
        }

        // Peek to find the type discriminator
        var peekReader = reader;
        string? actionValue = null;
        
        // Utf8JsonReader is a struct, so peekReader advances on its own and the original reader
        // stays at StartObject.
        while (peekReader.Read())
        {
            if (peekReader.TokenType == JsonTokenType.PropertyName)
            {
                if (peekReader.ValueTextEquals(TypeDiscriminator))
                {
                    peekReader.Read();
                    actionValue = peekReader.GetString();
                    break;
                }
                else
                {
                    // Skipping the value keeps property names nested inside an object or array
                    // from being taken for a top-level action.
                    peekReader.TrySkip();
                }
            }
        }

        if (actionValue == null)
        {
            throw new JsonException("Missing required property: action");
        }

        // Deserialize based on action
        switch (actionValue)
        {
            case "vbars_lockedui:updateFreeUnlocks":
                return ((JsonConverter<MessageUpdateFreeUnlocks>)options.GetConverter(typeof(MessageUpdateFreeUnlocks)))
                    .Read(ref reader, typeof(MessageUpdateFreeUnlocks), options);
            case "vbars_lockedui:freeLookEvent":
                return ((JsonConverter<MessageFreeLookEvent>)options.GetConverter(typeof(MessageFreeLookEvent)))
                    .Read(ref reader, typeof(MessageFreeLookEvent), options);
            default:
                throw new ArgumentException($"Bad Action_ value: {actionValue}");
        }
    }

    public override void Write(Utf8JsonWriter writer, Message value, JsonSerializerOptions options)
    {
        // Passing the runtime type writes the concrete subtype's properties, including its action.
        JsonSerializer.Serialize(writer, value, value.GetType(), options);
    }
}
