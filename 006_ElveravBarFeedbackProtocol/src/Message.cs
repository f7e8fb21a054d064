using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.vBarFeedback.Protocol;

[JsonConverter(typeof(MessageJsonConverter))]
public abstract class Message : ProtocolMessage
{
    // Each message lists ProtocolMessage again with its own settable Id, which this reads.
    [JsonPropertyName("id")]
    public int Id => ((ProtocolMessage)this).Id;
}

/// <summary>
/// JSON converter that reads objects with varying types and converts them to the Message class. The converter first
/// checks the returned message to see if the action is included, which indicates the type of the mesage. Then, it
/// deserializes the message to one of the child classes.
/// </summary>
public class MessageJsonConverter : JsonConverter<Message>
{
    /// <summary>
    /// The discriminator is kept as UTF-8 bytes so ValueTextEquals can compare raw property names
    /// without allocating a string each time.
    /// </summary>
    private static readonly byte[] TypeDiscriminator = System.Text.Encoding.UTF8.GetBytes("action");

    /// <summary>
    /// Only the first "action" property decides the subtype, wherever it sits in the object; later
    /// duplicates are ignored.
    /// </summary>
    public override Message Read(
        ref Utf8JsonReader reader,
        Type typeToConvert,
        JsonSerializerOptions options)
    {
        if (reader.TokenType != JsonTokenType.StartObject)
        {
            throw new JsonException("Expected StartObject token");
        }

        // Make a copy of the reader that points to the same location as the original. This is used for looking ahead in
        // the reader, without affecting the original instance.
        var discriminatorReader = reader;

        // Find the discriminator property; in our case, "action". We search for the discriminator until we reach the
        // last JSON token.
        string actionProperty = null;
        // Reading ahead on the struct copy leaves the caller's reader at StartObject, so the
        // chosen subtype converter still sees the whole object.
        while (discriminatorReader.Read())
        {
            if (discriminatorReader.TokenType != JsonTokenType.PropertyName)
            {
                continue;
            }

            if (!discriminatorReader.ValueTextEquals(TypeDiscriminator))
            {
                // We found a property that is not "action". Skip its value and continue reading until we find a match
                // or get to the end of the message if there is none.
                discriminatorReader.TrySkip();
                continue;
            }

            // The value of the first "action" field specifies what class the message deserializes into.
            discriminatorReader.Read();
            // GetString throws if the value is not a string or null; a null value leaves
            // actionProperty null and ends in the missing-property error.
            actionProperty = discriminatorReader.GetString();
            break;
        }

        // If we did not find an "action" property, there is an error with the formatting of the message and we throw
        // an exception.
        if (actionProperty == null)
        {
            throw new JsonException("Missing required property: action");
        }

        // Finally, perform the deserialization. Once we find the value for the action, we use the options.GetConverter
        // method to get the right conerter for the type, and then read the whole message and output it as an instance
        // of Message of the specific subtype it belongs to.
        switch (actionProperty)
        {
            case "vbar_feedback:vBarFeedbackRequest":
            {
                JsonConverter<MessageVBarFeedbackRequest> jsonConverter = (JsonConverter<MessageVBarFeedbackRequest>)options.GetConverter(typeof(MessageVBarFeedbackRequest));
                // The reader passed by ref is the original, still at StartObject; the subtype
                // converter consumes the whole object and leaves the reader where the caller
                // expects it.
                return jsonConverter.Read(ref reader, typeof(MessageVBarFeedbackRequest), options);
            }

            case "vbar_feedback:vBarFeedbackResponse":
            {
                JsonConverter<MessageVBarFeedbackResponse> jsonConverter = (JsonConverter<MessageVBarFeedbackResponse>)options.GetConverter(typeof(MessageVBarFeedbackResponse));
                return jsonConverter.Read(ref reader, typeof(MessageVBarFeedbackResponse), options);
            }

            // An unknown action raises ArgumentException, not JsonException, so callers catching
            // only JsonException will not see it.
            default:
                throw new ArgumentException($"Bad Action_ value: {actionProperty}");
        }
    }

    public override void Write(
        Utf8JsonWriter writer,
        Message value,
        JsonSerializerOptions options)
    {
        // Serializing by the runtime type writes the subclass's properties, including its "action"
        // field, instead of only the base Message members.
        JsonSerializer.Serialize(writer, value, value.GetType(), options);
    }
}
