/*
 * Holds an integer under the JSON key "retain" plus optional Attributes.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.WebUI.ConnectorHostShared;

public readonly record struct RetainOperation(
    [property: JsonPropertyName("retain")]
    int Retain,

    [property: JsonPropertyName("attributes")]
    Attributes? Attributes
);
