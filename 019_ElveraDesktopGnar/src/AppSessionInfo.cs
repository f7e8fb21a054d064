namespace Elvera.Desktop.Gnar
{
    /// <summary>
    /// The app (and, in a browser, the site) that a checking session runs in.
    /// </summary>
    public record AppSessionInfo(string Executable, string Domain, string FrameworkId, bool IsSupportedBrowser);
}
