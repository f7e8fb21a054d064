/*
 * Pairs a legacy assistant panel with an open source, stored under the JSON keys panel and source.
 */
using System.Text.Json.Serialization;

namespace Elvera.WebUI.ConnectorHostInboundNativeUX;

public readonly record struct OpenLegacyAssistantRequest(
    [property: JsonPropertyName("panel")]
    LegacyAssistantPanel Panel,
    [property: JsonPropertyName("source")]
    OpenLegacyAssistantSource Source
);
