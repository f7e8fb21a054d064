namespace Elvera.Desktop.Gnar
{
    /// <summary>
    /// What kind of app a session runs in: a known browser, another Chromium-based app, or a
    /// native one.
    /// </summary>
    public enum AppPlatformType
    {
        Native,
        Chromium,
        Chrome,
        Firefox,
        Edge
    }
}
