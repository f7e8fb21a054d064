namespace Elvera.Domain.Models.Transforms;

public enum QuillOperationType
{
    Insert,
    Delete,
    Retain
}
