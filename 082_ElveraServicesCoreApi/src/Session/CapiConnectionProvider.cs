/*
 * Builds a Core API connection from the settings, metric tracker, cookie container and task
 * runner. When the settings' DlpEnabled flag is set, it wraps that connection in a
 * SanitizedCapiConnectionWrapper, using a DataSanitizer configured from the same settings.
 */
using Elvera.Common.Parallel.Tasks;
using Elvera.Services.CoreApi.Interfaces;
using Elvera.Services.CoreApi.Session.Dlp;
using System.Net;

namespace Elvera.Services.CoreApi.Session
{
    public class CapiConnectionProvider : ICapiConnectionProvider
    {

        public ICapiConnection CreateConnection(ICapiSettingsProvider capiSettingsProvider, ICapiMetricTracker metricTracker, CookieContainer cookieContainer, ITaskRunner taskRunner)
        {
            var capiConnection = new CapiConnection(capiSettingsProvider, metricTracker, cookieContainer, taskRunner);

            // With the flag off, the plain connection is returned and no DataSanitizer is created.
            if (!capiSettingsProvider.DlpEnabled)
            {
                return capiConnection;
            }

            var dataSanitizer = new DataSanitizer(capiSettingsProvider.DlpConfiguration);
            // The wrapper is returned as ICapiConnection, so callers get the same interface
            // whether or not sanitizing is on.
            var sanitizedCapiConnection = new SanitizedCapiConnectionWrapper(capiConnection, dataSanitizer);

            return sanitizedCapiConnection;
        }
    }
}
