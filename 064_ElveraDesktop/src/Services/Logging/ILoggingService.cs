namespace Elvera.Desktop.Services.Logging
{
    /// <summary>
    /// Switches the app's log file on and off.
    /// </summary>
    public interface ILoggingService
    {
        bool IsFileLoggingEnabled { get; }

        void EnableFileLogging();

        void DisableFileLogging();
    }
}
