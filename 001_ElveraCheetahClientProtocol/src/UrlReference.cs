using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.CheetahClient.Protocol
{
    /// <summary>
    /// An URL related to a reference used for the generating the result.
    /// </summary>
public class UrlReference
{
    /// <summary>
    /// URL.
    /// </summary>
    [JsonPropertyName("url")]
    public string Url { get; set; }

    /// <summary>
    /// Corresponding reference.
    /// </summary>
    [JsonPropertyName("referenceId")]
    public string ReferenceId { get; set; }
}
}
