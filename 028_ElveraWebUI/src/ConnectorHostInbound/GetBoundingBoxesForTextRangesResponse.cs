/*
 * Returns a document ID and revision with a list of DocumentViewportRect values for each string
 * key, so one key can map to several rectangles; the JSON names are documentID, revision and
 * boundingBoxes.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using Elvera.WebUI.ConnectorHostShared;

namespace Elvera.WebUI.ConnectorHostInbound;

public readonly record struct GetBoundingBoxesForTextRangesResponse(
    [property: JsonPropertyName("documentID")]
    string DocumentId,
    [property: JsonPropertyName("revision")]
    int Revision,
    [property: JsonPropertyName("boundingBoxes")]
    Dictionary<string, List<DocumentViewportRect>> BoundingBoxes
);
