namespace Elvera.Desktop.Attachment.Settings
{
    /// <summary>
    /// The checking connection's own settings.
    /// </summary>
    public interface ICapiBasicSettingsProvider
    {
        /// <summary>
        /// When on, the checking session's messages are written to the log.
        /// </summary>
        bool IsCapiLoggingEnabled { get; set; }
    }
}
