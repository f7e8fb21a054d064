/*
 * Identifies the focused application context by its id, serialized as "applicationContextId".
 */
using System.Text.Json.Serialization;


namespace Elvera.WebUI.ConnectorHostOutbound;


public readonly record struct ApplicationContextDidFocusRequest(
    [property: JsonPropertyName("applicationContextId")]
    string ApplicationContextId
);
