/*
 * Carries a URL string and the boolean isUpgradeFlowInitiator, each mapped to its camelCase JSON
 * key.
 */
using System.Text.Json.Serialization;

namespace Elvera.WebUI.ConnectorHostInboundNativeUX;

public readonly record struct ExecuteUphookRequest(
    [property: JsonPropertyName("url")]
    string Url,
    [property: JsonPropertyName("isUpgradeFlowInitiator")]
    bool IsUpgradeFlowInitiator
);
