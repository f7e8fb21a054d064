/*
 * Holds an integer under the JSON key "delete" plus optional Attributes.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.WebUI.ConnectorHostShared;

public readonly record struct DeleteOperation(
    [property: JsonPropertyName("delete")]
    int Delete,

    [property: JsonPropertyName("attributes")]
    Attributes? Attributes
);
