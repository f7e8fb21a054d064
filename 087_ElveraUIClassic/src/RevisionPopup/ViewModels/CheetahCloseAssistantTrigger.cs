namespace Elvera.UI.Classic.RevisionPopup.ViewModels
{
    /// <summary>
    /// What closed the AI assistant; the close buttons pass it as their command parameter.
    /// </summary>
    public enum CheetahCloseAssistantTrigger
    {
        Other,
        Header,
        Svg,
        TriggeredByCloseAssitantButton,
        TriggeredByCloseVoiceButton,
        TriggeredByNextRevisionButton
    }
}
