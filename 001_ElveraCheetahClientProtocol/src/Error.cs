using System.Text.Json.Serialization;

namespace Elvera.CheetahClient.Protocol
{
    /// <summary>
    /// The error of a failed request, sent with a result: what the user is told.
    /// Unknown fields are skipped on reading.
    /// </summary>
    public class Error
    {
        [JsonPropertyName("message")]
        public string Message { get; set; }
    }
}
