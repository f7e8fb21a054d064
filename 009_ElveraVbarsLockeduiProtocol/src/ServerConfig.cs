/*
 * Holds a free-unlock count and a uphook map under the same JSON names as
 * MessageUpdateFreeUnlocks; UphookConfigs stays null when the JSON omits it.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Elvera.VbarsLockedui.Protocol;

/// <summary>
/// Configuration specific for a server.
/// </summary>
public class ServerConfig : UnlocksState
{
    [JsonPropertyName("freeUnlocks")]
    public int FreeUnlocks { get; set; } = 0;

    [JsonPropertyName("uphookConfigs")]
    public IDictionary<string, UphookConfig> UphookConfigs { get; set; } = null!;
}
