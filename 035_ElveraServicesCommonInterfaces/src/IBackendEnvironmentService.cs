namespace Elvera.Services.Common.Interfaces
{
    /// <summary>
    /// Addresses of the back-end services for the environment the app runs against.
    /// </summary>
    public interface IBackendEnvironmentService
    {
        string AutocorrectModelsBaseUrl { get; }

        string BugReportingProxyServiceUrl { get; }
    }
}
