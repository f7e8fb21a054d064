/*
 * Factory interfaces where the session factory also receives the connection factory, so a session
 * can obtain its connections through it.
 */
using System.Net;
using Elvera.Common.Parallel.Tasks;
using Elvera.Services.Auth;
using Elvera.Services.CoreApi.Interfaces;

namespace Elvera.Services.CoreApi.Session
{
    public interface ICapiSessionProvider
    {
        ICapiSession GetCapiSession(IAuthController authController, ICapiSettingsProvider capiSettingsProvider, ICapiMetricTracker capiMetricTracker, ITaskRunner taskRunner, ICapiConnectionProvider capiConnectionProvider);
    }
    
    public interface ICapiConnectionProvider
    {
        /// <summary>
        /// Takes a caller-supplied CookieContainer and no auth controller.
        /// </summary>
        ICapiConnection CreateConnection(ICapiSettingsProvider capiSettingsProvider, ICapiMetricTracker metricTracker, CookieContainer cookieContainer, ITaskRunner taskRunner);
    }
}
