namespace Elvera.WebUI.Connector;

using System.Text.Json.Serialization;

/// <param name="DocumentId">The document label associated with the geometry response.</param>
/// <param name="WindowFrame">The client window's frame rect, relative to the screen. Boundaries are defined by the window's content edges, normally excluding the window decor.</param>
/// <param name="ViewportFrame">A frame-sized rect representing the visible area within the document viewport.</param>
/// <param name="DocumentFrame">The frame of the entire document accessible through its <see cref="DocumentScrollOffset"/> and comparable to the extends of the <see cref="ViewportFrame"/>. May not be supported by all connector implementations.</param>
/// <param name="DocumentScrollOffset">The vertical scroll offset relative to a potential <see cref="DocumentFrame"/>. May not be supported by all connector implementations.</param>
/// <param name="VisibleTextRange">A text range indicating what amount of text is currently visible within the <see cref="ViewportFrame"/>. May not be supported by all connector implementations.</param>
public readonly record struct GetDocumentGeometryResponse(
    [property: JsonPropertyName("documentID")] string DocumentId,
    [property: JsonPropertyName("windowFrame")] ScreenRect WindowFrame,
    [property: JsonPropertyName("viewportFrame")] WindowRect ViewportFrame,
    [property: JsonPropertyName("documentFrame")] ViewportRect DocumentFrame,
    [property: JsonPropertyName("documentScrollOffset")] ScrollOffset? DocumentScrollOffset,
    [property: JsonPropertyName("visibleTextRange")] TextRange? VisibleTextRange);
