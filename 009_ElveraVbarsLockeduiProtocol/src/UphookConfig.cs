using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Elvera.VbarsLockedui.Protocol;

/// <summary>
/// Configuration of a specific uphook.
/// </summary>
public class UphookConfig
{
    /// <summary>
    /// Content of a uphook.
    /// </summary>
    [JsonPropertyName("uphookContent")]
    public IDictionary<string, string> UphookContent { get; set; } = null!;

    /// <summary>
    /// Metadata of a uphook.
    /// </summary>
    [JsonPropertyName("uphookMetaData")]
    public IDictionary<string, string> UphookMetaData { get; set; } = null!;
}
