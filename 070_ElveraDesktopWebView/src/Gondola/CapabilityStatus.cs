namespace Elvera.Desktop.WebView.Gondola;

/// <summary>
/// Whether the focused editor supports a way of inserting content.
/// </summary>
public enum CapabilityStatus
{
    Unknown,
    No,
    Yes
}
