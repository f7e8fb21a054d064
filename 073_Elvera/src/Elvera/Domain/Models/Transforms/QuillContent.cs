/*
 * Models content as text, an image URI or a video URI, each holding one string set at construction
 * and reporting content only when that string is neither null nor empty.
 */
using System;

namespace Elvera.Domain.Models.Transforms;

public abstract class QuillContent
{
    public abstract bool HasContent();
}

public sealed class QuillTextContent : QuillContent
{
    public string Text { get; }

    public QuillTextContent(String text) => Text = text;

    /// <summary>
    /// Whitespace-only text still counts as content, since only null and the empty string fail this
    /// check.
    /// </summary>
    public override Boolean HasContent() 
        => !string.IsNullOrEmpty(Text);
}

public sealed class QuillImageContent : QuillContent
{
    public string ImageUri { get; }

    public QuillImageContent(String imageUri) => ImageUri = imageUri;

    public override Boolean HasContent() => !string.IsNullOrEmpty(ImageUri);
}

public sealed class QuillVideoContent : QuillContent
{
    public string VideoUri { get; }

    public QuillVideoContent(String videoUri) => VideoUri = videoUri;

    public override Boolean HasContent() => !string.IsNullOrEmpty(VideoUri);
}
