using System.Collections.Immutable;

namespace Elvera.Desktop.Services.InstalledApps
{
    /// <summary>
    /// The known apps installed on this machine, and opening them by name.
    /// </summary>
    public interface IInstalledAppsService
    {
        ImmutableArray<string> GetInstalledKnownApps();

        bool OpenApp(string appName);

        bool IsKnownApp(string appName);
    }
}
