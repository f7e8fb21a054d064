namespace Elvera.Desktop.Main.Controllers.LongFormAssistant
{
    /// <summary>
    /// Place in the UI from which a suggestion was applied
    /// </summary>
    public enum SuggestionApplyOrigin
    {
        /// <summary>
        /// The numbers are set explicitly, so reordering the members keeps each integer tied to the
        /// same origin.
        /// </summary>
        ExpandedCard = 0,
        ListCard = 1
    }
}
