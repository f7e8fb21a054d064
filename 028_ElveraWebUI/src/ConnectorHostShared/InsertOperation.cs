/*
 * Holds the "insert" payload as a JsonNode, so text or an object both fit, plus optional
 * Attributes.
 */
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

namespace Elvera.WebUI.ConnectorHostShared;

public readonly record struct InsertOperation(
    [property: JsonPropertyName("insert")]
    JsonNode Insert,

    [property: JsonPropertyName("attributes")]
    Attributes? Attributes
);
