namespace Elvera.Desktop.Main
{
    /// <summary>
    /// The user's settings that the cards read.
    /// </summary>
    public interface ICommonSettingsProvider
    {
        /// <summary>
        /// The browser the user chose to open links in (its executable); empty for the default.
        /// </summary>
        string PreferredBrowser { get; }
    }
}
