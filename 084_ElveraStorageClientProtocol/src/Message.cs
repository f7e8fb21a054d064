using System.Text.Json.Serialization;

namespace Elvera.StorageClient.Protocol
{
    /// <summary>
    /// Deserializing as Message routes through the action field to pick the concrete type.
    /// </summary>
    [JsonConverter(typeof(MessageJsonConverter))]
    public abstract class Message : ProtocolMessage
    {
        /// <summary>
        /// Each concrete message hides this with its own settable Id, which is what gets
        /// serialized; it lists ProtocolMessage again, so this reads that Id.
        /// </summary>
        [JsonPropertyName("id")]
        public int Id => ((ProtocolMessage)this).Id;
    }
}
