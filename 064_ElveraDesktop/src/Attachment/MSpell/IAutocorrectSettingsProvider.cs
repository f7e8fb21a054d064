namespace Elvera.Desktop.Attachment.MSpell
{
    /// <summary>
    /// Autocorrect's settings and where its models are found.
    /// </summary>
    public interface IAutocorrectSettingsProvider
    {
        bool AutocorrectAvailable { get; }

        bool AutocorrectEnabled { get; set; }

        string AutocorrectModelsBaseUrl { get; }

        string AutocorrectModelsLocalDir { get; }

        /// <summary>
        /// A folder of models to use in place of the downloaded ones; null when there is none.
        /// </summary>
        string AutocorrectModelsDebugDir { get; }

        double AutocorrectThresholdValue { get; set; }
    }
}
