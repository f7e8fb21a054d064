/*
 * A message type with a fixed action string, which MessageJsonConverter matches to choose this
 * type when reading.
 */
using System.Text.Json.Serialization;

namespace Elvera.VbarsLockedui.Protocol;

public class MessageFreeLookEvent : Message, ClientMessage
{
    [JsonPropertyName("action")]
    public string? Action_
    {
        // ReSharper disable once InconsistentNaming
        get => "vbars_lockedui:freeLookEvent";
    }

    [JsonPropertyName("id")]
    public new int Id { get; set; }
}
