namespace Elvera.Desktop.Main.Controllers.TouchTypist.Accessibility
{
    /// <summary>
    /// A piece of an accessible message; bold pieces name a key or an action.
    /// </summary>
    public record AccessibilityTextSegment(string Content, bool IsBold);
}
