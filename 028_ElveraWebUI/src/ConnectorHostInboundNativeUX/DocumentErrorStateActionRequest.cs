/*
 * Wraps a single document error-state action, carried in JSON under the key action.
 */
using System.Text.Json.Serialization;

namespace Elvera.WebUI.ConnectorHostInboundNativeUX;

public readonly record struct DocumentErrorStateActionRequest(
    [property: JsonPropertyName("action")]
    DocumentErrorStateAction Action
);
