/*
 * Carries one application context ID, read and written under the JSON name applicationContextId.
 */
using System.Text.Json.Serialization;

namespace Elvera.WebUI.ConnectorHostInbound;

public readonly record struct GetApplicationContextRequest(
    [property: JsonPropertyName("applicationContextId")]
    string ApplicationContextId
);
