namespace Elvera.Desktop.Main.UserInterface.Assistant.Enums
{
    /// <summary>
    /// What the assistant's window is opened for, which sets its size and frame.
    /// </summary>
    public enum AssistantPopupType
    {
        Default,
        Cheetah,
        CheetahAssistant,
        MergedConditionalAssistant
    }
}
