namespace Elvera.Voice.AVI.UI
{
    /// <summary>
    /// What the voice window counts.
    /// </summary>
    public enum VoiceMetrics
    {
        App_Show,
        App_Hide,
        InteractiveRecording_Start,
        InteractiveRecording_Stop,
        AiEditor_NoteTaker_Open,
    }
}
