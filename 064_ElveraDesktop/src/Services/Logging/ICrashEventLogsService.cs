namespace Elvera.Desktop.Services.Logging
{
    /// <summary>
    /// Writes the app's earlier crashes to the log.
    /// </summary>
    public interface ICrashEventLogsService
    {
        void Log();
    }
}
