namespace Elvera.Desktop.Services.CheetahService.Models
{
    /// <summary>
    /// Which of the assistant's features the desktop offers.
    /// </summary>
    public enum AssistantMode
    {
        GenAIOnly,
        RevisionOnly
    }
}
