/*
 * Immutable JSON payload naming one alert by id, an alternative index and a feed form, which may
 * be null.
 */
namespace Elvera.WebUI.ConnectorHostInboundAlerts;

using System.Text.Json.Serialization;

public readonly record struct ApplyAlertInfo(
    [property: JsonPropertyName("alertId")]
    string AlertId, 
    [property: JsonPropertyName("alternativeIndex")]
    int AlternativeIndex,
    [property: JsonPropertyName("feedForm")]
    FeedForm? FeedForm);
