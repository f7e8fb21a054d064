namespace Elvera.Gos.Sdk
{
    /// <summary>
    /// The console object exposed to a background applet's script.
    /// </summary>
    public interface IGOSJavaScriptConsoleExport
    {
    }
}
