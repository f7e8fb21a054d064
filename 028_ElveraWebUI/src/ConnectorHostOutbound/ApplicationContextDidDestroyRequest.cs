/*
 * Identifies a destroyed application context by its id string, serialized as
 * "applicationContextId".
 */
using System.Text.Json.Serialization;


namespace Elvera.WebUI.ConnectorHostOutbound;


public readonly record struct ApplicationContextDidDestroyRequest(
    [property: JsonPropertyName("applicationContextId")]
    string ApplicationContextId
);
