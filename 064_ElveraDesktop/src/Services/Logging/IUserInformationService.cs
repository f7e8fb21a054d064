namespace Elvera.Desktop.Services.Logging
{
    /// <summary>
    /// Writes what is known of the signed-in user to the log.
    /// </summary>
    public interface IUserInformationService
    {
        void Log();
    }
}
