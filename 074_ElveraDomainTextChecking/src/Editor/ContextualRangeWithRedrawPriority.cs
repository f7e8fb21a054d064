namespace Elvera.Domain.TextChecking.Editor
{
    public readonly record struct ContextualRangeWithRedrawPriority(ContextualRange ContextualRange, RedrawPriority RedrawPriority);
}
