namespace Elvera.Desktop.Main.Controllers.TouchTypist.Accessibility
{
    /// <summary>
    /// The card's edge that stays at its place when the card changes size.
    /// </summary>
    public enum VerticalAnchoringEdge
    {
        None,
        Top,
        Bottom,
    }
}
