namespace Elvera.Domain.TextChecking.TouchTypist.Enums
{
    /// <summary>
    /// Where the user acted on a suggestion: the hint over the paragraph or a preview.
    /// </summary>
    public enum TouchTypistActionLocation
    {
        Hint,
        Preview
    }
}
