/*
 * Converts the host's capability report into the SDK's edit-session capabilities record. Each of
 * the five capability fields is mapped one to one through a status translation that turns any
 * unrecognized value into Unknown.
 */
using Elvera.Gos.Sdk;

namespace Elvera.Desktop.WebView.Gondola;

public class GosCapabilitiesProvider
{
    public static GOSEditSessionTypes.Capabilities GosCapabilitiesFromCapabilityInfo(CapabilityInfo info) =>
        new GOSEditSessionTypes.Capabilities(
            GosStatusFromCapabilityStatus(info.InsertText),
            GosStatusFromCapabilityStatus(info.InsertTextWithFormatting),
            GosStatusFromCapabilityStatus(info.InsertTextWithImages),
            GosStatusFromCapabilityStatus(info.InsertTextWithLinks),
            GosStatusFromCapabilityStatus(info.PasteImages)
            );

    /// <summary>
    /// Unknown, No and Yes map to the SDK member with the same name. The discard arm also turns any
    /// other numeric value of the enum into Unknown instead of throwing.
    /// </summary>
    private static GOSEditSessionTypes.CapabilityStatus GosStatusFromCapabilityStatus(Desktop.WebView.Gondola.CapabilityStatus status) =>
        status switch
        {
            Desktop.WebView.Gondola.CapabilityStatus.Unknown => GOSEditSessionTypes.CapabilityStatus.Unknown,
            Desktop.WebView.Gondola.CapabilityStatus.No => GOSEditSessionTypes.CapabilityStatus.No,
            Desktop.WebView.Gondola.CapabilityStatus.Yes => GOSEditSessionTypes.CapabilityStatus.Yes,
            _ => GOSEditSessionTypes.CapabilityStatus.Unknown
        };
}
