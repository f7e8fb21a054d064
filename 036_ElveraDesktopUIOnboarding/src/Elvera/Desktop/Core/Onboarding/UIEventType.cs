namespace Elvera.Desktop.Core.Onboarding
{
    /// <summary>
    /// What the user did in the app's UI while the onboarding page is open.
    /// </summary>
    public enum UIEventType
    {
        AssistantOpened,
        AssistantHidden,
        AssistantPopupDisplay,
        AssistantMiniSuggestionCardDisplay,
        CheetahOpen,
        CheetahClosed,
        CheetahTextGenerated,
        CheetahInserted,
        InsertGeneratedText,
        ResultsWithSuggestedActionsShown
    }
}
