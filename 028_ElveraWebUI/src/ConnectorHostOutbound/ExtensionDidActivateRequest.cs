/*
 * Announces that an extension activated, carrying its activation state under the key "state".
 */
using System.Text.Json.Serialization;


namespace Elvera.WebUI.ConnectorHostOutbound;


public readonly record struct ExtensionDidActivateRequest(
    [property: JsonPropertyName("state")]
    ExtensionActivationState State
);
