/*
 * Immutable record structs describe JSON payloads: a handshake reply and document notifications
 * for focus, geometry, text and selection changes. The JsonPropertyName strings set the wire
 * names, with casing such as "documentID" and "documentURL". Renaming a C# property leaves the
 * JSON unchanged, but editing an attribute string changes the format.
 */
using System;
using System.Text.Json.Serialization;
using Elvera.WebUI.Connector;

namespace Elvera.WebUI.ConnectorClient
{
    /// <summary>
    /// The handshake reply carries no documentID or revision, unlike every document request below.
    /// </summary>
    public readonly record struct HandshakeResponse(
        [property: JsonPropertyName("protocolVersion")] int ProtocolVersion,
      [property: JsonPropertyName("client")] string Client,
      [property: JsonPropertyName("version")] string Version,
      [property: JsonPropertyName("options")] HandshakeOptions Options);

    public readonly record struct DocumentDidFocusRequest(
        [property: JsonPropertyName("documentID")] string DocumentId,
        [property: JsonPropertyName("revision")] int Revision,
        [property: JsonPropertyName("documentURL")] string DocumentUrl);

    /// <summary>
    /// The will-change and did-change payloads have the same fields and wire names, so only the
    /// record type tells them apart.
    /// </summary>
    public readonly record struct DocumentGeometryWillChangeRequest(
        [property: JsonPropertyName("documentID")] string DocumentId,
        [property: JsonPropertyName("revision")] int Revision,
        [property: JsonPropertyName("reasons")] DocumentGeometryChangeReason[] Reasons);

    public readonly record struct DocumentGeometryDidChangeRequest(
        [property: JsonPropertyName("documentID")] string DocumentId,
        [property: JsonPropertyName("revision")] int Revision,
        [property: JsonPropertyName("reasons")] DocumentGeometryChangeReason[] Reasons);

    /// <summary>
    /// Changes holds a single DocumentTextChange, not an array like Reasons and Ranges.
    /// </summary>
    public readonly record struct DocumentTextDidChangeRequest(
        [property: JsonPropertyName("documentID")] string DocumentId,
        [property: JsonPropertyName("revision")] int Revision,
        [property: JsonPropertyName("changes")] DocumentTextChange Changes);

    public readonly record struct DocumentSelectedTextRangesDidChangeRequest(
        [property: JsonPropertyName("documentID")] string DocumentId,
        [property: JsonPropertyName("revision")] int Revision,
        [property: JsonPropertyName("ranges")] TextRange[] Ranges);
}
