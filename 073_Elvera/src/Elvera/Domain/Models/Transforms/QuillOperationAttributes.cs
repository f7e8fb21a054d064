namespace Elvera.Domain.Models.Transforms;

/// <summary>
/// Marks on an operation's text beside its kind: a term taken from the user's knowledge hub.
/// </summary>
public sealed class QuillOperationAttributes
{
    public static QuillOperationAttributes None { get; } = new QuillOperationAttributes(false);

    public QuillOperationAttributes(bool knowledgeHubTerm)
    {
        KnowledgeHubTerm = knowledgeHubTerm;
    }

    public bool KnowledgeHubTerm { get; }
}
