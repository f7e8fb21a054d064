namespace Elvera.Domain.Models.Transforms;

/// <summary>
/// One operation of a Quill delta: text inserted, deleted or kept.
/// </summary>
public sealed class QuillOperation
{
    public QuillOperation(QuillOperationType type, string text, QuillOperationAttributes attributes = null)
    {
        Type = type;
        Text = text;
        Attributes = attributes ?? QuillOperationAttributes.None;
    }

    public QuillOperationType Type { get; }

    public string Text { get; }

    public QuillOperationAttributes Attributes { get; }
}
