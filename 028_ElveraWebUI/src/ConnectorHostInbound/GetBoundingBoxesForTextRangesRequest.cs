/*
 * Carries a document ID, an integer revision and a dictionary of TextRange values keyed by string,
 * serialized as documentID, revision and ranges.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using Elvera.WebUI.ConnectorHostShared;

namespace Elvera.WebUI.ConnectorHostInbound;

public readonly record struct GetBoundingBoxesForTextRangesRequest(
    [property: JsonPropertyName("documentID")]
    string DocumentId,
    [property: JsonPropertyName("revision")]
    int Revision,
    [property: JsonPropertyName("ranges")]
    Dictionary<string, TextRange> Ranges
);
