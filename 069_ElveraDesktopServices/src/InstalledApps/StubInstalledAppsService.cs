/*
 * Answers every installed-apps query with a fixed empty result: no apps listed, none recognized,
 * and opening never succeeds.
 */
using System.Collections.Immutable;

namespace Elvera.Desktop.Services.InstalledApps
{
    public class StubInstalledAppsService : IInstalledAppsService
    {
        public ImmutableArray<string> GetInstalledKnownApps() => ImmutableArray<string>.Empty;

        /// <summary>
        /// Ignores appName, so null or unknown names also return false without launching anything.
        /// </summary>
        public bool OpenApp(string appName) => false;

        public bool IsKnownApp(string appName) => false;
    }
}
