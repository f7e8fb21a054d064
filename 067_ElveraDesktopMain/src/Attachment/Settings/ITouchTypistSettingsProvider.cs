namespace Elvera.Desktop.Attachment.Settings
{
    /// <summary>
    /// The touch typist's stored settings.
    /// </summary>
    public interface ITouchTypistSettingsProvider
    {
        bool IsTouchTypistEnabled { get; }

        /// <summary>
        /// How many spoken announcements the touch typist has made so far; kept across sessions.
        /// </summary>
        uint TouchTypistAccessibilityAnnouncements { get; set; }
    }
}
