using Elvera.Desktop.Main.Settings;
using Elvera.Services.Common.Interfaces;

namespace Elvera.Desktop.Services.BackendEnvironment
{
    /// <summary>
    /// The backend's addresses that the app opens or downloads from, as its settings give them.
    /// </summary>
    public class BackendEnvironmentService : IBackendEnvironmentService
    {
        private readonly DesktopSettings _settings;

        public BackendEnvironmentService(DesktopSettings settings)
        {
            _settings = settings;
        }

        public string AutocorrectModelsBaseUrl => _settings.ApiUrl + "autocorrect/";

        public string BugReportingProxyServiceUrl => _settings.BugReportingUrl;
    }
}
