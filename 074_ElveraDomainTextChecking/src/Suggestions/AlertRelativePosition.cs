namespace Elvera.Domain.TextChecking.Suggestions
{
    /// <summary>
    /// How a newly selected alert stands to the one shown before: the card moves accordingly, or
    /// not at all (Silent).
    /// </summary>
    public enum AlertRelativePosition
    {
        Current,
        Next,
        Previous,
        Start,
        Silent
    }
}
