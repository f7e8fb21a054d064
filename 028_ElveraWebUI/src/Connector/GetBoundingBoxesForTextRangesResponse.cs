namespace Elvera.WebUI.Connector;

using System.Collections.Generic;
using System.Text.Json.Serialization;

/// <param name="DocumentId">The document label associated with the geometry response.</param>
/// <param name="Revision">The editor client's revision number at the time of the request.</param>
/// <param name="BoundingBoxes">The window-anchored bounding boxes of the requested text ranges indexed by their key.</param>
public readonly record struct GetBoundingBoxesForTextRangesResponse(
    [property: JsonPropertyName("documentID")] string DocumentId,
    [property: JsonPropertyName("revision")] int Revision,
    [property: JsonPropertyName("boundingBoxes")] Dictionary<string, List<DocumentViewportRect>> BoundingBoxes);
