/*
 * Carries a newly created application context's metadata as one JSON object under "metadata".
 */
using System.Text.Json.Serialization;
using Elvera.WebUI.ConnectorHostShared;


namespace Elvera.WebUI.ConnectorHostOutbound;


public readonly record struct ApplicationContextDidCreateRequest(
    [property: JsonPropertyName("metadata")]
    ApplicationContextMetadata Metadata
);
