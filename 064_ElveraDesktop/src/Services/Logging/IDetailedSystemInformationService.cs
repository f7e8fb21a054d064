namespace Elvera.Desktop.Services.Logging
{
    /// <summary>
    /// Writes what is known of the machine to the log.
    /// </summary>
    public interface IDetailedSystemInformationService
    {
        void Log();
    }
}
