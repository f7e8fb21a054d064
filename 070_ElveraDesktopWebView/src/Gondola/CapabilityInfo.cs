namespace Elvera.Desktop.WebView.Gondola;

/// <summary>
/// What the focused editor accepts when the assistant inserts content into it.
/// </summary>
public class CapabilityInfo
{
    public CapabilityInfo(
        CapabilityStatus insertText,
        CapabilityStatus insertTextWithFormatting,
        CapabilityStatus insertTextWithImages,
        CapabilityStatus insertTextWithLinks,
        CapabilityStatus pasteImages)
    {
        InsertText = insertText;
        InsertTextWithFormatting = insertTextWithFormatting;
        InsertTextWithImages = insertTextWithImages;
        InsertTextWithLinks = insertTextWithLinks;
        PasteImages = pasteImages;
    }

    public CapabilityStatus InsertText { get; }

    public CapabilityStatus InsertTextWithFormatting { get; }

    public CapabilityStatus InsertTextWithImages { get; }

    public CapabilityStatus InsertTextWithLinks { get; }

    public CapabilityStatus PasteImages { get; }
}
