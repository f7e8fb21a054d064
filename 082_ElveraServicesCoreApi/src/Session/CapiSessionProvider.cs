/*
 * Creates Core API sessions. Every session from one provider instance receives the same cookie
 * container, while the other dependencies come from each caller.
 */
using System.Net;
using Elvera.Common.Parallel.Tasks;
using Elvera.Services.Auth;
using Elvera.Services.CoreApi.Interfaces;
using Elvera.Utils;

namespace Elvera.Services.CoreApi.Session
{
    public class CapiSessionProvider : ICapiSessionProvider
    {
        private readonly CookieContainer _cookieContainer;

        public CapiSessionProvider()
        {
            // The container is created once per provider, so separate providers give their
            // sessions separate cookie stores.
            _cookieContainer = new CookieContainer();
        }

        public ICapiSession GetCapiSession(IAuthController authController, ICapiSettingsProvider capiSettingsProvider, ICapiMetricTracker capiMetricTracker, ITaskRunner taskRunner, ICapiConnectionProvider capiConnectionProvider)
        {
            // Each call builds a new session, and only the cookie container is reused across
            // calls.
            return new CapiSession(authController, capiSettingsProvider, capiMetricTracker, _cookieContainer, taskRunner, capiConnectionProvider);
        }
    }
}
