#pragma warning disable CS1591

#pragma warning disable CS0108
#nullable enable

namespace Elvera.WebUI.ConnectorHostInbound
{
    public readonly partial record struct GetDocumentGeometryResponse
    {
        public GetDocumentGeometryResponse(
            string DocumentId,
            global::Elvera.WebUI.ConnectorHostShared.ScreenRect WindowFrame,
            global::Elvera.WebUI.ConnectorHostShared.WindowRect ViewportFrame,
            global::Elvera.WebUI.ConnectorHostShared.ViewportRect DocumentFrame,
            global::Elvera.WebUI.ConnectorHostShared.ScrollOffset? DocumentScrollOffset,
            global::Elvera.WebUI.ConnectorHostShared.TextRange? VisibleTextRange
        )
        {
            this.DocumentId = DocumentId;
            this.WindowFrame = WindowFrame;
            this.ViewportFrame = ViewportFrame;
            this.DocumentFrame = DocumentFrame;
            this.DocumentScrollOffset = DocumentScrollOffset;
            this.VisibleTextRange = VisibleTextRange;
        }

        [global::System.Text.Json.Serialization.JsonPropertyName("documentID")]
        public string DocumentId { get; init; }

        [global::System.Text.Json.Serialization.JsonPropertyName("windowFrame")]
        public global::Elvera.WebUI.ConnectorHostShared.ScreenRect WindowFrame { get; init; }

        [global::System.Text.Json.Serialization.JsonPropertyName("viewportFrame")]
        public global::Elvera.WebUI.ConnectorHostShared.WindowRect ViewportFrame { get; init; }

        [global::System.Text.Json.Serialization.JsonPropertyName("documentFrame")]
        public global::Elvera.WebUI.ConnectorHostShared.ViewportRect DocumentFrame { get; init; }

        [global::System.Text.Json.Serialization.JsonPropertyName("documentScrollOffset")]
        public global::Elvera.WebUI.ConnectorHostShared.ScrollOffset? DocumentScrollOffset { get; init; }

        [global::System.Text.Json.Serialization.JsonPropertyName("visibleTextRange")]
        public global::Elvera.WebUI.ConnectorHostShared.TextRange? VisibleTextRange { get; init; }

        public void Deconstruct(
            out string DocumentId,
            out global::Elvera.WebUI.ConnectorHostShared.ScreenRect WindowFrame,
            out global::Elvera.WebUI.ConnectorHostShared.WindowRect ViewportFrame,
            out global::Elvera.WebUI.ConnectorHostShared.ViewportRect DocumentFrame,
            out global::Elvera.WebUI.ConnectorHostShared.ScrollOffset? DocumentScrollOffset,
            out global::Elvera.WebUI.ConnectorHostShared.TextRange? VisibleTextRange
        )
        {
            DocumentId = this.DocumentId;
            WindowFrame = this.WindowFrame;
            ViewportFrame = this.ViewportFrame;
            DocumentFrame = this.DocumentFrame;
            DocumentScrollOffset = this.DocumentScrollOffset;
            VisibleTextRange = this.VisibleTextRange;
        }
    }
}
