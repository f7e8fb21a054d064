using System.Text.Json.Serialization;

namespace Elvera.VbarsLockedui.Protocol;

/// <summary>
/// Reading any Message goes through the converter, which picks the concrete type from the action
/// property.
/// </summary>
[JsonConverter(typeof(MessageJsonConverter))]
public abstract class Message : ProtocolMessage
{
    // Each message lists ProtocolMessage again with its own settable Id, which this reads.
    [JsonPropertyName("id")]
    public int Id => ((ProtocolMessage)this).Id;
}
