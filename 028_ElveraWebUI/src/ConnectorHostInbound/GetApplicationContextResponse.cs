/*
 * Wraps a single ApplicationContext value so that System.Text.Json writes it under the
 * applicationContext key.
 */
using System.Text.Json.Serialization;
using Elvera.WebUI.ConnectorHostShared;

namespace Elvera.WebUI.ConnectorHostInbound;

public readonly record struct GetApplicationContextResponse(
    [property: JsonPropertyName("applicationContext")]
    ApplicationContext ApplicationContext
);
