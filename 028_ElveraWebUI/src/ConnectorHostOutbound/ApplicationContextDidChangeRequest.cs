/*
 * Carries the changed application context's metadata, serialized with System.Text.Json under the
 * key "metadata".
 */
using System.Text.Json.Serialization;
using Elvera.WebUI.ConnectorHostShared;


namespace Elvera.WebUI.ConnectorHostOutbound;


public readonly record struct ApplicationContextDidChangeRequest(
    [property: JsonPropertyName("metadata")]
    ApplicationContextMetadata Metadata
);
