/*
 * Names a document, an integer revision and an array of TextRange values to select, serialized as
 * documentID, revision and ranges.
 */
using System.Text.Json.Serialization;
using Elvera.WebUI.ConnectorHostShared;

namespace Elvera.WebUI.ConnectorHostInbound;

public readonly record struct SetDocumentSelectedTextRangesRequest(
    [property: JsonPropertyName("documentID")]
    string DocumentId,
    [property: JsonPropertyName("revision")]
    int Revision,
    [property: JsonPropertyName("ranges")]
    TextRange[] Ranges
);
