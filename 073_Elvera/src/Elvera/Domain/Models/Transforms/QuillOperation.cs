namespace Elvera.Domain.Models.Transforms;

/// <summary>
/// One operation of a Quill delta: text inserted, deleted or kept.
/// </summary>
public sealed class QuillOperation
{
    public QuillOperation(QuillOperationType type, string text)
    {
        Type = type;
        Text = text;
    }

    public QuillOperationType Type { get; }

    public string Text { get; }
}
