/*
 * Holds an array of ApplicationContextMetadata entries that System.Text.Json writes under the
 * applicationContexts key.
 */
using System.Text.Json.Serialization;
using Elvera.WebUI.ConnectorHostShared;

namespace Elvera.WebUI.ConnectorHostInbound;

public readonly record struct ListApplicationContextsResponse(
    [property: JsonPropertyName("applicationContexts")]
    ApplicationContextMetadata[] ApplicationContexts
);
