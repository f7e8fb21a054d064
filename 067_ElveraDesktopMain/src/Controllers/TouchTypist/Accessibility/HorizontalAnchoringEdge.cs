namespace Elvera.Desktop.Main.Controllers.TouchTypist.Accessibility
{
    /// <summary>
    /// The card's side that stays at its place when the card changes size.
    /// </summary>
    public enum HorizontalAnchoringEdge
    {
        None,
        Left,
        Right,
    }
}
