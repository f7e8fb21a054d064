namespace Elvera.Domain.Models.Suggestions
{
    /// <summary>
    /// The kind of a highlighted range, which decides how it is drawn.
    /// </summary>
    public enum HighlightType
    {
        TouchTypist,
        Sideline,
        Alert
    }
}
