using System.Linq;
using Elvera.Utils;
using NLog;

namespace Elvera.Desktop.Services.Logging
{
    public class DetailedSystemInformationService : IDetailedSystemInformationService
    {
        private static readonly Logger _logger = LogManager.GetCurrentClassLogger();
        private readonly IEnvironmentInformationProvider _environment;

        public DetailedSystemInformationService(IEnvironmentInformationProvider environment)
        {
            _environment = environment;
        }

        public void Log()
        {
            _logger.Info("OS: {0}{1}, runtime: {2}, processors: {3}, screens: {4}",
                _environment.OSVersion,
                _environment.Is64BitOperatingSystem ? " 64-bit" : string.Empty,
                _environment.RuntimeVersion,
                _environment.ProcessorCount,
                string.Join(", ", _environment.Screens.Select(screen => screen.Bounds.ToString())));
        }
    }
}
