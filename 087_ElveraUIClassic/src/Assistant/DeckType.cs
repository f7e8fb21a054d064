namespace Elvera.UI.Classic.Assistant
{
    /// <summary>
    /// The kind of card deck the assistant shows; the tone detector's deck titles all its cards
    /// alike.
    /// </summary>
    public enum DeckType
    {
        Suggestions,
        ToneDetector,
        ToneImprovements,
        Premium
    }
}
