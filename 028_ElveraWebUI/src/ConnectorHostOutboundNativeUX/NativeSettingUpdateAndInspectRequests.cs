/*
 * JSON request payloads for native settings: a batch of updates, each pairing a setting identifier
 * with its new value as a string.
 */
using System.Text.Json.Serialization;

namespace Elvera.WebUI.ConnectorHostOutboundNativeUX;

public readonly record struct NativeSettingUpdate(
    [property: JsonPropertyName("settingId")] NativeSettingId SettingId,
    [property: JsonPropertyName("newValue")] string NewValue
);

public readonly record struct NativeSettingUpdateRequest(
    [property: JsonPropertyName("updates")] NativeSettingUpdate[] Updates
);

/// <summary>
/// Has no properties, so it serializes to an empty JSON object.
/// </summary>
public readonly record struct InspectCommandRequest { }
