namespace Elvera.DisposableCheetah.Protocol;

using System;
using System.Text.Json;
using System.Text.Json.Serialization;

/// <summary>
/// A message exchanged over the protocol.
/// </summary>
[JsonConverter(typeof(MessageJsonConverter))]
public abstract class Message : ProtocolMessage
{
    /// <summary>
    /// Gets the message ID.
    /// Identifies a single request sent from the client and its result or a single unsolicited result sent from the server.
    /// Each message lists ProtocolMessage again with its own settable Id, which this reads.
    /// </summary>
    [JsonPropertyName("id")]
    public int Id => ((ProtocolMessage)this).Id;

    /// <summary>
    /// Gets the correlation ID.
    /// </summary>
    [JsonPropertyName("correlationId")]
    public string CorrelationId { get; }

    /// <summary>
    /// Gets the debug info JSON.
    /// This field should not be interpreted by the clients in any way.
    /// </summary>
    [JsonPropertyName("debugInfoJson")]
    public string DebugInfoJson { get; }
}

/// <summary>
/// JSON converter for Message.
/// </summary>
public class MessageJsonConverter : JsonConverter<Message>
{
    /// <inheritdoc/>
    public override Message Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        // The reader copy is kept at the object's start. The concrete Deserialize below rereads
        // the object from there.
        var readerClone = reader;

        // The "action" property is the discriminator, and every message subclass writes it through
        // its Action_ property. The literal strings here must stay equal to those Action_ values.
        var action = JsonDocument.ParseValue(ref reader).RootElement.GetProperty("action").GetString();

        // Client and server messages share this single converter. An unknown action, or a null
        // one, throws ArgumentException.
        return action switch
        {
            "disposable_cheetah:getActions" => JsonSerializer.Deserialize<MessageGetActions>(ref readerClone, options),
            "disposable_cheetah:invokeCommand" => JsonSerializer.Deserialize<MessageInvokeCommand>(ref readerClone, options),
            "disposable_cheetah:availableActions" => JsonSerializer.Deserialize<MessageAvailableActions>(ref readerClone, options),
            "disposable_cheetah:resultSuccess" => JsonSerializer.Deserialize<MessageResultSuccess>(ref readerClone, options),
            "disposable_cheetah:partialResult" => JsonSerializer.Deserialize<MessagePartialResult>(ref readerClone, options),
            "disposable_cheetah:resultFailure" => JsonSerializer.Deserialize<MessageResultFailure>(ref readerClone, options),
            _ => throw new ArgumentException($"Bad Action_ value: {action}"),
        };
    }

    /// <inheritdoc/>
    public override void Write(Utf8JsonWriter writer, Message value, JsonSerializerOptions options)
    {
        // Writing by runtime type picks up the subclass's "new" Id, CorrelationId and
        // DebugInfoJson members and its Action_ value.
        JsonSerializer.Serialize(writer, value, value.GetType(), options);
    }
}
