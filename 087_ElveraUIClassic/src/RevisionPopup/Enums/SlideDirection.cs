namespace Elvera.UI.Classic.RevisionPopup.Enums
{
    /// <summary>
    /// Direction of a card slide. Forward brings the new card in from the right, so it is the
    /// right-to-left slide that TransitionArgs defaults to; Back mirrors it.
    /// </summary>
    public enum SlideDirection
    {
        Forward,
        Back,
        RightToLeft = Forward,
        LeftToRight = Back,
        None
    }
}
