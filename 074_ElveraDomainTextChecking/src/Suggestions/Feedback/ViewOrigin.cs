/*
 * Lists the same two origins, Inline and Assistant, for recording views.
 */
namespace Elvera.Domain.TextChecking.Suggestions.Feedback
{
    public enum ViewOrigin
    {
        Inline,
        Assistant
    }
}
