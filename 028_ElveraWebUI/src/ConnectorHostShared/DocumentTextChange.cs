using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

namespace Elvera.WebUI.ConnectorHostShared;

/// <summary>
/// A delta against the document: each op is an InsertOperation, RetainOperation or DeleteOperation
/// object, told apart by its "insert", "retain" or "delete" key.
/// </summary>
public readonly record struct DocumentTextChange(
    [property: JsonPropertyName("ops")] JsonNode[] Ops);
