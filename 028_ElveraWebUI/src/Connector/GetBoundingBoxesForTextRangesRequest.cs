namespace Elvera.WebUI.Connector;

using System.Collections.Generic;
using System.Text.Json.Serialization;

/// <param name="DocumentId">The document label associated with the bounding box request.</param>
/// <param name="Revision">The editor client's revision number at the time of the request.</param>
/// <param name="Ranges">A set of unique index keys to text ranges addressed with UTF-16 offsets.</param>
public readonly record struct GetBoundingBoxesForTextRangesRequest(
    [property: JsonPropertyName("documentID")] string DocumentId,
    [property: JsonPropertyName("revision")] int Revision,
    [property: JsonPropertyName("ranges")] Dictionary<string, TextRange> Ranges);
