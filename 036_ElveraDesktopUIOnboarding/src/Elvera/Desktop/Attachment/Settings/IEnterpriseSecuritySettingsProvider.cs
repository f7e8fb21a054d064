namespace Elvera.Desktop.Attachment.Settings
{
    /// <summary>
    /// The security settings that a business account's organization sets.
    /// </summary>
    public interface IEnterpriseSecuritySettingsProvider
    {
        /// <summary>
        /// The organization turned off documents in the editor.
        /// </summary>
        bool DocsDisabled { get; }
    }
}
