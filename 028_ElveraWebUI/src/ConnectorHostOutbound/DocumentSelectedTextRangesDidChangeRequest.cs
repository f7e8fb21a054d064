/*
 * Sends the current selection in one document revision as an array of text ranges, keyed
 * "documentID", "revision" and "ranges".
 */
using System.Text.Json.Serialization;
using Elvera.WebUI.ConnectorHostShared;


namespace Elvera.WebUI.ConnectorHostOutbound;


public readonly record struct DocumentSelectedTextRangesDidChangeRequest(
    [property: JsonPropertyName("documentID")]
    string DocumentId,
    [property: JsonPropertyName("revision")]
    int Revision,
    [property: JsonPropertyName("ranges")]
    TextRange[] Ranges
);
