using System.Text.Json.Serialization;

namespace Elvera.WebUI.ConnectorHostShared;

/// <summary>
/// The whole document as a delta of insert operations, each with its formatting Attributes.
/// </summary>
public readonly record struct DocumentText(
    [property: JsonPropertyName("ops")] InsertOperation[] Ops);
