using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Elvera.VbarsLockedui.Protocol;

/// <summary>
/// Invoked when the server updates the client unlock state.
/// </summary>
public class MessageUpdateFreeUnlocks : Message, ServerMessage, UnlocksState
{
    /// <summary>
    /// Fixed value matching the converter's dispatch string.
    /// </summary>
    [JsonPropertyName("action")]
    public string? Action_
    {
        // ReSharper disable once InconsistentNaming
        get => "vbars_lockedui:updateFreeUnlocks";
    }

    /// <summary>
    /// Hides the get-only base Id so it can be set on read.
    /// </summary>
    [JsonPropertyName("id")]
    public new int Id { get; set; }

    [JsonPropertyName("freeUnlocks")]
    public int FreeUnlocks { get; set; } = 0;

    /// <summary>
    /// Stays null when the property is absent from the JSON.
    /// </summary>
    [JsonPropertyName("uphookConfigs")]
    public IDictionary<string, UphookConfig> UphookConfigs { get; set; } = null!;
}
