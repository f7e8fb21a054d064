using System.Text.Json.Serialization;
using System.Collections.Generic;
namespace Elvera.WebUI.ConnectorHostOutbound;

/// <param name="SduiRenderers">Dictionary that holds the per-document ID configs for SDUI rendering.</param>
public readonly record struct CAPIOptions(
    [property: JsonPropertyName("clientSupports")] CAPIFeature[] ClientSupports,
    [property: JsonPropertyName("clientConfigs")] Dictionary<string, string> ClientConfigs,
    [property: JsonPropertyName("sduiRenderers")] Dictionary<string, SDUIRendererConfig> SduiRenderers);
