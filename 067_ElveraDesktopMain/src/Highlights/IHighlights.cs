namespace Elvera.Desktop.Main.Highlights
{
    /// <summary>
    /// Which of the attached field's alerts are underlined while a panel is open.
    /// </summary>
    public interface IHighlights
    {
        /// <summary>
        /// No alert is underlined.
        /// </summary>
        bool AreEmpty { get; }

        void ShowMutedSuggestionUnderlines();

        void HideMutedSuggestionUnderlines();

        void HideOnlyHiddenSuggestionUnderlines();
    }
}
