namespace Elvera.Desktop.BusinessMetric.Abstractions
{
    /// <summary>
    /// Business metrics of the voice window.
    /// </summary>
    public interface IVoiceBusinessMetricTracker
    {
        /// <summary>
        /// The user opened the AI editor from a finished recording.
        /// </summary>
        void VoiceOpenAIEditorClick();
    }
}
