/*
 * Lists two origins, Inline and Assistant, for recording where an acceptance happened.
 */
namespace Elvera.Domain.TextChecking.Suggestions.Feedback
{
    public enum AcceptOrigin
    {
        Inline,
        Assistant
    }
}
