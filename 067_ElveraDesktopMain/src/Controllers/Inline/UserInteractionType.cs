namespace Elvera.Desktop.Main.Controllers.Inline
{
    /// <summary>
    /// How the user reached an inline card.
    /// </summary>
    public enum UserInteractionType
    {
        Hover,
        Click,
        Keyboard
    }
}
