using System.Text.Json.Serialization;

namespace Elvera.WebUI.ConnectorHostInboundNativeUX
{
    /// <summary>
    /// Request payload for opening settings dialog
    /// </summary>
    public readonly record struct OpenSettingsDialogRequest();

    /// <summary>
    /// Request payload for showing context menu
    /// </summary>
    public readonly record struct ShowContextMenuRequest(
        [property: JsonPropertyName("screenX")] int ScreenX,
        [property: JsonPropertyName("screenY")] int ScreenY
    );
}
